namespace QUADATIA.GIS.Net
{
    /// <summary>
    /// 收到的一个 GPS 定位：流动站名与坐标（X 为 B、Y 为 L，弧度）
    /// </summary>
    public class MyReceivedGPSCoordArg
    {
        public string RoverName = "";
        public ZenroLor.XGPSCoord GPSCoord;
    }
}
