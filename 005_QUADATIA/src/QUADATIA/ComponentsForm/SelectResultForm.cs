using System.Drawing;
using System.Windows.Forms;

namespace QUADATIA.ComponentsForm
{
    /// <summary>
    /// 选择结果列表。列表与选取（IndentifyEntityChanged）在 issue 8 写
    /// </summary>
    public class SelectResultForm : Form
    {
        public delegate void IndentifyEntityChangedHandle(string lyrName, int entityID);
        public event IndentifyEntityChangedHandle IndentifyEntityChanged;

        /// <summary>长度、面积单位</summary>
        public static string LengthUnit = "";
        public static string AreaUnit = "";

        private bool m_CanClose = true;

        public SelectResultForm()
        {
            this.Text = "选择结果";
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(250, 300);
        }

        /// <summary>false：用户关闭时只隐藏</summary>
        public bool CanClose
        {
            get { return m_CanClose; }
            set { m_CanClose = value; }
        }

        /// <summary>图层可否参与选择：可见即可</summary>
        public bool IsCanSelect(string layer, bool visible, byte layerIndex)
        {
            return visible;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!m_CanClose)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
