/*
 * Holds the file and program paths the main program uses, as static strings that can be
 * reassigned. Most are fragments to be appended to a base folder, so they start with the
 * platform's directory separator. The view program is a full executable path, and the network
 * project folder ends with a separator instead, because it is joined the other way. Callers must
 * join these strings themselves; nothing here checks that the files exist.
 */
using System.IO;
using System.Windows.Forms;

namespace QUADATIA.GIS
{
    /// <summary>
    /// 主程序用到的文件与程序：除 m_RelativeViewApp 与 m_RelativeNetFile 外，都接在 Application.StartupPath 之后，故以分隔符开头
    /// </summary>
    public static class CommonParametersSave
    {
        /// <summary>
        /// Separator taken from the platform, e.g. a backslash on Windows, which makes the history
        /// entry read \History\LastestFiles.txt.
        /// </summary>
        private static readonly string S = Path.DirectorySeparatorChar.ToString();

        /// <summary>工程文件扩展名（不带点）</summary>
        public static string ProjectExt = "xprj";
        /// <summary>最近打开的文件列表</summary>
        public static string m_RelativeHistoryFile = S + "History" + S + "LastestFiles.txt";
        /// <summary>一行：网络接收工程的保存文件夹</summary>
        public static string m_RealtivePortPathFile = S + "NetPrjPath.txt";
        /// <summary>网络接收工程的文件夹，接在启动盘的根目录之后，以分隔符结尾</summary>
        public static string m_RelativeNetFile = "QUADATIANetProject" + S;
        /// <summary>网络接收日志</summary>
        public static string m_RelativeNetLogFile = S + "NetLog.txt";
        /// <summary>查看程序：即本程序</summary>
        public static string m_RelativeViewApp = Application.ExecutablePath;
        /// <summary>影像纠正程序（007）</summary>
        public static string m_RelativeFixImageApp = S + "RalvaTra.exe";
        /// <summary>GPS 轨迹更新程序（008）</summary>
        public static string m_RelativeUpdateApp = S + "TelteDex.exe";
        /// <summary>XML 导入导出程序（011）</summary>
        public static string m_RelativeWHUploadApp = S + "QUADATIACustomizeFormat.exe";
        /// <summary>字典程序（不在本套程序中）</summary>
        public static string m_RelativeDictionaryApp = S + "DictionaryEditor.exe";
        /// <summary>格式转换程序（不在本套程序中）</summary>
        public static string m_RelativeConvertApp = S + "FileConvert.exe";
        /// <summary>Excel 转换程序（不在本套程序中）</summary>
        public static string m_RelativeExcelConvertApp = S + "ExcelConvert.exe";
        /// <summary>帮助文件（不在本套程序中）</summary>
        public static string m_RelativeHelpFilePdf = S + "Help.pdf";
        /// <summary>首行为要打开的文件</summary>
        public static string m_RealtiveOpenFileTemp = S + "OpenFileTemp.txt";
    }
}
