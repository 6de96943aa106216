using System.Windows.Forms;
using ZenroLor;

namespace QUADATIA.CustomizeFormat
{
    /// <summary>
    /// 修改实体属性（DORTERIO）：编辑该图层选中实体的属性。编辑工作在版本菜单的 issue 写
    /// </summary>
    public class FixPropertiesForm : Form
    {
        public delegate void StartSelecteEntityFormScreenHandle();
        /// <summary>要在地图上选实体</summary>
        public event StartSelecteEntityFormScreenHandle StartSelecteEntityFormScreen;

        private VectorLayer m_Layer;

        public FixPropertiesForm(VectorLayer layer)
        {
            m_Layer = layer;
            this.Text = "修改实体属性";
            this.ClientSize = new System.Drawing.Size(400, 300);
            Button btn_close = new Button();
            btn_close.Text = "关闭";
            btn_close.SetBounds(315, 265, 75, 25);
            btn_close.Click += delegate { Close(); };
            this.Controls.Add(btn_close);
        }
    }
}
