using System.Windows.Forms;

namespace SyveTra_FileConvert
{
    /// <summary>
    /// ZGS 文件转为工程；NewPrjName 为转换得到的工程文件。转换工作在版本菜单的 issue 写
    /// </summary>
    public class FrmZGS2Prj : Form
    {
        /// <summary>新工程文件</summary>
        public string NewPrjName = "";

        public FrmZGS2Prj()
        {
            SyveTra.FormLayout.SetUpPlain(this, "ZGS转换为工程");
        }
    }
}
