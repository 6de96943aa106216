/*
 * Drives the main window through reflection on its private fields and handlers, one edition or
 * scenario per test. Start resets the user store, logs in and shows a MainForm, and every test
 * ends in Stop, which disposes the window and its MDI children instead of closing it. Menu clicks
 * go through Click on a menu field; a click that opens a modal dialog is wrapped in Run with a
 * Func<Form,bool> that fills the dialog and posts its button press with BeginInvoke. Wizard and
 * Dictionary supply the new-project inputs, and the recent-files test starts MainForm twice so the
 * second instance must read what the first wrote. The last tests drive the project wizard, the
 * tool bar and the bird's-eye form on their own.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QUADATIA.CustomizeFormat;
using SyveTra;
using Xunit;
using static Tests.QUADATIAFormsTests;

namespace Tests
{
    /// <summary>
    /// 006 主程序：登录之后的主窗口、各版本的菜单、新建工程、最近打开的文件、工具与帮助菜单。
    /// 测试中 Application.StartupPath 是测试宿主所在文件夹：那里没有其他程序，主窗口的历史文件也写在那里
    /// </summary>
    public class SyveTraTests
    {
        /// <summary>
        /// Only instance members are searched, public or not; a static field or handler would not
        /// be found by Get or by the method lookups below.
        /// </summary>
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        static MainForm Start(SetUpUser edition, params string[] args)
        {
            // 登录在先：用户存储从头开始，以程序自己建立的缺省账户 admin/admin 登录
            FreshStore();
            Assert.Equal(LogOnUserType.Administrator, LogIn("admin", "admin"));
            // The string arguments go to the MainForm constructor; the edition test passes
            // "/debug", on which the extra DORTERIO tool item depends.
            var main = new MainForm(args, edition);
            // Show is needed: ToolStripItem.Visible reads true only while the owning strip is
            // actually displayed, so on a hidden window every menu Visible assertion would read
            // false.
            main.Show();
            return main;
        }

        /// 关掉主窗口而不经过 OnClosing（它调用 Application.Exit，会结束测试宿主的消息处理）
        static void Stop(MainForm main)
        {
            // MdiChildren returns an array, so disposing children inside the loop does not disturb
            // the iteration; children go first, then the window.
            foreach (Form child in main.MdiChildren) child.Dispose();
            main.Dispose();
        }

        static T Get<T>(object form, string name)
        {
            // GetField sees fields declared on the runtime type plus public inherited ones; a
            // wrong name yields null and GetValue then throws, and a wrong T throws on the cast.
            return (T)form.GetType().GetField(name, Any).GetValue(form);
        }

        static void Click(MainForm main, string item)
        {
            // PerformClick runs the item's Click handler synchronously, so when that handler shows
            // a modal dialog this call returns only after the dialog closes; such clicks are
            // passed to Run together with a dialog handler.
            Get<ToolStripMenuItem>(main, item).PerformClick();
        }

        static string[] Texts(ToolStripItemCollection items)
        {
            // Separators are included with their text, which is empty for a plain
            // ToolStripSeparator, so the array lengths count them.
            return items.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
        }

        /// 新建工程向导：名称、位置、字典（projection 不为 None 时在坐标系对话框中把东加常数改为 450000 后按确定或取消）后按确定
        static Func<Form, bool> Wizard(string name, string folder, string dic, DialogResult projection = DialogResult.None)
        {
            // The returned handler answers two kinds of form and returns false for any other: the
            // wizard itself, and the coordinate dialog that the wizard's projection button opens.
            return f =>
            {
                var pf = f as QUADATIA.ComponentsForm.ProjectionForm;
                if (pf != null)
                {
                    // The change is always made; only the button pressed afterwards decides
                    // whether it reaches the .dam file (EF=0 after Cancel, EF=450000 after OK in
                    // the tests below).
                    pf.DatumPar.PPs.EF = 450000;
                    // Any value other than OK, Cancel included, presses the cancel button; the
                    // press is posted so it runs after this handler has returned, from the
                    // dialog's own message loop.
                    f.BeginInvoke(new Action((projection == DialogResult.OK ? f.AcceptButton : f.CancelButton).PerformClick));
                    return true;
                }
                if (!(f is QUADATIA.ComponentsForm.PrjWizarForm)) return false;
                // The three text boxes are filled synchronously while the wizard is open, before
                // the posted presses below run.
                Get<TextBox>(f, "tbox_name").Text = name;
                Get<TextBox>(f, "tbox_folder").Text = folder;
                Get<TextBox>(f, "tbox_dic").Text = dic;
                f.BeginInvoke(new Action(() =>
                {
                    // With None the coordinate dialog is never opened and the wizard is confirmed
                    // with default parameters; otherwise btn_OK is pressed only after
                    // btn_projection's click has returned.
                    if (projection != DialogResult.None) Get<Button>(f, "btn_projection").PerformClick();
                    Get<Button>(f, "btn_OK").PerformClick();
                }));
                return true;
            };
        }

        /// 三个要素（点、线、面）的字典
        static string Dictionary(string folder)
        {
            // Builds one essential per shape with a single 20-character NAME field; the names are
            // "L" plus the enum's numeric value, which the tests expect to come out as L1, L2 and
            // L3 in this order.
            var esses = new System.Collections.Generic.List<QUADATIA.GIS.XEssential>();
            foreach (var type in new[] { ZenroLor.ShapeType.Point, ZenroLor.ShapeType.PolyLine, ZenroLor.ShapeType.Polygon })
            {
                var ess = new QUADATIA.GIS.XEssential { EssName = "L" + (int)type, EssType = type };
                ess.EssFields.Add(new QUADATIA.GIS.XField { NAME = "NAME", Length = 20 });
                esses.Add(ess);
            }
            // Written into the test folder as test.dic; the wizard is pointed at this file, and
            // the created project then holds its own demo.dic.
            string dic = Path.Combine(folder, "test.dic");
            QUADATIA.GIS.FileIO.SaveDictionary(dic, esses);
            return dic;
        }

        /// <summary>
        /// Columns: edition, expected title, tool items each followed by "|", one extra data item
        /// and one extra help item; an empty string means the edition adds nothing there.
        /// </summary>
        [Theory]
        [InlineData(SetUpUser.SyveTra, "", "", "", "")]
        [InlineData(SetUpUser.BJLanbeVo, "", "", "", "")]
        [InlineData(SetUpUser.DORTERIO, "配网管理系统", "导出华电数据Excel|导入华电数据Excel|整合整理工程文件|接入SQL服务器|", "修改实体属性", "掌机华电属性说明")]
        [InlineData(SetUpUser.LORDALIO, "巡检处理系统", "导入武汉巡检XML数据|导出武汉巡检服务器|", "", "")]
        [InlineData(SetUpUser.BeldaVan, "BeldaVan_JXBG", "", "导出巡检报告", "")]
        [InlineData(SetUpUser.ObriLor, "广西CheckReport", "", "导出巡检报告", "")]
        [InlineData(SetUpUser.LordeRia, "内蒙古CheckReport", "", "导出巡检报告", "")]
        [InlineData(SetUpUser.VelveFen, "银川电力巡检系统", "导出银川电力服务器数据|导入银川电力数据|", "", "")]
        [InlineData(SetUpUser.OBBEVIA, "武汉霖清巡检--Supermap", "", "导出巡检报告", "")]
        public void EachEditionStartsWithItsTitleAndMenus(SetUpUser edition, string title, string toolItems, string dataItem, string helpItem)
        {
            var main = Start(edition, "/debug");
            try
            {
                // The title comes from the edition; SyveTra and BJLanbeVo expect an empty one.
                Assert.Equal(title, main.Text);
                // 打开文档前：操作、数据、关闭隐藏，工具可用
                Assert.False(Get<ToolStripMenuItem>(main, "M_Operation").Visible);
                Assert.False(Get<ToolStripMenuItem>(main, "M_Data").Visible);
                Assert.False(Get<ToolStripMenuItem>(main, "M_File_Close").Visible);
                Assert.True(Get<ToolStripMenuItem>(main, "M_Tool").Visible);
                // 版本菜单放在工具菜单最前（DORTERIO 带 /debug 时还有 修正属性问题）
                string[] tools = Texts(Get<ToolStripMenuItem>(main, "M_Tool").DropDownItems);
                // Example: for LORDALIO the expected string has two "|", so the first two tool
                // texts are joined and a trailing "|" added, giving "导入武汉巡检XML数据|导出武汉巡检服务器|"; for
                // an empty string Take(0) gives "" and nothing about the tool menu is checked.
                Assert.Equal(toolItems, string.Join("|", tools.Take(toolItems.Count(c => c == '|'))) + (toolItems == "" ? "" : "|"));
                // The four DORTERIO edition items fill positions 0 to 3, and this extra item is
                // expected at 5.
                if (edition == SetUpUser.DORTERIO) Assert.Equal("修正属性问题", tools[5]);
                // 版本的数据、帮助菜单项（没有的版本：设计器的 7 项与 4 项；DORTERIO 的数据项不带分隔线）
                string[] data = Texts(Get<ToolStripMenuItem>(main, "M_Data").DropDownItems);
                // Example: BeldaVan adds "导出巡检报告" and expects 9 entries, DORTERIO adds "修改实体属性"
                // and expects 8, editions without an item keep 7.
                Assert.Equal(dataItem == "" ? 7 : edition == SetUpUser.DORTERIO ? 8 : 9, data.Length);
                if (dataItem != "") Assert.Contains(dataItem, data);
                string[] help = Texts(Get<ToolStripMenuItem>(main, "M_Help").DropDownItems);
                Assert.Equal(helpItem == "" ? 4 : 5, help.Length);
                // The extra help item is expected third, at index 2, among five.
                if (helpItem != "") Assert.Equal(helpItem, help[2]);
            }
            finally { Stop(main); }
        }

        [Fact]
        public void NewProjectIsWrittenAndOpensInAPreviewWithTheFloatingForms()
        {
            string folder = CoordLibTests.TempDir();
            string dic = Dictionary(folder);
            var main = Start(SetUpUser.SyveTra);
            try
            {
                // One handler covers both dialogs of the flow: the wizard is filled and confirmed
                // and its coordinate dialog is cancelled; the assertion expects the list Run
                // returns to be empty.
                Assert.Empty(Run(Wizard("demo", folder, dic, DialogResult.Cancel), () => Click(main, "M_File_NewPrj")));
                // The wizard makes a folder named after the project inside the chosen location and
                // names the .xprj, .dic and .dam files after it.
                string prj = Path.Combine(folder, "demo");
                Assert.True(File.Exists(Path.Combine(prj, "demo.xprj")));
                Assert.True(File.Exists(Path.Combine(prj, "demo.dic")));
                // 坐标系对话框中改过又取消：仍为缺省参数
                Assert.Contains("PPs.EF=0", File.ReadAllLines(Path.Combine(prj, "demo.dam")));
                var project = new QUADATIA.GIS.MyProject();
                // The written project is read back with a separate MyProject, independent of the
                // main window's own copy.
                Assert.True(project.Open(Path.Combine(prj, "demo.xprj")));
                // One layer per essential of the dictionary, with .shp names taken from the
                // essential names.
                Assert.Equal(new[] { "L1.shp", "L2.shp", "L3.shp" }, project.VectoLayers.Select(l => l.FileName));
                Assert.Equal(3, project.Essentials.Count);

                // Single fails if the new project opened anything other than one preview window.
                var preview = (PreviewForm)main.MdiChildren.Single();
                Assert.Equal("预览: demo.xprj (工程)", preview.Text);
                // Opening a document shows the operation and data menus and the floating tool bar
                // and bird's-eye forms that were hidden at start.
                Assert.True(Get<ToolStripMenuItem>(main, "M_Operation").Visible);
                Assert.True(Get<ToolStripMenuItem>(main, "M_Data").Visible);
                Assert.True(Get<QUADATIA.ComponentsForm.ToolBarForm>(main, "frmToolBar").Visible);
                Assert.True(Get<QUADATIA.ComponentsForm.BirdEyeForm>(main, "frmBirdEye").Visible);
                // 编辑工具条列出“无”与各图层
                Assert.Equal(new[] { "无", "L1", "L2", "L3" }, Get<ToolStripComboBox>(main, "editTBar_cmbox_editlyr").Items.Cast<string>());

                // 数据 › 选项：去掉工具条与鸟瞰图，确定后两者隐藏
                Run(f =>
                {
                    // Both boxes are cleared before the posted OK press, so the dialog reads them
                    // unchecked when it confirms.
                    if (!(f is OptionForm)) return false;
                    Find<CheckBox>(f, "chBox_Toolbar").Checked = false;
                    Find<CheckBox>(f, "chBox_BirdEye").Checked = false;
                    f.BeginInvoke(new Action(Find<Button>(f, "btn_OK").PerformClick));
                    return true;
                }, () => Click(main, "M_Data_Option"));
                Assert.False(Get<QUADATIA.ComponentsForm.ToolBarForm>(main, "frmToolBar").Visible);
                // The bird's-eye choice is checked through the stored WorkOption rather than the
                // form's Visible.
                Assert.False(main.WorkOption.ShowBirdEye);

                // 文件 › 关闭：预览窗口与浮动窗口都去掉，菜单回到开始时的样子
                Click(main, "M_File_Close");
                // Closing removes the preview, and frmToolBar becomes null below, so the floating
                // forms are released rather than only hidden.
                Assert.Empty(main.MdiChildren);
                Assert.False(Get<ToolStripMenuItem>(main, "M_Operation").Visible);
                Assert.Null(Get<QUADATIA.ComponentsForm.ToolBarForm>(main, "frmToolBar"));
            }
            finally { Stop(main); }
        }

        [Fact]
        public void RecentFilesSurviveARestart()
        {
            string folder = CoordLibTests.TempDir();
            string dic = Dictionary(folder);
            // The recent-file list lives in this folder under the host's startup path; deleting it
            // first makes the second start show only this test's project.
            string history = Path.Combine(Application.StartupPath, "History");
            if (Directory.Exists(history)) Directory.Delete(history, true);
            // The path the wizard below will create: location, project folder, then the .xprj
            // named after the project.
            string prj = Path.Combine(folder, "p1", "p1.xprj");
            var main = Start(SetUpUser.SyveTra);
            try
            {
                Run(Wizard("p1", folder, dic, DialogResult.OK), () => Click(main, "M_File_NewPrj"));
                // Confirming the coordinate dialog keeps the edited 450000 in the written .dam
                // file.
                Assert.Contains("PPs.EF=450000", File.ReadAllLines(Path.Combine(folder, "p1", "p1.dam")));
                // The preview opened by the wizard is disposed so that opening the project again
                // leaves exactly one MDI child.
                main.MdiChildren.Single().Dispose();
                // 文件 › 打开工程：在文件对话框中输入工程文件
                Run(f =>
                {
                    // The file-name box is the first control whose type is exactly ComboBox, not a
                    // subclass, with the editable DropDown style; forms without one get false.
                    var name = All(f).OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                    if (name == null) return false;
                    name.Text = prj;
                    // The full project path is typed into the box and the accept button's press is
                    // posted, as with the other dialogs.
                    f.BeginInvoke(new Action(((Button)f.AcceptButton).PerformClick));
                    return true;
                }, () => Click(main, "M_File_OpenPrj"));
                Assert.Single(main.MdiChildren);
            }
            finally { Stop(main); }

            // A second MainForm, started after the first was disposed, must read the recent list
            // from the History folder.
            main = Start(SetUpUser.SyveTra);
            try
            {
                var recent = Get<ToolStripMenuItem>(main, "M_File_LastesFiles");
                // The list holds exactly one entry whose text is the full project path.
                Assert.Equal(new[] { prj }, Texts(recent.DropDownItems));
                // 点最近的文件即打开
                typeof(MainForm).GetMethod("M_File_LastesFiles_DropDownItemClicked", Any)
                    .Invoke(main, new object[] { recent, new ToolStripItemClickedEventArgs(recent.DropDownItems[0]) });
                // The private drop-down handler was invoked directly with the menu item as sender
                // and its first entry as the clicked item, and it opens that project in a preview.
                Assert.Equal("预览: p1.xprj (工程)", main.MdiChildren.Single().Text);

                // 处理程序经消息 0x0410 递来的工程文件（路径写在启动目录的临时文件里）也按工程打开
                main.MdiChildren.Single().Dispose();
                // The path is built by concatenating the startup path and the stored relative
                // name, without Path.Combine; the file must exist before the message is processed.
                string temp = Application.StartupPath + QUADATIA.GIS.CommonParametersSave.m_RealtiveOpenFileTemp;
                File.WriteAllText(temp, prj);
                // Message 0x0410 with zero wParam and lParam; WndProc is protected, so it is
                // called by reflection, and the handler that answers nothing plus Assert.Empty
                // expect no message box.
                object[] message = { Message.Create(main.Handle, 0x0410, IntPtr.Zero, IntPtr.Zero) };
                Assert.Empty(Run(f => false, () => typeof(MainForm).GetMethod("WndProc", Any).Invoke(main, message)));
                // The temporary file is removed only after WndProc has returned.
                File.Delete(temp);
                Assert.Equal("预览: p1.xprj (工程)", main.MdiChildren.Single().Text);
            }
            finally { Stop(main); }
        }

        [Fact]
        public void ToolAndHelpMenusReachTheirFormsOrSayTheProgramIsMissing()
        {
            // Each of the eight items below is expected to show exactly one message, the not-found
            // text, because the host folder holds none of the external programs.
            var main = Start(SetUpUser.SyveTra);
            try
            {
                // 测试宿主的文件夹里没有其他程序：代码自己的“找不到工具”提示
                foreach (string item in new[] { "M_Tool_Dictionary", "M_Tool_ImageFix", "M_Tool_ExportFile", "M_Tool_ImportFile",
                    "M_Tools_ToDtl", "M_Tools_dtl2dat", "M_Tool_UpdateFile", "M_Help_pdf" })
                    Assert.Equal(new[] { "找不到该工具程序。" }, Run(f => false, () => Click(main, item)));

                // 程序内的窗口：ZGS 转换（模态，关闭即取消）、合并工程、关于
                bool zgs = false;
                // The ZGS form is modal: the handler records that it appeared and posts a press on
                // its cancel button, and zgs is checked afterwards so a dialog that never appeared
                // fails the test.
                Run(f =>
                {
                    if (!(f is SyveTra_FileConvert.FrmZGS2Prj)) return false;
                    zgs = true;
                    f.BeginInvoke(new Action(((Button)f.CancelButton).PerformClick));
                    return true;
                }, () => Click(main, "M_Tool_ZGS2Prj"));
                Assert.True(zgs);
                // These two items open non-modal forms, so the clicks return at once and the forms
                // stay in Application.OpenForms.
                Click(main, "M_Tool_MergePrj");
                Click(main, "M_Help_About");
                var opened = Application.OpenForms.Cast<Form>().ToArray();
                Assert.Contains(opened, f => f is SyveTra_FileConvert.FrmMegerPrj);
                var about = opened.OfType<AboutForm>().Single();
                // The about form holds a single Label, and Single fails if there are none or
                // several.
                Assert.StartsWith("SyveTra", about.Controls.OfType<Label>().Single().Text);
                // Stop disposes only the main window and its MDI children, so these two
                // free-standing forms are disposed here.
                foreach (Form f in opened.Where(f => f is AboutForm || f is SyveTra_FileConvert.FrmMegerPrj)) f.Dispose();
            }
            finally { Stop(main); }
        }

        [Theory]
        [InlineData("", true, true, "请输入工程名称!")]
        [InlineData("p2", false, true, "请选择保存位置!")]
        [InlineData("p2", true, false, "字典文件不存在!")]
        [InlineData("demo", true, true, "该工程已经存在!")]
        public void NewProjectWizardRefusesIncompleteInputAndAnExistingProject(string name, bool folderExists, bool dicExists, string message)
        {
            string folder = CoordLibTests.TempDir();
            string dic = Dictionary(folder);
            // An existing demo/demo.xprj, even an empty one, makes the name "demo" count as an
            // existing project.
            Directory.CreateDirectory(Path.Combine(folder, "demo"));
            File.WriteAllText(Path.Combine(folder, "demo", "demo.xprj"), "");
            using (var wizard = new QUADATIA.ComponentsForm.PrjWizarForm())
            {
                wizard.Show();
                Get<TextBox>(wizard, "tbox_name").Text = name;
                // A folder named "none" is never created, so false gives a location that does not
                // exist; likewise for none.dic below.
                Get<TextBox>(wizard, "tbox_folder").Text = folderExists ? folder : Path.Combine(folder, "none");
                Get<TextBox>(wizard, "tbox_dic").Text = dicExists ? dic : Path.Combine(folder, "none.dic");
                // Each data row makes one input bad, and the press must show exactly that one
                // message; the handler answers no dialog.
                Assert.Equal(new[] { message }, Run(f => false, Get<Button>(wizard, "btn_OK").PerformClick));
                // DialogResult staying None means the wizard would stay open, and NewProjectPath
                // stays empty.
                Assert.Equal(DialogResult.None, wizard.DialogResult);
                Assert.Equal("", wizard.NewProjectPath);
            }
        }

        [Fact]
        public void PaletteClickRaisesToolChangedButSettingTheToolDoesNot()
        {
            using (var bar = new QUADATIA.ComponentsForm.ToolBarForm())
            {
                bar.Show();
                int raised = 0;
                // raised counts ToolChanged events, which carry no arguments.
                bar.ToolChanged += () => raised++;
                // 主窗口在 ToolChanged 的处理中再设 CurrentTools：设值只显示，不再发出事件
                bar.CurrentTools = QUADATIA.ComponentsForm.MyToolType.Pan;
                Assert.Equal(0, raised);
                // Every item on m_Strip is cast to ToolStripButton, and the buttons are then found
                // by their text.
                var items = Get<ToolStrip>(bar, "m_Strip").Items.Cast<ToolStripButton>().ToArray();
                Assert.True(items.Single(b => b.Text == "平移").Checked);
                // A button press is the path that raises the event once, sets CurrentTools to
                // ZoomIn and unchecks the previously checked Pan.
                items.Single(b => b.Text == "放大").PerformClick();
                Assert.Equal(1, raised);
                Assert.Equal(QUADATIA.ComponentsForm.MyToolType.ZoomIn, bar.CurrentTools);
                Assert.False(items.Single(b => b.Text == "平移").Checked);
            }
        }

        [Fact]
        public void DraggingTheBirdEyeFramePansByTheOldPositionLessTheNew()
        {
            // host is never shown; it only serves as FocusFrm, and the changed event is expected
            // to pass it back as its form argument.
            using (var host = new Form())
            using (var eye = new QUADATIA.ComponentsForm.BirdEyeForm())
            {
                eye.Show();
                // ClientSize is set after Show, and the pixel scale in the comment below follows
                // from it.
                eye.ClientSize = new System.Drawing.Size(200, 200);
                // X 向北、Y 向东；全图 100×100 充满 200×200 的窗口：一个像素 0.5
                eye.AllBound = new ZenroLor.EdgeBox(0, 0, 100, 100);
                // The visible frame spans 40 to 60 on both axes, that is pixels 80 to 120 both
                // across and down, so the press at (100, 100) falls inside it.
                eye.SeeBound = new ZenroLor.EdgeBox(40, 40, 60, 60);
                eye.FocusFrm = host;
                var events = new System.Collections.Generic.List<string>();
                eye.ViewBoundStartChange += f => events.Add("start");
                eye.ViewBoundChanging += (f, x, y) => events.Add("changing " + x + " " + y);
                // Assert.Same runs inside the handler, so a wrong form fails at the moment the
                // event fires.
                eye.ViewBoundChanged += (f, x, y) => { Assert.Same(host, f); events.Add("changed " + x + " " + y); };
                Mouse(eye, "OnMouseDown", 100, 100);
                Mouse(eye, "OnMouseMove", 110, 104);
                // Changed is measured from the press point (100, 100), not from the last move at
                // (110, 104); the move itself produced only a changing event.
                Mouse(eye, "OnMouseUp", 120, 90);
                // 拖动中：右 10、下 4 像素 = X +2，Y −5；松开：右 20、上 10 像素 = X −5，Y −10（原位置减新位置）
                Assert.Equal(new[] { "start", "changing 2 -5", "changed -5 -10" }, events);
                // 框外按下不是拖动
                Mouse(eye, "OnMouseDown", 5, 5);
                // (5, 5) lies outside the frame's pixels 80 to 120, so neither the press nor the
                // release raises anything and the count stays 3.
                Mouse(eye, "OnMouseUp", 50, 50);
                Assert.Equal(3, events.Count);
            }
        }

        static void Mouse(Form form, string method, int x, int y)
        {
            // The method is looked up on Control, and reflection dispatches virtually, so the
            // form's own override of OnMouseDown, OnMouseMove or OnMouseUp runs; each event is a
            // single left-button click with no wheel delta.
            typeof(Control).GetMethod(method, Any).Invoke(form, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        static System.Collections.Generic.IEnumerable<Control> All(Control parent)
        {
            // Walks the control tree depth first, yielding each control before its children,
            // lazily as the caller enumerates.
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in All(c)) yield return d;
            }
        }
    }
}
