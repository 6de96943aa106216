/*
 * Builds an empty import window whose only control is the close button that the shared plain
 * layout adds.
 */
using System.Windows.Forms;

namespace VelveFen
{
    /// <summary>
    /// 导入银川电力数据（Excel）。调用者不给它数据、也不取回结果，树中既没有这种 Excel 的格式，也没有导入到何处，
    /// 所以只是调用者所需的可显示、可关闭的窗口
    /// </summary>
    public class FrmVelveFenExcelImport : Form
    {
        public FrmVelveFenExcelImport()
        {
            SyveTra.FormLayout.SetUpPlain(this, "导入银川电力数据");
        }
    }
}
