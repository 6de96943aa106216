/*
 * Edits a list of XEssential definitions in a modal window. The constructor loads them from a
 * dictionary file or starts with one new entry, and the list box chooses which entry is m_Current.
 * LoadEditor copies that entry into the name, type, label and symbol controls and the field grid.
 * Control events write name, type, label and symbol straight back to m_Current. Grid rows are
 * written back only by SaveFields, which runs before the selection changes, before adding, when
 * the label list drops down, and on exit when editable. The m_Loading flag stops handlers from
 * writing back while the code itself fills controls. Editing stays disabled until IsEditDic is set
 * true.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using QUADATIA.GIS;
using ZenroLor;

namespace QUADATIA.ComponentsForm.Dictionary
{
    /// <summary>
    /// 数据字典编辑窗口（模式窗口）：左边是要素（图层类型）列表，右边编辑所选要素的名称、图形类型、标注字段、符号和字段表。
    /// 字典文件用 FileIO.ReadDictionary 读入；M_File_Exit 用 FileIO.SaveDictionary 存回同一文件并关闭（DialogResult.OK）。
    /// dicPath 为 null 时不读写文件，从一个新要素开始（FileIO.CreateNewEssential 用），结果在 Essentials 中
    /// </summary>
    public class DictionaryForm : Form
    {
        /// <summary>
        /// Its click handler, M_File_Exit_Click, saves when editable and then closes with
        /// DialogResult.OK.
        /// </summary>
        public ToolStripMenuItem M_File_Exit = new ToolStripMenuItem("保存并退出");
        private bool m_IsEditDic = false;
        private string m_DicPath;
        private List<XEssential> m_Esses;
        //正在编辑的要素，null 为没有
        private XEssential m_Current;
        /// <summary>
        /// True while code is filling controls; the change handlers that copy control values into
        /// m_Current or the list return early while it is set.
        /// </summary>
        private bool m_Loading;

        private ListBox lb_Esses = new ListBox();
        private Button btn_Add = new Button();
        private Button btn_Delete = new Button();
        private Panel pn_Edit = new Panel();
        private TextBox tbox_Name = new TextBox();
        private ComboBox cbox_Type = new ComboBox();
        private ComboBox cbox_Mark = new ComboBox();
        private Panel pn_Sign = new Panel();
        private Button btn_Sign = new Button();
        private DataGridView dgv_Fields = new DataGridView();

        //图形类型：点、线、面
        private static readonly ShapeType[] ShapeTypes = { ShapeType.Point, ShapeType.PolyLine, ShapeType.Polygon };
        /// <summary>
        /// First entry of the label list; choosing it stores an empty MarkOne.
        /// </summary>
        private const string NoMark = "<不标注>";

        public DictionaryForm(string dicPath)
        {
            m_DicPath = dicPath;
            // A missing file gives an empty list rather than an error. A null path starts from one
            // new entry, named 新图层1 because the list is still empty when NewEssential counts it.
            m_Esses = dicPath != null && File.Exists(dicPath) ? FileIO.ReadDictionary(dicPath) : new List<XEssential>();
            if (dicPath == null) m_Esses.Add(NewEssential());
            InitializeComponent();
            this.Text = dicPath == null ? "新建图层" : "数据字典 - " + dicPath;
            foreach (XEssential ess in m_Esses) lb_Esses.Items.Add(ess.EssName);
            // Selecting the first entry raises SelectedIndexChanged, whose handler loads the
            // editor; with no entries LoadEditor is called directly to clear it.
            if (lb_Esses.Items.Count > 0) lb_Esses.SelectedIndex = 0;
            else LoadEditor();
        }

        /// <summary>true：可编辑；false：只能查看</summary>
        public bool IsEditDic
        {
            get { return m_IsEditDic; }
            set
            {
                m_IsEditDic = value;
                // pn_Edit starts disabled, so the form is read-only until this is set true.
                pn_Edit.Enabled = value;
                btn_Add.Enabled = value;
                btn_Delete.Enabled = value;
            }
        }

        /// <summary>字典中的要素（编辑后的）</summary>
        internal List<XEssential> Essentials
        {
            get { return m_Esses; }
        }

        /// <summary>
        /// pn_Edit (Fill) is added before pn_Left and the menu, and WinForms docks later-added
        /// controls first. So the menu takes the top, pn_Left the left strip and pn_Edit the rest.
        /// Grid type cells hold FieldType enum names, which is why rows are filled with ToString
        /// and read back with Enum.Parse.
        /// </summary>
        private void InitializeComponent()
        {
            this.ClientSize = new Size(600, 400);
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.MinimizeBox = false;

            MenuStrip ms = new MenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem("文件");
            file.DropDownItems.Add(M_File_Exit);
            ms.Items.Add(file);
            M_File_Exit.Click += new EventHandler(M_File_Exit_Click);

            //左：要素列表与添加、删除
            Panel pn_Left = new Panel();
            //先给出面板的大小，子控件的锚定按此大小计算
            pn_Left.Size = new Size(160, 376);
            pn_Left.Dock = DockStyle.Left;
            lb_Esses.Location = new Point(6, 6);
            lb_Esses.Size = new Size(148, 320);
            lb_Esses.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lb_Esses.IntegralHeight = false;
            lb_Esses.SelectedIndexChanged += new EventHandler(lb_Esses_SelectedIndexChanged);
            btn_Add.Text = "添加";
            btn_Add.Location = new Point(6, 336);
            btn_Add.Size = new Size(70, 25);
            btn_Add.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btn_Add.Click += new EventHandler(btn_Add_Click);
            btn_Delete.Text = "删除";
            btn_Delete.Location = new Point(84, 336);
            btn_Delete.Size = new Size(70, 25);
            btn_Delete.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btn_Delete.Click += new EventHandler(btn_Delete_Click);
            pn_Left.Controls.AddRange(new Control[] { lb_Esses, btn_Add, btn_Delete });

            //右：所选要素
            pn_Edit.Size = new Size(440, 376);
            pn_Edit.Dock = DockStyle.Fill;
            pn_Edit.Enabled = false;
            AddLabel("名称:", 10);
            tbox_Name.Location = new Point(80, 8);
            tbox_Name.Size = new Size(170, 21);
            tbox_Name.TextChanged += new EventHandler(tbox_Name_TextChanged);
            AddLabel("图形类型:", 38);
            cbox_Type.DropDownStyle = ComboBoxStyle.DropDownList;
            cbox_Type.Items.AddRange(new object[] { "点", "线", "面" });
            cbox_Type.Location = new Point(80, 36);
            cbox_Type.Size = new Size(170, 20);
            cbox_Type.SelectedIndexChanged += new EventHandler(cbox_Type_SelectedIndexChanged);
            AddLabel("标注字段:", 66);
            cbox_Mark.DropDownStyle = ComboBoxStyle.DropDownList;
            cbox_Mark.Location = new Point(80, 64);
            cbox_Mark.Size = new Size(170, 20);
            cbox_Mark.DropDown += new EventHandler(cbox_Mark_DropDown);
            cbox_Mark.SelectedIndexChanged += new EventHandler(cbox_Mark_SelectedIndexChanged);
            pn_Sign.Location = new Point(270, 8);
            pn_Sign.Size = new Size(80, 48);
            pn_Sign.BorderStyle = BorderStyle.FixedSingle;
            pn_Sign.BackColor = Color.White;
            pn_Sign.Paint += new PaintEventHandler(pn_Sign_Paint);
            btn_Sign.Text = "符号...";
            btn_Sign.Location = new Point(270, 62);
            btn_Sign.Size = new Size(80, 25);
            btn_Sign.Click += new EventHandler(btn_Sign_Click);

            //字段表：名称、类型、长度
            dgv_Fields.Location = new Point(6, 96);
            dgv_Fields.Size = new Size(424, 270);
            dgv_Fields.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dgv_Fields.RowHeadersWidth = 24;
            dgv_Fields.Columns.Add("NAME", "字段名");
            DataGridViewComboBoxColumn type = new DataGridViewComboBoxColumn();
            type.Name = "TYPE";
            type.HeaderText = "类型";
            type.Items.AddRange(Enum.GetNames(typeof(FieldType)));
            dgv_Fields.Columns.Add(type);
            dgv_Fields.Columns.Add("Length", "长度");
            dgv_Fields.Columns[0].Width = 180;
            dgv_Fields.Columns[1].Width = 120;
            dgv_Fields.Columns[2].Width = 70;
            dgv_Fields.DefaultValuesNeeded += new DataGridViewRowEventHandler(dgv_Fields_DefaultValuesNeeded);
            pn_Edit.Controls.AddRange(new Control[] { tbox_Name, cbox_Type, cbox_Mark, pn_Sign, btn_Sign, dgv_Fields });

            this.Controls.Add(pn_Edit);
            this.Controls.Add(pn_Left);
            this.Controls.Add(ms);
            this.MainMenuStrip = ms;
        }

        /// <summary>
        /// Places a label in pn_Edit at x 8, 3 pixels below y; e.g. y 10 gives 13, level with the
        /// name box at 8.
        /// </summary>
        private void AddLabel(string text, int y)
        {
            Label lb = new Label();
            lb.Text = text;
            lb.AutoSize = true;
            lb.Location = new Point(8, y + 3);
            pn_Edit.Controls.Add(lb);
        }

        private XEssential NewEssential()
        {
            XEssential ess = new XEssential();
            // Numbered from the current count, so with two entries the new one is 新图层3. The number
            // follows the count, not the names already in use.
            ess.EssName = "新图层" + (m_Esses.Count + 1);
            return ess;
        }

        /// <summary>
        /// 把所选要素显示到右边
        /// </summary>
        private void LoadEditor()
        {
            m_Loading = true;
            // The flag is set first so the handlers fired by filling the controls below do not
            // write back into m_Current or the list box.
            m_Current = lb_Esses.SelectedIndex < 0 ? null : m_Esses[lb_Esses.SelectedIndex];
            dgv_Fields.Rows.Clear();
            if (m_Current == null)
            {
                tbox_Name.Text = "";
                cbox_Type.SelectedIndex = -1;
                cbox_Mark.Items.Clear();
            }
            else
            {
                tbox_Name.Text = m_Current.EssName;
                // Array.IndexOf gives 0, 1 or 2 for Point, PolyLine and Polygon; any other EssType
                // gives -1 and leaves the type box blank.
                cbox_Type.SelectedIndex = Array.IndexOf(ShapeTypes, m_Current.EssType);
                foreach (XField field in m_Current.EssFields)
                    dgv_Fields.Rows.Add(field.NAME, field.TYPE.ToString(), field.Length.ToString());
                FillMarks();
            }
            // Repaints the symbol preview for the new entry, or leaves it blank when m_Current is
            // null.
            pn_Sign.Invalidate();
            m_Loading = false;
        }

        /// <summary>
        /// 字段表写回所选要素（空名称的行不算）
        /// </summary>
        private void SaveFields()
        {
            if (m_Current == null) return;
            // EndEdit commits the cell being typed in, so its value is read below.
            dgv_Fields.EndEdit();
            // The field list is rebuilt from the grid each time, so rows removed in the grid also
            // disappear from the entry.
            m_Current.EssFields.Clear();
            foreach (DataGridViewRow row in dgv_Fields.Rows)
            {
                // Skips the uncommitted new row and any row whose trimmed name is empty.
                if (row.IsNewRow || Convert.ToString(row.Cells[0].Value).Trim() == "") continue;
                XField field = new XField();
                field.NAME = Convert.ToString(row.Cells[0].Value).Trim();
                if (row.Cells[1].Value != null) field.TYPE = (FieldType)Enum.Parse(typeof(FieldType), row.Cells[1].Value.ToString());
                int len;
                // A length that is not a positive integer, such as "" or "0", leaves XField's
                // default length. An empty type cell leaves its default type.
                if (int.TryParse(Convert.ToString(row.Cells[2].Value), out len) && len > 0) field.Length = len;
                m_Current.EssFields.Add(field);
            }
        }

        //标注字段的候选：不标注 + 各字段名
        private void FillMarks()
        {
            // Example: fields A and B with MarkOne "B" give the items <不标注>, A, B and select index
            // 2. An empty MarkOne, or one no longer among the names, selects <不标注>. Because
            // m_Loading is set, that selection does not change MarkOne.
            m_Loading = true;
            cbox_Mark.Items.Clear();
            cbox_Mark.Items.Add(NoMark);
            foreach (XField field in m_Current.EssFields) cbox_Mark.Items.Add(field.NAME);
            int i = m_Current.MarkOne == "" ? 0 : cbox_Mark.Items.IndexOf(m_Current.MarkOne);
            cbox_Mark.SelectedIndex = i < 0 ? 0 : i;
            m_Loading = false;
        }

        private void lb_Esses_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_Loading) return;
            // SaveFields runs first, while m_Current is still the previous entry, because
            // LoadEditor replaces m_Current and clears the grid.
            SaveFields();
            LoadEditor();
        }

        private void tbox_Name_TextChanged(object sender, EventArgs e)
        {
            if (m_Loading || m_Current == null) return;
            m_Current.EssName = tbox_Name.Text;
            // Replacing the list item may raise SelectedIndexChanged. The flag makes that handler
            // return instead of saving and reloading the editor while the user types.
            m_Loading = true;
            lb_Esses.Items[lb_Esses.SelectedIndex] = tbox_Name.Text;
            m_Loading = false;
        }

        private void cbox_Type_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index -1, as LoadEditor leaves it for an unknown type, is ignored, so EssType is
            // never set from an empty box.
            if (m_Loading || m_Current == null || cbox_Type.SelectedIndex < 0) return;
            m_Current.EssType = ShapeTypes[cbox_Type.SelectedIndex];
            pn_Sign.Invalidate();
        }

        private void cbox_Mark_DropDown(object sender, EventArgs e)
        {
            if (m_Current == null) return;
            // Saves the grid first so the drop-down lists field names as currently typed, not as
            // last saved.
            SaveFields();
            FillMarks();
        }

        private void cbox_Mark_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_Loading || m_Current == null) return;
            // Index 0 (<不标注>) or no selection stores an empty MarkOne; otherwise the chosen field
            // name is stored.
            m_Current.MarkOne = cbox_Mark.SelectedIndex <= 0 ? "" : cbox_Mark.Text;
        }

        private void dgv_Fields_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            XField field = new XField();
            // New rows start with a fresh XField's type and length as strings, so SaveFields
            // parses them like loaded rows.
            e.Row.Cells[1].Value = field.TYPE.ToString();
            e.Row.Cells[2].Value = field.Length.ToString();
        }

        private void pn_Sign_Paint(object sender, PaintEventArgs e)
        {
            if (m_Current == null) return;
            Rectangle r = pn_Sign.ClientRectangle;
            // Point and PolyLine have their own previews; any other EssType is drawn as an area
            // style.
            if (m_Current.EssType == ShapeType.Point) DrawSymbol.ShowPointSymbol(e.Graphics, m_Current.EssSign, r);
            else if (m_Current.EssType == ShapeType.PolyLine) DrawSymbol.ShowLineStyle(e.Graphics, m_Current.EssSign, r);
            else DrawSymbol.ShowAreaStyle(e.Graphics, m_Current.EssSign, r);
        }

        private void btn_Sign_Click(object sender, EventArgs e)
        {
            if (m_Current == null) return;
            SymbolForm sf = new SymbolForm(m_Current.EssSign, m_Current.EssType);
            // The symbol is replaced only when the symbol dialog returns OK; the preview is
            // repainted either way.
            if (sf.ShowDialog() == DialogResult.OK) m_Current.EssSign = sf.Sign;
            sf.Dispose();
            pn_Sign.Invalidate();
        }

        private void btn_Add_Click(object sender, EventArgs e)
        {
            // Saves the current grid before switching. Setting SelectedIndex then raises the
            // selection handler, which loads the new entry.
            SaveFields();
            m_Esses.Add(NewEssential());
            lb_Esses.Items.Add(m_Esses[m_Esses.Count - 1].EssName);
            lb_Esses.SelectedIndex = m_Esses.Count - 1;
        }

        private void btn_Delete_Click(object sender, EventArgs e)
        {
            int i = lb_Esses.SelectedIndex;
            if (i < 0) return;
            m_Esses.RemoveAt(i);
            // There is no SaveFields here, so the removed entry's rows are dropped. The flag
            // blocks the selection handler during removal, so LoadEditor runs once, explicitly,
            // below.
            m_Loading = true;
            lb_Esses.Items.RemoveAt(i);
            // Keeps the same position or moves to the new last one: removing index 2 of 3 selects
            // 1. Removing the only entry gives -1, and LoadEditor clears the editor.
            lb_Esses.SelectedIndex = Math.Min(i, lb_Esses.Items.Count - 1);
            m_Loading = false;
            LoadEditor();
        }

        /// <summary>
        /// 可编辑时把字典存回文件（有文件时），然后关闭
        /// </summary>
        private void M_File_Exit_Click(object sender, EventArgs e)
        {
            // Only an editable form saves. With a null path the edited list stays in Essentials
            // for the caller. The form closes with OK either way.
            if (m_IsEditDic)
            {
                SaveFields();
                if (m_DicPath != null) FileIO.SaveDictionary(m_DicPath, m_Esses);
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
