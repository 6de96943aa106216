/*
 * Draws a small sample of a point, line or area sign inside a given rectangle for preview panels
 * such as SymbolForm's. Each method creates its drawing objects in using blocks, so nothing is
 * kept between calls.
 */
using System;
using System.Drawing;

namespace QUADATIA.GIS
{
    /// <summary>
    /// 在矩形中画符号样例，画法与地图窗口相同
    /// </summary>
    public static class DrawSymbol
    {
        /// <summary>
        /// 点符号：字体 SymbolFile 中编号 SymbolIndex 的字符，居中
        /// </summary>
        public static void ShowPointSymbol(Graphics g, XSign s, Rectangle r)
        {
            // A symbol size under 3 draws nothing, leaving the rectangle blank.
            if (s.SymbolSize < 3) return;
            using (Font font = new Font(s.SymbolFile, (float)s.SymbolSize, FontStyle.Regular))
            using (SolidBrush sb = new SolidBrush(s.SymbolColor))
            using (StringFormat sf = new StringFormat(StringFormatFlags.NoClip))
            {
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                // SymbolIndex is cast to one UTF-16 char, so only its low 16 bits matter; centring
                // both ways puts the glyph in the middle of r.
                g.DrawString(Convert.ToString((char)s.SymbolIndex), font, sb, r, sf);
            }
        }

        /// <summary>
        /// 线：一条折线
        /// </summary>
        public static void ShowLineStyle(Graphics g, XSign s, Rectangle r)
        {
            using (Pen p = new Pen(s.LineColor, s.LineWidth))
            {
                p.DashStyle = s.LineStyle;
                // A four-point zigzag at 1/8, 3/8, 5/8 and 7/8 of the width, alternating a quarter
                // up from the bottom and a quarter down from the top. A 100 by 100 rectangle at
                // 0,0 gives (12,75), (37,25), (62,75) and (88,25).
                g.DrawLines(p, new Point[] {
                    new Point(r.Left + r.Width / 8, r.Bottom - r.Height / 4),
                    new Point(r.Left + r.Width * 3 / 8, r.Top + r.Height / 4),
                    new Point(r.Left + r.Width * 5 / 8, r.Bottom - r.Height / 4),
                    new Point(r.Right - r.Width / 8, r.Top + r.Height / 4) });
            }
        }

        /// <summary>
        /// 面：边线，AreaFillStyle 为 1 时先填充
        /// </summary>
        public static void ShowAreaStyle(Graphics g, XSign s, Rectangle r)
        {
            // Shrinks each side by a sixth of the width and height; a 100 by 100 rectangle at 0,0
            // becomes a 68 by 68 square at 16,16.
            Rectangle rect = Rectangle.Inflate(r, -r.Width / 6, -r.Height / 6);
            // The fill is drawn first so the outline stays on top of it.
            if (s.AreaFillStyle == 1)
                using (SolidBrush sb = new SolidBrush(s.AreaFillColor))
                    g.FillRectangle(sb, rect);
            using (Pen p = new Pen(s.AraeOutLineColor, s.AreaOutLineWidth))
            {
                p.DashStyle = s.AreaOutLineStyle;
                g.DrawRectangle(p, rect);
            }
        }
    }
}
