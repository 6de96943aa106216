namespace QUADATIA.GIS
{
    /// <summary>
    /// 全局值
    /// </summary>
    public static class GlobeClass
    {
        /// <summary>新建图层的扩展名（VectorLayer.OpenFile 以可编辑方式打开的格式）</summary>
        public static string strNewLayerSfx = ".shp";
    }
}
