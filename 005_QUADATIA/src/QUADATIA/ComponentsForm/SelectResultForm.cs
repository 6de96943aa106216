/*
 * Shows the result of a map selection as a two-column list of layer name and entity ID, and turns
 * the user's pick of a row back into an IndentifyEntityChanged event carrying that layer and ID.
 * SetSelectedEntities refills the list and brings the window up. OnFormClosing can turn a close
 * into a hide, so the same instance keeps its list and subscribers for later calls.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace QUADATIA.ComponentsForm
{
    /// <summary>
    /// 选择结果列表：每行一个实体（图层、ID），选中一行发出 IndentifyEntityChanged
    /// </summary>
    public class SelectResultForm : Form
    {
        public delegate void IndentifyEntityChangedHandle(string lyrName, int entityID);
        public event IndentifyEntityChangedHandle IndentifyEntityChanged;

        /// <summary>长度、面积单位</summary>
        public static string LengthUnit = "";
        public static string AreaUnit = "";

        /// <summary>
        /// Starts true, so a user's close really closes the form; set it to false to keep the
        /// instance.
        /// </summary>
        private bool m_CanClose = true;
        private ListView lv_Result = new ListView();

        public SelectResultForm()
        {
            this.Text = "选择结果";
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(250, 300);
            lv_Result.Dock = DockStyle.Fill;
            lv_Result.View = View.Details;
            lv_Result.FullRowSelect = true;
            lv_Result.MultiSelect = false;
            lv_Result.Columns.Add("图层", 150);
            lv_Result.Columns.Add("ID", 80);
            lv_Result.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(lv_Result_ItemSelectionChanged);
            this.Controls.Add(lv_Result);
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

        /// <summary>列出选中的实体（图层、ID）；有实体时显示窗口</summary>
        public void SetSelectedEntities(List<SelectedEntity> entities)
        {
            lv_Result.BeginUpdate();
            // Clearing first means each call replaces the whole list rather than adding to it.
            lv_Result.Items.Clear();
            foreach (SelectedEntity se in entities)
                lv_Result.Items.Add(new ListViewItem(new string[] { se.LayerName, se.EntityID.ToString() }));
            lv_Result.EndUpdate();
            // The window is only ever shown here, never hidden, so with zero entities a visible
            // window stays open with an empty list.
            if (entities.Count > 0 && !Visible) Show();
        }

        private void lv_Result_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // The selection event also fires when a row loses its selection; only a newly selected
            // row is reported, and nothing is parsed when no one listens.
            if (!e.IsSelected || IndentifyEntityChanged == null) return;
            int id;
            // The ID is read back from the second column's text as written by SetSelectedEntities,
            // e.g. "17" gives 17; text that does not parse raises no event.
            if (int.TryParse(e.Item.SubItems[1].Text, out id)) IndentifyEntityChanged(e.Item.Text, id);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!m_CanClose)
            {
                // Cancelling and hiding keeps the list and the event subscribers for the next
                // SetSelectedEntities call.
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
