/*
 * Drives menu commands of MainForm in several editions and checks the files or windows they
 * produce. Open writes a project with three layers, starts MainForm with it, and swaps the
 * preview's layer list for layers it creates itself. The tests then call menu handlers by
 * reflection, using Call. A 30 ms timer set up by Answer answers each modal form while the handler
 * waits in its modal loop. Texts of answered message boxes are collected in boxes for the
 * assertions. Dispose disposes the forms the test opened, the main window and the layers it
 * created.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using NPOI.HSSF.UserModel;
using QUADATIA.CoordLib;
using QUADATIA.GIS;
using SyveTra;
using Xunit;
using ZenroLor;

namespace Tests
{
    /// 各版本菜单的导出与主窗口的小工具。工程由 MyProject 写出，主窗口以它为启动参数打开；程序经
    /// VectorLayer.OpenFile 打不开图层（文件名来自隐藏字符串），所以按 OpenFile 的做法把 CreateFile(ReadWrite)
    /// 建的图层对象交给预览窗口。这些图层没有属性字段：有字段时每个实体的属性要经 GetPropertyFormID 读出，
    /// 那里的查询是隐藏字符串。模态框（文件对话框、导出窗口、消息框）由计时器作答
    public class SyveTraExportTests : IDisposable
    {
        /// <summary>
        /// Instance members of any visibility, for the reflective access to private fields and
        /// handlers.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        readonly string root = CoordLibTests.TempDir();
        readonly List<VectorLayer> layers = new List<VectorLayer>();
        /// <summary>
        /// A snapshot of the forms open before the test, so Dispose disposes only the forms this
        /// test opened.
        /// </summary>
        readonly HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
        /// <summary>
        /// Message box texts in the order the timer answered them.
        /// </summary>
        readonly List<string> boxes = new List<string>();
        MainForm main;
        PreviewForm preview;
        System.Windows.Forms.Timer timer;

        public SyveTraExportTests()
        {
            // 测试宿主的启动目录不是 bin：预览窗口的光标放到那里
            string start = Application.StartupPath;
            Directory.CreateDirectory(Path.Combine(start, "Cursors"));
            // Copying with overwrite lets the fixture run again over cursor files that are already
            // there.
            foreach (string cur in Directory.GetFiles(Path.Combine(CoordLibTests.Dir, "Cursors")))
                File.Copy(cur, Path.Combine(start, "Cursors", Path.GetFileName(cur)), true);
        }

        public void Dispose()
        {
            if (timer != null) timer.Dispose();
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !before.Contains(f)).ToList()) f.Dispose();
            if (main != null) main.Dispose();
            foreach (VectorLayer vl in layers) vl.Close();
            // 不删 root：Mono 的文件对话框记下它为下次打开的文件夹（~/.mono/mwf_config 的 LastFolder），
            // 那个文件夹不在时，后面的测试中的打开对话框按“打开”也不关闭
        }

        /// <summary>
        /// The search climbs the base types with DeclaredOnly, because GetField does not return
        /// private fields declared on a base class. It throws MissingFieldException when no type in
        /// the chain declares the name.
        /// </summary>
        static object Get(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (f != null) return f.GetValue(o);
            }
            throw new MissingFieldException(name);
        }

        /// <summary>
        /// Invokes a handler the way a click would, with a null sender and empty event args.
        /// </summary>
        static void Call(object o, string name) { o.GetType().GetMethod(name, Any).Invoke(o, new object[] { null, EventArgs.Empty }); }

        /// <summary>
        /// The first button with exactly this caption; First throws if the form has none.
        /// </summary>
        static Button Button(Form f, string text) { return f.Controls.OfType<Button>().First(b => b.Text == text); }

        // 约 30°N 117°E（弧度）
        static readonly XCoord P0 = new XCoord(0.52355, 2.04200, 12.5f);
        /// <summary>
        /// Slightly north and east of P0, with a different elevation, so the line and the
        /// coordinate texts have two distinct points.
        /// </summary>
        static readonly XCoord P1 = new XCoord(0.52356, 2.04202, 13f);

        /// 建工程（点层、线层、面层，各一个实体；面带一个洞），以 edition 启动主窗口打开它，把建好的图层交给预览窗口
        void Open(SetUpUser edition)
        {
            // No dictionary is set, so the project carries only layers and the projection file
            // copied below.
            MyProject prj = new MyProject { Name = "p.xprj", PrjPath = root, DamName = "p.dam" };
            prj.VectoLayers.Add(new ProjectFileState { FileName = "杆塔.shp", Visiable = true });
            prj.VectoLayers.Add(new ProjectFileState { FileName = "线路.shp", Visiable = true });
            prj.VectoLayers.Add(new ProjectFileState { FileName = "地块.shp", Visiable = true });
            File.Copy(Path.Combine(CoordLibTests.Dir, "Datum", "CGCS2000_117E.dam"), Path.Combine(root, prj.DamName));
            prj.Save();

            main = new MainForm(new[] { Path.Combine(root, prj.Name) }, edition);
            main.Show();
            // Lets MainForm process its pending messages so the project's preview window exists
            // before it is read from MdiChildren.
            Application.DoEvents();
            preview = (PreviewForm)main.MdiChildren[0];

            // The preview's own layer list; slots 0 to 2 follow the order of VectoLayers above,
            // and the new layers are put into those slots.
            var vls = (List<VectorLayer>)Get(preview, "liVectorLayers");
            VectorLayer pole = new VectorLayer();
            pole.CreateFile(Path.Combine(root, "杆塔.shp"), ShapeType.Point, CoordFileType.ReadWrite, new EdgeBox(), null, null, null);
            pole.AddEntity(new XPoint { Coord = P0 }, new XGPSInfo(), null);
            VectorLayer line = new VectorLayer();
            line.CreateFile(Path.Combine(root, "线路.shp"), ShapeType.PolyLine, CoordFileType.ReadWrite, new EdgeBox(), null, null, null);
            XLine l = new XLine();
            l.Parts.Add(new XPart { Points = new List<XCoord> { P0, P1 } });
            // The bounds are computed after the points are in place and before the entity is
            // added.
            l.GetMBR();
            line.AddEntity(l, new List<XGPSInfo>(), null, 1.0);
            VectorLayer parcel = new VectorLayer();
            parcel.CreateFile(Path.Combine(root, "地块.shp"), ShapeType.Polygon, CoordFileType.ReadWrite, new EdgeBox(), null, null, null);
            XIsland island = new XIsland();
            // The outer ring is closed by repeating P0, so it has 4 points, as does the hole; the
            // XML test checks these counts.
            island.OutRing.AddRange(new[] { P0, new XCoord(0.52365, 2.04200), new XCoord(0.52365, 2.04210), P0 });
            island.InRings.Add(new XPart { Points = new List<XCoord> { new XCoord(0.52360, 2.04203), new XCoord(0.52363, 2.04203), new XCoord(0.52363, 2.04206), new XCoord(0.52360, 2.04203) } });
            island.GetMBR();
            XArea area = new XArea();
            area.Islands.Add(island);
            // The area's bounds are taken after the island has computed its own.
            area.GetMBR();
            parcel.AddEntity(area, new List<XGPSInfo>(), null, 1.0, 1.0);
            vls[0] = pole;
            vls[1] = line;
            vls[2] = parcel;
            // The layers are recorded so Dispose closes them.
            layers.AddRange(vls);
        }

        /// 之后出现的每个模态窗口交给 answer，它返回的操作随后在该窗口的消息循环中执行（answer 返回 null：不是要答的窗口）；
        /// 消息框记下文字后按确定（“是否…”按是）
        void Answer(Func<Form, Action> answer)
        {
            // Forms already answered are remembered, since the timer keeps firing while a form is
            // still closing.
            var seen = new HashSet<Form>();
            timer = new System.Windows.Forms.Timer { Interval = 30 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                {
                    // A form is skipped until it is modal and has a window handle.
                    if (!f.Modal || !f.IsHandleCreated || seen.Contains(f)) continue;
                    // Any form with a msgbox_text field is handled as a message box: its text is
                    // recorded and it is closed by setting DialogResult.
                    FieldInfo text = f.GetType().GetField("msgbox_text", Any);
                    if (text != null)
                    {
                        boxes.Add((string)text.GetValue(f));
                        f.DialogResult = boxes.Last().StartsWith("是否") ? DialogResult.Yes : DialogResult.OK;
                        seen.Add(f);
                    }
                    else
                    {
                        Action act = answer(f);
                        // The form is not marked seen, so it is offered to answer again on the
                        // next tick.
                        if (act == null) continue;
                        seen.Add(f);
                        // BeginInvoke makes the action run in the form's modal loop after the tick
                        // returns, not inside the timer handler.
                        f.BeginInvoke(new MethodInvoker(act));
                    }
                }
            };
            timer.Start();
        }

        /// 答 T 窗口
        static Func<Form, Action> On<T>(Action<T> act) where T : Form
        {
            // Wraps an action for one form type into an answer function that returns null for
            // every other form.
            return f => f is T ? (Action)(() => act((T)f)) : null;
        }

        /// Mono 的文件对话框与文件夹对话框：填入 path 后按确定
        static Action FileDialog(Form f, string path)
        {
            // Dialog forms reach their FileDialog or FolderBrowserDialog through an owner field;
            // any other form returns null and stays unanswered.
            object owner = f.GetType().GetField("owner", Any) == null ? null : Get(f, "owner");
            if (!(owner is FileDialog || owner is FolderBrowserDialog)) return null;
            return () =>
            {
                // A file dialog takes the path through its file name box; a folder dialog has its
                // selected path field set directly.
                if (owner is FileDialog) ((ComboBox)Get(owner, "fileNameComboBox")).Text = path;
                else owner.GetType().GetField("selectedPath", Any).SetValue(owner, path);
                // Whichever confirm button the dialog shows, Save or OK, is clicked.
                f.Controls.OfType<Button>().First(b => b.Text == "Save" || b.Text == "OK").PerformClick();
            };
        }

        string Plane(XCoord c)
        {
            double x = 0, y = 0, h = 0;
            // The conversion uses the preview's datum and parameters, so the expected text follows
            // the project's projection file.
            Coord.BLHtoxyh((QUADATIADatumPar)Get(preview, "datumPar"), (QUADATIATempPar)Get(preview, "tempPar"), c.X, c.Y, c.Elevation, ref x, ref y, ref h);
            // 117°E 为中央子午线：东坐标在 500 km 附近，说明确是按工程坐标系换算
            Assert.InRange(y, 499000, 501000);
            // Invariant culture and at most three decimals, matching the text the exporter writes
            // to the CSV.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.###} {1:0.###} {2:0.###}", x, y, h);
        }

        /// <summary>
        /// P0 and P1 in decimal degrees with their elevations; for example 0.52355 rad × 180/π ≈
        /// 29.997205°.
        /// </summary>
        const string D0 = "29.997205364 116.997981766 12.5", D1 = "29.997778322 116.999127681 13";

        [Fact]
        public void DataExportWritesTheCheckedLayersWithProjectCoordinatesAndTheProjectionFile()
        {
            Open(SetUpUser.SyveTra);
            string output = Directory.CreateDirectory(Path.Combine(root, "out")).FullName;
            string shown = null;
            // FrmExport is the only form this test answers; the message box after the export is
            // answered by the timer's message box branch.
            Answer(On<SyveTra_FileConvert.FrmExport>(export =>
            {
                var list = export.Controls.OfType<CheckedListBox>().Single();
                // 列出的图层与选中的个数（FrmExport(false)：都不预先选中）
                shown = string.Join(",", list.Items.Cast<string>()) + "/" + list.CheckedIndices.Count;
                // Only the first layer is ticked, so only the point layer's CSV should appear.
                list.SetItemChecked(0, true);
                export.Controls.OfType<TextBox>().Single().Text = output;
                Button(export, "导出").PerformClick();
            }));
            Call(main, "M_Data_Export_Click");

            Assert.Equal("杆塔,线路,地块/0", shown);
            Assert.Equal(new[] { "转换完成。" }, boxes);
            // The point layer has one entity, so the file holds a header and one row, with the
            // coordinate in plane units.
            Assert.Equal(new[] { "ID,坐标", "0," + Plane(P0) }, File.ReadAllLines(Path.Combine(output, "杆塔.csv")));
            Assert.False(File.Exists(Path.Combine(output, "线路.csv")));
            // The project's projection file is copied into the output folder together with the
            // data.
            Assert.True(File.Exists(Path.Combine(output, "p.dam")));
        }

        [Fact]
        public void ExcelReportWritesOneWorkbookPerLayerIntoTheChosenFolder()
        {
            Open(SetUpUser.SyveTra);
            string output = Directory.CreateDirectory(Path.Combine(root, "report")).FullName;
            // Every modal form is offered to FileDialog; forms without a dialog owner return null
            // and are skipped.
            Answer(f => FileDialog(f, output));
            Call(main, "M_Data_ExportExcelReport_Click");

            Assert.Equal(new[] { "转换完成。" }, boxes);
            // The point layer and the line layer each get a workbook; a line's points are joined
            // with ";".
            foreach (var expected in new[] { Tuple.Create("杆塔", D0), Tuple.Create("线路", D0 + ";" + D1) })
            {
                var sheet = new HSSFWorkbook(new MemoryStream(File.ReadAllBytes(Path.Combine(output, expected.Item1 + ".xls")))).GetSheetAt(0);
                Assert.Equal(new[] { "ID", "坐标" }, sheet.GetRow(0).Cells.Select(c => c.StringCellValue));
                Assert.Equal(new[] { "0", expected.Item2 }, sheet.GetRow(1).Cells.Select(c => c.StringCellValue));
                // No third row: one entity per layer.
                Assert.Null(sheet.GetRow(2));
            }
        }

        [Fact]
        public void VelveFenServerExportWritesEveryLayerIntoOneXmlFile()
        {
            // This edition writes all three layers into one XML file, whichever of them is chosen.
            Open(SetUpUser.VelveFen);
            string xml = Path.Combine(root, "server.xml");
            Answer(f => FileDialog(f, xml));
            Call(main, "M_Tool_ExportVelveFenFile_Click");

            Assert.Equal(new[] { "转换完成。" }, boxes);
            var doc = new XmlDocument();
            doc.Load(xml);
            // The ShapeType values follow the layers in project order.
            Assert.Equal("杆塔,1|线路,2|地块,3", string.Join("|", doc.SelectNodes("/Layers/Layer").Cast<XmlElement>()
                .Select(e => e.GetAttribute("Name") + "," + e.GetAttribute("ShapeType"))));
            Assert.Equal("ID=0 坐标=" + D0 + ";" + D1, string.Join(" ", doc.SelectNodes("/Layers/Layer[@Name='线路']/Entity/Field").Cast<XmlElement>()
                .Select(e => e.GetAttribute("Name") + "=" + e.InnerText)));
            // 面：外环与洞之间“|”，各 4 点
            string ring = doc.SelectSingleNode("/Layers/Layer[@Name='地块']/Entity/Field[@Name='坐标']").InnerText;
            // Splitting on "|" gives the outer ring and the hole, and splitting each on ";" gives
            // 4 points for each.
            Assert.Equal(new[] { 4, 4 }, ring.Split('|').Select(p => p.Split(';').Length));
        }

        [Fact]
        public void OBBEVIAReportWritesTheFirstLayerAsTabSeparatedText()
        {
            Open(SetUpUser.OBBEVIA);
            string txt = Path.Combine(root, "report.txt");
            Answer(f => FileDialog(f, txt));
            // 导出后程序用 Windows 关联的程序打开 txt：Mono 下 Process.Start 执行该文件，抛出 Win32Exception
            Exception ex = Record.Exception(() => Call(main, "M_Data_ExportOBBEVIA_Click"));
            // Either no exception, or the handler's exception wraps a Win32Exception from opening
            // the text file.
            Assert.True(ex == null || ex.InnerException is Win32Exception, ex == null ? "" : ex.ToString());

            Assert.Equal("导出完成!", boxes.Single());
            // Only the point layer, in degrees, with a tab between columns.
            Assert.Equal(new[] { "ID\t坐标", "0\t" + D0 }, File.ReadAllLines(Path.Combine(txt)));
        }

        [Fact]
        public void DorterioFixPropertiesListsTheTraverseLayersFieldsAndSelectsOnTheMap()
        {
            // Layer 0 is swapped for a point layer that has two text fields, the layer the
            // fix-properties form reads.
            Open(SetUpUser.DORTERIO);
            var vls = (List<VectorLayer>)Get(preview, "liVectorLayers");
            VectorLayer traverse = new VectorLayer();
            traverse.CreateFile(Path.Combine(root, "导线.shp"), ShapeType.Point, CoordFileType.ReadWrite, new EdgeBox(),
                new List<string> { "图根导线点", "等级" }, new List<FieldType> { FieldType.Text, FieldType.Text }, new List<int> { 20, 10 });
            layers.Add(traverse);
            vls[0] = traverse;
            // The form opens without a modal loop, so it is found in OpenForms right after the
            // handler returns.
            Call(main, "M_Data_FixProperties_Click");

            var fix = Application.OpenForms.OfType<QUADATIA.CustomizeFormat.FixPropertiesForm>().Single();
            Assert.Equal(new[] { "图根导线点", "等级" }, fix.Controls.OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value));
            // The button hands control back to the map, which switches to point selection.
            Button(fix, "选择实体").PerformClick();
            Assert.Equal("SelectByPoint", Get(preview, "currentTool").ToString());
        }

        /// 只有文件的工程（MyProject 的格式）
        string Project(string folder, string name, string dic, string dam, params string[] files)
        {
            // Each file, and the dictionary and projection names unless they are empty, is written
            // with the project name as its content, so later reads show which project a copy came
            // from.
            Directory.CreateDirectory(folder);
            MyProject prj = new MyProject { Name = name, PrjPath = folder, DicName = dic, DamName = dam };
            // An empty dictionary or projection name means the project has none, and no file is
            // written for it.
            foreach (string file in files.Concat(new[] { dic, dam }).Where(n => n != ""))
                File.WriteAllText(Path.Combine(folder, file), name);
            foreach (string file in files) prj.VectoLayers.Add(new ProjectFileState { FileName = file, Visiable = true });
            prj.Save();
            // The full path of the saved project file, as the merge lists expect it.
            return Path.Combine(folder, name);
        }

        [Fact]
        public void ZgsFilesBecomeAProjectBesideTheFirstWithItsProjectionAndOpenInAMapWindow()
        {
            // The second zgs file sits in another folder, so it has to be copied beside the first
            // for the new project.
            string a = Path.Combine(root, "a.zgs"), b = Path.Combine(root, "other", "b.zgs");
            Directory.CreateDirectory(Path.GetDirectoryName(b));
            File.WriteAllText(a, "a");
            File.WriteAllText(b, "b");
            // The projection file is named after the first zgs file; the project is expected to
            // pick it up as its DamName.
            File.Copy(Path.Combine(CoordLibTests.Dir, "Datum", "CGCS2000_117E.dam"), Path.Combine(root, "a.dam"));
            main = new MainForm(new string[0], SetUpUser.SyveTra);
            main.Show();
            Answer(On<SyveTra_FileConvert.FrmZGS2Prj>(zgs =>
            {
                zgs.Controls.OfType<ListBox>().Single().Items.AddRange(new object[] { a, b });
                // The project name; the test expects it to be saved as z.xprj in the first file's
                // folder.
                zgs.Controls.OfType<TextBox>().Single().Text = "z";
                Button(zgs, "确定").PerformClick();
            }));
            Call(main, "M_Tool_ZGS2Prj_Click");

            MyProject prj = new MyProject();
            Assert.True(prj.Open(Path.Combine(root, "z.xprj")));
            Assert.Equal("a.dam", prj.DamName);
            Assert.Equal(new[] { "a.zgs", "b.zgs" }, prj.VectoLayers.Select(v => v.FileName));
            // The copy has the content of the second file, so it was copied and not recreated.
            Assert.Equal("b", File.ReadAllText(Path.Combine(root, "b.zgs")));
            Assert.Contains("z.xprj", ((PreviewForm)main.MdiChildren.Single()).Text);
        }

        [Fact]
        public void MergedProjectCopiesTheProjectsFilesKeepsTheFirstOfEachNameAndOpens()
        {
            // p1 lists x.shp and also has an unlisted x.sfp; p2 lists x.shp and y.shp, has its own
            // projection file and no dictionary.
            string p1 = Project(Path.Combine(root, "p1"), "p1.xprj", "d.dic", "d.dam", "x.shp");
            File.WriteAllText(Path.Combine(root, "p1", "x.sfp"), "p1");
            string p2 = Project(Path.Combine(root, "p2"), "p2.xprj", "", "e.dam", "x.shp", "y.shp");
            main = new MainForm(new string[0], SetUpUser.SyveTra);
            main.Show();
            // The merge form opens without a modal loop, so it is filled in directly after the
            // call.
            Call(main, "M_Tool_MergePrj_Click");
            var merge = Application.OpenForms.OfType<SyveTra_FileConvert.FrmMegerPrj>().Single();
            merge.Controls.OfType<ListBox>().Single().Items.AddRange(new object[] { p1, p2 });
            // The path m/m gives the folder m and the project m.xprj.
            merge.Controls.OfType<TextBox>().Single().Text = Path.Combine(root, "m", "m");
            Button(merge, "合并").PerformClick();

            string m = Path.Combine(root, "m");
            MyProject prj = new MyProject();
            Assert.True(prj.Open(Path.Combine(m, "m.xprj")));
            // The dictionary and projection file are taken from the first project.
            Assert.Equal(new[] { "d.dic", "d.dam" }, new[] { prj.DicName, prj.DamName });
            Assert.Equal(new[] { "x.shp", "y.shp" }, prj.VectoLayers.Select(v => v.FileName));
            // Content shows where each copy came from: x.shp from p1 (the first of each name
            // wins), the unlisted x.sfp also from p1, y.shp from p2.
            Assert.Equal(new[] { "p1.xprj", "p1.xprj", "p1", "p2.xprj" }, new[] { "x.shp", "d.dic", "x.sfp", "y.shp" }.Select(n => File.ReadAllText(Path.Combine(m, n))));
            // The source project files themselves are not copied.
            Assert.False(File.Exists(Path.Combine(m, "p1.xprj")));
            Assert.True(merge.IsDisposed);
            Assert.Contains("m.xprj", ((PreviewForm)main.MdiChildren.Single()).Text);
        }

        [Fact]
        public void DorterioTidyProjectFilesClosesTheOpenMapWindowOnYesAndOpensTheMergedProject()
        {
            // The open project is one of the inputs, so the merge first asks whether to close it;
            // the timer answers that question with Yes.
            Open(SetUpUser.DORTERIO);
            string p2 = Project(Path.Combine(root, "p2"), "p2.xprj", "", "", "y.shp");
            string merged = Path.Combine(root, "n", "n.xprj");
            Answer(On<MergeForm>(merge =>
            {
                merge.Controls.OfType<ListBox>().Single().Items.AddRange(new object[] { Path.Combine(root, "p.xprj"), p2 });
                merge.Controls.OfType<TextBox>().Single().Text = merged;
                Button(merge, "合并").PerformClick();
            }));
            Call(main, "M_Tool_MergeHB_Click");

            Assert.Equal("是否关闭当前工程?", boxes.Single());
            Assert.True(preview.IsDisposed);
            MyProject prj = new MyProject();
            Assert.True(prj.Open(merged));
            // The layers of the open project come first, then those of p2, and the projection file
            // comes from the open project.
            Assert.Equal(new[] { "杆塔.shp", "线路.shp", "地块.shp", "y.shp" }, prj.VectoLayers.Select(v => v.FileName));
            Assert.Equal("p.dam", prj.DamName);
            Assert.Contains("n.xprj", ((PreviewForm)main.MdiChildren.Single()).Text);
        }
    }
}
