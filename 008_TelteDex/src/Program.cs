/*
 * Enables visual styles and GDI text rendering, both before any window is created as WinForms
 * requires, then runs UpdateForm as the main form until it closes.
 */
using System;
using System.Windows.Forms;

namespace TelteDex
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。主程序以 "/start" 启动本程序，参数不用
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new UpdateForm());
        }
    }
}
