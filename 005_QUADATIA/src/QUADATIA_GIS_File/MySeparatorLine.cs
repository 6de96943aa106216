/*
 * Paints an etched two-pixel line across the middle of the control, horizontally or vertically.
 * Setting BeHorization repaints it. The constructor adds the control to the given container, which
 * then owns it and disposes it along with its other components.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QUADATIA_GIS_File
{
    /// <summary>
    /// 蚀刻分隔线：沿宽（BeHorization 为 true）或沿高
    /// </summary>
    public class MySeparatorLine : Control
    {
        private bool m_BeHorization = true;

        public MySeparatorLine(IContainer container)
        {
            container.Add(this);
        }

        public bool BeHorization
        {
            get { return m_BeHorization; }
            set { m_BeHorization = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (m_BeHorization)
                ControlPaint.DrawBorder3D(e.Graphics, 0, Height / 2 - 1, Width, 2, Border3DStyle.Etched, Border3DSide.Top);
            else
                ControlPaint.DrawBorder3D(e.Graphics, Width / 2 - 1, 0, 2, Height, Border3DStyle.Etched, Border3DSide.Left);
        }
    }
}
