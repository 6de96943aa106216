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
    }
}
