/*
 * Describes one dictionary feature type and builds an empty, editable layer whose fields come from
 * its field list.
 */
using System.Collections.Generic;

namespace QUADATIA.GIS
{
    /// <summary>
    /// 字典中的一种图层（要素）：名称、符号、图形类型、标注字段和字段表
    /// </summary>
    public class XEssential
    {
        public string EssName = "";
        public XSign EssSign = new XSign();
        public ZenroLor.ShapeType EssType = ZenroLor.ShapeType.Point;
        /// <summary>标注字段名，"" 为不标注</summary>
        public string MarkOne = "";
        public List<XField> EssFields = new List<XField>();

        /// <summary>在 path 建一个可编辑的空图层（shapeType），字段即本要素的字段表</summary>
        public ZenroLor.VectorLayer CreateLayer(string path, ZenroLor.ShapeType shapeType)
        {
            // Names, types and lengths are gathered as three parallel lists in EssFields order, so
            // field i of the new layer is EssFields[i]; the shapeType argument, not EssType,
            // decides the geometry.
            List<string> names = new List<string>();
            List<ZenroLor.FieldType> types = new List<ZenroLor.FieldType>();
            List<int> lengths = new List<int>();
            foreach (XField field in EssFields)
            {
                names.Add(field.NAME);
                types.Add(field.TYPE);
                lengths.Add(field.Length);
            }
            ZenroLor.VectorLayer layer = new ZenroLor.VectorLayer();
            // The layer starts with a freshly constructed EdgeBox as its extent.
            layer.CreateFile(path, shapeType, ZenroLor.CoordFileType.ReadWrite, new ZenroLor.EdgeBox(), names, types, lengths);
            return layer;
        }
    }
}
