/*
 * Shows one entity's attribute values in a two-column grid, one row per field of
 * CurrentVectorLayer in FieldName order, and writes them back through UpdataAnProperty.
 * CurrentVectorLayer must be set before SetFieldInfo fills the grid. Essential is optional: it
 * supplies text lengths and numeric types, matched by field name. Previous, Next and Locate all go
 * through ChangeEntity, which checks the ID, refills the grid and raises EditEntiyChanged for the
 * map.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUADATIA.GIS;
using ZenroLor;

namespace QUADATIA.ComponentsForm
{
    /// <summary>
    /// 实体属性编辑窗（非模态）：一行一个字段，保存写回图层；上一个、下一个换实体，定位使地图移到实体上
    /// </summary>
    public class FrmEditProperty : Form
    {
        public delegate void EditEntiyChangedHandle(VectorLayer vl, int entityID, bool bNeedPan, bool bNeedZoom);
        /// <summary>换了实体（bNeedPan/bNeedZoom：地图移到、缩放到该实体）</summary>
        public event EditEntiyChangedHandle EditEntiyChanged;

        private VectorLayer m_CurrentVectorLayer;
        private XEssential m_Essential;
        private string m_DiffUserName = "";
        /// <summary>
        /// -1 until SetFieldInfo runs; Next then moves to entity 0 once a layer is set.
        /// </summary>
        private int m_EntityID = -1;

        private DataGridView dgv_Field = new DataGridView();
        private Button btn_Save = new Button();
        private Button btn_Previous = new Button();
        private Button btn_Next = new Button();
        private Button btn_Locate = new Button();

        public FrmEditProperty()
        {
            this.Text = "属性";
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(260, 320);

            dgv_Field.Dock = DockStyle.Fill;
            // Rows are created only by SetFieldInfo, so row i stays aligned with FieldName[i],
            // which GetField and SaveFieldInfo rely on.
            dgv_Field.AllowUserToAddRows = dgv_Field.AllowUserToDeleteRows = false;
            dgv_Field.RowHeadersVisible = false;
            dgv_Field.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgv_Field.Columns.Add("field", "字段");
            dgv_Field.Columns.Add("value", "值");
            dgv_Field.Columns[0].ReadOnly = true;

            FlowLayoutPanel bar = new FlowLayoutPanel();
            bar.Dock = DockStyle.Bottom;
            bar.Height = 32;
            // Previous and Next pan to the entity without zooming; Locate keeps the same ID and
            // asks for both.
            AddButton(bar, btn_Previous, "上一个", delegate { ChangeEntity(m_EntityID - 1, true, false); });
            AddButton(bar, btn_Next, "下一个", delegate { ChangeEntity(m_EntityID + 1, true, false); });
            AddButton(bar, btn_Locate, "定位", delegate { ChangeEntity(m_EntityID, true, true); });
            AddButton(bar, btn_Save, "保存", delegate { SaveFieldInfo(); });

            this.Controls.Add(dgv_Field);
            // bar is added after the Fill grid, so it docks first and the grid takes the space
            // above it.
            this.Controls.Add(bar);
        }

        private static void AddButton(FlowLayoutPanel bar, Button btn, string text, EventHandler click)
        {
            btn.Text = text;
            btn.Width = 58;
            btn.Click += click;
            bar.Controls.Add(btn);
        }

        /// <summary>版本名称（标题）</summary>
        public string DiffUserName
        {
            set
            {
                m_DiffUserName = value;
                this.Text = value;
            }
        }

        public VectorLayer CurrentVectorLayer
        {
            get { return m_CurrentVectorLayer; }
            set { m_CurrentVectorLayer = value; }
        }

        /// <summary>要素定义：字段的类型与长度</summary>
        public XEssential Essential
        {
            set { m_Essential = value; }
        }

        /// <summary>显示实体的字段，editable 为可编辑</summary>
        public void SetFieldInfo(int entityID, bool editable)
        {
            m_EntityID = entityID;
            // Missing values become empty cells: a null array, or one shorter than FieldName,
            // leaves the remaining rows with "".
            string[] values = m_CurrentVectorLayer.GetPropertyFormID(entityID, false);
            dgv_Field.Rows.Clear();
            for (int i = 0; i < m_CurrentVectorLayer.FieldName.Count; i++)
            {
                int row = dgv_Field.Rows.Add(m_CurrentVectorLayer.FieldName[i], values != null && i < values.Length ? values[i] : "");
                XField field = GetField(i);
                // Only Text fields found in Essential get a typing limit, equal to their Length.
                if (field != null && field.TYPE == FieldType.Text)
                    ((DataGridViewTextBoxCell)dgv_Field.Rows[row].Cells[1]).MaxInputLength = field.Length;
            }
            dgv_Field.Columns[1].ReadOnly = !editable;
            // btn_Save.Enabled also records the editable state that ChangeEntity passes back when
            // moving to another entity.
            btn_Save.Enabled = editable;
            // Example: with no DiffUserName, layer L1 and entity 5, the title is "属性 - L1 ID 5".
            this.Text = (m_DiffUserName != "" ? m_DiffUserName : "属性") + " - " + m_CurrentVectorLayer.LayerName + " ID " + entityID;
        }

        //字段的定义，按名称在 Essential 中找
        private XField GetField(int index)
        {
            // Searches by name in order. No Essential, or a name not in it, returns null, and the
            // callers then skip their length and number checks.
            if (m_Essential == null) return null;
            foreach (XField field in m_Essential.EssFields)
                if (field.NAME == m_CurrentVectorLayer.FieldName[index]) return field;
            return null;
        }

        /// <summary>保存：数值字段须为数，写回图层</summary>
        private void SaveFieldInfo()
        {
            // Commits the cell being edited so its value is included.
            dgv_Field.EndEdit();
            List<string> values = new List<string>();
            for (int i = 0; i < dgv_Field.Rows.Count; i++)
            {
                string value = Convert.ToString(dgv_Field.Rows[i].Cells[1].Value);
                XField field = GetField(i);
                double number;
                // Empty values and non-numeric types pass, and numeric fields need only parse as a
                // double. An Integer field holding "12a" shows a warning, and nothing is written
                // because the method returns at the first bad row.
                if (field != null && value != "" && IsNumber(field.TYPE) && !double.TryParse(value, out number))
                {
                    MessageBox.Show(field.NAME + ": " + value, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                values.Add(value);
            }
            // Values are passed in grid order, one per FieldName entry.
            m_CurrentVectorLayer.UpdataAnProperty(m_EntityID, values);
        }

        private static bool IsNumber(FieldType type)
        {
            return type == FieldType.Integer || type == FieldType.Long || type == FieldType.Short ||
                type == FieldType.Double || type == FieldType.Float;
        }

        /// <summary>换到实体 entityID（超出图层的不换），显示其字段，通知地图</summary>
        private void ChangeEntity(int entityID, bool bNeedPan, bool bNeedZoom)
        {
            // IDs outside 0 to EntitesCounts-1 are ignored, so Previous on entity 0 and Next on
            // the last entity do nothing.
            if (m_CurrentVectorLayer == null || entityID < 0 || entityID >= m_CurrentVectorLayer.EntitesCounts) return;
            SetFieldInfo(entityID, btn_Save.Enabled);
            // Raised after the grid shows the new entity; with no subscriber the map is not told.
            if (EditEntiyChanged != null) EditEntiyChanged(m_CurrentVectorLayer, entityID, bNeedPan, bNeedZoom);
        }
    }
}
