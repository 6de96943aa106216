using System.Windows.Forms;
using ZenroLor;

namespace SyveTra
{
    /// <summary>
    /// 把图层导出为 Excel 成果表，写入 folder。导出工作在版本菜单的 issue 写
    /// </summary>
    public class FrmExportExcelReport : Form
    {
        private VectorLayer[] m_Layers;
        private string m_Folder;

        public FrmExportExcelReport(VectorLayer[] layers, string folder)
        {
            m_Layers = layers;
            m_Folder = folder;
            SyveTra.FormLayout.SetUpPlain(this, "导出Excel成果表");
        }
    }
}
