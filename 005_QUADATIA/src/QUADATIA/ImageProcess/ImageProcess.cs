using System;

namespace QUADATIA.ImageProcess
{
    /// <summary>
    /// 把图像转成 .zmp，写 .zmp 头中的纠正信息。.zmp 格式与转换在 issue 10 写
    /// </summary>
    public class ImageProcess
    {
        /// <summary>进度 0..100，在调用线程上发出</summary>
        public delegate void ProgressValue(int percent);
        public event ProgressValue ProBarValue;

        private string m_SrcBmp, m_DstZmp;

        /// <summary>两个路径须不同</summary>
        public ImageProcess(string srcBmp, string dstZmp)
        {
            m_SrcBmp = srcBmp;
            m_DstZmp = dstZmp;
        }

        /// <summary>BMP → 新的 .zmp；成功为 true</summary>
        public bool FileImageProcess()
        {
            throw new NotImplementedException("issue 10");
        }

        /// <summary>在 .zmp 头中写纠正标志与像素 (0,0)…(w,h) 的地图范围（左、上、右、下）</summary>
        public void SetFixInfo(string zmp, bool isFixed, double ymin, double xmax, double ymax, double xmin)
        {
            throw new NotImplementedException("issue 10");
        }
    }
}
