namespace SyveTra.Properties
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// 程序的字符串与图片资源（Resources.resx）
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null) resourceMan = new ResourceManager("SyveTra.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string Str_MsgInfomation { get { return ResourceManager.GetString("Str_MsgInfomation", resourceCulture); } }
        internal static string Str_MsgError { get { return ResourceManager.GetString("Str_MsgError", resourceCulture); } }
        internal static string Str_MsgToolMiss { get { return ResourceManager.GetString("Str_MsgToolMiss", resourceCulture); } }
        internal static string Str_PrjSaveIn { get { return ResourceManager.GetString("Str_PrjSaveIn", resourceCulture); } }
        internal static string Str_ChangePrjPath { get { return ResourceManager.GetString("Str_ChangePrjPath", resourceCulture); } }
        internal static string Str_ColseMoniter { get { return ResourceManager.GetString("Str_ColseMoniter", resourceCulture); } }
        internal static string Str_OpenMoniter { get { return ResourceManager.GetString("Str_OpenMoniter", resourceCulture); } }
        internal static string Msg_ErrorOpenPort { get { return ResourceManager.GetString("Msg_ErrorOpenPort", resourceCulture); } }
        internal static string Msg_MoniteringPort { get { return ResourceManager.GetString("Msg_MoniteringPort", resourceCulture); } }
        internal static string Str_Rover { get { return ResourceManager.GetString("Str_Rover", resourceCulture); } }
        internal static string Str_uploadedFile { get { return ResourceManager.GetString("Str_uploadedFile", resourceCulture); } }
        internal static string Str_WantToOpen { get { return ResourceManager.GetString("Str_WantToOpen", resourceCulture); } }
        internal static string Str_Successfully_save { get { return ResourceManager.GetString("Str_Successfully_save", resourceCulture); } }
        internal static string Msg_ErrorOperation { get { return ResourceManager.GetString("Msg_ErrorOperation", resourceCulture); } }
        internal static string Msg_ErrorOpenPrj { get { return ResourceManager.GetString("Msg_ErrorOpenPrj", resourceCulture); } }
        internal static string Str_ExitWhileNetMonitoring { get { return ResourceManager.GetString("Str_ExitWhileNetMonitoring", resourceCulture); } }
        internal static string Str_GISFilter { get { return ResourceManager.GetString("Str_GISFilter", resourceCulture); } }
        internal static string Str_AllFilter { get { return ResourceManager.GetString("Str_AllFilter", resourceCulture); } }
        internal static string Str_Meter { get { return ResourceManager.GetString("Str_Meter", resourceCulture); } }
        internal static string Str_Kilometer { get { return ResourceManager.GetString("Str_Kilometer", resourceCulture); } }
        internal static string Str_Decimeter { get { return ResourceManager.GetString("Str_Decimeter", resourceCulture); } }
        internal static string Str_Centimeter { get { return ResourceManager.GetString("Str_Centimeter", resourceCulture); } }
        internal static string Str_Millimeter { get { return ResourceManager.GetString("Str_Millimeter", resourceCulture); } }
        internal static string Str_SquareMeter { get { return ResourceManager.GetString("Str_SquareMeter", resourceCulture); } }
        internal static string Str_Squarekilometer { get { return ResourceManager.GetString("Str_Squarekilometer", resourceCulture); } }
        internal static string Str_gongxing { get { return ResourceManager.GetString("Str_gongxing", resourceCulture); } }
        internal static string Str_Mu { get { return ResourceManager.GetString("Str_Mu", resourceCulture); } }
        internal static string Str_B { get { return ResourceManager.GetString("Str_B", resourceCulture); } }
        internal static string Str_L { get { return ResourceManager.GetString("Str_L", resourceCulture); } }
        internal static string Str_B_X { get { return ResourceManager.GetString("Str_B_X", resourceCulture); } }
        internal static string Str_L_y { get { return ResourceManager.GetString("Str_L_y", resourceCulture); } }
        internal static string Str_H_h { get { return ResourceManager.GetString("Str_H_h", resourceCulture); } }
        internal static string Str_Coordinate { get { return ResourceManager.GetString("Str_Coordinate", resourceCulture); } }
        internal static string Str_Height { get { return ResourceManager.GetString("Str_Height", resourceCulture); } }
        internal static string Str_Exist_in_layer { get { return ResourceManager.GetString("Str_Exist_in_layer", resourceCulture); } }
        internal static string Str_Info_type { get { return ResourceManager.GetString("Str_Info_type", resourceCulture); } }
        internal static string Str_NoProjection { get { return ResourceManager.GetString("Str_NoProjection", resourceCulture); } }
        internal static string Str_TooZoomLimit { get { return ResourceManager.GetString("Str_TooZoomLimit", resourceCulture); } }
        internal static string Str_MySCaleAccement { get { return ResourceManager.GetString("Str_MySCaleAccement", resourceCulture); } }
        internal static string Str_Preview { get { return ResourceManager.GetString("Str_Preview", resourceCulture); } }
        internal static string Str_Prj { get { return ResourceManager.GetString("Str_Prj", resourceCulture); } }
        internal static string Msg_File { get { return ResourceManager.GetString("Msg_File", resourceCulture); } }
        internal static string Msg_FileOpened { get { return ResourceManager.GetString("Msg_FileOpened", resourceCulture); } }
        internal static string Msg_ConvertSuccess { get { return ResourceManager.GetString("Msg_ConvertSuccess", resourceCulture); } }
        internal static string Msg_ConvertFail { get { return ResourceManager.GetString("Msg_ConvertFail", resourceCulture); } }
        internal static string Str_MsgImageNoFix { get { return ResourceManager.GetString("Str_MsgImageNoFix", resourceCulture); } }
        internal static string Str_ReceivedNetObject { get { return ResourceManager.GetString("Str_ReceivedNetObject", resourceCulture); } }
        internal static string Str_DetecClosePrj { get { return ResourceManager.GetString("Str_DetecClosePrj", resourceCulture); } }
        internal static string Str_DetectedNetCutoff { get { return ResourceManager.GetString("Str_DetectedNetCutoff", resourceCulture); } }
        internal static string Str_YSFilePath { get { return ResourceManager.GetString("Str_YSFilePath", resourceCulture); } }
        internal static string Str_ZJYFile { get { return ResourceManager.GetString("Str_ZJYFile", resourceCulture); } }
        internal static string Str_China { get { return ResourceManager.GetString("Str_China", resourceCulture); } }
        internal static string StrDltbPlots { get { return ResourceManager.GetString("StrDltbPlots", resourceCulture); } }
        internal static string Str_ZoomInCursorPath { get { return ResourceManager.GetString("Str_ZoomInCursorPath", resourceCulture); } }
        internal static string Str_ZoomOutCursorPath { get { return ResourceManager.GetString("Str_ZoomOutCursorPath", resourceCulture); } }
        internal static string Str_MoveCursorPath { get { return ResourceManager.GetString("Str_MoveCursorPath", resourceCulture); } }
        internal static string Str_SingleSelectCursorPath { get { return ResourceManager.GetString("Str_SingleSelectCursorPath", resourceCulture); } }
        internal static string Str_MultiSelectCursorPath { get { return ResourceManager.GetString("Str_MultiSelectCursorPath", resourceCulture); } }
        internal static string Str_PointCursorPath { get { return ResourceManager.GetString("Str_PointCursorPath", resourceCulture); } }
        internal static string Str_PolylineCursorPath { get { return ResourceManager.GetString("Str_PolylineCursorPath", resourceCulture); } }
        internal static string Str_PolygonCursorPath { get { return ResourceManager.GetString("Str_PolygonCursorPath", resourceCulture); } }
        internal static string Str_EditEntityCursorPath { get { return ResourceManager.GetString("Str_EditEntityCursorPath", resourceCulture); } }
        internal static string Str_EditPropertyCursorPath { get { return ResourceManager.GetString("Str_EditPropertyCursorPath", resourceCulture); } }
        internal static string Msg_Choose_image_type { get { return ResourceManager.GetString("Msg_Choose_image_type", resourceCulture); } }
        internal static string Msg_Provide_path { get { return ResourceManager.GetString("Msg_Provide_path", resourceCulture); } }
        internal static string Msg_Resize_rect { get { return ResourceManager.GetString("Msg_Resize_rect", resourceCulture); } }
        internal static string Msg_Too_large { get { return ResourceManager.GetString("Msg_Too_large", resourceCulture); } }
        internal static string Str_Ready { get { return ResourceManager.GetString("Str_Ready", resourceCulture); } }
        internal static string Str_Top_left { get { return ResourceManager.GetString("Str_Top_left", resourceCulture); } }
        internal static string Str_Bottom_right { get { return ResourceManager.GetString("Str_Bottom_right", resourceCulture); } }
        internal static string Str_Can_rasterize { get { return ResourceManager.GetString("Str_Can_rasterize", resourceCulture); } }
        internal static string Str_Exclude_region { get { return ResourceManager.GetString("Str_Exclude_region", resourceCulture); } }
        internal static string Msg_setLayerVisible { get { return ResourceManager.GetString("Msg_setLayerVisible", resourceCulture); } }
        internal static string Msg_NoMatchItem { get { return ResourceManager.GetString("Msg_NoMatchItem", resourceCulture); } }
        internal static string Msg_ReturnStartPoint { get { return ResourceManager.GetString("Msg_ReturnStartPoint", resourceCulture); } }
        internal static string Msg_ThroughEnd { get { return ResourceManager.GetString("Msg_ThroughEnd", resourceCulture); } }
        internal static string Msg_SelectTable { get { return ResourceManager.GetString("Msg_SelectTable", resourceCulture); } }
        internal static string Msg_SelectField { get { return ResourceManager.GetString("Msg_SelectField", resourceCulture); } }
        internal static string Msg_SearchContain { get { return ResourceManager.GetString("Msg_SearchContain", resourceCulture); } }
        internal static string Str_CBoxNoMark { get { return ResourceManager.GetString("Str_CBoxNoMark", resourceCulture); } }
        internal static string Str_ShapeType_Point { get { return ResourceManager.GetString("Str_ShapeType_Point", resourceCulture); } }
        internal static string Str_ShapeType_Line { get { return ResourceManager.GetString("Str_ShapeType_Line", resourceCulture); } }
        internal static string Str_ShapeType_Area { get { return ResourceManager.GetString("Str_ShapeType_Area", resourceCulture); } }
        internal static string Str_ShapeType_Text { get { return ResourceManager.GetString("Str_ShapeType_Text", resourceCulture); } }
        internal static string Str_ShapeType_Image { get { return ResourceManager.GetString("Str_ShapeType_Image", resourceCulture); } }
        internal static string Str_AddLayer { get { return ResourceManager.GetString("Str_AddLayer", resourceCulture); } }
        internal static string Msg_ExitLayer { get { return ResourceManager.GetString("Msg_ExitLayer", resourceCulture); } }
        internal static string Str_NoLyr { get { return ResourceManager.GetString("Str_NoLyr", resourceCulture); } }

        internal static Bitmap Arrow { get { return (Bitmap)ResourceManager.GetObject("Arrow", resourceCulture); } }
        internal static Bitmap SyveTra { get { return (Bitmap)ResourceManager.GetObject("SyveTra", resourceCulture); } }
        internal static Bitmap DORTERIO { get { return (Bitmap)ResourceManager.GetObject("DORTERIO", resourceCulture); } }
        internal static Bitmap rover_start { get { return (Bitmap)ResourceManager.GetObject("rover_start", resourceCulture); } }
        internal static Bitmap rover_stop { get { return (Bitmap)ResourceManager.GetObject("rover_stop", resourceCulture); } }
        internal static Bitmap visiable { get { return (Bitmap)ResourceManager.GetObject("visiable", resourceCulture); } }
        internal static Bitmap selectable { get { return (Bitmap)ResourceManager.GetObject("selectable", resourceCulture); } }
        internal static Bitmap editable { get { return (Bitmap)ResourceManager.GetObject("editable", resourceCulture); } }
        internal static Bitmap tool_AddPoint1 { get { return (Bitmap)ResourceManager.GetObject("tool_AddPoint1", resourceCulture); } }
        internal static Bitmap tool_AddPolyline { get { return (Bitmap)ResourceManager.GetObject("tool_AddPolyline", resourceCulture); } }
        internal static Bitmap tool_AddPolygon { get { return (Bitmap)ResourceManager.GetObject("tool_AddPolygon", resourceCulture); } }
        internal static Bitmap grid { get { return (Bitmap)ResourceManager.GetObject("grid", resourceCulture); } }
    }
}
