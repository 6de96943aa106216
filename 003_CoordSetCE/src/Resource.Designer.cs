namespace CoordSetCE
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// 强类型资源类：Resource.resx 中的字符串
    /// </summary>
    internal class Resource
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resource()
        {
        }

        /// <summary>
        /// 此类使用的缓存 ResourceManager 实例
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("CoordSetCE.Resource", typeof(Resource).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// 查找资源时使用的区域性
        /// </summary>
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>“无”</summary>
        internal static string IDS_NONE
        {
            get { return ResourceManager.GetString("IDS_NONE", resourceCulture); }
        }

        /// <summary>“高斯投影3度带”</summary>
        internal static string IDS_Project_Gauss3
        {
            get { return ResourceManager.GetString("IDS_Project_Gauss3", resourceCulture); }
        }

        /// <summary>“高斯投影6度带”</summary>
        internal static string IDS_Project_Gauss6
        {
            get { return ResourceManager.GetString("IDS_Project_Gauss6", resourceCulture); }
        }

        /// <summary>“高斯投影任意带”</summary>
        internal static string IDS_Project_GaussUser
        {
            get { return ResourceManager.GetString("IDS_Project_GaussUser", resourceCulture); }
        }

        /// <summary>“墨卡托投影”</summary>
        internal static string IDS_Project_Mecator
        {
            get { return ResourceManager.GetString("IDS_Project_Mecator", resourceCulture); }
        }

        /// <summary>“UTM投影”</summary>
        internal static string IDS_Project_UTM
        {
            get { return ResourceManager.GetString("IDS_Project_UTM", resourceCulture); }
        }

        /// <summary>“STM投影”</summary>
        internal static string IDS_Project_STM
        {
            get { return ResourceManager.GetString("IDS_Project_STM", resourceCulture); }
        }

        /// <summary>“兰勃特投影(单标准纬线)”</summary>
        internal static string IDS_Project_Labert1CCP
        {
            get { return ResourceManager.GetString("IDS_Project_Labert1CCP", resourceCulture); }
        }

        /// <summary>“兰勃特投影(双标准纬线)”</summary>
        internal static string IDS_Project_Labert2CCP
        {
            get { return ResourceManager.GetString("IDS_Project_Labert2CCP", resourceCulture); }
        }

        /// <summary>“立体投影”</summary>
        internal static string IDS_Project_Stero
        {
            get { return ResourceManager.GetString("IDS_Project_Stero", resourceCulture); }
        }

        /// <summary>“斜轴墨卡托投影”</summary>
        internal static string IDS_Project_Mecator_Oblique
        {
            get { return ResourceManager.GetString("IDS_Project_Mecator_Oblique", resourceCulture); }
        }

        /// <summary>“Hotine斜轴墨卡托投影”</summary>
        internal static string IDS_Project_Mecator_HotineOblique
        {
            get { return ResourceManager.GetString("IDS_Project_Mecator_HotineOblique", resourceCulture); }
        }

        /// <summary>“双重立体投影”</summary>
        internal static string IDS_Project_doubleStero
        {
            get { return ResourceManager.GetString("IDS_Project_doubleStero", resourceCulture); }
        }

        /// <summary>“布尔莎七参数”</summary>
        internal static string IDS_Convert_Bursa
        {
            get { return ResourceManager.GetString("IDS_Convert_Bursa", resourceCulture); }
        }

        /// <summary>“莫洛金斯基”</summary>
        internal static string IDS_Convert_Modensky
        {
            get { return ResourceManager.GetString("IDS_Convert_Modensky", resourceCulture); }
        }

        /// <summary>“一步法”</summary>
        internal static string IDS_Convert_Onetouch
        {
            get { return ResourceManager.GetString("IDS_Convert_Onetouch", resourceCulture); }
        }

        /// <summary>“四参数”</summary>
        internal static string IDS_Pane_Four
        {
            get { return ResourceManager.GetString("IDS_Pane_Four", resourceCulture); }
        }

        /// <summary>“TGO平面平差”</summary>
        internal static string IDS_PANE_TGOPANE
        {
            get { return ResourceManager.GetString("IDS_PANE_TGOPANE", resourceCulture); }
        }

        /// <summary>“平面格网”</summary>
        internal static string IDS_Pane_Grid
        {
            get { return ResourceManager.GetString("IDS_Pane_Grid", resourceCulture); }
        }

        /// <summary>“自由平面平差”</summary>
        internal static string IDS_PANE_FREEPANE
        {
            get { return ResourceManager.GetString("IDS_PANE_FREEPANE", resourceCulture); }
        }

        /// <summary>“参数拟合”</summary>
        internal static string IDS_HFix_Pars
        {
            get { return ResourceManager.GetString("IDS_HFix_Pars", resourceCulture); }
        }

        /// <summary>“TGO高程拟合”</summary>
        internal static string IDS_HFIX_TGO
        {
            get { return ResourceManager.GetString("IDS_HFIX_TGO", resourceCulture); }
        }

        /// <summary>“高程格网”</summary>
        internal static string IDS_HFix_Grid
        {
            get { return ResourceManager.GetString("IDS_HFix_Grid", resourceCulture); }
        }

        /// <summary>“自由高程拟合”</summary>
        internal static string IDS_HFIX_FREE
        {
            get { return ResourceManager.GetString("IDS_HFIX_FREE", resourceCulture); }
        }

        /// <summary>“常数改正”</summary>
        internal static string IDS_HFIX_CONSTANT
        {
            get { return ResourceManager.GetString("IDS_HFIX_CONSTANT", resourceCulture); }
        }

        /// <summary>“平面拟合”</summary>
        internal static string IDS_HFIX_PANE
        {
            get { return ResourceManager.GetString("IDS_HFIX_PANE", resourceCulture); }
        }

        /// <summary>“曲面拟合”</summary>
        internal static string IDS_HFIX_CURVE
        {
            get { return ResourceManager.GetString("IDS_HFIX_CURVE", resourceCulture); }
        }

        /// <summary>“中央子午线”</summary>
        internal static string IDS_PROJPAR_LO
        {
            get { return ResourceManager.GetString("IDS_PROJPAR_LO", resourceCulture); }
        }

        /// <summary>“原点纬度”</summary>
        internal static string IDS_PROJPAR_BO
        {
            get { return ResourceManager.GetString("IDS_PROJPAR_BO", resourceCulture); }
        }

        /// <summary>“基准纬度”</summary>
        internal static string IDS_PROJPAR_BC
        {
            get { return ResourceManager.GetString("IDS_PROJPAR_BC", resourceCulture); }
        }

        /// <summary>“北加常数”</summary>
        internal static string IDS_PROJPAR_NF
        {
            get { return ResourceManager.GetString("IDS_PROJPAR_NF", resourceCulture); }
        }

        /// <summary>“东加常数”</summary>
        internal static string IDS_PROJPAR_EF
        {
            get { return ResourceManager.GetString("IDS_PROJPAR_EF", resourceCulture); }
        }

        /// <summary>“比例因子”</summary>
        internal static string IDS_PROJPAR_KO
        {
            get { return ResourceManager.GetString("IDS_PROJPAR_KO", resourceCulture); }
        }

        /// <summary>“标准纬线1”</summary>
        internal static string IDS_PROJPAR_B1
        {
            get { return ResourceManager.GetString("IDS_PROJPAR_B1", resourceCulture); }
        }

        /// <summary>“标准纬线2”</summary>
        internal static string IDS_PROJPAR_B2
        {
            get { return ResourceManager.GetString("IDS_PROJPAR_B2", resourceCulture); }
        }

        /// <summary>“中心线方位角”</summary>
        internal static string IDS_PROJPAR_B1_Oblique
        {
            get { return ResourceManager.GetString("IDS_PROJPAR_B1_Oblique", resourceCulture); }
        }

        /// <summary>“校正网格角”</summary>
        internal static string IDS_PROJPAR_B2_Oblique
        {
            get { return ResourceManager.GetString("IDS_PROJPAR_B2_Oblique", resourceCulture); }
        }

        /// <summary>“投影面高程”</summary>
        internal static string IDS_PROJPAR_PH
        {
            get { return ResourceManager.GetString("IDS_PROJPAR_PH", resourceCulture); }
        }

        /// <summary>“加带号”</summary>
        internal static string IDS_PROJPAR_ADD
        {
            get { return ResourceManager.GetString("IDS_PROJPAR_ADD", resourceCulture); }
        }

        /// <summary>“北半球”</summary>
        internal static string IDS_PROJPAR_NORTH
        {
            get { return ResourceManager.GetString("IDS_PROJPAR_NORTH", resourceCulture); }
        }

        /// <summary>“东半球”</summary>
        internal static string IDS_PROJPAR_EATH
        {
            get { return ResourceManager.GetString("IDS_PROJPAR_EATH", resourceCulture); }
        }

        /// <summary>“X平移(米)”</summary>
        internal static string IDS_CONVERTPAR_DX
        {
            get { return ResourceManager.GetString("IDS_CONVERTPAR_DX", resourceCulture); }
        }

        /// <summary>“Y平移(米)”</summary>
        internal static string IDS_CONVERTPAR_DY
        {
            get { return ResourceManager.GetString("IDS_CONVERTPAR_DY", resourceCulture); }
        }

        /// <summary>“Z平移(米)”</summary>
        internal static string IDS_CONVERTPAR_DZ
        {
            get { return ResourceManager.GetString("IDS_CONVERTPAR_DZ", resourceCulture); }
        }

        /// <summary>“X旋转(秒)”</summary>
        internal static string IDS_CONVERTPAR_WX
        {
            get { return ResourceManager.GetString("IDS_CONVERTPAR_WX", resourceCulture); }
        }

        /// <summary>“Y旋转(秒)”</summary>
        internal static string IDS_CONVERTPAR_WY
        {
            get { return ResourceManager.GetString("IDS_CONVERTPAR_WY", resourceCulture); }
        }

        /// <summary>“Z旋转(秒)”</summary>
        internal static string IDS_CONVERTPAR_WZ
        {
            get { return ResourceManager.GetString("IDS_CONVERTPAR_WZ", resourceCulture); }
        }

        /// <summary>“尺度(ppm)”</summary>
        internal static string IDS_CONVERTPAR_K
        {
            get { return ResourceManager.GetString("IDS_CONVERTPAR_K", resourceCulture); }
        }

        /// <summary>“北平移(米)”</summary>
        internal static string IDS_PANEPAR_DX
        {
            get { return ResourceManager.GetString("IDS_PANEPAR_DX", resourceCulture); }
        }

        /// <summary>“东平移(米)”</summary>
        internal static string IDS_PANEPAR_DY
        {
            get { return ResourceManager.GetString("IDS_PANEPAR_DY", resourceCulture); }
        }

        /// <summary>“尺度”</summary>
        internal static string IDS_PANEPAR_K
        {
            get { return ResourceManager.GetString("IDS_PANEPAR_K", resourceCulture); }
        }

        /// <summary>“旋转角(度)”</summary>
        internal static string IDS_PANEPAR_T
        {
            get { return ResourceManager.GetString("IDS_PANEPAR_T", resourceCulture); }
        }

        /// <summary>“北平移(米)”</summary>
        internal static string IDS_PANE_TGOPANE_DX
        {
            get { return ResourceManager.GetString("IDS_PANE_TGOPANE_DX", resourceCulture); }
        }

        /// <summary>“东平移(米)”</summary>
        internal static string IDS_PANE_TGOPANE_DY
        {
            get { return ResourceManager.GetString("IDS_PANE_TGOPANE_DY", resourceCulture); }
        }

        /// <summary>“尺度”</summary>
        internal static string IDS_PANE_TGOPANE_K
        {
            get { return ResourceManager.GetString("IDS_PANE_TGOPANE_K", resourceCulture); }
        }

        /// <summary>“旋转角(度)”</summary>
        internal static string IDS_PANE_TGOPANE_T
        {
            get { return ResourceManager.GetString("IDS_PANE_TGOPANE_T", resourceCulture); }
        }

        /// <summary>“旋转中心北坐标”</summary>
        internal static string IDS_PANE_TGOPANE_X0
        {
            get { return ResourceManager.GetString("IDS_PANE_TGOPANE_X0", resourceCulture); }
        }

        /// <summary>“旋转中心东坐标”</summary>
        internal static string IDS_PANE_TGOPANE_Y0
        {
            get { return ResourceManager.GetString("IDS_PANE_TGOPANE_Y0", resourceCulture); }
        }

        /// <summary>“文件名”</summary>
        internal static string IDS_PANEGRID_NAME
        {
            get { return ResourceManager.GetString("IDS_PANEGRID_NAME", resourceCulture); }
        }

        /// <summary>“最小纬度”</summary>
        internal static string IDS_PANEGRID_GLAMN
        {
            get { return ResourceManager.GetString("IDS_PANEGRID_GLAMN", resourceCulture); }
        }

        /// <summary>“最大纬度”</summary>
        internal static string IDS_PANEGRID_GLAMX
        {
            get { return ResourceManager.GetString("IDS_PANEGRID_GLAMX", resourceCulture); }
        }

        /// <summary>“最小经度”</summary>
        internal static string IDS_PANEGRID_GLOMN
        {
            get { return ResourceManager.GetString("IDS_PANEGRID_GLOMN", resourceCulture); }
        }

        /// <summary>“最大经度”</summary>
        internal static string IDS_PANEGRID_GLOMX
        {
            get { return ResourceManager.GetString("IDS_PANEGRID_GLOMX", resourceCulture); }
        }

        /// <summary>“纬向节点数”</summary>
        internal static string IDS_PANEGRID_NLA
        {
            get { return ResourceManager.GetString("IDS_PANEGRID_NLA", resourceCulture); }
        }

        /// <summary>“经向节点数”</summary>
        internal static string IDS_PANEGRID_NLO
        {
            get { return ResourceManager.GetString("IDS_PANEGRID_NLO", resourceCulture); }
        }

        /// <summary>“纬度间隔”</summary>
        internal static string IDS_PANEGRID_DLA
        {
            get { return ResourceManager.GetString("IDS_PANEGRID_DLA", resourceCulture); }
        }

        /// <summary>“经度间隔”</summary>
        internal static string IDS_PANEGRID_DLO
        {
            get { return ResourceManager.GetString("IDS_PANEGRID_DLO", resourceCulture); }
        }

        /// <summary>“文件名”</summary>
        internal static string IDS_HGRID_NAME
        {
            get { return ResourceManager.GetString("IDS_HGRID_NAME", resourceCulture); }
        }

        /// <summary>“最小纬度”</summary>
        internal static string IDS_HGRID_GLAMN
        {
            get { return ResourceManager.GetString("IDS_HGRID_GLAMN", resourceCulture); }
        }

        /// <summary>“最大纬度”</summary>
        internal static string IDS_HGRID_GLAMX
        {
            get { return ResourceManager.GetString("IDS_HGRID_GLAMX", resourceCulture); }
        }

        /// <summary>“最小经度”</summary>
        internal static string IDS_HGRID_GLOMN
        {
            get { return ResourceManager.GetString("IDS_HGRID_GLOMN", resourceCulture); }
        }

        /// <summary>“最大经度”</summary>
        internal static string IDS_HGRID_GLOMX
        {
            get { return ResourceManager.GetString("IDS_HGRID_GLOMX", resourceCulture); }
        }

        /// <summary>“纬向节点数”</summary>
        internal static string IDS_HGRID_NLA
        {
            get { return ResourceManager.GetString("IDS_HGRID_NLA", resourceCulture); }
        }

        /// <summary>“经向节点数”</summary>
        internal static string IDS_HGRID_NLO
        {
            get { return ResourceManager.GetString("IDS_HGRID_NLO", resourceCulture); }
        }

        /// <summary>“纬度间隔”</summary>
        internal static string IDS_HGRID_DLA
        {
            get { return ResourceManager.GetString("IDS_HGRID_DLA", resourceCulture); }
        }

        /// <summary>“经度间隔”</summary>
        internal static string IDS_HGRID_DLO
        {
            get { return ResourceManager.GetString("IDS_HGRID_DLO", resourceCulture); }
        }

        /// <summary>“常数改正(米)”</summary>
        internal static string IDS_HFIX_TGO_H0
        {
            get { return ResourceManager.GetString("IDS_HFIX_TGO_H0", resourceCulture); }
        }

        /// <summary>“北向倾斜(ppm)”</summary>
        internal static string IDS_HFIX_TGO_Kb
        {
            get { return ResourceManager.GetString("IDS_HFIX_TGO_Kb", resourceCulture); }
        }

        /// <summary>“东向倾斜(ppm)”</summary>
        internal static string IDS_HFIX_TGO_Kl
        {
            get { return ResourceManager.GetString("IDS_HFIX_TGO_Kl", resourceCulture); }
        }

        /// <summary>“原点北坐标”</summary>
        internal static string IDS_HFIX_TGO_N0
        {
            get { return ResourceManager.GetString("IDS_HFIX_TGO_N0", resourceCulture); }
        }

        /// <summary>“原点东坐标”</summary>
        internal static string IDS_HFIX_TGO_E0
        {
            get { return ResourceManager.GetString("IDS_HFIX_TGO_E0", resourceCulture); }
        }

        /// <summary>“常数改正(米)”</summary>
        internal static string IDS_HFIX_FREE_H0
        {
            get { return ResourceManager.GetString("IDS_HFIX_FREE_H0", resourceCulture); }
        }

        /// <summary>“纬向倾斜(ppm)”</summary>
        internal static string IDS_HFIX_FREE_Kb
        {
            get { return ResourceManager.GetString("IDS_HFIX_FREE_Kb", resourceCulture); }
        }

        /// <summary>“经向倾斜(ppm)”</summary>
        internal static string IDS_HFIX_FREE_Kl
        {
            get { return ResourceManager.GetString("IDS_HFIX_FREE_Kl", resourceCulture); }
        }

        /// <summary>“原点纬度”</summary>
        internal static string IDS_HFIX_FREE_B0
        {
            get { return ResourceManager.GetString("IDS_HFIX_FREE_B0", resourceCulture); }
        }

        /// <summary>“原点经度”</summary>
        internal static string IDS_HFIX_FREE_L0
        {
            get { return ResourceManager.GetString("IDS_HFIX_FREE_L0", resourceCulture); }
        }

        /// <summary>“数据格式错误！”</summary>
        internal static string IDS_ERR_DATFORMAT
        {
            get { return ResourceManager.GetString("IDS_ERR_DATFORMAT", resourceCulture); }
        }

        /// <summary>“ 已存在，是否覆盖？”</summary>
        internal static string IDS_FILE_EXIST
        {
            get { return ResourceManager.GetString("IDS_FILE_EXIST", resourceCulture); }
        }

        /// <summary>“参数文件已保存。”</summary>
        internal static string IDS_FILE_Saved
        {
            get { return ResourceManager.GetString("IDS_FILE_Saved", resourceCulture); }
        }

        /// <summary>“保存参数文件失败！”</summary>
        internal static string IDS_SAVE_FAIL
        {
            get { return ResourceManager.GetString("IDS_SAVE_FAIL", resourceCulture); }
        }

        /// <summary>“请输入参数文件名称！”</summary>
        internal static string IDS_SELECT_COUNTRY
        {
            get { return ResourceManager.GetString("IDS_SELECT_COUNTRY", resourceCulture); }
        }

        /// <summary>“七参数文件(*.txt)|*.txt”</summary>
        internal static string Txt_FileFilter7para
        {
            get { return ResourceManager.GetString("Txt_FileFilter7para", resourceCulture); }
        }

        /// <summary>“四参数文件(*.txt)|*.txt”</summary>
        internal static string Txt_FileFilter4para
        {
            get { return ResourceManager.GetString("Txt_FileFilter4para", resourceCulture); }
        }

        /// <summary>“高程拟合参数文件(*.txt)|*.txt”</summary>
        internal static string Txt_FileFilterHpara
        {
            get { return ResourceManager.GetString("Txt_FileFilterHpara", resourceCulture); }
        }
    }
}
