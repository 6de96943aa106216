/*
 * Drives the CoordSetCE control end to end on a shown form. It loads a shipped .dam datum, edits
 * values on the projection, conversion and height tabs through their list views and edit boxes,
 * and saves the result under a new name. A second control then reloads the saved file and checks
 * that each edit came back. Both controls get SysPath and GeoPath, a shown parent form and
 * InitControl before LoadDatum. Message boxes from bad input or a failed save are caught by
 * QUADATIAFormsTests.Run, and the assertions compare the texts it returns.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    public class CoordSetCETests
    {
        [Fact]
        public void LoadShowEditSaveAndReloadADatum()
        {
            // Each run gets its own geo folder, so Edited.dam and the folder named Locked.dam
            // start absent. The test copies the datum into GeoPath and blocks a save with a folder
            // there, so both loading and saving work on .dam files in GeoPath.
            string geo = CoordLibTests.TempDir();
            File.Copy(Path.Combine(CoordLibTests.Dir, "Datum", "CGCS2000_117E.dam"), Path.Combine(geo, "CGCS2000_117E.dam"));
            // The first line holds six header numbers and the second line nine values. With
            // spacing 0.5 over the spans 30–31 and 117–118 there are 1/0.5+1 = 3 nodes each way,
            // so 3×3 = 9 values, and 3 is what the height tab's eighth row is expected to show.
            File.WriteAllText(Path.Combine(geo, "geoid.grd"), "30 31 117 118 0.5 0.5\n1 1 1 1 1 1 1 1 1\n");
            // The control sits on a shown form so its child controls have window handles before
            // InitControl and the selection changes below run.
            using (var form = new Form())
            {
                var ctl = new CoordSetCE.CoordSetCE { SysPath = CoordLibTests.Dir, GeoPath = geo };
                form.Controls.Add(ctl);
                form.Show();
                // InitControl comes after both paths are set and the form is shown, and before
                // LoadDatum; the second block repeats this order.
                ctl.InitControl();
                Assert.True(ctl.LoadDatum("CGCS2000_117E"));
                var tabs = Find<TabControl>(ctl, "tabCtrlPar");
                // The first tab shows the ellipse name and its inverse flattening as read from the
                // shipped datum.
                Assert.Equal("CGCS2000", Find<ComboBox>(ctl, "cBDEllipse").Text);
                Assert.Equal("298.257222101", Find<TextBox>(ctl, "textDF").Text);

                // 投影页：点中央子午线一行，在编辑框中改值，取消选择时存入
                tabs.SelectedIndex = 1;
                var proj = Find<ListView>(ctl, "listProjection");
                // Row 0 holds the central meridian and row 2 is expected to hold 500000, the row
                // given bad text further down.
                Assert.Equal("117", proj.Items[0].SubItems[1].Text);
                Assert.Equal("500000", proj.Items[2].SubItems[1].Text);
                proj.Items[0].Selected = true;
                var input = Find<TextBox>(ctl, "textInput");
                Assert.True(input.Visible);
                input.Text = "120:30:00";
                proj.Items[0].Selected = false;
                // The degree:minute:second text is kept as the string typed into szLo, not
                // converted to a number.
                Assert.Equal("120:30:00", ctl.datumPar.PPs.szLo);
                Assert.Equal("120:30:00", proj.Items[0].SubItems[1].Text);
                // 读不成数的值：报告格式错误
                proj.Items[2].Selected = true;
                input.Text = "5OOOOO";
                // The deselect runs inside QUADATIAFormsTests.Run, and its result is compared to
                // the single format-error text, so exactly one message box is expected.
                Assert.Equal(new[] { "数据格式错误！" }, QUADATIAFormsTests.Run(f => false, () => proj.Items[2].Selected = false));

                // 转换页：布尔莎七参数，改 DX
                tabs.SelectedIndex = 2;
                // Conversion index 1 is expected to list seven rows with DX in row 0, which the
                // reload later reads back as -15.5.
                Find<ComboBox>(ctl, "cBConvert").SelectedIndex = 1;
                var conv = Find<ListView>(ctl, "listConvert");
                Assert.Equal(7, conv.Items.Count);
                conv.Items[0].Selected = true;
                Find<TextBox>(ctl, "textCInput").Text = "-15.5";
                conv.Items[0].Selected = false;

                // 高程页：格网模型，选 GeoPath 中的格网文件，显示其文件头
                tabs.SelectedIndex = 5;
                // Picking geoid.grd from cBHFixFile works only because choosing cBHeightFix index
                // 3 first filled that box from the files in GeoPath.
                Find<ComboBox>(ctl, "cBHeightFix").SelectedIndex = 3;
                Find<ComboBox>(ctl, "cBHFixFile").SelectedItem = "geoid.grd";
                var hfix = Find<ListView>(ctl, "listHFix");
                Assert.Equal("geoid.grd", hfix.Items[0].SubItems[1].Text);
                Assert.Equal("30", hfix.Items[1].SubItems[1].Text);
                Assert.Equal("3", hfix.Items[7].SubItems[1].Text);

                // Ellipse index 3 chosen here is what the reload finds in LocalEllips. The name
                // typed into cBDatumNames becomes the saved file name.
                tabs.SelectedIndex = 0;
                Find<ComboBox>(ctl, "cBDEllipse").SelectedIndex = 3;
                Find<TextBox>(ctl, "cBDatumNames").Text = "Edited";
                Assert.True(ctl.SaveDatumFromUI());
                // IsSaved turns true only after a successful save.
                Assert.True(ctl.IsSaved);

                // 写不成（同名的是文件夹）：报告失败，返回 false
                Directory.CreateDirectory(Path.Combine(geo, "Locked.dam"));
                Find<TextBox>(ctl, "cBDatumNames").Text = "Locked";
                // saved starts as true, so the later assert proves that SaveDatumFromUI itself
                // returned false while running inside Run.
                bool saved = true;
                var shown = QUADATIAFormsTests.Run(f => false, () => saved = ctl.SaveDatumFromUI());
                Assert.False(saved);
                Assert.Equal(new[] { "保存参数文件失败！" }, shown);
            }

            // A new control with the same paths shows that the edits live in Edited.dam and not in
            // the first control's state.
            using (var form = new Form())
            {
                var ctl = new CoordSetCE.CoordSetCE { SysPath = CoordLibTests.Dir, GeoPath = geo };
                form.Controls.Add(ctl);
                form.Show();
                ctl.InitControl();
                Assert.True(ctl.LoadDatum("Edited"));
                Assert.Equal("120:30:00", ctl.datumPar.PPs.szLo);
                // Add was never edited, so 40 must come from the shipped datum and be carried
                // through the save.
                Assert.Equal(40, ctl.datumPar.PPs.Add);
                Assert.Equal(-15.5, ctl.datumPar.SPs.DX);
                Assert.Equal(3, ctl.datumPar.LocalEllips);
                Assert.Equal("geoid.grd", ctl.datumPar.HGridFile);
                Assert.Equal("120:30:00", Find<ListView>(ctl, "listProjection").Items[0].SubItems[1].Text);
                Assert.Equal("-15.5", Find<ListView>(ctl, "listConvert").Items[0].SubItems[1].Text);
                Assert.Equal("30", Find<ListView>(ctl, "listHFix").Items[1].SubItems[1].Text);
                Assert.Equal("Edited", Find<TextBox>(ctl, "cBDatumNames").Text);

                // 先载入别的参数（不用格网），再载回：格网文件名不丢
                Assert.True(ctl.LoadDatum("CGCS2000_117E"));
                Assert.True(ctl.LoadDatum("Edited"));
                Assert.Equal("geoid.grd", ctl.datumPar.HGridFile);
                // The combo box selection is restored as well, not only datumPar.HGridFile.
                Assert.Equal("geoid.grd", Find<ComboBox>(ctl, "cBHFixFile").SelectedItem);
            }
        }

        /// <summary>
        /// Searches all descendants by name and casts the first match. A missing name throws
        /// IndexOutOfRangeException, and a control of another type throws InvalidCastException.
        /// </summary>
        static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }
    }
}
