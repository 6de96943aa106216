/*
 * Names what a rover did to an entity; values 0, 1 and 2 match the operation byte in entity
 * frames.
 */
namespace QUADATIA.GIS.Net
{
    /// <summary>
    /// 移动站对实体的操作
    /// </summary>
    public enum GISObjectOpearation
    {
        Add,
        Update,
        Delete
    }
}
