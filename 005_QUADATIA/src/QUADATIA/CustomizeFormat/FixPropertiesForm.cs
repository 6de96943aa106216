/*
 * Edits the attribute values of one entity of a single vector layer in a grid of field names and
 * values. The select button only raises StartSelecteEntityFormScreen. The chosen entity is picked
 * up later, when this window is activated again, by reading the layer's SelectedID and loading its
 * values. Save sends every value in row order back to the layer for the loaded entity. The grid
 * stays disabled until an entity has been loaded.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZenroLor;

namespace QUADATIA.CustomizeFormat
{
    /// <summary>
    /// 修改实体属性（DORTERIO）：“选择实体”让地图窗口改用点选；回到本窗口时读出该图层选中的实体
    /// （VectorLayer.SelectedID）的属性，改后“保存”写回
    /// </summary>
    public class FixPropertiesForm : Form
    {
        public delegate void StartSelecteEntityFormScreenHandle();
        /// <summary>要在地图上选实体</summary>
        public event StartSelecteEntityFormScreenHandle StartSelecteEntityFormScreen;

        private VectorLayer m_Layer;
        //显示的实体，-1 为没有
        private int m_EntityID = -1;
        private Label lb_entity = new Label();
        private DataGridView dgv_props = new DataGridView();

        public FixPropertiesForm(VectorLayer layer)
        {
            m_Layer = layer;
            this.Text = "修改实体属性";
            this.ClientSize = new System.Drawing.Size(400, 320);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;

            lb_entity.SetBounds(10, 10, 380, 16);
            lb_entity.Text = layer.LayerName + ": 未选择实体";
            dgv_props.SetBounds(10, 30, 380, 245);
            dgv_props.AllowUserToAddRows = dgv_props.AllowUserToDeleteRows = false;
            dgv_props.RowHeadersVisible = false;
            dgv_props.Columns.Add("field", "字段");
            dgv_props.Columns.Add("value", "属性值");
            dgv_props.Columns[0].ReadOnly = true;
            dgv_props.Columns[0].Width = 120;
            dgv_props.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            // One row per layer field, in FieldName order; loading and saving both rely on row i
            // matching field i.
            foreach (string name in layer.FieldName) dgv_props.Rows.Add(name, "");
            dgv_props.Enabled = false;

            Button btn_select = new Button();
            btn_select.Text = "选择实体";
            btn_select.SetBounds(155, 287, 75, 25);
            // Nothing is selected here; the listener starts the selection, and the result arrives
            // through Activated.
            btn_select.Click += delegate { if (StartSelecteEntityFormScreen != null) StartSelecteEntityFormScreen(); };
            Button btn_save = new Button();
            btn_save.Text = "保存";
            btn_save.SetBounds(235, 287, 75, 25);
            btn_save.Click += new EventHandler(btn_save_Click);
            Button btn_close = new Button();
            btn_close.Text = "关闭";
            btn_close.SetBounds(315, 287, 75, 25);
            btn_close.Click += delegate { Close(); };
            this.Controls.AddRange(new Control[] { lb_entity, dgv_props, btn_select, btn_save, btn_close });
            this.Activated += new EventHandler(FixPropertiesForm_Activated);
        }

        //在地图上选了别的实体：读出它的属性
        void FixPropertiesForm_Activated(object sender, EventArgs e)
        {
            int id = m_Layer.SelectedID;
            // A negative ID means nothing is selected. The ID already shown is skipped, so coming
            // back to the window does not overwrite unsaved edits.
            if (id < 0 || id == m_EntityID) return;
            string[] values;
            try
            {
                values = m_Layer.GetPropertyFormID(id, false);
            }
            catch (Exception ex)
            {
                // On a read failure the message is shown and the entity loaded before stays in the
                // grid.
                MessageBox.Show(ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (values == null) return;
            m_EntityID = id;
            lb_entity.Text = m_Layer.LayerName + ": 实体 " + id;
            // Fills only as many rows as both sides have, e.g. 5 fields and 3 values leave rows 4
            // and 5 with their old text.
            for (int i = 0; i < dgv_props.Rows.Count && i < values.Length; i++)
                dgv_props.Rows[i].Cells[1].Value = values[i];
            dgv_props.Enabled = true;
        }

        void btn_save_Click(object sender, EventArgs e)
        {
            if (m_EntityID < 0) return;
            // Commits a cell still being edited, so its typed value is included.
            dgv_props.EndEdit();
            List<string> values = new List<string>();
            foreach (DataGridViewRow row in dgv_props.Rows)
                values.Add(Convert.ToString(row.Cells[1].Value));
            m_Layer.UpdataAnProperty(m_EntityID, values);
            MessageBox.Show("属性已保存", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
    }
}
