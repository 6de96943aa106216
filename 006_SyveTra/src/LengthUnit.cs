namespace SyveTra
{
    /// <summary>
    /// 长度单位
    /// </summary>
    public enum LengthUnit : byte
    {
        /// <summary>
        /// 米
        /// </summary>
        Meter = 0,
        /// <summary>
        /// 千米
        /// </summary>
        Kilometer = 1,
        /// <summary>
        /// 分米
        /// </summary>
        Decimeter = 2,
        /// <summary>
        /// 厘米
        /// </summary>
        Centimeter = 3,
        /// <summary>
        /// 毫米
        /// </summary>
        Mllimeter = 4
    }
}
