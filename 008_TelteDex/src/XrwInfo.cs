using System.Collections.Generic;
using ZenroLor;

namespace TelteDex
{
    /// <summary>
    /// 点实体：在图层中的位置与 GPS 时间；TxtIndex = -1 表示轨迹文件中没有匹配的记录
    /// </summary>
    class XrwPointInfo
    {
        public int Address = 0;
        public int EntityID = 0;
        public int GPSDate = 0;
        public int GPSTime = 0;
        public int TxtIndex = -1;
    }

    /// <summary>
    /// 线、面的一个顶点的 GPS 时间；TxtIndex = -1 表示没有匹配的记录
    /// </summary>
    class XrwCoordInfo
    {
        public int GPSDate = 0;
        public int GPSTime = 0;
        public int TxtIndex = -1;
    }

    /// <summary>
    /// 线、面实体：在图层中的位置、长度、外接矩形与各顶点的 GPS 时间
    /// </summary>
    class XrwLAInfo
    {
        public int entityID = 0;
        public uint Address = 0;
        public uint Length = 0;
        public EdgeBox MBR;
        public List<XrwCoordInfo> Points = new List<XrwCoordInfo>();
    }
}
