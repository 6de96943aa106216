using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using QUADATIA.GIS;
using QUADATIA.GIS.Net;
using SyveTra;
using Xunit;
using ZenroLor;

namespace Tests
{
    /// 006 主窗口的网络工具栏与地图窗口的流动站处理：从工具栏开始监听，流动站替代件连到 127.0.0.1，
    /// 主窗口按程序自己的方式打开工程窗口并绑定流动站；消息框由计时器依次作答（在各自的线程上）
    public class SyveTraNetTests : IDisposable
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        readonly string root = CoordLibTests.TempDir();
        /// <summary>
        /// A free port is taken per test instance, so the tests do not collide on one port.
        /// </summary>
        readonly int port = NetTests.FreePort();
        readonly MainForm main;
        /// <summary>
        /// Rovers, timers and layer closers, disposed in Dispose after the receiver is stopped.
        /// </summary>
        readonly List<IDisposable> owned = new List<IDisposable>();
        readonly HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
        /// 已作答的消息框的文字
        readonly List<string> boxes = new List<string>();

        public SyveTraNetTests()
        {
            main = new MainForm(new string[0], SetUpUser.SyveTra);
            main.Show();
            // The path is static, so each test instance overwrites it with its own folder.
            GIS_Net_Reciver.NetPrjPath = root + Path.DirectorySeparatorChar;
        }

        public void Dispose()
        {
            // The receiver is null when listening never started.
            var reciver = (GIS_Net_Reciver)Get(main, "m_NetReceiver");
            if (reciver != null) reciver.Stop();
            foreach (IDisposable d in owned) d.Dispose();
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !before.Contains(f)).ToList()) f.Dispose();
            main.Dispose();
            Directory.Delete(root, true);
        }

        /// <summary>
        /// Does not walk base types, so only fields visible on the runtime type are found.
        /// </summary>
        static object Get(object o, string name) { return o.GetType().GetField(name, Any).GetValue(o); }
        static object Call(object o, string name, params object[] args) { return o.GetType().GetMethod(name, Any).Invoke(o, args); }

        static string Str(string name)
        {
            // Reads the resource string through the generated Resources class's non-public static
            // property, so assertions use the program's own texts.
            return (string)typeof(MainForm).Assembly.GetType("SyveTra.Properties.Resources").GetProperty(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null, null);
        }

        /// 点网络工具栏上的按钮
        void ClickNet(string button)
        {
            // Builds the ItemClicked args around the item stored in the named field, as the
            // toolbar would.
            Call(main, "tbar_net_ItemClicked", null, new ToolStripItemClickedEventArgs((ToolStripItem)Get(main, button)));
        }

        /// 之后出现的模态框依次按 replies 作答（在框自己的线程上），记下框中的文字
        void Answer(params DialogResult[] replies)
        {
            // One reply per box, in the order the boxes appear; once the queue is empty, later
            // boxes stay open for another timer.
            var queue = new Queue<DialogResult>(replies);
            var seen = new HashSet<Form>();
            var timer = new System.Windows.Forms.Timer { Interval = 30 };
            timer.Tick += (s, e) =>
            {
                Form[] forms;
                // Forms can open and close on other threads while OpenForms is being read; if that
                // throws, the tick is skipped.
                try { forms = Application.OpenForms.Cast<Form>().ToArray(); }
                catch (InvalidOperationException) { return; }
                // seen.Add is false for a form already answered, so each box takes exactly one
                // reply.
                foreach (Form f in forms)
                    if (f.Modal && f.IsHandleCreated && queue.Count > 0 && seen.Add(f))
                    {
                        FieldInfo text = f.GetType().GetField("msgbox_text", Any);
                        // The list is locked because LastBox reads it; a form without msgbox_text
                        // is recorded by its title.
                        lock (boxes) boxes.Add(text == null ? f.Text : (string)text.GetValue(f));
                        DialogResult r = queue.Dequeue();
                        f.BeginInvoke(new MethodInvoker(() => f.DialogResult = r));
                    }
            };
            owned.Add(timer);
            timer.Start();
        }

        /// <summary>
        /// Polls every 10 ms while pumping messages; after 15 s it fails with "timed out", not by
        /// hanging.
        /// </summary>
        static void Until(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(15);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(done(), "timed out");
        }

        string LastBox()
        {
            lock (boxes) return boxes.Count == 0 ? null : boxes[boxes.Count - 1];
        }

        void StartListening()
        {
            ((ToolStripTextBox)Get(main, "tbox_port")).Text = port.ToString();
            // One OK for the box shown when listening starts; it is recorded as boxes[0].
            Answer(DialogResult.OK);
            ClickNet("btn_Net_Start_Stop_net");
            Until(() => boxes.Count == 1);
            Assert.True((bool)Get(main, "beNetStarted"));
        }

        Rover Connect(string name)
        {
            // The rover is registered in owned so its connection is closed after the test.
            var rover = new Rover(port);
            owned.Add(rover);
            rover.Logon(name);
            return rover;
        }

        /// 流动站登录并发来工程，等到主窗口为它打开（或找到）地图窗口
        PreviewForm Bind(Rover rover, string name)
        {
            // The project is built by NetTests in the test folder; the wait ends only when the
            // window lists this rover.
            rover.SendProject(NetTests.MakeProject(root), "t.xprj");
            PreviewForm preview = null;
            // The first PreviewForm, or null while none is open.
            Until(() => (preview = Preview()) != null && preview.CurrentNetRoverNames.Contains(name));
            return preview;
        }

        PreviewForm Preview()
        {
            return main.MdiChildren.OfType<PreviewForm>().FirstOrDefault();
        }

        [Fact]
        public void StartListeningFromTheToolBarOnAFreePortNotOnATakenOneNorOnText()
        {
            var portBox = (ToolStripTextBox)Get(main, "tbox_port");
            // Non-numeric text: no receiver is created and no box is shown, so no reply is queued.
            portBox.Text = "abc";
            ClickNet("btn_Net_Start_Stop_net");
            Assert.Null(Get(main, "m_NetReceiver"));

            var other = new TcpListener(IPAddress.Any, NetTests.FreePort());
            other.Start();
            try
            {
                Answer(DialogResult.OK, DialogResult.OK);
                // A port held by another listener and 70000, above the highest TCP port 65535,
                // both produce the open-port error, and listening stays off.
                foreach (string taken in new[] { ((IPEndPoint)other.LocalEndpoint).Port.ToString(), "70000" })
                {
                    portBox.Text = taken;
                    ClickNet("btn_Net_Start_Stop_net");
                    Until(() => boxes.Count > 0 && LastBox() == Str("Msg_ErrorOpenPort"));
                    Assert.False((bool)Get(main, "beNetStarted"));
                    // Cleared so the next pass waits for its own error text.
                    boxes.Clear();
                }
            }
            finally { other.Stop(); }

            // 说明保存位置的框还开着时，流动站就登录并发来工程：工程窗口照样打开（框在窗口打开后或 10 秒后作答）
            portBox.Text = port.ToString();
            // This timer waits for the modal box and connects a rover while that box is still
            // open. It answers only after a map window appears, or after 10 s.
            DateTime until = DateTime.Now.AddSeconds(10);
            var timer = new System.Windows.Forms.Timer { Interval = 30 };
            owned.Add(timer);
            Rover early = null;
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                // Nothing to do until a modal box is open, and nothing more once it has been
                // answered.
                if (box == null || boxes.Count > 0) return;
                if (early == null)
                {
                    early = Connect("rover1");
                    early.SendProject(NetTests.MakeProject(root), "t.xprj");
                }
                if (Preview() == null && DateTime.Now < until) return;
                // The box text must contain NetPrjPath; boxes[0] is checked after ClickNet
                // returns.
                boxes.Add((string)box.GetType().GetField("msgbox_text", Any).GetValue(box));
                box.DialogResult = DialogResult.OK;
            };
            timer.Start();
            ClickNet("btn_Net_Start_Stop_net");
            // ClickNet returns only after the modal box closes, and by then the project window is
            // open.
            Assert.NotNull(Preview());
            Assert.Contains(GIS_Net_Reciver.NetPrjPath, boxes[0]);
            Assert.Equal(Str("Str_ColseMoniter"), ((ToolStripItem)Get(main, "btn_Net_Start_Stop_net")).Text);
            Assert.False(portBox.Enabled);
            using (var client = new TcpClient("127.0.0.1", port))
                Assert.True(client.Connected);
        }

        [Fact]
        public void ARoverLoggingOnShowsATipAndALogLine()
        {
            StartListening();
            Connect("张三");
            var tipWindow = (Control)Get(Get(main, "toolTip1"), "tooltip_window");
            // 提示窗口的文字（窗口是否露出取决于本窗口是否为活动窗口）
            Until(() => tipWindow.Text.Contains("张三"));
            // The tooltip text is also written to the network log file under the startup path.
            Assert.Contains(tipWindow.Text, File.ReadAllText(Application.StartupPath + CommonParametersSave.m_RelativeNetLogFile));
        }

        [Fact]
        public void ARoversProjectOpensInAMapWindowAndASecondRoverJoinsIt()
        {
            StartListening();
            PreviewForm preview = Bind(Connect("rover1"), "rover1");
            Assert.Equal("t.xprj", preview.CurrentProject.Name);
            // The project is saved under NetPrjPath in a folder named after the project, with the
            // data in a Data subfolder.
            Assert.Equal(Path.Combine(root, "t", "Data"), preview.CurrentProject.PrjPath);

            Bind(Connect("rover2"), "rover2");
            Assert.Single(main.MdiChildren);
            // Both rovers are bound to the one window, in logon order.
            Assert.Equal(new[] { "rover1", "rover2" }, preview.CurrentNetRoverNames);
        }

        [Fact]
        public void PositionsShowOnTheMapAndGPSLocateFliesToTheRover()
        {
            StartListening();
            Rover rover1 = Connect("rover1"), rover2 = Connect("rover2");
            PreviewForm preview = Bind(rover1, "rover1");
            Bind(rover2, "rover2");
            var data = (DueNetReceivedData)Get(preview, "m_DueNetReceivedData");
            rover1.SendFix(31.8005, 117.2005, 20);
            Until(() => data.GetLastCoord("rover1") != null);
            Thread.Sleep(600);
            rover2.SendFix(31.8015, 117.2015, 20);
            Until(() => data.GetLastCoord("rover2") != null);

            // 定位画在地图上（在线为红色）
            XCoord fix = data.GetLastCoord("rover2");
            // The fix is mapped to canvas pixels with the preview's current conversion parameters.
            Point p = VectorLayer.ClientToScreen((CoordConvertParams)Get(preview, "currentCParams"), fix.X, fix.Y);
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)Get(preview, "m_CanvasImg")).GetPixel(p.X, p.Y).ToArgb());

            // GPS 按钮：飞到最后收到的定位；下拉菜单中的名称（带状态）：飞到该流动站
            ClickNet("btn_Net_GPS");
            // The GPS button centres the view on the last fix received, which is rover2's.
            var box = (EdgeBox)Get(preview, "currentShowBox");
            Assert.Equal(fix.X, box.CenterX, 9);
            Assert.Equal(fix.Y, box.CenterY, 9);
            // A dropdown item is named after a state name, such as "rover1" with its state, and
            // centres the view on that rover.
            Call(main, "btn_Net_GPS_DropDownItemClicked", null, new ToolStripItemClickedEventArgs(new ToolStripMenuItem(data.RoverStateNames[0])));
            box = (EdgeBox)Get(preview, "currentShowBox");
            Assert.Equal(data.GetLastCoord("rover1").X, box.CenterX, 9);
        }

        [Fact]
        public void ARoversNewEntityReachesTheLayerNamedInTheDictionary()
        {
            StartListening();
            Rover rover = Connect("rover1");
            PreviewForm preview = Bind(rover, "rover1");
            // 014 打不开工程中的图层（文件名来自隐藏字符串，VectorLayer.OpenFile）：换成同名的新建图层
            var layers = (List<VectorLayer>)Get(preview, "liVectorLayers");
            // The new layer's name is in the project's dictionary, so the rover's entity is routed
            // to it.
            var layer = NetTests.NewLayer(Path.Combine(root, "l", "pts.shp"), ShapeType.Point);
            owned.Add(new Closer(layer));
            layers[0] = layer;

            rover.SendEntity(0, 0, 7, 1, new List<double[]> { new[] { 31.8, 117.2 } }, new[] { "A", "3" });
            Until(() => layer.EntitesCounts == 1);
            var tipWindow = (Control)Get(Get(preview, "toolTip1"), "tooltip_window");
            Until(() => tipWindow.Text.Contains(Str("Str_ReceivedNetObject")));
            layer.StartReadAPPointPropertiesWithSQL("select * from QUADATIAProp", false);
            // The first property is "0", followed by the two attribute values the rover sent.
            Assert.Equal(new[] { "0", "A", "3" }, layer.GetNextProperties(false).Take(3));
        }

        [Fact]
        public void AnUploadIsSavedUnzippedAndOfferedToOpen()
        {
            StartListening();
            string src = Path.Combine(root, "src"), up = Path.Combine(root, "up");
            Directory.CreateDirectory(src);
            Directory.CreateDirectory(up);
            File.WriteAllText(Path.Combine(src, "a.txt"), "a");
            File.WriteAllText(Path.Combine(src, "b.txt"), "b");
            ZipFile.CreateFromDirectory(src, Path.Combine(up, "field.zip"));
            File.Delete(Path.Combine(src, "b.txt"));
            ZipFile.CreateFromDirectory(src, Path.Combine(up, "one.zip"));

            // 不打开（“是”会再启动本程序）
            Answer(DialogResult.No, DialogResult.No);
            // boxes[0] holds the box from starting to listen, so the first upload's question lands
            // at boxes[1].
            Rover rover = Connect("rover1");
            // 多个文件：移到以压缩包命名的文件夹中，删去压缩包
            rover.Upload(Path.Combine(up, "field.zip"));
            // Two files were in the archive, so they are unpacked into a folder named after it,
            // root/field, and the archive is removed.
            Until(() => boxes.Count == 2);
            string folder = Path.Combine(root, "field");
            Assert.Equal("b", File.ReadAllText(Path.Combine(folder, "b.txt")));
            Assert.False(File.Exists(folder + ".zip"));
            Assert.Contains("rover1", boxes[1]);
            Assert.Contains(Str("Str_WantToOpen"), boxes[1]);

            // 一个文件：提供打开该文件
            rover.Upload(Path.Combine(up, "one.zip"));
            // With one file the content is unpacked straight into the folder, and the question
            // names that file.
            Until(() => boxes.Count == 3);
            Assert.Contains(Path.Combine(root, "a.txt"), boxes[2]);
        }

        [Fact]
        public void ARoverClosingItsProjectOrDroppingIsToldAndMarked()
        {
            StartListening();
            Rover rover1 = Connect("rover1"), rover2 = Connect("rover2");
            PreviewForm preview = Bind(rover1, "rover1");
            Bind(rover2, "rover2");
            var data = (DueNetReceivedData)Get(preview, "m_DueNetReceivedData");

            // “否”：保留流动站，标为已退出工程
            Answer(DialogResult.No, DialogResult.No);
            // Answering No keeps the rover in the list with its state marked.
            rover1.CloseProject();
            Until(() => data.RoverStateNames.Contains("rover1(已退出工程)"));
            Assert.Equal(Str("Str_DetecClosePrj") + "rover1", boxes[1]);

            // Closing the rover's socket produces the disconnect box and a second state text.
            rover2.Dispose();
            Until(() => data.RoverStateNames.Contains("rover2(已断开)"));
            Assert.Equal(Str("Str_DetectedNetCutoff") + ":rover2", boxes[2]);
        }

        [Fact]
        public void StopListeningAsksThenClosesThePortAndForgetsTheRovers()
        {
            StartListening();
            Rover rover = Connect("rover1");
            PreviewForm preview = Bind(rover, "rover1");
            var data = (DueNetReceivedData)Get(preview, "m_DueNetReceivedData");
            rover.SendFix(31.8005, 117.2005, 20);
            Until(() => data.GetLastCoord("rover1") != null);
            XCoord fix = data.GetLastCoord("rover1");
            Point p = VectorLayer.ClientToScreen((CoordConvertParams)Get(preview, "currentCParams"), fix.X, fix.Y);

            // No to the first stop question keeps listening; Yes to the second one stops.
            Answer(DialogResult.No, DialogResult.Yes);
            ClickNet("btn_Net_Start_Stop_net");
            Until(() => boxes.Count == 2);
            Assert.Equal(Str("Msg_MoniteringPort"), boxes[1]);
            Assert.True((bool)Get(main, "beNetStarted"));

            ClickNet("btn_Net_Start_Stop_net");
            Until(() => boxes.Count == 3);
            Assert.False((bool)Get(main, "beNetStarted"));
            Assert.Equal(Str("Str_OpenMoniter"), ((ToolStripItem)Get(main, "btn_Net_Start_Stop_net")).Text);
            // After stopping, the rover's next read returns -1.
            Assert.Equal(-1, rover.ReadOfficeMessage());
            // The port no longer accepts connections.
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", port));
            Assert.Empty(preview.CurrentNetRoverNames);
            // 地图上不再画流动站
            Assert.NotEqual(Color.Red.ToArgb(), ((Bitmap)Get(preview, "m_CanvasImg")).GetPixel(p.X, p.Y).ToArgb());
        }

        [Fact]
        public void ExitingWhileListeningAsksThenStops()
        {
            StartListening();
            Rover rover = Connect("rover1");
            Bind(rover, "rover1");

            // No to the exit question cancels the close, so the window and the listener stay up.
            Answer(DialogResult.No, DialogResult.Yes);
            main.Close();
            Until(() => boxes.Count == 2);
            Assert.Equal(Str("Str_ExitWhileNetMonitoring"), boxes[1]);
            Assert.False(main.IsDisposed);
            using (var client = new TcpClient("127.0.0.1", port))
                Assert.True(client.Connected);

            // Application.Exit 会结束测试宿主的消息循环：当作已在退出
            main.GetType().GetField("m_Exiting", Any).SetValue(main, true);
            // OnClosing is called directly with m_Exiting set; the third box is answered by the
            // Yes still in the queue.
            Call(main, "OnClosing", new System.ComponentModel.CancelEventArgs());
            Assert.Equal(3, boxes.Count);
            // 地图窗口关闭时已通知流动站“工程已关闭”（7）
            int message;
            // Skips any number of message 7 before the -1 read.
            while ((message = rover.ReadOfficeMessage()) == 7) { }
            Assert.Equal(-1, message);
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", port));
        }

        /// <summary>
        /// Lets a layer be closed through the owned list in Dispose.
        /// </summary>
        class Closer : IDisposable
        {
            readonly VectorLayer layer;
            public Closer(VectorLayer layer) { this.layer = layer; }
            public void Dispose() { layer.Close(); }
        }
    }
}
