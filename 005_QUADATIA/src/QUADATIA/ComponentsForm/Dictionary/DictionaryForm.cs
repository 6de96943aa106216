using System.Drawing;
using System.IO;
using System.Windows.Forms;
using QUADATIA.GIS;

namespace QUADATIA.ComponentsForm.Dictionary
{
    /// <summary>
    /// 数据字典窗口：列出字典文件中的要素，M_File_Exit 关闭。编辑（要素、字段、符号）在 issue 16 写
    /// </summary>
    public class DictionaryForm : Form
    {
        public ToolStripMenuItem M_File_Exit = new ToolStripMenuItem("退出");
        private bool m_IsEditDic = false;

        public DictionaryForm(string dicPath)
        {
            this.Text = "数据字典 - " + dicPath;
            this.ClientSize = new Size(360, 300);
            this.StartPosition = FormStartPosition.CenterParent;
            ListBox lb = new ListBox();
            lb.Dock = DockStyle.Fill;
            if (File.Exists(dicPath))
                foreach (XEssential ess in FileIO.ReadDictionary(dicPath))
                    lb.Items.Add(ess.EssName + " (" + ess.EssType + ", " + ess.EssFields.Count + ")");
            MenuStrip ms = new MenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem("文件");
            file.DropDownItems.Add(M_File_Exit);
            ms.Items.Add(file);
            M_File_Exit.Click += delegate { Close(); };
            this.Controls.Add(lb);
            this.Controls.Add(ms);
            this.MainMenuStrip = ms;
        }

        /// <summary>true：可编辑</summary>
        public bool IsEditDic
        {
            get { return m_IsEditDic; }
            set { m_IsEditDic = value; }
        }
    }
}
