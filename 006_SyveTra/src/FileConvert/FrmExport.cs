using System.Collections.Generic;
using System.Windows.Forms;
using QUADATIA.CoordLib;
using QUADATIA.GIS;
using ZenroLor;

namespace SyveTra_FileConvert
{
    /// <summary>
    /// 导出图层数据。导出工作在版本菜单的 issue 写
    /// </summary>
    public class FrmExport : Form
    {
        private bool m_bAll;
        private List<XEssential> m_Esses;
        private List<VectorLayer> m_Layers;
        private QUADATIADatumPar m_DatumPar;
        private QUADATIATempPar m_TempPar;
        private string m_PrjDamPath = "";

        public FrmExport(bool bAll)
        {
            m_bAll = bAll;
            SyveTra.FormLayout.SetUpPlain(this, "导出数据");
        }

        /// <summary>要导出的要素</summary>
        public List<XEssential> LiNeedExportEss { set { m_Esses = value; } }

        /// <summary>要导出的图层</summary>
        public List<VectorLayer> LiNeedExportVLs { set { m_Layers = value; } }

        public QUADATIADatumPar DatumPar { set { m_DatumPar = value; } }

        public QUADATIATempPar TempPar { set { m_TempPar = value; } }

        /// <summary>工程的投影文件</summary>
        public string PrjDamPath { set { m_PrjDamPath = value; } }
    }
}
