/*
 * Shows one tab per vector layer, each with a details ListView whose columns are an ID column plus
 * the layer's fields, filled row by row from the layer's property reader. A table combo and a
 * field combo track the tabs and drive a substring search: Find selects every matching row, and
 * Next steps up or down from the current selection, wrapping around the list. Selections are
 * gathered into one shared list of selected entities, keyed by layer name, and raised through
 * SelectedEntityChanged unless ShowStyles marks the layer invisible. ShowStyles must be assigned
 * before any selection is reported, and layers must come in through AddTable so that the combo
 * items, m_Tables and the tab pages share the same index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUADATIA.GIS;
using ZenroLor;
using QUADATIA.ComponentsForm;
using TabPage = Crownwood.Magic.Controls.TabPage;

namespace SyveTra
{
    public partial class TablesForm : Form
    {
        /// <summary>
        /// Selections across all layers; SelectedChanged replaces only the entries of the list
        /// being reported, so selections made in other tabs are kept.
        /// </summary>
        private  List<SelectedEntity> m_SelectedEntities = new List<SelectedEntity>();
        /// <summary>
        /// Index i here, in cbox_Table.Items and in tc_Table.TabPages all refer to the same layer,
        /// because AddTable appends to all three in one call.
        /// </summary>
        private  List<MyTable> m_Tables = new List<MyTable>();
        /// <summary>
        /// Per layer name, whether the hidden-layer message has been shown yet; entries are added
        /// in AddTable, so adding the same layer name twice makes Dictionary.Add throw.
        /// </summary>
        private Dictionary<string, bool> Showtips = new Dictionary<string, bool>();

        private AreaUnit areaUnit;
        private LengthUnit lenUnit;
        private List<ShowStyle> liShowStyles;

        /// <summary>
        /// The field list always starts with "ID", so a cbox_Field index equals a ListView SubItems
        /// index: fields [A, B] become ["ID", "A", "B"], and choosing "B" (index 2) searches
        /// SubItems[2].
        /// </summary>
        private struct MyTable
        {
            public string TableName;
            public List<string> FieldNames;

            public MyTable(string name, List<string> fieldNames)
            {
                TableName = name;
                FieldNames = new List<string>(fieldNames.Count + 1);
                FieldNames.Add("ID");
                FieldNames.AddRange(fieldNames);
            }
        }

        /// <summary>
        /// Read by SelectedChanged to look up a layer's visibility; it must not be null when a
        /// selection is reported.
        /// </summary>
        public List<ShowStyle> ShowStyles
        {
            get { return liShowStyles; }
            set { liShowStyles = value; }
        }

        public AreaUnit AreaUnit
        {
            get { return areaUnit; }
            set { areaUnit = value; }
        }

        public LengthUnit LenUnit
        {
            get { return lenUnit; }
            set { lenUnit = value; }
        }

        /// <summary>
        /// 实例化对象
        /// </summary>
        public TablesForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 取消所有的图层选择
        /// </summary>
        public void CancelAll()
        {
            ListView theSelectedLV = null;

            for (int i = 0; i < tc_Table.TabPages.Count; i++)
            {
                foreach (Control theControl in tc_Table.TabPages[i].Controls)
                {
                    if (theControl is ListView)
                    {
                        theSelectedLV = (ListView)theControl;
                        // Deselecting removes the item from SelectedItems, so k-- cancels the
                        // increment and index 0 is read again until the collection is empty.
                        for (int k = 0; k < theSelectedLV.SelectedItems.Count;k++ )
                             theSelectedLV.SelectedItems[k--].Selected = false;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 设置选中的实体
        /// </summary>
        /// <param name="theLayerName">图层名字</param>
        /// <param name="theEntityID">实体ID</param>
        public void SetSelectedItem(string theLayerName,int theEntityID)
        {
            // Rows are matched on their item text, the ID column, as a string; every row with that
            // text is selected, and earlier selections are left as they are.
            string resultID = theEntityID.ToString();
            ListView theSelectedLV = null;

            for (int i = 0; i < tc_Table.TabPages.Count; i++)
            {
                if (tc_Table.TabPages[i].Title == theLayerName)
                {
                    foreach (Control theControl in tc_Table.TabPages[i].Controls)
                    {
                        if (theControl is ListView)
                        {
                            theSelectedLV = (ListView)theControl;
                            for (int n = 0; n < theSelectedLV.Items.Count; n++)
                                if (theSelectedLV.Items[n].Text == resultID)
                                    theSelectedLV.Items[n].Selected = true;
                            break;
                        }
                    }
                    // Only the first tab whose title equals the layer name is searched.
                    break;
                }
            }
        }

        /// <summary>
        /// 响应或通知有实体被选中
        /// </summary>
        public delegate void SelectedEntityChandedHandle(List<SelectedEntity> selectedEntities);

        public event SelectedEntityChandedHandle SelectedEntityChanged;

        /// <summary>
        /// 通知选中实体变化，重绘
        /// </summary>
        private void SelectedChanged(ListView theLV)
        {
            // 去掉图层中的选择
            for (int i = 0; i < m_SelectedEntities.Count; i++)
                if (m_SelectedEntities[i].LayerName == theLV.Name)
                    m_SelectedEntities.RemoveAt(i--);
            // 添加当前图层选择
            if (theLV.SelectedIndices.Count > 0)
            {
                // The loop above has already dropped this layer's old entries (i-- keeps the index
                // valid after RemoveAt); each selected row now becomes an entity whose ID is
                // parsed from the item text, so a non-integer ID makes int.Parse throw.
                foreach (ListViewItem lvi in theLV.SelectedItems)
                {
                    SelectedEntity selectedEntity = new SelectedEntity();
                    selectedEntity.EntityID = int.Parse(lvi.Text);
                    selectedEntity.LayerName = theLV.Name;
                    selectedEntity.FieldValues = new string[1];
                    m_SelectedEntities.Add(selectedEntity);
                }
            }

            //判断图层是否是可见图层，如果不可见，则给出提示。
            string layerName = theLV.Name;
            bool Isvisiable = true;
            // Searches from the end, so the last style with this layer name decides; a layer with
            // no style counts as visible.
            for (int i = this.liShowStyles.Count - 1; i >= 0; i--)
            {
                if (layerName == this.liShowStyles[i].LayerName)
                {
                    Isvisiable = this.liShowStyles[i].Visiable;
                    break;
                }
            }
            if (Isvisiable)
            {
                if (SelectedEntityChanged == null)
                {
                    return;
                }
                // Receivers get m_SelectedEntities itself, the same list object that later
                // selections go on changing.
                SelectedEntityChanged(m_SelectedEntities);
            }
            else
            {
                // The entry exists because the ListView name is the layer name registered in
                // AddTable; the message appears once per layer, and while hidden the selection is
                // still stored but the event is not raised.
                if (!Showtips[layerName])
                {
                    Showtips[layerName] = true;
                    MessageBox.Show(Properties.Resources.Msg_setLayerVisible);
                }
            }
        }

        /// <summary>
        /// While true, newLV_SelectedIndexChanged ignores an emptied selection, so FindString and
        /// newLV_Click can clear and rebuild a selection without an extra report.
        /// </summary>
        private bool dontSetItemEmpty = false;

        /// <summary>
        /// 添加一个表
        /// </summary>
        /// <param name="theVL">点、线、面图层</param>
        /// <param name="cm">快捷菜单,可以为null</param>
        public void AddTable(VectorLayer theVL, ContextMenuStrip cm)
        {
            Showtips.Add(theVL.LayerName, false);
            cbox_Table.Items.Add(theVL.LayerName);
            // m_Tables is filled before the first combo selection below, because that selection
            // runs cbox_Table_SelectedIndexChanged, which reads m_Tables[0].
            m_Tables.Add(new MyTable(theVL.LayerName, theVL.FieldName));
            if (cbox_Table.Items.Count == 1)
            {
                cbox_Table.Text = cbox_Table.Items[0].ToString();
                cbox_Table.SelectedIndex = 0;
            }
            //新建选项卡
            TabPage theTP = new TabPage();
            theTP.Title = theVL.LayerName;
            //新建表格
            ListView newLV = new ListView();
            newLV.HideSelection = false;
            // The list's Name carries the layer name; SelectedChanged uses it as LayerName and as
            // the key into ShowStyles and Showtips.
            newLV.Name = theVL.LayerName;
            newLV.View = View.Details;
            newLV.FullRowSelect = true;
            newLV.MultiSelect = true;
            newLV.GridLines = true;
            theTP.Controls.Add(newLV);
            // Sized to the page first, then anchored on all sides so it follows later resizes of
            // the page.
            newLV.Size = theTP.Size;
            newLV.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            ColumnHeader newCH;

            //添加表头
            newCH = new ColumnHeader();
            newCH.Text = "ID";
            newCH.Width = 50;
            newLV.Columns.Add(newCH);

            foreach (string fieldName in theVL.FieldName)
            {
                newCH = new ColumnHeader();
                newCH.Text = fieldName;
                newCH.Width = 100;
                newLV.Columns.Add(newCH);
            }

            string[] item = new string[1];
            // Property reading is bracketed by StartReadProperties and EndReadProperties.
            theVL.StartReadProperties();

            // 表格内容较多，进行绘制优化 start 
            newLV.BeginUpdate();

            // Runs EntitesCounts times, but null rows are skipped, so the loop counter i and the
            // list position can differ.
            for (int i = 0; i < theVL.EntitesCounts; i++)
            {
                item = theVL.GetNextProperties(true);
                if (item != null)
                {
                    ListViewItem lvi = new ListViewItem();
                    if (item.Length > 0)
                    {
                        lvi.Text = item[0];
                        // Shows item[1] to item[Length-3]; with Length 6 the columns are item[0]
                        // as ID and item[1..3], and item[4] is kept only for the colour check
                        // below.
                        for (int k = 1; k < item.Length - 2; k++)
                            lvi.SubItems.Add(item[k]);
                    }
                    else
                    {
                        // An empty property array gets the loop counter as its ID text.
                        lvi.Text = i.ToString();
                    }
                    // Odd counter values get a light tint, which the pink flag below overrides.
                    if (i % 2 != 0)
                        lvi.BackColor = Color.FromArgb(255, 230, 230, 250); //隔行浅紫
                    // For any shape type other than PolyLine, the second-to-last value is parsed
                    // as a number and a zero colours the row pink; a non-numeric value makes
                    // double.Parse throw.
                    if (theVL.ShapeType != ShapeType.PolyLine && item.Length >= 2)
                        if (double.Parse(item[item.Length - 2]) == 0)
                            lvi.BackColor = Color.FromArgb(255, 253, 181, 183); //只报警闭合面违规
                    newLV.Items.Add(lvi);
                }
            }
            newLV.EndUpdate();
            // 表格内容较多，进行绘制优化 end

            //添加快捷菜单
            newLV.ContextMenuStrip = cm;

            // Click reports non-empty selections; SelectedIndexChanged reports only a selection
            // that has become empty.
            newLV.Click += newLV_Click;
            newLV.SelectedIndexChanged += new EventHandler(newLV_SelectedIndexChanged);
            theVL.EndReadProperties();
            // The tab is added last, after its list is complete.
            tc_Table.TabPages.Add(theTP);
        }

        /// <summary>
        /// True only while btn_next_Click runs; the up-search and down-search loops also clear it
        /// once they have wrapped.
        /// </summary>
        private bool findNext = false;

        /// <summary>
        /// 查找符合条件的项目
        /// </summary>
        /// <param name="tableIndex">表序号</param>
        /// <param name="fieldIndex">字段序号</param>
        /// <param name="value">查询值</param>
        private void FindString(int tableIndex, int fieldIndex, string value)
        {
            // Switches to the searched table's tab first.
            tc_Table.SelectedIndex = tableIndex;
            bool needBigMatch = tsmi_big.Checked;
            TabPage theTP = tc_Table.TabPages[tableIndex];
            ListView theLV = null;
            foreach (Control theCL in theTP.Controls)
            {
                if (theCL is ListView)
                {
                    theLV = (ListView)theCL;
                    break;
                }
            }
            if (theLV == null) return;
            theLV.BeginUpdate();
            dontSetItemEmpty = true;
            int theIndex = 0;
            // The search starts from the first selected row, or from row 0 when nothing is
            // selected.
            if (theLV.SelectedIndices.Count > 0) theIndex = theLV.SelectedIndices[0];
            foreach (ListViewItem lvi in theLV.SelectedItems) lvi.Selected = false;
            bool find = false; //查找到了匹配的记录
            bool goTheEnd = false; //查找到尽头，又从头开始了
            bool goToSamePlace = false; // 从头查找到了相同点

            if (findNext)
            {
                int max = 0, min = 0;
                string the = "";
                if (tsmi_up.Checked)
                {
                    // Up: the first pass runs from theIndex-1 down to 0; if nothing matches, a
                    // second pass runs from the last row down to theIndex-1. With 10 rows and row
                    // 4 selected, that is 3..0 and then 9..3.
                    max = theIndex - 1;
                    min = 0;
                    while (true)
                    {
                        for (int i = max; i >= min; i--)
                        {
                            the = theLV.Items[i].SubItems[fieldIndex].Text;
                            find = ComparaValue(needBigMatch, value, the);
                            theLV.Items[i].Selected = find;
                            if (find) break;
                        }
                        // Clearing findNext after the first wrap makes this break after the second
                        // pass, so there are never more than two passes.
                        if (find || !findNext) break;
                        min = max >= 0 ? max : 0;
                        max = theLV.Items.Count - 1;
                        goTheEnd = true;
                        findNext = false;
                    }
                }
                else
                {
                    // Down: the first pass runs from theIndex+1 to the end, then wraps over
                    // 0..theIndex. With 10 rows and row 4 selected, that is 5..9 and then 0..4, so
                    // the starting row itself can match again.
                    max = theIndex;
                    min = theLV.Items.Count;
                    if (findNext) max++;
                    while (true)
                    {
                        for (int i = max; i < min; i++)
                        {
                            the = theLV.Items[i].SubItems[fieldIndex].Text;
                            find = ComparaValue(needBigMatch, value, the);
                            theLV.Items[i].Selected = find;
                            if (find) break;
                        }
                        if (find || !findNext) break;
                        min = Math.Min(max, theLV.Items.Count);
                        max = 0;
                        goTheEnd = true;
                        findNext = false;
                    }
                }

                // Landing back on the starting row after a wrap means it is the only match.
                if (goTheEnd && theLV.SelectedIndices.Count > 0 && theLV.SelectedIndices[0] == theIndex) goToSamePlace = true;
            }
            else
            {
                // A plain Find selects every matching row in the whole list, not just the first.
                bool finded = false;
                for (int i = 0; i < theLV.Items.Count; i++)
                {
                    string text = theLV.Items[i].SubItems[fieldIndex].Text;
                    finded = ComparaValue(needBigMatch, value, text);
                    theLV.Items[i].Selected = finded;
                    find |= finded;
                }
            }

            dontSetItemEmpty = false;
            theLV.EndUpdate();
            theLV.Focus();
            // The selection is reported once, after the flag is released.
            SelectedChanged(theLV);

            if (find == false)
                MessageBox.Show(Properties.Resources.Msg_NoMatchItem,
                    Properties.Resources.Str_MsgInfomation, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            else
            {
                // Scrolls the first selected row into view, then says whether the search wrapped
                // back to the start or ran past the end.
                theLV.SelectedItems[0].EnsureVisible();
                if (goToSamePlace)
                    MessageBox.Show(Properties.Resources.Msg_ReturnStartPoint,
                        Properties.Resources.Str_MsgInfomation, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                else if (goTheEnd)
                {
                    if(find==true)
                    MessageBox.Show(Properties.Resources.Msg_ThroughEnd,
                       Properties.Resources.Str_MsgInfomation, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// needBigMatch comes from tsmi_big: when checked, "Road" does not match "road"; when
        /// unchecked, both strings are lowercased before Contains.
        /// </summary>
        private bool ComparaValue(bool needBigMatch, string value, string text)
        {
            if (needBigMatch)
            {
                if (text.Contains(value)) return true;
            }
            else
            {
                if (text.ToLower().Contains(value.ToLower()))
                    return true;
            }
            return false;
        }

        void newLV_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reports only an emptied selection, and not while dontSetItemEmpty is set.
            if (((ListView)sender).SelectedIndices.Count == 0 && dontSetItemEmpty == false)
                SelectedChanged((ListView)sender);
        }

        void newLV_Click(object sender, EventArgs e)
        {
            // The flag is held while reporting, so an empty-selection event raised meanwhile does
            // not report a second time.
            dontSetItemEmpty = true;
            SelectedChanged((ListView)sender);
            dontSetItemEmpty = false;
        }

        private void cbox_Table_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbox_Field.Items.Clear();
            foreach (string fieldName in m_Tables[cbox_Table.SelectedIndex].FieldNames)
                cbox_Field.Items.Add(fieldName);
            // Index 0 is always "ID", so the first column is chosen by default.
            cbox_Field.Text = cbox_Field.Items[0].ToString();
            tc_Table.SelectedIndex = cbox_Table.SelectedIndex; // 改变表格上面的选择框，会相应地改变界面中的选项卡
        }

        private void btn_find_Click(object sender, EventArgs e)
        {
            if (cbox_Table.Text == "")
            {
                MessageBox.Show(Properties.Resources.Msg_SelectTable,
                    Properties.Resources.Str_MsgInfomation, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                cbox_Table.Focus();
                return;
            }
            if (cbox_Field.Text == "")
            {
                MessageBox.Show(Properties.Resources.Msg_SelectField,
                    Properties.Resources.Str_MsgInfomation, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                cbox_Field.Focus();
                return;
            }
            if (tbox_contein.Text == "")
            {
                MessageBox.Show(Properties.Resources.Msg_SearchContain,
                    Properties.Resources.Str_MsgInfomation, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                tbox_contein.Focus();
                return;
            }

            // Combo indices pass straight through: the table index is also the tab index, and the
            // field index is the SubItems index.
            FindString(cbox_Table.SelectedIndex, cbox_Field.SelectedIndex, tbox_contein.Text);
        }

        private void btn_next_Click(object sender, EventArgs e)
        {
            // Setting and clearing the flag around the call means that Enter and Find always do a
            // full search.
            findNext = true;
            btn_find_Click(sender, e);
            findNext = false;
        }

        private void tc_Table_SelectionChanged(object sender, EventArgs e)
        {
            // Keeps the table combo in step when the user switches tabs.
            cbox_Table.Text = cbox_Table.Items[tc_Table.SelectedIndex].ToString();
        }

        /// <summary>
        /// 查找选项
        /// </summary>
        private void btn_option_Click(object sender, EventArgs e)
        {
            // Places the options menu just above the search panel, next to the options button,
            // using the form's Left and Bottom.
            contextMenuStrip1.Show(this.Left + btn_option.Left + 4, this.Bottom - panel1.Height - contextMenuStrip1.Height - 4);
        }

        /// <summary>
        /// Both menu items toggle their own check mark: tsmi_big makes the search case-sensitive,
        /// and tsmi_up makes Next search upward.
        /// </summary>
        private void tsmi_Click(object sender, EventArgs e)
        {
            ((ToolStripMenuItem)sender).Checked = !((ToolStripMenuItem)sender).Checked;
        }

        protected override void OnResize(EventArgs e)
        {
            // The panel is 40 pixels high when the form is narrower than 634 pixels, and 24
            // otherwise.
            if (this.Width < 634)
                panel1.Height = 40;
            else
                panel1.Height = 24;
            base.OnResize(e);
        }

        private void tbox_contein_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter runs a full Find, not Next.
            if (e.KeyCode == Keys.Return)
                btn_find_Click(new object(), new EventArgs());
        }

        /// <summary>
        /// 取消选择
        /// </summary>
        private void tsmi_Cancel_Click(object sender, EventArgs e)
        {
            // Acts only on the current tab's list, then reports its now-empty selection.
            ListView theSelectedLV = null;
            foreach (Control theControl in tc_Table.SelectedTab.Controls)
            {
                if (theControl is ListView)
                {
                    theSelectedLV = (ListView)theControl;
                    break;
                }
            }
            if (theSelectedLV == null) return;
            for (int k = 0; k < theSelectedLV.SelectedItems.Count; k++)
                theSelectedLV.SelectedItems[k--].Selected = false;
            SelectedChanged(theSelectedLV);
        }
    }
}
