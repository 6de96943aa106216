/*
 * Drives UpdateForm by invoking its private click handlers and reading its private fields through
 * reflection, with Answer replying to the modal dialogs those handlers open. Each test gets a new
 * instance, so the constructor writes a track file and two point-name files into its own temporary
 * folder and shows a new form; Dispose disposes the form and deletes the folder.
 * AddPointFilesAndLoad repeats the user's button order, and most tests start from it before
 * checking how point rows are matched to track records by time, the tolerance, export, save and
 * clear. The last test loads a project built with ZenroLor instead of point-name files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using QUADATIA.GIS;
using TelteDex;
using Xunit;
using ZenroLor;

namespace Tests
{
    /// 008 TelteDex 的作业：经 UpdateForm 的事件处理（对话框由 Answer 依次作答）与 LineFileManager
    public class TelteDexTests : IDisposable
    {
        /// <summary>
        /// Unlike the main-window tests, static members are included too, so static fields and
        /// handlers of UpdateForm are found.
        /// </summary>
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
        /// <summary>
        /// The back color the tests expect on rows for which no track record was found.
        /// </summary>
        static readonly Color Pink = Color.FromArgb(255, 253, 181, 183);
        /// <summary>
        /// Field initializers run for each test instance, so every test has its own folder and
        /// form.
        /// </summary>
        readonly string dir = CoordLibTests.TempDir();
        readonly UpdateForm form = new UpdateForm();
        readonly string gps, ptsA, ptsB;

        /// <summary>
        /// Track record times are 10:30:00, 10:30:02, 10:30:06 and 10:30:59; record 2 carries S and
        /// W, and precision is the tenth field.
        /// </summary>
        public TelteDexTests()
        {
            // 轨迹文件：表头一行，之后按时间排列的记录（时间 hhmmss00，纬度带 N/S，经度带 E/W）
            gps = Write("gps.txt", "ID,Date,Time,Lat,Lon,EllH,X,Y,H,Precision",
                "1,20240315,10300000,30.5000000N,114.3000000E,20.000,3378000.000,500100.000,25.000,0.010",
                "2,20240315,10300200,30.5002000S,114.3002000W,20.200,3378002.000,500102.000,25.200,0.012",
                "3,20240315,10300600,30.5004000N,114.3004000E,20.400,3378004.000,500104.000,25.400,0.014",
                "4,20240315,10305900,30.5007000N,114.3007000E,20.700,3378007.000,500107.000,25.700,0.017");
            // 点名文件：5 行文件头，之后 点号,日期,时间,…（9 个字段）
            string[] head = { "V8S", "project=demo", "unit=m", "datum=CGCS2000", "ID,Date,Time,Lat,Lon,EllH,X,Y,H" };
            // ptsA: 101 at 10:30:00 matches record 1 exactly, while 102 at 10:30:03 and 103 at
            // 10:30:08 have no record in the same second.
            ptsA = Write("ptsA.v8s", head.Concat(new[] { Row(101, 20240315, "10300000"), Row(102, 20240315, "10300300"), Row(103, 20240315, "10300800") }).ToArray());
            // ptsB: 201 at 10:30:02 matches record 2, 202 at 10:31:00 has no same-second record,
            // and 203 carries a different date from every record.
            ptsB = Write("ptsB.v8s", head.Concat(new[] { Row(201, 20240315, "10300200"), Row(202, 20240315, "10310000"), Row(203, 20240316, "10300000") }).ToArray());
            // The form is shown before any handler runs, so handlers act on a displayed window and
            // their dialogs open above it.
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
            // Recursive delete of everything the test wrote, including files the handlers exported
            // or saved into the folder.
            Directory.Delete(dir, true);
        }

        static string Row(int id, int date, string time)
        {
            // Every point row carries the same fixed coordinates, so an unmatched row is
            // recognisable by keeping 30.4, 114.2 and the rest.
            return id + "," + date + "," + time + ",30.4,114.2,10.000,3377000.000,500000.000,12.000";
        }

        string Write(string name, params string[] lines)
        {
            string path = Path.Combine(dir, name);
            // Lines are joined with CRLF and a final CRLF is added, so the last line is terminated
            // like the others.
            File.WriteAllText(path, string.Join("\r\n", lines) + "\r\n");
            return path;
        }

        T Get<T>(string name)
        {
            return (T)typeof(UpdateForm).GetField(name, Any).GetValue(form);
        }

        void Click(string handler, object sender = null)
        {
            // sender defaults to the form; the export handler is given the clicked menu item
            // instead, as in the export test.
            typeof(UpdateForm).GetMethod(handler, Any).Invoke(form, new[] { sender ?? form, EventArgs.Empty });
        }

        /// 模态对话框出现时依次作答：以 / 或 " 开头的是文件对话框的文件名（再按“打开”），其余是要按的按钮文字
        static void Answer(params string[] answers)
        {
            // Answers are queued now and consumed one per timer tick; ticks keep firing while a
            // handler blocks in a modal dialog, because that dialog's message loop also dispatches
            // timer messages.
            var queue = new Queue<string>(answers);
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // The latest-opened modal form is the target; a tick with no modal form open, or
                // nothing left to answer, does nothing, so an answer waits for its dialog.
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                if (dialog == null || queue.Count == 0) return;
                string answer = queue.Dequeue();
                // A leading "/" marks a path and a leading quote a quoted list of several files,
                // as AddPointFilesAndLoad uses for two point files.
                if (answer.StartsWith("/") || answer.StartsWith("\""))
                {
                    // The file name goes into the first editable DropDown combo box and the accept
                    // button confirms it; any other answer presses the first button whose text
                    // matches exactly.
                    All(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = answer;
                    ((Button)dialog.AcceptButton).PerformClick();
                }
                else
                    All(dialog).OfType<Button>().First(b => b.Text == answer).PerformClick();
                // The timer is released after the last answer; until then it keeps polling every
                // 100 ms.
                if (queue.Count == 0) timer.Dispose();
            };
            timer.Start();
        }

        internal static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in All(c)) yield return d;
            }
        }

        /// 添加两个点名文件、选轨迹文件、加载（与用户点按钮相同的顺序）
        void AddPointFilesAndLoad()
        {
            // Answer must be called before the click: the handler blocks in its dialog, and only
            // the timer already started can reply.
            Answer("\"" + ptsA + "\" \"" + ptsB + "\"");
            Click("btn_AddV8S_Click");
            Answer(gps);
            Click("btn_high_Click");
            // Load runs with no dialog, after both point files and the track file are set.
            Click("btn_Load_Click");
        }

        List<ListView> Views()
        {
            // One ListView per loaded file, in tab order, so index 0 is ptsA and 1 is ptsB.
            return Get<List<ListView>>("liListViews");
        }

        static string[] Cells(ListViewItem item)
        {
            // SubItems starts with the item's own text, so the first cell is the point number.
            return item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
        }

        [Fact]
        public void AddPointFilesPickLogAndLoadMatchesRecordsByGpsTime()
        {
            AddPointFilesAndLoad();

            // The second column of the file list holds each file's full path.
            Assert.Equal(new[] { ptsA, ptsB }, Get<ListView>("lv_files").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
            // Adding point files disables adding a project, so both kinds cannot be mixed.
            Assert.False(Get<Button>("btn_AddPrj").Enabled);
            Assert.Equal(gps, Get<TextBox>("tbox_hightFile").Text);
            Assert.True(Get<GroupBox>("gbox_result").Enabled);
            Assert.Equal(2, Get<Crownwood.Magic.Controls.TabControl>("tc_result").TabPages.Count);
            // The current-file combo shows the file name without extension and starts on the first
            // file.
            Assert.Equal("ptsA", Get<ComboBox>("cbox_curFile").Text);

            // 101 与第 1 条记录同一秒：取记录的坐标与精度；102 没有同秒的记录：保留点名文件的值，粉红
            var a = Views()[0].Items;
            // Worked check: the matched row ends with one more, empty, cell than the unmatched
            // one, 11 against 10.
            Assert.Equal(new[] { "101", "20240315", "10300000", "30.5000000", "114.3000000", "20.000", "3378000.000", "500100.000", "25.000", "0.010", "" }, Cells(a[0]));
            Assert.Equal(new[] { "102", "20240315", "10300300", "30.4", "114.2", "10.000", "3377000.000", "500000.000", "12.000", "" }, Cells(a[1]));
            Assert.Equal(Pink, a[1].BackColor);
            Assert.NotEqual(Pink, a[0].BackColor);
            // S、W 的记录：纬度、经度为负
            Assert.Equal(new[] { "-30.5002000", "-114.3002000" }, Cells(Views()[1].Items[0]).Skip(3).Take(2));

            // 再添一个文件后重新加载：只留这次加载的文件
            Answer(ptsA);
            // ptsA is added a third time as a separate entry and the form loads again.
            Click("btn_AddV8S_Click");
            Click("btn_Load_Click");
            // One manager per listed file: three, not the two from the first load plus three.
            Assert.Equal(3, Get<System.Collections.IList>("liLFManagers").Count);
        }

        [Fact]
        public void RematchWithToleranceLooksBackSecondsWithinTheDateRangeAndKeepsTheShownTab()
        {
            AddPointFilesAndLoad();
            var tabs = Get<Crownwood.Magic.Controls.TabControl>("tc_result");
            tabs.SelectedIndex = 1;
            // A one-second tolerance lets a row match a record up to one second earlier.
            Get<NumericUpDown>("num_time").Value = 1;
            Click("btn_reflash_Click");

            // The refresh keeps the second tab selected.
            Assert.Equal(1, tabs.SelectedIndex);
            var a = Views()[0].Items;
            var b = Views()[1].Items;
            // 102（10:30:03）配上前一秒的记录；103（10:30:08）前一秒没有记录，仍为粉红
            Assert.Equal("0.012", a[1].SubItems[9].Text);
            // Worked example: 103 at 10:30:08 would need a record at 10:30:07, but the nearest
            // earlier one is at 10:30:06, two seconds back, so it stays pink.
            Assert.Equal(Pink, a[2].BackColor);
            // 202（10:31:00）的前一秒是 10:30:59；203 的日期在轨迹文件的日期之外
            Assert.Equal("0.017", b[1].SubItems[9].Text);
            Assert.Equal(Pink, b[2].BackColor);
        }

        [Fact]
        public void TheFileComboAndTheTabsSelectEachOther()
        {
            AddPointFilesAndLoad();
            var tabs = Get<Crownwood.Magic.Controls.TabControl>("tc_result");
            var combo = Get<ComboBox>("cbox_curFile");

            // Selecting index 1 in the combo switches to the second tab, and selecting tab 0 puts
            // ptsA back in the combo.
            combo.SelectedIndex = 1;
            Assert.Equal(1, tabs.SelectedIndex);
            tabs.SelectedIndex = 0;
            Assert.Equal("ptsA", combo.Text);
        }

        [Fact]
        public void MarkedColumnsAreExportedForAllOrMatchedOrPinkRows()
        {
            AddPointFilesAndLoad();
            // 列头：第一次点为“↑”，再点为“↓”，所有页一起变；只导出“↓”列
            foreach (int column in new[] { 0, 0, 9, 9, 3 })
                typeof(UpdateForm).GetMethod("newLV_ColumnClick", Any).Invoke(form, new object[] { Views()[0], new ColumnClickEventArgs(column) });
            // Clicks go to view 0 but the headers change in view 1 too: columns 0 and 9, clicked
            // twice, end with "↓", column 3, clicked once, with "↑"; a header reads arrow, index,
            // "." and name.
            Assert.Equal("↓0." + "编号", Views()[1].Columns[0].Text);
            Assert.StartsWith("↑", Views()[1].Columns[3].Text);

            var menu = Get<ContextMenuStrip>("cmExport");
            // Tab 1 is current, so an export limited to the current page uses ptsB.
            Get<Crownwood.Magic.Controls.TabControl>("tc_result").SelectedIndex = 1;
            // Menu items 0, 1 and 5 are exported in turn, each writing files named after the point
            // file plus a suffix into the chosen folder.
            foreach (int item in new[] { 0, 1, 5 })
            {
                // 文件夹对话框（起于第一个文件所在的文件夹）按确定，“打开文件夹？”答否
                Answer("OK", "No");
                // Answers are queued before each click, since every export shows the folder dialog
                // and then the question.
                Click("CMExport_Click", menu.Items[item]);
            }

            // Only the two "↓" columns are written, tab-separated, each headed by its text without
            // the arrow.
            string header = "0.编号\t9.精度";
            // Unmatched rows 102 and 103 have an empty precision and are written as the number
            // alone, with no trailing tab.
            Assert.Equal(new[] { header, "101\t0.010", "102", "103" }, File.ReadAllLines(Path.Combine(dir, "ptsAAll.txt")));
            Assert.Equal(new[] { header, "101\t0.010" }, File.ReadAllLines(Path.Combine(dir, "ptsAAllUpdate.txt")));
            // ptsBAllUpdate holds only 201, the row matched to record 2.
            Assert.Equal(new[] { header, "201\t0.012" }, File.ReadAllLines(Path.Combine(dir, "ptsBAllUpdate.txt")));
            // 只导出当前页（ptsB）的粉红行
            Assert.Equal(new[] { header, "202", "203" }, File.ReadAllLines(Path.Combine(dir, "ptsBUnUpdate.txt")));
            // No UnUpdate file exists for ptsA, as its page was not current.
            Assert.False(File.Exists(Path.Combine(dir, "ptsAUnUpdate.txt")));
        }

        [Fact]
        public void SaveWritesEachPointFileWithMatchedRecordsBesideIt()
        {
            AddPointFilesAndLoad();
            // 不选文件夹：存到点名文件所在的文件夹
            Answer("No", "OK");
            // "No" declines choosing a folder, so the files go beside the point files, and "OK"
            // closes the second dialog.
            Click("btn_save_Click");

            // The output name joins "combine", the point file name and the track file name, with
            // the .pnezd extension.
            string[] lines = File.ReadAllLines(Path.Combine(dir, "combineptsAgps.pnezd"));
            // The five header lines of the point file are copied as they are.
            Assert.Equal(File.ReadAllLines(ptsA).Take(5), lines.Take(5));
            // A matched row is rewritten with the record's nine values, without the precision
            // column.
            Assert.Equal("101,20240315,10300000,30.5000000,114.3000000,20.000,3378000.000,500100.000,25.000", lines[5]);
            // An unmatched row is written back unchanged.
            Assert.Equal(Row(102, 20240315, "10300300"), lines[6]);
            Assert.True(File.Exists(Path.Combine(dir, "combineptsBgps.pnezd")));
        }

        [Fact]
        public void ClearEmptiesTheListsAndTabs()
        {
            AddPointFilesAndLoad();
            // "Yes" confirms the clear question.
            Answer("Yes");
            Click("btn_clear_Click");

            Assert.Empty(Get<ListView>("lv_files").Items);
            Assert.Equal(0, Get<Crownwood.Magic.Controls.TabControl>("tc_result").TabPages.Count);
            // Clearing also empties the track file box, disables the result group and enables both
            // add buttons again.
            Assert.Equal("", Get<TextBox>("tbox_hightFile").Text);
            Assert.False(Get<GroupBox>("gbox_result").Enabled);
            Assert.True(Get<Button>("btn_AddPrj").Enabled && Get<Button>("btn_AddV8s").Enabled);
        }

        [Fact]
        public void TheFilePanelCollapsesAndExpands()
        {
            var panel = Get<GroupBox>("gbox_primary");
            var result = Get<GroupBox>("gbox_result");
            // top is read in the expanded state, before the first click.
            int top = result.Top;
            Assert.Equal(210, panel.Height);

            Click("lb_resizeGBox1_Click");
            // Worked example: the panel goes from 210 to 25, so the result group moves up by 210 −
            // 25 = 185; a second click restores both.
            Assert.Equal(25, panel.Height);
            Assert.Equal(top - 185, result.Top);
            Click("lb_resizeGBox1_Click");
            Assert.Equal(210, panel.Height);
            Assert.Equal(top, result.Top);
        }

        [Fact]
        public void AProjectListsItsXrwLayersAndSavesACopyIntoPrjNewFile()
        {
            // 工程如 011 导入所写：<工程>/demo.prj，Data/ 下 .dic、.dam 与 .xrw 图层（由 ZenroLor 建）
            string data = Path.Combine(dir, "demo", "Data");
            // Layout as the import writes it: the project file in demo, its dictionary, datum and
            // layer under Data.
            Directory.CreateDirectory(data);
            // The datum file is copied from CoordLibTests.Dir; the dictionary written next has no
            // essentials.
            File.Copy(Path.Combine(CoordLibTests.Dir, "Datum", "CGCS2000_117E.dam"), Path.Combine(data, "demo.dam"));
            FileIO.SaveDictionary(Path.Combine(data, "demo.dic"), new List<XEssential>());
            var layer = new VectorLayer();
            // A point layer with one eight-wide text field, Name, gets one point with GPS info and
            // is closed so its files are complete before the project is added.
            layer.CreateFile(Path.Combine(data, "pts.xrw"), ShapeType.Point, CoordFileType.ReadWrite, new EdgeBox(),
                new List<string> { "Name" }, new List<FieldType> { FieldType.Text }, new List<int> { 8 });
            layer.AddEntity(new XPoint { Coord = new XCoord(0.53, 1.99, 10) }, new XGPSInfo { GPSData = 20240315, GPSTime = 103000 }, new List<string> { "P1" });
            layer.Close();
            // The project names its dictionary, datum and one layer, pts.xrw, relative to PrjPath.
            var prj = new MyProject { PrjPath = Path.Combine(dir, "demo"), Name = "demo.prj", DicName = "demo.dic", DamName = "demo.dam" };
            prj.VectoLayers.Add(new ProjectFileState { FileName = "pts.xrw" });
            prj.Save();
            string prjFile = Path.Combine(dir, "demo", "demo.prj");

            Answer(prjFile);
            Click("btn_AddPrj_Click");
            var item = Get<ListView>("lv_files").Items[0];
            Assert.Equal("demo", item.Text);
            // Backslashes are replaced and both paths made full, so the comparison does not depend
            // on the separator the form writes.
            Assert.Equal(Path.GetFullPath(Path.Combine(data, "pts.xrw")), Path.GetFullPath(item.SubItems[1].Text.Replace('\\', '/')));
            // Adding a project disables adding point-name files, the reverse of the earlier test.
            Assert.False(Get<Button>("btn_AddV8s").Enabled);

            Answer(gps);
            Click("btn_high_Click");
            Click("btn_Load_Click");
            // VectorLayer.OpenFile 打不开 .xrw（文件名来自隐藏字符串）：结果页没有行
            Assert.Equal("pts", Get<ComboBox>("cbox_curFile").Text);
            Assert.Empty(Views()[0].Items);

            Answer("No");
            Click("btn_save_Click");
            // Saving a project writes a copy into demo_newFile next to the project file, with the
            // dictionary, the datum and the layer as .sfp in a demo subfolder.
            string copy = Path.Combine(dir, "demo", "demo_newFile");
            Assert.True(File.Exists(Path.Combine(copy, "demo.prj")));
            foreach (string name in new[] { "demo.dic", "demo.dam", "pts.sfp" })
                Assert.True(File.Exists(Path.Combine(copy, "demo", name)), name);
            // The form is cleared at the end, answering its question, before Dispose closes it and
            // deletes the folder.
            Answer("Yes");
            Click("btn_clear_Click");
        }
    }
}
