/*
 * A map window that loads a province and city list into the tree and turns a geographic box into a
 * grid of tile keys. The constructor fills the tree first and then passes the starting box to
 * DownLoadAndShowImage. That call does nothing until pbox_Canvas_SizeChanged has made a backing
 * bitmap for the picture box. GetZoom picks a level from the span tables, GetGEURL turns a point
 * into a key at that level, and DrawingImage paints a 256-pixel tile onto both the screen and the
 * bitmap.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace RalvaTra
{
    public partial class GEForm : Form
    {
        /// <summary>
        /// Holds one entry per run of consecutive lines sharing a province in the city file, each
        /// with its cities and coordinates.
        /// </summary>
        List<MyChinaCity> liChinaCities = new List<MyChinaCity>();
        private const string GE_URL_STRING = "http://kh.google.com/kh?v=3&t=";

        /// <summary>
        /// Tile span in degrees per level: 21 entries, each half the one before, starting at 360;
        /// m_BSpan[i] is always half of m_LSpan[i].
        /// </summary>
        private double[] m_LSpan = new double[]{360,180,90, 45, 22.5, 11.25, 5.625,2.8125,1.40625,0.703125,0.3515625,0.17578125,0.087890625,0.0439453125,0.02197265625,0.010986328125,0.0054931640625,0.00274658203125,0.001373291015625,0.0006866455078125,0.00034332275390625};
        private double[] m_BSpan = new double[]{180,90, 45, 22.5, 11.25, 5.625, 2.8125, 1.40625, 0.703125, 0.3515625, 0.17578125, 0.087890625, 0.0439453125, 0.02197265625, 0.010986328125, 0.0054931640625, 0.00274658203125, 0.001373291015625, 0.0006866455078125, 0.00034332275390625, 0.000171661376953125};
        private delegate void DrawingImageToCanvasHandle(string imagePath,int row,int col);
        private delegate void EndDrawImageToCanvasHandle();
        private System.Drawing.Image m_CanvasImage;
        private ZenroLor.EdgeBox m_CurrentShowBox = new ZenroLor.EdgeBox(-90,- 180,90,180);
        /// <summary>
        /// m_CurrentFiles gets one "&lt;key&gt;.wp" name per distinct key found by
        /// DownLoadAndShowImage, column by column, and is not cleared between calls.
        /// </summary>
        private List<string> m_BufferFiles = new List<string>();
        private List<string> m_CurrentFiles = new List<string>();
        private int m_MaxRow;
        private int m_MaxColumn;
        /// <summary>
        /// Null between a resize and the next DownLoadAndShowImage, which recreates it from
        /// m_CanvasImage; DrawingImage needs it set.
        /// </summary>
        private System.Drawing.Graphics m_CanvaGraphic;
        private System.Drawing.Graphics m_PboxGraphic;
        private DrawingImageToCanvasHandle DrawingImageToCanvas;
        private EndDrawImageToCanvasHandle EndDrawImageToCanvas;

        
        public GEForm()
        {
            InitializeComponent();
            m_PboxGraphic = this.pbox_Canvas.CreateGraphics();
            LoadCityCoordination();
            DrawingImageToCanvas = new DrawingImageToCanvasHandle(DrawingImage);
            EndDrawImageToCanvas = new EndDrawImageToCanvasHandle(EndDrawImage);

            // Returns at once unless a size change during construction has already created
            // m_CanvasImage.
            DownLoadAndShowImage(m_CurrentShowBox,pbox_Canvas.ClientRectangle);
        }

        /// <summary>
        /// 下载并显示图形
        /// </summary>
        /// <param name="showBox">图片要显示的范围</param>
        /// <param name="screenRect">屏幕显示区域</param>
        private void DownLoadAndShowImage(ZenroLor.EdgeBox showBox,System.Drawing.Rectangle screenRect)
        {
            // The graphics object is rebuilt here because a resize disposes the previous one
            // together with its bitmap.
            if (m_CanvasImage == null) return;
            if (m_CanvaGraphic == null)
                m_CanvaGraphic = System.Drawing.Graphics.FromImage(m_CanvasImage);
            int zoom = GetZoom(showBox,screenRect);
            double y = showBox.Ymin;
            double x = showBox.Xmax;
            string LastString = "";
            string XLine="";
            string YLine="";
            int m_MaxRowIndex = 0;
            int m_MaxColIndex = 0;
            string versionString = "";
            List<string> ddd = new List<string>();
            // Walks the box column by column: the outer loop raises the first coordinate from Ymin
            // by m_LSpan[zoom], the inner loop lowers the second from Xmax by m_BSpan[zoom], and
            // level zoom - 1 yields keys of zoom letters.
            while (y <= showBox.Ymax)
            {
                while (x >= showBox.Xmin)
                {
                    string GE_GetString = GetGEURL(zoom - 1, y, x);
                    // Any key equal to the first key of the first column ends the current column.
                    if (GE_GetString == YLine)
                        break;

                    // Until a column adds a key, XLine holds the current key, and a key equal to
                    // the one previously seen in this state ends the column.
                    if (m_MaxRowIndex == 0)
                    {
                        XLine = GE_GetString;
                        if (GE_GetString == versionString)
                            break;
                        versionString = GE_GetString;
                        if (m_MaxColIndex == 0)
                            YLine = GE_GetString;
                    }
                    // An unchanged key means the step stayed inside the same tile. A new key that
                    // equals this column's first key ends the column. m_MaxRow keeps the longest
                    // column seen.
                    if (LastString != GE_GetString)
                    {
                        if (m_MaxRowIndex != 0 && XLine == GE_GetString)
                            break;

                        LastString = GE_GetString;
                        m_CurrentFiles.Add(GE_GetString + ".wp");
                        ddd.Add(LastString);
                        m_MaxRowIndex++;
                        if (m_MaxRowIndex > m_MaxRow)
                            m_MaxRow = m_MaxRowIndex;
                    }
                    x -= m_BSpan[zoom];
                }
                x = showBox.Xmax;
                y += m_LSpan[zoom];
                m_MaxRowIndex = 0;
                m_MaxColIndex++;
            }
            // Both counts drop by one before the scan; with m_MaxRow 3, column 1, row 2 maps to
            // index 1*3+2 = 5.
            m_MaxColumn = m_MaxColIndex - 1;
            m_MaxRow -= 1;
            int index = 0;
            for (m_MaxColIndex = 0; m_MaxColIndex < m_MaxColumn; m_MaxColIndex++)
                for (m_MaxRowIndex = 0; m_MaxRowIndex < m_MaxRow; m_MaxRowIndex++)
                {
                    index = m_MaxColIndex * m_MaxRow + m_MaxRowIndex;
                    if (m_BufferFiles.Contains(m_CurrentFiles[index])) continue;
                }
        }

        /// <summary>
        /// 从指定范围屏幕显示区域获得Zoom值
        /// </summary>
        /// <param name="showBox">要显示的范围</param>
        /// <param name="screenRect">屏幕显示区域</param>
        private int GetZoom(ZenroLor.EdgeBox showBox, System.Drawing.Rectangle screenRect)
        {
            // Degrees one 256-pixel tile must cover: a box 360 wide on an 800-pixel screen needs
            // ceil(3.125) = 4 tiles, so 90 per tile, which is first matched at index 2. If nothing
            // matches, the finest level is returned.
            double LImgBoxSpan = showBox.Width / System.Math.Ceiling((double)screenRect.Width / 256);
            for (int i = 0; i < m_LSpan.Length; i++)
                if (LImgBoxSpan >= m_LSpan[i])
                    return i;
            return m_LSpan.Length - 1;
        }

        /// <summary>
        /// 加载Mark点数据
        /// </summary>
        private void LoadCityCoordination()
        {
            // Each line is "province city a b", split on single spaces; a and b are parsed with
            // Double.Parse into an XCoord. Provinces go under the first designer node.
            System.IO.FileStream fStream = new FileStream(System.Windows.Forms.Application.StartupPath + "/ChinaCity", FileMode.Open, FileAccess.Read);
            StreamReader sReader = new StreamReader(fStream, System.Text.Encoding.Default);
            string LastProvince = "";
            string[] Lines = new string[1];
            TreeNode provinceNode = tv_mark.Nodes[0], cityNode = new TreeNode();
            MyPlaceCoord city = new MyPlaceCoord();
            MyChinaCity province = new MyChinaCity();
            tv_mark.BeginUpdate();
            while (!sReader.EndOfStream)
            {
                city = new MyPlaceCoord();
                Lines = sReader.ReadLine().Split(' ');
                // Only a change from the previous line starts a new province, so a province that
                // reappears later gets a second node and entry.
                if (Lines[0] != LastProvince)
                {
                    LastProvince = Lines[0];
                    provinceNode.Nodes.Add(LastProvince);
                    cityNode = provinceNode.LastNode;
                    MyChinaCity aProvince = new MyChinaCity();
                    aProvince.ProvinceName = LastProvince;
                    aProvince.liCities = new List<MyPlaceCoord>();
                    liChinaCities.Add(aProvince);
                    province = aProvince;
                }
                cityNode.Nodes.Add(Lines[1]);
                province.liCities.Add(new MyPlaceCoord(Lines[1], new ZenroLor.XCoord(System.Double.Parse(Lines[2]), System.Double.Parse(Lines[3]))));
            }
            tv_mark.EndUpdate();
            sReader.Close();
            fStream.Close();
        }
        /// <summary>
        /// 在线获取卫星图片的URL
        /// </summary>
        /// <param name="zoom">级别</param>
        /// <param name="x">纬度</param>
        /// <param name="y">经度</param>
        private string GetGEURL(int zoom, double x, double y)
        {
            double Pi = 3.1415926535897;
            // The first argument maps from -180..180 to 0..1. The second goes through the Mercator
            // formula with its sign flipped, then shifts so that 0 lands at 0.5.
            x = (180 + (float)x) / 360;
            y = -(float)y * Pi / 180;
            y = 0.5 * System.Math.Log((1 + System.Math.Sin(y)) / (1 - System.Math.Sin(y)));
            y *= 1 / (2 * Pi);
            y += 0.5;
            string GE_URL = GE_URL_STRING, q = "qrts";
            // Each pass keeps the fractional parts, picks a letter from q, r, t, s (first value
            // past half adds 1, second adds 2) and doubles both, giving zoom + 1 letters. Zoom 0
            // with inputs 0, 0 gives 0.5, 0.5, index 3, "t"; a negative zoom returns the bare
            // prefix.
            while (zoom >= 0)
            {
                x -= System.Math.Floor(x);
                y -= System.Math.Floor(y);
                GE_URL += q.Substring((x >= 0.5 ? 1 : 0) + (y >= 0.5 ? 2 : 0), 1);
                x *= 2;
                y *= 2;
                zoom--;
            }
            return GE_URL;
        }
        private void pbox_Canvas_SizeChanged(object sender, EventArgs e)
        {
            // A Bitmap cannot have a zero dimension, so a collapsed box keeps the old canvas.
            if (pbox_Canvas.Width == 0 || pbox_Canvas.Height == 0) return;
            if (m_CanvaGraphic != null)
            {
                m_CanvaGraphic.Dispose();
                m_CanvaGraphic = null;
            }
            if (m_CanvasImage != null)
                m_CanvasImage.Dispose();
            m_CanvasImage = new System.Drawing.Bitmap(pbox_Canvas.Width, pbox_Canvas.Height);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // Stopping and restarting makes Tick fire only after the wheel has been still for the
            // whole interval.
            timer1.Stop();
            System.Drawing.Graphics canv = pbox_Canvas.CreateGraphics();
            canv.Dispose();
            timer1.Start();
        }

        private void DrawingImage(string imgPath,int row,int col)
        {
            using (System.Drawing.Image tileImage = System.Drawing.Image.FromFile(imgPath))
            {
                // row sets the horizontal offset and col the vertical one: row 2, col 1 draws at
                // (512, 256). Only the source's top-left 256-pixel square is used.
                m_PboxGraphic.DrawImage(tileImage, new System.Drawing.Rectangle(row*256,col*256,256,256), new System.Drawing.Rectangle(0, 0, 256, 256), System.Drawing.GraphicsUnit.Pixel);
                m_CanvaGraphic.DrawImage(tileImage, new System.Drawing.Rectangle(row * 256, col * 256, 256, 256), new System.Drawing.Rectangle(0, 0, 256, 256), System.Drawing.GraphicsUnit.Pixel);
            }
        }
        private void EndDrawImage()
        {
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
        }

        private void tv_mark_AfterSelect(object sender, TreeViewEventArgs e)
        {
        }
    }
}
