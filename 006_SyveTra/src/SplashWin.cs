/*
 * Shows a borderless, topmost splash bitmap, picked by setup type and stamped with a gray build
 * label, then closes it from a two-second timer started in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using sTpk4WecjvpVrI4awG;

namespace SyveTra
{
    class SplashWin : SplashWindow.PerPixelAlphaForm
    {
        private Timer timer;

        // constructor
        public SplashWin(SetUpUser setUpType)
        {
            this.timer = new Timer();
            // do not show in taskbar
            this.ShowInTaskbar = false;
            // no border
            this.FormBorderStyle = FormBorderStyle.None;
            // always on top
            this.TopMost = true;

            this.SuspendLayout();
            // Pick the splash image and draw the build number on it
            Image image = Properties.Resources.SyveTra;
            if (setUpType == SetUpUser.DORTERIO)
                image = Properties.Resources.DORTERIO;
            Graphics graph = Graphics.FromImage(image);
            String strVersion = "Build " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString().Remove(5);
            graph.DrawString(strVersion, new Font(SuE2vCbawhOowkovDA.B4eSPuE92vRcdUdF5N.E9VEmTJ6Q(10896), 16, FontStyle.Bold), Brushes.Gray, new PointF(15, 335));
            graph.Dispose();

            this.StartPosition = FormStartPosition.CenterScreen;
            ((SplashWindow.PerPixelAlphaForm)this).SetBitmap((Bitmap)image, 600, 420, new Point(Screen.PrimaryScreen.Bounds.Width / 2 - 300, Screen.PrimaryScreen.Bounds.Height / 2 - 250));

            this.timer.Interval = 2000;
            this.timer.Tick += new EventHandler(timer_Tick);
            this.timer.Start();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Stopping first keeps the tick from repeating while the form closes.
            this.timer.Stop();
            this.Visible = false;
            this.Close();
        }

    }
}
