/*
 * Exports one vector layer to a tab-separated text file inside the base progress form. The
 * constructor only stores the path and layer, and the overridden Export reports progress once,
 * then hands writing to the shared WriteText with the degree formatter.
 */
using ZenroLor;

namespace WHLinquan
{
    /// <summary>
    /// 导出武汉霖清巡检报告：图层写成 txt，制表符分隔，首行为表头（ID、各字段、坐标），每个实体一行，
    /// 坐标为各点“纬度 经度 高程”（度），点间“;”。失败时以 Cancel 关闭
    /// </summary>
    public class FrmExportWHlinquan : SyveTra.ExportProgressForm
    {
        private string m_TxtPath;
        private VectorLayer m_Layer;

        public FrmExportWHlinquan(string txtPath, VectorLayer layer)
            : base("导出巡检报告")
        {
            m_TxtPath = txtPath;
            m_Layer = layer;
        }

        protected override void Export()
        {
            UpdateState(0, "正在导出图层:" + m_Layer.LayerName);
            WriteText(m_TxtPath, m_Layer, "\t", Degrees);
        }
    }
}
