/*
 * Value record of one selected entity: layer, shape type, ID, field values and a flag.
 */
namespace QUADATIA.ComponentsForm
{
    /// <summary>
    /// 选中的实体
    /// </summary>
    public struct SelectedEntity
    {
        public string LayerName;
        public ZenroLor.ShapeType ShapeType;
        public int EntityID;
        public string[] FieldValues;
        public bool bInitial;
    }
}
