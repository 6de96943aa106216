namespace QUADATIA.GIS.Net
{
    /// <summary>
    /// 一个连上的移动站。连接与收发由接收器（issue 12）写
    /// </summary>
    public class GISNetRover
    {
        public delegate void ReceivedGPSCoordHandle(MyReceivedGPSCoordArg e);
        public delegate void ReceivedObjectInfoHandle(MyReceivedGISEntityArg e);
        public delegate void ConnectionBrokenHandle(string roverName);
        public delegate void ReceivedProjectCloseInfoHandle(string roverName, GISNetRover netRover);
        public delegate void ServerCloseProjectHandle();

        public event ReceivedGPSCoordHandle evReceivedGPSCoord;
        public event ReceivedObjectInfoHandle evReceivedObjectInfo;
        public event ConnectionBrokenHandle evConnectionBroken;
        public event ReceivedProjectCloseInfoHandle evReceivedProjectCloseInfo;
        /// <summary>办公室关闭工程时调用：通知移动站</summary>
        public ServerCloseProjectHandle evServerCloseProject;

        public GISNetRover()
        {
            evServerCloseProject = new ServerCloseProjectHandle(ServerCloseProject);
        }

        private void ServerCloseProject()
        {
            throw new System.NotImplementedException("issue 12");
        }
    }
}
