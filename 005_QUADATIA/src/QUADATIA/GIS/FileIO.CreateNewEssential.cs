using System;
using System.Collections.Generic;

namespace QUADATIA.GIS
{
    public static partial class FileIO
    {
        /// <summary>
        /// 新建图层对话框：名称、图形类型、字段、符号；取消时为 null
        /// </summary>
        public static List<XEssential> CreateNewEssential()
        {
            throw new NotImplementedException("issue 8");
        }
    }
}
