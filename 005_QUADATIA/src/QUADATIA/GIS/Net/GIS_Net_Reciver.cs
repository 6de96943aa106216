using System;

namespace QUADATIA.GIS.Net
{
    /// <summary>
    /// 移动站网络接收器（TCP）。收发在 issue 12 写
    /// </summary>
    public class GIS_Net_Reciver
    {
        public delegate void ShowNetRoverStateHandle(string showTip);
        public delegate void ReceivedProjectInfoHandle(string receivedPrjPath, string userName, GISNetRover netRover, ServerDropRoverHandle dServerDropRover);
        public delegate void UploadFinishedHandle(string roverName, string filePath);
        public delegate void ServerDropRoverHandle(string roverName);

        public event ShowNetRoverStateHandle ShowNetRoverState;
        public event ReceivedProjectInfoHandle ReceivedProjectInfo;
        public event UploadFinishedHandle evUploadFinished;

        private static string m_NetPrjPath = "";
        private int m_Port;

        /// <summary>收到的工程的保存文件夹，以分隔符结尾</summary>
        public static string NetPrjPath
        {
            get { return m_NetPrjPath; }
            set { m_NetPrjPath = value; }
        }

        public GIS_Net_Reciver(int port)
        {
            m_Port = port;
        }

        /// <summary>
        /// 在端口上监听；端口不能用时返回 false
        /// </summary>
        public bool Start()
        {
            throw new NotImplementedException("issue 12");
        }

        /// <summary>
        /// 关闭监听和连接
        /// </summary>
        public void Stop()
        {
        }
    }
}
