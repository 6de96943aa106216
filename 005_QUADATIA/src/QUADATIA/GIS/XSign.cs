/*
 * Holds a layer's symbol settings in three groups: point glyph, line pen, and area outline plus
 * fill. The defaults are a size-12 red glyph in the generic sans-serif font, a 1-wide solid blue
 * line, and a black outline over light green.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace QUADATIA.GIS
{
    /// <summary>
    /// 图层符号：点为字体 SymbolFile 中编号 SymbolIndex 的字符，线、面为画笔与填充
    /// </summary>
    public class XSign
    {
        public int SymbolSize = 12;
        /// <summary>
        /// Takes the name of the system's generic sans-serif family when the object is built.
        /// </summary>
        public string SymbolFile = FontFamily.GenericSansSerif.Name;
        public int SymbolIndex = 0x25CF;//●
        public Color SymbolColor = Color.Red;

        /// <summary>
        /// Width, color and dash style used for line layers.
        /// </summary>
        public float LineWidth = 1;
        public Color LineColor = Color.Blue;
        public DashStyle LineStyle = DashStyle.Solid;

        /// <summary>
        /// Outline pen and fill color used for area layers.
        /// </summary>
        public float AreaOutLineWidth = 1;
        public Color AraeOutLineColor = Color.Black;
        public DashStyle AreaOutLineStyle = DashStyle.Solid;
        public Color AreaFillColor = Color.LightGreen;
        /// <summary>1 = 填充，其他 = 只画边线</summary>
        public byte AreaFillStyle = 0;

        public XSign()
        {
        }

        /// <summary>
        /// 复制每个值
        /// </summary>
        public XSign(XSign sign)
        {
            // Every field is a value type or a string, so copying them one by one leaves the two
            // signs independent.
            SymbolSize = sign.SymbolSize;
            SymbolFile = sign.SymbolFile;
            SymbolIndex = sign.SymbolIndex;
            SymbolColor = sign.SymbolColor;
            LineWidth = sign.LineWidth;
            LineColor = sign.LineColor;
            LineStyle = sign.LineStyle;
            AreaOutLineWidth = sign.AreaOutLineWidth;
            AraeOutLineColor = sign.AraeOutLineColor;
            AreaOutLineStyle = sign.AreaOutLineStyle;
            AreaFillColor = sign.AreaFillColor;
            AreaFillStyle = sign.AreaFillStyle;
        }
    }
}
