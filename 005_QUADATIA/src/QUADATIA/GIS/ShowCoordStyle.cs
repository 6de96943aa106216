namespace QUADATIA.GIS
{
    /// <summary>
    /// 坐标显示方式（同值的两个名称各处都用）
    /// </summary>
    public enum ShowCoordStyle
    {
        /// <summary>平面坐标 x,y</summary>
        XY = 0,
        ObjectXY = XY,
        /// <summary>度分秒</summary>
        DegreeFM = 1,
        DegreeMinuteSecond = DegreeFM,
        /// <summary>度</summary>
        Degree = 2,
        /// <summary>度分</summary>
        DMM = 3,
        DegreeMinute = DMM
    }
}
