namespace QUADATIA.GIS
{
    /// <summary>
    /// 分带方式
    /// </summary>
    public enum FenDaiStyle
    {
        /// <summary>不分带</summary>
        None = 0
    }
}
