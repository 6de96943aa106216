using System;
using QUADATIA.GIS;

namespace QUADATIA_GIS_File
{
    /// <summary>
    /// 导入 LORDALIO 的 XML 设备文件为点图层。在 issue 16 写
    /// </summary>
    public class XmlIO
    {
        /// <summary>进度（0..100）与提示</summary>
        public delegate void UpdateStatedHandle(int state, string text);
        public event UpdateStatedHandle UpdateStated;

        /// <summary>每个 XML 文件在 dataFolder 中生成一个 .xrw 点图层，字段取自 ess</summary>
        public void ImportLORDALIOFiles(string[] xmlFiles, string dataFolder, XEssential ess)
        {
            throw new NotImplementedException("issue 16");
        }
    }
}
