using System;
using System.Drawing;

namespace QUADATIA.ImageProcess
{
    /// <summary>
    /// 读 .zmp：纠正标志、像素大小、地图范围与一个窗口的图像。在 issue 10 写
    /// </summary>
    public class ZMPRead : IDisposable
    {
        public ZMPRead(string zmp, int mode)
        {
            throw new NotImplementedException("issue 10");
        }

        /// <summary>是否已纠正</summary>
        public bool GetMark()
        {
            throw new NotImplementedException("issue 10");
        }

        /// <summary>像素大小</summary>
        public Size GetImagePixSize()
        {
            throw new NotImplementedException("issue 10");
        }

        /// <summary>w×h 的视图：图像像素 (left, top) 在 (0,0)，scale 为每屏幕像素的图像像素数；失败为 null</summary>
        public Image GetImage(int w, int h, float left, float top, float scale)
        {
            throw new NotImplementedException("issue 10");
        }

        /// <summary>地图范围（左 Ymin、上 Xmax、右 Ymax、下 Xmin）的 w×h 新位图，图像外透明</summary>
        public Image GetImage(int w, int h, double ymin, double xmax, double ymax, double xmin)
        {
            throw new NotImplementedException("issue 10");
        }

        public Image GetFullImage(int w, int h, double ymin, double xmax, double ymax, double xmin)
        {
            throw new NotImplementedException("issue 10");
        }

        /// <summary>SetFixInfo 存的范围</summary>
        public void GetImageXYSize(ref double ymax, ref double xmax, ref double ymin, ref double xmin)
        {
            throw new NotImplementedException("issue 10");
        }

        /// <summary>释放文件</summary>
        public void Dispose()
        {
        }
    }
}
