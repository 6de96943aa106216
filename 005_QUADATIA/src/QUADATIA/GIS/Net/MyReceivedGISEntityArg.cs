namespace QUADATIA.GIS.Net
{
    /// <summary>
    /// 收到的一个实体变化。LayerIndex 为工程字典中的序号；其余内容由接收器（issue 12）定
    /// </summary>
    public class MyReceivedGISEntityArg
    {
        public int LayerIndex;
        public GISObjectOpearation Operation;
        public string RoverName = "";
    }
}
