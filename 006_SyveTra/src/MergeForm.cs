/*
 * Reuses the project merge dialog under another title and records the merged project file from its
 * completion event. newPrjPath stays empty if no merge finishes.
 */
namespace SyveTra
{
    /// <summary>
    /// 整合整理工程文件（DORTERIO）：即合并工程（FrmMegerPrj），模态显示，合并得到的工程为 newPrjPath
    /// </summary>
    public class MergeForm : SyveTra_FileConvert.FrmMegerPrj
    {
        /// <summary>合并得到的工程文件</summary>
        public string newPrjPath = "";

        public MergeForm()
        {
            this.Text = "整合整理工程文件";
            this.FinishedMeger += delegate(string path) { newPrjPath = path; };
        }
    }
}
