using System.Windows.Forms;

namespace SyveTra
{
    /// <summary>
    /// 整合整理工程文件（DORTERIO）：合并后的工程为 newPrjPath。合并工作在版本菜单的 issue 写
    /// </summary>
    public class MergeForm : Form
    {
        /// <summary>合并得到的工程文件</summary>
        public string newPrjPath = "";

        public MergeForm()
        {
            SyveTra.FormLayout.SetUpPlain(this, "整合整理工程文件");
        }
    }
}
