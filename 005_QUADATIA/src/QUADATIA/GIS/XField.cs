/*
 * One field definition: name, type (Text by default) and length (50 by default).
 */
namespace QUADATIA.GIS
{
    /// <summary>
    /// 字典中的一个字段
    /// </summary>
    public class XField
    {
        public string NAME = "";
        public ZenroLor.FieldType TYPE = ZenroLor.FieldType.Text;
        public int Length = 50;
    }
}
