namespace SyveTra
{
    /// <summary>
    /// 应用程序操作
    /// </summary>
    public enum AppliCationOperation : byte
    {
        /// <summary>
        /// 退出应用程序
        /// </summary>
        ExitApp = 1,
        /// <summary>
        /// 注销登录
        /// </summary>
        LogOut = 2
    }
}
