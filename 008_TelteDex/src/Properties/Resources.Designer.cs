namespace TelteDex.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0"), global::System.Diagnostics.DebuggerNonUserCode]
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("TelteDex.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => resourceCulture;

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set => resourceCulture = value;
        }

        internal static string Msg_ClearFiles
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => ResourceManager.GetString("Msg_ClearFiles", resourceCulture);
        }

        internal static string Msg_ClearGISFiles
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => ResourceManager.GetString("Msg_ClearGISFiles", resourceCulture);
        }

        internal static string Msg_loadFail
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => ResourceManager.GetString("Msg_loadFail", resourceCulture);
        }

        internal static string Str_EllipseHight
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => ResourceManager.GetString("Str_EllipseHight", resourceCulture);
        }

        internal static string Str_EntityID
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => ResourceManager.GetString("Str_EntityID", resourceCulture);
        }

        internal static string Str_ExportOver
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => ResourceManager.GetString("Str_ExportOver", resourceCulture);
        }

        internal static string Str_Filter
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => ResourceManager.GetString("Str_Filter", resourceCulture);
        }

        internal static string Str_GPSDate
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => ResourceManager.GetString("Str_GPSDate", resourceCulture);
        }

        internal static string Str_GPSTime
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => ResourceManager.GetString("Str_GPSTime", resourceCulture);
        }

        internal static string Str_Height
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => ResourceManager.GetString("Str_Height", resourceCulture);
        }

        internal static string Str_HighFileFilter
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => ResourceManager.GetString("Str_HighFileFilter", resourceCulture);
        }

        internal static string Str_Latitude
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => ResourceManager.GetString("Str_Latitude", resourceCulture);
        }

        internal static string Str_Longitude
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => ResourceManager.GetString("Str_Longitude", resourceCulture);
        }

        internal static string Str_Msg_AddFiles
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => ResourceManager.GetString("Str_Msg_AddFiles", resourceCulture);
        }

        internal static string Str_Msg_Clear
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => ResourceManager.GetString("Str_Msg_Clear", resourceCulture);
        }

        internal static string Str_Msg_Information
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => ResourceManager.GetString("Str_Msg_Information", resourceCulture);
        }

        internal static string Str_PlanX
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => ResourceManager.GetString("Str_PlanX", resourceCulture);
        }

        internal static string Str_PlanY
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => ResourceManager.GetString("Str_PlanY", resourceCulture);
        }

        internal static string Str_PointID
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => ResourceManager.GetString("Str_PointID", resourceCulture);
        }

        internal static string Str_Precesion
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => ResourceManager.GetString("Str_Precesion", resourceCulture);
        }

        internal static string Str_PrjFilter
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => ResourceManager.GetString("Str_PrjFilter", resourceCulture);
        }

        internal static string Str_SavePath
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => ResourceManager.GetString("Str_SavePath", resourceCulture);
        }

        internal static string Str_SaveSuccessful1
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => ResourceManager.GetString("Str_SaveSuccessful1", resourceCulture);
        }

        internal static string Str_SaveSuccessful2
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => ResourceManager.GetString("Str_SaveSuccessful2", resourceCulture);
        }

        internal static string Str_SelectManual
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => ResourceManager.GetString("Str_SelectManual", resourceCulture);
        }

        internal static string Str_V8Filter
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => ResourceManager.GetString("Str_V8Filter", resourceCulture);
        }
    }
}
