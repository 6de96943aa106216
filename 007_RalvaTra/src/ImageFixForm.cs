/*
 * Georeferences raster images in a Windows Forms window. A chosen picture is converted on a worker
 * thread into a .zmp raster file and shown in a picture box with zoom, pan and a view history. The
 * user collects control points that pair image pixels with map coordinates, by clicking, by
 * entering two corners or by importing a TFW world file. From two or more available points a
 * transform (curFourPar) is fitted with Coord.GetFourPar; it drives the residual column, the live
 * map readout and the final save. The .zmp keeps two header slots, at DamAddress for the datum
 * segment and at CtrlPtsAddress for the point segment. Each segment is rewritten in place or
 * appended at the end of the file, and the datum text passes through temp.dam, so temp.dam must be
 * current before every WriteProjection; the ZMPRead reader is disposed before each write to
 * imgPath and re-created after it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using ZenroLor;
using QUADATIA.ImageProcess;
using QUADATIA.CoordLib;
using QUADATIA.ComponentsForm;
using System.IO;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using QUADATIA.GIS;
using RalvaTra.Properties;

namespace RalvaTra
{
    public class ImageFixForm : Form
    {
        //文件大小关键地址
        private const long DamAddress = 86;
        /// <summary>
        /// The datum header at DamAddress is an Int64 segment position plus a UInt32 length, 8 + 4
        /// bytes, so 86 + 12 = 98 and the control-point header starts right behind it. A stored
        /// position of 0 in either header is read as no segment yet.
        /// </summary>
        private const long CtrlPtsAddress = 98;

        /// <summary>
        /// Null whenever no .zmp is open; GetImageAndDraw does nothing while it is null, and every
        /// handler that rewrites imgPath disposes it first and builds a new one afterwards.
        /// </summary>
        private ZMPRead zmpRead;
        //当前视图状态
        private List<ViewStack> liViewStrack = new List<ViewStack>();
        //输入控制点的坐标格式
        private SourceFormat ctrlPtsCoordFormat = SourceFormat.xyh;
        //输入控制点的坐标单位
        private DegreeUnit ctrlPtsCoordDU = DegreeUnit.Degree;
        //大地点位参数
        private QUADATIADatumPar datumPar = new QUADATIADatumPar();
        //临时椭球
        private QUADATIATempPar tempPar = new QUADATIATempPar();
        //在背景图片上画正射影像
        private Image BKimg;
        //缩略图
        private Image ThumbImg;
        //当前工具包
        private MyToolType currentTool;
        //已经采集的校正点数目
        private int correctedPts = 0;
        /// <summary>
        /// Environment.TickCount taken when BeginConvert starts; ShowZMP turns the elapsed
        /// milliseconds into minutes for the completion message.
        /// </summary>
        private int convertStartTime;

        //当前的选中的影像文件的路径
        private string imgPath = "";
        //当前的大地椭球和投影参数的文件的路径,每个正射影像都有一个
        private string imgdamPath = Application.StartupPath + Settings.Default.imgDamSubDir + @"\temp.dam";

        //椭球参数区
        //source和dest的坐标转换的比例尺参数,是两张没经过放大缩小时的图像之间的变换比例
        private S2ScParms currentCParams = new S2ScParms();
        //当前视图的四角坐标
        private RectangleF currentRect = new RectangleF();
        //在放大工具工作的的时候用来记录鼠标左键按下时候的点的位置
        private Point first_ZP_ScreenPoint = new Point();
        //是否该保存当前的状态?
        private bool canBeClose = true;
        /// <summary>
        /// Drag start in picture-box client coordinates, set on MouseDown for pan and zoom; MouseUp
        /// measures the drag against it and then resets it, together with first_ZP_ScreenPoint and
        /// previous_ZP_Rect, to empty.
        /// </summary>
        private Point first_ZP_ClientPoint = new Point();
        //每一次鼠标移动导致放大框大小的改变都要设置成上一次的,这样可以实现放大框的鼠标追踪
        private Rectangle previous_ZP_Rect = new Rectangle();
        //校正点点列的参考链表
        private List<MyControlPoint> liCorrectedPoint = new List<MyControlPoint>();
        //当前的二参数
        private QUADATIAFourPar curFourPar = new QUADATIAFourPar();
        /// <summary>
        /// The value is written as a byte into the control-point header by WriteCtrlPoints;
        /// GetCtrlPoints maps 1 back to ByHandle and any other byte to ConnerPts, so None is never
        /// restored from a file.
        /// </summary>
        private enum CollectStyle : byte
        {
            None = 0,
            ByHandle = 1,
            ConnerPts = 2
        }
        //采集的方式
        private CollectStyle m_CollectStyle = CollectStyle.ByHandle;
        //控制点的显示方式
        private string tipStr = "";

        /// <summary>
        /// Used to marshal progress updates from the conversion thread onto the UI thread through
        /// Invoke.
        /// </summary>
        public delegate void VoidHandler();
        /// <summary>
        /// Used with BeginInvoke so ShowZMP and the failure cleanup run on the UI thread once
        /// BeginConvert has finished its work.
        /// </summary>
        private delegate void dShowZMP();

        /// <summary>
        /// A path passed in is opened directly only when it is non-empty and its extension is .zmp
        /// in any letter case; otherwise the window starts with no reader.
        /// </summary>
        public ImageFixForm(string zmpPath)
        {
            InitializeComponent();
            //创建临时文件目录
            Directory.CreateDirectory(Application.StartupPath + Settings.Default.imgDamSubDir);
            if (zmpPath != "" && System.IO.Path.GetExtension(zmpPath).ToLower() == ".zmp")
                OpenZMP(zmpPath);
        }

        /// <summary>
        /// Keeps the progress bar filling the status strip beside the coordinate label, minus a
        /// 100-pixel margin.
        /// </summary>
        private void ImageFixForm_SizeChanged(object sender, EventArgs e)
        {
            pbar.Width = sbar.Width - slb_coord.Width - 100;
        }

        //显示
        private void ShowZMP()
        {
            // Runs on the UI thread, queued by BeginConvert after a successful conversion, so it
            // may touch controls. The reader is opened here with mode argument 0, where opening
            // and saving use 1; the whole image is then fitted to the box. The elapsed time is
            // shown in minutes, for example 90000 ms since convertStartTime gives 1.5000.
            pbar.Visible = false;
            menuStrip1.Enabled = true;
            zmpRead = new ZMPRead(imgPath, 0);
            slb_coord.Size = new Size(120, 17);
            slb_Map.Size = new Size(250, 17);
            M_Operation_FullCanvas_Click(new object(), new EventArgs());
            Text = Resources.Str_ImageFix + @" - " + Path.GetFileNameWithoutExtension(imgPath) + Resources.Str_NoFix;
            float t = (Environment.TickCount - convertStartTime) / 60000f;
            MessageBox.Show(Resources.Str_Over + t.ToString("F4") + Resources.Str_Minute, Resources.Str_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            M_Operation.Enabled = true;
            M_Set.Enabled = true;
        }
        /// <summary>
        /// Runs on the worker thread started by M_File_New_Click. A non-BMP input is first re-saved
        /// as a BMP copy named after the target plus _test.bmp in the temp directory, and that copy
        /// is deleted in finally whether the conversion succeeds or not.
        /// </summary>
        private void BeginConvert()
        {
            convertStartTime = Environment.TickCount;
            string fileToConvert = openFileDialog1.FileName;
            bool needToDelete = false;
            bool shown = false;
            try
            {
                if (System.IO.Path.GetExtension(fileToConvert).ToLower() != ".bmp")
                {
                    needToDelete = true;
                    fileToConvert = Path.Combine(Application.StartupPath + Settings.Default.imgDamSubDir, Path.GetFileNameWithoutExtension(imgPath) + @"_test.bmp");
                    // The source image is disposed by the using block right after saving, so the
                    // original file is released before the conversion reads the copy.
                    using (Image source = Image.FromFile(openFileDialog1.FileName)) source.Save(fileToConvert, System.Drawing.Imaging.ImageFormat.Bmp);
                }

                //关键代码:
                //z-栅格矩阵 bmp->zmp
                ImageProcess imgProcess = new ImageProcess(fileToConvert, imgPath/*注意转换的文件的名字和目标文件的名字不同, 否则会出现访问冲突*/);
                //设置进度条
                imgProcess.ProBarValue += new ImageProcess.ProgressValue(imgProcess_ProBarValue);
                //注意: zmp文件的创建过程只有这一行代码!!!!!!!!!!!
                // WriteProjection runs only on success, so a failed conversion never gets a datum
                // segment appended.
                if (imgProcess.FileImageProcess())
                {
                    WriteProjection();
                    // ShowZMP touches controls, so it is queued to the UI thread instead of being
                    // called from this worker thread; setting shown stops the finally block from
                    // also queuing the failure cleanup.
                    this.BeginInvoke(new dShowZMP(ShowZMP));
                    shown = true;
                }
            }
            catch (Exception e)
            {
                // Any exception from the conversion or from WriteProjection lands here; the
                // message box is shown from the worker thread.
                MessageBox.Show(e.Message + "\n\n源程序的报错信息：" + e.StackTrace);
            }
            finally
            {
                // Only the BMP copy made above is removed; when the input already was a BMP,
                // needToDelete stays false and the user's file is kept.
                if (needToDelete) File.Delete(fileToConvert);
                // Without ShowZMP the window is given back with no image open.
                if (!shown) this.BeginInvoke(new dShowZMP(delegate { pbar.Visible = false; menuStrip1.Enabled = true; M_Operation.Enabled = M_Set.Enabled = false; }));
            }
        }
        /// <summary>
        /// Called by ImageProcess during conversion, off the UI thread; Invoke waits until the bar
        /// is updated, and values outside 0..100 are dropped, since a ProgressBar Value out of its
        /// range throws.
        /// </summary>
        void imgProcess_ProBarValue(int value)
        {
            VoidHandler P = delegate() {
                if (value >= 0 && value <= 100)
                    pbar.Value = value;
            };
            Invoke(P);
        }
        //放大窗口的时候重绘
        private void PBox_ImageCorrect_SizeChanged(object sender, EventArgs e)
        {
            // A Bitmap with a zero dimension cannot be created, so a zero-sized box leaves the
            // view as it was.
            if (PBox_ImageCorrect.Width == 0 || PBox_ImageCorrect.Height == 0)
                return;
            if (zmpRead != null || PBox_ImageCorrect.Width != 0 || PBox_ImageCorrect.Height != 0)
            {
                BKimg = new Bitmap(PBox_ImageCorrect.Width, PBox_ImageCorrect.Height);
                // The view keeps its top-left and scale: the box corners are mapped back to image
                // coordinates with the old parameters, giving the image rectangle the resized box
                // now covers.
                PointD p1 = Sdest2Ssrc(currentCParams, new Point(0, 0));
                PointD p2 = Sdest2Ssrc(currentCParams, new Point(PBox_ImageCorrect.Width, PBox_ImageCorrect.Height));
                double pBoxRatio = PBox_ImageCorrect.Width * 1d / PBox_ImageCorrect.Height;
                currentRect = new RectangleF((float)p1.X, (float)p1.Y, (float)p2.X - (float)p1.X, (float)p2.Y - (float)p1.Y);
                // Stretches the shorter side so the rectangle matches the box's aspect ratio.
                // Example: a box of 800 x 600 (ratio 1.333) over a 400 x 400 image rectangle has
                // ratio 1 < 1.333, so Width becomes 533.3 and Scale below becomes 533.3 / 800 =
                // 0.667 image pixels per screen pixel.
                if (currentRect.Width * 1d / currentRect.Height >= pBoxRatio) currentRect.Height = (float)(currentRect.Width / pBoxRatio);
                else currentRect.Width = (float)(currentRect.Height * pBoxRatio);
                currentCParams.DeltaX = p1.X;
                currentCParams.DeltaY = p1.Y;
                currentCParams.Scale = currentRect.Width * 1d / PBox_ImageCorrect.Width;
                GetImageAndDraw();
            }
        }

        //菜单消息 区
        private void M_File_New_Click(object sender, EventArgs e)
        {
            // canBeClose is false after unsaved point edits, so the user must agree to drop them
            // before a new image replaces the current one.
            if (!canBeClose)
            {
                DialogResult dr = MessageBox.Show(Resources.Str_ConfrimExit, Resources.Str_Information, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dr == DialogResult.No) return;
            }
            //选择一个img文件
            openFileDialog1.Filter = Resources.Str_ImageFilter;
            openFileDialog1.FileName = "";
            openFileDialog1.Title = Resources.Str_SelectNewImage;
            // Cancelling a later dialog returns early but keeps what earlier steps set: the
            // coordinate style, and after the projection dialog also datumPar, tempPar and
            // temp.dam.
            if (openFileDialog1.ShowDialog() != DialogResult.Cancel)
            {
                CoordStyleForm csForm = new CoordStyleForm();
                if (csForm.ShowDialog() != DialogResult.Cancel) { ctrlPtsCoordFormat = csForm.CoordFormat; ctrlPtsCoordDU = csForm.DegreeUnit; }
                else
                    return;
                //获取投影和参照椭球
                ProjectionForm pjForm = new ProjectionForm("");
                // temp.dam has to be written here, before the worker starts, because
                // BeginConvert's WriteProjection copies it into the new .zmp.
                if (pjForm.ShowDialog() != DialogResult.Cancel) { datumPar = pjForm.DatumPar; tempPar = pjForm.TempPar; WriteTempDam(); }
                else
                    return;
                //保存一个zmp文件
                sfd.Filter = Resources.Str_ZMPfilter;
                sfd.FileName = Path.GetFileNameWithoutExtension(openFileDialog1.FileName) + ".zmp";
                if (sfd.ShowDialog() != DialogResult.Cancel)
                {
                    // The old reader is released and the box cleared before imgPath is pointed at
                    // the new target; failures in this cleanup are ignored so the conversion can
                    // still start.
                    if (this.zmpRead != null)
                    {
                        try
                        {
                            this.zmpRead.Dispose();
                            this.zmpRead = null;
                            Graphics g = Graphics.FromImage(BKimg);
                            g.Clear(Color.White);
                            PBox_ImageCorrect.BackgroundImage = BKimg;
                            PBox_ImageCorrect.Refresh();
                        }
                        catch
                        {
                        }
                    }
                    //开始处理文件转换!
                    imgPath = sfd.FileName;//输出的目标文件的全路径
                    // Dropping BKimg makes the next draw build a fresh bitmap at the current box
                    // size.
                    BKimg = null;
                    ThumbImg = null;
                    lv_CtrlPoint.Items.Clear();
                    liCorrectedPoint.Clear();
                    // The menu stays disabled while the worker runs; ShowZMP or the failure path
                    // in BeginConvert enables it again.
                    menuStrip1.Enabled = false;
                    btn_edit.Enabled = false;
                    btn_OK.Enabled = false;
                    btn_reCal.Enabled = false;
                    btn_remove.Enabled = false;
                    btn_clear.Enabled = false;
                    Text = Resources.Str_ImageFix;
                    slb_coord.Text = Resources.Str_Changing;
                    
                    pbar.Visible = true;
                    slb_coord.Size = new Size(250, 17);
                    slb_Map.Size = new Size(2, 17);

                    // The conversion runs off the UI thread so the window keeps repainting while
                    // the progress bar moves.
                    Thread convertThread = new Thread(new ThreadStart(BeginConvert));
                    convertThread.Start();
                }
            }
        }
        //打开一个ZMP栅格影像文件
        private void M_File_Open_Click(object sender, EventArgs e)
        {
            if (!canBeClose)
            {
                DialogResult dr = MessageBox.Show(Resources.Str_ConfrimExit, Resources.Str_Information, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dr == DialogResult.No) return;
            }
            //选择一个zmp文件
            openFileDialog1.Filter = Resources.Str_ZMPfilter;
            openFileDialog1.FileName = "";
            openFileDialog1.Title = Resources.Str_OpenZMP;
            if (openFileDialog1.ShowDialog() != DialogResult.Cancel)
            {
                // Only a .zmp extension is accepted; any exception from OpenZMP is reported with
                // one generic message.
                if (System.IO.Path.GetExtension(openFileDialog1.FileName).ToLower() != ".zmp")
                {
                    MessageBox.Show(Resources.Msg_FileFormatError);
                    return;
                }
                try
                {
                    OpenZMP(openFileDialog1.FileName);
                }
                catch
                {
                    MessageBox.Show(Resources.Msg_OpenError);
                } 
            }
        }
        /// <summary>
        /// Resets the window to its empty state: the reader is disposed, the box cleared to white,
        /// the path, point list, tool and buttons reset, and the image menus disabled. canBeClose
        /// goes back to true so no further prompt follows.
        /// </summary>
        private void M_File_Close_Click(object sender, EventArgs e)
        {
            if (!canBeClose)
            {
                DialogResult dr = MessageBox.Show(Resources.Str_ConfrimExit, Resources.Str_Information, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dr == DialogResult.No) return;
            }
            if (zmpRead != null)
            {
                zmpRead.Dispose();
                Graphics g = Graphics.FromImage(BKimg);
                g.Clear(Color.White);
                PBox_ImageCorrect.BackgroundImage = BKimg;
                PBox_ImageCorrect.Refresh();
                zmpRead = null;
            }
            imgPath = "";
            BKimg = null;
            ThumbImg = null;
            btn_edit.Enabled = false;
            btn_OK.Enabled = false;
            btn_reCal.Enabled = false;
            btn_remove.Enabled = false;
            btn_clear.Enabled = false;
            lv_CtrlPoint.Items.Clear();
            liCorrectedPoint.Clear();
            currentTool = MyToolType.None;
            PBox_ImageCorrect.Cursor = Cursors.Default;

            canBeClose = true;
            M_Operation.Enabled = false;
            M_Set.Enabled = false;
            try
            {
                zmpRead.Dispose();
            }
            catch
            {
            }
        }
        /// <summary>
        /// When the user agrees to drop unsaved edits, canBeClose is set first so the FormClosing
        /// handler raised by Application.Exit does not ask again.
        /// </summary>
        private void M_File_Exit_Click(object sender, EventArgs e)
        {
            if (!canBeClose)
            {
                DialogResult dr = MessageBox.Show(Resources.Str_ConfrimExit, Resources.Str_Information, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dr == DialogResult.No) return;
                else canBeClose = true;
            }
            Application.Exit();
        }
        //投影和椭球变换
        private void M_Set_Projection_Click(object sender, EventArgs e)
        {
            // The dialog is built on temp.dam, which holds the open image's datum text after
            // OpenZMP or a conversion.
            ProjectionForm pjForm = new ProjectionForm(imgdamPath);
            if (pjForm.ShowDialog() != DialogResult.Cancel)
            {
                datumPar = pjForm.DatumPar;
                tempPar = pjForm.TempPar;
                //千万注意: 必须先写dam再zmpRead.Dispose()和ZMPRead.Invert,不然坐标值对不上
                WriteTempDam();
                // The reader is disposed before WriteProjection opens imgPath for writing, and a
                // new reader with mode 1 is made afterwards.
                zmpRead.Dispose();
                WriteProjection();
                zmpRead = new ZMPRead(imgPath, 0);
            }
        }
        //导入tfw文件
        private void M_Set_ImportGeoFile_Click(object sender, EventArgs e)
        {
            // Importing replaces every collected point, so existing points need confirmation
            // first.
            if (liCorrectedPoint.Count != 0)
            {
                DialogResult dr = MessageBox.Show(Resources.Msg_ImportTFW, Resources.Str_Information, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dr == DialogResult.No) return;
            }
            //选择一个tfw文件
            openFileDialog1.Filter = @"TFW files(*.TFW)|*.TFW||";
            openFileDialog1.Title = @"TFW";
            if (openFileDialog1.ShowDialog() != DialogResult.Cancel)
            {
                GetTFWInfo(openFileDialog1.FileName);
            }
        }
        /// <summary>
        /// Performs the same reset as File &gt; Close, including the unsaved-edits prompt.
        /// </summary>
        private void M_Set_GE_Click(object sender, EventArgs e)
        {
            //关闭工程
            M_File_Close_Click(sender, e);
        }
        //操作菜单消息
        private void M_Operation_ZoomIn_Click(object sender, EventArgs e)
        {
            // Tool items only switch currentTool and load a cursor from the icon directory; the
            // work happens in the picture box mouse handlers.
            currentTool = MyToolType.ZoomIn;
            PBox_ImageCorrect.Cursor = new Cursor(Application.StartupPath + Settings.Default.iconSubDir + @"\AddPt.cur");
        }
        /// <summary>
        /// Restores the most recently pushed view and pops it; an empty stack does nothing. Views
        /// are pushed by FullCanvas and by each accepted zoom, not by panning.
        /// </summary>
        private void M_Operation_BackView_Click(object sender, EventArgs e)
        {
            if (liViewStrack.Count == 0)
                return;
            int t = liViewStrack.Count - 1;
            currentCParams = liViewStrack[t].CParams;
            currentRect = liViewStrack[t].Rect;
            liViewStrack.RemoveAt(t);
            GetImageAndDraw();
        }
        private void M_Operation_ZoomOut_Click(object sender, EventArgs e)
        {
            currentTool = MyToolType.ZoomOut;
            PBox_ImageCorrect.Cursor = new Cursor(Application.StartupPath + Settings.Default.iconSubDir + @"\SubPt.cur");
        }
        private void M_Operation_Pan_Click(object sender, EventArgs e)
        {
            currentTool = MyToolType.Pan;
            PBox_ImageCorrect.Cursor = new Cursor(Application.StartupPath + Settings.Default.iconSubDir + @"\Hand_op.cur");
        }
        /// <summary>
        /// Fits the whole image into the box through GetS2SCParams with zero offsets and pushes the
        /// result on the view stack; zmpRead is used without a null check, so a reader must be
        /// open.
        /// </summary>
        private void M_Operation_FullCanvas_Click(object sender, EventArgs e)
        {
            if (BKimg == null)
                BKimg = new Bitmap(PBox_ImageCorrect.Width, PBox_ImageCorrect.Height);
            Size imgSize = zmpRead.GetImagePixSize();
            currentCParams = GetS2SCParams(new Rectangle(0, 0, PBox_ImageCorrect.Width, PBox_ImageCorrect.Height),
                new Rectangle(0, 0, imgSize.Width, imgSize.Height));
            currentRect = new Rectangle(0, 0, PBox_ImageCorrect.Width, PBox_ImageCorrect.Height);
            liViewStrack.Add(new ViewStack(currentCParams, currentRect));
            GetImageAndDraw();
            //设置两个角点的显示文字
            if (ctrlPtsCoordFormat == SourceFormat.BLH)
            {
                // tipStr gives the point dialogs a unit hint only for BLH coordinates, in degrees
                // or radians; xyh gets an empty hint.
                if (ctrlPtsCoordDU == DegreeUnit.Degree) tipStr = Resources.Str_Unit_degreee;
                else tipStr = Resources.Str_Unit_radian;
            }
            else tipStr = @"";
        }
        /// <summary>
        /// Switches to manual point collection; each later click in the box opens the coordinate
        /// dialog through MouseDown.
        /// </summary>
        private void M_Operation_GetCoord_Click(object sender, EventArgs e)
        {
            currentTool = MyToolType.GetCoord;
            m_CollectStyle = CollectStyle.ByHandle;
            PBox_ImageCorrect.Cursor = new Cursor(Application.StartupPath + Settings.Default.iconSubDir + @"\CorrectPoint.cur");
        }
        private void M_Operation_Coner_Click(object sender, EventArgs e)
        {
            // With points present, corner mode opens the corner editor instead. Otherwise the user
            // must give up the current points: the lists are cleared, SetFixInfo is called with
            // the full pixel extent 0,0 to width,height, and WriteCtrlPoints(true) sets the
            // give-up flag, so a later open shows the file as not fixed.
            if (liCorrectedPoint.Count != 0)
            {
                if (m_CollectStyle == CollectStyle.ConnerPts) { btn_edit_Click(sender, e); return; }
                DialogResult dr = MessageBox.Show(Resources.Str_GiveUpCollect, Resources.Str_Information, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dr == DialogResult.No) return;
                //放弃现在的方式重新去实现
                lv_CtrlPoint.Items.Clear();
                lv_CtrlPoint.Enabled = true;
                liCorrectedPoint.Clear();
                this.M_Operation_Pan_Click(sender, e);
                Size imgSize = this.zmpRead.GetImagePixSize();
                // The pixel size is read before the reader is disposed, and the reader is disposed
                // before SetFixInfo and WriteCtrlPoints open the file.
                ImageProcess imgProcess = new ImageProcess("", "");
                zmpRead.Dispose();
                imgProcess.SetFixInfo(imgPath, true, 0, 0, imgSize.Width, imgSize.Height);
                //关闭后做一些清理工作
                WriteCtrlPoints(true);
                zmpRead = new ZMPRead(imgPath, 1);
            }
            else
            {
                CornerForm cornerForm = new CornerForm();
                cornerForm.TipStr = this.tipStr;
                if (cornerForm.ShowDialog() != DialogResult.Cancel)
                {
                    // Manual collection is turned off in the menu while the two corner points
                    // define the fit.
                    M_Operation_GetCoord.Enabled = false;
                    m_CollectStyle = CollectStyle.ConnerPts;
                    liCorrectedPoint.Clear();
                    // Builds exactly two points: pixel (0,0) gets the dialog's Xmax and Ymin,
                    // pixel (width, height) gets Xmin and Ymax. btn_edit_Click relies on this
                    // order, index 0 then 1.
                    MyControlPoint LT = new MyControlPoint();
                    LT.Avialable = true;
                    LT.ImageCoord = new PointD(0d, 0d);
                    LT.MapCoord = new PointD(cornerForm.Xmax, cornerForm.Ymin);
                    LT.PointName = Resources.Str_LeftTop;
                    liCorrectedPoint.Add(LT);
                    MyControlPoint RB = new MyControlPoint();
                    RB.Avialable = true;
                    Size imgSize = this.zmpRead.GetImagePixSize();
                    RB.ImageCoord = new PointD(imgSize.Width, imgSize.Height);
                    RB.MapCoord = new PointD(cornerForm.Xmin, cornerForm.Ymax);
                    RB.PointName = Resources.Str_RightBottom;
                    liCorrectedPoint.Add(RB);
                    ShowList();
                    DrawCorrectPoint();
                    btn_edit.Enabled = true;
                    btn_clear.Enabled = true;
                    btn_change.Enabled = true;
                }
            }   
        }

        //得到影像的缩略图
        private bool GetThumb(string imgPath)
        {
            // Any exception returns false.
            try
            {
                Image.GetThumbnailImageAbort imageAbort = new Image.GetThumbnailImageAbort(ThumbnailCallback);
                System.Drawing.Bitmap myBitmap = new System.Drawing.Bitmap(imgPath);
                int width = 0;
                int height = 0;
                // Fits the image inside 255 x 225; the threshold 1.1333333 equals 255 / 225, so
                // wider images are limited by width and the rest by height. Example: 1000 x 500
                // (ratio 2) gives 255 x 127, and 400 x 400 gives 225 x 225.
                if (myBitmap.Width * 1d / myBitmap.Height > 1.1333333)//576/512
                {
                    width = 255;
                    height = (int)(255 / (myBitmap.Width * 1d / myBitmap.Height));
                }
                else
                {
                    height = 225;
                    width = (int)(myBitmap.Width * 1d / myBitmap.Height * 225);
                }
                ThumbImg = new Bitmap(width, height);
                Image myThumb = myBitmap.GetThumbnailImage(width, height, imageAbort, IntPtr.Zero);
                Graphics g = Graphics.FromImage(ThumbImg);
                g.DrawImage(myThumb, new Rectangle(0, 0, width, height), new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
                myBitmap.Dispose();
                myThumb.Dispose();
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// GDI+ calls this abort callback during GetThumbnailImage; returning false lets the
        /// thumbnail finish.
        /// </summary>
        private bool ThumbnailCallback()
        {
            return false;
        }
        //点列表需要重绘的时候
        private void lv_CtrlPoint_SelectedIndexChanged(object sender, EventArgs e)
        {
            // In manual mode edit and remove follow whether any row is selected; in corner mode
            // only clear and edit are enabled and remove is left as it is.
            if (m_CollectStyle == CollectStyle.ByHandle)
            {
                if (lv_CtrlPoint.SelectedItems.Count != 0)
                {
                    btn_edit.Enabled = true;
                    btn_remove.Enabled = true;
                }
                else
                {
                    btn_edit.Enabled = false;
                    btn_remove.Enabled = false;
                }
            }
            else
            {
                btn_clear.Enabled = true;
                btn_edit.Enabled = true;
            }
        }
        //编辑一个点的坐标
        private void btn_edit_Click(object sender, EventArgs e)
        {
            // Corner mode edits both corners at once: the dialog is prefilled from list entries 0
            // and 1 and both points are rebuilt as in M_Operation_Coner_Click, so the list must
            // hold both entries here.
            if (m_CollectStyle == CollectStyle.ConnerPts)
            {
                CornerForm cornerForm = new CornerForm();
                cornerForm.Xmax = liCorrectedPoint[0].MapCoord.X;
                cornerForm.Ymin = liCorrectedPoint[0].MapCoord.Y;
                cornerForm.Xmin = liCorrectedPoint[1].MapCoord.X;
                cornerForm.Ymax = liCorrectedPoint[1].MapCoord.Y;
                if (cornerForm.ShowDialog() != DialogResult.Cancel)
                {
                    M_Operation_GetCoord.Enabled = false;
                    m_CollectStyle = CollectStyle.ConnerPts;
                    liCorrectedPoint.Clear();
                    MyControlPoint LT = new MyControlPoint();
                    LT.Avialable = true;
                    LT.ImageCoord = new PointD(0d, 0d);
                    LT.MapCoord = new PointD(cornerForm.Xmax, cornerForm.Ymin);
                    LT.PointName = Resources.Str_LeftTop;
                    liCorrectedPoint.Add(LT);
                    MyControlPoint RB = new MyControlPoint();
                    RB.Avialable = true;
                    Size imgSize = this.zmpRead.GetImagePixSize();
                    RB.ImageCoord = new PointD(imgSize.Width, imgSize.Height);
                    RB.MapCoord = new PointD(cornerForm.Xmin, cornerForm.Ymax);
                    RB.PointName = Resources.Str_RightBottom;
                    liCorrectedPoint.Add(RB);
                    ShowList();
                    DrawCorrectPoint();
                }
                return;
            }
            // Manual mode edits only the first selected row.
            if (lv_CtrlPoint.SelectedIndices.Count == 0)
            {
                btn_edit.Enabled = false;
                return;
            }
            int selectedCount = lv_CtrlPoint.SelectedIndices[0];
            // Works on a copy; the edited point replaces the list entry only when the dialog
            // returns OK, and it keeps its Avialable flag.
            MyControlPoint selectedPt = new MyControlPoint(liCorrectedPoint[selectedCount]);
            //计算坐标框的显示位置
            Point ptDisplay = Ssrc2Sdest(currentCParams, selectedPt.ImageCoord);
            ptDisplay = PBox_ImageCorrect.PointToScreen(ptDisplay);
            CoordInputForm coordInputForm = new CoordInputForm(ptDisplay);
            coordInputForm.PointName = selectedPt.PointName;
            coordInputForm.MapCoord = selectedPt.MapCoord;
            coordInputForm.ImageCoord = selectedPt.ImageCoord;
            if (coordInputForm.ShowDialog() != DialogResult.Cancel)
            {
                //编辑一个点
                MyControlPoint p = new MyControlPoint();
                p.PointName = coordInputForm.PointName;
                p.Avialable = selectedPt.Avialable;
                p.ImageCoord = coordInputForm.ImageCoord;
                p.MapCoord = coordInputForm.MapCoord;
                liCorrectedPoint[selectedCount] = new MyControlPoint(p);
                ShowList();
                canBeClose = false;
            }
            else
                return;
        }
        //为了方便编辑校正点,双击点编辑
        private void lv_CtrlPoint_DoubleClick(object sender, EventArgs e)
        {
            if (lv_CtrlPoint.SelectedItems.Count == 0)
                return;
            // Setting Checked raises ItemChecked, so the point's Avialable flag flips along with
            // the box before the editor opens.
            lv_CtrlPoint.SelectedItems[0].Checked = !lv_CtrlPoint.SelectedItems[0].Checked;
            btn_edit_Click(sender, e);
        }
        //删除一系列的点
        private void btn_remove_Click(object sender, EventArgs e)
        {
            // Walks the selected indices from last to first so each RemoveAt leaves the lower
            // indices valid. Example: with rows 1 and 3 selected, row 3 goes first; removing row 1
            // first would shift row 3 to 2. Both lists lose the same index to stay aligned.
            for (int i = lv_CtrlPoint.SelectedIndices.Count - 1; i >= 0; i--)
            {
                int t = lv_CtrlPoint.SelectedIndices[i];
                liCorrectedPoint.RemoveAt(t);
                lv_CtrlPoint.Items.RemoveAt(t);
            }
            // The image is redrawn first to erase removed markers, then the list rebuilt, which
            // also refits curFourPar.
            GetImageAndDraw();
            ShowList();
            if (lv_CtrlPoint.Items.Count == 0)
            {
                btn_remove.Enabled = false;
                btn_clear.Enabled = false;
                btn_change.Enabled = false;
                btn_edit.Enabled = false;
                btn_reCal.Enabled = false;
            }
            canBeClose = false;
            CheckCanBeOk();
        }
        //删除所有的点
        private void btn_clear_Click(object sender, EventArgs e)
        {
            // After confirmation, correctedPts returns to 0 so new default names restart at 1, and
            // the manual collection menu is enabled again.
            DialogResult dr = MessageBox.Show(Resources.Str_RemovePts, Resources.Str_Information, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dr == DialogResult.No) return;
            lv_CtrlPoint.Items.Clear();
            liCorrectedPoint.Clear();
            correctedPts = 0;
            btn_remove.Enabled = false;
            btn_clear.Enabled = false;
            btn_change.Enabled = false;
            btn_edit.Enabled = false;
            btn_reCal.Enabled = false;
            this.M_Operation_GetCoord.Enabled = true;
            CheckCanBeOk();
            canBeClose = false;
            GetImageAndDraw();
        }
        //交换点列的坐标的x和y
        private void btn_change_Click(object sender, EventArgs e)
        {
            // Swaps X and Y of every map coordinate in place; ShowList then refits the transform
            // and shows the new residuals.
            if (liCorrectedPoint.Count == 0) return;
            for (int i = 0; i < liCorrectedPoint.Count; i++)
            {
                double t = liCorrectedPoint[i].MapCoord.X;
                liCorrectedPoint[i].MapCoord.X = liCorrectedPoint[i].MapCoord.Y;
                liCorrectedPoint[i].MapCoord.Y = t;
            }
            ShowList();
            canBeClose = false;
        }
        //更改可用性
        private void lv_CtrlPoint_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // Relies on the list view rows having the same order as liCorrectedPoint, which
            // ShowList keeps by rebuilding the rows from the list. The point's marker is redrawn
            // or hidden and btn_OK re-evaluated.
            liCorrectedPoint[e.Item.Index].Avialable = e.Item.Checked;
            GetImageAndDraw();
            CheckCanBeOk();
            canBeClose = false;
        }
        //重新计算
        private void btn_reCal_Click(object sender, EventArgs e)
        {
            // Rebuilding the list refits curFourPar from the available points and refreshes every
            // residual.
            ShowList();
        }
        //确定
        private void btn_OK_Click(object sender, EventArgs e)
        {
            //求得四参
            curFourPar = CalculateFourParmas();
            // The fitted transform carries the image corners (0,0) and (width, height) to map
            // coordinates.
            Size showSize = zmpRead.GetImagePixSize();
            double x1 = 0, y1 = 0, x2 = showSize.Width, y2 = showSize.Height;
            // Coord.xtox converts the pair in place through its ref parameters.
            Coord.xtox(curFourPar, ref x1, ref y1);
            Coord.xtox(curFourPar, ref x2, ref y2);
            // For xyh points the two corner results go through Coord.xyhtoBLH with the current
            // datum and temp parameters at height 0; BLH input in radians passes through
            // unchanged.
            if (ctrlPtsCoordFormat == SourceFormat.xyh)//大地测量方式
            {
                double tempX = 0, tempY = 0, h = 0;
                Coord.xyhtoBLH(datumPar, tempPar, x1, y1, 0, ref tempX, ref tempY, ref h);
                x1 = tempX; y1 = tempY;
                Coord.xyhtoBLH(datumPar, tempPar, x2, y2, 0, ref tempX, ref tempY, ref h);
                x2 = tempX; y2 = tempY;
            }
            else//BLH
            {
                if (ctrlPtsCoordDU == DegreeUnit.Degree)
                {
                    // Degrees are turned into radians, for example 30 becomes 30 / 180 * π =
                    // 0.5236.
                    x1 = x1 / 180 * Math.PI;
                    y1 = y1 / 180 * Math.PI;
                    x2 = x2 / 180 * Math.PI;
                    y2 = y2 / 180 * Math.PI;
                }
            }
            //然后将结果保存到zmp文件里
            ImageProcess imgProcess = new ImageProcess("", "");
            // The reader is disposed before SetFixInfo and WriteCtrlPoints write to imgPath; each
            // corner is passed with its Y value before its X value.
            zmpRead.Dispose();
            imgProcess.SetFixInfo(imgPath, true, y1, x1, y2, x2);
            //关闭后做一些清理工作
            WriteCtrlPoints(false);
            zmpRead = new ZMPRead(imgPath, 1);
            Text = Resources.Str_ImageFix + @" - " + Path.GetFileNameWithoutExtension(imgPath);
            MessageBox.Show(Resources.Str_SaveSuccessful, Resources.Str_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            // Saving clears the unsaved flag so closing no longer prompts.
            canBeClose = true;
        }
        //鼠标的单击消息
        private void PBox_ImageCorrect_MouseDown(object sender, MouseEventArgs e)
        {
            // Pan records only the client start point; ZoomIn and ZoomOut also record the cursor's
            // screen position, which MouseMove needs for the rubber band.
            if (currentTool == MyToolType.Pan)//放大视野框
            {
                first_ZP_ClientPoint = e.Location;
                PBox_ImageCorrect.Cursor = new Cursor(Application.StartupPath + Settings.Default.iconSubDir + @"\Hand_ed.cur");
            }
            else if (currentTool == MyToolType.ZoomIn || currentTool == MyToolType.ZoomOut)//放大、缩小视野框
            {
                Win32.GetCursorPos(ref first_ZP_ScreenPoint);
                first_ZP_ClientPoint = e.Location;
            }
            else if (currentTool == MyToolType.GetCoord)
            {
                //标记出被选中的点的位置
                Image img = new Bitmap(PBox_ImageCorrect.Width, PBox_ImageCorrect.Height);
                // A temporary marker is drawn on a copy of BKimg, the 23-pixel sprite offset by 12
                // to centre it on the click, so cancelling can restore BKimg unmarked.
                Graphics g = Graphics.FromImage(img);
                g.DrawImage(BKimg, new Point(0, 0));
                Rectangle srcRect = new Rectangle(0, 0, 23, 23);
                g.DrawImage(Resources.CorrectPoint_temp, new Rectangle(e.X - 12, e.Y - 12, 23, 23), srcRect, GraphicsUnit.Pixel);
                g.Dispose();
                PBox_ImageCorrect.BackgroundImage = img;
                PBox_ImageCorrect.Refresh();
                Point ptInput = new Point();
                Win32.GetCursorPos(ref ptInput);
                CoordInputForm coordInputForm = new CoordInputForm(ptInput);
                coordInputForm.TipStr = this.tipStr;
                // The default name uses correctedPts + 1, so the first click offers number 1; the
                // counter grows only on OK and is reset by btn_clear_Click, not by removals.
                coordInputForm.PointName = Resources.Str_PointName + (correctedPts + 1);
                // The click is converted to image pixels with the current view: image = screen *
                // Scale + Delta.
                coordInputForm.ImageCoord = Sdest2Ssrc(currentCParams, e.Location);
                if (coordInputForm.ShowDialog() != DialogResult.Cancel)
                {
                    //取得坐标数据,做录入工作
                    MyControlPoint pt = new MyControlPoint();
                    pt.PointName = coordInputForm.PointName;
                    pt.Avialable = true;
                    pt.ImageCoord = coordInputForm.ImageCoord;
                    pt.MapCoord = coordInputForm.MapCoord;
                    // The new point is added as available; DrawCorrectPoint then draws onto BKimg
                    // and shows it, replacing the temporary copy.
                    liCorrectedPoint.Add(pt);
                    correctedPts++;
                    DrawCorrectPoint();
                    ShowList();
                    CheckCanBeOk();
                }
                else
                    PBox_ImageCorrect.BackgroundImage = BKimg;
            }
        }
        //鼠标的移动消息
        private void PBox_ImageCorrect_MouseMove(object sender, MouseEventArgs e)
        {
            // Keeps keyboard focus in tbox_Focus so its KeyDown handler can nudge the cursor with
            // the arrow keys while the mouse is over the image.
            tbox_Focus.Focus();//以便使键盘可用
            if (BKimg != null)
                ShowCurrentCoord(e.Location);//更新影像坐标,指定坐标系统的坐标,以及点名
            //框出视野
            if (currentTool != MyToolType.None && !first_ZP_ScreenPoint.IsEmpty)
            {
                // The rubber band and pan preview work in screen coordinates, as
                // ControlPaint.DrawReversibleFrame draws on the screen.
                Point cpt = new Point();
                //全局坐标系中的点,有管理窗口位置的信息
                Win32.GetCursorPos(ref cpt);
                if (currentTool == MyToolType.ZoomIn || currentTool == MyToolType.ZoomOut)
                {
                    //客户区的上下左右边界,只有鼠标的位置超过了这个边界,鼠标追踪绘制的矩形就会让整个矩形超出客户区
                    int cx, cy, cr, cb;
                    // The cursor is clamped to the picture box's screen rectangle, further limited
                    // by the form's own edges with fixed margins, so the frame stays over the
                    // image area.
                    cx = cpt.X;
                    cy = cpt.Y;
                    //PointToScreen得到的是整个窗口在整个屏幕中的位置,图形界面中的某个点有一个相对于左上角的相对位置
                    Point cpt_R = this.PointToScreen(new Point(PBox_ImageCorrect.Left, PBox_ImageCorrect.Top));
                    int cl = cpt_R.X < this.Left ? this.Left + 4 : cpt_R.X;
                    int ct = cpt_R.Y < this.Top ? this.Top : cpt_R.Y;
                    cpt_R = this.PointToScreen(new Point(PBox_ImageCorrect.Right, PBox_ImageCorrect.Bottom));
                    cr = cpt_R.X > this.Right ? this.Right - 23 : cpt_R.X;
                    cb = cpt_R.Y > this.Bottom - 26 ? this.Bottom - 45 : cpt_R.Y;
                    cx = cx < cl ? cl : cx;
                    cx = cx > cr ? cr : cx;
                    cy = cy < ct ? ct : cy;
                    cy = cy > cb ? cb : cy;
                    //擦除前面一个鼠标按下去的位置,因为重复了两次,所以实际上是对上一个矩形的反色,然后画一个一模一样的矩形
                    //因为现在鼠标在移动,所以绘制的时候必然有剩下来的痕迹,需要擦除,然后从新绘制
                    if (!previous_ZP_Rect.IsEmpty)
                        ControlPaint.DrawReversibleFrame(previous_ZP_Rect, Color.Black, FrameStyle.Dashed);
                    //绘制矩形框
                    Rectangle rt = new Rectangle();
                    // The frame spans from the press point to the clamped cursor whichever way the
                    // drag goes, hence Min for the corner and Abs for the size.
                    rt.X = Math.Min(cx, first_ZP_ScreenPoint.X);
                    rt.Y = Math.Min(cy, first_ZP_ScreenPoint.Y);
                    rt.Width = Math.Abs(cx - first_ZP_ScreenPoint.X);
                    rt.Height = Math.Abs(cy - first_ZP_ScreenPoint.Y);
                    ControlPaint.DrawReversibleFrame(rt, Color.Black, FrameStyle.Dashed);
                    //得到当前的放大矩形,让下一次的鼠标移动再次擦除
                    previous_ZP_Rect = rt;
                }
                else if (currentTool == MyToolType.Pan)//拖动平移
                {
                    //移动差值,这个值时在影像控件坐标框中平移的量,在按下的时候标记的一次,这个在每次移动都在标记
                    int dx = cpt.X - first_ZP_ScreenPoint.X;
                    // dx and dy are the drag offset in screen pixels; the strips the shifted image
                    // no longer covers are filled white, then BKimg is drawn at that offset
                    // straight onto the box without changing BackgroundImage.
                    int dy = cpt.Y - first_ZP_ScreenPoint.Y;
                    Graphics g = PBox_ImageCorrect.CreateGraphics();
                    if (dx == 0)
                    {
                        if (dy > 0)//往上拖拽  
                            g.FillRectangle(Brushes.White, new Rectangle(0, 0, PBox_ImageCorrect.Width, dy));
                        else//往下拖拽
                            g.FillRectangle(Brushes.White, new Rectangle(0, PBox_ImageCorrect.Height + dy, PBox_ImageCorrect.Width, -dy));
                    }
                    else if (dx > 0)
                    {
                        if (dy >= 0)
                        {
                            //往右拖拽
                            g.FillRectangle(Brushes.White, new Rectangle(0, 0, dx, PBox_ImageCorrect.Height));
                            //往上拖拽  
                            g.FillRectangle(Brushes.White, new Rectangle(dx, 0, PBox_ImageCorrect.Width - dx, dy));
                        }
                        else
                        {
                            //往右拖拽
                            g.FillRectangle(Brushes.White, new Rectangle(0, 0, dx, PBox_ImageCorrect.Height));
                            //往下拖拽
                            g.FillRectangle(Brushes.White, new Rectangle(dx, PBox_ImageCorrect.Height + dy, PBox_ImageCorrect.Width - dx, -dy));
                        }
                    }
                    else
                    {
                        if (dy >= 0)
                        {
                            //往上拖拽  
                            g.FillRectangle(Brushes.White, new Rectangle(0, 0, PBox_ImageCorrect.Width, dy));
                            //往左拖拽
                            g.FillRectangle(Brushes.White, new Rectangle(PBox_ImageCorrect.Width + dx, dy, -dx, PBox_ImageCorrect.Height - dy));
                        }
                        else
                        {
                            //往下拖拽
                            g.FillRectangle(Brushes.White, new Rectangle(0, PBox_ImageCorrect.Height + dy, PBox_ImageCorrect.Width, -dy));
                            //往左拖拽
                            g.FillRectangle(Brushes.White, new Rectangle(PBox_ImageCorrect.Width + dx, 0, -dx, PBox_ImageCorrect.Height + dy));
                        }
                    }
                    g.DrawImage(BKimg, new Point(cpt.X - first_ZP_ScreenPoint.X, cpt.Y - first_ZP_ScreenPoint.Y));
                    g.Dispose();
                }
            }
        }
        //鼠标的释放消息
        private void PBox_ImageCorrect_MouseUp(object sender, MouseEventArgs e)
        {
            // Only a left-button release changes the view; any release clears the drag state at
            // the end.
            if (e.Button == MouseButtons.Left)
            {
                //按下的点&释放的点组成的矩形不能太小,必须容纳好几个像素.
                if (currentTool == MyToolType.ZoomIn || currentTool == MyToolType.ZoomOut)
                {
                    //取消前一次放大矩形框的反色闪现
                    if (!previous_ZP_Rect.IsEmpty)
                        ControlPaint.DrawReversibleFrame(previous_ZP_Rect, Color.Black, FrameStyle.Dashed);
                    PointD lt = new PointD();
                    PointD rt = new PointD();
                    // Drags of 3 px or less on either axis are ignored as clicks. ZoomIn shows the
                    // dragged rectangle; ZoomOut fits the current view into it.
                    if (Math.Abs(e.X - first_ZP_ClientPoint.X) > 3 && Math.Abs(e.Y - first_ZP_ClientPoint.Y) > 3)
                    {
                        RectangleF oldRect = currentRect;
                        S2ScParms oldCParams = currentCParams;
                        // The current view is pushed before it changes so BackView can return to
                        // it, and popped again if the new view is refused.
                        liViewStrack.Add(new ViewStack(currentCParams, currentRect));
                        lt.X = Math.Min(e.X, first_ZP_ClientPoint.X);
                        lt.Y = Math.Min(e.Y, first_ZP_ClientPoint.Y);
                        rt.X = Math.Max(e.X, first_ZP_ClientPoint.X);
                        rt.Y = Math.Max(e.Y, first_ZP_ClientPoint.Y);
                        // Example for ZoomIn: with Scale 5 and zero offsets, a drag from (100,100)
                        // to (300,200) becomes image corners (500,500) and (1500,1000); the 1000 x
                        // 500 rectangle (ratio 2) is wider than an 800 x 600 box, so its height
                        // grows to 750, and Scale below becomes 1000 / 800 = 1.25.
                        lt = Sdest2Ssrc(currentCParams, lt);
                        rt = Sdest2Ssrc(currentCParams, rt);
                        double pBoxRatio = PBox_ImageCorrect.Width * 1d / PBox_ImageCorrect.Height;
                        //将影像全图的四角坐标记录到currentRect中来
                        currentRect = new Rectangle((int)lt.X, (int)lt.Y, (int)rt.X - (int)lt.X, (int)rt.Y - (int)lt.Y);
                        //只能保留窗口的高度和宽度的比值,保证不变形
                        if (currentRect.Width * 1d / currentRect.Height >= pBoxRatio)
                            currentRect.Height = (int)(currentRect.Width / pBoxRatio);
                        else
                            currentRect.Width = (int)(currentRect.Height * pBoxRatio);
                        if (currentTool == MyToolType.ZoomOut)
                        {
                            // 缩小：原来的视野（宽为 Scale × 框宽个图像像素）缩进拖出的矩形，比例按两者宽度之比增大
                            double scale = oldCParams.Scale * (oldCParams.Scale * PBox_ImageCorrect.Width) / currentRect.Width;
                            // The new offset puts the old view's top-left at the drag corner,
                            // since its screen x is (oldDeltaX - newDeltaX) / scale = min x.
                            // Example: old Scale 1 in an 800-wide box and a 200-wide fitted
                            // rectangle give scale 1 * 800 / 200 = 4, so the old 800 image pixels
                            // fill the 200-pixel drag.
                            lt.X = oldCParams.DeltaX - Math.Min(e.X, first_ZP_ClientPoint.X) * scale;
                            lt.Y = oldCParams.DeltaY - Math.Min(e.Y, first_ZP_ClientPoint.Y) * scale;
                            currentRect = new RectangleF((float)lt.X, (float)lt.Y, (float)(PBox_ImageCorrect.Width * scale), (float)(PBox_ImageCorrect.Height * scale));
                        }
                        //求变换信息
                        currentCParams.DeltaX = lt.X;
                        currentCParams.DeltaY = lt.Y;
                        currentCParams.Scale = currentRect.Width * 1d / PBox_ImageCorrect.Width;
                        // Scale is image pixels per screen pixel, so below 0.06 one image pixel
                        // would span more than about 16 screen pixels; such a zoom is refused and
                        // the previous view and stack are restored. Example: a 40-pixel-wide image
                        // rectangle in an 800-wide box gives 0.05.
                        if (currentCParams.Scale < 0.06)//已经无法缩小了
                        {
                            currentCParams = oldCParams;
                            currentRect = oldRect;
                            liViewStrack.RemoveAt(liViewStrack.Count - 1);
                        }
                    }
                }
                else if (currentTool == MyToolType.Pan)
                {
                    PBox_ImageCorrect.Cursor = new Cursor(Application.StartupPath + Settings.Default.iconSubDir + @"\Hand_op.cur");
                    // Mapping box pixels (0,0) and (1,1) gives the image distance of one screen
                    // pixel, which equals Scale; the view moves opposite to the drag. Example:
                    // Scale 2 and a 10-pixel drag to the right lower DeltaX by 20, so the image
                    // follows the mouse.
                    PointD oofset = Sdest2Ssrc(currentCParams, new Point(0, 0));
                    PointD movelt = Sdest2Ssrc(currentCParams, new Point(1, 1));//向右下角移动1个像素,因为移动过程是一直着的,所以必须是1个像素的!
                    double delta = Math.Abs(movelt.X - oofset.X);
                    int dx = e.X - first_ZP_ClientPoint.X;
                    int dy = e.Y - first_ZP_ClientPoint.Y;
                    currentCParams.DeltaX -= delta * dx;
                    currentCParams.DeltaY -= delta * dy;
                    currentRect = new RectangleF((float)(currentRect.Left - delta * dx), (float)(currentRect.Top - delta * dy), currentRect.Width, currentRect.Height);
                }
                // Redrawing from the reader replaces the live pan preview and the last rubber
                // band.
                GetImageAndDraw();
            }
            // An empty screen point is what MouseMove reads as no drag in progress.
            first_ZP_ScreenPoint = new Point();
            first_ZP_ClientPoint = new Point();
            previous_ZP_Rect = new Rectangle();
        }

        /// <summary>
        /// Reads the first six lines of the world file in order; the two rotation values are parsed
        /// but not used. The far corner adds the image width times resolutionX to MaxY and the
        /// height times resolutionY to MinX, and the two corners become a point pair like the one
        /// M_Operation_Coner_Click builds. A read or parse error is raised before the list is
        /// cleared and shows a single message.
        /// </summary>
        private void GetTFWInfo(string tfwPath)
        {
            try
            {
                Size imgSize = zmpRead.GetImagePixSize();
                StreamReader sr = new StreamReader(tfwPath, Encoding.Default);
                double resolutionX = double.Parse(sr.ReadLine());
                double rotationxy = double.Parse(sr.ReadLine());
                double rotationyx = double.Parse(sr.ReadLine());
                double resolutionY = double.Parse(sr.ReadLine());
                double MaxY = double.Parse(sr.ReadLine());
                double MinX = double.Parse(sr.ReadLine());
                double MinY = MaxY + imgSize.Width * resolutionX;
                double MaxX = MinX + imgSize.Height * resolutionY;
                sr.Close();

                M_Operation_GetCoord.Enabled = false;
                m_CollectStyle = CollectStyle.ConnerPts;
                liCorrectedPoint.Clear();
                MyControlPoint LT = new MyControlPoint();
                LT.Avialable = true;
                LT.ImageCoord = new PointD(-0.000001d, -0.000001d);
                LT.MapCoord = new PointD(MinX, MaxY);
                LT.PointName = Resources.Str_LeftTop;
                liCorrectedPoint.Add(LT);
                MyControlPoint RB = new MyControlPoint();
                RB.Avialable = true;
                RB.ImageCoord = new PointD(imgSize.Width, imgSize.Height);
                RB.MapCoord = new PointD(MaxX, MinY);
                RB.PointName = Resources.Str_RightBottom;
                liCorrectedPoint.Add(RB);
                ShowList();
                DrawCorrectPoint();
                btn_edit.Enabled = true;
                btn_clear.Enabled = true;
                btn_change.Enabled = true;
            }
            catch
            {
                MessageBox.Show(Resources.Msg_ErrorTfw);
            }
        }

        //打开一个ZMP文件的基础代码
        private void OpenZMP(string zmpPath)
        {
            // Order matters: GetCtrlPoints loads the points and collection style, GetProjection
            // restores the coordinate format and unit and writes the datum text to temp.dam, and
            // only then is ProjectionForm created on temp.dam to supply datumPar and tempPar
            // without being shown. The reader is created after these file reads.
            imgPath = zmpPath;
            Text = Resources.Str_ImageFix + @" - " + Path.GetFileNameWithoutExtension(imgPath);
            m_CollectStyle = CollectStyle.ByHandle;
            lv_CtrlPoint.Items.Clear();
            liCorrectedPoint.Clear();
            // A file with no point segment, or one marked as given up, gets the not-fixed suffix
            // in the title.
            if (!GetCtrlPoints(imgPath)) Text += Resources.Str_NoFix;
            GetProjection();
            ProjectionForm pjForm = new ProjectionForm(imgdamPath);
            datumPar = pjForm.DatumPar;
            tempPar = pjForm.TempPar;
            pjForm.Dispose();
            zmpRead = new ZMPRead(imgPath, 1);
            // The style read from the file decides whether manual collection is offered.
            if (m_CollectStyle == CollectStyle.ByHandle)
                M_Operation_GetCoord.Enabled = true;
            else if (m_CollectStyle == CollectStyle.ConnerPts)
                M_Operation_GetCoord.Enabled = false;
            M_Operation.Enabled = true;
            M_Set.Enabled = true;
            M_Operation_FullCanvas_Click(new object(), new EventArgs());
            ShowList();
        }

        /// <summary>
        /// Overwrites temp.dam with the datum text from datumPar.DataTextOut; WriteProjection later
        /// copies this file byte for byte into the .zmp, so it must be written first whenever
        /// datumPar changes.
        /// </summary>
        private void WriteTempDam()
        {
            //创建临时文件目录
            Directory.CreateDirectory(Application.StartupPath + Settings.Default.imgDamSubDir);
            FileStream fs_dam = new FileStream(imgdamPath, FileMode.Create, FileAccess.ReadWrite);
            StreamWriter sw_dam = new StreamWriter(fs_dam);
            StreamReader sr = new StreamReader(fs_dam);
            datumPar.DataTextOut(sw_dam, sr, true);
            sw_dam.Close();
            fs_dam.Close();
        }
        //转换文件,得到当前投影
        private void GetProjection()
        {
            // Copies the datum segment of the .zmp at imgPath out to temp.dam and restores the
            // coordinate format and unit from its first two bytes. Any failure shows the
            // open-error message instead of throwing, so OpenZMP goes on with whatever temp.dam
            // already held.
            try
            {
                if (zmpRead != null)
                {
                    try
                    {
                        zmpRead.Dispose();
                    }
                    catch
                    {
                    }
                }
                FileStream fs = new FileStream(imgPath, FileMode.Open, FileAccess.ReadWrite);
                BinaryReader br = new BinaryReader(fs);
                // The header gives the segment's file position and total length; the length
                // includes the two leading type bytes, hence length - 2 bytes of datum text.
                fs.Seek(DamAddress, SeekOrigin.Begin);
                long pos = br.ReadInt64();  //dam data位置
                uint length = br.ReadUInt32(); //大地点位数据文件字节数
                //写段
                fs.Seek(pos, SeekOrigin.Begin);
                // These two bytes mirror the ones WriteProjection writes first: format 1 selects
                // BLH and any other byte xyh, unit 1 selects degrees and any other byte radians.
                byte tt = br.ReadByte();//0,xyh;1,BLH
                if (tt == 1)
                    ctrlPtsCoordFormat = SourceFormat.BLH;
                else
                    ctrlPtsCoordFormat = SourceFormat.xyh;
                byte t = br.ReadByte();// 0,radian;1,degree
                if (t == 1)
                    ctrlPtsCoordDU = DegreeUnit.Degree;
                else
                    ctrlPtsCoordDU = DegreeUnit.Radian;
                byte[] bytes;
                bytes = br.ReadBytes((int)length - 2);

                FileStream fs_dam = new FileStream(imgdamPath, FileMode.Create, FileAccess.ReadWrite);
                fs_dam.Write(bytes, 0, bytes.Length);
                fs_dam.Close();
                br.Close();
                fs.Close();
            }
            catch
            {
                MessageBox.Show(Resources.Msg_OpenError);
            }
        }
        //写文件
        private void WriteProjection()
        {
            // Writes the segment [format byte][unit byte][temp.dam bytes]. A stored position of 0
            // means no segment yet, so the segment is appended at the end of the file. Otherwise
            // it overwrites in place at the old position, unless it is longer than the old one
            // (it would overrun the point segment behind it): then it is appended too.
            FileStream fs = new FileStream(imgPath, FileMode.Open, FileAccess.ReadWrite);
            BinaryWriter bw = new BinaryWriter(fs);
            BinaryReader br = new BinaryReader(fs);
            // temp.dam is read whole first; its bytes become the datum text behind the two type
            // bytes in the segment.
            FileStream fs_dam = new FileStream(imgdamPath, FileMode.Open, FileAccess.Read);
            BinaryReader br_dam = new BinaryReader(fs_dam);
            byte[] bytes;
            bytes = br_dam.ReadBytes((int)fs_dam.Length);//坐标数据
            br_dam.Close();
            fs_dam.Close();
            fs.Seek(DamAddress, SeekOrigin.Begin);
            long pos = br.ReadInt64();  //dam data位置
            uint oldLength = br.ReadUInt32();
            long begin = 0; //写数据段的起始位置
            // Example: an old segment of 302 bytes holds a 300-byte temp.dam plus the two type
            // bytes, so it is rewritten in place; a 301-byte temp.dam needs 303 and is appended.
            if (pos == 0 || bytes.Length + 2 > oldLength)    //追加数据在文件尾
            {
                fs.Seek(0, SeekOrigin.End);
                begin = fs.Length;
            }
            else //修改数据
            {
                fs.Seek(pos, SeekOrigin.Begin);
                begin = pos;
            }
            //写段
            byte type = (byte)ctrlPtsCoordFormat;
            bw.Write(type);//类型
            
            bw.Write((byte)ctrlPtsCoordDU);
            bw.Write(bytes);
            // The stored length is measured from the stream position after writing, so it counts
            // the two type bytes; a bypassed old segment stays in the file but is no longer
            // referenced.
            uint length = (uint)(fs.Position - begin); //写入的数据长度
            //更新dam开始位置
            fs.Seek(DamAddress, SeekOrigin.Begin);
            bw.Write(begin);  //写入dam数据的起始位置
            bw.Write(length); //写入dam数据的长度
            bw.Close();
            fs.Close();
        }
        /// <summary>
        /// Reads the header at CtrlPtsAddress: an Int64 segment position, the give-up flag and the
        /// style byte. At the position come an Int32 point count and, per point, a name read char
        /// by char until it encodes to at least 20 bytes in Encoding.Default, the Avialable flag
        /// and four doubles: map X, map Y, image X, image Y. Returns false, keeping the current
        /// list and style, when the position is 0 or the flag is set.
        /// </summary>
        private bool GetCtrlPoints(string zmpPath)
        {
            FileStream fs = new FileStream(zmpPath, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);
            fs.Seek(CtrlPtsAddress, SeekOrigin.Begin);
            long pos = br.ReadInt64();//控制点的起始地址

            //如果给出的是否矫正为空,或者说明当前不需要矫正
            bool isGiveUpFix = br.ReadBoolean();
            if (pos == 0 || isGiveUpFix)
            {
                br.Close();
                fs.Close();
                return false;
            }

            byte mStyle = br.ReadByte();
            if (mStyle == 1) m_CollectStyle = CollectStyle.ByHandle;
            else m_CollectStyle = CollectStyle.ConnerPts;

            fs.Seek(pos, SeekOrigin.Begin);
            int ptCount = br.ReadInt32();
            liCorrectedPoint = new List<MyControlPoint>();
            for (int i = 0; i < ptCount; i++)
            {
                MyControlPoint pt = new MyControlPoint();
                string ptName = "";
                while (Encoding.Default.GetByteCount(ptName) < 20)
                    ptName += br.ReadChar().ToString();
                // Trailing NULs and the space padding written by WriteCtrlPoints are trimmed from
                // the fixed-width name field.
                pt.PointName = ptName.Trim(new char[] { '\0' }).Trim(new char[] { ' ' });
                pt.Avialable = br.ReadBoolean();
                pt.MapCoord.X = br.ReadDouble();
                pt.MapCoord.Y = br.ReadDouble();
                pt.ImageCoord.X = br.ReadDouble();
                pt.ImageCoord.Y = br.ReadDouble();
                liCorrectedPoint.Add(new MyControlPoint(pt));
            }
            // More than two points always loads as manual style, whatever the style byte says.
            if (liCorrectedPoint.Count > 2) m_CollectStyle = CollectStyle.ByHandle;
            br.Close();
            fs.Close();
            return true;
        }
        /// <summary>
        /// The give-up flag and the style byte are always written at CtrlPtsAddress + 8. The points
        /// follow only if the flag is false.
        /// A list longer than the stored one is appended at the file end instead of in place.
        /// </summary>
        private void WriteCtrlPoints(bool isGiveUpFix)
        {
            FileStream fs = new FileStream(imgPath, FileMode.Open, FileAccess.ReadWrite);
            BinaryWriter bw = new BinaryWriter(fs);
            BinaryReader br = new BinaryReader(fs);
            // begin defaults to the current end of file, which is where an appended segment
            // starts.
            long begin = fs.Length;
            fs.Seek(CtrlPtsAddress, SeekOrigin.Begin);
            long pos = br.ReadInt64();

            //写入是否矫正和当找到的点的结构
            bw.Write(isGiveUpFix);
            bw.Write((byte)m_CollectStyle);
            if (isGiveUpFix)
            {
                bw.Close();
                fs.Close();
                return;
            }

            //点比原来多时原处放不下（会盖住后面的段），也追加在文件尾
            if (pos != 0)
            {
                fs.Seek(pos, SeekOrigin.Begin);
                // The Int32 at the old position is the stored point count. Example: 3 stored and 4
                // now means the list no longer fits and is appended; 3 stored and 2 now is
                // rewritten in place.
                if (br.ReadInt32() < liCorrectedPoint.Count) pos = 0;
            }
            if (pos == 0)    //追加数据在文件尾
                fs.Seek(0, SeekOrigin.End);
            else //修改数据
            {
                begin = pos;
                fs.Seek(begin, SeekOrigin.Begin);
            }
            //控制点的个数
            bw.Write((Int32)liCorrectedPoint.Count);
            foreach (MyControlPoint pt in liCorrectedPoint)
            {
                string ptName = pt.PointName;
                // The name is cut to at most 20 bytes and padded with spaces until it encodes to
                // 20 bytes, the width GetCtrlPoints reads.
                while (Encoding.Default.GetByteCount(ptName) > 20)
                    ptName = ptName.Substring(0, ptName.Length - 1);
                char[] c = ptName.ToCharArray();
                while (Encoding.Default.GetByteCount(c) < 20)
                {
                    ptName += " ";
                    c = ptName.ToCharArray();
                }
                bw.Write(c);
                bw.Write(pt.Avialable);
                bw.Write(pt.MapCoord.X);
                bw.Write(pt.MapCoord.Y);
                bw.Write(pt.ImageCoord.X);
                bw.Write(pt.ImageCoord.Y);
            }
            // Only the position is rewritten in the header; the flag and style written above stay
            // as they are.
            fs.Seek(CtrlPtsAddress, SeekOrigin.Begin);
            bw.Write(begin);
            bw.Close();
            fs.Close();
        }

        //取决于当前点的状态,提供确定按钮是否可用
        private bool CheckCanBeOk()
        {
            // Counts points whose Avialable flag is set; two or more enable btn_OK and return
            // true. ShowCurrentCoord calls this on every mouse move to decide whether map
            // coordinates can be shown.
            int pointCount = 0;
            foreach (MyControlPoint myCP in liCorrectedPoint)
                if (myCP.Avialable) pointCount++;
            if (pointCount >= 2)
            {
                btn_OK.Enabled = true;
                return true;
            }
            else
            {
                btn_OK.Enabled = false;
                return false;
            }
        }
        //将一系列的点显示出来
        private void ShowList()
        {
            // An empty list returns at once, so callers that empty the list must clear the list
            // view themselves, as btn_remove_Click and btn_clear_Click do.
            if (liCorrectedPoint.Count == 0)
                return;
            btn_reCal.Enabled = true;
            btn_change.Enabled = true;
            btn_clear.Enabled = true;
            if (m_CollectStyle == CollectStyle.ConnerPts) btn_clear.Enabled = true;
            //坐标个数大于1,就可以计算二参数了
            lv_CtrlPoint.Items.Clear();
            int pointCount = 0;
            foreach (MyControlPoint myCP in liCorrectedPoint)
                if (myCP.Avialable) pointCount++;
            // curFourPar is refit from scratch here; with fewer than two available points it stays
            // a default QUADATIAFourPar.
            curFourPar = new QUADATIAFourPar();
            if (pointCount >= 2) curFourPar = CalculateFourParmas();
            double x = 0, y = 0;
            foreach (MyControlPoint pt in liCorrectedPoint)
            {
                ListViewItem li = new ListViewItem();
                li.Text = pt.PointName;
                li.SubItems.Add(pt.MapCoord.X.ToString());
                li.SubItems.Add(pt.MapCoord.Y.ToString());
                // Image coordinates are shown truncated to whole pixels; the stored values keep
                // their fraction.
                li.SubItems.Add(((int)pt.ImageCoord.X).ToString());
                li.SubItems.Add(((int)pt.ImageCoord.Y).ToString());
                // The last column is the residual: the image coordinate is carried through the
                // fitted transform and its distance to the entered map coordinate shown with three
                // decimals. Example: a transformed (100.5, 200.0) against an entered (100.0,
                // 200.0) shows 0.500. Unavailable points, and every point while fewer than two are
                // available, get an empty cell.
                if (pointCount <= 1 || !pt.Avialable) li.SubItems.Add("");
                else
                {
                    x = pt.ImageCoord.X;
                    y = pt.ImageCoord.Y;
                    Coord.xtox(curFourPar, ref x, ref y);
                    double x1 = pt.MapCoord.X;
                    double y1 = pt.MapCoord.Y;
                    double correctVal = Math.Sqrt((x - x1) * (x - x1) + (y - y1) * (y - y1));
                    li.SubItems.Add(correctVal.ToString("F3"));
                }
                if (pt.Avialable) li.Checked = true;
                else li.Checked = false;
                lv_CtrlPoint.Items.Add(li);
            }
        }
        //根据当前预选的控制点选项计算
        private QUADATIAFourPar CalculateFourParmas()
        {
            // Only available points enter the fit, each as image (SX, SY) to map (DX, DY). With
            // fewer than two it returns null, so callers check the count first: btn_OK is only
            // enabled by CheckCanBeOk at two or more, and ShowList tests the count itself.
            List<QUADATIACalusFour> liFP = new List<QUADATIACalusFour>();
            foreach (MyControlPoint mCP in liCorrectedPoint)
                if (mCP.Avialable)
                {
                    QUADATIACalusFour fp = new QUADATIACalusFour();
                    fp.SX = mCP.ImageCoord.X;
                    fp.SY = mCP.ImageCoord.Y;
                    fp.DX = mCP.MapCoord.X;
                    fp.DY = mCP.MapCoord.Y;
                    liFP.Add(fp);
                }
            QUADATIACalusFour[] fourPts = liFP.ToArray();
            QUADATIAFourPar fourPar = new QUADATIAFourPar();
            if (liFP.Count >= 2) Coord.GetFourPar(fourPts, liFP.Count, ref fourPar);
            else return null;
            return fourPar;
        }
        //将矫正点绘制到当前视图上来
        private void DrawCorrectPoint()
        {
            // Draws onto BKimg itself, so markers stay until GetImageAndDraw repaints the image,
            // and BKimg must already exist. Each available point gets the 23 x 23 marker centred
            // on its screen position and its name below it on a white box at alpha 150, about 59
            // percent opaque.
            if (liCorrectedPoint.Count == 0) return;
            Graphics g = Graphics.FromImage(BKimg);
            Image img = Resources.CorrectPoint;
            SolidBrush sb = new SolidBrush(Color.FromArgb(150, Color.White));
            SizeF txtSize = new SizeF();
            // Drawing errors are swallowed so the box is still refreshed with whatever was drawn.
            try
            {
                foreach (MyControlPoint pt in liCorrectedPoint)
                    if (pt.Avialable)
                    {
                        Rectangle srcRect = new Rectangle(0, 0, 23, 23);
                        Point ptDisplay = Ssrc2Sdest(currentCParams, pt.ImageCoord);
                        g.DrawImage(img, new Rectangle(ptDisplay.X - 12, ptDisplay.Y - 12, 23, 23),
                            srcRect, GraphicsUnit.Pixel);
                        txtSize = g.MeasureString(pt.PointName, this.Font);
                        g.FillRectangle(sb, new Rectangle((int)(ptDisplay.X - txtSize.Width / 2 - 2), (int)(ptDisplay.Y - txtSize.Height / 2 + 15), (int)(txtSize.Width + 4), (int)(txtSize.Height + 4)));
                        g.DrawString(pt.PointName, this.Font, Brushes.Blue, new PointF(ptDisplay.X - txtSize.Width / 2, ptDisplay.Y + 10));
                    }
            }
            catch
            {
            }
            sb.Dispose();
            g.Dispose();
            PBox_ImageCorrect.BackgroundImage = BKimg;
            PBox_ImageCorrect.Refresh();
        }
        //得到当前窗口的影像
        private void GetImageAndDraw()
        {
            // Asks the reader for a BKimg-sized picture starting at currentRect's top-left at the
            // current Scale, paints it over white, then draws the point markers on top. A null
            // result keeps the previous picture.
            if (zmpRead == null) return;
            if (BKimg == null)
                BKimg = new Bitmap(PBox_ImageCorrect.Width, PBox_ImageCorrect.Height);
            Image img = zmpRead.GetImage(BKimg.Width, BKimg.Height, currentRect.Left, currentRect.Top,
                (float)currentCParams.Scale);
            //确实获取图片,避免报错
            if (img != null)
            {
                Graphics g = Graphics.FromImage(BKimg);
                g.Clear(Color.White);
                g.DrawImage(img, new Point(0, 0));
                g.Dispose();
                PBox_ImageCorrect.BackgroundImage = BKimg;
                PBox_ImageCorrect.Refresh();
                DrawCorrectPoint();
            }
        }
        private void ShowCurrentCoord(Point curPos)
        {
            // The status bar shows the image pixel under the cursor; the map value uses that pixel
            // truncated toward zero by the long casts and run through curFourPar. For BLH the
            // first value gets N or S and the second E or W by sign, with 0 shown as S and W.
            PointD tpt = Sdest2Ssrc(currentCParams, curPos);
            slb_coord.Text = Resources.Str_Image + " x:" + (int)tpt.X + " y:" + (int)tpt.Y ;
            if (CheckCanBeOk())
            {
                double resultX = (long)tpt.X;
                double resultY = (long)tpt.Y;
                Coord.xtox(curFourPar, ref resultX, ref resultY);
                slb_Map.Text = Resources.Str_MapCoord + resultX.ToString("F3");
                if (ctrlPtsCoordFormat == SourceFormat.BLH)
                    slb_Map.Text += resultX > 0 ? "N" : "S";
                slb_Map.Text += ',' + resultY.ToString("F3");
                if (ctrlPtsCoordFormat == SourceFormat.BLH)
                    slb_Map.Text += resultY > 0 ? "E" : "W";
            }
            else
                slb_Map.Text = "";
        }
        /// <summary>
        /// Fits srcRect entirely inside destRect, choosing the limiting axis by comparing aspect
        /// ratios, then inverts the factor so Scale means source pixels per destination pixel.
        /// Example: an 800 x 600 box and a 4000 x 2000 image give 2 &gt; 1.333, so 800 / 4000 = 0.2
        /// becomes Scale 5 and the image shows 800 x 400.
        /// </summary>
        private S2ScParms GetS2SCParams(Rectangle destRect, Rectangle srcRect)
        {
            S2ScParms cParams = new S2ScParms();
            double viewRatio = destRect.Width * 1d / destRect.Height;
            if (srcRect.Width * 1d / srcRect.Height > viewRatio)
                cParams.Scale = destRect.Width * 1d / srcRect.Width;
            else
                cParams.Scale = destRect.Height * 1d / srcRect.Height;
            cParams.Scale = 1 / cParams.Scale;
            cParams.DeltaX = 0;
            cParams.DeltaY = 0;
            return cParams;
        }
        /// <summary>
        /// Image to box: box = (image - Delta) / Scale, the inverse of Sdest2Ssrc; this overload
        /// truncates toward zero.
        /// </summary>
        private Point Ssrc2Sdest(S2ScParms cParams, Point src)
        {
            Point dest = new Point();
            dest.X = (int)((src.X - cParams.DeltaX) / cParams.Scale);
            dest.Y = (int)((src.Y - cParams.DeltaY) / cParams.Scale);
            return dest;
        }
        /// <summary>
        /// Adds 0.5 before the int cast, which rounds to nearest for non-negative results; negative
        /// results still truncate toward zero.
        /// </summary>
        private Point Ssrc2Sdest(S2ScParms cParams, PointD src)
        {
            Point dest = new Point();
            dest.X = (int)((src.X - cParams.DeltaX) / cParams.Scale + 0.5);
            dest.Y = (int)((src.Y - cParams.DeltaY) / cParams.Scale + 0.5);
            return dest;
        }
        /// <summary>
        /// Box to image: image = box * Scale + Delta. Example: Scale 5 and DeltaX 100 map box x 20
        /// to image x 200.
        /// </summary>
        private PointD Sdest2Ssrc(S2ScParms cParams, Point dest)
        {
            PointD src = new PointD();
            src.X = dest.X * cParams.Scale + cParams.DeltaX;
            src.Y = dest.Y * cParams.Scale + cParams.DeltaY;
            return src;
        }
        /// <summary>
        /// Same mapping for fractional box coordinates, used by the zoom code on the drag corners.
        /// </summary>
        private PointD Sdest2Ssrc(S2ScParms cParams, PointD dest)
        {
            PointD src = new PointD();
            src.X = dest.X * cParams.Scale + cParams.DeltaX;
            src.Y = dest.Y * cParams.Scale + cParams.DeltaY;
            return src;
        }
        //因为键盘会对主窗口占用,所以窗口失去焦点的时候需要指定tbox_Focus获得焦点让其获得键盘消息
        private void tbox_Focus_KeyDown(object sender, KeyEventArgs e)
        {
            // Arrow keys move the system cursor by one screen pixel for fine positioning before a
            // click; Return does nothing. Nothing happens until the box shows an image.
            if (PBox_ImageCorrect.BackgroundImage != null)
            {
                Point t = new Point(0, 0);
                Win32.GetCursorPos(ref t);
                if (e.KeyCode == Keys.Return)
                {
                }
                else if (e.KeyCode == Keys.Up)
                    Cursor.Position = new Point(t.X, t.Y - 1);
                else if (e.KeyCode == Keys.Down)
                    Cursor.Position = new Point(t.X, t.Y + 1);
                else if (e.KeyCode == Keys.Left)
                    Cursor.Position = new Point(t.X - 1, t.Y);
                else if (e.KeyCode == Keys.Right)
                    Cursor.Position = new Point(t.X + 1, t.Y);
                Cursor.Show();
            }
        }

        //关闭窗体的时候可以会被创建的进程占用
        private void ImageFixForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // While a conversion runs the user must confirm; Yes sets canBeClose so the unsaved
            // check below passes, No cancels the close. With unsaved points the exit handler asks
            // again and calls Application.Exit on Yes; if canBeClose is still false afterwards,
            // the close is cancelled.
            if (pbar.Visible)
            {
                if (MessageBox.Show(Resources.Msg_ExitInfo, Resources.Str_Information, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    canBeClose = true;
                else
                    e.Cancel = true;
            }
            if (!canBeClose)
            {
                //这里激发一次退出操作,
                M_File_Exit_Click(new object(), new EventArgs());
                //如果正好取消了退出操作,这里处理.
                if (!canBeClose)
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// One saved view, the scale and offset parameters plus the image rectangle, pushed by
        /// FullCanvas and accepted zooms and restored by BackView.
        /// </summary>
        private struct ViewStack
        {
            public S2ScParms CParams;
            public RectangleF Rect;
            public ViewStack(S2ScParms cp, RectangleF rect)
            {
                CParams = cp;
                Rect = rect;
            }
        }

        /// <summary>
        /// The two images held by the form are disposed on every call; the designer components only
        /// when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this.ThumbImg != null) ThumbImg.Dispose();
            if (this.BKimg != null) BKimg.Dispose();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Layout, texts and sizes come from the form's resources; the list view gets check boxes
        /// and the six columns that ShowList fills in order, and the mouse, size, selection, check
        /// and key events are wired to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageFixForm));
            this.lv_CtrlPoint = new System.Windows.Forms.ListView();
            this.CH_PointName = new System.Windows.Forms.ColumnHeader();
            this.CH_MapX = new System.Windows.Forms.ColumnHeader();
            this.CH_MapY = new System.Windows.Forms.ColumnHeader();
            this.CH_ImageX = new System.Windows.Forms.ColumnHeader();
            this.CH_ImageY = new System.Windows.Forms.ColumnHeader();
            this.CH_CC = new System.Windows.Forms.ColumnHeader();
            this.imageList3 = new System.Windows.Forms.ImageList(this.components);
            this.btn_edit = new System.Windows.Forms.Button();
            this.M_File = new System.Windows.Forms.ToolStripMenuItem();
            this.M_File_New = new System.Windows.Forms.ToolStripMenuItem();
            this.M_File_Open = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.M_File_Close = new System.Windows.Forms.ToolStripMenuItem();
            this.M_File_Exit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.M_Set = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Set_Projection = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Set_ImportGeoFile = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Set_GE = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Operation = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Operation_ZoomIn = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Operation_ZoomOut = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Operation_Pan = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Operation_BackView = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Operation_FullCanvas = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.M_Operation_GetCoord = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Operation_Coner = new System.Windows.Forms.ToolStripMenuItem();
            this.sbar = new System.Windows.Forms.StatusStrip();
            this.slb_coord = new System.Windows.Forms.ToolStripStatusLabel();
            this.slb_Map = new System.Windows.Forms.ToolStripStatusLabel();
            this.pbar = new System.Windows.Forms.ToolStripProgressBar();
            this.btn_remove = new System.Windows.Forms.Button();
            this.btn_clear = new System.Windows.Forms.Button();
            this.btn_change = new System.Windows.Forms.Button();
            this.btn_OK = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.PBox_ImageCorrect = new System.Windows.Forms.PictureBox();
            this.tbox_Focus = new System.Windows.Forms.TextBox();
            this.btn_reCal = new System.Windows.Forms.Button();
            this.sfd = new System.Windows.Forms.SaveFileDialog();
            this.menuStrip1.SuspendLayout();
            this.sbar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PBox_ImageCorrect)).BeginInit();
            this.SuspendLayout();
            // 
            // lv_CtrlPoint
            // 
            this.lv_CtrlPoint.AccessibleDescription = null;
            this.lv_CtrlPoint.AccessibleName = null;
            this.lv_CtrlPoint.Activation = System.Windows.Forms.ItemActivation.OneClick;
            resources.ApplyResources(this.lv_CtrlPoint, "lv_CtrlPoint");
            this.lv_CtrlPoint.BackColor = System.Drawing.Color.White;
            this.lv_CtrlPoint.BackgroundImage = null;
            this.lv_CtrlPoint.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lv_CtrlPoint.CheckBoxes = true;
            this.lv_CtrlPoint.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.CH_PointName,
            this.CH_MapX,
            this.CH_MapY,
            this.CH_ImageX,
            this.CH_ImageY,
            this.CH_CC});
            this.lv_CtrlPoint.FullRowSelect = true;
            this.lv_CtrlPoint.GridLines = true;
            this.lv_CtrlPoint.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lv_CtrlPoint.Name = "lv_CtrlPoint";
            this.lv_CtrlPoint.SmallImageList = this.imageList3;
            this.lv_CtrlPoint.UseCompatibleStateImageBehavior = false;
            this.lv_CtrlPoint.View = System.Windows.Forms.View.Details;
            this.lv_CtrlPoint.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lv_CtrlPoint_ItemChecked);
            this.lv_CtrlPoint.SelectedIndexChanged += new System.EventHandler(this.lv_CtrlPoint_SelectedIndexChanged);
            this.lv_CtrlPoint.DoubleClick += new System.EventHandler(this.lv_CtrlPoint_DoubleClick);
            // 
            // CH_PointName
            // 
            resources.ApplyResources(this.CH_PointName, "CH_PointName");
            // 
            // CH_MapX
            // 
            resources.ApplyResources(this.CH_MapX, "CH_MapX");
            // 
            // CH_MapY
            // 
            resources.ApplyResources(this.CH_MapY, "CH_MapY");
            // 
            // CH_ImageX
            // 
            resources.ApplyResources(this.CH_ImageX, "CH_ImageX");
            // 
            // CH_ImageY
            // 
            resources.ApplyResources(this.CH_ImageY, "CH_ImageY");
            // 
            // CH_CC
            // 
            resources.ApplyResources(this.CH_CC, "CH_CC");
            // 
            // imageList3
            // 
            this.imageList3.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageList3, "imageList3");
            this.imageList3.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // btn_edit
            // 
            this.btn_edit.AccessibleDescription = null;
            this.btn_edit.AccessibleName = null;
            resources.ApplyResources(this.btn_edit, "btn_edit");
            this.btn_edit.BackgroundImage = null;
            this.btn_edit.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.btn_edit.Name = "btn_edit";
            this.btn_edit.UseVisualStyleBackColor = true;
            this.btn_edit.Click += new System.EventHandler(this.btn_edit_Click);
            // 
            // M_File
            // 
            this.M_File.AccessibleDescription = null;
            this.M_File.AccessibleName = null;
            resources.ApplyResources(this.M_File, "M_File");
            this.M_File.BackgroundImage = null;
            this.M_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.M_File_New,
            this.M_File_Open,
            this.toolStripSeparator1,
            this.M_File_Close,
            this.M_File_Exit});
            this.M_File.Name = "M_File";
            this.M_File.ShortcutKeyDisplayString = null;
            // 
            // M_File_New
            // 
            this.M_File_New.AccessibleDescription = null;
            this.M_File_New.AccessibleName = null;
            resources.ApplyResources(this.M_File_New, "M_File_New");
            this.M_File_New.BackgroundImage = null;
            this.M_File_New.Name = "M_File_New";
            this.M_File_New.ShortcutKeyDisplayString = null;
            this.M_File_New.Click += new System.EventHandler(this.M_File_New_Click);
            // 
            // M_File_Open
            // 
            this.M_File_Open.AccessibleDescription = null;
            this.M_File_Open.AccessibleName = null;
            resources.ApplyResources(this.M_File_Open, "M_File_Open");
            this.M_File_Open.BackgroundImage = null;
            this.M_File_Open.Name = "M_File_Open";
            this.M_File_Open.ShortcutKeyDisplayString = null;
            this.M_File_Open.Click += new System.EventHandler(this.M_File_Open_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.AccessibleDescription = null;
            this.toolStripSeparator1.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // M_File_Close
            // 
            this.M_File_Close.AccessibleDescription = null;
            this.M_File_Close.AccessibleName = null;
            resources.ApplyResources(this.M_File_Close, "M_File_Close");
            this.M_File_Close.BackgroundImage = null;
            this.M_File_Close.Name = "M_File_Close";
            this.M_File_Close.ShortcutKeyDisplayString = null;
            this.M_File_Close.Click += new System.EventHandler(this.M_File_Close_Click);
            // 
            // M_File_Exit
            // 
            this.M_File_Exit.AccessibleDescription = null;
            this.M_File_Exit.AccessibleName = null;
            resources.ApplyResources(this.M_File_Exit, "M_File_Exit");
            this.M_File_Exit.BackgroundImage = null;
            this.M_File_Exit.Name = "M_File_Exit";
            this.M_File_Exit.ShortcutKeyDisplayString = null;
            this.M_File_Exit.Click += new System.EventHandler(this.M_File_Exit_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.AccessibleDescription = null;
            this.menuStrip1.AccessibleName = null;
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.BackgroundImage = null;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.M_File,
            this.M_Set,
            this.M_Operation});
            this.menuStrip1.Name = "menuStrip1";
            // 
            // M_Set
            // 
            this.M_Set.AccessibleDescription = null;
            this.M_Set.AccessibleName = null;
            resources.ApplyResources(this.M_Set, "M_Set");
            this.M_Set.BackgroundImage = null;
            this.M_Set.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.M_Set_Projection,
            this.M_Set_ImportGeoFile,
            this.M_Set_GE});
            this.M_Set.Name = "M_Set";
            this.M_Set.ShortcutKeyDisplayString = null;
            // 
            // M_Set_Projection
            // 
            this.M_Set_Projection.AccessibleDescription = null;
            this.M_Set_Projection.AccessibleName = null;
            resources.ApplyResources(this.M_Set_Projection, "M_Set_Projection");
            this.M_Set_Projection.BackgroundImage = null;
            this.M_Set_Projection.Name = "M_Set_Projection";
            this.M_Set_Projection.ShortcutKeyDisplayString = null;
            this.M_Set_Projection.Click += new System.EventHandler(this.M_Set_Projection_Click);
            // 
            // M_Set_ImportGeoFile
            // 
            this.M_Set_ImportGeoFile.AccessibleDescription = null;
            this.M_Set_ImportGeoFile.AccessibleName = null;
            resources.ApplyResources(this.M_Set_ImportGeoFile, "M_Set_ImportGeoFile");
            this.M_Set_ImportGeoFile.BackgroundImage = null;
            this.M_Set_ImportGeoFile.Name = "M_Set_ImportGeoFile";
            this.M_Set_ImportGeoFile.ShortcutKeyDisplayString = null;
            this.M_Set_ImportGeoFile.Click += new System.EventHandler(this.M_Set_ImportGeoFile_Click);
            // 
            // M_Set_GE
            // 
            this.M_Set_GE.AccessibleDescription = null;
            this.M_Set_GE.AccessibleName = null;
            resources.ApplyResources(this.M_Set_GE, "M_Set_GE");
            this.M_Set_GE.BackgroundImage = null;
            this.M_Set_GE.Name = "M_Set_GE";
            this.M_Set_GE.ShortcutKeyDisplayString = null;
            this.M_Set_GE.Click += new System.EventHandler(this.M_Set_GE_Click);
            // 
            // M_Operation
            // 
            this.M_Operation.AccessibleDescription = null;
            this.M_Operation.AccessibleName = null;
            resources.ApplyResources(this.M_Operation, "M_Operation");
            this.M_Operation.BackgroundImage = null;
            this.M_Operation.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.M_Operation_ZoomIn,
            this.M_Operation_ZoomOut,
            this.M_Operation_Pan,
            this.M_Operation_BackView,
            this.M_Operation_FullCanvas,
            this.toolStripSeparator2,
            this.M_Operation_GetCoord,
            this.M_Operation_Coner});
            this.M_Operation.Name = "M_Operation";
            this.M_Operation.ShortcutKeyDisplayString = null;
            // 
            // M_Operation_ZoomIn
            // 
            this.M_Operation_ZoomIn.AccessibleDescription = null;
            this.M_Operation_ZoomIn.AccessibleName = null;
            resources.ApplyResources(this.M_Operation_ZoomIn, "M_Operation_ZoomIn");
            this.M_Operation_ZoomIn.BackgroundImage = null;
            this.M_Operation_ZoomIn.Name = "M_Operation_ZoomIn";
            this.M_Operation_ZoomIn.ShortcutKeyDisplayString = null;
            this.M_Operation_ZoomIn.Click += new System.EventHandler(this.M_Operation_ZoomIn_Click);
            // 
            // M_Operation_ZoomOut
            // 
            this.M_Operation_ZoomOut.AccessibleDescription = null;
            this.M_Operation_ZoomOut.AccessibleName = null;
            resources.ApplyResources(this.M_Operation_ZoomOut, "M_Operation_ZoomOut");
            this.M_Operation_ZoomOut.BackgroundImage = null;
            this.M_Operation_ZoomOut.Name = "M_Operation_ZoomOut";
            this.M_Operation_ZoomOut.ShortcutKeyDisplayString = null;
            this.M_Operation_ZoomOut.Click += new System.EventHandler(this.M_Operation_ZoomOut_Click);
            // 
            // M_Operation_Pan
            // 
            this.M_Operation_Pan.AccessibleDescription = null;
            this.M_Operation_Pan.AccessibleName = null;
            resources.ApplyResources(this.M_Operation_Pan, "M_Operation_Pan");
            this.M_Operation_Pan.BackgroundImage = null;
            this.M_Operation_Pan.Name = "M_Operation_Pan";
            this.M_Operation_Pan.ShortcutKeyDisplayString = null;
            this.M_Operation_Pan.Click += new System.EventHandler(this.M_Operation_Pan_Click);
            // 
            // M_Operation_BackView
            // 
            this.M_Operation_BackView.AccessibleDescription = null;
            this.M_Operation_BackView.AccessibleName = null;
            resources.ApplyResources(this.M_Operation_BackView, "M_Operation_BackView");
            this.M_Operation_BackView.BackgroundImage = null;
            this.M_Operation_BackView.Name = "M_Operation_BackView";
            this.M_Operation_BackView.ShortcutKeyDisplayString = null;
            this.M_Operation_BackView.Click += new System.EventHandler(this.M_Operation_BackView_Click);
            // 
            // M_Operation_FullCanvas
            // 
            this.M_Operation_FullCanvas.AccessibleDescription = null;
            this.M_Operation_FullCanvas.AccessibleName = null;
            resources.ApplyResources(this.M_Operation_FullCanvas, "M_Operation_FullCanvas");
            this.M_Operation_FullCanvas.BackgroundImage = null;
            this.M_Operation_FullCanvas.Name = "M_Operation_FullCanvas";
            this.M_Operation_FullCanvas.ShortcutKeyDisplayString = null;
            this.M_Operation_FullCanvas.Click += new System.EventHandler(this.M_Operation_FullCanvas_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.AccessibleDescription = null;
            this.toolStripSeparator2.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // M_Operation_GetCoord
            // 
            this.M_Operation_GetCoord.AccessibleDescription = null;
            this.M_Operation_GetCoord.AccessibleName = null;
            resources.ApplyResources(this.M_Operation_GetCoord, "M_Operation_GetCoord");
            this.M_Operation_GetCoord.BackgroundImage = null;
            this.M_Operation_GetCoord.Name = "M_Operation_GetCoord";
            this.M_Operation_GetCoord.ShortcutKeyDisplayString = null;
            this.M_Operation_GetCoord.Click += new System.EventHandler(this.M_Operation_GetCoord_Click);
            // 
            // M_Operation_Coner
            // 
            this.M_Operation_Coner.AccessibleDescription = null;
            this.M_Operation_Coner.AccessibleName = null;
            resources.ApplyResources(this.M_Operation_Coner, "M_Operation_Coner");
            this.M_Operation_Coner.BackgroundImage = null;
            this.M_Operation_Coner.Name = "M_Operation_Coner";
            this.M_Operation_Coner.ShortcutKeyDisplayString = null;
            this.M_Operation_Coner.Click += new System.EventHandler(this.M_Operation_Coner_Click);
            // 
            // sbar
            // 
            this.sbar.AccessibleDescription = null;
            this.sbar.AccessibleName = null;
            resources.ApplyResources(this.sbar, "sbar");
            this.sbar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(186)))), ((int)(((byte)(210)))), ((int)(((byte)(249)))));
            this.sbar.BackgroundImage = null;
            this.sbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.slb_coord,
            this.slb_Map,
            this.pbar});
            this.sbar.Name = "sbar";
            this.sbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            // 
            // slb_coord
            // 
            this.slb_coord.AccessibleDescription = null;
            this.slb_coord.AccessibleName = null;
            resources.ApplyResources(this.slb_coord, "slb_coord");
            this.slb_coord.BackgroundImage = null;
            this.slb_coord.Name = "slb_coord";
            // 
            // slb_Map
            // 
            this.slb_Map.AccessibleDescription = null;
            this.slb_Map.AccessibleName = null;
            resources.ApplyResources(this.slb_Map, "slb_Map");
            this.slb_Map.BackgroundImage = null;
            this.slb_Map.Name = "slb_Map";
            // 
            // pbar
            // 
            this.pbar.AccessibleDescription = null;
            this.pbar.AccessibleName = null;
            resources.ApplyResources(this.pbar, "pbar");
            this.pbar.Name = "pbar";
            // 
            // btn_remove
            // 
            this.btn_remove.AccessibleDescription = null;
            this.btn_remove.AccessibleName = null;
            resources.ApplyResources(this.btn_remove, "btn_remove");
            this.btn_remove.BackgroundImage = null;
            this.btn_remove.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.btn_remove.Name = "btn_remove";
            this.btn_remove.UseVisualStyleBackColor = true;
            this.btn_remove.Click += new System.EventHandler(this.btn_remove_Click);
            // 
            // btn_clear
            // 
            this.btn_clear.AccessibleDescription = null;
            this.btn_clear.AccessibleName = null;
            resources.ApplyResources(this.btn_clear, "btn_clear");
            this.btn_clear.BackgroundImage = null;
            this.btn_clear.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.btn_clear.Name = "btn_clear";
            this.btn_clear.UseVisualStyleBackColor = true;
            this.btn_clear.Click += new System.EventHandler(this.btn_clear_Click);
            // 
            // btn_change
            // 
            this.btn_change.AccessibleDescription = null;
            this.btn_change.AccessibleName = null;
            resources.ApplyResources(this.btn_change, "btn_change");
            this.btn_change.BackgroundImage = null;
            this.btn_change.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.btn_change.Name = "btn_change";
            this.btn_change.UseVisualStyleBackColor = true;
            this.btn_change.Click += new System.EventHandler(this.btn_change_Click);
            // 
            // btn_OK
            // 
            this.btn_OK.AccessibleDescription = null;
            this.btn_OK.AccessibleName = null;
            resources.ApplyResources(this.btn_OK, "btn_OK");
            this.btn_OK.BackgroundImage = null;
            this.btn_OK.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.btn_OK.FlatAppearance.BorderSize = 2;
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            // 
            // PBox_ImageCorrect
            // 
            this.PBox_ImageCorrect.AccessibleDescription = null;
            this.PBox_ImageCorrect.AccessibleName = null;
            resources.ApplyResources(this.PBox_ImageCorrect, "PBox_ImageCorrect");
            this.PBox_ImageCorrect.BackColor = System.Drawing.Color.White;
            this.PBox_ImageCorrect.BackgroundImage = null;
            this.PBox_ImageCorrect.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PBox_ImageCorrect.Font = null;
            this.PBox_ImageCorrect.ImageLocation = null;
            this.PBox_ImageCorrect.Name = "PBox_ImageCorrect";
            this.PBox_ImageCorrect.TabStop = false;
            this.PBox_ImageCorrect.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PBox_ImageCorrect_MouseMove);
            this.PBox_ImageCorrect.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PBox_ImageCorrect_MouseDown);
            this.PBox_ImageCorrect.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PBox_ImageCorrect_MouseUp);
            this.PBox_ImageCorrect.SizeChanged += new System.EventHandler(this.PBox_ImageCorrect_SizeChanged);
            // 
            // tbox_Focus
            // 
            this.tbox_Focus.AccessibleDescription = null;
            this.tbox_Focus.AccessibleName = null;
            resources.ApplyResources(this.tbox_Focus, "tbox_Focus");
            this.tbox_Focus.BackgroundImage = null;
            this.tbox_Focus.Font = null;
            this.tbox_Focus.Name = "tbox_Focus";
            this.tbox_Focus.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbox_Focus_KeyDown);
            // 
            // btn_reCal
            // 
            this.btn_reCal.AccessibleDescription = null;
            this.btn_reCal.AccessibleName = null;
            resources.ApplyResources(this.btn_reCal, "btn_reCal");
            this.btn_reCal.BackgroundImage = null;
            this.btn_reCal.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.btn_reCal.Name = "btn_reCal";
            this.btn_reCal.UseVisualStyleBackColor = true;
            this.btn_reCal.Click += new System.EventHandler(this.btn_reCal_Click);
            // 
            // sfd
            // 
            resources.ApplyResources(this.sfd, "sfd");
            // 
            // ImageFixForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(249)))), ((int)(((byte)(254)))));
            this.BackgroundImage = null;
            this.Controls.Add(this.lv_CtrlPoint);
            this.Controls.Add(this.sbar);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.btn_reCal);
            this.Controls.Add(this.btn_change);
            this.Controls.Add(this.btn_clear);
            this.Controls.Add(this.btn_remove);
            this.Controls.Add(this.btn_edit);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.PBox_ImageCorrect);
            this.Controls.Add(this.tbox_Focus);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "ImageFixForm";
            this.SizeChanged += new System.EventHandler(this.ImageFixForm_SizeChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ImageFixForm_FormClosing);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.sbar.ResumeLayout(false);
            this.sbar.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PBox_ImageCorrect)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// lv_CtrlPoint rows mirror liCorrectedPoint index for index, which the check and edit
        /// handlers rely on.
        /// </summary>
        private System.Windows.Forms.ListView lv_CtrlPoint;
        private System.Windows.Forms.ColumnHeader CH_PointName;
        private System.Windows.Forms.ColumnHeader CH_MapX;
        private System.Windows.Forms.ColumnHeader CH_MapY;
        private System.Windows.Forms.ColumnHeader CH_ImageX;
        private System.Windows.Forms.ColumnHeader CH_ImageY;
        private System.Windows.Forms.ColumnHeader CH_CC;
        private System.Windows.Forms.ImageList imageList3;
        private System.Windows.Forms.Button btn_edit;
        private System.Windows.Forms.ToolStripMenuItem M_File;
        private System.Windows.Forms.ToolStripMenuItem M_File_New;
        private System.Windows.Forms.ToolStripMenuItem M_File_Open;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem M_File_Close;
        private System.Windows.Forms.ToolStripMenuItem M_File_Exit;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.StatusStrip sbar;
        private System.Windows.Forms.Button btn_remove;
        private System.Windows.Forms.Button btn_clear;
        private System.Windows.Forms.Button btn_change;
        private System.Windows.Forms.Button btn_OK;
        private System.Windows.Forms.ToolStripStatusLabel slb_coord;
        private System.Windows.Forms.ToolStripProgressBar pbar;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.PictureBox PBox_ImageCorrect;
        private System.Windows.Forms.ToolStripMenuItem M_Operation;
        private System.Windows.Forms.ToolStripMenuItem M_Operation_ZoomIn;
        private System.Windows.Forms.ToolStripMenuItem M_Operation_ZoomOut;
        private System.Windows.Forms.ToolStripMenuItem M_Operation_Pan;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem M_Operation_GetCoord;
        private System.Windows.Forms.TextBox tbox_Focus;
        private System.Windows.Forms.ToolStripMenuItem M_Operation_FullCanvas;
        private System.Windows.Forms.Button btn_reCal;
        private System.Windows.Forms.SaveFileDialog sfd;
        private System.Windows.Forms.ToolStripStatusLabel slb_Map;
        private System.Windows.Forms.ToolStripMenuItem M_Set;
        private System.Windows.Forms.ToolStripMenuItem M_Set_Projection;
        private System.Windows.Forms.ToolStripMenuItem M_Operation_BackView;
        private System.Windows.Forms.ToolStripMenuItem M_Operation_Coner;
        private System.Windows.Forms.ToolStripMenuItem M_Set_GE;
        private System.Windows.Forms.ToolStripMenuItem M_Set_ImportGeoFile;
    }
}
