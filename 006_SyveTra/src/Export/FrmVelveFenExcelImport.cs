using System.Windows.Forms;

namespace VelveFen
{
    /// <summary>
    /// 导入银川电力数据（Excel）。导入工作在版本菜单的 issue 写
    /// </summary>
    public class FrmVelveFenExcelImport : Form
    {
        public FrmVelveFenExcelImport()
        {
            SyveTra.FormLayout.SetUpPlain(this, "导入银川电力数据");
        }
    }
}
