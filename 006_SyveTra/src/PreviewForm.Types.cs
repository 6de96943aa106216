/*
 * Holds the preview form's helper types and two timer handlers, plus a raster reader wrapper and
 * two control subclasses. The hover tick turns the cursor position into map coordinates, searches
 * the vector layers in show-style order, and writes a hint into toolTip2; toolTip2_Popup then
 * allows the popup only while cursorCapturePossition is set by that tick. The wheel tick applies
 * the accumulated m_MouseWheelScale around the cursor and redraws. GridImageData wraps a zmp
 * reader for bounds, viewport and bird's-eye images, and for copying a projection block into a
 * side file.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;
using ZenroLor;
using QUADATIA.GIS;
using BeldaVan;
using LordeRia;
using NXPower;
using WHLinquan;
using QUADATIA_GIS_File;
using QUADATIA.ComponentsForm;

namespace SyveTra
{
    public partial class PreviewForm : Form
    {
        #region 记录视图参数的数据结构

        /// <summary>
        /// Pairs a visible map box with the coordinate conversion parameters that produced it, so a
        /// view can be recorded as one value.
        /// </summary>
        private struct ViewStrack
        {
            public EdgeBox SeeBox;
            public CoordConvertParams CParams;

            public ViewStrack(EdgeBox seeBox, CoordConvertParams cParams)
            {
                this.SeeBox = seeBox;
                this.CParams = cParams;
            }
        }

        #endregion 记录视图参数的数据结构

        public delegate void DrawCanvasEndHandle(Graphics g);

        /// <summary>
        /// Tags the event that started a canvas draw. FromMouseMove is the first member, so it is
        /// this enum's default value, not None.
        /// </summary>
        private enum DrawCanvasExecutor
        {
            FromMouseMove,
            FromMouseClick,
            FromMouseDown,
            FromMouseDoubleClick,
            FromMouseUp,
            None,
            FromRedrawBufferMap,
            FromSelectChanged,
        }

        private delegate void NetRoverShowStateChangedHandle();
        private delegate void ReceivedNetInfoHandle();
        private delegate void ReceivedNetObjectHandle();
        public delegate void RedoHandle();
        private delegate void SetMainFormActivedGISRoverNamesHandle(string[] roverNames);
        public delegate void UndoHandle();

        /// <summary>
        /// The timer is disabled first, so each arming gives one search. It exits without searching
        /// while an edit entity is being moved or captured, while a capture is already shown, or
        /// when there are no vector layers.
        /// </summary>
        private void timer_showPros_Tick(object sender, EventArgs e)
        {
            timer_showPros.Enabled = false;
            if (m_EditEntityManager.bMovingEditingEntity || m_EditEntityManager.editEntityCaptureInfo.bCaptureEditingEntity || !cursorCapturePossition.IsEmpty ||
                liVectorLayers == null || liVectorLayers.Count == 0) return;

            PointD pd = VectorLayer.ScreenToClient(currentCParams, cursorCurPos.X, cursorCurPos.Y);

            // The search tolerance is the map width of one pixel times SelectSense. For example,
            // 0.5 map units per pixel with a sense of 4 gives a radius of 2.0.
            double oneDis = VectorLayer.OnePixelDistance(currentCParams).X;
            int IntVisiable = 0;
            string Str_Hint = "";
            // Capture state is cleared before searching, so a miss leaves cursorCapturePossition
            // empty and toolTip2_Popup cancels the hint.
            m_CursorStopCaptureEntity.bInitial = false;
            cursorCapturePossition = new Point();
            // The show styles set the search order. For each style, the inner loop finds the
            // vector layer with the same name.
            foreach (ShowStyle showStyle in liShowStyles)
            {
                #region 按照顺序搜索层
                foreach (VectorLayer layer in liVectorLayers)
                {
                    if (layer.LayerName != showStyle.LayerName) continue;
                    // Layers that the selection form does not allow are skipped and counted in
                    // IntVisiable.
                    if (!frmSelResult.IsCanSelect(showStyle.LayerName, showStyle.Visiable, showStyle.LayerIndex))
                    {
                        IntVisiable++;
                        continue;
                    }
                    //获得选中的实体序号
                    object selPoly = layer.SearchByLocation(new XCoord(pd.X, pd.Y), oneDis * m_WorkOption.SelectSense);
                    // A miss on the matching layer ends the inner loop, so the search moves on to
                    // the next show style.
                    if (selPoly == null)
                    {
                        break;
                    }

                    //捕捉到的实体信息
                    cursorCapturePossition = cursorCurPos;
                    toolTip2.ToolTipTitle = Properties.Resources.Str_Info_type;
                    Str_Hint = "当前选中";

                    Str_Hint += Properties.Resources.Str_Exist_in_layer.PadRight(10, ' ') + "：" + layer.LayerName + "\n";

                    m_CursorStopCaptureEntity.bInitial = true;
                    // Points also list their formatted x, y and height from GetShowStylePosition.
                    // Lines and regions list only their field values.
                    if (layer.ShapeType == ShapeType.Point)
                    {
                        string[] showStylePosition = GetShowStylePosition(((XPoint)selPoly).Coord.X, ((XPoint)selPoly).Coord.Y, ((XPoint)selPoly).Coord.H);
                        Str_Hint += Properties.Resources.Str_Coordinate + "x".PadRight(10, ' ') + "：" + showStylePosition[0] + "\n";
                        Str_Hint += Properties.Resources.Str_Coordinate + "y".PadRight(10, ' ') + "：" + showStylePosition[1] + "\n";
                        Str_Hint += Properties.Resources.Str_Height + "z".PadRight(10, ' ') + "：" + showStylePosition[2] + "\n";
                        m_CursorStopCaptureEntity.EntityID = ((XPoint)selPoly).EntityID;
                        m_CursorStopCaptureEntity.FieldValues = layer.GetPropertyFormID(((XPoint)selPoly).EntityID, false);
                    }
                    else if (layer.ShapeType == ShapeType.Line)
                    {
                        m_CursorStopCaptureEntity.EntityID = ((XLine)selPoly).EntityID;
                        m_CursorStopCaptureEntity.FieldValues = layer.GetPropertyFormID(((XLine)selPoly).EntityID, true);
                    }
                    else if (layer.ShapeType == ShapeType.Region)
                    {
                        m_CursorStopCaptureEntity.EntityID = ((XArea)selPoly).EntityID;
                        m_CursorStopCaptureEntity.FieldValues = layer.GetPropertyFormID(((XArea)selPoly).EntityID, true);
                    }

                    // FieldValues is read by index in step with layer.FieldName, so both must have
                    // the same length.
                    int fieldID = 0;
                    foreach (string fieldName in layer.FieldName)
                    {
                        Str_Hint += (fieldName + "：").PadRight(10, ' ') + "\t" + m_CursorStopCaptureEntity.FieldValues[fieldID++] + "\n";
                    }

                    m_CursorStopCaptureEntity.LayerName = layer.LayerName;
                    m_CursorStopCaptureEntity.ShapeType = layer.ShapeType;

                    toolTip2.SetToolTip(pn_Canvas, Str_Hint);

                    // The search stops at the first hit, so earlier show styles take precedence
                    // over later ones.
                    return;
                }
                #endregion 按照顺序搜索层
            }
        }

        /// <summary>
        /// 当鼠标不是捕获到时，就不弹出显示
        /// </summary>
        private void toolTip2_Popup(object sender, PopupEventArgs e)
        {
            if (cursorCapturePossition.IsEmpty) e.Cancel = true;
        }

        #region 画布变换,包括缩放与平移
        /// <summary>
        /// 鼠标滚轮定时器响应
        /// </summary>
        private void timer_mouseWheel_Tick(object sender, EventArgs e)
        {
            // Stopping the timer lets a burst of wheel events end in one zoom using the
            // accumulated scale.
            timer_mouseWheel.Stop();
            CoordConvertParams cParams = currentCParams;
            cParams.FileToCanvasScale *= m_MouseWheelScale;
            // Zooming around the cursor: the new offset is s·old − (s−1)·cursor. DeltaX pairs with
            // cursor Y and DeltaY with cursor X. With s=2, DeltaX=10 and cursor Y=100, DeltaX
            // becomes 20−100 = −80. With cursor X=50 and DeltaY=5, DeltaY becomes −50+10 = −40.
            cParams.DeltaX = m_MouseWheelScale * cParams.DeltaX - (m_MouseWheelScale - 1) * cursorCurPos.Y;
            cParams.DeltaY = (1 - m_MouseWheelScale) * cursorCurPos.X + m_MouseWheelScale * cParams.DeltaY;
            // The panel's bottom-left and top-right corners give the new visible map box.
            PointD originD = VectorLayer.ScreenToClient(cParams, 0, pn_Canvas.Height);
            PointD mostD = VectorLayer.ScreenToClient(cParams, pn_Canvas.Width, 0);

            // Zooming out is refused once the vertical map extent would exceed 4·Math.PI. The
            // current view is kept and only the status text changes.
            if (m_MouseWheelScale < 1 && mostD.Y - originD.Y > 4 * Math.PI)
            {
                lb_CurrentCoord.Text = Properties.Resources.Str_TooZoomLimit;
                return;
            }

            currentCParams = cParams;
            currentShowBox = new EdgeBox(originD.X, originD.Y, mostD.X, mostD.Y);

            // Pan offsets and the wheel scale are reset, so the next wheel burst starts from a
            // factor of 1.
            m_PanX = m_PanY = m_oldPanX = m_oldPanY = 0;
            m_MouseWheelScale = 1;

            ReadAndDraw();
        }
        #endregion 画布变换
    }

    #region 栅格图像数据结构

    /// <summary>
    /// Reads zmp raster files through ZMPRead. It keeps the path so the reader can be closed and
    /// reopened around direct file access.
    /// </summary>
    internal class GridImageData
    {
        /// <summary>
        /// DamAddress is the file offset where GetProjection reads an 8-byte block address followed
        /// by a 4-byte block length.
        /// </summary>
        private const long DamAddress = 86L;
        private const long CtrlPtsAddress = 98L;

        public string LayerName;
        private QUADATIA.ImageProcess.ZMPRead zmpRead;
        private EdgeBox m_LayerBound = new EdgeBox();
        private string zmpPath = "";

        /// <summary>
        /// 是否栅格图层文件：这些扩展名都按 zmp 格式读（FrmV2G 和 RalvaTra 写 .zmp）
        /// </summary>
        public static bool IsImageFile(string file)
        {
            // The extension check ignores case because it lowercases the extension first.
            return Array.IndexOf(new string[] { ".zmp", ".whj", ".img", ".grd" }, Path.GetExtension(file).ToLower()) >= 0;
        }

        public EdgeBox LayerBound
        {
            // The bound is computed on first read while empty. GetImage reads the backing field
            // directly, so it clips against the real bound only after this property has been read.
            get { if (m_LayerBound.IsEmpty()) m_LayerBound = GetBound(); return m_LayerBound; }
        }

        /// <summary>
        /// 打开zmp文件
        /// </summary>
        /// <param name="imgPath"></param>
        /// <returns></returns>
        public bool OpenFile(string imgPath)
        {
            // The path and layer name are stored before the reader is checked. On a failed GetMark
            // the method shows a message and returns false, but the reader stays assigned.
            zmpPath = imgPath;
            LayerName = Path.GetFileNameWithoutExtension(imgPath);
            zmpRead = new QUADATIA.ImageProcess.ZMPRead(imgPath, 0);
            if (!zmpRead.GetMark())
            {
                MessageBox.Show(Properties.Resources.Str_MsgImageNoFix, Properties.Resources.Str_MsgInfomation, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取显示的图片
        /// </summary>
        /// <param name="showBox"></param>
        /// <param name="screenBox"></param>
        /// <returns></returns>
        public Image GetImage(EdgeBox showBox, System.Drawing.Rectangle screenBox)
        {
            try
            {
                Image bitMap = null;
                // The reader takes the box edges in the order Ymin, Xmax, Ymax, Xmin, matching the
                // swapped axes used in GetBound.
                bitMap = zmpRead.GetImage(screenBox.Width, screenBox.Height, showBox.Ymin, showBox.Xmax, showBox.Ymax, showBox.Xmin);
                // When the view reaches past the layer's Xmin or Ymax, only the part of the image
                // up to the layer corner is kept.
                if (showBox.Xmin < m_LayerBound.Xmin || showBox.Ymax > m_LayerBound.Ymax)
                {
                    CoordConvertParams cParams = VectorLayer.GetConvertParams(showBox, new EdgeBox(0, 0, screenBox.Width, screenBox.Height));
                    Point specPoint = VectorLayer.ClientToScreen(cParams, m_LayerBound.Xmin, m_LayerBound.Ymax);
                    Rectangle rectS = new Rectangle();
                    rectS.Width = bitMap.Width;
                    rectS.Height = bitMap.Height;
                    // Map Y runs across the screen's X axis, so a view past Ymax trims the width
                    // and a view past Xmin trims the height. A corner at (120, 80) gives 121
                    // pixels wide or 81 high. The same top-left rectangle is used as source and
                    // destination.
                    if (showBox.Ymax > m_LayerBound.Ymax) rectS.Width = specPoint.X + 1;
                    if (showBox.Xmin < m_LayerBound.Xmin) rectS.Height = specPoint.Y + 1;
                    Image bitMapTrim = new Bitmap(rectS.Width, rectS.Height);
                    Graphics g = Graphics.FromImage(bitMapTrim);
                    g.DrawImage(bitMap, rectS, rectS, GraphicsUnit.Pixel);
                    g.Dispose();
                    bitMap.Dispose();
                    return bitMapTrim;
                }
                return bitMap;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        ///  鸟瞰图
        /// </summary>
        /// <param name="showBox"></param>
        /// <param name="screenBox"></param>
        /// <returns></returns>
        public Image GetBirdEyeImage(EdgeBox showBox, System.Drawing.Rectangle screenBox)
        {
            try
            {
                Image bitMap = null;
                // GetFullImage is called with the same arguments before GetImage; only GetImage's
                // result is returned.
                zmpRead.GetFullImage(screenBox.Width, screenBox.Height, showBox.Ymin, showBox.Xmax, showBox.Ymax, showBox.Xmin);
                bitMap = zmpRead.GetImage(screenBox.Width, screenBox.Height, showBox.Ymin, showBox.Xmax, showBox.Ymax, showBox.Xmin);
                return bitMap;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 获取范围
        /// </summary>
        /// <returns></returns>
        private EdgeBox GetBound()
        {
            double Xmax, Ymax, Xmin, Ymin;
            Xmax = Ymax = Xmin = Ymin = 0;
            // The reader fills its ref arguments in the order Ymax, Xmax, Ymin, Xmin.
            zmpRead.GetImageXYSize(ref Ymax, ref Xmax, ref Ymin, ref Xmin);
            return new EdgeBox(Xmin, Ymin, Xmax, Ymax);
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            if (zmpRead != null) zmpRead.Dispose();
        }

        /// <summary>
        /// 获得当前地点的投影信息
        /// </summary>
        /// <returns>返回提取的投影文件名</returns>
        public string GetProjection()
        {
            // The reader is disposed first so the file can be opened for read/write. The
            // projection block is then copied to a .HD file in the startup folder, and the reader
            // is reopened.
            FileStream fs = null;
            try
            {
                if (zmpRead != null)
                {
                    try
                    {
                        zmpRead.Dispose();
                    }
                    catch { ; }
                }

                fs = new FileStream(zmpPath, FileMode.Open, FileAccess.ReadWrite);
                BinaryReader br = new BinaryReader(fs);
                fs.Seek(DamAddress, SeekOrigin.Begin);
                long damadd = br.ReadInt64();           //影响读取数据块地址
                UInt32 nlength = br.ReadUInt32();       //影响读取数据块长度
                fs.Seek(damadd, SeekOrigin.Begin);
                // The block's first two bytes are skipped and subtracted from the length, so
                // nlength−2 bytes are copied.
                br.ReadByte();
                br.ReadByte();

                //获得投影块信息
                byte[] LocInfo = br.ReadBytes((int)nlength - 2);

                //改变投影文件
                String strFilePath = Application.StartupPath + @"\" + Properties.Resources.Str_China + Path.GetFileNameWithoutExtension(zmpPath) + @".HD";
                // FileMode.Create overwrites an existing .HD file of the same name.
                FileStream NewLoc = new FileStream(strFilePath, FileMode.Create, FileAccess.ReadWrite);
                NewLoc.Write(LocInfo, 0, LocInfo.Length);
                NewLoc.Close();

                br.Close();
                fs.Close();

                zmpRead = new QUADATIA.ImageProcess.ZMPRead(zmpPath, 0);
                return strFilePath;
            }
            catch
            {
                // On failure the stream is closed and the reader reopened, so later image calls
                // can still work. The method returns an empty path.
                if (fs != null) fs.Close();
                try
                {
                    zmpRead = new QUADATIA.ImageProcess.ZMPRead(zmpPath, 0);
                }
                catch { ; }
                MessageBox.Show(@"当前文件的投影文件属性被锁定，清更改文件属性后重新打开");
                return "";
            }
        }
    }

    #endregion 栅格图像数据结构

    public class MyListView : ListView
    {
        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        public MyListView()
        {

            InitializeComponent();
        }
        /// <summary>
        /// This constructor registers the control with the given container, so the container
        /// disposes it along with its other components.
        /// </summary>
        public MyListView(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        //用于禁用滚动条时仍然获取滚轮事件的实现
        private const int WM_HSCROLL = 0x114;
        private const int WM_VSCROLL = 0x115;
        protected override void WndProc(ref Message m)
        {

            // A horizontal or vertical scroll message gives the list focus before default
            // handling.
            if (m.Msg == WM_HSCROLL || m.Msg == WM_VSCROLL)
                this.Focus();
            base.WndProc(ref m);
        }
    }

    /// <summary>
    /// MyPanel 在Paint事件中绘制位相关，所以进行设置
    /// </summary>
    public class MyPanel : Panel
    {
        /// <summary>
        /// 画布的 Graphics：告诉 XOR 画法（GDI32）它画在这个窗口上
        /// </summary>
        public new Graphics CreateGraphics()
        {
            // The Graphics is bound to this panel so the GDI32 XOR drawing targets this window.
            Graphics g = base.CreateGraphics();
            GDI32.GDI32.BindGraphics(g, this);
            return g;
        }

        /// <summary>
        /// base.OnPaint is not called, so handlers attached to this panel's Paint event are not
        /// raised.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)//重写后为空
        {
        }
        protected override void OnPaintBackground(PaintEventArgs e)//还是绘制背景
        {
            if (this.BackgroundImage == null)
            {
                base.OnPaintBackground(e);
                return;
            }
            // A background image is drawn once at the top-left at its own size, without tiling or
            // stretching.
            e.Graphics.DrawImage(this.BackgroundImage, 0, 0);
        }
    }
}
