/*
 * Forces the UI culture to th-TH so resource lookups use it, enables visual styles, then runs
 * ImageFixForm with the first command-line argument, or an empty string when none is given.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace RalvaTra
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] arg)
        {
            if (Thread.CurrentThread.CurrentUICulture.Name != "th-TH")
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("th-TH");
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            string s1 = "";
            if (arg.Length > 0)
            {
                s1 = arg[0];
            }
            System.Windows.Forms.Application.Run(new ImageFixForm(s1));
        }
    }
}
