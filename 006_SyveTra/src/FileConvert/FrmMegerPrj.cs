using System.Windows.Forms;

namespace SyveTra_FileConvert
{
    /// <summary>
    /// 合并工程；合并完成发出 FinishedMeger（新工程文件）。合并工作在版本菜单的 issue 写
    /// </summary>
    public class FrmMegerPrj : Form
    {
        public delegate void FinishedMegerHandle(string newPrjPath);
        /// <summary>合并完成</summary>
        public event FinishedMegerHandle FinishedMeger;

        public FrmMegerPrj()
        {
            SyveTra.FormLayout.SetUpPlain(this, "合并工程");
        }
    }
}
