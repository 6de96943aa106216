namespace SyveTra
{
    /// <summary>
    /// 一个鸟瞰图数据
    /// </summary>
    public struct BirdEyeData
    {
        /// <summary>
        /// 数据
        /// </summary>
        public object Data;
        /// <summary>
        /// 图形类型
        /// </summary>
        public ZenroLor.ShapeType ShapeType;
        /// <summary>
        /// 图层名称
        /// </summary>
        public string LayerName;
    }
}
