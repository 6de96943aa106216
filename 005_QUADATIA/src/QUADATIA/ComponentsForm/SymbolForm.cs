using System;
using System.Windows.Forms;
using QUADATIA.GIS;

namespace QUADATIA.ComponentsForm
{
    /// <summary>
    /// 按图形类型编辑符号，确定后 Sign 为新符号。在 issue 8 写
    /// </summary>
    public class SymbolForm : Form
    {
        public SymbolForm(XSign sign, ZenroLor.ShapeType shapeType)
        {
            throw new NotImplementedException("issue 8");
        }

        public XSign Sign
        {
            get { throw new NotImplementedException("issue 8"); }
        }
    }
}
