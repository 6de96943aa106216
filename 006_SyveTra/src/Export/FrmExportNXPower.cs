using System.Windows.Forms;
using ZenroLor;

namespace NXPower
{
    /// <summary>
    /// 导出银川电力服务器数据（xml）。导出工作在版本菜单的 issue 写
    /// </summary>
    public class FrmExportNXPower : Form
    {
        private VectorLayer[] m_Layers;
        private string m_XmlPath;

        public FrmExportNXPower(VectorLayer[] layers, string xmlPath)
        {
            m_Layers = layers;
            m_XmlPath = xmlPath;
            SyveTra.FormLayout.SetUpPlain(this, "导出银川电力服务器数据");
        }
    }
}
