/*
 * Provides GetCursorPos with a ref Point, filled from WinForms Cursor.Position in screen
 * coordinates; it always returns true.
 */
using System.Drawing;
using System.Windows.Forms;

namespace RalvaTra
{
    /// <summary>
    /// 屏幕上的鼠标位置（托管实现）
    /// </summary>
    internal static class Win32
    {
        /// <summary>
        /// 鼠标的屏幕坐标
        /// </summary>
        public static bool GetCursorPos(ref Point pt)
        {
            pt = Cursor.Position;
            return true;
        }
    }
}
