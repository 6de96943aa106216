/*
 * Paints a filled triangle over the normal button face. It points up for Top, Up and Close and
 * down for every other style, with a bar beyond the tip for Top and Bottom. Setting MyStyle
 * repaints.
 */
using System.Drawing;
using System.Windows.Forms;

namespace QUADATIA.ComponentsForm.Dictionary
{
    /// <summary>
    /// 画箭头的按钮：置顶、置底、上移、下移，展开（Open，面板已收起）、收起（Close）
    /// </summary>
    public class MyMoveButton : Button
    {
        public enum Style { Top, Bottom, Up, Down, Open, Close }

        private Style m_Style = Style.Up;

        public Style MyStyle
        {
            get { return m_Style; }
            set { m_Style = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = ClientRectangle;
            // Example for a 24x24 button: the centre is 12,12 and s is 6. For Up the base is at y
            // 15 and the tip at 9, and Top's bar sits at y 7. s is at least 2 on tiny buttons.
            int cx = r.Width / 2, cy = r.Height / 2, s = System.Math.Max(2, System.Math.Min(r.Width, r.Height) / 4);
            bool up = m_Style == Style.Top || m_Style == Style.Up || m_Style == Style.Close;
            int dir = up ? -1 : 1;
            Point[] tri = { new Point(cx - s, cy - dir * s / 2), new Point(cx + s, cy - dir * s / 2), new Point(cx, cy + dir * s / 2) };
            Color c = Enabled ? ForeColor : SystemColors.GrayText;
            using (SolidBrush sb = new SolidBrush(c))
                e.Graphics.FillPolygon(sb, tri);
            //置顶、置底多画一道横线
            if (m_Style == Style.Top || m_Style == Style.Bottom)
                using (Pen p = new Pen(c, 2))
                    e.Graphics.DrawLine(p, cx - s, cy + dir * (s / 2 + 2), cx + s, cy + dir * (s / 2 + 2));
        }
    }
}
