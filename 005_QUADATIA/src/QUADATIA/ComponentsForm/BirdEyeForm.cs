/*
 * A small tool window that shows an overview image with the current view drawn on it as a red
 * rectangle, and lets the user drag that rectangle to pan another form. The caller draws the full
 * map into ShowImage and sets AllBound, SeeBound and FocusFrm. A left press inside the rectangle
 * starts a drag and raises ViewBoundStartChange. Each move converts the mouse offset into map
 * units through the conversion that fits AllBound to the window, redraws the rectangle shifted by
 * that offset, and raises ViewBoundChanging. On release, ViewBoundChanged carries the final offset
 * and the stored offset returns to zero.
 */
using System.Drawing;
using System.Windows.Forms;
using ZenroLor;

namespace QUADATIA.ComponentsForm
{
    /// <summary>
    /// 鸟瞰图：全图与当前视图框。拖动视图框时发出开始、拖动中、结束三个事件，平移量为原框位置减新框位置（地图单位，X 向北，Y 向东）
    /// </summary>
    public class BirdEyeForm : Form
    {
        public delegate void ViewBoundStartChangeHandle(Form frmHost);
        public delegate void ViewBoundChangingHandle(Form frmHost, double panX, double panY);
        public delegate void ViewBoundChangedHandle(Form frmHost, double panX, double panY);
        public event ViewBoundStartChangeHandle ViewBoundStartChange;
        public event ViewBoundChangingHandle ViewBoundChanging;
        public event ViewBoundChangedHandle ViewBoundChanged;

        private Bitmap m_ShowImage;
        private EdgeBox m_AllBound, m_SeeBound;
        private Form m_FocusFrm;
        //拖动视图框：按下处，及当前平移量
        private bool m_Dragging = false;
        private Point m_DragStart;
        private double m_PanX, m_PanY;

        public BirdEyeForm()
        {
            this.Text = "鸟瞰图";
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.ClientSize = new Size(200, 150);
            this.DoubleBuffered = true;
        }

        /// <summary>全图画在其中，大小同 ClientRectangle</summary>
        public Image ShowImage
        {
            get
            {
                // Bitmap cannot be created with zero width or height, so sizes are floored at 1
                // for a minimised or collapsed window.
                Size size = new Size(System.Math.Max(1, ClientSize.Width), System.Math.Max(1, ClientSize.Height));
                if (m_ShowImage == null || m_ShowImage.Size != size)
                {
                    // A resize replaces the bitmap and its contents are lost, so the caller must
                    // redraw after the client size changes.
                    if (m_ShowImage != null) m_ShowImage.Dispose();
                    m_ShowImage = new Bitmap(size.Width, size.Height);
                }
                return m_ShowImage;
            }
        }

        public EdgeBox AllBound { set { m_AllBound = value; } }
        public Form FocusFrm { set { m_FocusFrm = value; } }
        public EdgeBox SeeBound { set { m_SeeBound = value; Invalidate(); } }

        //全图充满窗口时的转换参数
        private CoordConvertParams GetCParams()
        {
            EdgeBox all = m_AllBound;
            CoordConvertParams cParams = new CoordConvertParams();
            VectorLayer.GetFullCanvasCParams(ref cParams, ref all, ClientRectangle);
            return cParams;
        }

        //视图框（拖动中按平移量移开）在窗口中的位置
        private Rectangle GetSeeRect()
        {
            CoordConvertParams cParams = GetCParams();
            // The corners are normalised with Min and Max below, so the rectangle has positive
            // size however the axes map to the screen.
            Point a = VectorLayer.ClientToScreen(cParams, m_SeeBound.Xmax - m_PanX, m_SeeBound.Ymin - m_PanY);
            Point b = VectorLayer.ClientToScreen(cParams, m_SeeBound.Xmin - m_PanX, m_SeeBound.Ymax - m_PanY);
            // The pan is subtracted because it is start minus current, e.g. a drag 100 units north
            // gives a pan of -100 and moves the rectangle 100 north.
            return Rectangle.FromLTRB(System.Math.Min(a.X, b.X), System.Math.Min(a.Y, b.Y), System.Math.Max(a.X, b.X), System.Math.Max(a.Y, b.Y));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (m_ShowImage != null) e.Graphics.DrawImage(m_ShowImage, 0, 0);
            if (m_AllBound.IsEmpty() || m_SeeBound.IsEmpty()) return;
            e.Graphics.DrawRectangle(Pens.Red, GetSeeRect());
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // FocusFrm is required because every drag event passes it as the host form.
            if (e.Button != MouseButtons.Left || m_FocusFrm == null || m_AllBound.IsEmpty() || m_SeeBound.IsEmpty()) return;
            if (!GetSeeRect().Contains(e.Location)) return;
            m_Dragging = true;
            m_DragStart = e.Location;
            // The offset is cleared at the start of each drag so the rectangle starts from
            // SeeBound.
            m_PanX = m_PanY = 0;
            if (ViewBoundStartChange != null) ViewBoundStartChange(m_FocusFrm);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!m_Dragging) return;
            SetPan(e.Location);
            Invalidate();
            if (ViewBoundChanging != null) ViewBoundChanging(m_FocusFrm, m_PanX, m_PanY);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!m_Dragging) return;
            m_Dragging = false;
            SetPan(e.Location);
            double panX = m_PanX, panY = m_PanY;
            // The offset is cleared before the event is raised, so a handler that assigns a new
            // SeeBound gets a repaint at that bound with no leftover shift.
            m_PanX = m_PanY = 0;
            Invalidate();
            if (ViewBoundChanged != null) ViewBoundChanged(m_FocusFrm, panX, panY);
        }

        //平移量：按下处与当前处的地图坐标之差
        private void SetPan(Point p)
        {
            CoordConvertParams cParams = GetCParams();
            PointD p0 = VectorLayer.ScreenToClient(cParams, m_DragStart.X, m_DragStart.Y);
            PointD p1 = VectorLayer.ScreenToClient(cParams, p.X, p.Y);
            m_PanX = p0.X - p1.X;
            m_PanY = p0.Y - p1.Y;
        }

        /// <summary>用户关闭时只隐藏</summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Only a user close is turned into a hide, keeping the instance for reuse; other
                // close reasons proceed normally.
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
