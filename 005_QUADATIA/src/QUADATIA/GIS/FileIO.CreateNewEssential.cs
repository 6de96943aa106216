/*
 * Shows the data dictionary editor as a modal dialog for defining new layers, with its exit item
 * relabelled, and returns the edited essentials only when the dialog closes with OK.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using QUADATIA.ComponentsForm.Dictionary;

namespace QUADATIA.GIS
{
    public static partial class FileIO
    {
        /// <summary>
        /// 新建图层对话框：与数据字典编辑窗口相同（名称、图形类型、字段、符号），不读写文件；取消时为 null
        /// </summary>
        public static List<XEssential> CreateNewEssential()
        {
            DictionaryForm df = new DictionaryForm(null);
            df.M_File_Exit.Text = "确定";
            df.IsEditDic = true;
            List<XEssential> liEsses = df.ShowDialog() == DialogResult.OK ? df.Essentials : null;
            df.Dispose();
            return liEsses;
        }
    }
}
