using System;
using System.Drawing;
using ZenroLor;

namespace QUADATIA.GIS.Net
{
    /// <summary>
    /// 一个地图窗口收到的移动站数据（轨迹、实体变化）。移动站由接收器（issue 12）加入；没有移动站时无可画、无可算
    /// </summary>
    public class DueNetReceivedData
    {
        public void AddReceivedRover(string rover, string prjPath, CoordConvertParams cParams, EdgeBox showBox)
        {
            throw new NotImplementedException("issue 12");
        }

        public void AddGPSCoordInfo(MyReceivedGPSCoordArg arg)
        {
            throw new NotImplementedException("issue 12");
        }

        /// <summary>画各移动站</summary>
        public void Show(Graphics g, Rectangle client)
        {
        }

        /// <summary>视图变化后重算屏幕点</summary>
        public void ReCalculateGPSCoord(CoordConvertParams cParams, EdgeBox showBox)
        {
        }

        /// <summary>移动站最新位置；"" 为任一移动站的最新位置；没有时为 null</summary>
        public XCoord GetLastCoord(string name)
        {
            return null;
        }

        public string[] RoverNames
        {
            get { return new string[0]; }
        }

        public string[] RoverStateNames
        {
            get { return new string[0]; }
        }

        public void AddEntity(VectorLayer vl, MyReceivedGISEntityArg arg)
        {
            throw new NotImplementedException("issue 12");
        }

        public bool UpdateEntity(VectorLayer vl, MyReceivedGISEntityArg arg)
        {
            throw new NotImplementedException("issue 12");
        }

        public void DeleteInfo(VectorLayer vl, MyReceivedGISEntityArg arg)
        {
            throw new NotImplementedException("issue 12");
        }

        public void RoverDropProject(string rover)
        {
            throw new NotImplementedException("issue 12");
        }

        public void RemoveRover(string rover)
        {
            throw new NotImplementedException("issue 12");
        }

        public void RoverDropConnect(string rover)
        {
            throw new NotImplementedException("issue 12");
        }

        /// <summary>忘掉所有移动站（停止监听）</summary>
        public void Close()
        {
        }
    }
}
