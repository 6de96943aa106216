/*
 * Drives the image-correction window ImageFixForm through xUnit tests that call its private
 * handlers and fields by reflection instead of real clicks. Each test draws a 400×300 four-colour
 * picture in its own temporary folder and converts it to a .zmp file with Zmp or Convert. It then
 * reopens the file with Open, adds control points, invokes handlers, and checks fields, controls
 * or raw file bytes. A modal dialog blocks the thread that shows it, so Answer must be queued
 * before the handler that opens one; a timer then answers each new modal form in order. Forms and
 * timers collect in owned and are disposed, along with the folder, in Dispose.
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
using QUADATIA.CoordLib;
using QUADATIA.ComponentsForm;
using QUADATIA.ImageProcess;
using RalvaTra;
using Xunit;
using ZenroLor;

namespace Tests
{
    /// 007 RalvaTra：影像校正窗口 ImageFixForm 的各项工作，经它自己的处理函数；模态框由计时器依次作答
    public class RalvaTraTests : IDisposable
    {
        /// <summary>
        /// Instance members of any visibility, so the helpers below can reach the form's private
        /// fields and handlers.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        /// <summary>
        /// Per-instance working folder; xUnit creates a new instance for each test, so each test
        /// writes its pictures and .zmp files into a fresh folder that Dispose deletes.
        /// </summary>
        readonly string root = CoordLibTests.TempDir();
        /// <summary>
        /// Timers from Answer and forms from Open, disposed together at the end of the test so that
        /// no window or timer outlives it.
        /// </summary>
        readonly List<IDisposable> owned = new List<IDisposable>();

        public RalvaTraTests()
        {
            // 测试宿主的启动目录不是 bin：程序随带的光标和椭球表也放到那里
            string start = Application.StartupPath;
            Directory.CreateDirectory(Path.Combine(start, "Icon"));
            // Overwrite is true, so repeated runs replace files that an earlier test already
            // copied there.
            foreach (string cur in Directory.GetFiles(Path.Combine(CoordLibTests.Dir, "Icon")))
                File.Copy(cur, Path.Combine(start, "Icon", Path.GetFileName(cur)), true);
            File.Copy(Path.Combine(CoordLibTests.Dir, "Ellipse.csv"), Path.Combine(start, "Ellipse.csv"), true);
        }

        public void Dispose()
        {
            // Forms and timers are disposed before root and everything in it is removed
            // recursively.
            foreach (IDisposable d in owned) d.Dispose();
            Directory.Delete(root, true);
        }

        /// <summary>
        /// GetField returns null for an unknown name, so a wrong field name fails here with a
        /// NullReferenceException rather than at an assertion.
        /// </summary>
        static object Get(object o, string name) { return o.GetType().GetField(name, Any).GetValue(o); }
        static void Set(object o, string name, object v) { o.GetType().GetField(name, Any).SetValue(o, v); }
        /// <summary>
        /// GetMethod by name alone throws AmbiguousMatchException when the type has overloads with
        /// that name, so only uniquely named methods can be called this way.
        /// </summary>
        static object Call(object o, string name, params object[] args) { return o.GetType().GetMethod(name, Any).Invoke(o, args); }
        /// <summary>
        /// Invokes an event handler the way the designer wires it, with the form itself as sender
        /// and empty event args.
        /// </summary>
        static void Click(object form, string handler) { Call(form, handler, form, EventArgs.Empty); }
        static T Ctl<T>(object form, string name) { return (T)Get(form, name); }
        /// <summary>
        /// Sends a left-button event with one click at screen point (x, y), and a null sender, to a
        /// PBox_ImageCorrect mouse handler.
        /// </summary>
        static void Mouse(object form, string handler, int x, int y) { Call(form, "PBox_ImageCorrect_" + handler, null, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }

        static string Str(string name)
        {
            // The generated resource properties are internal static, hence NonPublic. Reading the
            // same strings the form uses keeps the title and status-bar checks independent of the
            // UI language.
            return (string)typeof(ImageFixForm).Assembly.GetType("RalvaTra.Properties.Resources").GetProperty(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null, null);
        }

        /// 之后出现的模态框依次交给 answers 作答
        void Answer(params Action<Form>[] answers)
        {
            // Answers are consumed front to back, one for each new modal form.
            var queue = new Queue<Action<Form>>(answers);
            // A form is answered only the first time it is seen, so a dialog that is still closing
            // on the next tick does not take the following answer.
            var seen = new HashSet<Form>();
            // A WinForms timer ticks on the UI thread and only while a message loop runs, as it
            // does inside ShowDialog and inside DoEvents. That is why Answer has to come before
            // the call that opens the dialog.
            var timer = new Timer { Interval = 30 };
            timer.Tick += (s, e) =>
            {
                // ToList takes a snapshot because answering closes forms and changes OpenForms.
                // Non-modal windows, such as the ImageFixForm shown by Open, are skipped.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (f.Modal && queue.Count > 0 && seen.Add(f)) queue.Dequeue()(f);
            };
            // The timer keeps running until Dispose, so answers still in the queue wait for later
            // dialogs in the same test.
            owned.Add(timer);
            timer.Start();
        }

        /// <summary>
        /// Setting DialogResult on a modal form closes it and makes its ShowDialog return r.
        /// </summary>
        static Action<Form> Reply(DialogResult r) { return f => f.DialogResult = r; }

        static Action<Form> Ok<T>(Action<T> fill) where T : Form
        {
            // Fills the dialog, then clicks its AcceptButton so the dialog's own OK handler
            // validates and closes it. The cast fails if the next modal form is not a T.
            return f => { fill((T)f); ((Button)f.AcceptButton).PerformClick(); };
        }

        ImageFixForm Open(string zmp)
        {
            // Show instead of ShowDialog keeps the test thread free and gives the controls real
            // sizes, which the scale checks read from PBox_ImageCorrect.
            var form = new ImageFixForm(zmp);
            owned.Add(form);
            form.Show();
            return form;
        }

        /// 400×300 的图片：左上红、右上绿、左下蓝、右下黄
        string Picture(string name, ImageFormat format)
        {
            string path = Path.Combine(root, name);
            using (var bmp = new Bitmap(400, 300))
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    // Each quadrant is 200×150, so every pixel with x ≥ 200 and y ≥ 150, such as
                    // (350, 250), is yellow.
                    g.FillRectangle(Brushes.Red, 0, 0, 200, 150);
                    g.FillRectangle(Brushes.Lime, 200, 0, 200, 150);
                    g.FillRectangle(Brushes.Blue, 0, 150, 200, 150);
                    g.FillRectangle(Brushes.Yellow, 200, 150, 200, 150);
                }
                bmp.Save(path, format);
            }
            return path;
        }

        /// File › New 在选定图片、坐标格式（CoordStyleForm）和坐标系（ProjectionForm）之后的工作：
        /// 写 temp.dam，BeginConvert 转换并追加坐标系段，ShowZMP 显示并报告用时
        void Convert(ImageFixForm form, string picture, string zmp, SourceFormat style)
        {
            ((OpenFileDialog)Get(form, "openFileDialog1")).FileName = picture;
            // Sets directly what the New command's dialogs would have chosen: the output path, the
            // coordinate format, and degrees as the unit.
            Set(form, "imgPath", zmp);
            Set(form, "ctrlPtsCoordFormat", style);
            Set(form, "ctrlPtsCoordDU", DegreeUnit.Degree);
            // Only szLo and EF are changed, on the form's own datum object, before WriteTempDam
            // reads it.
            var datum = (QUADATIADatumPar)Get(form, "datumPar");
            datum.PPs.szLo = "120";
            datum.PPs.EF = 500000;
            Call(form, "WriteTempDam");
            // One OK is queued for the message that reports the elapsed time.
            Answer(Reply(DialogResult.OK));
            // BeginConvert returns before the conversion is done. The loop pumps messages so the
            // answering timer can tick and queued UI work can run, for up to 30 seconds.
            Call(form, "BeginConvert");
            DateTime until = DateTime.Now.AddSeconds(30);
            while (Get(form, "zmpRead") == null && DateTime.Now < until) Application.DoEvents();
            // A non-null zmpRead is the signal the loop waits for; still null here means the wait
            // ran out.
            Assert.NotNull(Get(form, "zmpRead"));
        }

        string Zmp(SourceFormat style)
        {
            // Each test uses the same name a.zmp inside its own root.
            string zmp = Path.Combine(root, "a.zmp");
            var form = Open("");
            Convert(form, Picture("a.bmp", ImageFormat.Bmp), zmp, style);
            // The converting form is closed, and the tests reopen the file in a fresh form with
            // Open.
            Click(form, "M_File_Close_Click");
            return zmp;
        }

        /// 直接放进点列（名称、地图 X 北 / Y 东、影像像素）
        static void AddPoint(object form, string name, double mapX, double mapY, double imgX, double imgY)
        {
            var list = (IList)Get(form, "liCorrectedPoint");
            // The point type comes from the list's generic argument and is built with its
            // parameterless constructor, so the test needs no compile-time reference to it.
            object pt = Activator.CreateInstance(list.GetType().GetGenericArguments()[0]);
            Set(pt, "PointName", name);
            Set(pt, "MapCoord", new PointD(mapX, mapY));
            Set(pt, "ImageCoord", new PointD(imgX, imgY));
            list.Add(pt);
        }

        static object Pt(object form, int i) { return ((IList)Get(form, "liCorrectedPoint"))[i]; }
        static PointD Map(object form, int i) { return (PointD)Get(Pt(form, i), "MapCoord"); }
        /// <summary>
        /// As the zoom and pick tests check, Scale is image pixels per screen pixel and DeltaX is
        /// the image x at the view's left edge. Screen x s maps to image DeltaX + s × Scale.
        /// </summary>
        static double Scale(object form) { return (double)Get(Get(form, "currentCParams"), "Scale"); }
        static double DeltaX(object form) { return (double)Get(Get(form, "currentCParams"), "DeltaX"); }

        static double[] Extent(string zmp)
        {
            using (var read = new ZMPRead(zmp, 1))
            {
                double ymax = 0, xmax = 0, ymin = 0, xmin = 0;
                read.GetImageXYSize(ref ymax, ref xmax, ref ymin, ref xmin);
                // Reorders the ref order ymax, xmax, ymin, xmin into left, top, right, bottom, the
                // order the tests compare against. That is {0, 0, 400, 300} for a pixel extent, or
                // longitudes and latitudes in radians after a fit.
                return new[] { ymin, xmax, ymax, xmin };
            }
        }

        /// <summary>
        /// Degrees to radians: Rad(180) = π and Rad(120) ≈ 2.0944.
        /// </summary>
        static double Rad(double deg) { return deg / 180 * Math.PI; }

        [Fact]
        public void NewConvertsAPngToAnUnfixedZmpAndAppendsTheDatumSegment()
        {
            var form = Open("");
            string zmp = Path.Combine(root, "b.zmp");
            // BLH is stored in the datum segment as format byte 1.
            Convert(form, Picture("b.png", ImageFormat.Png), zmp, SourceFormat.BLH);

            using (var read = new ZMPRead(zmp, 0))
            {
                // No mark yet, because a freshly converted file holds no correction.
                Assert.False(read.GetMark());
                Assert.Equal(new Size(400, 300), read.GetImagePixSize());
                // Pixel (1, 1) of the returned view must come from the yellow lower-right
                // quadrant.
                using (var view = (Bitmap)read.GetImage(4, 4, 300f, 200f, 1f))
                    Assert.Equal(Color.Yellow.ToArgb(), view.GetPixel(1, 1).ToArgb());
            }
            // 坐标系段在像素之后：[格式 1 BLH][单位 1 度][temp.dam]，86 处存位置和长度
            byte[] file = File.ReadAllBytes(zmp);
            byte[] dam = File.ReadAllBytes((string)Get(form, "imgdamPath"));
            long pos = BitConverter.ToInt64(file, 86);
            // 128 header bytes plus 4 bytes for each of the 400 × 300 pixels gives 128 + 480000 =
            // 480128.
            Assert.Equal(128 + 400 * 300 * 4, pos);
            // The stored length also counts the format and unit bytes in front of the temp.dam
            // text.
            Assert.Equal((uint)dam.Length + 2, BitConverter.ToUInt32(file, 94));
            Assert.Equal(new byte[] { 1, 1 }.Concat(dam).ToArray(), file.Skip((int)pos).ToArray());
            Assert.Empty(Directory.GetFiles(Path.Combine(Application.StartupPath, "ImgDam"), "*_test.bmp"));
            // The title carries the Str_NoFix suffix because no correction is stored yet.
            Assert.Equal(Str("Str_ImageFix") + " - b" + Str("Str_NoFix"), form.Text);
            Assert.True(Ctl<ToolStripMenuItem>(form, "M_Operation").Enabled);

            // 图片坏了（BMP 或其他格式）：报错后窗口还能用，没有打开的影像
            foreach (string bad in new[] { "bad.bmp", "bad.png" })
            {
                File.WriteAllText(Path.Combine(root, bad), "not an image");
                ((OpenFileDialog)Get(form, "openFileDialog1")).FileName = Path.Combine(root, bad);
                Set(form, "imgPath", Path.Combine(root, "bad.zmp"));
                // Disabling the menu and showing the progress bar puts the form into the state of
                // a running conversion, so the loop can wait for the error path to restore both.
                Ctl<MenuStrip>(form, "menuStrip1").Enabled = false;
                Ctl<ToolStripProgressBar>(form, "pbar").Visible = true;
                // The OK answers the error message.
                Answer(Reply(DialogResult.OK));
                Call(form, "BeginConvert");
                DateTime until = DateTime.Now.AddSeconds(30);
                while (!Ctl<MenuStrip>(form, "menuStrip1").Enabled && DateTime.Now < until) Application.DoEvents();
                Assert.True(Ctl<MenuStrip>(form, "menuStrip1").Enabled);
                Assert.False(Ctl<ToolStripProgressBar>(form, "pbar").Visible);
                // M_Operation ends up disabled even though b.zmp was open before the failed
                // conversion.
                Assert.False(Ctl<ToolStripMenuItem>(form, "M_Operation").Enabled);
            }
        }

        [Fact]
        public void OpenShowsTheWholeImageAndTheStoredDatum()
        {
            // The xyh format is saved with the file and read back on open.
            string zmp = Zmp(SourceFormat.xyh);
            var form = Open(zmp);
            Assert.Equal(Str("Str_ImageFix") + " - a" + Str("Str_NoFix"), form.Text);
            Assert.True(Ctl<ToolStripMenuItem>(form, "M_Set").Enabled);
            Assert.Equal(SourceFormat.xyh, Get(form, "ctrlPtsCoordFormat"));
            Assert.Equal("120", ((QUADATIADatumPar)Get(form, "datumPar")).PPs.szLo);
            // 全图：图像按框等比缩放，右下角的黄色在框里
            var box = Ctl<PictureBox>(form, "PBox_ImageCorrect");
            // The larger ratio fits the whole image. With a 500×300 box, 400/500 = 0.8 and 300/300
            // = 1, so Scale would be 1.
            double scale = Math.Max(400.0 / box.Width, 300.0 / box.Height);
            Assert.Equal(scale, Scale(form), 9);
            var shown = (Bitmap)box.BackgroundImage;
            // Image pixel (350, 250) lies in the yellow quadrant and appears at screen (350/scale,
            // 250/scale) in the background image.
            Assert.Equal(Color.Yellow.ToArgb(), shown.GetPixel((int)(350 / scale), (int)(250 / scale)).ToArgb());
        }

        [Fact]
        public void ZoomPanBackViewAndFullCanvasMoveTheView()
        {
            var form = Open(Zmp(SourceFormat.xyh));
            double full = Scale(form);
            Click(form, "M_Operation_ZoomIn_Click");
            // The zoom box runs from (100, 100) to (300, 250), 200×150 screen pixels.
            Mouse(form, "MouseDown", 100, 100);
            Mouse(form, "MouseUp", 300, 250);
            double zoomed = Scale(form);
            Assert.True(zoomed < full / 2);
            // The box's left edge at screen x 100 becomes the new left of the view, 100 × full
            // image pixels.
            Assert.Equal(100 * full, DeltaX(form), 9);
            // 拖动不到 4 像素不算；放大超过每图像像素 16 屏幕像素时退回
            Mouse(form, "MouseDown", 100, 100);
            // This drag is only 2 screen pixels wide.
            Mouse(form, "MouseUp", 102, 150);
            Mouse(form, "MouseDown", 100, 100);
            // This 10×10 box is drawn at a scale already below full/2; after both drags the scale
            // must still be zoomed.
            Mouse(form, "MouseUp", 110, 110);
            Assert.Equal(zoomed, Scale(form));

            Click(form, "M_Operation_Pan_Click");
            double dx = DeltaX(form);
            Mouse(form, "MouseDown", 200, 200);
            // Dragging 30 pixels to the right moves the image with the mouse, so the left edge
            // moves back by 30 screen pixels, 30 × zoomed image pixels.
            Mouse(form, "MouseUp", 230, 190);
            Assert.Equal(dx - 30 * zoomed, DeltaX(form), 9);

            // BackView returns to the whole-image view shown before the zoom, with DeltaX 0.
            Click(form, "M_Operation_BackView_Click");
            Assert.Equal(full, Scale(form));
            Assert.Equal(0, DeltaX(form));
            // This drag changes the view again before FullCanvas brings back the whole-image
            // scale.
            Mouse(form, "MouseDown", 0, 0);
            Mouse(form, "MouseUp", 50, 50);
            Click(form, "M_Operation_FullCanvas_Click");
            Assert.Equal(full, Scale(form), 9);
            // 缩小：拖出的框装下原来的视野
            double left = DeltaX(form);
            Click(form, "M_Operation_ZoomOut_Click");
            Mouse(form, "MouseDown", 100, 100);
            Mouse(form, "MouseUp", 300, 150);
            // The 200-pixel-wide box must hold the old view's width of full × Width image pixels,
            // so the new scale is about full × Width / 200, within 1%.
            Assert.InRange(Scale(form) / (full * ((Control)Get(form, "PBox_ImageCorrect")).Width / 200), 0.99, 1.01);
            // The old left edge, left, is placed at the box's left side at screen x 100.
            Assert.Equal(left - 100 * Scale(form), DeltaX(form), 3);
        }

        [Fact]
        public void GetCoordPicksAPointAtTheClickThroughCoordInputForm()
        {
            var form = Open(Zmp(SourceFormat.BLH));
            double scale = Scale(form);
            // Switches to point picking, so the next left MouseDown opens CoordInputForm.
            Click(form, "M_Operation_GetCoord_Click");
            string offered = null;
            // The first click's dialog shows the default name and is filled and accepted. The
            // second click's dialog is cancelled and must add nothing.
            Answer(Ok<CoordInputForm>(c =>
            {
                offered = c.PointName;
                c.PointName = "P1";
                c.MapCoord = new PointD(30.28, 120.02);
            }), Reply(DialogResult.Cancel));
            Mouse(form, "MouseDown", 100, 50);
            Mouse(form, "MouseDown", 200, 50);
            Assert.Equal(Str("Str_PointName") + "1", offered);
            var list = (IList)Get(form, "liCorrectedPoint");
            Assert.Equal(1, list.Count);
            Assert.Equal("P1", Get(list[0], "PointName"));
            Assert.Equal(new PointD(30.28, 120.02), Map(form, 0));
            // At the whole-image view DeltaX is 0, so screen (100, 50) is image (100 × scale, 50 ×
            // scale).
            Assert.Equal(new PointD(100 * scale, 50 * scale), Get(list[0], "ImageCoord"));
            Assert.Equal("P1", Ctl<ListView>(form, "lv_CtrlPoint").Items[0].Text);
        }

        [Fact]
        public void CornerFormGivesTheTwoCornerPointsAndEditsThemAgain()
        {
            var form = Open(Zmp(SourceFormat.xyh));
            // Xmax with Ymin becomes the upper-left point at image (0, 0), and Xmin with Ymax the
            // lower-right point at the image size (400, 300).
            Answer(Ok<CornerForm>(c => { c.Xmax = 3350000; c.Ymin = 500000; c.Xmin = 3349700; c.Ymax = 500400; }));
            Click(form, "M_Operation_Coner_Click");
            Assert.Equal(new PointD(3350000, 500000), Map(form, 0));
            Assert.Equal(new PointD(0, 0), Get(Pt(form, 0), "ImageCoord"));
            Assert.Equal(new PointD(3349700, 500400), Map(form, 1));
            Assert.Equal(new PointD(400, 300), Get(Pt(form, 1), "ImageCoord"));
            // Corner points replace hand picking, so GetCoord is switched off.
            Assert.False(Ctl<ToolStripMenuItem>(form, "M_Operation_GetCoord").Enabled);

            double shown = 0;
            // With points present the dialog opens showing the stored Xmax, and changing only Xmin
            // moves only the second point's X.
            Answer(Ok<CornerForm>(c => { shown = c.Xmax; c.Xmin = 3349600; }));
            Click(form, "M_Operation_Coner_Click");
            Assert.Equal(3350000, shown);
            Assert.Equal(new PointD(3349600, 500400), Map(form, 1));

            // 不是数字：提示 Str_InputNum，对话框不关
            using (var corner = new CornerForm())
            {
                Answer(Reply(DialogResult.OK));
                // A new CornerForm has empty boxes. Its OK handler shows a message, answered here,
                // and leaves DialogResult at None.
                Call(corner, "btn_OK_Click", null, EventArgs.Empty);
                Assert.Equal(DialogResult.None, corner.DialogResult);
            }
        }

        [Fact]
        public void GivingUpHandPointsMarksTheFileWithThePixelExtent()
        {
            string zmp = Zmp(SourceFormat.xyh);
            var form = Open(zmp);
            AddPoint(form, "A", 1, 2, 10, 10);
            AddPoint(form, "B", 3, 4, 20, 20);
            // The single Yes answers the question about the existing points; no CornerForm answer
            // is queued.
            Answer(Reply(DialogResult.Yes));
            Click(form, "M_Operation_Coner_Click");
            Assert.Empty((IList)Get(form, "liCorrectedPoint"));
            // Left 0, top 0, right 400, bottom 300: the image's pixel size.
            Assert.Equal(new double[] { 0, 0, 400, 300 }, Extent(zmp));
            byte[] file = File.ReadAllBytes(zmp);
            // Byte 106 is 1 in this case, while after a fit it is 0 (see the OK test).
            Assert.Equal(1, file[106]);
            // 再打开：放弃校正的文件没有点
            var again = Open(zmp);
            Assert.EndsWith(Str("Str_NoFix"), again.Text);
            Assert.Empty((IList)Get(again, "liCorrectedPoint"));
        }

        [Fact]
        public void PointListCheckEditRemoveSwapAndClear()
        {
            var form = Open(Zmp(SourceFormat.xyh));
            var lv = Ctl<ListView>(form, "lv_CtrlPoint");
            AddPoint(form, "A", 1000, 2000, 0, 0);
            AddPoint(form, "B", 1000, 2100, 100, 0);
            AddPoint(form, "C", 900, 2000, 0, 100);
            AddPoint(form, "D", 904, 2100, 100, 100);
            // Fit with all four points checked; D's residual is 2.
            Click(form, "btn_reCal_Click");
            Assert.Equal("2.000", lv.Items[3].SubItems[5].Text);

            // Unchecking D leaves it out of the fit and blanks its residual, and the three exact
            // points then fit with residual 0.
            lv.Items[3].Checked = false;
            Click(form, "btn_reCal_Click");
            Assert.Equal("", lv.Items[3].SubItems[5].Text);
            Assert.Equal("0.000", lv.Items[1].SubItems[5].Text);

            lv.Items[0].Selected = true;
            string offered = null;
            Answer(Ok<CoordInputForm>(c => { offered = c.PointName; c.PointName = "A2"; c.MapCoord = new PointD(1001, 2000); }));
            // The edit dialog starts with the selected point's name.
            Click(form, "btn_edit_Click");
            Assert.Equal("A", offered);
            Assert.Equal("A2", lv.Items[0].Text);
            Assert.Equal(new PointD(1001, 2000), Map(form, 0));

            // btn_change swaps the point's X and Y, so (1001, 2000) becomes (2000, 1001), and it
            // clears canBeClose.
            Click(form, "btn_change_Click");
            Assert.Equal(new PointD(2000, 1001), Map(form, 0));
            Assert.False((bool)Get(form, "canBeClose"));

            lv.SelectedItems.Clear();
            lv.Items[1].Selected = true;
            // Removing the selected B keeps the order of the remaining rows.
            Click(form, "btn_remove_Click");
            Assert.Equal(new[] { "A2", "C", "D" }, lv.Items.Cast<ListViewItem>().Select(i => i.Text));

            // Yes confirms clearing every point.
            Answer(Reply(DialogResult.Yes));
            Click(form, "btn_clear_Click");
            Assert.Empty((IList)Get(form, "liCorrectedPoint"));
            Assert.Equal(0, lv.Items.Count);
        }

        [Fact]
        public void ResidualsComeFromTheLeastSquaresFourParameterFit()
        {
            var form = Open(Zmp(SourceFormat.xyh));
            var lv = Ctl<ListView>(form, "lv_CtrlPoint");
            // 正方形四点，地图 X = 1000 − y、Y = 2000 + x（旋转 90°）；D 的 X 偏 4。
            // 手算最小二乘：a = 0.01、b = 0.99，残差 0、√2、√2、2
            AddPoint(form, "A", 1000, 2000, 0, 0);
            AddPoint(form, "B", 1000, 2100, 100, 0);
            AddPoint(form, "C", 900, 2000, 0, 100);
            AddPoint(form, "D", 904, 2100, 100, 100);
            Click(form, "btn_reCal_Click");
            Assert.Equal(new[] { "0.000", "1.414", "1.414", "2.000" }, lv.Items.Cast<ListViewItem>().Select(i => i.SubItems[5].Text));
            // K is compared with √(0.01² + 0.99²) = √0.9802 ≈ 0.990051.
            var par = (QUADATIAFourPar)Call(form, "CalculateFourParmas");
            Assert.Equal(Math.Sqrt(0.01 * 0.01 + 0.99 * 0.99), par.K, 12);

            // 可用点少于 2 个：无参数、无残差、不能确定
            lv.Items[1].Checked = lv.Items[2].Checked = lv.Items[3].Checked = false;
            // Only A stays checked, which leaves one point.
            Assert.Null(Call(form, "CalculateFourParmas"));
            Assert.False(Ctl<Button>(form, "btn_OK").Enabled);
        }

        [Fact]
        public void ImportTfwGivesCornerPointsAndRejectsABrokenFile()
        {
            var form = Open(Zmp(SourceFormat.xyh));
            string tfw = Path.Combine(root, "a.tfw");
            // World-file lines in order: pixel width 2, two zero terms, pixel height −2, then the
            // upper-left values 500000 and 3350000.
            File.WriteAllText(tfw, "2\r\n0\r\n0\r\n-2\r\n500000\r\n3350000\r\n");
            Call(form, "GetTFWInfo", tfw);
            // 左上 (F, C)，右下 (F + 高×E, C + 宽×A)；X 北、Y 东
            Assert.Equal(new PointD(3350000, 500000), Map(form, 0));
            // 3350000 + 300 × (−2) = 3349400 and 500000 + 400 × 2 = 500800.
            Assert.Equal(new PointD(3350000 - 600, 500000 + 800), Map(form, 1));
            Assert.Equal(new PointD(400, 300), Get(Pt(form, 1), "ImageCoord"));
            Assert.False(Ctl<ToolStripMenuItem>(form, "M_Operation_GetCoord").Enabled);

            // The third line is not a number; after the error is answered, the earlier points
            // remain as they were.
            File.WriteAllText(tfw, "2\r\n0\r\nx\r\n");
            Answer(Reply(DialogResult.OK));
            Call(form, "GetTFWInfo", tfw);
            Assert.Equal(new PointD(3349400, 500800), Map(form, 1));

            // 已有点时先问，否则不导入
            Answer(Reply(DialogResult.No));
            Click(form, "M_Set_ImportGeoFile_Click");
            Assert.Equal(2, ((IList)Get(form, "liCorrectedPoint")).Count);
        }

        [Fact]
        public void OkSavesTheCornersInRadiansAndThePointSegment()
        {
            string zmp = Zmp(SourceFormat.BLH);
            string plain = Path.Combine(root, "plain.zmp");
            // An unfixed copy made before any points are saved, opened later to show that points
            // do not carry over.
            File.Copy(zmp, plain);
            var form = Open(zmp);
            AddPoint(form, "North bridge abutment", 30.3, 120.0, 0, 0);
            AddPoint(form, "SE", 30.0, 120.4, 400, 300);
            Click(form, "btn_reCal_Click");
            // File length before OK; the point segment is expected to start at this offset.
            long end = new FileInfo(zmp).Length;
            Answer(Reply(DialogResult.OK));
            Click(form, "btn_OK_Click");

            // 左 L、上 B、右 L、下 B，度换成弧度
            double[] e = Extent(zmp), expected = { Rad(120.0), Rad(30.3), Rad(120.4), Rad(30.0) };
            for (int i = 0; i < 4; i++) Assert.Equal(expected[i], e[i], 12);
            using (var read = new ZMPRead(zmp, 1)) Assert.True(read.GetMark());
            byte[] file = File.ReadAllBytes(zmp);
            // Offset 98 holds the point segment's position.
            Assert.Equal(end, BitConverter.ToInt64(file, 98));
            // Once points are saved, byte 106 is back to 0 and byte 107 is 1.
            Assert.Equal(0, file[106]);
            Assert.Equal(1, file[107]);
            // The segment begins with the point count as an Int32.
            Assert.Equal(2, BitConverter.ToInt32(file, (int)end));
            // Each point takes 20 + 1 + 32 = 53 bytes, so two points add 4 + 106 = 110 bytes.
            Assert.Equal(end + 4 + 2 * (20 + 1 + 32), file.Length);

            var again = Open(zmp);
            // Once a fix is stored the title has no Str_NoFix suffix.
            Assert.Equal(Str("Str_ImageFix") + " - a", again.Text);
            // 点名只存 20 字节
            Assert.Equal("North bridge abutmen", Get(Pt(again, 0), "PointName"));
            Assert.Equal("SE", Get(Pt(again, 1), "PointName"));
            Assert.Equal(new PointD(30.0, 120.4), Map(again, 1));
            Assert.Equal(new PointD(400, 300), Get(Pt(again, 1), "ImageCoord"));

            // 接着打开没有点的文件：原来的点不留在列表里
            Call(again, "OpenZMP", plain);
            Assert.Empty((IList)Get(again, "liCorrectedPoint"));
            Assert.Equal(0, Ctl<ListView>(again, "lv_CtrlPoint").Items.Count);
        }

        [Fact]
        public void OkTurnsPlaneCornersIntoGeodeticRadiansWithTheFilesDatum()
        {
            string zmp = Zmp(SourceFormat.xyh);
            var form = Open(zmp);
            AddPoint(form, "NW", 3350000, 500000, 0, 0);
            AddPoint(form, "SE", 3349700, 500400, 400, 300);
            Answer(Reply(DialogResult.OK));
            Click(form, "btn_OK_Click");
            var datum = (QUADATIADatumPar)Get(form, "datumPar");
            var temp = (QUADATIATempPar)Get(form, "tempPar");
            double b1 = 0, l1 = 0, b2 = 0, l2 = 0, h = 0;
            // The expected corners come from the same conversion, using the form's own datum and
            // tempPar at height 0.
            Coord.xyhtoBLH(datum, temp, 3350000, 500000, 0, ref b1, ref l1, ref h);
            Coord.xyhtoBLH(datum, temp, 3349700, 500400, 0, ref b2, ref l2, ref h);
            double[] e = Extent(zmp), expected = { l1, b1, l2, b2 };
            // The NW point's Y, 500000, equals the EF value set in Convert alongside szLo 120, and
            // its longitude is expected at exactly 120° to 9 places.
            Assert.Equal(Rad(120), e[0], 9);
            for (int i = 0; i < 4; i++) Assert.Equal(expected[i], e[i], 9);
        }

        [Fact]
        public void ProjectionChangeRewritesTheDatumWithoutOverrunningThePoints()
        {
            string zmp = Zmp(SourceFormat.xyh);
            var form = Open(zmp);
            AddPoint(form, "NW", 3350000, 500000, 0, 0);
            AddPoint(form, "SE", 3349700, 500400, 400, 300);
            Answer(Reply(DialogResult.OK));
            Click(form, "btn_OK_Click");

            // 参数变长：坐标系段追加到文件尾，点段不动
            Answer(Ok<ProjectionForm>(p => p.DatumPar.PPs.szLo = "120:30:00"));
            Click(form, "M_Set_Projection_Click");
            byte[] dam = File.ReadAllBytes((string)Get(form, "imgdamPath"));
            Assert.Contains("PPs.szLo=120:30:00", File.ReadAllText((string)Get(form, "imgdamPath")));
            byte[] file = File.ReadAllBytes(zmp);
            long pos = BitConverter.ToInt64(file, 86);
            // Format byte 2 for xyh and unit byte 1, followed by the rewritten temp.dam, at the
            // position stored at offset 86.
            Assert.Equal(new byte[] { 2, 1 }.Concat(dam).ToArray(), file.Skip((int)pos).Take(dam.Length + 2).ToArray());

            // 点变多：点段追加，坐标系段不被覆盖
            AddPoint(form, "C", 3349850, 500200, 200, 150);
            Answer(Reply(DialogResult.OK));
            // A third point needs more room than the old two-point segment holds.
            Click(form, "btn_OK_Click");
            var again = Open(zmp);
            Assert.Equal(3, ((IList)Get(again, "liCorrectedPoint")).Count);
            // Reopening reads back all three points and a datum identical to the rewritten one, so
            // neither segment overwrote the other.
            Assert.Equal(dam, File.ReadAllBytes((string)Get(again, "imgdamPath")));
        }

        [Fact]
        public void StatusBarShowsThePixelAndOnceFittedTheMapCoordinate()
        {
            var form = Open(Zmp(SourceFormat.BLH));
            double scale = Scale(form);
            // No button is pressed, so the move only updates the status bar.
            Call(form, "PBox_ImageCorrect_MouseMove", null, new MouseEventArgs(MouseButtons.None, 0, 100, 50, 0));
            // Pixel values are truncated to int: screen (100, 50) shows (int)(100 × scale) and
            // (int)(50 × scale).
            Assert.Equal(Str("Str_Image") + " x:" + (int)(100 * scale) + " y:" + (int)(50 * scale), Ctl<ToolStripStatusLabel>(form, "slb_coord").Text);
            // No map coordinate is shown before a fit.
            Assert.Equal("", Ctl<ToolStripStatusLabel>(form, "slb_Map").Text);

            // 每像素 0.0001°；BLH：X 是纬度（N/S），Y 是经度（E/W）
            AddPoint(form, "NW", 30.03, 120.00, 0, 0);
            AddPoint(form, "SE", 30.00, 120.04, 400, 300);
            Click(form, "btn_reCal_Click");
            // Screen point for image pixel (200, 150): latitude 30.03 − 150 × 0.0001 = 30.015 N,
            // longitude 120.00 + 200 × 0.0001 = 120.020 E.
            Call(form, "ShowCurrentCoord", new Point((int)(200 / scale), (int)(150 / scale)));
            Assert.Equal(Str("Str_MapCoord") + "30.015N,120.020E", Ctl<ToolStripStatusLabel>(form, "slb_Map").Text);
        }

        [Fact]
        public void CloseAndWindowCloseAskFirst()
        {
            var form = Open(Zmp(SourceFormat.xyh));
            AddPoint(form, "A", 1, 2, 10, 10);
            // Swapping marks the file as changed, so the closing commands ask first.
            Click(form, "btn_change_Click");
            Answer(Reply(DialogResult.No));
            // No keeps the file open.
            Click(form, "M_File_Close_Click");
            Assert.NotNull(Get(form, "zmpRead"));
            Answer(Reply(DialogResult.No));
            Click(form, "M_File_Exit_Click");
            Assert.NotNull(Get(form, "zmpRead"));
            string asked = null;
            // The first modal form must be the MessageBoxForm question, which is answered No; any
            // other modal form is cancelled.
            Answer(f => { asked = f.GetType().Name; f.DialogResult = asked == "MessageBoxForm" ? DialogResult.No : DialogResult.Cancel; });
            Click(form, "M_File_Open_Click");
            Assert.Equal("MessageBoxForm", asked);

            Answer(Reply(DialogResult.Yes));
            // Yes closes the file, clearing the reader, the operation menu and the point list.
            Click(form, "M_File_Close_Click");
            Assert.Null(Get(form, "zmpRead"));
            Assert.False(Ctl<ToolStripMenuItem>(form, "M_Operation").Enabled);
            Assert.Equal(0, Ctl<ListView>(form, "lv_CtrlPoint").Items.Count);

            // 转换进行中（进度条可见）关窗要确认
            Ctl<ToolStripProgressBar>(form, "pbar").Visible = true;
            Answer(Reply(DialogResult.No));
            form.Close();
            // No cancels the close, so the form stays alive.
            Assert.False(form.IsDisposed);
            Answer(Reply(DialogResult.Yes));
            form.Close();
            // Yes lets it close, and a form shown with Show is disposed when it closes.
            Assert.True(form.IsDisposed);
        }
    }
}
