/*
 * Drives the program's WinForms dialogs from the test thread. Run starts a 50 ms WinForms timer
 * and then runs an action that opens a modal dialog or message box. On each tick the timer scans
 * the open forms, records and closes message boxes by reading their private text, and passes other
 * forms to a callback that fills controls and posts button clicks. The tests cover login and the
 * user store, user management, the coordinate dialog, the parcel card export, the SQL Server
 * connect form and the IP text box. User tests call FreshStore first so that each one starts with
 * no stored users.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using QUADATIA.ComponentsForm;
using QUADATIA.CoordLib;
using QUADATIA.CustomizeFormat;
using Xunit;
using ZenroLor;

namespace Tests
{
    /// <summary>
    /// 005 的窗体：登录、用户管理、坐标系对话框、地块名片导出、SQL Server 连接窗口、IP 输入框
    /// </summary>
    public class QUADATIAFormsTests
    {
        /// <summary>
        /// Message boxes are recognised by this nested internal type, looked up by name; their text
        /// is read from its private msgbox_text field.
        /// </summary>
        static readonly Type MsgBoxForm = typeof(Form).Assembly.GetType("System.Windows.Forms.MessageBox+MessageBoxForm");

        /// <summary>
        /// 执行 action；其间本线程上出现的消息框记下文字后关掉，其他窗体交 onForm（返回 true 即已处理）
        /// </summary>
        internal static List<string> Run(Func<Form, bool> onForm, Action action)
        {
            var messages = new List<string>();
            var handled = new HashSet<Form>();
            // A WinForms timer ticks on this thread only while a message loop runs, and the modal
            // window inside action supplies that loop, so the tick can touch forms directly.
            var timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                {
                    // Forms owned by other threads, hidden forms and forms already handled are
                    // skipped, so each dialog is processed once although the timer keeps firing.
                    if (f.InvokeRequired || !f.Visible || handled.Contains(f)) continue;
                    if (f.GetType() == MsgBoxForm)
                    {
                        messages.Add((string)MsgBoxForm.GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                        handled.Add(f);
                        // Close is posted, so it runs after the tick returns, from the box's own
                        // message loop.
                        f.BeginInvoke(new Action(f.Close));
                    }
                    else if (onForm(f)) handled.Add(f);
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            return messages;
        }

        internal static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all nested children; indexing [0] throws when no control has that name.
            return (T)parent.Controls.Find(name, true)[0];
        }

        static T Field<T>(object form, string name)
        {
            // Reads a private instance field; menu items are reached this way because they are not
            // in Controls.
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// 用户信息输入窗口：填入（null 不填）后按确定
        /// </summary>
        static Func<Form, bool> Input(string name, string password, string oldPassword = null)
        {
            return f =>
            {
                if (!(f is UserInputForm)) return false;
                // A null name leaves the name box as the form filled it, which the password change
                // relies on.
                if (name != null) Find<TextBox>(f, "tbox_name").Text = name;
                Find<TextBox>(f, "tbox_password").Text = password;
                if (oldPassword != null) Find<TextBox>(f, "tbox_oldPassword").Text = oldPassword;
                //确定；输入不全时窗口仍开着，再按取消
                f.BeginInvoke(new Action(() =>
                {
                    Find<Button>(f, "btn_ok").PerformClick();
                    if (f.DialogResult == DialogResult.None) Find<Button>(f, "btn_cancel").PerformClick();
                }));
                return true;
            };
        }

        /// <summary>
        /// 用户存储（sw.dll、safeds.dll）与 users.tmp 在当前目录（Mono 下 SystemDirectory 为空）：从头开始
        /// </summary>
        internal static void FreshStore()
        {
            // File.Delete does not throw for a missing file, so the loop also works on an empty
            // directory.
            foreach (string f in new[] { "sw.dll", "safeds.dll", "users.tmp" })
                File.Delete(Path.Combine(Environment.SystemDirectory, f));
        }

        /// <summary>
        /// 程序的登录（LogInSystem）：在登录窗口填入用户名、密码后按登录
        /// </summary>
        internal static LogOnUserType LogIn(string name, string password)
        {
            // Stays None unless ConfirmUserInfomation returns a value.
            LogOnUserType result = LogOnUserType.None;
            Run(f =>
            {
                if (!(f is LogInForm)) return false;
                Find<ComboBox>(f, "cbox_user").Text = name;
                Find<TextBox>(f, "tbox_password").Text = password;
                // The click is posted so the tick returns first; the login window's own loop then
                // runs it.
                f.BeginInvoke(new Action(Find<Button>(f, "btn_logon").PerformClick));
                return true;
            }, () => result = LogInSystem.ConfirmUserInfomation());
            return result;
        }

        [Fact]
        public void FirstLoginCreatesTheAdministratorAdminAdmin()
        {
            FreshStore();
            Assert.Equal(LogOnUserType.Administrator, LogIn("admin", "admin"));
            // With no stored users, the first login writes safeds.dll and puts "admin" on the
            // first line of users.tmp.
            Assert.True(File.Exists("safeds.dll"));
            Assert.Equal("admin", File.ReadAllLines("users.tmp")[0]);
        }

        [Theory]
        [InlineData("admin", "admin", LogOnUserType.Administrator, null)]
        [InlineData("zhang", "123", LogOnUserType.Normal, null)]
        [InlineData("li", "456", LogOnUserType.BeLimited, "该用户已被停用，请联系管理员进行恢复！")]
        [InlineData("zhang", "456", LogOnUserType.None, "用户名或密码输入不正确!")]
        [InlineData("", "123", LogOnUserType.None, "请输入用户名!")]
        [InlineData("zhang", "", LogOnUserType.None, "请输入密码!")]
        public void LoginAdmitsOnlyTheAdministratorAndEnabledUsers(string name, string password, LogOnUserType type, string message)
        {
            // Each case starts from a store where zhang is enabled and li has State 0, which login
            // reports as BeLimited.
            FreshStore();
            var store = new SWUserInfo();
            store.AddUserInfo("zhang", "123");
            store.AddUserInfo("li", "456");
            store.liUsers.Find(u => u.Name == "li").State = 0;
            store.SaveUsers();
            using (var form = new LogInForm())
            {
                form.Show();
                Find<ComboBox>(form, "cbox_user").Text = name;
                Find<TextBox>(form, "tbox_password").Text = password;
                // The click runs inside Run so that any message box it opens is recorded and
                // closed; a refused login leaves DialogResult at None.
                var messages = Run(f => false, Find<Button>(form, "btn_logon").PerformClick);
                Assert.Equal(type, form.UserType);
                Assert.Equal(message == null ? DialogResult.OK : DialogResult.None, form.DialogResult);
                Assert.Equal(message == null ? new string[0] : new[] { message }, messages);
            }
        }

        [Fact]
        public void UserStoreRoundTripKeepsNamesPasswordsStatesAndTheAdministrator()
        {
            FreshStore();
            var store = new SWUserInfo();
            store.AddUserInfo("王五", "pw 1");
            // A 30-character name is accepted and a 31-character one throws; both passwords are
            // within 30 bytes.
            store.AddUserInfo(new string('a', 30), "123456789012");
            // AddUserInfo keeps liUsers sorted, so index 0 is already the 30-letter name; that is
            // why it reads back with State 0 and 王五 with 1.
            store.liUsers[0].State = 0;
            store.SaveUsers();
            store.UpdateAdministratorInfo(new UserInfo { Name = "主管", PassWord = "秘密" });
            // Setting a new administrator replaces admin/admin, and a later login with those
            // credentials gives None.
            Assert.Throws<Exception>(() => store.AddUserInfo(new string('b', 31), "x"));
            // 11 个汉字 33 字节：不存截断的密码
            Assert.Throws<Exception>(() => store.AddUserInfo("赵六", "密码密码密码密码密码密"));
            Assert.Throws<Exception>(() => store.UpdateAdministratorInfo(new UserInfo { Name = "主管", PassWord = "密码密码密码密码密码密" }));

            var read = new SWUserInfo();
            // A fresh instance reads the saved files back, and each user keeps its own password
            // and state.
            Assert.Equal(new[] { new string('a', 30), "王五" }, read.liUsers.Select(u => u.Name));
            Assert.Equal(new[] { "123456789012", "pw 1" }, read.liUsers.Select(u => u.PassWord));
            Assert.Equal(new byte[] { 0, 1 }, read.liUsers.Select(u => u.State));
            Assert.Equal("主管", read.AdministratorInfomation.Name);
            Assert.True(read.CheckOutAdministratorPassWord("秘密"));
        }

        [Fact]
        public void UserManagementStoresWhatTheLoginThenAccepts()
        {
            FreshStore();
            using (var pm = new PowerManagerForm())
            {
                pm.Show();
                var users = Find<ListView>(pm, "lv_users");
                // Menu items are found by field name and clicked directly.
                Action<string> click = item => Field<ToolStripMenuItem>(pm, item).PerformClick();
                // Exactly one row is selected, by its index in the sorted list.
                Action<int> select = row => { foreach (ListViewItem i in users.Items) i.Selected = i.Index == row; };
                foreach (string name in new[] { "zhang", "li", "wang" })
                    Assert.Empty(Run(Input(name, "123"), () => click("M_Operation_Add")));
                Assert.Equal(new[] { "已存在同名用户！" }, Run(Input("li", "x"), () => click("M_Operation_Add")));
                Assert.Equal(new[] { "请输入密码!" }, Run(Input("x", ""), () => click("M_Operation_Add")));
                Assert.Equal(new[] { "密码不能超过30字节!" }, Run(Input("x", "密码密码密码密码密码密"), () => click("M_Operation_Add")));
                // The list shows users sorted, not in the order they were added.
                Assert.Equal(new[] { "li", "wang", "zhang" }, users.Items.Cast<ListViewItem>().Select(i => i.Text));

                // Row 1 is wang, which is deleted; row 0 is li, which is stopped, and the menu
                // caption then switches to 启用.
                select(1);
                click("M_Operation_Delect");
                select(0);
                click("M_Operation_State");
                Assert.Equal("停用", users.Items[0].SubItems[2].Text);
                Assert.Equal("启用", Field<ToolStripMenuItem>(pm, "M_Operation_State").Text);
                // After the delete, row 1 is zhang, whose password becomes 789.
                select(1);
                Assert.Equal(new[] { "修改成功" }, Run(Input(null, "789"), () => click("M_Operation_Fix")));
                Assert.Equal(new[] { "旧管理员密码输入错误，修改失败！" }, Run(Input("boss", "pw", "bad"), () => click("M_Operation_FixAdmin")));
                // The success message carries more text, so only its start is checked.
                Assert.StartsWith("修改成功!", Run(Input("boss", "pw", "admin"), () => click("M_Operation_FixAdmin")).Single());
                pm.Close();
            }
            // A new store reads what the form saved: wang is gone, li is stopped, and only boss/pw
            // passes as administrator.
            var store = new SWUserInfo();
            Assert.Equal(new[] { "li", "zhang" }, store.liUsers.Select(u => u.Name));
            Assert.Equal(LogOnUserType.Administrator, store.CheckUserInfo("boss", "pw"));
            Assert.Equal(LogOnUserType.None, store.CheckUserInfo("admin", "admin"));
            Assert.Equal(LogOnUserType.BeLimited, store.CheckUserInfo("li", "123"));
            Assert.Equal(LogOnUserType.Normal, store.CheckUserInfo("zhang", "789"));
            Assert.Equal(LogOnUserType.None, store.CheckUserInfo("wang", "123"));
        }

        static string WriteDam(string dir, string file, int localEllips, string lo)
        {
            // Writes a datum text file with the given ellipsoid index and central meridian string.
            var dp = new QUADATIADatumPar { LocalEllips = localEllips };
            dp.PPs.szLo = lo;
            string path = Path.Combine(dir, file);
            using (var w = new StreamWriter(path)) dp.DataTextOut(w, null, true);
            return path;
        }

        [Fact]
        public void CoordinateDialogReadsADamByFullPathEditsAndSaves()
        {
            string dir = CoordLibTests.TempDir();
            // The .HD extension shows that the dialog loads any path it is given, not only .dam
            // files.
            string hd = WriteDam(dir, "tile.HD", 1, "117");
            string saved = Path.Combine(dir, "edited.dam");
            var messages = Run(f =>
            {
                if (!(f is ProjectionForm)) return false;
                // Ellipsoid index 3 is chosen in the dialog, and the reopened file still holds 3
                // after saving.
                Find<ComboBox>(f, "cBDEllipse").SelectedIndex = 3;
                f.BeginInvoke(new Action(Find<Button>(f, "btn_OK").PerformClick));
                return true;
            }, () =>
            {
                using (var pf = new ProjectionForm(hd))
                {
                    Assert.Equal("117", pf.DatumPar.PPs.szLo);
                    // Index 1 in the ellipsoid table is CGCS2000.
                    Assert.Equal("CGCS2000", pf.TempPar.pEllipser[pf.DatumPar.LocalEllips].Name);
                    Assert.Equal(DialogResult.OK, pf.ShowDialog());
                    Assert.Equal(3, pf.DatumPar.LocalEllips);
                    pf.SaveDam(saved);
                }
                using (var pf = new ProjectionForm(saved))
                {
                    Assert.Equal(3, pf.DatumPar.LocalEllips);
                    Assert.Equal("117", pf.DatumPar.PPs.szLo);
                    double x = 0, y = 0, h = 0;
                    // The point at 39°N 117°E lies on the 117 central meridian, so y is within 1
                    // mm of 0 and x lies between 4.30e6 and 4.34e6 m.
                    Coord.BLHtoxyh(pf.DatumPar, pf.TempPar, 39 * Math.PI / 180, 117 * Math.PI / 180, 0, ref x, ref y, ref h);
                    Assert.InRange(x, 4.3e6, 4.34e6);
                    Assert.InRange(y, -0.001, 0.001);
                }
            });
            Assert.Empty(messages);
        }

        [Fact]
        public void CoordinateDialogWithoutAFileGivesDefaultsAndViewOnlyLocksEditing()
        {
            var messages = Run(f => false, () =>
            {
                using (var pf = new ProjectionForm(""))
                {
                    // An empty path gives the defaults: ellipsoid 0 from a table of 8.
                    Assert.Equal(0, pf.DatumPar.LocalEllips);
                    Assert.Equal(8, pf.TempPar.pEllipser.Length);
                    // Turning off CanBeChange disables saving and the ellipsoid choice but leaves
                    // the tabs on, so the pages can still be viewed.
                    pf.CanBeChange = false;
                    Assert.False(Find<Button>(pf, "buttonSave").Enabled);
                    Assert.False(Find<ComboBox>(pf, "cBDEllipse").Enabled);
                    Assert.True(Find<TabControl>(pf, "tabCtrlPar").Enabled);
                }
            });
            Assert.Empty(messages);
        }

        [Fact]
        public void EntityCardExportWritesOneSheetPerParcel()
        {
            string dir = CoordLibTests.TempDir();
            string xls = Path.Combine(dir, "cards.xls");
            var areas = new List<XArea>();
            var values = new List<string[]>();
            for (int k = 0; k < 2; k++)
            {
                var island = new XIsland();
                // Each ring is a closed square of 0.0001 units, shifted by 1 in X for each parcel.
                foreach (double[] c in new[] { new[] { 0.5, 1.9 }, new[] { 0.5001, 1.9 }, new[] { 0.5001, 1.9001 }, new[] { 0.5, 1.9 } })
                    island.OutRing.Add(new XCoord(c[0] + k, c[1]));
                var area = new XArea { EntityID = k };
                area.Islands.Add(island);
                area.GetMBR();
                areas.Add(area);
                // Each parcel has 25 values; value 0, "1309" + k, becomes its sheet name, so the
                // sheets are 13090 and 13091.
                values.Add(Enumerable.Range(0, 25).Select(i => i == 0 ? "1309" + k : "v" + k + "_" + i).ToArray());
            }
            Assert.Empty(Run(f => false, () =>
            {
                using (var form = new CalviRa.ExportSomeEntityCardForm(xls, areas, values))
                    Assert.Equal(DialogResult.OK, form.ShowDialog());
            }));

            IWorkbook book = new HSSFWorkbook(new MemoryStream(File.ReadAllBytes(xls)));
            Assert.Equal(new[] { "13090", "13091" }, new[] { book.GetSheetName(0), book.GetSheetName(1) });
            // There is one picture per sheet, and the temporary .jpg next to the workbook is gone.
            Assert.Equal(2, book.GetAllPictures().Count);
            Assert.False(File.Exists(xls + ".jpg"));
        }

        [Fact]
        public void SqlServerConnectFormOpensWithItsAddress()
        {
            using (var form = new ConnectSQLServerForm())
            {
                form.Show();
                var ip = Find<MyIPTextBox>(form, "iptbox");
                Assert.Equal("192.168.0.10", ip.IP);
                Assert.False(ip.IsErrorIP);
            }
        }

        [Theory]
        [InlineData("192.168.0  .10 ", "192.168.0.10", false)]
        [InlineData("0.0.0.255", "0.0.0.255", false)]
        [InlineData("256.1.1.1", "256.1.1.1", true)]
        [InlineData("1.2.3", "1.2.3", true)]
        [InlineData("1..2.3", "1..2.3", true)]
        [InlineData("1.2.3.-4", "1.2.3.-4", true)]
        [InlineData("a.b.c.d", "a.b.c.d", true)]
        public void IPBoxDropsSpacesAndAcceptsOnlyFourPartsUpTo255(string text, string ip, bool error)
        {
            var box = new MyIPTextBox { Text = text };
            Assert.Equal(ip, box.IP);
            Assert.Equal(error, box.IsErrorIP);
        }
    }
}
