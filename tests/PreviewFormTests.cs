/*
 * Runs the map window inside the real main form. The constructor draws a four-colour bitmap,
 * converts and georeferences it, wraps it in a project with a copied datum, logs in as the default
 * administrator, and opens MainForm with that project; its single MDI child is the PreviewForm
 * under test. Tests press menu items and toolbar buttons and feed mouse events straight to the
 * canvas handlers by reflection. They then check the view box, the canvas bitmap, the screen, the
 * bird's-eye thumbnail and the selection results. Map and pixel positions are converted through
 * VectorLayer with the current view parameters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QUADATIA.ComponentsForm;
using QUADATIA.CustomizeFormat;
using QUADATIA.GIS;
using QUADATIA.ImageProcess;
using SyveTra;
using Xunit;
using ZenroLor;
using static Tests.QUADATIAFormsTests;

namespace Tests
{
    /// <summary>
    /// 006 地图窗口（PreviewForm）：登录后以工程为启动参数开主窗口，工程里一幅影像；
    /// 影像 80×60，西北灰、东北绿、西南蓝、东南黄，B 30.000–30.006°（X 向北）、L 117.000–117.008°（Y 向东）
    /// </summary>
    public class PreviewFormTests : IDisposable
    {
        /// <summary>
        /// Binding flags that reach both private and public instance members, used by Get and Call.
        /// </summary>
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        /// <summary>
        /// Degrees to radians: map coordinates are in radians, while test positions are written in
        /// degrees.
        /// </summary>
        const double D = Math.PI / 180;
        /// <summary>
        /// Gray matches the north-west quadrant of the bitmap; White is what the map shows where
        /// nothing is drawn.
        /// </summary>
        static readonly Color Gray = Color.FromArgb(128, 128, 128), White = Color.FromArgb(255, 255, 255);
        readonly string prjFile;
        readonly MainForm main;
        readonly PreviewForm preview;

        public PreviewFormTests()
        {
            // 工具光标从程序文件夹读（测试中是测试宿主的文件夹）
            string cursors = Path.Combine(Application.StartupPath, "Cursors");
            Directory.CreateDirectory(cursors);
            foreach (string cur in Directory.GetFiles(Path.Combine(CoordLibTests.Dir, "Cursors")))
                File.Copy(cur, Path.Combine(cursors, Path.GetFileName(cur)), true);
            // The project is built before login, so MainForm gets a finished file path as its
            // start argument.
            prjFile = MakeProject();
            // 程序的登录：缺省账户 admin/admin
            FreshStore();
            Assert.Equal(LogOnUserType.Administrator, LogIn("admin", "admin"));
            // The project argument makes MainForm open one MDI child, and Single fails if it opens
            // none or several.
            main = new MainForm(new[] { prjFile }, SetUpUser.SyveTra);
            main.Show();
            preview = (PreviewForm)main.MdiChildren.Single();
            // DoEvents lets the first layout and drawing finish before a test reads the canvas.
            Application.DoEvents();
        }

        public void Dispose()
        {
            // The MDI children are disposed before their main form.
            foreach (Form child in main.MdiChildren) child.Dispose();
            main.Dispose();
        }

        static string MakeProject()
        {
            string dir = CoordLibTests.TempDir();
            // The .bmp is the source; the converted .whj is the file the project references.
            string bmp = Path.Combine(dir, "map.bmp"), img = Path.Combine(dir, "map.whj");
            using (Bitmap b = new Bitmap(80, 60, PixelFormat.Format24bppRgb))
            {
                for (int y = 0; y < 60; y++)
                    for (int x = 0; x < 80; x++)
                        b.SetPixel(x, y, y < 30 ? (x < 40 ? Gray : Color.Lime) : (x < 40 ? Color.Blue : Color.Yellow));
                b.Save(bmp, ImageFormat.Bmp);
            }
            // FileImageProcess converts the bitmap to the .whj file and must report success.
            Assert.True(new ImageProcess(bmp, img).FileImageProcess());
            // Called on an ImageProcess made with empty paths; the corners are in radians: 117°
            // with 30.006° for the north-west, 117.008° with 30° for the south-east.
            new ImageProcess("", "").SetFixInfo(img, true, 117 * D, 30.006 * D, 117.008 * D, 30 * D);
            File.Copy(Path.Combine(CoordLibTests.Dir, "Datum", "CGCS2000_117E.dam"), Path.Combine(dir, "t.dam"));
            // The name, folder and datum file are set before AddFileData and Save, which write
            // t.xprj into dir.
            MyProject prj = new MyProject { Name = "t.xprj", PrjPath = dir, DamName = "t.dam" };
            prj.AddFileData(new[] { img });
            prj.Save();
            return Path.Combine(dir, "t.xprj");
        }

        /// <summary>
        /// Looks a field up on the runtime type. A private field declared only on a base class is
        /// not found, and the lookup then throws on null.
        /// </summary>
        static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, Any).GetValue(o);
        }

        /// <summary>
        /// Invokes a method by name with the given arguments; a name with several overloads makes
        /// GetMethod throw AmbiguousMatchException.
        /// </summary>
        static object Call(object o, string method, params object[] args)
        {
            return o.GetType().GetMethod(method, Any).Invoke(o, args);
        }

        void Menu(string item)
        {
            // Menu items are fields of MainForm and are clicked as a user would click them.
            Get<ToolStripMenuItem>(main, item).PerformClick();
        }

        /// 浮动工具条上的按钮
        void Tool(string text)
        {
            // Single requires the toolbar to hold exactly one ToolStrip with exactly one item of
            // that text.
            Get<ToolBarForm>(main, "frmToolBar").Controls.OfType<ToolStrip>().Single().Items.Cast<ToolStripItem>().Single(i => i.Text == text).PerformClick();
        }

        void Mouse(string handler, int x, int y, MouseButtons button = MouseButtons.Left, int delta = 0)
        {
            // Every event goes straight to a private PreviewForm handler with pn_Canvas as sender;
            // no real mouse input is involved.
            Call(preview, handler, preview.pn_Canvas, new MouseEventArgs(button, 1, x, y, delta));
        }

        void Drag(Point a, Point b)
        {
            // Down, one move at the midpoint, one at the end, then up, so tools that act during
            // the move and tools that act on release both see the drag.
            Mouse("pn_Canvas_MouseDown", a.X, a.Y);
            Mouse("pn_Canvas_MouseMove", (a.X + b.X) / 2, (a.Y + b.Y) / 2);
            Mouse("pn_Canvas_MouseMove", b.X, b.Y);
            Mouse("pn_Canvas_MouseUp", b.X, b.Y);
        }

        void Click(Point p)
        {
            // A click is a zero-length drag followed by MouseClick, the order in which real input
            // reaches the canvas.
            Drag(p, p);
            Mouse("pn_Canvas_MouseClick", p.X, p.Y);
        }

        /// 地图坐标（度）在画布上的位置
        Point Screen(double b, double l)
        {
            // Uses the view parameters in force at call time, so positions have to be recomputed
            // after every zoom or pan.
            return VectorLayer.ClientToScreen(preview.CurrentCParams, b * D, l * D);
        }

        /// 画布某像素下的地图坐标（度）
        double[] Map(int x, int y)
        {
            PointD p = VectorLayer.ScreenToClient(preview.CurrentCParams, x, y);
            // Rounded to five decimals, about a metre on the ground, so the checks that keep a
            // point under the cursor tolerate pixel rounding.
            return new[] { Math.Round(p.X / D, 5), Math.Round(p.Y / D, 5) };
        }

        Color Canvas(Point p)
        {
            // Reads the off-screen canvas bitmap, not the screen.
            return ((Bitmap)Get<Image>(preview, "m_CanvasImg")).GetPixel(p.X, p.Y);
        }

        /// 屏幕上画布某像素（平移中的预览直接画在窗口上）
        Color OnScreen(int x, int y)
        {
            return OnScreen(preview.pn_Canvas, x, y);
        }

        /// 屏幕上控件某像素
        internal static Color OnScreen(Control c, int x, int y)
        {
            // Copies a single screen pixel, so the window must be visible and uncovered at that
            // point.
            using (Bitmap b = new Bitmap(1, 1))
            {
                using (Graphics g = Graphics.FromImage(b))
                    g.CopyFromScreen(c.PointToScreen(new Point(x, y)), Point.Empty, new Size(1, 1));
                return b.GetPixel(0, 0);
            }
        }

        static void AssertColor(Color expected, Color actual)
        {
            // Colours are compared as ARGB integers because Color equality also compares names, so
            // Color.Yellow would differ from an equal FromArgb colour.
            Assert.Equal(expected.ToArgb(), actual.ToArgb());
        }

        /// <summary>
        /// 点图层（名称 a、b 两点）：ZenroLor 打不开已有的图层（其文件名来自隐藏字符串），所以用 CreateFile(ReadWrite) 建成，
        /// 路径经 OpenFile 列入地图窗口后换上这个图层对象，如 OpenFile 打开成功时那样
        /// </summary>
        VectorLayer HandPoints()
        {
            // The layer name pts, used in the lookups below, is the file name without its
            // extension.
            string file = Path.Combine(Path.GetDirectoryName(prjFile), "pts.shp");
            VectorLayer layer = new VectorLayer();
            // An empty EdgeBox and a single NAME text field of length 10.
            layer.CreateFile(file, ShapeType.Point, CoordFileType.ReadWrite, new EdgeBox(),
                new List<string> { "NAME" }, new List<FieldType> { FieldType.Text }, new List<int> { 10 });
            // Point a lies in the grey quadrant and b in the yellow one, the colours other tests
            // check around them.
            layer.AddEntity(new XPoint(30.0045 * D, 117.002 * D, 0), new XGPSInfo(), new List<string> { "a" });
            layer.AddEntity(new XPoint(30.0015 * D, 117.006 * D, 0), new XGPSInfo(), new List<string> { "b" });
            Assert.True(preview.OpenFile(new[] { file }, null));
            List<VectorLayer> layers = Get<List<VectorLayer>>(preview, "liVectorLayers");
            // The layer is replaced both in the list and in the name map, so drawing and selection
            // use the same object.
            layers[layers.FindIndex(l => l.LayerName == "pts")] = layer;
            Get<Dictionary<string, VectorLayer>>(preview, "VL_and_name")["pts"] = layer;
            ShowStyle style = Get<List<ShowStyle>>(preview, "liShowStyles").Single(s => s.LayerName == "pts");
            // The style that OpenFile made is updated to the real layer's shape, fields and type
            // before the redraw.
            style.ShapeType = layer.ShapeType;
            style.FieldNames = layer.FieldName;
            style.FileType = layer.LayerType;
            Call(preview, "ReadAndDraw");
            return layer;
        }

        string[] Results()
        {
            // Each result row is the layer name, then '|', then the second column, which is
            // expected to be 0 for point a and 1 for b.
            ListView lv = Get<ListView>(Get<SelectResultForm>(main, "frmSelResult"), "lv_Result");
            return lv.Items.Cast<ListViewItem>().Select(i => i.Text + "|" + i.SubItems[1].Text).ToArray();
        }

        [Fact]
        public void AProjectGivenAtStartIsDrawnWholeInTheMapAndTheBirdsEye()
        {
            // The title names the project file and marks it as a project.
            Assert.Equal("预览: t.xprj (工程)", preview.Text);
            EdgeBox box = preview.CurrentShowBox;
            // 全图：影像范围按画布比例放大，居中
            Assert.True(box.Xmin <= 30 * D + 1e-9 && box.Xmax >= 30.006 * D - 1e-9 && box.Ymin <= 117 * D + 1e-9 && box.Ymax >= 117.008 * D - 1e-9);
            // Grey at a and yellow at b show that the image is drawn the right way up and not
            // mirrored.
            AssertColor(Gray, Canvas(Screen(30.0045, 117.002)));
            AssertColor(Color.Yellow, Canvas(Screen(30.0015, 117.006)));
            // 坐标系参数读进来了：比例尺有数
            Assert.NotEqual("比例尺：0.00 mm", Get<MyScale>(preview, "myScale1").ScaleText);
            // 鸟瞰图：全图画在其中
            BirdEyeForm birdEye = Get<BirdEyeForm>(main, "frmBirdEye");
            Bitmap thumb = (Bitmap)birdEye.ShowImage;
            // Ten pixels left of and below the thumbnail centre lies in the blue south-west
            // quadrant when the whole image is centred.
            AssertColor(Color.Blue, thumb.GetPixel(thumb.Width / 2 - 10, thumb.Height / 2 + 10));
            // 窗口变大：画布按新大小重画
            preview.Size = new Size(preview.Width + 200, preview.Height + 100);
            Application.DoEvents();
            Assert.Equal(preview.pn_Canvas.ClientSize, Get<Image>(preview, "m_CanvasImg").Size);
            AssertColor(Color.Yellow, Canvas(Screen(30.0015, 117.006)));
        }

        [Fact]
        public void ZoomInOutByClickBoxAndWheelKeepThePointUnderTheCursor()
        {
            // Zooming in by a click halves the view width and keeps the clicked map point at the
            // same pixel.
            double width = preview.CurrentShowBox.Width;
            Point p = Screen(30.0045, 117.002);
            double[] under = Map(p.X, p.Y);
            Menu("M_Operation_ZoomIn");
            Click(p);
            Assert.Equal(width / 2, preview.CurrentShowBox.Width, 9);
            // Map rounds to five decimals, so equal arrays mean the point under the cursor moved
            // by less than that.
            Assert.Equal(under, Map(p.X, p.Y));

            // 拉框：框成为视图（按画布比例补齐）
            Point a = Screen(30.005, 117.001), b = Screen(30.004, 117.003);
            // The expected east–west edges are taken from the view before the drag, when a and b
            // were computed.
            double ya = VectorLayer.ScreenToClient(preview.CurrentCParams, a.X, a.Y).Y, yb = VectorLayer.ScreenToClient(preview.CurrentCParams, b.X, b.Y).Y;
            Drag(a, b);
            Assert.Equal(ya, preview.CurrentShowBox.Ymin, 12);
            Assert.Equal(yb, preview.CurrentShowBox.Ymax, 12);

            Menu("M_Operation_ZoomOut");
            width = preview.CurrentShowBox.Width;
            // A fixed pixel; pressing and releasing without a move zooms out and doubles the
            // width.
            p = new Point(100, 80);
            under = Map(p.X, p.Y);
            Mouse("pn_Canvas_MouseDown", p.X, p.Y);
            Mouse("pn_Canvas_MouseUp", p.X, p.Y);
            Assert.Equal(width * 2, preview.CurrentShowBox.Width, 9);
            Assert.Equal(under, Map(p.X, p.Y));

            // 滚轮：两格放大 4 倍，停下后重画
            Mouse("pn_Canvas_MouseMove", p.X, p.Y);
            // Each call is one 120 notch; the move before them gives the handler the cursor
            // position.
            Call(preview, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 120));
            Call(preview, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 120));
            // The wheel timer's tick handler is called directly instead of waiting for the timer.
            Call(preview, "timer_mouseWheel_Tick", null, EventArgs.Empty);
            // width was read before the click zoom-out: that doubled it to 2×width, and two
            // notches divide by 4, giving width/2.
            Assert.Equal(width / 2, preview.CurrentShowBox.Width, 9);
            Assert.Equal(under, Map(p.X, p.Y));
        }

        [Fact]
        public void PanShowsTheShiftedMapWhileDraggingAndMovesTheViewOnRelease()
        {
            Menu("M_Operation_ZoomIn");
            Click(Screen(30.003, 117.004));
            Menu("M_Operation_Pan");
            // b is 40 px left of a and 30 px above it.
            Point a = Screen(30.003, 117.004), b = new Point(a.X - 40, a.Y - 30);
            double[] start = Map(a.X, a.Y);
            Mouse("pn_Canvas_MouseDown", a.X, a.Y);
            Mouse("pn_Canvas_MouseMove", b.X, b.Y);
            // 拖动中：地图左移上移，右下露出白边
            int w = preview.pn_Canvas.Width, h = preview.pn_Canvas.Height;
            AssertColor(White, OnScreen(w - 5, h / 2));
            AssertColor(White, OnScreen(w / 2, h - 5));
            // Just south-east of a the image was yellow; after the drag, that colour is found just
            // south-east of b on screen.
            AssertColor(Color.Yellow, OnScreen(b.X + 5, b.Y + 5));
            Mouse("pn_Canvas_MouseUp", b.X, b.Y);
            // On release, the map point that was under a ends up under b.
            Assert.Equal(start, Map(b.X, b.Y));

            // 中键拖动：临时平移，松开后回到原来的工具
            Menu("M_Operation_ZoomIn");
            start = Map(b.X, b.Y);
            // A middle-button drag while the ZoomIn tool is active.
            Mouse("pn_Canvas_MouseDown", b.X, b.Y, MouseButtons.Middle);
            Mouse("pn_Canvas_MouseMove", b.X + 20, b.Y, MouseButtons.Middle);
            Mouse("pn_Canvas_MouseUp", b.X + 20, b.Y, MouseButtons.Middle);
            Assert.Equal(start, Map(b.X + 20, b.Y));
            // currentTool is read by reflection and must still be ZoomIn after the middle-button
            // pan.
            Assert.Equal(MyToolType.ZoomIn, Get<MyToolType>(preview, "currentTool"));
        }

        [Fact]
        public void FullExtentZoomToLayerAndPreviousAndNextView()
        {
            EdgeBox full = preview.CurrentShowBox;
            Menu("M_Operation_ZoomIn");
            Click(Screen(30.003, 117.004));
            EdgeBox zoomed = preview.CurrentShowBox;
            Menu("M_Operation_Pan");
            Drag(new Point(100, 100), new Point(150, 120));
            EdgeBox panned = preview.CurrentShowBox;

            // Previous view steps back from panned to zoomed to full, and next view walks forward
            // again; Ymin alone tells the views apart.
            Menu("M_Operation_PreviouseView");
            Assert.Equal(zoomed.Ymin, preview.CurrentShowBox.Ymin, 12);
            Menu("M_Operation_PreviouseView");
            Assert.Equal(full.Ymin, preview.CurrentShowBox.Ymin, 12);
            Menu("M_Operation_NextView");
            Assert.Equal(zoomed.Ymin, preview.CurrentShowBox.Ymin, 12);
            Menu("M_Operation_NextView");
            Assert.Equal(panned.Ymin, preview.CurrentShowBox.Ymin, 12);

            Menu("M_Operation_FullCanvas");
            // Full extent restores the width of the starting view.
            Assert.Equal(full.Width, preview.CurrentShowBox.Width, 12);
            // 右键菜单 全图 › 图层名：缩放到该图层
            Click(Screen(30.003, 117.004));
            ToolStripMenuItem layers = Get<ToolStripMenuItem>(preview, "CM_FullCanvas");
            ToolStripItem map = layers.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "map");
            // The drop-down click handler is called directly with the item for the image layer
            // map. Since it is the project's only layer, zooming to it gives the full-extent
            // width.
            Call(preview, "CM_FullCanvas_DropDownItemClicked", layers, new ToolStripItemClickedEventArgs(map));
            Assert.Equal(full.Width, preview.CurrentShowBox.Width, 12);
        }

        [Fact]
        public void DraggingTheBirdsEyeFrameMovesTheMapTheSameWayLiveAndOnRelease()
        {
            Menu("M_Operation_ZoomIn");
            Click(Screen(30.003, 117.004));
            EdgeBox before = preview.CurrentShowBox;
            BirdEyeForm birdEye = Get<BirdEyeForm>(main, "frmBirdEye");
            // GetSeeRect gives the current view frame in thumbnail pixels, and the drag starts at
            // its centre.
            Rectangle frame = (Rectangle)Call(birdEye, "GetSeeRect");
            Point c = new Point(frame.X + frame.Width / 2, frame.Y + frame.Height / 2);
            // 视图框往东南拖：地图往西北移，东、南边露白
            Call(birdEye, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, c.X, c.Y, 0));
            Call(birdEye, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, c.X + 10, c.Y + 8, 0));
            int w = preview.pn_Canvas.Width, h = preview.pn_Canvas.Height;
            AssertColor(White, OnScreen(w - 3, h / 2));
            AssertColor(White, OnScreen(w / 2, h - 3));
            Assert.NotEqual(White.ToArgb(), OnScreen(3, h / 2).ToArgb());
            Call(birdEye, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, c.X + 10, c.Y + 8, 0));
            EdgeBox after = preview.CurrentShowBox;
            // Y runs east and X north, so a larger Ymin and a smaller Xmin mean the view moved
            // east and south; the width is unchanged.
            Assert.True(after.Ymin > before.Ymin && after.Xmin < before.Xmin);
            Assert.Equal(before.Width, after.Width, 12);
        }

        [Fact]
        public void SelectByPointAndByRectangleListTheEntitiesInTheResultForm()
        {
            // The hand-built point layer gives the selection tools entities to find.
            HandPoints();
            Point a = Screen(30.0045, 117.002), b = Screen(30.0015, 117.006);
            Menu("M_Operation_PointSel");
            Click(a);
            Assert.Equal(new[] { "pts|0" }, Results());
            Assert.True(Get<SelectResultForm>(main, "frmSelResult").Visible);
            // Cyan 5 px east of a is the selection highlight drawn over the grey image.
            AssertColor(Color.Cyan, Canvas(new Point(a.X + 5, a.Y)));
            // 空白处：选择清空
            Click(new Point(a.X + 30, a.Y));
            Assert.Empty(Results());

            // The rectangle tool comes from the floating toolbar, and the box reaches 10 px beyond
            // both points.
            Tool("框选");
            Drag(new Point(a.X - 10, a.Y - 10), new Point(b.X + 10, b.Y + 10));
            Assert.Equal(new[] { "pts|0", "pts|1" }, Results());
            AssertColor(Color.Cyan, Canvas(new Point(b.X + 5, b.Y)));
            // 显示折点：选中实体的顶点加蓝框
            Menu("M_Operation_RectSel");
            AssertColor(Color.Blue, Canvas(new Point(b.X - 3, b.Y)));
            // The context-menu handler that cancels the selection is called directly and empties
            // the result list.
            Call(preview, "CM_CancelSelectedNone_Click", null, EventArgs.Empty);
            Assert.Empty(Results());
        }

        [Fact]
        public void HoverShowsTheCursorPositionAndOptionsChangeItsStyleUnitsScaleBarAndArrow()
        {
            Point p = Screen(30.0045, 117.002);
            // With the default degree-minute-second display, 0.002° is 7.2″ and 0.0045° is 16.2″,
            // which the pattern below allows for.
            Mouse("pn_Canvas_MouseMove", p.X, p.Y);
            ToolStripStatusLabel status = Get<ToolStripStatusLabel>(preview, "lb_CurrentCoord");
            Assert.Matches("117°00′07\\.\\d\\d″E.+30°00′16\\.\\d\\d″N", status.Text);

            // The OptionForm is answered with decimal degrees, distance unit index 0, area unit
            // index 2, and the scale bar and arrow off. OK is pressed through BeginInvoke so the
            // dialog closes from its own loop.
            Run(f =>
            {
                if (!(f is OptionForm)) return false;
                Find<RadioButton>(f, "rbtn_degree").Checked = true;
                Find<ComboBox>(f, "cmbox_disUnit").SelectedIndex = 0;
                Find<ComboBox>(f, "cmbox_areaUnit").SelectedIndex = 2;
                Find<CheckBox>(f, "chBox_Scale").Checked = false;
                Find<CheckBox>(f, "chBox_Arrow").Checked = false;
                f.BeginInvoke(new Action(Find<Button>(f, "btn_OK").PerformClick));
                return true;
            }, () => Menu("M_Data_Option"));
            Mouse("pn_Canvas_MouseMove", p.X, p.Y);
            // The same hover now reads in decimal degrees.
            Assert.Matches("117\\.0020\\d+E.+30\\.004\\d+N", status.Text);
            // The units are static on SelectResultForm, so they are read there and not from a form
            // instance.
            Assert.Equal("千米", SelectResultForm.LengthUnit);
            Assert.Equal("亩", SelectResultForm.AreaUnit);
            Assert.False(Get<MyScale>(preview, "myScale1").Visible);
            Assert.False(Get<Label>(preview, "myArrow").Visible);
        }

        [Fact]
        public void LayerControlReordersRestylesHidesAndMakesLayersUnselectable()
        {
            HandPoints();
            Point a = Screen(30.0045, 117.002);
            // 点图层在影像之下：看不见
            AssertColor(Gray, Canvas(a));
            Run(f =>
            {
                if (f is SymbolForm)
                {
                    // num_Index and num_Size set the point symbol; size 30 is checked later in
                    // Sign.SymbolSize.
                    Find<NumericUpDown>(f, "num_Index").Value = 0x25A0;
                    Find<NumericUpDown>(f, "num_Size").Value = 30;
                    f.BeginInvoke(new Action(((Button)f.AcceptButton).PerformClick));
                    return true;
                }
                if (!(f is LayerCtrlForm)) return false;
                DataGridView grid = Find<DataGridView>(f, "dgv_lyr");
                // Before reordering, pts is row 1, below the image in row 0.
                Assert.Equal("pts", grid.Rows[1].Cells[1].Value);
                grid.Rows[1].Selected = true;
                // btn_top moves the selected row to the top, so pts becomes row 0 and the image
                // row 1.
                Find<Button>(f, "btn_top").PerformClick();
                // 影像（现为第 2 行）不可见，点图层不可选；点符号预览改符号
                Call(f, "dgv_lyr_CellContentClick", grid, new DataGridViewCellEventArgs(2, 1));
                Call(f, "dgv_lyr_CellContentClick", grid, new DataGridViewCellEventArgs(4, 0));
                grid.Rows[0].Selected = true;
                // Queued so that this answer returns first. The SymbolForm brought up by the
                // preview click is answered by the branch above, and btn_ok is pressed after it.
                f.BeginInvoke(new Action(() =>
                {
                    Call(f, "pbox_preview_Click", null, EventArgs.Empty);
                    Find<Button>(f, "btn_ok").PerformClick();
                }));
                return true;
            }, () => Menu("M_Operation_LyrCtrl"));

            List<ShowStyle> styles = Get<List<ShowStyle>>(preview, "liShowStyles");
            // The style list now follows the grid order, with pts before map.
            Assert.Equal(new[] { "pts", "map" }, styles.Select(s => s.LayerName));
            Assert.Equal(30, styles[0].Sign.SymbolSize);
            Assert.False(styles[1].Visiable);
            // 30 像素的红方块画在点上，影像不再画
            AssertColor(Color.Red, Canvas(new Point(a.X + 8, a.Y + 8)));
            AssertColor(White, Canvas(new Point(a.X + 30, a.Y)));
            Menu("M_Operation_PointSel");
            Click(a);
            // A click right on a selects nothing, because pts was made unselectable.
            Assert.Empty(Results());
        }

        [Fact]
        public void LayerControlAddsARemovedLayerBackOnTopOfTheOthers()
        {
            HandPoints();
            // 文件对话框只选得到盘上有的文件
            string file = Path.Combine(Path.GetDirectoryName(prjFile), "pts.shp");
            File.WriteAllText(file, "");
            Run(f =>
            {
                if (f is LayerCtrlForm)
                {
                    DataGridView grid = Find<DataGridView>(f, "dgv_lyr");
                    // Row 1 holds pts, as in the reorder test.
                    grid.Rows[1].Selected = true;
                    Find<Button>(f, "btn_remove").PerformClick();
                    f.BeginInvoke(new Action(() =>
                    {
                        // The add handler opens the file dialog, so it is queued and the dialog is
                        // answered on a later tick.
                        Call(f, "btn_Add_Click", null, EventArgs.Empty);
                        Find<Button>(f, "btn_ok").PerformClick();
                    }));
                    return true;
                }
                // 文件对话框：选回 pts.shp
                ComboBox name = TelteDexTests.All(f).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                if (f.AcceptButton == null || name == null) return false;
                name.Text = file;
                f.BeginInvoke(new Action(((Button)f.AcceptButton).PerformClick));
                return true;
            }, () => Menu("M_Operation_LyrCtrl"));

            // The re-added pts is listed above map.
            Assert.Equal(new[] { "pts", "map" }, Get<List<ShowStyle>>(preview, "liShowStyles").Select(s => s.LayerName));
        }

        /// removeAgain：新建后在同一对话框里又删去，确定后不打开它
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void LayerControlNewLayerCreatesTheLayerInTheProjectFolderAndListsIt(bool removeAgain)
        {
            string dir = Path.GetDirectoryName(prjFile);
            Run(f =>
            {
                if (f is QUADATIA.ComponentsForm.Dictionary.DictionaryForm)
                {
                    // Only the name is filled; the new layer is expected to be a point layer.
                    Get<TextBox>(f, "tbox_Name").Text = "well";
                    f.BeginInvoke(new Action(((QUADATIA.ComponentsForm.Dictionary.DictionaryForm)f).M_File_Exit.PerformClick));
                    return true;
                }
                if (f is LayerCtrlForm)
                {
                    f.BeginInvoke(new Action(() =>
                    {
                        // btn_new leads to the DictionaryForm and folder dialogs, which the other
                        // branches answer; the new layer then appears in row 0.
                        Find<Button>(f, "btn_new").PerformClick();
                        Assert.Equal("well", Find<DataGridView>(f, "dgv_lyr").Rows[0].Cells[1].Value);
                        if (removeAgain)
                        {
                            // 移到最下再删（Mono 的表格删去其他行时先把选择移到下一行）
                            Find<DataGridView>(f, "dgv_lyr").Rows[0].Selected = true;
                            Find<Button>(f, "btn_bottom").PerformClick();
                            Find<Button>(f, "btn_remove").PerformClick();
                        }
                        Find<Button>(f, "btn_ok").PerformClick();
                    }));
                    return true;
                }
                // 选文件夹：工程文件夹已选好
                if (f.AcceptButton == null || f.Owner is MainForm) return false;
                f.BeginInvoke(new Action(((Button)f.AcceptButton).PerformClick));
                return true;
            }, () => Menu("M_Operation_LyrCtrl"));

            // well.sfp exists even when the layer is removed again before OK.
            Assert.True(File.Exists(Path.Combine(dir, "well.sfp")));
            if (removeAgain)
            {
                Assert.DoesNotContain(Get<List<ShowStyle>>(preview, "liShowStyles"), s => s.LayerName == "well");
                return;
            }
            // The new layer is first in the style list, above the others.
            ShowStyle style = Get<List<ShowStyle>>(preview, "liShowStyles")[0];
            Assert.Equal("well", style.LayerName);
            Assert.Equal(ShapeType.Point, style.ShapeType);
            Assert.Contains(Get<List<VectorLayer>>(preview, "liVectorLayers"), l => l.LayerName == "well");
        }

        [Fact]
        public void ProjectionShowsTheProjectsCoordinateSystemReadOnly()
        {
            ProjectionForm shown = null;
            Run(f =>
            {
                if (!(f is ProjectionForm)) return false;
                shown = (ProjectionForm)f;
                // Cancel is pressed through BeginInvoke so the dialog closes from its own loop
                // after this answer returns.
                f.BeginInvoke(new Action(((Button)f.CancelButton).PerformClick));
                return true;
            }, () => Menu("M_Operation_Projection"));
            Assert.Equal("117", shown.DatumPar.PPs.szLo);
            // 只读：参数框不可改
            Control c = Get<CoordSetCE.CoordSetCE>(shown, "coordSet");
            while (!(c is TextBox)) c = c.Controls.Cast<Control>().First(x => x is TextBox || x.Controls.Count > 0);
            Assert.False(c.Enabled);
        }

        [Fact]
        public void PrintShowsAPreviewOfThePageWithTheMap()
        {
            Bitmap page = null;
            // Margins start 100 px from the left and top edges and measure 650×900 on an 850×1100
            // page.
            Rectangle margins = new Rectangle(100, 100, 650, 900);
            Run(f =>
            {
                if (!(f is PrintPreviewDialog)) return false;
                // 预览页：用文档自己的打印页处理画。没有打印机时预览窗口先报错，关闭要等报错框关掉，所以每次都再关一次
                if (page == null)
                {
                    // The page is drawn once, by calling the document's protected OnPrintPage with
                    // graphics on this bitmap.
                    page = new Bitmap(850, 1100);
                    using (Graphics g = Graphics.FromImage(page))
                        Call(((PrintPreviewDialog)f).Document, "OnPrintPage", new PrintPageEventArgs(g, margins, new Rectangle(0, 0, 850, 1100), new PageSettings()));
                }
                f.BeginInvoke(new Action(f.Close));
                return false;
            }, () => Menu("M_File_Print"));
            // The canvas is expected to be scaled to the 650 px margin width, so a canvas pixel p
            // lands at 100 + p×scale on the page; a 650 px canvas would give scale 1.
            float scale = 650f / preview.pn_Canvas.Width;
            Point p = Screen(30.0015, 117.006);
            AssertColor(Color.Yellow, page.GetPixel(100 + (int)(p.X * scale), 100 + (int)(p.Y * scale)));
            // Outside the margins nothing is drawn, so the new bitmap's zero alpha remains there.
            Assert.Equal(0, page.GetPixel(50, 50).A);
        }
    }
}
