/*
 * Gives the base ToolBarForm the title 绘图 and five drawing and editing tools, each paired by
 * position with its button caption.
 */
namespace QUADATIA.ComponentsForm
{
    /// <summary>
    /// 绘图工具条：点一个工具即设 CurrentTools 并发出 ToolChanged
    /// </summary>
    public class FrmDrawToolBar : ToolBarForm
    {
        public FrmDrawToolBar() : base("绘图", new MyToolType[] { MyToolType.DrawPolyPoint, MyToolType.DrawPolyline, MyToolType.DrawPolygon,
            MyToolType.EditEntity, MyToolType.EditProperty }, new string[] { "添加点", "添加线", "添加面", "编辑坐标", "编辑属性" })
        {
        }
    }
}
