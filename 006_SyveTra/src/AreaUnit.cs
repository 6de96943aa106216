namespace SyveTra
{
    /// <summary>
    /// 面积单位
    /// </summary>
    public enum AreaUnit : byte
    {
        /// <summary>
        /// 平方米
        /// </summary>
        SquareMeter = 0,
        /// <summary>
        /// 平方公里
        /// </summary>
        SuqareKilometer = 1,
        /// <summary>
        /// 亩
        /// </summary>
        Mu = 2,
        /// <summary>
        /// 公顷
        /// </summary>
        GongQing = 3
    }
}
