using System;
using System.Windows.Forms;

namespace QUADATIA.CustomizeFormat
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] param)  
        {  
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // No argument, "import" or "/import" (as the main program passes it) runs the import
            // wizard, "export" or "/export" the export wizard; any other argument exits without a window.
            if (param.Length == 0 || param[0].TrimStart('/') == "import")
            Application.Run(new ImportXmlForm());
            else if (param[0].TrimStart('/') == "export")
            Application.Run(new ExportLORDALIOForm());
        }
    }
}
