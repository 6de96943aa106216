using System.Collections.Generic;
using ZenroLor;

namespace QUADATIA.GIS.Net
{
    /// <summary>
    /// 收到的一个实体变化。LayerIndex 为工程字典中的序号，EntityID 为流动站上的实体号
    /// </summary>
    public class MyReceivedGISEntityArg
    {
        public int LayerIndex;
        public GISObjectOpearation Operation;
        public string RoverName = "";
        public int EntityID;
        /// <summary>XPoint、XLine 或 XArea，B、L 为弧度；删除时为 null</summary>
        public object Entity;
        /// <summary>属性值，按图层字段顺序；空为缺省值</summary>
        public List<string> FieldValues = new List<string>();
        /// <summary>每个点的 GPS 信息</summary>
        public List<XGPSInfo> GPSInfos = new List<XGPSInfo>();
    }
}
