namespace RalvaTra.Properties
{
    /// <summary>
    /// 程序设置：两个子目录都接在 Application.StartupPath 之后，故以分隔符开头
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// 临时 temp.dam 和转换用临时 BMP 的目录
        /// </summary>
        [global::System.Configuration.ApplicationScopedSetting]
        [global::System.Configuration.DefaultSettingValue(@"\ImgDam")]
        public string imgDamSubDir
        {
            get { return (string)this["imgDamSubDir"]; }
        }

        /// <summary>
        /// 光标文件的目录
        /// </summary>
        [global::System.Configuration.ApplicationScopedSetting]
        [global::System.Configuration.DefaultSettingValue(@"\Icon")]
        public string iconSubDir
        {
            get { return (string)this["iconSubDir"]; }
        }
    }
}
