/*
 * Floating tool window with one button per tool. Clicking a button makes its tool current, updates
 * which buttons are checked, then raises ToolChanged. The default constructor lists the map tools,
 * while subclasses pass their own tools with matching texts. Setting CurrentTools from code only
 * updates the checked state. Closing can be turned into hiding so the window can be shown again.
 */
using System.Drawing;
using System.Windows.Forms;

namespace QUADATIA.ComponentsForm
{
    /// <summary>
    /// 浮动工具条：点一个工具即设 CurrentTools 并发出 ToolChanged
    /// </summary>
    public class ToolBarForm : Form
    {
        public delegate void dToolChanged();
        public event dToolChanged ToolChanged;

        private static readonly MyToolType[] MapTools = { MyToolType.FullMap, MyToolType.LayerControl, MyToolType.PreviousView, MyToolType.NextView,
            MyToolType.ZoomIn, MyToolType.ZoomOut, MyToolType.Pan, MyToolType.Pointer, MyToolType.SelectByPoint, MyToolType.SelectByLine,
            MyToolType.SelectByRect, MyToolType.ShowVertex, MyToolType.FieldGrid, MyToolType.Projection };
        /// <summary>
        /// Must stay the same length and order as MapTools; the constructor pairs the two arrays by
        /// index.
        /// </summary>
        private static readonly string[] MapToolTexts = { "全图", "图层控制", "前一视图", "后一视图", "放大", "缩小", "平移", "指针", "点选",
            "线选", "框选", "显示折点", "属性表", "坐标系" };
        private ToolStrip m_Strip = new ToolStrip();
        private MyToolType m_CurrentTools = MyToolType.Nothing;
        private bool m_CanClose = true;

        public ToolBarForm() : this("工具", MapTools, MapToolTexts)
        {
        }

        /// <summary>标题、所列工具及其按钮文字</summary>
        protected ToolBarForm(string title, MyToolType[] tools, string[] texts)
        {
            this.Text = title;
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            m_Strip.Dock = DockStyle.Fill;
            m_Strip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
            for (int i = 0; i < tools.Length; i++)
            {
                ToolStripButton btn = new ToolStripButton(texts[i]);
                // The tool is kept in Tag so the shared click handler and the CurrentTools setter
                // can recover it from the button.
                btn.Tag = tools[i];
                btn.Click += delegate(object sender, System.EventArgs e)
                {
                    // Goes through the property, not the field, so the checked buttons are already
                    // updated when listeners run.
                    CurrentTools = (MyToolType)((ToolStripItem)sender).Tag;
                    if (ToolChanged != null) ToolChanged();
                };
                m_Strip.Items.Add(btn);
            }
            this.Controls.Add(m_Strip);
            // About 27 pixels per button plus 10, e.g. the 14 map tools give a height of 388.
            this.ClientSize = new Size(130, tools.Length * 27 + 10);
        }

        /// <summary>当前工具；设置时只显示，不发出 ToolChanged</summary>
        public MyToolType CurrentTools
        {
            get { return m_CurrentTools; }
            set
            {
                m_CurrentTools = value;
                // Each button whose Tag equals the new value is checked and the rest unchecked; a
                // value not in the list, such as Nothing, unchecks them all.
                foreach (ToolStripButton btn in m_Strip.Items) btn.Checked = (MyToolType)btn.Tag == value;
            }
        }

        /// <summary>false：用户关闭时只隐藏</summary>
        public bool CanClose
        {
            get { return m_CanClose; }
            set { m_CanClose = value; }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!m_CanClose)
            {
                // Hiding instead of closing keeps the buttons and the current tool for the next
                // Show.
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
