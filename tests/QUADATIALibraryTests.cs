/*
 * Tests for the library's file formats and conversions. The dictionary test saves two feature
 * definitions with FileIO and compares them, flattened to strings, with what ReadDictionary
 * returns. The project tests save a MyProject, then reopen it through Open from a second instance,
 * in three layouts: data in a "Data" subfolder, data in a subfolder named after the project, and
 * data beside the project file. Each test works in its own folder from CoordLibTests.TempDir. The
 * remaining tests cover FileIsOpened and the degree-minute-second text from DuFenMiao.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using QUADATIA.GIS;
using Xunit;
using ZenroLor;

namespace Tests
{
    /// <summary>
    /// 005 的库：工程文件、字典文件、坐标换算
    /// </summary>
    public class QUADATIALibraryTests
    {
        /// <summary>
        /// One point feature (a symbol sign, an ID and a name field, MarkOne set) and one polygon
        /// feature (line and area styling, no fields), so both kinds of sign settings take part in
        /// the round trip.
        /// </summary>
        static List<XEssential> Dictionary()
        {
            var tower = new XEssential { EssName = "杆塔", EssType = ShapeType.Point, MarkOne = "NAME" };
            // The colour has alpha 200, and Sign compares colours through ToArgb, so a round trip
            // that dropped the alpha channel would fail.
            tower.EssSign = new XSign { SymbolSize = 9, SymbolFile = "DejaVu Sans", SymbolIndex = 65, SymbolColor = Color.FromArgb(200, 1, 2, 3) };
            tower.EssFields.Add(new XField { NAME = "ID", TYPE = FieldType.Integer, Length = 10 });
            // This field name contains a comma, the same character Describe uses as a separator,
            // so the dictionary format must keep the whole name intact.
            tower.EssFields.Add(new XField { NAME = "NAME,名称", TYPE = FieldType.Text, Length = 40 });
            var parcel = new XEssential { EssName = "地块", EssType = ShapeType.Polygon };
            parcel.EssSign = new XSign { LineWidth = 2.5f, LineColor = Color.Teal, LineStyle = DashStyle.Dot, AreaOutLineWidth = 3, AraeOutLineColor = Color.Navy, AreaOutLineStyle = DashStyle.Dash, AreaFillColor = Color.Khaki, AreaFillStyle = 1 };
            return new List<XEssential> { tower, parcel };
        }

        static string Sign(XSign s)
        {
            // Colours are flattened to ARGB integers so that string comparison can check every
            // sign setting, including the polygon's outline and fill.
            return string.Join("|", s.SymbolSize, s.SymbolFile, s.SymbolIndex, s.SymbolColor.ToArgb(), s.LineWidth, s.LineColor.ToArgb(), s.LineStyle,
                s.AreaOutLineWidth, s.AraeOutLineColor.ToArgb(), s.AreaOutLineStyle, s.AreaFillColor.ToArgb(), s.AreaFillStyle);
        }

        static string Describe(XEssential e)
        {
            // Name, type, MarkOne, sign and fields go into one string, with fields joined in list
            // order, so a reordered or missing field changes the result.
            return e.EssName + "|" + e.EssType + "|" + e.MarkOne + "|" + Sign(e.EssSign) + "|" + string.Join(";", e.EssFields.Select(f => f.NAME + "," + f.TYPE + "," + f.Length));
        }

        [Fact]
        public void DictionaryRoundTripKeepsEveryFieldInOrder()
        {
            string path = Path.Combine(CoordLibTests.TempDir(), "a.dic");
            var dic = Dictionary();
            FileIO.SaveDictionary(path, dic);
            // Comparing the two projected sequences checks the feature count, the feature order
            // and every described value in one assertion.
            Assert.Equal(dic.Select(Describe), FileIO.ReadDictionary(path).Select(Describe));
        }

        static MyProject NewProject(string prjPath)
        {
            // No WorkArea is set, so the reopened project is expected to report an empty work
            // area.
            var prj = new MyProject { PrjPath = prjPath, Name = "p.prj", DicName = "p.dic", DamName = "p.dam" };
            prj.VectoLayers.Add(new ProjectFileState { FileName = "a.xrw", Visiable = true });
            prj.GridImages.Add(new ProjectFileState { FileName = "b.zmp", Visiable = false });
            return prj;
        }

        static void WriteData(string folder)
        {
            Directory.CreateDirectory(folder);
            // Empty placeholder files are enough here; only the dictionary file needs real
            // content, because the opened project's Essentials come from it.
            File.WriteAllText(Path.Combine(folder, "a.xrw"), "");
            File.WriteAllText(Path.Combine(folder, "p.dam"), "");
            FileIO.SaveDictionary(Path.Combine(folder, "p.dic"), Dictionary());
        }

        [Fact]
        public void ProjectOpensItsDataFolderAsImportAndUpdateLeaveIt()
        {
            //导入（011）：工程文件在 out/p，数据在 out/p/Data
            string dir = CoordLibTests.TempDir(), prjDir = Path.Combine(dir, "p");
            WriteData(Path.Combine(prjDir, "Data"));
            NewProject(prjDir).Save();
            var prj = new MyProject();
            Assert.True(prj.Open(Path.Combine(prjDir, "p.prj")));
            Assert.Equal(Path.Combine(prjDir, "Data"), prj.PrjPath);
            Assert.Equal("p.prj", prj.Name);
            Assert.Equal(new[] { "a.xrw:True" }, prj.VectoLayers.Select(f => f.FileName + ":" + f.Visiable));
            Assert.Equal(new[] { "b.zmp:False" }, prj.GridImages.Select(f => f.FileName + ":" + f.Visiable));
            Assert.Equal(new[] { "杆塔", "地块" }, prj.Essentials.Select(e => e.EssName));
            // The work area was never assigned before saving, so it must come back empty and not
            // as a zero-sized box.
            Assert.True(prj.WorkArea.IsEmpty());

            //更新（008）：工程文件复制到 out/p_newFile，数据在 out/p_newFile/p
            string newDir = Path.Combine(dir, "p_newFile");
            WriteData(Path.Combine(newDir, "p"));
            File.Copy(Path.Combine(prjDir, "p.prj"), Path.Combine(newDir, "p.prj"));
            var copy = new MyProject();
            Assert.True(copy.Open(Path.Combine(newDir, "p.prj")));
            Assert.Equal(Path.Combine(newDir, "p"), copy.PrjPath);

            // Opening a path that does not exist returns false and does not throw.
            Assert.False(new MyProject().Open(Path.Combine(dir, "none.prj")));
        }

        [Fact]
        public void ProjectBesideItsDataKeepsWorkAreaAndAddedFiles()
        {
            string dir = CoordLibTests.TempDir();
            WriteData(dir);
            var prj = NewProject(dir);
            // 0.30000000000000004 is the double nearest to 0.1 + 0.2; if it were saved with fewer
            // digits it would read back as 0.3, and the Xmax assertion would fail.
            prj.WorkArea = new EdgeBox(0.1, 0.2, 0.30000000000000004, 0.4);
            // AddFileData sorts by extension: c.shp goes to VectoLayers and d.ZMP goes to
            // GridImages. The upper-case ZMP shows the extension match ignores case, and the file
            // name keeps its case.
            prj.AddFileData(new[] { Path.Combine(dir, "c.shp"), Path.Combine(dir, "d.ZMP") });
            Assert.True(prj.Changed);
            // Save clears the Changed flag that AddFileData set.
            prj.Save();
            Assert.False(prj.Changed);

            var read = new MyProject();
            Assert.True(read.Open(Path.Combine(dir, "p.prj")));
            Assert.Equal(dir, read.PrjPath);
            Assert.Equal(new[] { "a.xrw", "c.shp" }, read.VectoLayers.Select(f => f.FileName));
            Assert.Equal(new[] { "b.zmp", "d.ZMP" }, read.GridImages.Select(f => f.FileName));
            Assert.Equal(0.30000000000000004, read.WorkArea.Xmax);
            Assert.Equal(0.2, read.WorkArea.Ymin);
        }

        [Fact]
        public void FileCountsAsOpenedOnlyWhileAnotherHolderHasIt()
        {
            // Each call to TempDir supplies a fresh folder, so no other test holds this file.
            string path = Path.Combine(CoordLibTests.TempDir(), "a.shp");
            File.WriteAllText(path, "x");
            Assert.False(FileIO.FileIsOpened(path));
            // Another handle has the file open for read-write and shares only reading, so
            // FileIsOpened reports true only inside this using block.
            using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
                Assert.True(FileIO.FileIsOpened(path));
            // A missing file counts as not opened and does not throw.
            Assert.False(FileIO.FileIsOpened(path + ".none"));
        }

        /// <summary>
        /// Worked cases: 0.2586111° × 60 = 15.51667′, and 0.51667′ × 60 = 31.00″. For -0.5 the sign
        /// is kept although the degree part is 0. For 116.99999999 the seconds round to 60.00, so
        /// the value must carry into minutes and then into degrees, giving 117°00′00.00″.
        /// </summary>
        [Theory]
        [InlineData(30.2586111, "30°15′31.00″")]
        [InlineData(-0.5, "-0°30′00.00″")]
        [InlineData(116.99999999, "117°00′00.00″")]
        public void DegreesBecomeDegreeMinuteSecondText(double degrees, string text)
        {
            Assert.Equal(text, MyConvertion.DuFenMiao(degrees));
        }
    }
}
