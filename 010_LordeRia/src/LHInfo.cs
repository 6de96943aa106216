namespace LordeRia
{
    /// <summary>
    /// 联户信息：NMGLHINFO 表中的一户
    /// </summary>
    public class LHInfo
    {
        /// <summary>
        /// 户名
        /// </summary>
        public string LHName = "";
        /// <summary>
        /// 面积
        /// </summary>
        public double area;
        /// <summary>
        /// 树种
        /// </summary>
        public string TreeType = "";
        /// <summary>
        /// 株数
        /// </summary>
        public int TreeCounts;
        /// <summary>
        /// 备注
        /// </summary>
        public string Note = "";
    }
}
