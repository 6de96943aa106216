using System.Collections.Generic;

namespace Survey.CoordLib
{
    /// <summary>
    /// 属性列表：供 PropertyGrid 显示的 名称/值 属性项
    /// </summary>
    public class PropertyList : List<KeyValuePair<string, object>>
    {
    }
}
