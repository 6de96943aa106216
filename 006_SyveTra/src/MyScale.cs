/*
 * Renders a 100×25 scale bar into an off-screen bitmap shown as the PictureBox image, with the
 * caption centred above alternating black and white segments; setting ScaleText redraws it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SyveTra
{
    public class MyScale : PictureBox
    {
        
        private Image buffer;
        private System.ComponentModel.IContainer components;
        public string ScaleText
        {
            get { return scaleText; }
            set
            {
                scaleText = value;
                Draw();
            }
        }

        private string scaleText = "";
        /// <summary>
        /// InitializeComponent must run first so Width and Height are already 100×25 when Draw
        /// sizes the buffer.
        /// </summary>
        public MyScale()
        {            
            InitializeComponent();
            BackColor = System.Drawing.Color.Transparent;
            Draw();
        }
        /// <summary>
        /// This constructor never calls Draw, so no image appears until ScaleText is set.
        /// </summary>
        public MyScale(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);
            InitializeComponent();

        }

        private void Draw()
        {
            // The bitmap is created once and reused, which works because the size is pinned to
            // 100×25.
            if (buffer == null) buffer = new Bitmap(Width,Height);
            Graphics g = Graphics.FromImage(buffer);
            Font font = new Font("SyveTra.-- · · · · — 公 里",8,FontStyle.Regular);
            SizeF sf=g.MeasureString(scaleText, font);
            g.Clear(Color.Transparent);
            // A 40-pixel-wide caption starts at (100-40)/2 = 30.
            g.DrawString(scaleText,font,Brushes.Black,new PointF((Width-sf.Width)/2f,1));
            g.DrawLine(System.Drawing.Pens.Black,new Point(0,13),new Point(0,18));
            g.DrawLine(System.Drawing.Pens.Black, new Point(Width-1, 13), new Point(Width-1, 18));
            g.DrawRectangle(System.Drawing.Pens.Black,new Rectangle(0,18,Width-1,5));
            // Filling 0–25 and 50–75 leaves 25–50 and 75–99 white.
            g.FillRectangle(System.Drawing.Brushes.Black, new Rectangle(0, 18, 25, 5));
            g.FillRectangle(System.Drawing.Brushes.Black,new Rectangle(50,18,25,5));
            g.Dispose();
            font.Dispose();
            Image = buffer;
        }

        protected override void Dispose(bool disposing)
        {
            // The buffer is disposed even when disposing is false.
            if (buffer != null) buffer.Dispose();
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // this
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.MaximumSize = new System.Drawing.Size(100, 25);
            this.MinimumSize = new System.Drawing.Size(100, 25);
            this.Size = new System.Drawing.Size(100, 25);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
