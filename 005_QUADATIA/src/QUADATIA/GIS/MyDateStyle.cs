/*
 * Defines the vector and image layer kinds, each under two equal-valued names.
 */
namespace QUADATIA.GIS
{
    /// <summary>
    /// 图层数据类型：矢量或栅格影像
    /// </summary>
    public enum MyDateStyle
    {
        MD_VECTOR = 0,
        Vector = MD_VECTOR,
        MD_IMAGE = 1,
        GridImage = MD_IMAGE
    }
}
