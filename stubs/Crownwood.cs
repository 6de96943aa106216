// 替代件：Crownwood DotNetMagic 的 TabControl / TabPage（此机器上没有该控件库）。
// 只含 006 TablesForm 与 008 UpdateForm 调用的成员，建立在 WinForms 的 TabControl 之上。
using System;
using System.Windows.Forms;

namespace Crownwood.Magic.Controls
{
    /// <summary>
    /// 选项卡页：Title 即页标题
    /// </summary>
    public class TabPage : System.Windows.Forms.TabPage
    {
        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }
    }

    /// <summary>
    /// 选项卡控件
    /// </summary>
    public class TabControl : System.Windows.Forms.TabControl
    {
        public enum HideTabsModes { ShowAlways, HideAlways, HideUsingLogic, HideWithoutMouse }

        private readonly TabPageCollection pages;

        public TabControl()
        {
            pages = new TabPageCollection(this);
        }

        /// <summary>
        /// HideTabsMode and ShowArrows are only stored in this stub and change nothing on screen,
        /// unlike the library's control, which uses them to hide its tab headers and to show scroll
        /// arrows.
        /// </summary>
        public HideTabsModes HideTabsMode { get; set; }

        public bool ShowArrows { get; set; }

        public BorderStyle BorderStyle { get; set; }

        /// <summary>
        /// 选项卡在上方（否则在下方）
        /// </summary>
        public bool PositionTop
        {
            get { return Alignment == TabAlignment.Top; }
            set { Alignment = value ? TabAlignment.Top : TabAlignment.Bottom; }
        }

        public new TabPageCollection TabPages
        {
            get { return pages; }
        }

        public new TabPage SelectedTab
        {
            get { return base.SelectedTab as TabPage; }
        }

        /// <summary>
        /// 选中的页改变（没有选中页时不引发）
        /// </summary>
        public event EventHandler SelectionChanged;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (SelectedIndex >= 0 && SelectionChanged != null)
                SelectionChanged(this, e);
        }

        public class TabPageCollection
        {
            private readonly TabControl owner;

            internal TabPageCollection(TabControl owner)
            {
                this.owner = owner;
            }

            public int Count
            {
                get { return ((System.Windows.Forms.TabControl)owner).TabPages.Count; }
            }

            public TabPage this[int index]
            {
                get { return (TabPage)((System.Windows.Forms.TabControl)owner).TabPages[index]; }
            }

            public void Add(TabPage page)
            {
                ((System.Windows.Forms.TabControl)owner).TabPages.Add(page);
            }

            public void Clear()
            {
                ((System.Windows.Forms.TabControl)owner).TabPages.Clear();
            }
        }
    }
}
