/*
 * Lets the user split a map into a grid of tiles on a scaled preview, then renders each tile to
 * disk as an image, a zmp file with georeferencing, or both. The constructor draws a faded
 * thumbnail through one callback and keeps the other callback for full-size rendering. SetShowImg
 * recomposes the canvas from the thumbnail, the divider lists liX and liY, the oversize marks from
 * CheckArea and the excluded cells. Mouse handlers and the row, column and automatic-split
 * controls edit the dividers, all in canvas pixels. btn_OK_Click maps every cell that is not
 * excluded to output pixels and runs ExportAnArea for it on a worker thread, which reports back
 * through BeginInvoke and Invoke. CM_Export_Click does the same for one cell on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using QUADATIA.ImageProcess;
using System.Drawing.Imaging;
using QUADATIA.CoordLib;
using System.Globalization;
using SyveTra.Properties;

namespace SyveTra
{
    public partial class FrmV2G : Form
    {
        /// <summary>
        /// Used both for the thumbnail callback in the constructor and for the full-size callback
        /// that ExportAnArea calls; each call receives a Graphics, conversion parameters, a map box
        /// and the target rectangle.
        /// </summary>
        public delegate void DrawMapHandle(Graphics g, ZenroLor.CoordConvertParams cParams, ZenroLor.EdgeBox showMBR, Rectangle rect);
        /// <summary>
        /// Holds the thumbnail callback only while the constructor draws imgMap, then the full-size
        /// one for every export.
        /// </summary>
        DrawMapHandle DrawMap;
        /// <summary>
        /// Invoked through BeginInvoke from the export thread, so tinting a finished cell happens
        /// on the UI thread.
        /// </summary>
        delegate void FinishedCraateOneHandle(Rectangle rect);
        FinishedCraateOneHandle FinishedCraateOne;
        delegate void FinishedCreateHandle();
        /// <summary>
        /// The callback fills B and L with display strings for a map position; pn_canvas_MouseMove
        /// shows them in lb_x and lb_y.
        /// </summary>
        public delegate void GetClientPosHandle(ZenroLor.PointD pos, ref string B, ref string L);
        GetClientPosHandle GetClientPos;
        /// <summary>
        /// imgMap holds the faded thumbnail of the map area only, sized to pnRect. showMap is the
        /// whole canvas, rebuilt from imgMap by SetShowImg and tinted in place by
        /// FinishedCreateOneRect.
        /// </summary>
        Image imgMap = null, showMap = null;
        ImageFormat saveImgFormat = ImageFormat.Jpeg;
        /// <summary>
        /// width and height are the output size in pixels of the whole map, kept at pnRect's aspect
        /// ratio. row and col are the last counts applied, needed to find and remove the evenly
        /// spaced lines they produced.
        /// </summary>
        int width, height, row, col;
        ZenroLor.CoordConvertParams cParams = new ZenroLor.CoordConvertParams();
        ZenroLor.EdgeBox showMBR = new ZenroLor.EdgeBox();
        ZenroLor.EdgeBox mapMBR = new ZenroLor.EdgeBox();
        Rectangle pnRect = new Rectangle();
        /// <summary>
        /// True while a divider is being dragged; set in pn_canvas_MouseDown and cleared in
        /// pn_canvas_MouseUp.
        /// </summary>
        bool bAddVLine = false, bAddHLine = false;
        /// <summary>
        /// Canvas x positions of vertical dividers and y positions of horizontal ones, kept
        /// ascending by InsertCoord; GetWidth, GetHeight, CheckArea and every cell loop depend on
        /// that order.
        /// </summary>
        List<int> liX = new List<int>(), liY = new List<int>();
        /// <summary>
        /// Projection bytes captured once by CraetDamBuffer and appended to every zmp by
        /// WriteProjection.
        /// </summary>
        byte[] m_damBuffers = new byte[1];
        /// <summary>
        /// Each ValueChanged handler clears the other's flag while it writes the partner control,
        /// so the two handlers do not call back into each other.
        /// </summary>
        bool beChangeWidth = true;
        bool beChangeHeight = true;
        /// <summary>
        /// Marks for columns and rows whose output size exceeds 10001 pixels, rebuilt by CheckArea
        /// on every SetShowImg; btn_OK_Click refuses to export while the list is non-empty.
        /// </summary>
        List<Rectangle> liTooLargeRect = new List<Rectangle>();
        GDI32.GDI32 gdi32 = new GDI32.GDI32();
        /// <summary>
        /// Last drawn position of the dragged line; a zero coordinate means nothing has been drawn
        /// on that axis yet.
        /// </summary>
        Point oldPt = new Point();
        /// <summary>
        /// panX is the horizontal slack between the drawing area and the map's drawn width, split
        /// evenly on both sides. The four edges bound the map area on the canvas, e.g. lEdge = 30 +
        /// panX / 2 and rEdge = lEdge + pnRect.Width.
        /// </summary>
        int panX, lEdge, tEdge, rEdge, bEdge;
        ZenroLor.PointD clientPos = new ZenroLor.PointD();
        string clientPosStrX = "";
        string clientPosStrY = "";
        double xScale, yScale;//当前比例尺与地图比例尺的比值
        /// <summary>
        /// Worker started by btn_OK_Click; OnFormClosing checks it.
        /// </summary>
        Thread thCreateImage;
        /// <summary>
        /// 存储不需执行的区域
        /// </summary>
        List<Rectangle> liGetOutRect = new List<Rectangle>();
        /// <summary>
        /// Last cursor position over the canvas, recorded on every move; the context menu actions
        /// use it to find the cell they act on.
        /// </summary>
        Point m_MousePos = new Point();
        /// <summary>
        /// Index into liGetOutRect of the excluded cell under the cursor when the context menu
        /// opened, or -1; decides whether CM_SetNo adds or removes.
        /// </summary>
        int inGetOutRect = -1;
        public FrmV2G(DrawMapHandle drawMapCallBack, DrawMapHandle drawThumbMapCallBack, GetClientPosHandle getClientPosCallBack, ZenroLor.EdgeBox allMBR, QUADATIADatumPar datumPar)
        {
            InitializeComponent();
            GetClientPos = getClientPosCallBack;
            cmbox_imageformat.Text = cmbox_imageformat.Items[0].ToString();
            // The projection is serialised here once, so every zmp written later can copy the same
            // bytes.
            CraetDamBuffer(datumPar);
            mapMBR = allMBR; showMBR = allMBR;
            // Example: a map box 2 by 1 with a 400-pixel-wide canvas asks for a canvas 200 pixels
            // high, so h is the difference between that and the current height, and it is added to
            // the form height.
            double ratio = allMBR.Width / allMBR.Height;
            int h = (int)(pn_canvas.Width / ratio - pn_canvas.Height);
            Height += h;
            // When that exceeds the primary screen, the form is capped 100 pixels under the screen
            // height and its width is set from the same ratio.
            if (Height > Screen.PrimaryScreen.Bounds.Height)
            {
                Height = Screen.PrimaryScreen.Bounds.Height - 100;
                Width = (int)(Height * ratio);
            }
            // The drawing area leaves 30 pixels at the top and left (15 of ruler plus a margin)
            // and 15 at the right and bottom.
            pnRect = new Rectangle(0, 0, pn_canvas.Width - 45, pn_canvas.Height - 45);
            width = (int)num_width.Value;
            // The flag keeps num_hegith_ValueChanged from recomputing width while the height is
            // written; for a 400 by 300 area and width 10000, the height becomes 7500.
            beChangeHeight = false;
            height = (int)(width / (pnRect.Width * 1.0 / pnRect.Height));
            num_hegith.Value = height;
            beChangeHeight = true;
            row = (int)num_row.Value;
            col = (int)num_col.Value;
            // Fits showMBR into the drawing area. p is the screen point of the map's top-left
            // corner (Xmax, Ymin) and p1 that of its bottom-right corner (Xmin, Ymax).
            ZenroLor.VectorLayer.GetFullCanvasCParams(ref cParams, ref showMBR, pnRect);
            var p = ZenroLor.VectorLayer.ClientToScreen(cParams, allMBR.Xmax, allMBR.Ymin);
            var p1 = ZenroLor.VectorLayer.ClientToScreen(cParams, allMBR.Xmin, allMBR.Ymax);
            // p1.X - p.X is the map's drawn width, so panX is the unused width. p.X is then taken
            // off DeltaY so the map's left edge lands at screen x 0, and pnRect is narrowed to the
            // map's width.
            panX = p.X + pn_canvas.Width - 45 - p1.X;
            cParams.DeltaY -= p.X;
            pnRect.Width -= panX;
            lEdge = 30 + panX / 2;
            tEdge = 30;
            rEdge = pn_canvas.Width - 15 - panX / 2;
            bEdge = pn_canvas.Height - 15;
            // imgMap is exactly the map's size on the canvas; SetShowImg places it at (30 + panX /
            // 2, 30).
            imgMap = new Bitmap(pn_canvas.Width - 45 - panX, pn_canvas.Height - 45);
            showMap = new Bitmap(pn_canvas.Width, pn_canvas.Height);
            var g = Graphics.FromImage(imgMap);
            g.Clear(Color.White);
            // The thumbnail callback draws once, and a white fill at alpha 150 fades the result so
            // dividers and marks stand out against it.
            DrawMap = drawThumbMapCallBack;
            DrawMap(g, cParams, showMBR, pnRect);
            g.FillRectangle(new SolidBrush(Color.FromArgb(150, Color.White)), pnRect);
            g.Dispose();
            SetShowImg();
            // From here on, DrawMap renders full-size tiles.
            DrawMap = drawMapCallBack;
            FinishedCraateOne = new FinishedCraateOneHandle(FinishedCreateOneRect);
            xScale = mapMBR.Height / pnRect.Height;
            yScale = mapMBR.Width / pnRect.Width;
        }

        /// <summary>
        /// Rebuilds the canvas from scratch in layers: thumbnail and border, green dividers,
        /// rulers, red oversize marks and grey excluded cells. Anything drawn on showMap since the
        /// last rebuild, such as the green tints of finished cells, is wiped.
        /// </summary>
        void SetShowImg()
        {
            if (showMap == null) return;
            Graphics g = Graphics.FromImage(showMap);
            g.Clear(Color.White);
            g.DrawImage(imgMap, new Point(panX / 2 + 30, 30));
            //绘制地图边框
            g.DrawRectangle(Pens.LightGray, new Rectangle(30 + panX / 2, 30, pnRect.Width, pnRect.Height));
            //绘制分割线
            if (liX.Count > 0 || liY.Count > 0)
            {
                // Dividers run from y 30 to bEdge and from the map's left edge to rEdge, so they
                // stay inside the map area and do not cross the rulers.
                gdi32.PenColor = Color.Green;
                gdi32.StartDrawManyEntity(g);
                for (int i = 0; i < liX.Count; i++)
                    gdi32.DrawLine(new Point(liX[i], 30), new Point(liX[i], bEdge));
                for (int i = 0; i < liY.Count; i++)
                    gdi32.DrawLine(new Point(30 + panX / 2, liY[i]), new Point(rEdge, liY[i]));
                gdi32.FinishedDrawManyEntity(g);
            }
            //绘制刻度尺
            g.FillRectangle(Brushes.LightGray, new Rectangle(0, 0, 15, pn_canvas.Height));
            // The ruler strips are 15 pixels wide along the top and left; pn_canvas_MouseDown
            // treats a press inside them as the start of a new divider.
            g.FillRectangle(Brushes.LightGray, new Rectangle(0, 0, pn_canvas.Width, 15));
            g.FillRectangle(Brushes.Gray, new Rectangle(0, 0, 15, 15));
            Pen pen = new Pen(Color.White);
            int b = 30 + panX / 2;
            // Ticks start at the map's left edge and top and come every 5 canvas pixels, with a
            // longer one every 25; e.g. i = 50 gives a 10-pixel tick at x = b + 50.
            for (int i = 0; i < pnRect.Width; i += 5)
            {
                if (i % 25 == 0)
                    g.DrawLine(pen, i + b, 0, i + b, 10);
                else
                    g.DrawLine(pen, i + b, 0, i + b, 5);
            }
            for (int i = 0; i < pnRect.Height; i += 5)
            {
                if (i % 25 == 0)
                    g.DrawLine(pen, 0, i + 30, 10, i + 30);
                else
                    g.DrawLine(pen, 0, i + 30, 5, i + 30);
            }
            //如果小块过大则填充颜色说明
            if (!CheckArea())
            {
                // CheckArea runs on every redraw, so the red marks always follow the current
                // dividers and output size.
                SolidBrush brush = new SolidBrush(Color.FromArgb(100, Color.Red));
                for (int i = 0; i < liTooLargeRect.Count; i++)
                    g.FillRectangle(brush, liTooLargeRect[i]);
                brush.Dispose();
            }
            //绘制不需要的区域
            if (liGetOutRect.Count != 0)
            {
                SolidBrush brush = new SolidBrush(Color.FromArgb(100, Color.Gray));
                for (int i = 0; i < liGetOutRect.Count; i++)
                    g.FillRectangle(brush, liGetOutRect[i]);
                brush.Dispose();
            }
            g.Dispose();
            // Refresh repaints at once, including when the same bitmap is reassigned.
            pn_canvas.BackgroundImage = showMap;
            pn_canvas.Refresh();
        }

        /// <summary>
        /// Keeps the output at pnRect's aspect ratio: height = width × pnRect.Height /
        /// pnRect.Width, truncated. The canvas is then redrawn so the oversize marks follow the new
        /// size.
        /// </summary>
        private void num_width_ValueChanged(object sender, EventArgs e)
        {
            if (beChangeWidth)
            {
                beChangeHeight = false;
                width = (int)num_width.Value;
                height = (int)(width / (pnRect.Width * 1.0 / pnRect.Height));
                num_hegith.Value = height;
                SetShowImg();
                beChangeHeight = true;
            }
        }

        /// <summary>
        /// Mirror of num_width_ValueChanged: width = height × pnRect.Width / pnRect.Height,
        /// truncated.
        /// </summary>
        private void num_hegith_ValueChanged(object sender, EventArgs e)
        {
            if (beChangeHeight)
            {
                beChangeWidth = false;
                height = (int)num_hegith.Value;
                width = (int)(height * (pnRect.Width * 1.0 / pnRect.Height));
                num_width.Value = width;
                SetShowImg();
                beChangeWidth = true;
            }
        }

        /// <summary>
        /// Replaces the evenly spaced horizontal dividers of the old row count with those of the
        /// new one, leaving dividers placed by hand. Positions use integer division: a 300-pixel
        /// area with 3 rows gives lines at 130 and 230.
        /// </summary>
        private void num_row_ValueChanged(object sender, EventArgs e)
        {
            int y, index = 0;
            for (int i = 1; i < row; i++)
            {
                y = pnRect.Height / row * i + 30;
                // IndexOf takes the first match, so a hand-placed divider at the same position can
                // be the one removed.
                index = liY.IndexOf(y);
                if (index >= 0) liY.RemoveAt(index);
            }
            row = (int)num_row.Value;
            for (int i = 1; i < row; i++)
            {
                y = pnRect.Height / row * i + 30;
                InsertCoord(y, ref liY);
            }
            SetShowImg();
        }

        /// <summary>
        /// Column counterpart of num_row_ValueChanged, with positions offset by the map's left
        /// edge, 30 + panX / 2.
        /// </summary>
        private void num_col_ValueChanged(object sender, EventArgs e)
        {
            int x, index = 0;
            for (int i = 1; i < col; i++)
            {
                x = pnRect.Width / col * i + 30 + panX / 2;
                index = liX.IndexOf(x);
                if (index >= 0) liX.RemoveAt(index);
            }
            col = (int)num_col.Value;
            for (int i = 1; i < col; i++)
            {
                x = pnRect.Width / col * i + 30 + panX / 2;
                InsertCoord(x, ref liX);
            }
            SetShowImg();
        }
        //检查分块，如果面积超出则将超标的添加到liTooLargeRect
        bool CheckArea()
        {
            // Boundaries are the map's left edge, the dividers and the right edge, and temp is
            // output pixels per canvas pixel. Width 25000 over 400 canvas pixels gives 62.5, so a
            // 161-pixel column (10062.5) is marked and a 160-pixel one (10000) is not.
            liTooLargeRect.Clear();
            int y0 = 30;
            List<int> liCoordX = new List<int>();
            liCoordX.Add(panX / 2 + 30);
            liCoordX.AddRange(liX);
            liCoordX.Add(pnRect.Width + panX / 2 + 30);
            float temp = width * 1.0f / pnRect.Width;
            for (int i = 0; i < liCoordX.Count - 1; i++)
            {
                if ((liCoordX[i + 1] - liCoordX[i]) * temp > 10001)
                {
                    // A column's mark is a 5-pixel strip at y 20, between the top ruler and the
                    // map; CM_Export_Click recognises column marks by that y.
                    Rectangle rect = new Rectangle(liCoordX[i], 20, liCoordX[i + 1] - liCoordX[i], 5);
                    liTooLargeRect.Add(rect);
                }
            }
            int x01 = 30 + panX / 2;
            List<int> liCoordY = new List<int>();
            liCoordY.Add(30);
            liCoordY.AddRange(liY);
            liCoordY.Add(pnRect.Height + 30);
            float temp1 = height * 1.0f / pnRect.Height;
            for (int i = 0; i < liCoordY.Count - 1; i++)
            {
                if ((liCoordY[i + 1] - liCoordY[i]) * temp1 > 10001)
                {
                    // A row's mark is a 5-pixel strip 12 pixels left of the map, and y0 tracks the
                    // row's top.
                    Rectangle rect = new Rectangle(x01 - 12, y0, 5, liCoordY[i + 1] - liCoordY[i]);
                    liTooLargeRect.Add(rect);
                }
                y0 = liCoordY[i + 1];
            }
            if (liTooLargeRect.Count == 0) return true;
            return false;
        }

        /// <summary>
        /// Checks run in order: at least one output type, then an existing folder (offering the
        /// folder dialog), then no oversize cell. Only after all of them pass are the controls
        /// disabled and the worker started.
        /// </summary>
        private void btn_OK_Click(object sender, EventArgs e)
        {
            if (!chbox_saveimg.Checked && !chbox_savezmp.Checked)
            {
                MessageBox.Show(Resources.Msg_Choose_image_type);
                return;
            }
            if (!Directory.Exists(tbox_save.Text))
            {
                MessageBox.Show(Resources.Msg_Provide_path);
                if (folderBrowserDialog1.ShowDialog() == DialogResult.Cancel) return;
                tbox_save.Text = folderBrowserDialog1.SelectedPath;
            }
            if (liTooLargeRect.Count != 0)
            {
                MessageBox.Show(Resources.Msg_Resize_rect);
                return;
            }
            string savePath = tbox_save.Text;
            string bmpPath = "";
            bool bsavezmp = chbox_savezmp.Checked;
            bool bsaveimg = chbox_saveimg.Checked;
            // Every input is disabled while the worker reads the dividers and settings; Finished
            // turns them back on.
            pbar.Visible = true; pbar.Value = 0;
            gbox_custom.Enabled = gbox_scale.Enabled =
                pn_canvas.Enabled = btn_OK.Enabled = btn_change.Enabled = btn_cancel.Enabled = rbth_customscale.Enabled =
                rbtn_customize.Enabled = rbtn_exitscale.Enabled = chbox_saveimg.Enabled =
                chbox_savezmp.Enabled = cmbox_existscale.Enabled = cmbox_imageformat.Enabled = rbtn_sacle.Enabled = false;
            thCreateImage = new Thread(() =>
                {
                    // Resource lookups on this thread, including the control-point names written
                    // by WriteCtrlPoints, then use ru-RU.
                    if (Thread.CurrentThread.CurrentUICulture.Name != "ru-RU")
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo("ru-RU");
                    List<int> liCoordX = new List<int>();
                    liCoordX.Add(30 + panX / 2);
                    liCoordX.AddRange(liX);
                    liCoordX.Add(pnRect.Width + 30 + panX / 2);
                    // temp and temp1 convert canvas pixels to output pixels, horizontally and
                    // vertically.
                    float temp = width * 1.0f / pnRect.Width;
                    List<int> liCoordY = new List<int>();
                    liCoordY.Add(30);
                    liCoordY.AddRange(liY);
                    liCoordY.Add(pnRect.Height + 30);
                    float temp1 = height * 1.0f / pnRect.Height;
                    var zCPs = new ZenroLor.CoordConvertParams();
                    // zCPs maps the full output image the way the constructor maps the canvas,
                    // with the map's left edge moved to 0.
                    ZenroLor.VectorLayer.GetFullCanvasCParams(ref zCPs, ref showMBR, new Rectangle(0, 0, width, height));
                    var p = ZenroLor.VectorLayer.ClientToScreen(zCPs, showMBR.Xmax, showMBR.Ymin);
                    zCPs.DeltaY -= p.X;
                    var cPs = zCPs;
                    for (int i = 0; i < liCoordX.Count - 1; i++)
                    {
                        // Each column's conversion shifts by the previous column's output width,
                        // computed by the same truncating expression as that column's w, so
                        // neighbouring tiles meet without a gap or overlap. Example: with temp
                        // 62.5, columns of 160 and 120 canvas pixels give w 10000 then 7500, and
                        // column 1 starts 10000 output pixels in.
                        int w = (int)((liCoordX[i + 1] - liCoordX[i]) * temp);
                        if (i != 0) zCPs.DeltaY -= (int)((liCoordX[i] - liCoordX[i - 1]) * temp);
                        zCPs.DeltaX = cPs.DeltaX;
                        // DeltaX restarts from cPs for each column and then steps down by each
                        // row's output height in the same way.
                        for (int j = 0; j < liCoordY.Count - 1; j++)
                        {
                            int h = (int)((liCoordY[j + 1] - liCoordY[j]) * temp1);
                            if (j != 0) zCPs.DeltaX -= (int)((liCoordY[j] - liCoordY[j - 1]) * temp1);
                            bool beOut = false;
                            for (int k = 0; k < liGetOutRect.Count; k++)
                            {
                                // x holds the row's centre and y the column's, so Contains(y, x)
                                // tests the cell's centre point. A cell is skipped when its centre
                                // falls in any excluded rectangle.
                                int x = (liCoordY[j + 1] + liCoordY[j]) / 2;
                                int y = (liCoordX[i + 1] + liCoordX[i]) / 2;
                                if (liGetOutRect[k].Contains(y, x))
                                {
                                    beOut = true;
                                    break;
                                }
                            }
                            if (!beOut)
                            {
                                // Tiles are named column_row, e.g. 2_1.bmp for the third column
                                // and second row; ExportAnArea swaps the extension as needed.
                                bmpPath = Path.Combine(savePath, i + "_" + j + ".bmp");

                                ZenroLor.EdgeBox zShowBox = new ZenroLor.EdgeBox();
                                // The top-left corner of a tile maps to (Xmax, Ymin) and the
                                // bottom-right to (Xmin, Ymax). Map X runs down the canvas and map
                                // Y across it. The box is the tile's own extent under zCPs, the one
                                // ExportAnArea writes into the zmp, so images drawn from the box
                                // land where the tile says.
                                var maxP = ZenroLor.VectorLayer.ScreenToClient(zCPs, 0, 0);
                                zShowBox.Xmax = maxP.X; zShowBox.Ymin = maxP.Y;
                                var minP = ZenroLor.VectorLayer.ScreenToClient(zCPs, w, h);
                                zShowBox.Xmin = minP.X; zShowBox.Ymax = minP.Y;
                                ExportAnArea(zCPs, zShowBox, bsavezmp, bsaveimg, w, h, bmpPath);
                                var rect = new Rectangle(liCoordX[i], liCoordY[j], liCoordX[i + 1] - liCoordX[i], liCoordY[j + 1] - liCoordY[j]);
                                // BeginInvoke queues the tint without waiting, so the worker goes
                                // straight on to the next tile.
                                this.BeginInvoke(FinishedCraateOne, rect);
                            }
                        }
                    }
                    // Queued after every tile's tint, so Finished runs last and its redraw clears
                    // the tints.
                    this.BeginInvoke(new FinishedCreateHandle(Finished));
                });
            thCreateImage.Start();
        }

        /// <summary>
        /// Renders one tile of w by h pixels through DrawMap and writes it as a zmp, as an image in
        /// saveImgFormat, or both. The zmp goes through a BMP at bmpPath: ImageProcess converts it,
        /// then control points, the projection and fix info are added to the result.
        /// </summary>
        void ExportAnArea(ZenroLor.CoordConvertParams cPs, ZenroLor.EdgeBox showBox, bool bsavezmp, bool bsaveimg, int w, int h, string bmpPath)
        {
            Image bmpImg = new Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format32bppArgb); ;
            var g = Graphics.FromImage(bmpImg);
            // PNG tiles keep a transparent background; every other format gets white.
            if (saveImgFormat != ImageFormat.Png) g.Clear(Color.White);
            DrawMap(g, cPs, showBox, new Rectangle(0, 0, w, h));
            if (bsavezmp)
            {
                bmpImg.Save(bmpPath, ImageFormat.Bmp);
                // bmpPath ends in bmp, so dropping its last three characters and adding zmp gives
                // e.g. 2_1.zmp beside 2_1.bmp.
                string zmpString = bmpPath.Remove(bmpPath.Length - 3) + "zmp";
                ImageProcess process = new ImageProcess(bmpPath, zmpString);
                process.ProBarValue += new ImageProcess.ProgressValue(imgProcess_ProBarValue);
                try
                {
                    // Georeferencing is added only when conversion succeeds. ScreenToClient at (0,
                    // 0) and at (w, h) gives the tile's top-left and bottom-right map corners, the
                    // order in which WriteCtrlPoints stores them.
                    if (process.FileImageProcess())
                    {
                        var minP = ZenroLor.VectorLayer.ScreenToClient(cPs, 0, 0);
                        var maxP = ZenroLor.VectorLayer.ScreenToClient(cPs, w, h);
                        WriteCtrlPoints(zmpString, minP.X, minP.Y, new Point(w, h), maxP.X, maxP.Y);
                        WriteProjection(zmpString);
                        process.SetFixInfo(zmpString, true, minP.Y, minP.X, maxP.Y, maxP.X);
                    }
                }
                catch (Exception exe)
                {
                    // Errors are reported and the export goes on with the next tile; on the worker
                    // thread, the message box blocks only that thread.
                    MessageBox.Show(exe.Message + "\n" + exe.StackTrace);
                }
                finally
                {
                    // When no image is wanted, the BMP that fed the zmp is deleted unless BMP is
                    // the chosen format.
                    if (!bsaveimg && saveImgFormat != ImageFormat.Bmp)
                        File.Delete(bmpPath);
                }
            }
            // Whenever the chosen format is not BMP, the intermediate file goes. If the image is
            // wanted it is saved again below under the new extension. Without a zmp no BMP was
            // written, and a BMP of that name from an earlier export stays.
            if (bsavezmp && saveImgFormat != ImageFormat.Bmp) File.Delete(bmpPath);
            // The extension follows the format, e.g. with JPEG, 2_1.bmp becomes 2_1.jpg. The
            // format combo box offers JPEG, BMP, TIFF and PNG.
            if (bsaveimg)
            {
                if (saveImgFormat == ImageFormat.Emf)
                    bmpPath = bmpPath.Remove(bmpPath.Length - 3) + "emf";
                if (saveImgFormat == ImageFormat.Gif)
                    bmpPath = bmpPath.Remove(bmpPath.Length - 3) + "gif";
                if (saveImgFormat == ImageFormat.Jpeg)
                    bmpPath = bmpPath.Remove(bmpPath.Length - 3) + "jpg";
                if (saveImgFormat == ImageFormat.Png)
                    bmpPath = bmpPath.Remove(bmpPath.Length - 3) + "png";
                if (saveImgFormat == ImageFormat.Tiff)
                    bmpPath = bmpPath.Remove(bmpPath.Length - 3) + "tif";
                else if (saveImgFormat == ImageFormat.Bmp)
                    bmpPath = bmpPath.Remove(bmpPath.Length - 3) + "bmp";
                // With BMP chosen and a zmp made, this writes over the intermediate file at the
                // same path.
                bmpImg.Save(bmpPath, saveImgFormat);
            }

            g.Dispose(); bmpImg.Dispose();
        }

        /// <summary>
        /// Runs on the UI thread for each finished tile and lays a faint green over its cell on
        /// showMap; the tint lasts until the next SetShowImg.
        /// </summary>
        private void FinishedCreateOneRect(Rectangle rect)
        {
            Graphics g = Graphics.FromImage(showMap);
            SolidBrush brush = new SolidBrush(Color.FromArgb(50, Color.Green));
            g.FillRectangle(brush, rect);
            g.Dispose();
            pn_canvas.BackgroundImage = showMap;
            pn_canvas.Refresh();
        }

        /// <summary>
        /// Restores the state that btn_OK_Click and CM_Export_Click set up, then redraws the canvas
        /// from scratch.
        /// </summary>
        private void Finished()
        {
            pbar.Value = 0;
            slb_state.Text = Resources.Str_Ready;
            pbar.Visible = false;
            gbox_custom.Enabled = gbox_scale.Enabled = pn_canvas.Enabled =
                btn_OK.Enabled = btn_change.Enabled = btn_cancel.Enabled = rbth_customscale.Enabled =
                rbtn_customize.Enabled = rbtn_exitscale.Enabled =
                chbox_saveimg.Enabled = chbox_savezmp.Enabled = cmbox_existscale.Enabled = cmbox_imageformat.Enabled = rbtn_sacle.Enabled = true;
            SetShowImg();
        }

        public delegate void VoidHandler();
        /// <summary>
        /// Called by ImageProcess during conversion, on whichever thread runs ExportAnArea. Invoke
        /// runs the update on the UI thread and waits for it, and only values from 0 to 100 reach
        /// the bar.
        /// </summary>
        void imgProcess_ProBarValue(int value)
        {
            VoidHandler action = delegate
            {
                if (value >= 0 && value <= 100)
                    this.pbar.Value = value;
            };
            this.Invoke(action);
        }

        //往zmp文件添加地理坐标控制点
        void WriteCtrlPoints(string zmpPath, double coordX1, double coordY1, Point rbP, double coordX2, double coordY2)
        {
            // Block layout: an Int32 count of 2, then for each point a name padded with NULs until
            // Encoding.Default counts at least 20 bytes, a true flag, X and Y in degrees, and the
            // pixel X and Y. Top-left is stored with pixel (0, 0) and bottom-right with (w, h).
            long Offset = 98;
            FileStream file = new FileStream(zmpPath, FileMode.Open, FileAccess.ReadWrite);
            BinaryWriter writer = new BinaryWriter(file);
            BinaryReader reader = new BinaryReader(file);
            // The file's current end is where the block starts; that offset goes into the header
            // slot at 98 last.
            long Offset_End = file.Length;
            file.Seek(Offset, SeekOrigin.Begin);
            // The read skips the 8-byte slot, so the false flag and the byte 1 land at 106 and
            // 107.
            reader.ReadInt64();
            writer.Write(false);
            writer.Write((Byte)1);
            file.Seek(0, SeekOrigin.End);
            writer.Write((int)2);
            string strTopLeft = Resources.Str_Top_left;
            char[] cTopLeft = strTopLeft.ToCharArray();
            while (Encoding.Default.GetByteCount(cTopLeft) < 20)
            {
                strTopLeft += '\0';
                cTopLeft = strTopLeft.ToCharArray();
            }
            writer.Write(cTopLeft);
            writer.Write(true);
            // Inputs are radians; e.g. 0.5 radians is stored as about 28.65 degrees.
            writer.Write(coordX1 * 180 / Math.PI);
            writer.Write(coordY1 * 180 / Math.PI);
            writer.Write((double)0);
            writer.Write((double)0);
            string strBottomRight = Resources.Str_Bottom_right;
            char[] cBottomRight = strBottomRight.ToCharArray();
            while (Encoding.Default.GetByteCount(cBottomRight) < 20)
            {
                strBottomRight += '\0';
                cBottomRight = strBottomRight.ToCharArray();
            }
            writer.Write(cBottomRight);
            writer.Write(true);
            writer.Write(coordX2 * 180 / Math.PI);
            writer.Write(coordY2 * 180 / Math.PI);
            writer.Write((double)rbP.X);
            writer.Write((double)rbP.Y);
            // The header slot is filled only after the whole block has been appended.
            file.Seek(Offset, SeekOrigin.Begin);
            writer.Write(Offset_End);
            writer.Close();
            file.Close();
        }
        /// <summary>
        /// 创建投影文件
        /// </summary>
        void CraetDamBuffer(QUADATIADatumPar datumPar)
        {
            // Serialises datumPar through DataTextOut to temp\tmp.dam under the startup folder,
            // overwriting any earlier file, then reads the whole file back into m_damBuffers.
            string tmpPath = System.Windows.Forms.Application.StartupPath + "\\temp\\tmp.dam";
            Directory.CreateDirectory(System.Windows.Forms.Application.StartupPath + "\\temp");
            FileStream fileTemp = new FileStream(tmpPath, FileMode.Create, FileAccess.ReadWrite);
            StreamWriter swDam = new StreamWriter(fileTemp);
            StreamReader sr = new StreamReader(fileTemp);
            datumPar.DataTextOut(swDam, sr, true);
            // Closing the writer also closes fileTemp, so the file is reopened for reading.
            swDam.Close();
            fileTemp = new FileStream(tmpPath, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fileTemp);
            fileTemp.Position = 0;
            m_damBuffers = br.ReadBytes((int)fileTemp.Length);
            fileTemp.Close();
        }
        //往zmp文件添加地理坐标系
        void WriteProjection(string zmpPath)
        {
            // Header slot at 86: an Int64 start offset, then a UInt32 block length. Together they
            // fill bytes 86 to 97 and end exactly where the control-point slot at 98 begins. The
            // block starts with the two flag bytes the readers skip or read: 1 = BLH, 1 = degree
            // (the control points are stored in degrees). With a 300-byte projection buffer, the
            // length written is 1 + 1 + 300 = 302.
            long Offset = 86;
            // Opened write-only: nothing is read; the block is appended and then the header slot
            // is filled.
            FileStream file = new FileStream(zmpPath, FileMode.Open, FileAccess.Write);
            BinaryWriter writer = new BinaryWriter(file);
            long Offset_Layer = file.Length;
            file.Seek(0, SeekOrigin.End);
            writer.Write((Byte)1);
            writer.Write((Byte)1);
            writer.Write(m_damBuffers);
            long length = file.Position - Offset_Layer;
            file.Seek(Offset, SeekOrigin.Begin);
            writer.Write(Offset_Layer);
            writer.Write((UInt32)length);
            writer.Close();
            file.Close();
        }

        /// <summary>
        /// Ends a divider drag. A release strictly inside the map area keeps the line; a release
        /// anywhere else drops it, which also deletes an existing divider dragged out, since
        /// pn_canvas_MouseDown already took it off its list.
        /// </summary>
        private void pn_canvas_MouseUp(object sender, MouseEventArgs e)
        {
            // The tooltip delay is made very long so the tip does not pop up outside a drag;
            // pn_canvas_MouseMove sets it to 10 during one.
            toolTip1.Hide(pn_canvas); toolTip1.InitialDelay = 1000000;
            if (bAddVLine || bAddHLine)
            {
                oldPt = new Point();
                if (e.X > lEdge && e.Y > tEdge && e.X < rEdge && e.Y < bEdge)
                {
                    if (bAddHLine) InsertCoord(e.Y, ref liY);
                    if (bAddVLine) InsertCoord(e.X, ref liX);
                }
                SetShowImg();
                bAddHLine = bAddVLine = false;
            }
        }

        /// <summary>
        /// Records the cursor for the context menu. During a drag it also draws the moving line
        /// straight onto the panel, shows the output size of the piece ending at the cursor, and
        /// updates the map coordinates in lb_x and lb_y.
        /// </summary>
        void pn_canvas_MouseMove(object sender, MouseEventArgs e)
        {
            m_MousePos = e.Location;
            if (bAddHLine || bAddVLine)
            {
                Graphics g = pn_canvas.CreateGraphics();
                gdi32.PenColor = Color.Gray;
                gdi32.StartDrawManyEntity(g);
                string strTip = "";
                if (bAddVLine)
                {
                    // The line at the previous position is drawn again before the new one; oldPt.X
                    // stays 0 until a line has been drawn on that axis.
                    if (oldPt.X != 0)
                        gdi32.DrawLine(new Point(oldPt.X, 0), new Point(oldPt.X, pn_canvas.Height));
                    gdi32.DrawLine(new Point(e.X, 0), new Point(e.X, pn_canvas.Height));
                    oldPt.X = e.X;
                    strTip = "横: " + GetWidth(e.X) + "米";
                }
                if (bAddHLine)
                {
                    if (oldPt.Y != 0)
                        gdi32.DrawLine(new Point(0, oldPt.Y), new Point(pn_canvas.Width, oldPt.Y));
                    gdi32.DrawLine(new Point(0, e.Y), new Point(pn_canvas.Width, e.Y));
                    oldPt.Y = e.Y;
                    strTip += "        纵: " + GetHeight(e.Y);
                }
                gdi32.FinishedDrawManyEntity(g);
                toolTip1.InitialDelay = 10;
                toolTip1.SetToolTip(pn_canvas, strTip);
                //更新座标
                if (e.X > lEdge && e.Y > tEdge && e.X < rEdge && e.Y < bEdge)
                {
                    // Coordinates are taken relative to the map's top-left corner (lEdge, tEdge)
                    // under the canvas parameters cParams.
                    clientPos = ZenroLor.VectorLayer.ScreenToClient(cParams, e.X - lEdge, e.Y - tEdge);
                    GetClientPos(clientPos, ref clientPosStrX, ref clientPosStrY);
                    lb_y.Text = clientPosStrY;
                    lb_x.Value = clientPosStrX;
                    // lb_y follows the cursor horizontally, and lb_x, drawn at -90 degrees,
                    // follows it vertically.
                    lb_y.Left = e.X + pn_canvas.Left - 30;
                    lb_x.Top = e.Y + pn_canvas.Top - 100;
                }
            }
        }

        /// <summary>
        /// Returns, in output pixels, the distance from the nearest divider left of x, or from the
        /// map's left edge if there is none. Example: liX = {130, 230}, width / pnRect.Width = 25
        /// and x = 180 give (180 - 130) × 25 = 1250.
        /// </summary>
        int GetWidth(int x)
        {
            if (liX.Count == 0 || x <= liX[0])
            {
                x -= 30 + panX / 2;
                int result = (int)(x * (width * 1.0 / pnRect.Width));
                return result;
            }
            else if (liX[liX.Count - 1] <= x)
            {
                int result = (int)((x - liX[liX.Count - 1]) * (width * 1.0 / pnRect.Width));
                return result;
            }
            else
            {
                for (int i = 0; i < liX.Count; i++)
                {
                    if (x <= liX[i])
                    {
                        int result = (int)((x - liX[i - 1]) * (width * 1.0 / pnRect.Width));
                        return result;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Vertical counterpart of GetWidth, measuring from the nearest divider above y or from the
        /// map's top at 30.
        /// </summary>
        int GetHeight(int y)
        {
            if (liY.Count == 0 || y <= liY[0])
            {
                y -= 30;
                int result = (int)(y * (height * 1.0 / pnRect.Height));
                return result;
            }
            else if (liY[liY.Count - 1] <= y)
            {
                int result = (int)((y - liY[liY.Count - 1]) * (height * 1.0 / pnRect.Height));
                return result;
            }
            else
            {
                for (int i = 0; i <= liY.Count; i++)
                {
                    if (y <= liY[i])
                    {
                        int result = (int)((y - liY[i - 1]) * (height * 1.0 / pnRect.Height));
                        return result;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// A press in the left ruler starts a vertical divider, a press in the top ruler a
        /// horizontal one, and a press in the corner both. Elsewhere, a press within 2 pixels of a
        /// divider takes the first such divider on each axis off its list and starts dragging it,
        /// with oldPt set so the first move redraws at its place.
        /// </summary>
        private void pn_canvas_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.X <= 15) bAddVLine = true;
            if (e.Y <= 15) bAddHLine = true;
            if (!bAddHLine && !bAddVLine)
            {
                for (int i = 0; i < liX.Count; i++)
                {
                    if (Math.Abs(liX[i] - e.X) <= 2)
                    {
                        oldPt.X = liX[i];
                        liX.RemoveAt(i);
                        bAddVLine = true;
                        break;
                    }
                }
                for (int i = 0; i < liY.Count; i++)
                {
                    if (Math.Abs(liY[i] - e.Y) <= 2)
                    {
                        oldPt.Y = liY[i];
                        liY.RemoveAt(i);
                        bAddHLine = true;
                        break;
                    }
                }
            }
            // lb_x shows while a horizontal divider moves, and lb_y while a vertical one does.
            lb_x.Visible = bAddHLine; lb_y.Visible = bAddVLine;
        }

        void SelectRect(int x, int y)
        {

        }

        /// <summary>
        /// Inserts value into the ascending list before the first larger element; e.g. {130, 230}
        /// with 180 gives {130, 180, 230}. A value equal to the current last element is not added,
        /// while other repeated values are.
        /// </summary>
        void InsertCoord(int value, ref List<int> list)
        {
            if (list.Count == 0)
            {
                list.Add(value);
                return;
            }
            else if (list[0] > value)
            {
                list.Insert(0, value);
                return;
            }
            else if (list[list.Count - 1] < value)
            {
                list.Add(value);
                return;
            }
            for (int i = 0; i < list.Count; i++)
            {
                if (value < list[i])
                {
                    list.Insert(i, value);
                    return;
                }
            }
        }

        /// <summary>
        /// Removes every divider; excluded cells stay.
        /// </summary>
        private void cm_Clear_Click(object sender, EventArgs e)
        {
            liX.Clear(); liY.Clear(); oldPt = new Point();
            SetShowImg();
        }

        /// <summary>
        /// tbox_save is left unchanged when the dialog is cancelled.
        /// </summary>
        private void btn_change_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.Cancel) return;
            tbox_save.Text = folderBrowserDialog1.SelectedPath;
        }

        /// <summary>
        /// Enables the custom-size group when rbtn_customize is checked and the scale group
        /// otherwise.
        /// </summary>
        private void rbtn_customize_CheckedChanged(object sender, EventArgs e)
        {
            gbox_custom.Enabled = rbtn_customize.Checked;
            gbox_scale.Enabled = !rbtn_customize.Checked;
        }

        /// <summary>
        /// Enables the text box while rbth_customscale is checked and the combo box while
        /// rbtn_exitscale is checked.
        /// </summary>
        private void rbtn_exitscale_CheckedChanged(object sender, EventArgs e)
        {
            tbox_customizescale.Enabled = rbth_customscale.Checked;
            cmbox_existscale.Enabled = rbtn_exitscale.Checked;
        }

        /// <summary>
        /// Toggles exclusion of the cell under m_MousePos. If contextMenuStrip1_Opening found an
        /// excluded cell there, it is removed; otherwise the enclosing cell is added. The cell is
        /// the first column boundary at or right of the cursor combined with the first row boundary
        /// at or below it, so a cursor exactly on a divider picks the cell to its left or above.
        /// </summary>
        private void CM_SetNo_Click(object sender, EventArgs e)
        {
            if (inGetOutRect < 0)
            {
                List<int> liCoordX = new List<int>();
                liCoordX.Add(panX / 2 + 30);
                liCoordX.AddRange(liX);
                // imgMap is as wide as pnRect, so this is the map's right edge.
                liCoordX.Add(liCoordX[0] + imgMap.Width);
                List<int> liCoordY = new List<int>();
                liCoordY.Add(30);
                liCoordY.AddRange(liY);
                liCoordY.Add(pnRect.Height + 30);
                for (int i = 1; i < liCoordX.Count; i++)
                {
                    if (m_MousePos.X <= liCoordX[i])
                    {
                        for (int j = 1; j < liCoordY.Count; j++)
                        {
                            if (m_MousePos.Y <= liCoordY[j])
                            {
                                var rect = new Rectangle(liCoordX[i - 1], liCoordY[j - 1], liCoordX[i] - liCoordX[i - 1], liCoordY[j] - liCoordY[j - 1]);
                                liGetOutRect.Add(rect);
                                SetShowImg();
                                return;
                            }
                        }
                    }
                }
            }
            else
            {
                // inGetOutRect is reset so the next use depends on a fresh check in Opening.
                liGetOutRect.RemoveAt(inGetOutRect);
                inGetOutRect = -1;
                SetShowImg();
            }
        }

        /// <summary>
        /// Returns the index of the first excluded rectangle containing m_MousePos, or -1.
        /// </summary>
        int CheckGetOutRect()
        {
            for (int i = 0; i < liGetOutRect.Count; i++)
            {
                if (liGetOutRect[i].Contains(m_MousePos))
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// Decides, before the menu shows, whether CM_SetNo will remove or add an exclusion, and
        /// sets its text to match.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            inGetOutRect = CheckGetOutRect();
            if (inGetOutRect >= 0)
            {
                CM_SetNo.Text = Resources.Str_Can_rasterize;
            }
            else { CM_SetNo.Text = Resources.Str_Exclude_region; }
        }

        /// <summary>
        /// Index 0 selects JPEG, 1 BMP, 2 TIFF and 3 PNG.
        /// </summary>
        private void cmbox_imageformat_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbox_imageformat.SelectedIndex == 0) saveImgFormat = ImageFormat.Jpeg;
            else if (cmbox_imageformat.SelectedIndex == 1) saveImgFormat = ImageFormat.Bmp;
            else if (cmbox_imageformat.SelectedIndex == 2) saveImgFormat = ImageFormat.Tiff;
            else if (cmbox_imageformat.SelectedIndex == 3) saveImgFormat = ImageFormat.Png;
        }

        /// <summary>
        /// Exports only the cell under the cursor, synchronously on the UI thread, with the same
        /// tile parameters as btn_OK_Click. It refuses when the cursor lies in an oversize column
        /// or row, or when the folder does not exist.
        /// </summary>
        private void CM_Export_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < liTooLargeRect.Count; i++)
            {
                // The marks are ruler strips: a column's at y = 20 spans its x range, a row's spans
                // its y range, so the cell is too large when the cursor is in that range.
                Rectangle r = liTooLargeRect[i];
                if (r.Y == 20 ? m_MousePos.X > r.Left && m_MousePos.X <= r.Right : m_MousePos.Y > r.Top && m_MousePos.Y <= r.Bottom)
                {
                    MessageBox.Show(Resources.Msg_Too_large);
                    return;
                }
            }
            if (!Directory.Exists(tbox_save.Text))
            {
                MessageBox.Show(Resources.Msg_Provide_path);
                tbox_save.Focus();
                return;
            }
            pbar.Visible = true; pbar.Value = 0;
            gbox_custom.Enabled = gbox_scale.Enabled =
                pn_canvas.Enabled = btn_OK.Enabled = btn_change.Enabled = btn_cancel.Enabled = rbth_customscale.Enabled =
                rbtn_customize.Enabled = rbtn_exitscale.Enabled = chbox_saveimg.Enabled =
                chbox_savezmp.Enabled = cmbox_existscale.Enabled = cmbox_imageformat.Enabled = rbtn_sacle.Enabled = false;
            List<int> liCoordX = new List<int>();
            liCoordX.Add(panX / 2 + 30);
            liCoordX.AddRange(liX);
            liCoordX.Add(liCoordX[0] + imgMap.Width);
            float temp = width * 1.0f / pnRect.Width;
            List<int> liCoordY = new List<int>();
            liCoordY.Add(30);
            liCoordY.AddRange(liY);
            liCoordY.Add(pnRect.Height + 30);
            float temp1 = height * 1.0f / pnRect.Height;
            ZenroLor.CoordConvertParams zCPs = new ZenroLor.CoordConvertParams();
            ZenroLor.VectorLayer.GetFullCanvasCParams(ref zCPs, ref showMBR, new Rectangle(0, 0, width, height));
            var p = ZenroLor.VectorLayer.ClientToScreen(zCPs, showMBR.Xmax, showMBR.Ymin);
            zCPs.DeltaY -= p.X;
            var cPs = zCPs;
            string bmpPath = "";
            bool bsavezmp = chbox_savezmp.Checked;
            bool bsaveimg = chbox_saveimg.Checked;
            bool bExport = false;
            for (int i = 0; i < liCoordX.Count - 1; i++)
            {
                int w = (int)((liCoordX[i + 1] - liCoordX[i]) * temp);
                if (i != 0) zCPs.DeltaY -= (int)((liCoordX[i] - liCoordX[i - 1]) * temp);
                // The first column whose right boundary is at or right of the cursor is the one
                // exported; by then DeltaY has stepped past all earlier columns.
                if (liCoordX[i + 1] >= m_MousePos.X)
                {
                    zCPs.DeltaX = cPs.DeltaX;
                    for (int j = 0; j < liCoordY.Count - 1; j++)
                    {
                        int hh = (int)((liCoordY[j + 1] - liCoordY[j]) * temp1);
                        if (j != 0) zCPs.DeltaX -= (int)((liCoordY[j] - liCoordY[j - 1]) * temp1);
                        if (liCoordY[j + 1] >= m_MousePos.Y)
                        {
                            bmpPath = Path.Combine(tbox_save.Text, i + "_" + j + ".bmp");
                            ZenroLor.EdgeBox zShowBox = new ZenroLor.EdgeBox();
                            // The box corners come from the unshifted start parameters at the
                            // cell's output offset; e.g. after a 160-pixel column with temp 62.5,
                            // column 1 starts at output x 10000.
                            var maxP = ZenroLor.VectorLayer.ScreenToClient(cPs, (int)((liCoordX[i] - liCoordX[0]) * temp), (int)((liCoordY[j] - liCoordY[0]) * temp1));
                            zShowBox.Xmax = maxP.X; zShowBox.Ymin = maxP.Y;
                            var minP = ZenroLor.VectorLayer.ScreenToClient(cPs, (int)((liCoordX[i + 1] - liCoordX[0]) * temp), (int)((liCoordY[j + 1] - liCoordY[0]) * temp1));
                            zShowBox.Xmin = minP.X; zShowBox.Ymax = minP.Y;

                            ExportAnArea(zCPs, zShowBox, bsavezmp, bsaveimg, w, hh, bmpPath);
                            bExport = true;
                            // One tile is enough, so both loops stop here.
                            break;
                        }
                    }
                    if (bExport) break;
                }
            }
            // Queued as in btn_OK_Click, so Finished runs after this handler returns, even when no
            // cell matched.
            this.BeginInvoke(new FinishedCreateHandle(Finished));
        }

        /// <summary>
        /// The window stays open while btn_OK's export thread runs, since that thread reports
        /// back to it.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Closing is refused, not delayed, while the thread is alive; the user has to close
            // the window again after the thread ends.
            if (thCreateImage != null && thCreateImage.IsAlive) e.Cancel = true;
            base.OnFormClosing(e);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Replaces all dividers, hand-placed ones included, with an even split; excluded cells
            // stay.
            liX.Clear(); liY.Clear();
            int i0 = 30 + panX / 2;
            // One canvas pixel less than the 10000-pixel spacing keeps each piece under the 10001
            // check. With height 20000 on a 400-pixel canvas there are 50 output pixels per canvas
            // pixel, giving 10000 / 50 - 1 = 199 canvas pixels per row. width1 spaces the rows
            // and height1 the columns.
            int width1 = (int)(10000 / (width * 1.0 / pnRect.Width)) - 1;
            int height1 = (int)(10000 / (height * 1.0 / pnRect.Height)) - 1;
            // The number of pieces along each side: enough dividing lines at that spacing that
            // the last piece is within 10001 too. Width 25000 on 400 canvas pixels (spacing 159,
            // 9937.5 output pixels) gives 3 pieces; width 30000 (spacing 132, 9900) gives 4.
            int width0 = (int)Math.Ceiling((width - 10001.0) / (height1 * (width * 1.0 / pnRect.Width))) + 1;
            int height0 = (int)Math.Ceiling((height - 10001.0) / (width1 * (height * 1.0 / pnRect.Height))) + 1;
            // Lines go at equal spacing from each starting edge, so only the last piece on each
            // axis can be shorter.
            for (int i = 1; i < height0; i++)
                liY.Add(30 + i * width1);
            for (int i = 1; i < width0; i++)
                liX.Add(i0 + i * height1);
            SetShowImg();
        }

    }
}
