namespace RalvaTra.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]

    // 此类是由 StronglyTypedResourceBuilder
    // 类通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 /str 作为命令选项)，或重新生成 VS 项目。
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RalvaTra.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        internal static global::System.Drawing.Bitmap CorrectPoint
        {
            get
            {
                object obj = ResourceManager.GetObject("CorrectPoint", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap CorrectPoint_temp
        {
            get
            {
                object obj = ResourceManager.GetObject("CorrectPoint_temp", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string Msg_ErrorTfw => ResourceManager.GetString("Msg_ErrorTfw", resourceCulture);

        internal static string Msg_ExitInfo => ResourceManager.GetString("Msg_ExitInfo", resourceCulture);

        internal static string Msg_FileFormatError => ResourceManager.GetString("Msg_FileFormatError", resourceCulture);

        internal static string Msg_ImportTFW => ResourceManager.GetString("Msg_ImportTFW", resourceCulture);

        internal static string Msg_OpenError => ResourceManager.GetString("Msg_OpenError", resourceCulture);

        internal static string Msg_tfwExisted => ResourceManager.GetString("Msg_tfwExisted", resourceCulture);

        internal static string Str_Changing => ResourceManager.GetString("Str_Changing", resourceCulture);

        internal static string Str_ConfrimChange => ResourceManager.GetString("Str_ConfrimChange", resourceCulture);

        internal static string Str_ConfrimExit => ResourceManager.GetString("Str_ConfrimExit", resourceCulture);

        internal static string Str_East => ResourceManager.GetString("Str_East", resourceCulture);

        internal static string Str_GiveUpCollect => ResourceManager.GetString("Str_GiveUpCollect", resourceCulture);

        internal static string Str_Image => ResourceManager.GetString("Str_Image", resourceCulture);

        internal static string Str_ImageFilter => ResourceManager.GetString("Str_ImageFilter", resourceCulture);

        internal static string Str_ImageFix => ResourceManager.GetString("Str_ImageFix", resourceCulture);

        internal static string Str_Information => ResourceManager.GetString("Str_Information", resourceCulture);

        internal static string Str_InputNum => ResourceManager.GetString("Str_InputNum", resourceCulture);

        internal static string Str_LeftTop => ResourceManager.GetString("Str_LeftTop", resourceCulture);

        internal static string Str_MapCoord => ResourceManager.GetString("Str_MapCoord", resourceCulture);

        internal static string Str_Minute => ResourceManager.GetString("Str_Minute", resourceCulture);

        internal static string Str_NoFix => ResourceManager.GetString("Str_NoFix", resourceCulture);

        internal static string Str_North => ResourceManager.GetString("Str_North", resourceCulture);

        internal static string Str_OpenZMP => ResourceManager.GetString("Str_OpenZMP", resourceCulture);

        internal static string Str_Over => ResourceManager.GetString("Str_Over", resourceCulture);

        internal static string Str_PointName => ResourceManager.GetString("Str_PointName", resourceCulture);

        internal static string Str_RemovePts => ResourceManager.GetString("Str_RemovePts", resourceCulture);

        internal static string Str_RightBottom => ResourceManager.GetString("Str_RightBottom", resourceCulture);

        internal static string Str_SaveSuccessful => ResourceManager.GetString("Str_SaveSuccessful", resourceCulture);

        internal static string Str_SelectNewImage => ResourceManager.GetString("Str_SelectNewImage", resourceCulture);

        internal static string Str_Unit_degreee => ResourceManager.GetString("Str_Unit_degreee", resourceCulture);

        internal static string Str_Unit_radian => ResourceManager.GetString("Str_Unit_radian", resourceCulture);

        internal static string Str_Xmax => ResourceManager.GetString("Str_Xmax", resourceCulture);

        internal static string Str_Xmin => ResourceManager.GetString("Str_Xmin", resourceCulture);

        internal static string Str_Ymax => ResourceManager.GetString("Str_Ymax", resourceCulture);

        internal static string Str_Ymin => ResourceManager.GetString("Str_Ymin", resourceCulture);

        internal static string Str_ZMPfilter => ResourceManager.GetString("Str_ZMPfilter", resourceCulture);
    }
}
