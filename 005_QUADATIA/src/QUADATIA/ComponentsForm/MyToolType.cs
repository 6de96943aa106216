/*
 * Lists the map tools. An alias takes the value of the member it names, and each member without a
 * value counts on from the one before it, so Nothing, None and Default are 0 and PointerSel is 1.
 */
namespace QUADATIA.ComponentsForm
{
    /// <summary>
    /// 地图工具（主窗口、工具条和地图窗口共用；同值的几个名称各处都用）
    /// </summary>
    public enum MyToolType
    {
        Nothing = 0,
        None = Nothing,
        Default = Nothing,
        PointerSel,
        Pointer = PointerSel,
        FullMap,
        LayerFullCanvas = FullMap,
        LayerControl,
        layerControl = LayerControl,
        PreviousView,
        PreviouseView = PreviousView,
        ShowVertex,
        SelectVertex = ShowVertex,
        FieldGrid,
        ShowFieldGrid = FieldGrid,
        PointSel,
        GetCoordByPoint = PointSel,
        DrawPolyPoint,
        AddPoint = DrawPolyPoint,
        DrawPolyline,
        AddLine = DrawPolyline,
        DrawPolygon,
        AddArea = DrawPolygon,
        /// <summary>编辑坐标</summary>
        EditEntity,
        EditAttributes = EditEntity,
        EditTool = EditEntity,
        /// <summary>编辑属性</summary>
        EditProperty,
        ModifyCoord = EditProperty,
        /// <summary>
        /// Counts on from EditProperty and ModifyCoord (12), so ZoomIn is 13 and GetCoord is 26.
        /// Two aliases of one value cannot both be case labels in one switch.
        /// </summary>
        ZoomIn,
        ZoomOut,
        Pan,
        NextView,
        Projection,
        SelectByPoint,
        SelectByRect,
        SelectByLine,
        AddCommercialSide,
        Screen,
        PointGPS,
        AddBreakVertex,
        AutoCircle,
        GetCoord
    }
}
