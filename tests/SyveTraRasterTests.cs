/*
 * Drives SyveTra's main window and its preview, bird's-eye and vector-to-grid forms in-process,
 * reaching private fields and handlers through reflection. Each test first builds a georeferenced
 * four-colour zmp with RalvaTra's ImageFixForm (RalvaZmp), then opens it through Start. The test
 * then checks canvas pixels at the places the view's current conversion parameters give for known
 * map points. A WinForms timer started in the constructor checks for modal forms every 30 ms and
 * passes each to onModal, closing the ones it does not handle with OK, so calls that block on a
 * dialog can return. Every form made by Fix or Start is kept in forms and disposed, with the temp
 * root, in Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QUADATIA.ComponentsForm;
using QUADATIA.CoordLib;
using QUADATIA.ImageProcess;
using RalvaTra;
using SyveTra;
using Xunit;
using ZenroLor;

namespace Tests
{
    /// 006 SyveTra 的栅格工作：影像图层（.zmp 及代码所认的其他栅格扩展名）在地图窗口中，矢量转栅格（FrmV2G）写的 zmp 瓦片再打开。
    /// 主窗口按程序的启动参数打开文件；影像由 RalvaTra 自己的代码校正；模态框由计时器作答
    public class SyveTraRasterTests : IDisposable
    {
        /// <summary>
        /// Covers instance members of any visibility so the helpers reach private fields and
        /// handlers; static members are not matched by these flags.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        /// <summary>
        /// Per-instance temporary folder holding every bitmap, zmp, shapefile and tile a test
        /// writes; removed recursively in Dispose.
        /// </summary>
        readonly string root = CoordLibTests.TempDir();
        readonly List<Form> forms = new List<Form>();
        /// <summary>
        /// This is the Windows Forms timer, so its ticks run on the UI thread and only while
        /// messages are pumped: inside a modal loop or Until's DoEvents.
        /// </summary>
        readonly Timer timer = new Timer { Interval = 30 };
        /// 出现模态框时的作答：返回 true 表示已处理（默认一律按确定关闭）
        Func<Form, bool> onModal = f => false;

        /// <summary>
        /// xUnit builds a new instance for each test, so the copying and the timer start happen
        /// once per test.
        /// </summary>
        public SyveTraRasterTests()
        {
            // 测试宿主的启动目录不是 bin：程序随带的光标和椭球表也放到那里
            string start = Application.StartupPath;
            foreach (string dir in new[] { "Icon", "Cursors" })
            {
                Directory.CreateDirectory(Path.Combine(start, dir));
                // Overwrite is true so later instances can copy over files an earlier test already
                // placed.
                foreach (string cur in Directory.GetFiles(Path.Combine(CoordLibTests.Dir, dir)))
                    File.Copy(cur, Path.Combine(start, dir, Path.GetFileName(cur)), true);
            }
            File.Copy(Path.Combine(CoordLibTests.Dir, "Ellipse.csv"), Path.Combine(start, "Ellipse.csv"), true);
            // Setting DialogResult on a modal form ends its modal loop, which lets the blocked
            // call that showed it return.
            timer.Tick += (s, e) =>
            {
                // A snapshot with ToList is taken because closing forms changes OpenForms during
                // the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (f.Modal && !onModal(f)) f.DialogResult = DialogResult.OK;
            };
            timer.Start();
        }

        public void Dispose()
        {
            // The timer goes first, so its handler no longer inspects forms while they are being
            // disposed.
            timer.Dispose();
            foreach (Form f in forms) f.Dispose();
            Directory.Delete(root, true);
        }

        /// <summary>
        /// GetField returns null for an unknown name, so a misspelt field fails here with a
        /// NullReferenceException.
        /// </summary>
        static object Get(object o, string name) { return o.GetType().GetField(name, Any).GetValue(o); }
        static void Set(object o, string name, object v) { o.GetType().GetField(name, Any).SetValue(o, v); }
        /// <summary>
        /// Extra arguments become the invoke array, e.g. Call(main, "OpenFiles", new[] { shp, zmp
        /// }, null) passes two arguments: the string array and null.
        /// </summary>
        static object Call(object o, string name, params object[] args) { return o.GetType().GetMethod(name, Any).Invoke(o, args); }
        /// <summary>
        /// Degrees to radians, e.g. 30 becomes about 0.5236; ClientToScreen and the zmp extents
        /// work in radians.
        /// </summary>
        static double Rad(double deg) { return deg / 180 * Math.PI; }
        /// <summary>
        /// Internal static resource string; preview windows are titled with it, then ": " and the
        /// layer names joined by commas.
        /// </summary>
        static readonly string Preview = (string)typeof(MainForm).Assembly.GetType("SyveTra.Properties.Resources").GetProperty("Str_Preview", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null, null);

        /// <summary>
        /// Pumps messages with DoEvents until the condition holds or 60 seconds pass; the final
        /// Assert re-checks it, so a timeout fails the test.
        /// </summary>
        static void Until(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!done() && DateTime.Now < end) Application.DoEvents();
            Assert.True(done());
        }

        static void AddPoint(object form, string name, double mapX, double mapY, double imgX, double imgY)
        {
            var list = (IList)Get(form, "liCorrectedPoint");
            // The point type is taken from the list's generic argument, so the test needs no
            // compile-time reference to it.
            object pt = Activator.CreateInstance(list.GetType().GetGenericArguments()[0]);
            Set(pt, "PointName", name);
            Set(pt, "MapCoord", new PointD(mapX, mapY));
            Set(pt, "ImageCoord", new PointD(imgX, imgY));
            list.Add(pt);
        }

        ImageFixForm Fix(string zmp)
        {
            // An empty path opens the form without an image, as used to start a new conversion.
            var form = new ImageFixForm(zmp);
            forms.Add(form);
            form.Show();
            return form;
        }

        /// RalvaTra 自己做的影像：File › New 转换 400×300 的图片（左上红、右上绿、左下蓝、右下黄；坐标系中央子午线 120°），
        /// 再以左上角 B 30.02°/L 120.00°、右下角 B 30.00°/L 120.03°（度）确定
        string RalvaZmp(string name)
        {
            // name is kept whole, so "ralva.zmp" gives the picture "ralva.zmp.bmp" and the output
            // "ralva.zmp" in root.
            string picture = Path.Combine(root, name + ".bmp"), zmp = Path.Combine(root, name);
            using (var bmp = new Bitmap(400, 300))
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    // Each quadrant is 200×150 pixels, so the colour borders sit at pixel column
                    // 200 and row 150.
                    g.FillRectangle(Brushes.Red, 0, 0, 200, 150);
                    g.FillRectangle(Brushes.Lime, 200, 0, 200, 150);
                    g.FillRectangle(Brushes.Blue, 0, 150, 200, 150);
                    g.FillRectangle(Brushes.Yellow, 200, 150, 200, 150);
                }
                bmp.Save(picture, ImageFormat.Bmp);
            }
            // The dialog's FileName and imgPath are filled as if the user had picked the source
            // picture and target file.
            var form = Fix("");
            ((OpenFileDialog)Get(form, "openFileDialog1")).FileName = picture;
            Set(form, "imgPath", zmp);
            // Control points are entered as BLH values in degrees; the later tile check expects
            // this choice stored in the datum section.
            Set(form, "ctrlPtsCoordFormat", SourceFormat.BLH);
            Set(form, "ctrlPtsCoordDU", DegreeUnit.Degree);
            var datum = (QUADATIADatumPar)Get(form, "datumPar");
            datum.PPs.szLo = "120";
            datum.PPs.EF = 500000;
            // BeginConvert returns before the zmp is ready; Until pumps messages until the form
            // sets zmpRead.
            Call(form, "WriteTempDam");
            Call(form, "BeginConvert");
            Until(() => Get(form, "zmpRead") != null);
            Call(form, "M_File_Close_Click", form, EventArgs.Empty);
            // The written zmp is reopened so control points can be attached to it.
            form = Fix(zmp);
            // Pixel (0,0) maps to B 30.02, L 120.0 and pixel (400,300) to B 30.0, L 120.03, so one
            // pixel spans 0.03/400 = 0.000075° of L and 0.02/300 ≈ 0.0000667° of B.
            AddPoint(form, "NW", 30.02, 120.0, 0, 0);
            AddPoint(form, "SE", 30.0, 120.03, 400, 300);
            Call(form, "btn_OK_Click", form, EventArgs.Empty);
            Call(form, "M_File_Close_Click", form, EventArgs.Empty);
            return zmp;
        }

        /// 程序的启动：主窗口按启动参数打开文件，每个文件一个预览窗口
        MainForm Start(params string[] args)
        {
            var main = new MainForm(args, SetUpUser.SyveTra);
            forms.Add(main);
            main.Show();
            // Lets the new window handle its pending messages before the test reads its canvas.
            Application.DoEvents();
            return main;
        }

        static PreviewForm View(MainForm main, int i = 0)
        {
            // Windows are indexed in MdiChildren order; the tests rely on it following the order
            // of the start arguments.
            return (PreviewForm)main.MdiChildren[i];
        }

        static Bitmap Canvas(PreviewForm view)
        {
            // Tests sample this bitmap directly, so it must already be redrawn when they read it.
            return (Bitmap)((Control)Get(view, "pn_Canvas")).BackgroundImage;
        }

        /// 地图点（度）在画布上的位置，按视图当前的转换参数
        static Point Screen(PreviewForm view, double b, double l)
        {
            // Must be called again after every zoom or pan, since currentCParams changes with the
            // view.
            return VectorLayer.ClientToScreen((CoordConvertParams)Get(view, "currentCParams"), Rad(b), Rad(l));
        }

        static int Argb(Color c) { return c.ToArgb(); }

        /// 影像四个象限中心附近（及靠中线处）的点：落在画布内的，画布上必须是该象限的颜色；至少要有 2 个点在画布内
        static void AssertQuadrants(PreviewForm view)
        {
            // Quadrant centres: B 30.015 lies midway between 30.01 and 30.02, and L 120.0075
            // midway between 120.0 and 120.015. The last two points sit 0.0002° either side of the
            // centre (30.01, 120.015) and check that the colour seam lands there.
            var samples = new[]
            {
                Tuple.Create(30.015, 120.0075, Color.Red), Tuple.Create(30.015, 120.0225, Color.Lime),
                Tuple.Create(30.005, 120.0075, Color.Blue), Tuple.Create(30.005, 120.0225, Color.Yellow),
                Tuple.Create(30.0102, 120.0148, Color.Red), Tuple.Create(30.0098, 120.0152, Color.Yellow),
            };
            Bitmap canvas = Canvas(view);
            int seen = 0;
            foreach (var s in samples)
            {
                Point p = Screen(view, s.Item1, s.Item2);
                // Points pushed off the canvas by a zoom or pan are skipped rather than failing.
                if (p.X < 0 || p.Y < 0 || p.X >= canvas.Width || p.Y >= canvas.Height) continue;
                Assert.Equal(Argb(s.Item3), Argb(canvas.GetPixel(p.X, p.Y)));
                seen++;
            }
            // Requires at least two samples to have been checked, so a view showing none of the
            // image cannot pass.
            Assert.True(seen >= 2);
        }

        /// 取整最多差一个像素
        static void AssertNear(Point expected, Point actual)
        {
            Assert.InRange(actual.X - expected.X, -1, 1);
            Assert.InRange(actual.Y - expected.Y, -1, 1);
        }

        static void Mouse(PreviewForm view, string handler, int x, int y)
        {
            // Invokes the private canvas handler with a null sender, left button, one click and
            // zero wheel delta.
            Call(view, "pn_Canvas_" + handler, null, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        [Fact]
        public void RalvaTraZmpOpensFromTheStartArgumentInItsPlaceWithItsDatumAndBirdsEye()
        {
            string zmp = RalvaZmp("ralva.zmp");
            MainForm main = Start(zmp);
            PreviewForm view = View(main);
            // The title uses the file name without its extension, so "ralva.zmp" becomes "ralva".
            Assert.Equal(Preview + ": ralva", view.Text);
            AssertQuadrants(view);
            // 坐标系：取自影像的坐标系段
            Assert.Equal("120", ((QUADATIADatumPar)Get(view, "datumPar")).PPs.szLo);

            // 缩小一次：影像四周露出画布，影像之外是白色（透明）
            Call(view, "M_Operation_ZoomOut_Click", null, EventArgs.Empty);
            Bitmap before = Canvas(view);
            // The zoom-out tool is only selected by the menu; pressing and releasing at the canvas
            // centre applies it.
            Mouse(view, "MouseDown", before.Width / 2, before.Height / 2);
            Mouse(view, "MouseUp", before.Width / 2, before.Height / 2);
            AssertQuadrants(view);
            Point topLeft = Screen(view, 30.02, 120.0), bottomRight = Screen(view, 30.0, 120.03);
            // Guarantees the reads 2 pixels left of and above the corner stay on the canvas.
            Assert.True(topLeft.X > 2 && topLeft.Y > 2);
            // Two pixels outside the image's left, top and right edges must be white, and two
            // pixels inside the top-left corner red.
            Assert.Equal(Argb(Color.White), Argb(Canvas(view).GetPixel(topLeft.X - 2, topLeft.Y + 5)));
            Assert.Equal(Argb(Color.White), Argb(Canvas(view).GetPixel(topLeft.X + 5, topLeft.Y - 2)));
            Assert.Equal(Argb(Color.White), Argb(Canvas(view).GetPixel(bottomRight.X + 2, bottomRight.Y - 5)));
            Assert.Equal(Argb(Color.Red), Argb(Canvas(view).GetPixel(topLeft.X + 2, topLeft.Y + 2)));

            // 鸟瞰图：全部图层的范围缩放进鸟瞰窗口
            var bird = (BirdEyeForm)Get(main, "frmBirdEye");
            // Recomputes full-extent parameters for the bird's-eye client area from
            // GetAllLayerBound, giving the positions the thumbnail is expected to use.
            var cp = new CoordConvertParams();
            var all = (EdgeBox)Call(view, "GetAllLayerBound");
            VectorLayer.GetFullCanvasCParams(ref cp, ref all, bird.ClientRectangle);
            var thumb = (Bitmap)bird.ShowImage;
            Point red = VectorLayer.ClientToScreen(cp, Rad(30.015), Rad(120.0075)), yellow = VectorLayer.ClientToScreen(cp, Rad(30.005), Rad(120.0225));
            Assert.Equal(Argb(Color.Red), Argb(thumb.GetPixel(red.X, red.Y)));
            Assert.Equal(Argb(Color.Yellow), Argb(thumb.GetPixel(yellow.X, yellow.Y)));
        }

        [Fact]
        public void ZoomInAndPanRedrawTheImageWhereTheViewSays()
        {
            PreviewForm view = View(Start(RalvaZmp("ralva.zmp")));
            // Zooming in at the image centre must double FileToCanvasScale (to 6 decimals) and
            // keep that map point under the click within one pixel.
            double scale = ((CoordConvertParams)Get(view, "currentCParams")).FileToCanvasScale;
            Point centre = Screen(view, 30.01, 120.015);
            Call(view, "M_Operation_ZoomIn_Click", null, EventArgs.Empty);
            Mouse(view, "MouseDown", centre.X, centre.Y);
            Mouse(view, "MouseUp", centre.X, centre.Y);
            Assert.Equal(scale * 2, ((CoordConvertParams)Get(view, "currentCParams")).FileToCanvasScale, 6);
            AssertNear(centre, Screen(view, 30.01, 120.015));
            AssertQuadrants(view);

            // 平移：按下处的地图点随鼠标移动 (40, 30)
            Call(view, "M_Operation_Pan_Click", null, EventArgs.Empty);
            // With the pan tool, the map point under the press must end up under the release
            // point, e.g. centre + (40, 30).
            Mouse(view, "MouseDown", centre.X, centre.Y);
            Mouse(view, "MouseUp", centre.X + 40, centre.Y + 30);
            AssertNear(new Point(centre.X + 40, centre.Y + 30), Screen(view, 30.01, 120.015));
            AssertQuadrants(view);
        }

        [Fact]
        public void ZmpOpensBesideAVectorLayerInOneWindow()
        {
            string zmp = RalvaZmp("ralva.zmp");
            // 矢量图层由 ZenroLor 自己的 CreateFile 建立（打开矢量图层停在隐藏字符串处，图层只列出，范围为空）
            string shp = Path.Combine(root, "v", "parcel.shp");
            Directory.CreateDirectory(Path.GetDirectoryName(shp));
            var layer = new VectorLayer();
            // An empty polygon shapefile with one text field NAME, 20 wide; the empty EdgeBox
            // gives it no extent.
            layer.CreateFile(shp, ShapeType.Polygon, CoordFileType.ReadWrite, new EdgeBox(), new List<string> { "NAME" }, new List<FieldType> { FieldType.Text }, new List<int> { 20 });
            layer.Close();
            MainForm main = Start();
            // The path array and null become OpenFiles' two arguments.
            Call(main, "OpenFiles", new[] { shp, zmp }, null);
            PreviewForm view = View(main);
            Assert.Equal(Preview + ": parcel,ralva", view.Text);
            // Both files must load as layers of the single window, one show style each.
            Assert.Equal(2, ((IList)Get(view, "liShowStyles")).Count);
            AssertQuadrants(view);
        }

        [Fact]
        public void EveryRasterExtensionTheCodeNamesOpensAndDropsLikeZmp()
        {
            string zmp = RalvaZmp("ralva.zmp");
            // The same zmp is copied under five extensions; .txt serves as the one the code must
            // not open.
            var copies = new[] { "w.whj", "i.img", "g.grd", "d.zmp", "t.txt" }.Select(n => Path.Combine(root, n)).ToArray();
            foreach (string c in copies) File.Copy(zmp, c);
            // 启动参数：栅格扩展名各开一个预览窗口，其他扩展名不开
            MainForm main = Start(copies[0], copies[1], copies[2], copies[4]);
            Assert.Equal(3, main.MdiChildren.Length);
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(Preview + ": " + Path.GetFileNameWithoutExtension(copies[i]), View(main, i).Text);
                AssertQuadrants(View(main, i));
            }
            // 拖到画布上：全是程序能打开的文件才接受，放下后打开
            PreviewForm view = View(main, 0);
            Func<string[], DragEventArgs> drag = files =>
            {
                // A file-drop payload with all effects allowed and Effect starting at None, so
                // DragEnter must set it.
                var data = new DataObject(DataFormats.FileDrop, files);
                return new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
            };
            // A zmp plus a shapefile is accepted with All, while a zmp plus the .txt copy is
            // refused with None.
            var ok = drag(new[] { copies[3], Path.Combine(root, "a.shp") });
            Call(view, "pn_Canvas_DragEnter", null, ok);
            Assert.Equal(DragDropEffects.All, ok.Effect);
            var refused = drag(new[] { copies[3], copies[4] });
            Call(view, "pn_Canvas_DragEnter", null, refused);
            Assert.Equal(DragDropEffects.None, refused.Effect);
            Call(view, "pn_Canvas_DragDrop", null, drag(new[] { copies[3] }));
            // Dropping d.zmp adds it to the first window, whose title becomes "w,d".
            Assert.Equal(Preview + ": w,d", view.Text);
        }

        static double[] Extent(string zmp)
        {
            using (var read = new ZMPRead(zmp, 0))
            {
                double ymax = 0, xmax = 0, ymin = 0, xmin = 0;
                // GetImageXYSize fills the four values by reference. They are returned as left
                // (Ymin), top (Xmax), right (Ymax), bottom (Xmin), which the tile checks index as
                // e[i][0..3].
                read.GetImageXYSize(ref ymax, ref xmax, ref ymin, ref xmin);
                return new[] { ymin, xmax, ymax, xmin };
            }
        }

        /// “度°分′秒″” 加半球字母，换成度
        static double Dms(string text, char hemisphere)
        {
            Assert.Equal(hemisphere, text[text.Length - 1]);
            // Example: "30°0′54″N" is trimmed to "30°0′54", split into 30, 0 and 54, and gives 30
            // + 0 + 54/3600 = 30.015; seconds use the invariant culture so "." is the decimal
            // point.
            string[] p = text.TrimEnd(hemisphere, '″').Split('°', '′');
            return int.Parse(p[0]) + int.Parse(p[1]) / 60.0 + double.Parse(p[2], System.Globalization.CultureInfo.InvariantCulture) / 3600;
        }

        static Size PixSize(string zmp)
        {
            using (var read = new ZMPRead(zmp, 0)) return read.GetImagePixSize();
        }

        [Fact]
        public void ToGridWritesGeoreferencedTilesThatOpenAgainInTheirPlace()
        {
            string zmp = RalvaZmp("ralva.zmp");
            string tiles = Path.Combine(root, "tiles");
            Directory.CreateDirectory(tiles);
            MainForm main = Start(zmp);
            // Set inside onModal and asserted after VectorToGrid returns.
            bool clicked = false, stayed = false, scaleBack = false;
            string readB = null, readL = null;
            // Runs on every tick while FrmV2G is modal: the first pass sets up and starts the
            // export, later passes close the form once btn_OK is enabled again.
            onModal = f =>
            {
                if (!(f is FrmV2G)) return false;
                if (!clicked)
                {
                    // 从标尺角上拉出横竖两条线，停在地图点 B 30.015°、L 120.0075° 上：两个标签读出它（松开在标尺上，线不留下）
                    Point at = VectorLayer.ClientToScreen((CoordConvertParams)Get(f, "cParams"), Rad(30.015), Rad(120.0075));
                    // Moves the point from the cParams frame into pn_canvas mouse coordinates by
                    // adding lEdge and tEdge.
                    at.Offset((int)Get(f, "lEdge"), (int)Get(f, "tEdge"));
                    Call(f, "pn_canvas_MouseDown", null, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                    Call(f, "pn_canvas_MouseMove", null, new MouseEventArgs(MouseButtons.Left, 0, at.X, at.Y, 0));
                    readL = ((Control)Get(f, "lb_y")).Text;
                    // lb_x is read through its Value property rather than Text, and holds B;
                    // lb_y's Text holds L.
                    readB = (string)Get(f, "lb_x").GetType().GetProperty("Value").GetValue(Get(f, "lb_x"), null);
                    Call(f, "pn_canvas_MouseUp", null, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                    ((NumericUpDown)Get(f, "num_row")).Value = 2;
                    ((NumericUpDown)Get(f, "num_col")).Value = 2;
                    ((NumericUpDown)Get(f, "num_width")).Value = 1000;
                    ((TextBox)Get(f, "tbox_save")).Text = tiles;
                    ((CheckBox)Get(f, "chbox_saveimg")).Checked = true;
                    ((CheckBox)Get(f, "chbox_savezmp")).Checked = true;
                    // The export settings are a 2×2 grid, width 1000, written to the tiles folder
                    // as both image and zmp.
                    Call(f, "btn_OK_Click", null, EventArgs.Empty);
                    // 输出进行中关窗：窗口不关
                    f.Close();
                    // The form must still be visible after Close, since the export is under way.
                    stayed = f.Visible;
                    clicked = true;
                }
                else if (((Button)Get(f, "btn_OK")).Enabled)
                {
                    // 输出完后比例尺一组和各选项又能用
                    scaleBack = new[] { "rbtn_sacle", "rbtn_exitscale", "rbth_customscale" }.All(n => ((Control)Get(f, n)).Enabled);
                    f.Close();
                }
                // Returning true keeps the timer from forcing DialogResult OK on FrmV2G.
                return true;
            };
            // VectorToGrid shows FrmV2G modally and returns only after onModal closes it.
            View(main).VectorToGrid();
            Assert.True(stayed);
            Assert.True(scaleBack);
            Assert.Equal(30.015, Dms(readB, 'N'), 4);
            Assert.Equal(120.0075, Dms(readL, 'E'), 4);

            // Names are column_row: the checks below put 1_0 right of 0_0 and 0_1 below it.
            string[] names = { "0_0", "1_0", "0_1", "1_1" };
            foreach (string n in names)
            {
                Assert.True(File.Exists(Path.Combine(tiles, n + ".jpg")));
                Assert.False(File.Exists(Path.Combine(tiles, n + ".bmp")));
                byte[] file = File.ReadAllBytes(Path.Combine(tiles, n + ".zmp"));
                // 坐标系段以 BLH、度两个标志字节开头（控制点按度存）
                long dam = BitConverter.ToInt64(file, 86);
                Assert.Equal(1, file[dam]);
                Assert.Equal(1, file[dam + 1]);
            }
            double[][] e = names.Select(n => Extent(Path.Combine(tiles, n + ".zmp"))).ToArray();
            Size[] size = names.Select(n => PixSize(Path.Combine(tiles, n + ".zmp"))).ToArray();
            // 瓦片相接（左 Ymin、上 Xmax、右 Ymax、下 Xmin），合起来盖住影像，两列一样宽，每块横竖比例一致
            Assert.Equal(e[0][2], e[1][0], 12);
            Assert.Equal(e[0][3], e[2][1], 12);
            Assert.Equal(e[1][3], e[3][1], 12);
            // A 1e-9 radian tolerance on top and bottom allows for rounding in the stored extents.
            Assert.True(e[0][0] <= Rad(120.0) && e[1][2] >= Rad(120.03) && e[0][1] >= Rad(30.02) - 1e-9 && e[2][3] <= Rad(30.0) + 1e-9);
            Assert.InRange(size[0].Width - size[1].Width, -1, 1);
            for (int i = 0; i < 4; i++)
                Assert.Equal((e[i][2] - e[i][0]) / size[i].Width, (e[i][1] - e[i][3]) / size[i].Height, 9);

            // 右下瓦片单独作为影像图层打开：它所在处是黄色，贴着它左、上边的内侧也是；瓦片伸出影像右边的部分是白的
            PreviewForm tile = View(Start(Path.Combine(tiles, "1_1.zmp")));
            Assert.Equal("120", ((QUADATIADatumPar)Get(tile, "datumPar")).PPs.szLo);
            Bitmap canvas = Canvas(tile);
            // Tile edges are converted back to degrees for Screen.
            double left = e[3][0] * 180 / Math.PI, top = e[3][1] * 180 / Math.PI, right = e[3][2] * 180 / Math.PI;
            // Samples the yellow centre and points 0.0002° inside the tile's left and top edges.
            foreach (Point p in new[] { Screen(tile, 30.005, 120.0225), Screen(tile, 30.005, left + 0.0002), Screen(tile, top - 0.0002, 120.0225) })
                Assert.Equal(Argb(Color.Yellow), Argb(canvas.GetPixel(p.X, p.Y)));
            // Midway between the image's right edge at 120.03 and the tile's right edge, which
            // lies past it, so the pixel must be white.
            Point outside = Screen(tile, 30.005, (120.03 + right) / 2);
            Assert.Equal(Argb(Color.White), Argb(canvas.GetPixel(outside.X, outside.Y)));

            // RalvaTra 打开瓦片再确定：按度读回控制点，范围不变
            string copy = Path.Combine(root, "copy.zmp");
            File.Copy(Path.Combine(tiles, "0_0.zmp"), copy);
            var fix = Fix(copy);
            Call(fix, "btn_OK_Click", fix, EventArgs.Empty);
            Call(fix, "M_File_Close_Click", fix, EventArgs.Empty);
            double[] again = Extent(copy);
            // Confirming the copied tile in RalvaTra must leave each of its four extents unchanged
            // to 9 decimals.
            for (int i = 0; i < 4; i++) Assert.Equal(e[0][i], again[i], 9);
        }

        [Fact]
        public void SingleExportRefusesAnOversizedCellAndAMissingFolderThenWritesTheCell()
        {
            string tiles = Path.Combine(root, "tiles");
            Directory.CreateDirectory(tiles);
            // 早先输出的 BMP 瓦片：只输出 JPG 时不动它
            File.WriteAllText(Path.Combine(tiles, "0_0.bmp"), "earlier");
            MainForm main = Start(RalvaZmp("ralva.zmp"));
            var messages = new List<string>();
            bool started = false, done = false, enabled = false, split = false;
            // A message box can still be open on several ticks; Add returns false for one already
            // seen, so each message is recorded once.
            var closed = new HashSet<Form>();
            onModal = f =>
            {
                if (f.GetType().Name == "MessageBoxForm")
                {
                    if (closed.Add(f))
                    {
                        messages.Add((string)Get(f, "msgbox_text"));
                        // Close is posted to the box's own message queue rather than called from
                        // inside the tick.
                        f.BeginInvoke(new Action(f.Close));
                    }
                    return true;
                }
                if (!(f is FrmV2G)) return false;
                if (!started)
                {
                    started = true;
                    // 计时器的一次触发里不能等消息框：在窗口自己的消息里做
                    f.BeginInvoke(new Action(() =>
                    {
                        ((CheckBox)Get(f, "chbox_saveimg")).Checked = true;
                        ((CheckBox)Get(f, "chbox_savezmp")).Checked = false;
                        // 右键在地图中间：只有一格
                        Rectangle map = (Rectangle)Get(f, "pnRect");
                        // Sets the position the context-menu export uses, so CM_Export_Click acts
                        // on the cell at the middle of the map.
                        Set(f, "m_MousePos", new Point((int)Get(f, "panX") / 2 + 30 + map.Width / 2, 30 + map.Height / 2));
                        ((NumericUpDown)Get(f, "num_width")).Value = 10500;
                        ((TextBox)Get(f, "tbox_save")).Text = tiles;
                        // Width 10500 must be refused with the first message, then the missing
                        // folder with the second.
                        Call(f, "CM_Export_Click", null, EventArgs.Empty);
                        ((NumericUpDown)Get(f, "num_width")).Value = 1000;
                        ((TextBox)Get(f, "tbox_save")).Text = Path.Combine(root, "missing");
                        Call(f, "CM_Export_Click", null, EventArgs.Empty);
                        // btn_OK must be enabled again after the two refused exports.
                        enabled = ((Button)Get(f, "btn_OK")).Enabled;
                        ((TextBox)Get(f, "tbox_save")).Text = tiles;
                        // With a valid width and folder this export writes 0_0.jpg; zmp output is
                        // unchecked.
                        Call(f, "CM_Export_Click", null, EventArgs.Empty);
                        // 宽 30000 自动分块：最后一块也不超出
                        ((NumericUpDown)Get(f, "num_width")).Value = 30000;
                        Call(f, "button1_Click", null, EventArgs.Empty);
                        // CheckArea's result after button1_Click at width 30000 is asserted true.
                        split = (bool)Call(f, "CheckArea");
                        done = true;
                    }));
                }
                else if (done && ((Button)Get(f, "btn_OK")).Enabled) f.Close();
                return true;
            };
            View(main).VectorToGrid();
            // Exactly these two messages in this order, so the third export raised none.
            Assert.Equal(new[] { "该格子太大。", "请选择输出文件夹。" }, messages);
            Assert.True(enabled);
            Assert.True(split);
            // Only the earlier bmp and the new jpg are present: no zmp was written and the bmp
            // kept its old content.
            Assert.Equal(new[] { "0_0.bmp", "0_0.jpg" }, Directory.GetFiles(tiles).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal("earlier", File.ReadAllText(Path.Combine(tiles, "0_0.bmp")));
        }
    }
}
