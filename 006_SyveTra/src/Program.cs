/*
 * Starts the program. It returns before any window appears unless the login yields an
 * administrator or normal user. The first argument is taken as a SetUpUser name when it matches
 * one and is then removed, and the rest go to the main window. The splash and one-time notice are
 * shown before the main form's message loop.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using QUADATIA.CustomizeFormat;

namespace SyveTra
{
    static class Program
    {
        /// <summary>
        /// 程序入口：先登录（只有管理员与普通用户可以进入）；第一个参数可为安装用户（SetUpUser 的名称，默认 SyveTra），其余参数交给主窗口
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            LogOnUserType userType = LogInSystem.ConfirmUserInfomation();
            if (userType != LogOnUserType.Administrator && userType != LogOnUserType.Normal) return;

            SetUpUser forWho = SetUpUser.SyveTra;
            string[] startInfos = args;
            // Only an exact, case-sensitive enum name matches. Args ["SyveTra","a.prj"] leave
            // startInfos as ["a.prj"], while an unknown first argument stays in startInfos.
            if (args.Length > 0 && Enum.IsDefined(typeof(SetUpUser), args[0]))
            {
                forWho = (SetUpUser)Enum.Parse(typeof(SetUpUser), args[0]);
                startInfos = new string[args.Length - 1];
                Array.Copy(args, 1, startInfos, 0, startInfos.Length);
            }

            new SplashWin(forWho).Show();
            Startup.OnceNotice.ShowOnce();
            Application.Run(new MainForm(startInfos, forWho));
        }

        /// <summary>
        /// 界面是否为中文（坐标先显示 B 后显示 L）
        /// </summary>
        public static bool IsInChineseCulture
        {
            // Any Chinese UI culture counts, for example "zh-CN" or "zh-TW".
            get { return CultureInfo.CurrentUICulture.Name.StartsWith("zh", StringComparison.OrdinalIgnoreCase); }
        }
    }
}
