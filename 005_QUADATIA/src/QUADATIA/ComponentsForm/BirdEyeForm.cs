using System.Drawing;
using System.Windows.Forms;
using ZenroLor;

namespace QUADATIA.ComponentsForm
{
    /// <summary>
    /// 鸟瞰图：全图与当前视图框。拖动视图框（发出三个事件）在 issue 8 写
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
                Size size = new Size(System.Math.Max(1, ClientSize.Width), System.Math.Max(1, ClientSize.Height));
                if (m_ShowImage == null || m_ShowImage.Size != size)
                {
                    if (m_ShowImage != null) m_ShowImage.Dispose();
                    m_ShowImage = new Bitmap(size.Width, size.Height);
                }
                return m_ShowImage;
            }
        }

        public EdgeBox AllBound { set { m_AllBound = value; } }
        public Form FocusFrm { set { m_FocusFrm = value; } }
        public EdgeBox SeeBound { set { m_SeeBound = value; Invalidate(); } }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (m_ShowImage != null) e.Graphics.DrawImage(m_ShowImage, 0, 0);
            if (m_AllBound.IsEmpty() || m_SeeBound.IsEmpty()) return;
            EdgeBox all = m_AllBound;
            CoordConvertParams cParams = new CoordConvertParams();
            VectorLayer.GetFullCanvasCParams(ref cParams, ref all, ClientRectangle);
            Point a = VectorLayer.ClientToScreen(cParams, m_SeeBound.Xmax, m_SeeBound.Ymin);
            Point b = VectorLayer.ClientToScreen(cParams, m_SeeBound.Xmin, m_SeeBound.Ymax);
            e.Graphics.DrawRectangle(Pens.Red, Rectangle.FromLTRB(System.Math.Min(a.X, b.X), System.Math.Min(a.Y, b.Y), System.Math.Max(a.X, b.X), System.Math.Max(a.Y, b.Y)));
        }

        /// <summary>用户关闭时只隐藏</summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
