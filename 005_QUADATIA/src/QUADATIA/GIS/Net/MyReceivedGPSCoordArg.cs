namespace QUADATIA.GIS.Net
{
    /// <summary>
    /// 收到的一个 GPS 定位：移动站名与坐标（B、L 为弧度）。内容由接收器（issue 12）定
    /// </summary>
    public class MyReceivedGPSCoordArg
    {
        public string RoverName = "";
        public ZenroLor.XGPSCoord GPSCoord;
    }
}
