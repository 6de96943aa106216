// 替代件：SplashWindow.PerPixelAlphaForm（逐像素透明的启动画面窗体，原为 Win32 分层窗口）。
// 这里用普通无边框窗体显示位图。
using System.Drawing;
using System.Windows.Forms;

namespace SplashWindow
{
    public class PerPixelAlphaForm : Form
    {
        /// <summary>
        /// 以 width×height 在屏幕位置 screenPos 显示位图
        /// </summary>
        public void SetBitmap(Bitmap bitmap, int width, int height, Point screenPos)
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            Bounds = new Rectangle(screenPos, new Size(width, height));
            // Transparent pixels show the form's back colour here, not what lies behind the
            // window.
            BackgroundImage = bitmap;
            BackgroundImageLayout = ImageLayout.Stretch;
        }
    }
}
