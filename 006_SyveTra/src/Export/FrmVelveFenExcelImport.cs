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
            this.Text = "导入银川电力数据";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new System.Drawing.Size(400, 200);
        }
    }
}
