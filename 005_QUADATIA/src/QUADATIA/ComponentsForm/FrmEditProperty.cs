using System;
using System.Drawing;
using System.Windows.Forms;
using QUADATIA.GIS;
using ZenroLor;

namespace QUADATIA.ComponentsForm
{
    /// <summary>
    /// 实体属性编辑窗（非模态）。显示与保存字段在 issue 9 写
    /// </summary>
    public class FrmEditProperty : Form
    {
        public delegate void EditEntiyChangedHandle(VectorLayer vl, int entityID, bool bNeedPan, bool bNeedZoom);
        public event EditEntiyChangedHandle EditEntiyChanged;

        private VectorLayer m_CurrentVectorLayer;
        private XEssential m_Essential;
        private string m_DiffUserName = "";

        public FrmEditProperty()
        {
            this.Text = "属性";
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(260, 320);
        }

        /// <summary>版本名称（标题）</summary>
        public string DiffUserName
        {
            set { m_DiffUserName = value; }
        }

        public VectorLayer CurrentVectorLayer
        {
            get { return m_CurrentVectorLayer; }
            set { m_CurrentVectorLayer = value; }
        }

        public XEssential Essential
        {
            set { m_Essential = value; }
        }

        /// <summary>显示实体的字段，editable 为可编辑</summary>
        public void SetFieldInfo(int entityID, bool editable)
        {
            throw new NotImplementedException("issue 9");
        }
    }
}
