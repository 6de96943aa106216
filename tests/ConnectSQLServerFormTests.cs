using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using QUADATIA.CustomizeFormat;
using SyveTra;
using Xunit;

namespace Tests
{
    /// <summary>
    /// ConnectSQLServerForm（接入SQL服务器）对 127.0.0.1:1433 上的替代服务器：连接、表列表、查看、按日期导出
    /// </summary>
    public class ConnectSQLServerFormTests : IClassFixture<SqlServerStandIn1433>
    {
        /// <summary>
        /// 模态框由计时器作答：消息框记下文本并回答“否”，保存对话框填入 savePath 并保存
        /// </summary>
        readonly List<string> messages = new List<string>();
        string savePath;

        static T Find<T>(Control form, string name) where T : Control
        {
            // Searches the whole control tree and takes the first match, so a missing name ends
            // the test with IndexOutOfRangeException rather than a null.
            return (T)form.Controls.Find(name, true)[0];
        }

        static string State(Form form)
        {
            return Find<StatusStrip>(form, "statusStrip1").Items["tsb_State"].Text;
        }

        /// <summary>
        /// 处理消息直到条件成立
        /// </summary>
        static void Until(Func<bool> done)
        {
            // Allows at most 600 rounds of 20 ms, about 12 s plus handler time; DoEvents lets the
            // form's handlers and the answering timer run on this thread in the meantime.
            for (int i = 0; i < 600 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(done());
        }

        MainForm main;

        /// <summary>
        /// 如程序那样打开窗体：登录后 DORTERIO 主窗口的 工具 › 接入SQL服务器；并开始由计时器回答其后的模态框
        /// </summary>
        ConnectSQLServerForm Shown()
        {
            QUADATIAFormsTests.FreshStore();
            Assert.Equal(LogOnUserType.Administrator, QUADATIAFormsTests.LogIn("admin", "admin"));
            main = new MainForm(new string[0], SetUpUser.DORTERIO);
            main.Show();
            // M_Tool is private, so reflection reaches the tools menu. Clicking the item by its
            // text must open exactly one ConnectSQLServerForm owned by main, or Single throws.
            var tools = (ToolStripMenuItem)typeof(MainForm).GetField("M_Tool", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
            tools.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "接入SQL服务器").PerformClick();
            var form = main.OwnedForms.OfType<ConnectSQLServerForm>().Single();
            // A WinForms timer ticks through the UI thread's message loop, so it also fires inside
            // the loop that a modal box or the save dialog runs. That is how those get answered
            // while the test code is blocked in the call that showed them.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        // The box's text is kept in its private field msgbox_text; setting
                        // DialogResult to No closes the box.
                        messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                        f.DialogResult = DialogResult.No;
                    }
                    else if (f.Text == "选择保存路径")
                    {
                        // 文件名框：可编辑的那个 ComboBox
                        AllControls(f).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = savePath;
                        AllControls(f).OfType<Button>().First(b => b.Text.Contains("Save")).PerformClick();
                    }
                }
            };
            form.Disposed += (s, e) => timer.Dispose();
            timer.Start();
            return form;
        }

        static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in AllControls(c))
                    yield return d;
            }
        }

        ConnectSQLServerForm Connected()
        {
            var form = Shown();
            Find<TextBox>(form, "iptbox").Text = "127.0.0.1";
            Find<TextBox>(form, "tbox_pwd").Text = SqlServerStandIn.Password;
            Find<Button>(form, "btn_connect").PerformClick();
            // The button's text changes to the disconnect label once connected, and waiting on it
            // keeps later clicks from racing the login.
            Until(() => Find<Button>(form, "btn_connect").Text == "断 开");
            return form;
        }

        void Disconnect(ConnectSQLServerForm form)
        {
            // While connected, the same button disconnects. Disposing the form also disposes the
            // answering timer through its Disposed handler.
            Find<Button>(form, "btn_connect").PerformClick();
            form.Dispose();
            main.Dispose();
        }

        [Fact]
        public void ConnectRefusesEmptyIpAndWrongPasswordThenListsGpsTables()
        {
            var form = Shown();
            var ip = Find<TextBox>(form, "iptbox");
            var connect = Find<Button>(form, "btn_connect");
            ip.Text = "";
            connect.PerformClick();
            Until(() => messages.Count == 1);
            Assert.Equal("输入的IP地址不是有效的,请重新输入!", messages[0]);

            ip.Text = "127.0.0.1";
            Find<TextBox>(form, "tbox_pwd").Text = "wrong";
            connect.PerformClick();
            // Both the message and the not-connected title must appear; the message begins with
            // the server's text for error 18456.
            Until(() => messages.Count == 2 && form.Text == "服务器连接 - 未连接 ");
            Assert.StartsWith("Login failed for user 'sa'.", messages[1]);
            Assert.True(Find<GroupBox>(form, "gbox_connect").Enabled);

            // 服务器不应答：连接在后台等着，窗口照常处理消息，可以取消
            var silent = new TcpListener(IPAddress.Parse("127.0.0.2"), 1433);
            silent.Start();
            ip.Text = "127.0.0.2";
            connect.PerformClick();
            var watch = Stopwatch.StartNew();
            // PerformClick returning at all shows that the connect does not block the UI thread.
            // Pending turns true once the TCP connect reaches the listener, which never accepts or
            // reads, so the login gets no answer.
            Until(() => silent.Pending());
            Assert.InRange(watch.ElapsedMilliseconds, 0, 5000);
            Assert.Equal("正在创建数据连接,请稍后...", State(form));
            // Cancel must re-enable the settings at once, without waiting for the silent server.
            Find<Button>(form, "btn_Cancel").PerformClick();
            Assert.True(Find<GroupBox>(form, "gbox_connect").Enabled);
            silent.Stop();
            ip.Text = "127.0.0.1";

            // The password box still holds "wrong" from the earlier attempt.
            Find<TextBox>(form, "tbox_pwd").Text = SqlServerStandIn.Password;
            connect.PerformClick();
            Until(() => connect.Text == "断 开");
            Assert.Equal("服务器连接 - 已连接 127.0.0.1", form.Text);
            // station 不以 gps 开头，不列出
            var tables = Find<ListView>(form, "lv_tables");
            // Each item shows the table name in sub-item 1, and the first item is selected as soon
            // as the connection is made.
            Assert.Equal(new[] { "gpsA", "gpsB" }, tables.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
            Assert.True(tables.Items[0].Selected);
            Assert.Equal(2, messages.Count);
            Disconnect(form);
        }

        [Fact]
        public void PreviewShowsDistinctRowsNumberedWithWideLastColumn()
        {
            var form = Connected();
            Find<ListView>(form, "lv_tables").Items[0].Selected = true;
            Find<Button>(form, "btn_checkTable").PerformClick();
            var grid = Find<DataGridView>(form, "dataGridView1");
            Until(() => grid.Rows.Count >= 61);
            Assert.Equal(new[] { "ID", "Info", "Speed" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
            Assert.Equal(500, grid.Columns[2].Width);
            Assert.Equal("1", grid.Rows[0].HeaderCell.Value);
            Assert.Contains(grid.Rows.Cast<DataGridViewRow>(), r => (string)r.Cells[1].Value == SqlServerStandIn.Record(30));
            Assert.Equal("数据表内容 - gpsA :", Find<GroupBox>(form, "gbox_table").Text);
            Disconnect(form);
        }

        [Fact]
        public void ExportWritesTheDateRangeOfEachCheckedTableToItsSheet()
        {
            var form = Connected();
            // 2024-03-10 至 2024-03-19：gpsA 10 条，gpsB 隔天 5 条
            Find<DateTimePicker>(form, "dtp_start").Value = new DateTime(2024, 3, 10);
            Find<DateTimePicker>(form, "dtp_end").Value = new DateTime(2024, 3, 19);
            // The count updates from setting the dates alone and covers only the selected table
            // gpsA: 10, not 10 + 5.
            Assert.Equal("满足时间条件记录数: 10 条", State(form));

            savePath = Path.Combine(Path.GetTempPath(), "sqlserver_export.xls");
            // Removing an old file keeps a previous run's output from passing the checks;
            // File.Delete does nothing when the file is absent.
            File.Delete(savePath);
            Find<CheckBox>(form, "chbox_selectall").Checked = true;
            Find<Button>(form, "btn_download").PerformClick();
            // 导出期间日期、表列表、查看与导出不可用，完后恢复
            var result = Find<GroupBox>(form, "gbox_serverResult");
            // This is checked right after the click, before any pumping, so the export must
            // disable the group at once.
            Assert.False(result.Enabled);
            Until(() => messages.Contains("导出完毕,是否打开导出结果?") && State(form) == "就绪");
            Assert.True(result.Enabled);

            IWorkbook book = new HSSFWorkbook(new MemoryStream(File.ReadAllBytes(savePath)));
            Assert.Equal(new[] { "gpsB", "gpsA" }, Enumerable.Range(0, book.NumberOfSheets).Select(i => book.GetSheetName(i)));
            // Range(9, 10) gives 9 to 18; gpsB keeps the even values 10, 12, 14, 16 and 18, which
            // are its five records.
            foreach (var table in new[] { new { Name = "gpsA", Days = Enumerable.Range(9, 10) }, new { Name = "gpsB", Days = Enumerable.Range(9, 10).Where(d => d % 2 == 0) } })
            {
                ISheet sheet = book.GetSheet(table.Name);
                Assert.Equal("计算机代码,纳税人名称,实际占用面积,免税面积,应税面积,应纳税额,免税税额,上传日期", string.Join(",", sheet.GetRow(0).Cells.Select(c => c.StringCellValue)));
                var rows = Enumerable.Range(1, sheet.LastRowNum).Select(r => string.Join(",", sheet.GetRow(r).Cells.Select(c => c.StringCellValue)));
                // 每条记录去掉第 2 个字段；无时间的记录未勾选导出
                var expected = table.Days.Select(d => SqlServerStandIn.Record(d).Split(',')).Select(f => string.Join(",", f.Take(1).Concat(f.Skip(2))));
                // Both sides are sorted, so the sheet's row order doesn't matter, but every record
                // and how often it appears do.
                Assert.Equal(expected.OrderBy(x => x), rows.OrderBy(x => x));
            }
            Disconnect(form);
        }
    }
}
