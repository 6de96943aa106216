using System.IO;

namespace RalvaTra.Properties
{
    /// <summary>
    /// 程序设置：两个子目录都接在 Application.StartupPath 之后，故以分隔符开头
    /// </summary>
    internal sealed class Settings
    {
        private static readonly string S = Path.DirectorySeparatorChar.ToString();
        private static Settings defaultInstance = new Settings();

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// 临时 temp.dam 和转换用临时 BMP 的目录
        /// </summary>
        public string imgDamSubDir
        {
            get { return S + "ImgDam"; }
        }

        /// <summary>
        /// 光标文件的目录
        /// </summary>
        public string iconSubDir
        {
            get { return S + "Icon"; }
        }
    }
}
