using System;
using System.Windows.Forms;
using QUADATIA.GIS;

namespace QUADATIA.ComponentsForm
{
    /// <summary>
    /// 新建工程向导：文件夹与名称、字典、投影、每个要素一个空图层、写工程文件。在 issue 8 写
    /// </summary>
    public class PrjWizarForm : Form
    {
        public PrjWizarForm()
        {
            throw new NotImplementedException("issue 8");
        }

        public MyProject NewProject
        {
            get { throw new NotImplementedException("issue 8"); }
        }

        /// <summary>新工程文件</summary>
        public string NewProjectPath
        {
            get { throw new NotImplementedException("issue 8"); }
        }
    }
}
