using System.Windows.Forms;
using ZenroLor;

namespace WHLinquan
{
    /// <summary>
    /// 导出武汉霖清巡检报告（txt）；Cancel 表示失败。导出工作在版本菜单的 issue 写
    /// </summary>
    public class FrmExportWHlinquan : Form
    {
        private string m_TxtPath;
        private VectorLayer m_Layer;

        public FrmExportWHlinquan(string txtPath, VectorLayer layer)
        {
            m_TxtPath = txtPath;
            m_Layer = layer;
            SyveTra.FormLayout.SetUpPlain(this, "导出巡检报告");
        }
    }
}
