/*
 * Runs the format tools end to end through their own forms: XML import in separate and merge
 * modes, the dictionary editor reached from WHDicForm, FileIO.CreateNewEssential, Excel export
 * with one sheet per layer, and the Main entry point. Each test starts an action through Drive.
 * Drive's 50 ms timer hands each newly visible form to a per-test answer that fills fields and
 * presses buttons, while the test thread pumps messages until a done flag turns true or 60 s pass.
 * The constructor copies shipped files beside the test host and writes two sample XML files into a
 * private temporary root, which Dispose deletes. Results are read back with MyProject, FileIO,
 * SQLite and NPOI.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using QUADATIA.ComponentsForm;
using QUADATIA.ComponentsForm.Dictionary;
using QUADATIA.CoordLib;
using QUADATIA.CustomizeFormat;
using QUADATIA.GIS;
using Xunit;

namespace Tests
{
    /// 011 的作业（XML 导入、数据字典、导出、启动参数），从程序自己的窗体走到结果；对话框由计时器按窗体类型作答
    public class CustomizeFormatTests : IDisposable
    {
        /// <summary>
        /// A GUID-named folder per test instance; xUnit makes a new instance for each test, so runs
        /// never share input or output.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "cf" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Paths of the two sample files. a has a group with one record, an empty group with
        /// DevType 5, and a group with another record; b has one group with one record.
        /// </summary>
        readonly string a, b;

        public CustomizeFormatTests()
        {
            // 程序从启动目录找随程序发布的文件；测试宿主的启动目录不是测试的输出目录
            foreach (string file in new[] { "Ellipse.csv", Path.Combine("CustomerFiles", "LORDALIO.dic"), Path.Combine("Datum", "CGCS2000_117E.dam") })
            {
                // CreateDirectory comes first because File.Copy does not create the CustomerFiles
                // or Datum subfolder. Overwrite is true so that each later test can copy again.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(Application.StartupPath, file)));
                File.Copy(Path.Combine(CoordLibTests.Dir, file), Path.Combine(Application.StartupPath, file), true);
            }
            Directory.CreateDirectory(Path.Combine(root, "in"));
            Directory.CreateDirectory(Path.Combine(root, "out"));
            a = Xml("a", "<Device DevType=\"12\"><Record><ID>1001</ID><NAME>杆塔1</NAME><CoordX>538120.125</CoordX><CoordY>3380450.5</CoordY>" +
                "<Direction>2</Direction><State>1</State><WirePoleNO>7</WirePoleNO></Record></Device><Device DevType=\"5\"></Device>" +
                "<Device DevType=\"7\"><Record><ID>2001</ID><NAME>开关1</NAME><CoordX>538200</CoordX><CoordY>3380500</CoordY><Direction>0</Direction><State>2</State><WirePoleNO>9</WirePoleNO></Record></Device>");
            b = Xml("b", "<Device DevType=\"3\"><Record><ID>3001</ID><NAME>变压器1</NAME><CoordX>539000.5</CoordX><CoordY>3381000.25</CoordY><Direction>1</Direction><State>2</State><WirePoleNO>12</WirePoleNO></Record></Device>");
        }

        public void Dispose()
        {
            // The recursive delete removes the in and out trees together with everything import
            // and export wrote.
            Directory.Delete(root, true);
        }

        string Xml(string name, string groups)
        {
            // Each sample is wrapped in a Devices root under a UTF-8 declaration, which the
            // Chinese record names need.
            string path = Path.Combine(root, "in", name + ".xml");
            File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<Devices>" + groups + "</Devices>");
            return path;
        }

        static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Depth-first walk that yields every descendant, each parent before its children; used
        /// where forms are searched by control type or text rather than by name.
        /// </summary>
        static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in All(c)) yield return d;
            }
        }

        /// <summary>
        /// 在本线程上跑窗体：计时器把每个新出现的窗体交给 answer（返回 true 表示已答），直到 done 或超时
        /// </summary>
        static void Drive(Action start, Func<Form, bool> answer, Func<bool> done)
        {
            // Answered forms are remembered so the timer never answers a form twice while it is
            // still open and closing.
            var answered = new HashSet<Form>();
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    // Takes the most recently opened form that is visible and not yet answered. It
                    // must belong to this thread or be a message box; boxes raised on the import
                    // thread are let through so their text can be read.
                    var top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && (!f.InvokeRequired || IsMessageBox(f)) && !answered.Contains(f));
                    // A false answer leaves the form unmarked, so the form is offered again on
                    // later ticks.
                    if (top != null && answer(top)) answered.Add(top);
                };
                timer.Start();
                // The timer starts before start runs, so a dialog that start shows modally is
                // still answered: its modal loop pumps the same thread's timer messages.
                start();
                // DoEvents keeps the timer and any non-modal forms running while the test waits
                // for done or for 60 s to pass.
                for (var until = DateTime.Now.AddSeconds(60); !done() && DateTime.Now < until; Thread.Sleep(20))
                    Application.DoEvents();
                timer.Stop();
            }
            // A timeout fails here instead of leaving the test hanging.
            Assert.True(done());
        }

        static bool IsMessageBox(Form f)
        {
            // Matched by type name because the test cannot refer to the message-box form's type
            // directly.
            return f.GetType().Name == "MessageBoxForm";
        }

        /// <summary>
        /// 导入向导：字典不改（addRemark 时加一个文本字段 Remark）直接返回，坐标系为中央子午线 114°、东加 500 km 的高斯投影，等到“导入完毕!”；返回其间的消息
        /// </summary>
        List<string> Import(bool merge, bool addRemark, params string[] files)
        {
            bool finished = false;
            var messages = new List<string>();
            using (var form = new ImportXmlForm())
            {
                form.Show();
                foreach (string file in files)
                    Find<ListView>(form, "lv_Files").Items.Add(new ListViewItem(new[] { Path.GetFileNameWithoutExtension(file), file }));
                Find<TextBox>(form, "tbox_save").Text = Path.Combine(root, "out");
                // With merge off, each file gets its own project named after the file; with merge
                // on, there is one project named from tbox_prjName.
                Find<RadioButton>(form, "rbtn_MergePrj").Checked = merge;
                Find<TextBox>(form, "tbox_prjName").Text = "CZDS_0305";
                Drive(() => Find<Button>(form, "btn_Import").PerformClick(), f =>
                {
                    if (f is DictionaryForm)
                    {
                        // The new row gives a field name, type and length; the separate-mode test
                        // later finds Remark as the last field of the layer.
                        if (addRemark) All(f).OfType<DataGridView>().Single().Rows.Add("Remark", "Text", "20");
                        ((DictionaryForm)f).M_File_Exit.PerformClick();
                    }
                    else if (f is WHDicForm) Find<Button>(f, "btn_next").PerformClick();
                    else if (f is ProjectionForm)
                    {
                        ((ProjectionForm)f).DatumPar.PPs.szLo = "114";
                        ((ProjectionForm)f).DatumPar.PPs.EF = 500000;
                        // Setting DialogResult closes the modal projection dialog and lets the
                        // wizard go on with the edited DatumPar.
                        f.DialogResult = DialogResult.OK;
                    }
                    else if (IsMessageBox(f))
                    {
                        // 导入线程上的消息框也在这里关
                        messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                        // The text comes from the private msgbox_text field by reflection. The run
                        // finishes only when the latest message is 导入完毕!, so any earlier warnings
                        // are collected and closed first.
                        finished = messages.Last() == "导入完毕!";
                        // Close is queued through BeginInvoke because the box may belong to the
                        // import thread.
                        f.BeginInvoke(new Action(f.Close));
                    }
                    else return false;
                    return true;
                }, () => finished);
            }
            return messages;
        }

        /// <summary>
        /// Reads table QUADATIAProp of an .sfp SQLite file ordered by ID and joins columns 1 to
        /// fields with '|', leaving column 0 out. A null column gives DBNull, whose text is empty,
        /// so an added Remark field ends a row with a trailing '|', as in 1001|12|杆塔1|2|1|7|.
        /// </summary>
        static string[] Rows(string sfp, int fields = 6)
        {
            var rows = new List<string>();
            using (var c = new SQLiteConnection("data source = " + sfp))
            {
                c.Open();
                using (var r = new SQLiteCommand("select * from QUADATIAProp order by ID", c).ExecuteReader())
                    while (r.Read()) rows.Add(string.Join("|", Enumerable.Range(1, fields).Select(i => r.GetValue(i).ToString())));
            }
            return rows.ToArray();
        }

        [Fact]
        public void ImportSeparateModeMakesAProjectPerXmlFileThatMyProjectOpens()
        {
            // Separate mode with the Remark field added, so each project's rows carry seven
            // attribute columns.
            Import(false, true, a, b);

            var prj = new MyProject();
            Assert.True(prj.Open(Path.Combine(root, "out", "a", "a.prj")));
            // The project's data sits in a Data subfolder under the project file's folder.
            Assert.Equal(Path.Combine(root, "out", "a", "Data"), prj.PrjPath);
            Assert.Equal("a.xrw", prj.VectoLayers.Single().FileName);
            Assert.Equal("a", prj.Essentials.Single().EssName);
            Assert.Equal("DevID,DevType,NAME,Direction,State,WirePoleNO,Remark", string.Join(",", prj.Essentials[0].EssFields.Select(f => f.NAME)));
            // The coordinate system set in the wizard is stored as the project's .dam beside the
            // data.
            Assert.True(File.Exists(Path.Combine(prj.PrjPath, prj.DamName)));
            // 每条记录一个实体，属性按 GetNextEntity 的次序，加的字段为空，空的设备组跳过
            Assert.Equal(new[] { "1001|12|杆塔1|2|1|7|", "2001|7|开关1|0|2|9|" }, Rows(Path.Combine(prj.PrjPath, "a.sfp"), 7));
            Assert.Equal(new[] { "3001|3|变压器1|1|2|12|" }, Rows(Path.Combine(root, "out", "b", "Data", "b.sfp"), 7));
            // The import is expected to leave no tmp.dam behind in the system temp folder.
            Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), "tmp.dam")));
        }

        [Fact]
        public void ImportMergeModeMakesOneProjectWithALayerAndADictionaryEntryPerFileAndPointsFromItsDam()
        {
            // Merge mode without Remark, so Rows reads the default six columns here.
            Import(true, false, a, b);

            string data = Path.Combine(root, "out", "CZDS_0305", "Data");
            var prj = new MyProject();
            Assert.True(prj.Open(Path.Combine(root, "out", "CZDS_0305", "CZDS_0305.prj")));
            Assert.Equal(new[] { "a.xrw", "b.xrw" }, prj.VectoLayers.Select(l => l.FileName));
            Assert.Equal(new[] { "a", "b" }, prj.Essentials.Select(e => e.EssName));
            // Six columns and no trailing separator, because no Remark field was added in this
            // run.
            Assert.Equal(new[] { "3001|3|变压器1|1|2|12" }, Rows(Path.Combine(data, "b.sfp")));

            // 点为 .dam（中央子午线 114°）下 CoordY 北、CoordX 东的大地坐标（弧度），记在图层的坐标文件里
            var proj = new ProjectionForm(Path.Combine(data, "CZDS_0305.dam"));
            double B = 0, L = 0, H = 0;
            // North comes first: b's CoordY 3381000.25, then CoordX 539000.5. Removing the 500000
            // false easting leaves about 39 km east of the 114° meridian, which at latitude 30.55°
            // is about 0.4065°, so L ≈ 114.4065°.
            Coord.xyhtoBLH(proj.DatumPar, proj.TempPar, 3381000.25, 539000.5, 0, ref B, ref L, ref H);
            Assert.Equal(30.5486, B * 180 / Math.PI, 3);
            Assert.Equal(114.4065, L * 180 / Math.PI, 3);
            // The search pattern is an int 0 followed by B and L as doubles, in BitConverter's
            // byte order; any file under the project folder that holds these bytes passes.
            byte[] record = BitConverter.GetBytes(0).Concat(BitConverter.GetBytes(B)).Concat(BitConverter.GetBytes(L)).ToArray();
            Assert.Contains(Directory.GetFiles(Path.GetDirectoryName(data)), f => Contains(File.ReadAllBytes(f), record));

            // 要导入的文件在项目文件夹里：不删该文件夹，提示后结束
            string inside = Path.Combine(root, "out", "CZDS_0305", "c.xml");
            File.Copy(a, inside);
            // Both messages are expected in this order, so the warning does not prevent the
            // completion box that Import waits for.
            Assert.Equal(new[] { "项目保存路径与需导入的文件路径一致,转换失败,建议您更换保存目录", "导入完毕!" }, Import(true, false, inside));
            Assert.True(File.Exists(inside));
            Assert.True(prj.Open(Path.Combine(root, "out", "CZDS_0305", "CZDS_0305.prj")));
        }

        static bool Contains(byte[] data, byte[] part)
        {
            // Compares part at every offset where it still fits. An empty part matches at offset
            // 0, and a part longer than data never matches.
            for (int i = 0; i + part.Length <= data.Length; i++)
                if (data.Skip(i).Take(part.Length).SequenceEqual(part)) return true;
            return false;
        }

        [Fact]
        public void DictionaryEditorOpenedByWHDicFormSavesTheEditsThroughFileIO()
        {
            string dicPath = null;
            bool closed = false;
            // When both forms are open the timer answers the later-opened one first, so the
            // DictionaryForm is handled before Next is pressed on WHDicForm.
            var dic = new WHDicForm();
            Drive(() => dic.Show(), f =>
            {
                var df = f as DictionaryForm;
                if (df != null)
                {
                    var controls = All(df).ToList();
                    // Controls are picked by position, not by name: the first TextBox is the entry
                    // name, and the first two ComboBoxes are the ones whose choices the assertions
                    // below check.
                    var name = controls.OfType<TextBox>().First();
                    var combos = controls.OfType<ComboBox>().Take(2).ToArray();
                    name.Text = "巡检";
                    combos[1].SelectedIndex = 1;
                    controls.OfType<Button>().First(c => c.Text == "添加").PerformClick();
                    name.Text = "线路";
                    combos[0].SelectedIndex = 1;
                    var grid = controls.OfType<DataGridView>().Single();
                    grid.Rows.Add("LineNO", "Integer", "8");
                    grid.Rows.Add("", "Text", "5");
                    df.M_File_Exit.PerformClick();
                    return true;
                }
                if (f is WHDicForm)
                {
                    dicPath = dic.DicPath;
                    Find<Button>(f, "btn_next").PerformClick();
                    closed = true;
                    return true;
                }
                return false;
            }, () => closed);
            dic.Dispose();

            // 原有要素的各项（符号、字段）原样存回，标注改为第一个字段；新要素为线，只有有名称的字段
            var esses = FileIO.ReadDictionary(dicPath);
            // Index [0] is the first entry of the shipped dictionary; its symbol and fields are
            // compared with the saved 巡检 entry.
            var shipped = FileIO.ReadDictionary(Path.Combine(Application.StartupPath, "CustomerFiles", "LORDALIO.dic"))[0];
            Assert.Equal(new[] { "巡检", "线路" }, esses.Select(e => e.EssName));
            Assert.Equal("DevID", esses[0].MarkOne);
            Assert.Equal(shipped.EssSign.SymbolColor, esses[0].EssSign.SymbolColor);
            Assert.Equal(shipped.EssFields.Select(x => x.NAME + x.TYPE + x.Length), esses[0].EssFields.Select(x => x.NAME + x.TYPE + x.Length));
            Assert.Equal(ZenroLor.ShapeType.PolyLine, esses[1].EssType);
            Assert.Equal("LineNO|Integer|8", string.Join("|", esses[1].EssFields.Select(x => x.NAME + "|" + x.TYPE + "|" + x.Length)));
            Assert.Equal("", esses[1].MarkOne);
        }

        [Fact]
        public void CreateNewEssentialGivesTheLayersOfTheDialogOrNullWhenCancelled()
        {
            // cancelled starts as a non-null list, so Assert.Null proves the cancelled call really
            // returned null.
            List<XEssential> made = null, cancelled = new List<XEssential>();
            bool done = false;
            // CreateNewEssential blocks until its dialog closes, so Drive's timer answers the
            // dialog while start is still running.
            Drive(() => made = FileIO.CreateNewEssential(), f =>
            {
                var df = (DictionaryForm)f;
                All(df).OfType<TextBox>().First().Text = "井";
                All(df).OfType<DataGridView>().Single().Rows.Add("Depth", "Double", "12");
                df.M_File_Exit.PerformClick();
                // done is set inside the answer, and the same flag is reset before the second
                // Drive.
                return done = true;
            }, () => done);
            done = false;
            // Closing the form without the exit menu item is the cancel path.
            Drive(() => cancelled = FileIO.CreateNewEssential(), f => { f.Close(); return done = true; }, () => done);

            Assert.Equal("井", made.Single().EssName);
            Assert.Equal(ZenroLor.ShapeType.Point, made[0].EssType);
            Assert.Equal("Depth", made[0].EssFields.Single().NAME);
            Assert.Equal(ZenroLor.FieldType.Double, made[0].EssFields[0].TYPE);
            Assert.Null(cancelled);
        }

        [Fact]
        public void ExportWritesOneSheetPerLayerWithTheLorDalioHeader()
        {
            // A merged import provides one project with two layers to export.
            Import(true, false, a, b);
            string xls = Path.Combine(root, "out", "x.xls");
            var prj = new MyProject();
            prj.Open(Path.Combine(root, "out", "CZDS_0305", "CZDS_0305.prj"));
            bool finished = false;
            using (var form = new ExportLORDALIOForm())
            {
                form.Show();
                // The form's private m_Project is set by reflection, and its CheckedListBox is
                // filled with every project layer, all checked.
                typeof(ExportLORDALIOForm).GetField("m_Project", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, prj);
                var controls = All(form).ToList();
                foreach (var layer in prj.VectoLayers) controls.OfType<CheckedListBox>().Single().Items.Add(layer.FileName, true);
                // The last TextBox takes the output workbook path.
                controls.OfType<TextBox>().Last().Text = xls;
                Drive(() => controls.OfType<Button>().First(c => c.Text == "导 出").PerformClick(), f =>
                {
                    // The first message box shown is taken as the end of the export and closed.
                    if (!IsMessageBox(f)) return false;
                    f.Close();
                    return finished = true;
                }, () => finished);
            }

            // 实体行要从 .xrw 读回：VectorLayer.OpenFile 打不开 .xrw（README），这里只到页与表头
            var book = new HSSFWorkbook(new MemoryStream(File.ReadAllBytes(xls)));
            // Sheets come out as b then a, the reverse of the project's layer order.
            Assert.Equal(new[] { "b", "a" }, Enumerable.Range(0, book.NumberOfSheets).Select(i => book.GetSheetName(i)));
            // The header follows the XML tags with DevType first, not the DevID-led field list of
            // the project's essential.
            Assert.Equal("DevType,ID,NAME,CoordX,CoordY,Direction,State,WirePoleNO",
                string.Join(",", book.GetSheetAt(1).GetRow(0).Cells.Select(c => c.StringCellValue)));
        }

        [Fact]
        public void MainOpensTheWizardItsArgumentNamesAsTheMainProgramPassesIt()
        {
            // Main is private and static, so it is found by reflection on the program type, which
            // is loaded by its assembly-qualified name.
            var main = Type.GetType("QUADATIA.CustomizeFormat.Program, QUADATIACustomizeFormat").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            Func<string[], string> started = args =>
            {
                string shown = null;
                // Each Main call gets its own thread because its message loop blocks. The timer is
                // created on that thread, so it ticks inside Main's loop.
                var run = new Thread(() =>
                {
                    using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
                    {
                        timer.Tick += delegate
                        {
                            // Takes the last form owned by this thread, records its type name and
                            // closes it, which lets Main return.
                            var f = Application.OpenForms.Cast<Form>().LastOrDefault(o => !o.InvokeRequired);
                            if (f != null) { shown = f.GetType().Name; f.Close(); }
                        };
                        timer.Start();
                        main.Invoke(null, new object[] { args });
                    }
                });
                run.Start();
                // A Main that never returns fails after 30 s instead of hanging the run.
                Assert.True(run.Join(30000));
                return shown;
            };

            Assert.Equal("ImportXmlForm", started(new string[0]));
            Assert.Equal("ImportXmlForm", started(new[] { "/import" }));
            Assert.Equal("ExportLORDALIOForm", started(new[] { "/export" }));
            Assert.Equal("ExportLORDALIOForm", started(new[] { "export" }));
            // /start is expected to open no form, so shown stays null.
            Assert.Null(started(new[] { "/start" }));
        }
    }
}
