/*
 * Draws Value as text rotated by Angle degrees about the control's top-left corner, starting at
 * StartX, StartY in the rotated coordinates. Setting Angle or Value repaints at once. Setting
 * StartX, StartY or BHorization does not, so those must be set before Angle or Value, or be
 * followed by Invalidate.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SyveTra
{
    /// <summary>
    /// 可旋转的文字标签：Value 以 Angle 度旋转后画在 (StartX, StartY)
    /// </summary>
    public class MyLable : Control
    {
        private float m_Angle;
        private string m_Value = "";

        public MyLable()
        {
            // User painting in WM_PAINT with double buffering avoids flicker while redrawing. The
            // transparent style lets BackColor be set to transparent.
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
        }

        /// <summary>旋转角（度）</summary>
        public float Angle
        {
            get { return m_Angle; }
            set { m_Angle = value; Invalidate(); }
        }

        /// <summary>是否水平</summary>
        public bool BHorization { get; set; }

        /// <summary>旋转后文字的起点</summary>
        public float StartX { get; set; }

        public float StartY { get; set; }

        /// <summary>显示的文字</summary>
        public string Value
        {
            get { return m_Value; }
            set { m_Value = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (string.IsNullOrEmpty(m_Value)) return;
            // The rotation is about the control origin, not the text. With Angle 90, text runs
            // downward and StartY moves it left.
            e.Graphics.RotateTransform(m_Angle);
            using (Brush brush = new SolidBrush(ForeColor))
                e.Graphics.DrawString(m_Value, Font, brush, StartX, StartY);
            // Restores the transform so later painting on the same Graphics is not rotated.
            e.Graphics.ResetTransform();
        }
    }
}
