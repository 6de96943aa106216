/*
 * Integration tests for the network receiver. Each test instance gets its own temp root, a free
 * loopback port and a started GIS_Net_Reciver, whose ReceivedProjectInfo handler subscribes to the
 * rover connection's events and pushes their arguments into blocking queues. Test code drives a
 * Rover client (logon, project, fixes, entities, raw frames) and takes from the queues with a
 * timeout, so events raised on receiver threads are seen in arrival order. Fixes and entities can
 * be observed only after Bind, because the events are hooked when a project arrives. Dispose
 * releases rovers and layers, stops the receiver and deletes the root.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using QUADATIA.GIS;
using QUADATIA.GIS.Net;
using Xunit;
using ZenroLor;

namespace Tests
{
    /// 005 网络接收器与流动站数据的规则：流动站替代件（stubs/Rover）连到 127.0.0.1 上的接收器，按接收器的帧格式发送；
    /// 事件像主窗体那样在收到工程时绑定（各项工作经主窗口的测试见 SyveTraNetTests）
    public class NetTests : IDisposable
    {
        /// <summary>
        /// A new folder per instance keeps project files of different tests apart.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "net" + Guid.NewGuid().ToString("N"));
        readonly int port = FreePort();
        readonly GIS_Net_Reciver reciver;
        readonly List<Rover> rovers = new List<Rover>();
        readonly List<VectorLayer> layers = new List<VectorLayer>();
        readonly BlockingCollection<object[]> projects = new BlockingCollection<object[]>();
        readonly BlockingCollection<MyReceivedGPSCoordArg> fixes = new BlockingCollection<MyReceivedGPSCoordArg>();
        readonly BlockingCollection<MyReceivedGISEntityArg> entities = new BlockingCollection<MyReceivedGISEntityArg>();
        readonly BlockingCollection<string> broken = new BlockingCollection<string>();

        public NetTests()
        {
            Directory.CreateDirectory(root);
            // NetPrjPath is static, so each instance points it at its own root before the receiver
            // is built.
            GIS_Net_Reciver.NetPrjPath = root + Path.DirectorySeparatorChar;
            reciver = new GIS_Net_Reciver(port);
            Assert.True(reciver.Start());
            // The queued array holds path, user, rover connection and drop delegate in that order;
            // tests index it as b[2] and b[3].
            reciver.ReceivedProjectInfo += (path, user, rover, drop) =>
            {
                rover.evReceivedGPSCoord += e => fixes.Add(e);
                rover.evReceivedObjectInfo += e => entities.Add(e);
                rover.evConnectionBroken += name => broken.Add(name);
                projects.Add(new object[] { path, user, rover, drop });
            };
        }

        public void Dispose()
        {
            // Layers are closed before Directory.Delete, which fails on Windows while a file under
            // root is still open.
            foreach (var rover in rovers) rover.Dispose();
            foreach (var layer in layers) layer.Close();
            reciver.Stop();
            Directory.Delete(root, true);
        }

        internal static int FreePort()
        {
            // Port 0 makes the OS pick a free port; the listener is stopped after its port is read
            // so the receiver can bind that port.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        static T Take<T>(BlockingCollection<T> q)
        {
            T v;
            // Waits at most 10 s and fails with "no event" instead of blocking forever.
            Assert.True(q.TryTake(out v, 10000), "no event");
            return v;
        }

        Rover Logon(string name)
        {
            var rover = new Rover(port);
            // Every rover is recorded so that Dispose closes it even when the test fails.
            rovers.Add(rover);
            rover.Logon(name);
            return rover;
        }

        /// 工程（像 011 那样：工程文件在文件夹中，图层、字典在 Data 中）由项目自己的写法生成；显示范围在 31.8°N、117.2°E 附近
        internal static string MakeProject(string root)
        {
            string folder = Path.Combine(root, "src", "t"), data = Path.Combine(folder, "Data");
            // An existing folder is returned as is, so repeated Bind calls in one test reuse one
            // project.
            if (Directory.Exists(folder)) return folder;
            NewLayer(Path.Combine(data, "pts.shp"), ShapeType.Point).Close();
            var ess = new XEssential { EssName = "pts", EssType = ShapeType.Point };
            FileIO.SaveDictionary(Path.Combine(data, "t.dic"), new List<XEssential> { ess });
            // The datum file comes from the Datum folder next to the test binaries and is
            // overwritten if it is already there.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Datum", "CGCS2000_117E.dam"), Path.Combine(data, "t.dam"), true);
            var prj = new MyProject { Name = "t.xprj", PrjPath = folder, DicName = "t.dic", DamName = "t.dam" };
            // The work area is a box about 0.007° on each side, with its bounds given in radians.
            prj.WorkArea = new EdgeBox(Rad(31.797), Rad(117.197), Rad(31.804), Rad(117.204));
            prj.VectoLayers.Add(new ProjectFileState { FileName = "pts.shp", Visiable = true });
            prj.Save();
            return folder;
        }

        internal static VectorLayer NewLayer(string path, ShapeType shape)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var layer = new VectorLayer();
            // NAME is text of width 10 and CODE is an integer of width 4; SendEntity values such
            // as "A", "3" fill these two fields.
            layer.CreateFile(path, shape, CoordFileType.ReadWrite, new EdgeBox(),
                new List<string> { "NAME", "CODE" }, new List<FieldType> { FieldType.Text, FieldType.Integer }, new List<int> { 10, 4 });
            return layer;
        }

        VectorLayer Layer(string path, ShapeType shape)
        {
            var layer = NewLayer(path, shape);
            layers.Add(layer);
            return layer;
        }

        /// 登录并发来工程：主窗体在此绑定流动站的事件
        Rover Bind(string name, out object[] project)
        {
            var rover = Logon(name);
            rover.SendProject(MakeProject(root), "t.xprj");
            // Blocks until the receiver's handler has run, so the rover's events are hooked before
            // the test sends any data.
            project = Take(projects);
            return rover;
        }

        static double Rad(double deg)
        {
            // For example, 180 becomes π.
            return deg * Math.PI / 180;
        }

        [Fact]
        public void GPSFixesFormTheTrackAndTheLastCoord()
        {
            object[] project;
            var rover = Bind("rover1", out project);
            // The fix is sent in degrees with elevation 12 and arrives in radians, with latitude
            // in X and longitude in Y.
            rover.SendFix(31.5, 117.25, 12);
            var fix = Take(fixes);
            Assert.Equal("rover1", fix.RoverName);
            Assert.Equal(Rad(31.5), fix.GPSCoord.X, 12);
            Assert.Equal(Rad(117.25), fix.GPSCoord.Y, 12);
            Assert.Equal(12f, fix.GPSCoord.Elevation);
            Assert.Equal(4, fix.GPSCoord.gpsInfo.SolType);

            // 图上坐标即 B、L 弧度：这组参数把定位放到屏幕 (100, 80)
            var cp = new CoordConvertParams { FileToCanvasScale = 100000 };
            // The offsets are solved from the fix itself, so it lands at column 100 and row 80;
            // adding 60 to DeltaX later moves it to row 140, which the pixel checks confirm.
            cp.DeltaY = 100 - fix.GPSCoord.Y * cp.FileToCanvasScale;
            cp.DeltaX = 80 + fix.GPSCoord.X * cp.FileToCanvasScale;
            var data = new DueNetReceivedData();
            data.AddReceivedRover("rover1", Path.Combine(root, "t", "Data"), cp, new EdgeBox());
            data.AddGPSCoordInfo(fix);
            // A fix from a rover never added with AddReceivedRover is ignored: RoverNames lists
            // only rover1 and GetLastCoord("nobody") is null.
            data.AddGPSCoordInfo(new MyReceivedGPSCoordArg { RoverName = "nobody", GPSCoord = fix.GPSCoord });
            Assert.Equal(new[] { "rover1" }, data.RoverNames);
            // While only rover1 has data, the rover name, its first state name and "" all resolve
            // to its last fix.
            foreach (string name in new[] { "rover1", data.RoverStateNames[0], "" })
                Assert.Equal(fix.GPSCoord.X, data.GetLastCoord(name).X);
            Assert.Null(data.GetLastCoord("nobody"));

            using (var bmp = new Bitmap(200, 200))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                data.Show(g, new Rectangle(0, 0, 200, 200));
                Assert.NotEqual(Color.White.ToArgb(), bmp.GetPixel(100, 80).ToArgb());
                // 视图移动后屏幕点跟着重算
                cp.DeltaX += 60;
                // Screen points are rebuilt from the new parameters, so the old pixel turns white
                // again.
                data.ReCalculateGPSCoord(cp, new EdgeBox());
                g.Clear(Color.White);
                data.Show(g, new Rectangle(0, 0, 200, 200));
                Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(100, 80).ToArgb());
                Assert.NotEqual(Color.White.ToArgb(), bmp.GetPixel(100, 140).ToArgb());
            }

            // "" 取所有流动站中最后收到的定位
            data.AddReceivedRover("rover2", Path.Combine(root, "t", "Data"), cp, new EdgeBox());
            // After rover2 reports 0.5, "" returns that newer fix while rover1 keeps its own.
            data.AddGPSCoordInfo(new MyReceivedGPSCoordArg { RoverName = "rover2", GPSCoord = new XGPSCoord { X = 0.5, Y = 2 } });
            Assert.Equal(0.5, data.GetLastCoord("").X);
            Assert.Equal(fix.GPSCoord.X, data.GetLastCoord("rover1").X);
        }

        [Fact]
        public void EntityChangesAreWrittenIntoTheLayer()
        {
            object[] project;
            var rover = Bind("rover1", out project);
            var pts = Layer(Path.Combine(root, "l", "pts.shp"), ShapeType.Point);
            var areas = Layer(Path.Combine(root, "l", "areas.shp"), ShapeType.Polygon);
            var data = new DueNetReceivedData();
            data.AddReceivedRover("rover1", Path.Combine(root, "t", "Data"), new CoordConvertParams(), new EdgeBox());

            // The first argument is the operation (0, 1 and 2 come back as Add, Update and
            // Delete), the second is the layer index and the third is the rover's entity id.
            rover.SendEntity(0, 0, 7, 1, new List<double[]> { new[] { 31.5, 117.25 } }, new[] { "A", "3" });
            rover.SendEntity(1, 0, 7, 1, new List<double[]> { new[] { 31.6, 117.35 } }, new[] { "B", "4" });
            rover.SendEntity(0, 0, 8, 1, new List<double[]> { new[] { 31.7, 117.45 } }, new string[0]);
            rover.SendEntity(2, 0, 8, 0, new List<double[]>(), new string[0]);
            double[][] square = { new[] { 31.0, 117.0 }, new[] { 31.001, 117.0 }, new[] { 31.001, 117.001 }, new[] { 31.0, 117.001 }, new[] { 31.0, 117.0 } };
            rover.SendEntity(0, 1, 1, 3, new List<double[]>(square), new[] { "P", "1" });

            // The receiver only reports changes; each one is taken in send order and written into
            // a layer by the DueNetReceivedData call.
            var add = Take(entities);
            Assert.Equal(GISObjectOpearation.Add, add.Operation);
            Assert.Equal(7, add.EntityID);
            data.AddEntity(pts, add);
            var update = Take(entities);
            Assert.Equal(GISObjectOpearation.Update, update.Operation);
            Assert.True(data.UpdateEntity(pts, update));
            // Entity 8 is added here and then removed by the delete message that follows.
            data.AddEntity(pts, Take(entities));
            var delete = Take(entities);
            Assert.Equal(GISObjectOpearation.Delete, delete.Operation);
            data.DeleteInfo(pts, delete);
            var area = Take(entities);
            Assert.Equal(1, area.LayerIndex);
            data.AddEntity(areas, area);

            // 流动站的 7 号在图层中为 0 号，8 号（1 号）已删
            Assert.Equal(1, pts.EntitesCounts);
            // The remaining point has the coordinates from the update, not from the add, so the
            // update replaced the geometry.
            Assert.Equal(Rad(31.6), pts.GetEntityMBR(0).Xmin, 9);
            Assert.Equal(Rad(117.35), pts.GetEntityMBR(0).Ymin, 9);
            pts.StartReadAPPointPropertiesWithSQL("select * from QUADATIAProp", false);
            // The attributes also come from the update, "B" and "4", after the layer's own number
            // "0".
            Assert.Equal(new[] { "0", "B", "4" }, pts.GetNextProperties(false).Take(3));
            Assert.Null(pts.GetNextProperties(false));

            // 面积按工程坐标系的平面坐标算：0.001° × 0.001° 在 31° 约 110.9 m × 95.4 m
            areas.StartReadAPPointPropertiesWithSQL("select * from QUADATIAProp", true);
            string[] row = areas.GetNextProperties(true);
            // The last column holds the area: about 110.9 m × 95.4 m ≈ 10 580 m², parsed with the
            // invariant culture so the decimal point is read the same on every machine.
            Assert.InRange(double.Parse(row[row.Length - 1], System.Globalization.CultureInfo.InvariantCulture), 10300, 10900);
        }

        [Fact]
        public void LostSocketIsReportedButTheOfficesOwnCloseAndDropAreNot()
        {
            object[] a, b;
            // Disposing the client drops its socket, and the receiver reports the rover name as a
            // broken connection.
            Bind("a", out a).Dispose();
            Assert.Equal("a", Take(broken));

            var rover = Bind("b", out b);
            ((GISNetRover)b[2]).evServerCloseProject();
            Assert.Equal(7, rover.ReadOfficeMessage());
            ((GIS_Net_Reciver.ServerDropRoverHandle)b[3])("b");
            Assert.Equal(-1, rover.ReadOfficeMessage());
            string name;
            // Neither of these office-side endings raises evConnectionBroken within 500 ms.
            Assert.False(broken.TryTake(out name, 500));
        }

        [Fact]
        public void StopClosesEverythingWithoutWaitingForBlockedHandlers()
        {
            object[] project;
            var rover = Bind("rover1", out project);
            var inHandler = new ManualResetEventSlim();
            var gate = new ManualResetEventSlim();
            // The handler signals that it was entered and then holds its receiver thread until
            // gate is set; the logon of rover2 triggers it.
            reciver.ShowNetRoverState += tip => { inHandler.Set(); gate.Wait(); };
            Logon("rover2");
            Assert.True(inHandler.Wait(10000));

            var watch = Stopwatch.StartNew();
            // Stop has to return within 1 s even though a handler is still blocked; the gate is
            // opened afterwards so that thread can finish.
            reciver.Stop();
            Assert.True(watch.ElapsedMilliseconds < 1000);
            gate.Set();
            Assert.Equal(-1, rover.ReadOfficeMessage());
            // The listener is closed, so a new connection on the port fails with SocketException.
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", port));
            string name;
            Assert.False(broken.TryTake(out name, 500));
        }

        [Fact]
        public void FramesAreReadAcrossPartialReadsAndBackToBack()
        {
            object[] project;
            var rover = Bind("rover1", out project);
            // Two type-3 frames are sent back to back and written in pieces of 3 and 10 bytes and
            // then the rest, with pauses between them; the reader has to rejoin the cut frame and
            // split the joined ones, giving both fixes in order.
            var bytes = new List<byte>(Rover.Frame(3, w => Rover.WritePoint(w, new[] { 30.0, 110.0 })));
            bytes.AddRange(Rover.Frame(3, w => Rover.WritePoint(w, new[] { 40.0, 120.0 })));
            byte[] all = bytes.ToArray();
            foreach (int[] piece in new[] { new[] { 0, 3 }, new[] { 3, 10 }, new[] { 13, all.Length - 13 } })
            {
                rover.Stream.Write(all, piece[0], piece[1]);
                rover.Stream.Flush();
                Thread.Sleep(100);
            }
            Assert.Equal(Rad(30), Take(fixes).GPSCoord.X, 12);
            Assert.Equal(Rad(40), Take(fixes).GPSCoord.X, 12);
        }
    }
}
