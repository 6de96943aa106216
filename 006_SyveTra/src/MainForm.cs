/*
 * The main MDI window of the map viewer. It opens layer files and projects into PreviewForm child
 * windows, keeps a recent-files list, passes the chosen map tool on to subscribers, and hosts a
 * network receiver for rover connections. A tool change works like this: a menu item, the floating
 * toolbar or the editor bar writes m_CurrentTools, then MyToolChanged calls each ToolChanged
 * subscriber, which reads CurrentTools back. AddAPreviewForm creates the shared floating windows
 * (bird's-eye, toolbar, draw bar, selection results) on first use, and frmPreview_Disposed
 * destroys them when the count of preview windows drops to zero. Receiver callbacks reach the
 * form's thread through Invoke or BeginInvoke on stored delegates.
 */
using System;
using System.IO;
using QUADATIA.CustomizeFormat;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Timers;
using System.Windows.Forms;
using QUADATIA.GIS.Net;
using System.Threading;

namespace SyveTra
{
    public partial class MainForm : Form
    {
        /// SetUpUser FOR_WHAT_USER: ui 下拉部分
        public static SetUpUser FOR_WHAT_USER = SetUpUser.SyveTra;
        #region 声明属性

        private string prjPath = "";
        /// <summary>
        /// Incremented by AddAPreviewForm and decremented by frmPreview_Disposed, so it counts
        /// preview windows that exist and are not yet disposed. When it returns to zero, the shared
        /// tool windows are torn down.
        /// </summary>
        private int intPreviewFormCounts;
        /// <summary>
        /// Created with the first preview window and handed to every PreviewForm. The size and
        /// location handlers keep it docked at the bottom right of the main window.
        /// </summary>
        private QUADATIA.ComponentsForm.BirdEyeForm frmBirdEye;
        /// <summary>
        /// Shared selection-result window. While previews are open, CanClose is false. It is set to
        /// true only at teardown or when the main window closes.
        /// </summary>
        private QUADATIA.ComponentsForm.SelectResultForm frmSelResult;
        /// <summary>
        /// Floating operation toolbar. Its ToolChanged event is routed through
        /// frmToolBar_ToolChanged to the same handlers as the Operation menu. Those handlers write
        /// to it without a null check, so a preview must have been opened first.
        /// </summary>
        private QUADATIA.ComponentsForm.ToolBarForm frmToolBar;
        /// <summary>
        /// Drawing toolbar. When its tool changes, its CurrentTools is copied into m_CurrentTools
        /// and subscribers are notified.
        /// </summary>
        public QUADATIA.ComponentsForm.FrmDrawToolBar frmDrawTBar;
        /// <summary>
        /// Non-null from the first start attempt in tbar_net_ItemClicked until monitoring is
        /// stopped. frmPreview_Activated treats non-null as "monitoring".
        /// </summary>
        private GIS_Net_Reciver m_NetReceiver;
        /// <summary>
        /// True only between a successful Start and a stop. It gates the GPS button and the exit
        /// confirmation in OnClosing.
        /// </summary>
        public bool beNetStarted;
        private bool beNetReceiving;
        /// <summary>
        /// Bound to StartReceivedNetProject when monitoring starts.
        /// m_NetReceiver_ReceivedProjectInfo invokes it on the form's thread.
        /// </summary>
        private ReceivedNetProjectInfoHandle ReceivedNetProjectInfo;
        /// <summary>
        /// Tool shared by every preview window. Writers must call MyToolChanged afterwards, because
        /// subscribers only read it on notification.
        /// </summary>
        private QUADATIA.ComponentsForm.MyToolType m_CurrentTools;
        /// <summary>
        /// Bound to ShowNetRoverStateTip when monitoring starts. m_NetReceiver_LogonNetRover posts
        /// it with BeginInvoke.
        /// </summary>
        private DetectedNetRoverLogonHandle DetectedNetRoverLogon;
       //工作选项内容
        private MyWorkOption m_WorkOption = new MyWorkOption();
        /// <summary>
        /// The setter only stores the value. Unlike M_Data_Option_Click, it raises no
        /// WorkOptionChanged event.
        /// </summary>
        public MyWorkOption WorkOption
        {
            get { return m_WorkOption; }
            set
            {
                m_WorkOption = value;
            }
        }
        /// <summary>
        /// 当前工具
        /// </summary>
        public QUADATIA.ComponentsForm.MyToolType CurrentTools
        {
            get { return m_CurrentTools; }
            // Setting the tool here notifies nobody and does not update the floating toolbar. A
            // caller that needs listeners to react must call MyToolChanged itself.
            set
            {
                m_CurrentTools = value;
            }
        }
        //显示风格
       private List<QUADATIA.GIS.ShowStyle> m_LayerShowStyle = new List<QUADATIA.GIS.ShowStyle>();
        /// <summary>
        /// Rebuilds the editable-layer combo. Item 0 is the "无" placeholder, so combo index i maps
        /// to m_LayerShowStyle[i - 1]; editTBar_cmbox_editlyr_SelectedIndexChanged relies on this.
        /// Example: styles [A, B] give items ["无", A, B], and selecting B (index 2) reads style[1].
        /// </summary>
        public List<QUADATIA.GIS.ShowStyle> LayersShowStyle
        {
            get { return m_LayerShowStyle; }
            set
            {
                // A null value clears and disables the editor bar but keeps the previous
                // m_LayerShowStyle list in place.
                if (value == null)
                {//释放图层可编辑显示
                    editTBar_cmbox_editlyr.Items.Clear();
                    editTBar_cmbox_editlyr.Text = "  ";
                    tbar_editor.Enabled = false;
                    return;
                }
                m_LayerShowStyle = value;
                // An empty list still stores the list and adds the placeholder, but leaves the
                // editor bar disabled.
                tbar_editor.Enabled = value.Count > 0;
                editTBar_cmbox_editlyr.Items.Clear();
                editTBar_cmbox_editlyr.Items.Add("无");
                string strCurName = "";
                for (int i = 0; i < value.Count; i++)
                {
                    editTBar_cmbox_editlyr.Items.Add(value[i].LayerName);
                    // If several layers are editable, the last one wins. If none are, the combo
                    // text is set to an empty name.
                    if (value[i].Editable) strCurName = value[i].LayerName;
                }
                editTBar_cmbox_editlyr.Text = strCurName;
            }
        }
        /// <summary>
        /// Write-only. It rebuilds the GPS split-button menu with one item per rover name.
        /// btn_Net_GPS_DropDownItemClicked later passes that item text to FlyToGPS.
        /// </summary>
        public string[] ActivedGISRoverNames
        {
            set
            {
                btn_Net_GPS.DropDownItems.Clear();
                // The list is cleared before this check, so null or an empty array leaves no items
                // and a disabled button.
                if (value == null || value.Length == 0)
                {
                    btn_Net_GPS.Enabled = false;
                    return;
                }
                foreach (string roverName in value)
                {
                    ToolStripMenuItem subItem = new ToolStripMenuItem();
                    subItem.Text = roverName;
                    btn_Net_GPS.DropDownItems.Add(subItem);
                }
                btn_Net_GPS.Enabled = true;
            }
        }
        #endregion
        #region 构造函数
        /// <summary>
        /// Builds the UI, applies per-user menus, opens the files passed on the command line, then
        /// sets up the folder for received network projects. The order matters: menus must exist
        /// before OpenFiles or OpenPrj make them visible.
        /// </summary>
        public MainForm(string[] startInfos, SetUpUser forWho)
        {
            InitializeComponent();
            // This is a static field, so the last constructed form sets it for all.
            // AddAPreviewForm passes it to every PreviewForm.
            FOR_WHAT_USER = forWho;

            // The history file's folder is created up front so RecordLastestFiles can create the
            // file later. Relative paths from CommonParametersSave are joined by plain string
            // concatenation, so they must carry their own leading separator.
            Directory.CreateDirectory(Path.GetDirectoryName(Application.StartupPath + QUADATIA.GIS.CommonParametersSave.m_RelativeHistoryFile));
            // Fills the recent-files menu from the history file, which is UTF-16 text with one
            // path per line.
            SetLastestFileMenus(LoadLastestFiles());
            this.WindowState = FormWindowState.Maximized;
            QUADATIA.ComponentsForm.SelectResultForm.LengthUnit = SyveTra.Properties.Resources.Str_Meter;
            //初始化不同用户调用不同的方法
            InitialProgramForDifferentUsers(startInfos, forWho);
            //运行的时候会有一个启动路径
            foreach (string str in startInfos)
            {
              
                // Empty arguments and the "/opennotqxd" flag are skipped. That flag is the one
                // m_NetReceiver_evUploadFinished passes when it launches the viewer application.
                if (str == "" || str == "/opennotqxd") continue;

                // OpenFiles takes an array, so each argument is wrapped alone and gets its own
                // preview window.
                string[] files = new string[1];
                files[0] = str;
                string extName = Path.GetExtension(str).ToLower();
                // Each path opens in its own preview window. Extensions other than the layer files
                // PreviewForm.OpenFile opens and the project extension are ignored silently.
                if (extName == ".shp" || extName == ".cmf" || GridImageData.IsImageFile(str)) OpenFiles(files, null);
                else if (extName == "." + QUADATIA.GIS.CommonParametersSave.ProjectExt) OpenPrj(str);
            }
            // The port path file holds one line: the folder where received network projects are
            // stored. It is read into the static GIS_Net_Reciver.NetPrjPath.
            if (File.Exists(Application.StartupPath + QUADATIA.GIS.CommonParametersSave.m_RealtivePortPathFile))
            {
                // Only the first line is used. An empty file makes ReadLine return null.
                StreamReader read = new StreamReader(Application.StartupPath + QUADATIA.GIS.CommonParametersSave.m_RealtivePortPathFile);
                GIS_Net_Reciver.NetPrjPath = read.ReadLine();
                read.Close();
            }
            else
            {
                //如果路径不存在创建临时目录
                if (!Directory.Exists(Path.GetPathRoot(Application.StartupPath) + QUADATIA.GIS.CommonParametersSave.m_RelativeNetFile))
                    Directory.CreateDirectory(Path.GetPathRoot(Application.StartupPath) + QUADATIA.GIS.CommonParametersSave.m_RelativeNetFile);
                // The default folder lies under the drive root of the startup path. For example, a
                // startup path on C: gives "C:\" plus the relative net folder. The value is
                // written back so the next start takes the read branch.
                GIS_Net_Reciver.NetPrjPath = Path.GetPathRoot(Application.StartupPath) + QUADATIA.GIS.CommonParametersSave.m_RelativeNetFile;
                StreamWriter write = new StreamWriter(Application.StartupPath + QUADATIA.GIS.CommonParametersSave.m_RealtivePortPathFile);
                write.WriteLine(GIS_Net_Reciver.NetPrjPath);
                write.Close();
            }
        }

        #endregion
        #region 接收网络属性
        //端口工具栏响应事件
        private void tbar_net_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
           // Items are matched by Name, not by reference. Renaming a designer item breaks the
           // match.
           string strClickedItem= e.ClickedItem.Name;
           if (strClickedItem == btn_Net_Start_Stop_net.Name)
           {//开启或关闭监控
               if (!beNetStarted)
               {
                 
                //start
               int iPort = 0;
               // A port that does not parse as an integer makes the click do nothing, with no
               // message.
               if (!int.TryParse(tbox_port.Text, out iPort)) return;
                 // A fresh receiver is created on every start attempt. A stopped one is never
                 // reused.
                 m_NetReceiver = new GIS_Net_Reciver(iPort);
                  // Event handlers and the marshalling delegates are set only after Start returns
                  // true. A failed start shows Msg_ErrorOpenPort and leaves beNetStarted false.
                  if (m_NetReceiver.Start())
                   {
                       m_NetReceiver.ShowNetRoverState += new GIS_Net_Reciver.ShowNetRoverStateHandle(m_NetReceiver_LogonNetRover);
                       m_NetReceiver.ReceivedProjectInfo += new GIS_Net_Reciver.ReceivedProjectInfoHandle(m_NetReceiver_ReceivedProjectInfo);
                       m_NetReceiver.evUploadFinished+=new GIS_Net_Reciver.UploadFinishedHandle(m_NetReceiver_evUploadFinished);
                       beNetStarted = true;
                       // These are the targets that the Invoke and BeginInvoke calls in the
                       // receiver callbacks run on the form's thread.
                       ReceivedNetProjectInfo = new ReceivedNetProjectInfoHandle(StartReceivedNetProject);
                       DetectedNetRoverLogon = new DetectedNetRoverLogonHandle(ShowNetRoverStateTip);
                       // The port box stays locked while listening, so the shown port is always
                       // the one in use.
                       tbox_port.Enabled = false;
                       btn_Net_Start_Stop_net.Text = SyveTra.Properties.Resources.Str_ColseMoniter;
                       btn_Net_Start_Stop_net.Image = SyveTra.Properties.Resources.rover_stop;
                      // Tells the user which folder received projects are saved in; File >
                      // SetNetPrjPath changes it.
                      MessageBox.Show(SyveTra.Properties.Resources.Str_PrjSaveIn + "\n" + GIS_Net_Reciver.NetPrjPath + "\n" + SyveTra.Properties.Resources.Str_ChangePrjPath, SyveTra.Properties.Resources.Str_MsgInfomation, MessageBoxButtons.OK, MessageBoxIcon.Information);

                   }
                  else
                   {
                     MessageBox.Show(SyveTra.Properties.Resources.Msg_ErrorOpenPort); 
                   }
               }
               else
               {
                   // Stopping needs confirmation. A "No" answer leaves monitoring running.
                   if (MessageBox.Show(SyveTra.Properties.Resources.Msg_MoniteringPort, SyveTra.Properties.Resources.Str_MsgInfomation, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                   {//关闭
                       // Only the ReceivedProjectInfo handler is detached here. The rover-state
                       // and upload handlers stay on the stopped instance, which is then dropped.
                       m_NetReceiver.ReceivedProjectInfo -= new GIS_Net_Reciver.ReceivedProjectInfoHandle(m_NetReceiver_ReceivedProjectInfo );
                       m_NetReceiver.Stop();
                       m_NetReceiver = null;
                       beNetReceiving = false;
                       beNetStarted = false;
                       tbox_port.Enabled = true;
                       btn_Net_Start_Stop_net.Text = SyveTra.Properties.Resources.Str_OpenMoniter;
                       btn_Net_Start_Stop_net.Image = SyveTra.Properties.Resources.rover_start;
                       // Only the active preview window is told to close its network session.
                       if (this.ActiveMdiChild != null && this.ActiveMdiChild is PreviewForm) ((PreviewForm)this.ActiveMdiChild).CloseNet();

                   }
               }
               
           }
           else if (strClickedItem == btn_Net_GPS.Name)
           {//定位GPS位置
               // The split button's own face passes an empty rover name, while its drop-down items
               // pass their text.
               if (!beNetStarted) return;
               if (this.ActiveMdiChild != null && this.ActiveMdiChild is PreviewForm) ((PreviewForm)this.ActiveMdiChild).FlyToGPS("");
           }
                else if (strClickedItem == this.btn_Net_log.Name)
            {
                try
                {
                    // The log file is opened through the shell. A failure, such as a missing file,
                    // is ignored without a message.
                    System.Diagnostics.Process.Start(Application.StartupPath + QUADATIA.GIS.CommonParametersSave.m_RelativeNetLogFile);
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// 上传文件完毕后自动弹出打开
        /// </summary>
        /// <param name="roverName"></param>
        /// <param name="filePath"></param>
        void m_NetReceiver_evUploadFinished(string roverName, string filePath)
        {
            // Invoke is synchronous. The receiver's calling thread waits until the whole block,
            // including the message box, finishes on the form's thread.
            this.Invoke(new EventHandler(delegate
            {
                if (Path.GetExtension(filePath).ToLower() == ".zip")
                {
                    string[] zipPath = null;
                    // UnZip extracts next to the archive and returns the extracted paths, or null,
                    // in which case the archive is kept and offered as is.
                    zipPath = QUADATIA.GIS.FileConvert.ZipClass.UnZip(filePath, Path.GetDirectoryName(filePath));
                    if (zipPath != null)
                    {
                        // The archive is deleted only after a successful extraction.
                        File.Delete(filePath);
                        // One extracted file is offered directly. Several are moved into a folder
                        // named after the archive. Example: D:\Net\a.zip holding x.shp and x.dbf
                        // becomes the folder D:\Net\a containing both files.
                        if (zipPath.Length == 1) filePath = zipPath[0];
                        else
                        {
                            // filePath is still the archive path here, so the folder name is the
                            // archive name without its extension.
                            filePath = Path.GetDirectoryName(filePath) + "\\" + Path.GetFileNameWithoutExtension(filePath);
                            Directory.CreateDirectory(filePath);
                            foreach (string str in zipPath) File.Move(str, filePath + "\\" + Path.GetFileName(str));
                        }
                    }

                }
                // Answering Yes starts the separate viewer application with "/opennotqxd" and the
                // quoted path; the path is not opened in this window. The application path from
                // CommonParametersSave is used without the StartupPath prefix.
                if (MessageBox.Show(SyveTra.Properties.Resources.Str_Rover + "：" + roverName + SyveTra.Properties.Resources.Str_uploadedFile + "\n" + filePath + "\n" + SyveTra.Properties.Resources.Str_WantToOpen, SyveTra.Properties.Resources.Str_MsgInfomation, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                { System.Diagnostics.Process p = new System.Diagnostics.Process(); p.StartInfo.FileName = QUADATIA.GIS.CommonParametersSave.m_RelativeViewApp; p.StartInfo.Arguments = "/opennotqxd \"" + filePath + "\""; p.Start(); }
            }));
      
        }
        //委托
        delegate void ReceivedNetProjectInfoHandle(string receivedPrjPath, string userName, GISNetRover netRover, GIS_Net_Reciver.ServerDropRoverHandle dServerDropRover);
        /// <summary>
        /// These delegate types let Invoke and BeginInvoke call the handlers with their exact
        /// parameter lists.
        /// </summary>
        delegate void DetectedNetRoverLogonHandle(string roverName);
        /// <summary>
        /// 提示用户GPS流动站数据名称
        /// </summary>
        /// <param name="showTip"></param>
        void ShowNetRoverStateTip(string showTip)
        {
            // Shown as a balloon anchored to this form for 5000 ms.
            toolTip1.IsBalloon = true;
            toolTip1.Show(showTip, this, new Point(0, this.Bottom ), 5000);
        }
        /// <summary>
        /// GPS接收端有网络流动站登录
        /// </summary>
        /// <param name="showTip">提示信息</param>
        void m_NetReceiver_LogonNetRover(string showTip)
        {
      
            // BeginInvoke returns at once, so rover logon notices never block the receiver.
            // Project info uses the blocking Invoke instead.
            this.BeginInvoke(DetectedNetRoverLogon ,new object[] { showTip });
        }
        #endregion
        #region 不同用户改变初始界面
        /// <summary>
        /// Sets the title and adds extra menu items for the selected user. Each item is inserted at
        /// index 0, so the last insert ends up on top. Example for LORDALIO: inserting sp2, then
        /// menu2, then menu3 gives menu3, menu2, sp2, followed by the designer items.
        /// </summary>
        private void InitialProgramForDifferentUsers(string[] startInfos, SetUpUser forWho)
        {
            switch (forWho)
            {
                case SetUpUser.SyveTra:
                    this.Text = "";
                    break;
                case SetUpUser.BJLanbeVo:
                    this.Text = "";
                    break;
                case SetUpUser.DORTERIO:
                    #region
                    this.Text = "配网管理系统";//主窗口标题
                    List<string> li = new List<string>();
                    li.AddRange(startInfos);
                    // The "/debug" items are inserted before the rest of this case. The later
                    // inserts push them down, giving the final order m1, mt, m8, menutt, sp,
                    // fixInfo, tss.
                    if (li.Contains("/debug"))
                    {
                        ToolStripSeparator tss = new ToolStripSeparator();
                        M_Tool.DropDownItems.Insert(0, tss);
                        ToolStripMenuItem fixInfo = new ToolStripMenuItem("修正属性问题");
                        fixInfo.Click += new EventHandler(M_Tool_WeldaLin_Click);
                        M_Tool.DropDownItems.Insert(0, fixInfo);
                    }
                    ToolStripSeparator sp = new ToolStripSeparator();
                    M_Tool.DropDownItems.Insert(0, sp);
                    ToolStripMenuItem menutt = new ToolStripMenuItem("接入SQL服务器");
                    menutt.Click += new EventHandler(M_Tool_HBConnectSQLServer_Click);
                    M_Tool.DropDownItems.Insert(0, menutt);
                    ToolStripMenuItem m8 = new ToolStripMenuItem("整合整理工程文件");
                    m8.Click += new EventHandler(M_Tool_MergeHB_Click);
                    M_Tool.DropDownItems.Insert(0, m8);
                    ToolStripMenuItem mt = new ToolStripMenuItem("导入华电数据Excel");
                    mt.Click += new EventHandler(M_Tool_ImportHBExcel_Click);
                    M_Tool.DropDownItems.Insert(0, mt);
                    ToolStripMenuItem m1 = new ToolStripMenuItem("导出华电数据Excel");
                    m1.Click += new EventHandler(M_Tool_ExportHBExcel_Click);
                    M_Tool.DropDownItems.Insert(0, m1);
                    ToolStripMenuItem fixMenu = new ToolStripMenuItem("修改实体属性");
                    fixMenu.Click += new EventHandler(M_Data_FixProperties_Click);
                    // Index 1 puts this item just after M_Data_ExportExcelReport.
                    M_Data.DropDownItems.Insert(1, fixMenu);
                    ToolStripMenuItem fileType = new ToolStripMenuItem("掌机华电属性说明");
                    fileType.Click += new EventHandler(M_Help_HBHelpFile_Click);
                    // Index 2 puts this item after About and the PDF help, above the separator.
                    M_Help.DropDownItems.Insert(2, fileType);
                    #endregion
                    break;
                case SetUpUser.LORDALIO:
                    this.Text = "巡检处理系统";//主窗口标题
                    ToolStripSeparator sp2 = new ToolStripSeparator();
                    M_Tool.DropDownItems.Insert(0, sp2);
                    ToolStripMenuItem menu2 = new ToolStripMenuItem("导出武汉巡检服务器");
                    menu2.Click += new EventHandler(M_Tool_ExportWHFile_Click);
                    M_Tool.DropDownItems.Insert(0, menu2);
                    ToolStripMenuItem menu3 = new ToolStripMenuItem("导入武汉巡检XML数据");
                    menu3.Click += new EventHandler(M_Tool_ImportWHXml_Click);
                    M_Tool.DropDownItems.Insert(0, menu3);
                    break;
                // This case and the following report cases each add an export item and a separator
                // at the top of the Data menu.
                case SetUpUser.BeldaVan:
                    this.Text = "BeldaVan_JXBG";
                    ToolStripSeparator sp1 = new ToolStripSeparator();
                    M_Data.DropDownItems.Insert(0, sp1);
                    ToolStripMenuItem sUser = new ToolStripMenuItem("导出巡检报告");//导出巡检报告
                    sUser.Click += new EventHandler(M_Data_ExportHZFile_Click);
                    M_Data.DropDownItems.Insert(0, sUser);
                    break;
                case SetUpUser.ObriLor:
                    this.Text = "广西CheckReport";
                    ToolStripSeparator sp4 = new ToolStripSeparator();
                    M_Data.DropDownItems.Insert(0, sp4);
                    ToolStripMenuItem sUser1 = new ToolStripMenuItem("导出巡检报告");//导出巡检报告
                    sUser1.Click += new EventHandler(M_Data_ExportGXFile_Click);
                    M_Data.DropDownItems.Insert(0, sUser1);
                    break;
                case SetUpUser.LordeRia:
                    this.Text = "内蒙古CheckReport";
                    ToolStripSeparator sp5 = new ToolStripSeparator();
                    M_Data.DropDownItems.Insert(0, sp5);
                    ToolStripMenuItem sUser2 = new ToolStripMenuItem("导出巡检报告");//导出巡检报告
                    sUser2.Click += new EventHandler(M_Data_ExportNMGFile_Click);
                    M_Data.DropDownItems.Insert(0, sUser2);
                    break;
                // Two items go at the top of the Tool menu: menu4 lands above velveFenData, then
                // comes the separator.
                case SetUpUser.VelveFen:
                    this.Text = "银川电力巡检系统";
                    ToolStripSeparator sp3 = new ToolStripSeparator();
                    M_Tool.DropDownItems.Insert(0, sp3);
                    ToolStripMenuItem velveFenData = new ToolStripMenuItem("导入银川电力数据");
                    velveFenData.Click += new EventHandler(M_Tool_ImportVelveFenData_Click);
                    M_Tool.DropDownItems.Insert(0, velveFenData);

                    ToolStripMenuItem menu4 = new ToolStripMenuItem("导出银川电力服务器数据");
                    menu4.Click += new EventHandler(M_Tool_ExportVelveFenFile_Click);
                    M_Tool.DropDownItems.Insert(0, menu4);

                    break;
                case SetUpUser.OBBEVIA:
                    this.Text = "武汉霖清巡检--Supermap";
                    ToolStripSeparator sp6 = new ToolStripSeparator();
                    M_Data.DropDownItems.Insert(0, sp6);
                    ToolStripMenuItem sUser3 = new ToolStripMenuItem("导出巡检报告");//导出巡检报告
                    sUser3.Click += new EventHandler(M_Data_ExportOBBEVIA_Click);
                    M_Data.DropDownItems.Insert(0, sUser3);
                    break;
            }
        }
        #endregion
        #region 线路编辑相关
        //编辑工具栏响应事件
        private void tbar_editor_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Handles the editor toolbar. Save, remove and vertex toggle are one-shot actions that
            // return early. The other buttons pick a tool, act like radio buttons, and gate vertex
            // editing.
            string strClickedItem=e.ClickedItem.Name;
            if (strClickedItem == editTBar_Save.Name)
            {
                // The active child is cast to PreviewForm without a type check, so only preview
                // windows may be active here.
                if (this.ActiveMdiChild != null)
                {
                    ((PreviewForm)this.ActiveMdiChild).SaveEditBuffer();
                    this.slb_status.Text = SyveTra.Properties.Resources.Str_Successfully_save;
                  
                }
                return;
            }
            // Keeps the vertex-toggle check state across the uncheck-all loop below. Only the
            // editCoord branch sets it from the current check.
            bool beFlag = false;
            if (strClickedItem == editTBar_addPoint.Name)
            {
                this.m_CurrentTools = QUADATIA.ComponentsForm.MyToolType.AddPoint;
            }
           else  if (strClickedItem == editTBar_AddPolygon.Name)
            {
                this.m_CurrentTools = QUADATIA.ComponentsForm.MyToolType.AddArea;
            }
            else  if (strClickedItem == editTBar_addPolyline.Name)
            {
                this.m_CurrentTools = QUADATIA.ComponentsForm.MyToolType.AddLine;
            }
            else  if (strClickedItem == editTBar_AddpublicEdge.Name)
            {
                this.m_CurrentTools = QUADATIA.ComponentsForm.MyToolType.AddCommercialSide;
            }
            else  if (strClickedItem == editTBar_editCoord.Name)
            {
                // The editCoord button selects EditAttributes and editProperty selects
                // ModifyCoord. Vertex editing is enabled further down only under EditAttributes.
                this.m_CurrentTools = QUADATIA.ComponentsForm.MyToolType.EditAttributes;
                beFlag = this.editTBar_editVertex.Checked;
            }
        else  if (strClickedItem == editTBar_editProperty.Name)
            {//选择实体进入坐标编辑状态，如果已经是坐标编辑状态则取消选择进入上一个状态
                this.m_CurrentTools = QUADATIA.ComponentsForm.MyToolType.ModifyCoord;
            }
            else  if (strClickedItem == editTBar_RemoveEntity.Name)
            {//删除选中实体
                // Deletes the selection, re-checks editCoord if EditAttributes is active, and
                // returns without changing the tool.
                if (this.ActiveMdiChild != null) ((PreviewForm)this.ActiveMdiChild).DeleteEnity();
                if (this.m_CurrentTools == QUADATIA.ComponentsForm.MyToolType.EditAttributes) this.editTBar_editCoord.Checked = true;
                this.editTBar_RemoveEntity.Checked = false;
                return;
            }
            else  if (strClickedItem == editTBar_editVertex.Name)
            {//进入点编辑状态，如果已经是点编辑状态则取消点编辑状态进入上一个状态
                // Flips the check state and pushes the same value to the active preview in one
                // chained assignment. The tool stays as it is.
                if (this.ActiveMdiChild != null) ((PreviewForm)this.ActiveMdiChild).EditVertex = this.editTBar_editVertex.Checked = !this.editTBar_editVertex.Checked;
                return;
            }

            // The floating toolbar is synced before subscribers are notified, so both show the
            // same tool.
            if (frmToolBar != null) frmToolBar.CurrentTools = m_CurrentTools;
            MyToolChanged();
            // Leaving EditAttributes also turns vertex editing off in the active preview, not just
            // the button.
            if (this.m_CurrentTools != QUADATIA.ComponentsForm.MyToolType.EditAttributes)
            {//只有坐标编辑工具状态下才能点编辑，其他状态不能点编辑
                this.editTBar_editVertex.Enabled = false;
                if (this.ActiveMdiChild != null) ((PreviewForm)this.ActiveMdiChild).EditVertex = false;
            }else  this.editTBar_editVertex.Enabled = true;
            //选中状态时
            for (int i = 0; i < tbar_editor.Items.Count; i++)
                if (tbar_editor.Items[i] is ToolStripButton) ((ToolStripButton)tbar_editor.Items[i]).Checked = false;
            // All buttons are unchecked, then only the clicked one is checked. The vertex check is
            // then restored from beFlag. Example: with the vertex toggle on, clicking editCoord
            // keeps it checked, while clicking addPoint leaves it unchecked.
            if (e.ClickedItem is ToolStripButton) ((ToolStripButton)e.ClickedItem).Checked = true;
            this.editTBar_editVertex.Checked = beFlag;
        }
        //接收GPS数据
        void m_NetReceiver_ReceivedProjectInfo(string receivedPrjPath, string userName, GISNetRover netRover, GIS_Net_Reciver.ServerDropRoverHandle dServerDropRover)
        {
            try
            {
            // Runs StartReceivedNetProject on the form's thread and waits. Any exception,
            // including one thrown by that handler, is swallowed here.
            this.Invoke(ReceivedNetProjectInfo , new object[] { receivedPrjPath, userName, netRover, dServerDropRover });
            }
            catch
            { }
        }
        /// <summary>
        /// 开始接收网络信息
        /// </summary>
        /// <param name="netPrj"></param>
        void StartReceivedNetProject(string netPrjPath, string userName, GISNetRover netRover, GIS_Net_Reciver.ServerDropRoverHandle dServerDropRover)
        {
            // Reuses an open preview whose project name equals the file-name part of the received
            // path; otherwise the project is opened in a new window.
            PreviewForm frmPreview = null;
            bool beFind = false;
            if (this.MdiChildren != null)
            {
                foreach (Form fm in MdiChildren)
                {
                    if (!(fm is PreviewForm)) continue;
                    if (((PreviewForm)(fm)).CurrentProject == null) continue;
                    if (((PreviewForm)(fm)).CurrentProject.Name == Path.GetFileName(netPrjPath))
                    {//GPS流动站
                        beFind = true;
                        frmPreview = (PreviewForm)fm;
                        break;
                    }
                }
            }
            // OpenPrj returns null on failure, and the rover is then not bound to any window.
            if (!beFind) frmPreview = OpenPrj(netPrjPath);
            if (frmPreview != null)
            {//绑定GPS流动站
                // The rover's GPS, object, broken-connection and close events feed the chosen
                // window. The window's CloseProject event gets the rover's evServerCloseProject,
                // so closing the project there reaches the rover.
                netRover.evReceivedGPSCoord += new GISNetRover.ReceivedGPSCoordHandle(frmPreview.NetReceiver_ReceivedGPSCoord);
                netRover.evReceivedObjectInfo += new GISNetRover.ReceivedObjectInfoHandle(frmPreview.NetReceiver_ReceivedObjectInfo);
                netRover.evConnectionBroken += new GISNetRover.ConnectionBrokenHandle(frmPreview.NetBrokenHappend);
                //客户端关闭收到数据后的响应
                netRover.evReceivedProjectCloseInfo += new GISNetRover.ReceivedProjectCloseInfoHandle(frmPreview.NetRoverClosePrj);
                frmPreview.CloseProject += netRover.evServerCloseProject;
                // Registers the rover user and the callback the window uses to drop it from the
                // server.
                frmPreview.ReceivedAnNewRover(userName, dServerDropRover);

            }
        }
        /// <summary>
        /// 聚焦到流动点
        /// </summary>
        private void btn_Net_GPS_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The item text is a rover name added by ActivedGISRoverNames.
            if (this.ActiveMdiChild != null &&
                this.ActiveMdiChild is PreviewForm) ((PreviewForm)this.ActiveMdiChild).FlyToGPS(e.ClickedItem.Text);
          
        }
        //选择图层可编辑
        private void editTBar_cmbox_editlyr_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Enables only the editor buttons that fit the selected layer's shape type, then
            // raises EditableLayerChanged with the combo text.
            int index = editTBar_cmbox_editlyr.SelectedIndex;

            // Every check is cleared first, so a layer switch never leaves a tool visibly active.
            this.editTBar_addPoint.Checked = this.editTBar_AddPolygon.Checked = editTBar_addPolyline.Checked =
                editTBar_AddpublicEdge.Checked = editTBar_editCoord.Checked = editTBar_editProperty.Checked =
                editTBar_editVertex.Checked = editTBar_RemoveEntity.Checked = editTBar_RemoveEntity.Checked = false;
            // Index 0 (the placeholder) and -1 (no selection) are tested first, so
            // m_LayerShowStyle is never read at index -1. Layers whose FileType is not STmc get
            // every editing button disabled.
            if (index <= 0 || m_LayerShowStyle[index - 1].FileType != ZenroLor.CoordFileType.STmc)
            {
                editTBar_editCoord.Checked = editTBar_Save.Enabled = this.editTBar_addPoint.Enabled = this.editTBar_AddPolygon.Enabled = editTBar_addPolyline.Enabled =
                editTBar_AddpublicEdge.Enabled = editTBar_editCoord.Enabled = editTBar_editProperty.Enabled =
                editTBar_editVertex.Enabled = editTBar_RemoveEntity.Enabled = editTBar_RemoveEntity.Enabled = false;
            }
            else
            {
                // Skips the placeholder item to reach the layer's index in m_LayerShowStyle.
                index = index - 1;
                // Point layers allow adding points. Polylines allow lines and the public edge
                // tool. Polygons allow areas and the public edge tool. Any other shape type
                // disables everything.
                if (m_LayerShowStyle[index].ShapeType == ZenroLor.ShapeType.Point)
                {
                    editTBar_Save.Enabled = editTBar_addPoint.Enabled = editTBar_editCoord.Enabled =
                     editTBar_editProperty.Enabled =
                     editTBar_editVertex.Enabled = editTBar_RemoveEntity.Enabled = true;
                    this.editTBar_AddPolygon.Enabled = editTBar_addPolyline.Enabled = editTBar_AddpublicEdge.Enabled = false;
                }
                else if (m_LayerShowStyle[index].ShapeType == ZenroLor.ShapeType.PolyLine)
                {//线
                    editTBar_Save.Enabled = editTBar_addPolyline.Enabled = editTBar_AddpublicEdge.Enabled =
                        editTBar_editCoord.Enabled = editTBar_editProperty.Enabled =
                     editTBar_editVertex.Enabled = editTBar_RemoveEntity.Enabled = true;
                    this.editTBar_AddPolygon.Enabled = editTBar_addPoint.Enabled = false;
                }
                else if (m_LayerShowStyle[index].ShapeType == ZenroLor.ShapeType.Polygon)
                {//面
                    editTBar_Save.Enabled = editTBar_AddPolygon.Enabled = editTBar_AddpublicEdge.Enabled = editTBar_editCoord.Enabled =
                    editTBar_editVertex.Enabled = editTBar_editProperty.Enabled = editTBar_RemoveEntity.Enabled = true;
                    editTBar_addPolyline.Enabled = editTBar_addPoint.Enabled = false;
                }
                else  editTBar_Save.Enabled = this.editTBar_addPoint.Enabled = this.editTBar_AddPolygon.Enabled = editTBar_addPolyline.Enabled =
                editTBar_AddpublicEdge.Enabled = editTBar_editCoord.Enabled = editTBar_editProperty.Enabled =
                editTBar_editVertex.Enabled = editTBar_RemoveEntity.Enabled = false;
            }

            // The argument is the combo text: a layer name, or "无" for the placeholder.
            if (this.LayerEditableChange != null) this.LayerEditableChange(editTBar_cmbox_editlyr.Text);
        }
        
        #endregion
        //修改坐标区属性后发生的改变
        private void SCSChanged()
        {
            // Calls each ShowCoordStyleChanged subscriber in turn. An exception from one stops the
            // rest.
            if (this.OnShowCoordStyleChanged != null)
            {
                foreach (Delegate del in OnShowCoordStyleChanged.GetInvocationList())
                {
                    ShowCoordStyleChangedHandle fun = (ShowCoordStyleChangedHandle)del;
                    fun();
                }

            }
        }
        /// <summary>
        /// 工具栏选择响应事件
        /// </summary>
        private void MyToolChanged()
        {
            // The notification carries no argument, so subscribers must read CurrentTools. An
            // exception from one subscriber stops the later ones.
            if (this.OnToolChanged != null)
            {
                foreach (Delegate del in OnToolChanged.GetInvocationList())
                {
                    ToolChangeHandle fun = (ToolChangeHandle)del;
                    fun();
                }

            }
        }
        #region 自定义工具条事件
        /// <summary>
        /// 操作工具条的响应事件
        /// </summary>
        private void frmToolBar_ToolChanged()
        {
            // Maps the floating toolbar's choice to the matching menu handler, so both paths share
            // one state update. SelectByLine goes to M_Operation_SelectByPoint_Click, which sets
            // SelectByLine. Tools not listed here are ignored.
            if (frmToolBar.CurrentTools == QUADATIA.ComponentsForm.MyToolType.LayerFullCanvas) M_Operation_FullCanvas_Click(new object(), new EventArgs());
            else if (frmToolBar.CurrentTools == QUADATIA.ComponentsForm.MyToolType.layerControl) M_Operation_LyrCtrl_Click(new object(), new EventArgs());
            else if (frmToolBar.CurrentTools == QUADATIA.ComponentsForm.MyToolType.NextView) M_Operation_NextView_Click(new object(), new EventArgs());
            else if (frmToolBar.CurrentTools == QUADATIA.ComponentsForm.MyToolType.Pan) M_Operation_Pan_Click(new object(), new EventArgs());
            else if (frmToolBar.CurrentTools == QUADATIA.ComponentsForm.MyToolType.Pointer) M_Operation_Pointer_Click(new object(), new EventArgs());
            else if (frmToolBar.CurrentTools == QUADATIA.ComponentsForm.MyToolType.PreviouseView) M_Operation_PreviouseView_Click(new object(), new EventArgs());
            else if (frmToolBar.CurrentTools == QUADATIA.ComponentsForm.MyToolType.Projection) M_Operation_Projection_Click(new object(), new EventArgs());
            else if (frmToolBar.CurrentTools == QUADATIA.ComponentsForm.MyToolType.SelectByPoint) M_Operation_PointSel_Click(new object(), new EventArgs());
            else if (frmToolBar.CurrentTools == QUADATIA.ComponentsForm.MyToolType.SelectVertex) M_Operation_ShowVertex_Click(new object(), new EventArgs());
            else if (frmToolBar.CurrentTools == QUADATIA.ComponentsForm.MyToolType.ShowFieldGrid) M_Data_FieldGrid_Click(new object(), new EventArgs());
            else if (frmToolBar.CurrentTools == QUADATIA.ComponentsForm.MyToolType.ZoomIn) M_Operation_ZoomIn_Click(new object(), new EventArgs());
            else if (frmToolBar.CurrentTools == QUADATIA.ComponentsForm.MyToolType.ZoomOut) M_Operation_ZoomOut_Click(new object(), new EventArgs());
            else if (frmToolBar.CurrentTools == QUADATIA.ComponentsForm.MyToolType.SelectByLine) M_Operation_SelectByPoint_Click(new object(), new EventArgs());
            else if (frmToolBar.CurrentTools == QUADATIA.ComponentsForm.MyToolType.SelectByRect) M_Operation_SelectByRect_Click(new object(), new EventArgs());
        }
        /// <summary>
        /// 制图工具条的响应事件
        /// </summary>
        private void frmDrawTBar_ToolChanged()
        {
            // Only m_CurrentTools changes. The floating operation toolbar is not updated.
            m_CurrentTools = frmDrawTBar.CurrentTools;
            MyToolChanged();
        }

        #endregion
        #region 文件菜单

        /// <summary>
        /// 新建文档
        /// </summary>
        private void M_File_NewPrj_Click(object sender, EventArgs e)
        {
            // Runs the project wizard, then opens the new project in a preview window, but only if
            // it lists at least one vector layer.
            QUADATIA.ComponentsForm.PrjWizarForm frmPrjWizar = new QUADATIA.ComponentsForm.PrjWizarForm();
            if (frmPrjWizar.ShowDialog() == DialogResult.Cancel) return;
            //预览窗体
            QUADATIA.GIS.MyProject proj = frmPrjWizar.NewProject;
            List<string> filePaths = new List<string>();
            foreach (QUADATIA.GIS.ProjectFileState state in proj.VectoLayers)
            {
                filePaths.Add(proj.PrjPath + "\\" + state.FileName);
            }
            if (filePaths.Count > 0)
            {
                //窗体视图
                PreviewForm frmLayer = this.AddAPreviewForm();
                // Opened by the wizard's project path, not through OpenPrj, so the project is not
                // added to the recent list here.
                frmLayer.OpenPrj(frmPrjWizar.NewProjectPath);
                frmLayer.Show();
                //使菜单选项可见
                M_Data.Visible = true;
                M_File_Close.Visible = true;
            }
        }
        /// <summary>
        /// 最近打开的文档列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void M_File_LastesFiles_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // A listed path that no longer exists does nothing when clicked. Such paths are pruned
            // the next time RecordLastestFiles runs.
            if (File.Exists(e.ClickedItem.Text))
            {
                // Matched against the exact literal ".xprj", so a differently cased extension goes
                // down the plain-file path.
                if (Path.GetExtension(e.ClickedItem.Text) == ".xprj")//原工程文件
                {
                    OpenPrj(e.ClickedItem.Text );
                    return;
                }
                // Same steps as OpenFiles, except subscribers are not notified and the clicked
                // path is what gets recorded.
                PreviewForm frmLayer = this.AddAPreviewForm();
                if (!frmLayer.OpenFile(new string[] { e.ClickedItem.Text },null))
                {
                    MessageBox.Show(SyveTra.Properties.Resources.Msg_ErrorOperation);
                    frmLayer.Dispose();
                    return;
                }
                frmLayer.Show();
                this.RecordLastestFiles(e.ClickedItem.Text);

                //使菜单选项可见
                M_Data.Visible = true;
                M_File_Close.Visible = true;
            }
        }
        /// <summary>
        /// 打开工程
        /// </summary>
        private void M_File_OpenPrj_Click(object sender, EventArgs e)
        {
            // The dialog allows several files, but only FileName, the first selection, is opened
            // as a project.
            ofd_OpenZGS.Filter = SyveTra.Properties.Resources.Str_GISFilter;
            ofd_OpenZGS.FileName = "";
            if (ofd_OpenZGS.ShowDialog() == DialogResult.Cancel) return;
            if (!File.Exists(ofd_OpenZGS.FileName)) return;
            OpenPrj(ofd_OpenZGS.FileName);
        }
        /// <summary>
        /// 打开文档
        /// </summary>
        private void M_File_New_Click(object sender, EventArgs e)
        {
            ofd_OpenZGS.Filter = SyveTra.Properties.Resources.Str_AllFilter;
            ofd_OpenZGS.FileName = "";
            if (ofd_OpenZGS.ShowDialog() == DialogResult.Cancel) return;
            if (!File.Exists(ofd_OpenZGS.FileName)) return;
            // All selected files go into one preview window.
            OpenFiles(ofd_OpenZGS.FileNames, null);
        }

        /// <summary>
        /// 保存工程
        /// </summary>
        private void M_File_PrjSave_Click(object sender, EventArgs e)
        {
            // Unguarded cast: the active child must be a PreviewForm.
            if (this.ActiveMdiChild != null)
            {
                ((PreviewForm)(this.ActiveMdiChild)).SaveEditBuffer();
                this.slb_status.Text = SyveTra.Properties.Resources.Str_Successfully_save;
            }
        }
        /// <summary>
        /// 打印图像
        /// </summary>
        private void M_File_Print_Click(object sender, EventArgs e)
        {
            if (this.ActiveMdiChild != null) ((PreviewForm)(this.ActiveMdiChild)).PrintMap();
        }
        /// <summary>
        /// 关闭工程
        /// </summary>
        public void M_File_Close_Click(object sender, EventArgs e)
        {
            // Closes the active child repeatedly. Each close lets another child become active,
            // until none is left.
            while (this.ActiveMdiChild != null)
                if (this.ActiveMdiChild is PreviewForm)
                    this.ActiveMdiChild.Close();
        }
        /// <summary>
        /// 退出程序
        /// </summary>
        private void M_File_Exit_Click(object sender, EventArgs e)
        {
            // Stops at the first preview window that is still undisposed after Close, for example
            // one whose closing was cancelled. Application.Exit runs only when every preview
            // window has closed.
            foreach (Form frm in this.MdiChildren)
                if (frm is PreviewForm) { frm.Close(); if (!frm.IsDisposed) return; }
            Application.Exit();
        }

        #endregion

        /// <summary>
        /// Unguarded cast: an active PreviewForm is required.
        /// </summary>
        private void M_Data_tables_Click(object sender, EventArgs e)
        {
            ((PreviewForm)this.ActiveMdiChild).IndentifyTables();
        }
        private void M_Data_Export_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
        }

        #region 工具菜单
        private void M_Tool_Dictionary_Click(object sender, EventArgs e)
        {
            try
            {
                // The external tools below are separate executables under the startup folder. Any
                // start failure shows the "tool missing" message.
                System.Diagnostics.Process.Start(Application.StartupPath + QUADATIA.GIS.CommonParametersSave.m_RelativeDictionaryApp);
            }
            catch
            {
                MessageBox.Show(SyveTra.Properties.Resources.Str_MsgToolMiss, SyveTra.Properties.Resources.Str_MsgError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void M_Tool_ImageFix_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(Application.StartupPath + QUADATIA.GIS.CommonParametersSave.m_RelativeFixImageApp);
            }
            catch
            {
                MessageBox.Show(SyveTra.Properties.Resources.Str_MsgToolMiss, SyveTra.Properties.Resources.Str_MsgError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void M_Tool_ZGS2Prj_Click(object sender, EventArgs e)
        {
            try
            {
                // Any exception, including one from OpenPrj, shows the same "tool missing"
                // message.
                SyveTra_FileConvert.FrmZGS2Prj frmPortPrj = new SyveTra_FileConvert.FrmZGS2Prj();
                if (frmPortPrj.ShowDialog() == DialogResult.Cancel) return;
                //打开工程
                OpenPrj(frmPortPrj.NewPrjName);
            }
            catch
            {
                MessageBox.Show(SyveTra.Properties.Resources.Str_MsgToolMiss, SyveTra.Properties.Resources.Str_MsgError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void M_Tool_ImportFile_Click(object sender, EventArgs e)
        {
            try
            {
                // The same converter executable serves several menu items, chosen by the switch:
                // /Import, /export, /ImportDtl, /Dtl2dat.
                System.Diagnostics.Process.Start(Application.StartupPath + QUADATIA.GIS.CommonParametersSave.m_RelativeConvertApp, "/Import");
            }
            catch
            {
                MessageBox.Show(SyveTra.Properties.Resources.Str_MsgToolMiss, SyveTra.Properties.Resources.Str_MsgError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void M_Tool_ExportFile_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(Application.StartupPath + QUADATIA.GIS.CommonParametersSave.m_RelativeConvertApp, "/export");
            }
            catch
            {
                MessageBox.Show(SyveTra.Properties.Resources.Str_MsgToolMiss, SyveTra.Properties.Resources.Str_MsgError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void M_Tool_MergePrj_Click(object sender, EventArgs e)
        {
            try
            {
                // The merge window is modeless. Its result comes back through FinishedMeger, which
                // opens the merged project.
                SyveTra_FileConvert.FrmMegerPrj frmMerge = new SyveTra_FileConvert.FrmMegerPrj();
                frmMerge.FinishedMeger += new SyveTra_FileConvert.FrmMegerPrj.FinishedMegerHandle(frmMergerPrj_FinishedMeger);
                frmMerge.Show();
            }
            catch
            {
                MessageBox.Show(SyveTra.Properties.Resources.Str_MsgToolMiss, SyveTra.Properties.Resources.Str_MsgError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// 合并完成后打开工程
        /// </summary>
        /// <param name="newPrjPath"></param>
        void frmMergerPrj_FinishedMeger(string newPrjPath)
        {
            OpenPrj(newPrjPath);
        }
        private void M_Tools_ToDtl_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(Application.StartupPath + QUADATIA.GIS.CommonParametersSave.m_RelativeConvertApp, "/ImportDtl");//交换文件工具转换导掌通机dtl
            }
            catch
            {
                MessageBox.Show(SyveTra.Properties.Resources.Str_MsgToolMiss, SyveTra.Properties.Resources.Str_MsgError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void M_Tools_dtl2dat_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(Application.StartupPath + QUADATIA.GIS.CommonParametersSave.m_RelativeConvertApp, "/Dtl2dat");
            }
            catch
            {
                MessageBox.Show(SyveTra.Properties.Resources.Str_MsgToolMiss, SyveTra.Properties.Resources.Str_MsgError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void M_Tool_UpdateFile_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(Application.StartupPath + QUADATIA.GIS.CommonParametersSave.m_RelativeUpdateApp, "/start");
            }
            catch
            {
                MessageBox.Show(SyveTra.Properties.Resources.Str_MsgToolMiss, SyveTra.Properties.Resources.Str_MsgError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region 操作窗口
        /// <summary>
        /// 放大
        /// </summary>
        private void M_Operation_ZoomIn_Click(object sender, EventArgs e)
        {
            // Pattern for the persistent tools: set the field, mirror it on the floating toolbar,
            // then notify. frmToolBar must already exist.
            m_CurrentTools = QUADATIA.ComponentsForm.MyToolType.ZoomIn;
            frmToolBar.CurrentTools=QUADATIA.ComponentsForm.MyToolType.ZoomIn;
            MyToolChanged();
        }
        /// <summary>
        /// 缩小
        /// </summary>
        private void M_Operation_ZoomOut_Click(object sender, EventArgs e)
        {
            m_CurrentTools = QUADATIA.ComponentsForm.MyToolType.ZoomOut;
            frmToolBar.CurrentTools = QUADATIA.ComponentsForm.MyToolType.ZoomOut; 
            MyToolChanged();
        }
        /// <summary>
        /// 平移
        /// </summary>
        private void M_Operation_Pan_Click(object sender, EventArgs e)
        {
            m_CurrentTools = QUADATIA.ComponentsForm.MyToolType.Pan;
            frmToolBar.CurrentTools = QUADATIA.ComponentsForm.MyToolType.Pan; 
            MyToolChanged();
            
        }
        //撤销
        private void M_Operation_Undo_Click(object sender, EventArgs e)
        {
            // Undo and redo are raised for subscribers to perform; nothing is done here when there
            // are none.
            if (this.OnUndo != null) OnUndo();
        }
        //恢复
        private void M_Operation_Redo_Click(object sender, EventArgs e)
        {
            if (this.OnRedo != null) OnRedo();
        }
        /// <summary>
        /// 删除实体
        /// </summary>
        private void M_Operation_RemoveEntity_Click(object sender, EventArgs e)
        {
            // The active child is cast without a type check once one exists.
            if (this.ActiveMdiChild != null)  ((PreviewForm)this.ActiveMdiChild).DeleteEnity();
        }
        /// <summary>
        /// 线选
        /// </summary>
        private void M_Operation_SelectByPoint_Click(object sender, EventArgs e)
        {
            // Despite the method name, this selects the SelectByLine tool.
            m_CurrentTools = QUADATIA.ComponentsForm.MyToolType.SelectByLine;
            frmToolBar.CurrentTools = QUADATIA.ComponentsForm.MyToolType.SelectByLine; 
            MyToolChanged();
        }
        /// <summary>
        /// 框选
        /// </summary>
        private void M_Operation_SelectByRect_Click(object sender, EventArgs e)
        {
            m_CurrentTools = QUADATIA.ComponentsForm.MyToolType.SelectByRect;
            frmToolBar.CurrentTools = QUADATIA.ComponentsForm.MyToolType.SelectByRect; 
            MyToolChanged();
        }
        /// <summary>
        /// 指针
        /// </summary>
        private void M_Operation_Pointer_Click(object sender, EventArgs e)
        {
            m_CurrentTools = QUADATIA.ComponentsForm.MyToolType.Pointer;
            frmToolBar.CurrentTools = QUADATIA.ComponentsForm.MyToolType.Pointer;
            MyToolChanged();
        }
        /// <summary>
        /// 前一视图
        /// </summary>
        private void M_Operation_PreviouseView_Click(object sender, EventArgs e)
        {
            // Pattern for one-shot actions: switch to the action tool, notify, restore the old
            // tool, notify again. Subscribers see the action and then the old tool. Example: Pan →
            // PreviouseView → Pan. The floating toolbar is left unchanged.
            QUADATIA.ComponentsForm.MyToolType oldTool = m_CurrentTools;
            m_CurrentTools = QUADATIA.ComponentsForm.MyToolType.PreviouseView;
            MyToolChanged();
            m_CurrentTools = oldTool;
            MyToolChanged();
        }
        /// <summary>
        /// 后一视图
        /// </summary>
        private void M_Operation_NextView_Click(object sender, EventArgs e)
        {
            QUADATIA.ComponentsForm.MyToolType oldTool = m_CurrentTools;
            m_CurrentTools = QUADATIA.ComponentsForm.MyToolType.NextView;
            MyToolChanged();
           m_CurrentTools = oldTool;
            MyToolChanged();
        }
        /// <summary>
        /// 点选
        /// </summary>
        private void M_Operation_PointSel_Click(object sender, EventArgs e)
        {
            m_CurrentTools = QUADATIA.ComponentsForm.MyToolType.SelectByPoint;
            frmToolBar.CurrentTools = QUADATIA.ComponentsForm.MyToolType.SelectByPoint; 
            MyToolChanged();
        }
        /// <summary>
        /// 选中折点
        /// </summary>
        private void M_Operation_ShowVertex_Click(object sender, EventArgs e)
        {
            // The designer wires M_Operation_RectSel's click to this handler, so that menu item
            // runs this one-shot SelectVertex action.
            QUADATIA.ComponentsForm.MyToolType oldTool = m_CurrentTools;

            m_CurrentTools = QUADATIA.ComponentsForm.MyToolType.SelectVertex;
            MyToolChanged();
            m_CurrentTools = oldTool;
            MyToolChanged();
            
        }

        #endregion

        #region 数据菜单
        /// <summary>
        /// 输出属性表excel
        /// </summary>
        private void M_Data_FieldGrid_Click(object sender, EventArgs e)
        {
            // Same one-shot pattern as the view actions, so showing the field grid does not
            // replace the current tool.
            QUADATIA.ComponentsForm.MyToolType oldTool = m_CurrentTools;
            m_CurrentTools = QUADATIA.ComponentsForm.MyToolType.ShowFieldGrid;
            MyToolChanged();
            m_CurrentTools = oldTool;
            MyToolChanged();
        }
        /// <summary>
        /// 导出数据
        /// </summary>
        private void M_Data_Export_Click(object sender, EventArgs e)
        {
            if (this.ActiveMdiChild != null)  ((PreviewForm)this.ActiveMdiChild).ExportData();
        }
        /// <summary>
        /// 设置选项
        /// </summary>
        private void M_Data_Option_Click(object sender, EventArgs e)
        {
          
            // The dialog receives the current option object. Changes are applied only when it does
            // not return Cancel.
            OptionForm fmOption = new OptionForm();
            fmOption.WorkOption = m_WorkOption;
            if (fmOption.ShowDialog() != DialogResult.Cancel)
            {//图层不为空时才能显示自定义工具
                // If the toolbar was closed, it is rebuilt with the same wiring as in
                // AddAPreviewForm. A null frmToolBar is not handled here.
                if (frmToolBar.IsDisposed)
                {
                    this.frmToolBar = new QUADATIA.ComponentsForm.ToolBarForm();
                    this.frmToolBar.Owner = this;
                    this.frmToolBar.Location = new Point(this.Right - 100, this.Top + 150);
                    this.frmToolBar.ToolChanged += new QUADATIA.ComponentsForm.ToolBarForm.dToolChanged(frmToolBar_ToolChanged);
                    this.frmToolBar.Disposed += new EventHandler(frmToolBar_Disposed);
                    frmToolBar.CurrentTools = m_CurrentTools;
                }
                frmToolBar.Visible = fmOption.WorkOption.ShowToolBar;
                frmBirdEye.Visible = fmOption.WorkOption.ShowBirdEye;
                // These two events are called without a null check, so each needs at least one
                // subscriber before options are applied.
                OnArrowVisiableChanged(fmOption.WorkOption.ShowArrow);
                OnScaleVisiableChanged(fmOption.WorkOption.ShowScale);
             
                tbar_editor.Visible = fmOption.WorkOption.ShowDrawBar;
                   // The new options are stored before WorkOptionChanged is raised, so handlers
                   // that read WorkOption see the new values.
                   m_WorkOption = fmOption.WorkOption;
                   if (this.OnWorkOptionChanged!=null)this.OnWorkOptionChanged(m_WorkOption);

            }
        }
        /// <summary>
        /// 拷贝到excel
        /// </summary>
        private void M_Data_ToGrid_Click(object sender, EventArgs e)
        {
            if (this.ActiveMdiChild != null) ((PreviewForm)this.ActiveMdiChild).VectorToGrid();
        }
        #endregion

        #region 操作菜单
        /// <summary>
        /// 坐标系投影
        /// </summary>
        private void M_Operation_Projection_Click(object sender, EventArgs e)
        {
            // The projection, layer-control and full-canvas items all use the one-shot switch,
            // notify, restore pattern.
            QUADATIA.ComponentsForm.MyToolType oldTool = m_CurrentTools;
            m_CurrentTools = QUADATIA.ComponentsForm.MyToolType.Projection;
            MyToolChanged();
            m_CurrentTools = oldTool;
            MyToolChanged();
            
        }
        /// <summary>
        /// 图层控制
        /// </summary>
        private void M_Operation_LyrCtrl_Click(object sender, EventArgs e)
        {
            QUADATIA.ComponentsForm.MyToolType oldTool = m_CurrentTools;
            m_CurrentTools = QUADATIA.ComponentsForm.MyToolType.layerControl;
            MyToolChanged();
            m_CurrentTools = oldTool;
            MyToolChanged();
            
        }
        /// <summary>
        /// 全景图层
        /// </summary>
        private void M_Operation_FullCanvas_Click(object sender, EventArgs e)
        {
            QUADATIA.ComponentsForm.MyToolType oldTool = m_CurrentTools;
            m_CurrentTools = QUADATIA.ComponentsForm.MyToolType.LayerFullCanvas;
            MyToolChanged();
            m_CurrentTools = oldTool;
            MyToolChanged();

        }
        #endregion

        #region 帮助菜单
        /// <summary>
        /// 关于
        /// </summary>
        private void M_Help_About_Click(object sender, EventArgs e)
        {
            // Modeless, so each click opens another About window.
            AboutForm ab = new AboutForm();
            ab.Show();
        }
        /// <summary>
        /// 帮助文档
        /// </summary>
        private void M_Help_pdf_Click(object sender, EventArgs e)
        {
            try
            {
                // Opened through the shell with the default PDF handler.
                System.Diagnostics.Process.Start(Application.StartupPath + QUADATIA.GIS.CommonParametersSave.m_RelativeHelpFilePdf);
            }
            catch
            {
                MessageBox.Show(SyveTra.Properties.Resources.Str_MsgToolMiss, SyveTra.Properties.Resources.Str_MsgError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void M_Help_Update_Click(object sender, EventArgs e)
        {
        }
        #endregion
  
        /// <summary>
        /// Selects the add-line tool and mirrors it on the floating toolbar.
        /// </summary>
        private void M_Draw_AddPolyline_Click(object sender, EventArgs e)
        {
            m_CurrentTools = QUADATIA.ComponentsForm.MyToolType.AddLine;
            frmToolBar.CurrentTools = m_CurrentTools;
            MyToolChanged();
        }

        #region HBRunningBoard

        private void M_Tool_ImportHBExcel_Click(object sender, EventArgs e)
        {
            try
            {
                // A separate converter executable handles these Excel items, with /Import and
                // /export switches.
                System.Diagnostics.Process.Start(Application.StartupPath + QUADATIA.GIS.CommonParametersSave.m_RelativeExcelConvertApp, "/Import");
            }
            catch
            {
                MessageBox.Show(SyveTra.Properties.Resources.Str_MsgToolMiss, SyveTra.Properties.Resources.Str_MsgError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void M_Tool_ExportHBExcel_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(Application.StartupPath + QUADATIA.GIS.CommonParametersSave.m_RelativeExcelConvertApp, "/export");
            }
            catch
            {
                MessageBox.Show(SyveTra.Properties.Resources.Str_MsgToolMiss, SyveTra.Properties.Resources.Str_MsgError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void M_Tool_MergeHB_Click(object sender, EventArgs e)
        {
            // When any child window is open: Yes closes the previews first, No keeps them open and
            // goes on, Cancel aborts.
            if (this.MdiChildren.Length > 0)
            {
                DialogResult dr = MessageBox.Show("是否关闭当前工程?", "文件合并提示", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (dr == DialogResult.Cancel) return;
                if (dr == DialogResult.Yes)
                {//关闭工程
                    foreach (Form frm in this.MdiChildren)
                        if (frm is PreviewForm) frm.Close();
                }
            }
            MergeForm frm2 = new MergeForm();
            // Opens the merged project unless the merge dialog is cancelled.
            if (frm2.ShowDialog() != DialogResult.Cancel)
                this.OpenPrj(frm2.newPrjPath);

        }

        private void M_Tool_WeldaLin_Click(object sender, EventArgs e)
        {
            // Modal; control returns here only after the window closes.
            PowerManagerForm strPower = new PowerManagerForm();
            strPower.ShowDialog();
        }
        private void M_Tool_HBConnectSQLServer_Click(object sender, EventArgs e)
        {
            // Modeless and owned by this form, so it stays above the main window.
            ConnectSQLServerForm form = new ConnectSQLServerForm();
            form.Owner = this;
            form.Show();
        }

        private void M_Help_HBHelpFile_Click(object sender, EventArgs e)
        {
            try
            {
                // A fixed executable name next to the program, not a CommonParametersSave path.
                System.Diagnostics.Process.Start(Application.StartupPath + "\\HBHelpFile.exe");
            }
            catch
            {
                MessageBox.Show(SyveTra.Properties.Resources.Str_MsgToolMiss, SyveTra.Properties.Resources.Str_MsgError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Unguarded cast: an active PreviewForm is required.
        /// </summary>
        private void M_Data_FixProperties_Click(object sender, EventArgs e)
        {
            ((PreviewForm)this.ActiveMdiChild).FixHBEntityProperties();
        }

        #endregion

        #region WuHanRunningBoard
        private void M_Tool_ExportWHFile_Click(object sender, EventArgs e)
        {
            try
            {
                // The same upload tool serves both items, chosen by /export or /import.
                System.Diagnostics.Process.Start(Application.StartupPath + QUADATIA.GIS.CommonParametersSave.m_RelativeWHUploadApp, "/export");
            }
            catch
            {
                MessageBox.Show(SyveTra.Properties.Resources.Str_MsgToolMiss, SyveTra.Properties.Resources.Str_MsgError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void M_Tool_ImportWHXml_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(Application.StartupPath + QUADATIA.GIS.CommonParametersSave.m_RelativeWHUploadApp, "/import");
            }
            catch
            {
                MessageBox.Show(SyveTra.Properties.Resources.Str_MsgToolMiss, SyveTra.Properties.Resources.Str_MsgError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void M_Data_ExportHZFile_Click(object sender, EventArgs e)
        {
            // Shows a message when nothing is open. The two report handlers below cast without
            // this check.
            if(this.ActiveMdiChild == null)
            {
                MessageBox.Show("还没有创建工程或打开工程");
                return;
            }
            ((PreviewForm)this.ActiveMdiChild).ExportBeldaVanReport();
        }
        private void M_Data_ExportGXFile_Click(object sender, EventArgs e)
        {
            ((PreviewForm)this.ActiveMdiChild).ExportVelraTroReport();
        }
        private void M_Data_ExportNMGFile_Click(object sender, EventArgs e)
        {
            ((PreviewForm)this.ActiveMdiChild).ExportLordeRiaReport();
        }
        #endregion

        #region VelveFen
        private void M_Tool_ExportVelveFenFile_Click(object sender, EventArgs e)
        {
            // Does nothing when no child window is active.
            if (this.ActiveMdiChild != null) ((PreviewForm)this.ActiveMdiChild).ExportNXPowerData();
        }

        private void M_Tool_ImportVelveFenData_Click(object sender, EventArgs e)
        {
            // Modal import. The form is disposed as soon as it closes.
            VelveFen.FrmVelveFenExcelImport frm = new VelveFen.FrmVelveFenExcelImport();
            frm.ShowDialog();
            frm.Dispose();
            frm = null;
        }

        private void M_Data_ExportOBBEVIA_Click(object sender, EventArgs e)
        {
            if (this.ActiveMdiChild != null) ((PreviewForm)this.ActiveMdiChild).ExportWHLQData();
        }
        #endregion

        #region 开启预览窗口
        /// <summary>
        /// 打开数据文档
        /// </summary>
        /// <param name="files">文档</param>
        /// <param name="liEsses">传递的附属信息</param>
        /// <returns></returns>
        PreviewForm OpenFiles(string[] files, List<QUADATIA.GIS.XEssential> liEsses)
        {
            // Creates a window, loads the files and shows it. On failure the window is disposed,
            // which fires frmPreview_Disposed. If it was the only preview, the shared tool windows
            // are torn down and rebuilt on the next open.
            PreviewForm frmLayer = this.AddAPreviewForm();
            if (!frmLayer.OpenFile(files, liEsses))
            {
                MessageBox.Show(SyveTra.Properties.Resources.Msg_ErrorOperation);
                frmLayer.Dispose();
                return null;
            }
            if(m_CurrentTools != QUADATIA.ComponentsForm.MyToolType.Pointer||m_CurrentTools !=QUADATIA.ComponentsForm.MyToolType.Nothing) MyToolChanged();
            frmLayer.Show();
            this.RecordLastestFiles(ofd_OpenZGS.FileName);
            //使菜单选项可见
            M_Data.Visible = true;
            M_File_Close.Visible = true;
            M_Tool.Visible = true;
            return frmLayer;
        }
        /// <summary>
        /// 打开工程
        /// </summary>
        /// <param name="prjPath">工程路径</param>
        PreviewForm OpenPrj(string prjPath)
        {
            // Returns null on failure. StartReceivedNetProject relies on this to skip binding the
            // rover.
            PreviewForm frmLayer = this.AddAPreviewForm();
            if (!frmLayer.OpenPrj(prjPath))
            {
                MessageBox.Show(SyveTra.Properties.Resources.Msg_ErrorOpenPrj);
                frmLayer.Dispose();
                return null;
            }
            // Here the window is shown before subscribers are notified, the reverse of the order
            // in OpenFiles.
            frmLayer.Show();
            if(m_CurrentTools != QUADATIA.ComponentsForm.MyToolType.Pointer||m_CurrentTools !=QUADATIA.ComponentsForm.MyToolType.Nothing) MyToolChanged();
            // Each opened project moves to the top of the recent list.
            this.RecordLastestFiles(prjPath);
            //使菜单选项可见
            M_Data.Visible = true;
            M_File_Close.Visible = true;
            M_Tool.Visible = true;

            return frmLayer;
        }
        //实例化预览视图
        private PreviewForm AddAPreviewForm()
        {
            // Creates each shared window once, on the first call after startup or after teardown,
            // and passes them all into the new PreviewForm.
            if (frmBirdEye == null)
            {
                frmBirdEye = new QUADATIA.ComponentsForm.BirdEyeForm();
                frmBirdEye.Owner = this;
                frmBirdEye.Opacity = 0.8;
                // Docked bottom right: 5 px inside the right edge and 4 px above the status strip.
                // Example: Right 1920, Bottom 1080, width 200, height 150, strip 22 gives (1715,
                // 904).
                frmBirdEye.Location = new Point(this.Right - frmBirdEye.Width - 5, this.Bottom - statusStrip1.Height - frmBirdEye.Height - 4);
                frmBirdEye.Show();
                M_Operation.Visible = true;
            }
            if (frmToolBar == null)
            {
                frmToolBar = new QUADATIA.ComponentsForm.ToolBarForm();
                frmToolBar.Owner = this;
                frmToolBar.Location = new Point(this.Right - 100, this.Top + 150);
                frmToolBar.Show();
                frmToolBar.ToolChanged += new QUADATIA.ComponentsForm.ToolBarForm.dToolChanged(frmToolBar_ToolChanged);
                frmToolBar.Disposed += new EventHandler(frmToolBar_Disposed);
                // Keeps the options in step with the newly shown toolbar.
                m_WorkOption.ShowToolBar = true;
            }
            if (frmDrawTBar == null)
            {
                // The draw toolbar is created and wired but not shown here.
                frmDrawTBar = new QUADATIA.ComponentsForm.FrmDrawToolBar();
                frmDrawTBar.Owner = this;
                frmDrawTBar.Location = new Point(this.Right - 100, this.Top + 100);
                frmDrawTBar.ToolChanged += new QUADATIA.ComponentsForm.FrmDrawToolBar.dToolChanged(frmDrawTBar_ToolChanged);
                frmDrawTBar.Disposed += new EventHandler(frmDrawTBar_Disposed);
            }
            if (frmSelResult == null)
            {
                frmSelResult = new QUADATIA.ComponentsForm.SelectResultForm();
                frmSelResult.Owner = this;
                // CanClose stays false while previews exist. Teardown and OnClosing set it to true
                // before closing.
                frmSelResult.CanClose = false;
            }
            PreviewForm frmLayer = new PreviewForm(this, frmBirdEye, frmSelResult, this.slb_status, FOR_WHAT_USER);
            //show name
            frmLayer.Name = Path.GetFileNameWithoutExtension(ofd_OpenZGS.FileName);
            frmLayer.MdiParent = this;
            // Disposed maintains intPreviewFormCounts. Activated updates the GPS button for the
            // window that gains focus.
            frmLayer.Disposed += new EventHandler(frmPreview_Disposed);
            frmLayer.Activated += new EventHandler(frmPreview_Activated);
            // Called only after MdiParent is set.
            frmLayer.LinkEven();
            // Counted even if the caller disposes the window after a failed open. The matching
            // decrement comes from Disposed.
            intPreviewFormCounts++;
            return frmLayer;
        }
        //刷新
        private void frmPreview_Disposed(object sender, EventArgs e)
        {
            // Runs when the last preview window goes away: hides menus, disposes the shared
            // windows, resets the tool, clears the status bar. Any exception during teardown is
            // swallowed.
            try
            {
                intPreviewFormCounts--;
                if (intPreviewFormCounts == 0)
                {
                    M_Data.Visible = false;
                    M_File_Close.Visible = false;
                    this.frmBirdEye.Visible = false;
                    this.frmSelResult.Visible = false;
                    this.frmSelResult.CanClose = true;
                    // CanClose must be true before disposal, or the windows may refuse to close.
                    this.frmToolBar.CanClose = true;
                    frmDrawTBar.CanClose = true;
                    this.frmBirdEye.Dispose();
                    this.frmDrawTBar.Dispose();
                    frmDrawTBar = null;
                    this.frmBirdEye = null;
                    this.frmSelResult = null;
                    this.frmToolBar.Dispose();
                    this.frmBirdEye = null;
                    this.frmToolBar = null;
                    M_Operation.Visible = false;
                    // The tool is reset directly, without MyToolChanged, because no preview is
                    // left to notify.
                    m_CurrentTools = QUADATIA.ComponentsForm.MyToolType.Pointer;
                    this.slb_status.Text = "";
                    // Forces a garbage collection after the large map windows are released.
                    System.GC.Collect();
                }
            }
            catch (Exception) { }
        }
        private void frmPreview_Activated(object sender, EventArgs e)
        {
            // Only matters while a receiver exists. The GPS button is enabled only if the newly
            // active preview reports rover names. The drop-down items are not rebuilt here.
            if (m_NetReceiver != null)
            {//激活显示信号
                string[] roverNames = ((PreviewForm)sender).CurrentNetRoverNames;
                if (roverNames == null || roverNames.Length == 0)
                {
                    btn_Net_GPS.Enabled = false;
                    return;
                }
                btn_Net_GPS.Enabled = true;   
            }
        }
        private void frmDrawTBar_Disposed(object sender, EventArgs e)
        {
        }
        private void frmToolBar_Disposed(object sender, EventArgs e)
        {
            m_WorkOption.ShowToolBar = false;
        }
        #endregion

        #region 最近打开的文档集合
        /// <summary>
        /// 编辑菜单
        /// </summary>
        /// <param name="files">菜单内容</param>
        private void SetLastestFileMenus(List<string> files)
        {
            // Each menu item's text is the full path; M_File_LastesFiles_DropDownItemClicked opens
            // it as given.
            List<ToolStripItem> items = new List<ToolStripItem>();
            for (int i = 0; i < files.Count; i++)
            {
                ToolStripMenuItem a = new ToolStripMenuItem(files[i]);
                items.Add(a);
            }
            M_File_LastesFiles.DropDownItems.Clear();
            M_File_LastesFiles.DropDownItems.AddRange(items.ToArray());
        }
        /// <summary>
        /// 加载缓冲区文件
        /// </summary>
        /// <returns></returns>
        private List<string> LoadLastestFiles()
        {
            // A missing file means first run and gives an empty list. Otherwise the file is read
            // as UTF-16 text, one path per line.
            string filePath = Application.StartupPath + QUADATIA.GIS.CommonParametersSave.m_RelativeHistoryFile;
            if (!File.Exists(filePath)) return new List<string>();//不存在表明初次开启
            FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            StreamReader reader = new StreamReader(stream, System.Text.Encoding.Unicode);
            List<string> files = new List<string>();
            while (!reader.EndOfStream) files.Add(reader.ReadLine());
            reader.Close();
            stream.Close();
            return files;
        }
        /// <summary>
        /// 缓冲文件
        /// </summary>
        /// <param name="newFile">更新文件</param>
        private void RecordLastestFiles(string newFile)
        {
       
            // Reloads the history, moves newFile to the front, drops paths that no longer exist,
            // and writes at most 10 lines. Example: [b, c, d] with d missing, opening c → [b, d] →
            // [b] → [c, b].
            List<string> files = LoadLastestFiles();
            // Exact, case-sensitive string match, so the same path in different case is stored
            // twice.
            int index = files.IndexOf(newFile);
            if (index >= 0) files.RemoveAt(index);
            index = 0;
            for (; index < files.Count; index++)
            {
                if (!File.Exists(files[index]))
                {
                    files.RemoveAt(index);
                    // Stepping back after RemoveAt re-checks the item that shifted into this slot.
                    index--;
                }
            }
            files.Insert(0, newFile);
            string filePath = Application.StartupPath + QUADATIA.GIS.CommonParametersSave.m_RelativeHistoryFile;
            // FileMode.Create truncates, so the file holds exactly the lines written below.
            FileStream stream = new FileStream(filePath, FileMode.Create, FileAccess.Write);
            StreamWriter writer = new StreamWriter(stream, System.Text.Encoding.Unicode);
            // Only the first 10 entries are written to disk.
            for (index = 0; index < files.Count && index < 10; index++)
                writer.WriteLine(files[index]);
            writer.Close();
            stream.Close();

            this.SetLastestFileMenus(files);
        }
        #endregion

        /// <summary>
        /// Re-docks the bird's-eye window. The toolbar is moved back beside the form only when it
        /// lies entirely off the primary screen.
        /// </summary>
        private void MainForm_SizeChanged(object sender, EventArgs e)
        {
            if (this.frmBirdEye != null)
                this.frmBirdEye.Location = new Point(this.Right - frmBirdEye.Width - 5, this.Bottom - statusStrip1.Height - frmBirdEye.Height - 4);
            if (frmToolBar != null)
            {
                if (!frmToolBar.Bounds.IntersectsWith(Screen.PrimaryScreen.Bounds)) { frmToolBar.Location = new Point(this.Right - 100, this.Top + 150); }
            }
        }
        private void MainForm_LocationChanged(object sender, EventArgs e)
        {
            if (this.frmBirdEye != null)
                this.frmBirdEye.Location = new Point(this.Right - frmBirdEye.Width - 5, this.Bottom - statusStrip1.Height - frmBirdEye.Height - 4);

        }
        
        /// <summary>
        /// Set once in OnClosing so that Application.Exit is called only once.
        /// </summary>
        private bool m_Exiting;
        /// <summary>
        /// Stops network monitoring after confirmation, releases the non-closable floating windows,
        /// and exits the application. A "No" answer cancels the close.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            try
            {
                if (this.beNetStarted)
                {
                    if (MessageBox.Show(SyveTra.Properties.Resources.Str_ExitWhileNetMonitoring, SyveTra.Properties.Resources.Str_MsgInfomation, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        e.Cancel = true;
                        return;
                    }
                    m_NetReceiver.Stop();
                    // Blocks the UI thread for 1000 ms after Stop.
                    System.Threading.Thread.Sleep(1000);
                    beNetStarted = false;
                }
                if (frmToolBar != null)
                {
                    // CanClose is cleared first, or Close would be refused.
                    frmToolBar.CanClose = true;
                    frmToolBar.Close();
                }
                if (frmSelResult != null)
                {
                    frmSelResult.CanClose = true;
                    frmSelResult.Close();
                }
                // All errors above are swallowed, so base.OnClosing always runs. Application.Exit
                // closes this form again (under Mono it raises OnClosing again), so it runs once.
                if (!m_Exiting)
                {
                    m_Exiting = true;
                    Application.Exit();
                }

            }
            catch
            {
            }

            base.OnClosing(e);
        }
      
        private void M_Data_ExportExcelReport_Click(object sender, EventArgs e)
        {
            if (this.ActiveMdiChild != null) ((PreviewForm)this.ActiveMdiChild).ExportExcelReport();
        }

        private void M_File_SetNetPrjPath_Click(object sender, EventArgs e)
        {
           
            // Starts in the current network folder if that folder still exists.
            FolderBrowserDialog frmDialog=new FolderBrowserDialog();
            if (Directory.Exists(GIS_Net_Reciver.NetPrjPath)) frmDialog.SelectedPath = GIS_Net_Reciver.NetPrjPath;
            if (frmDialog.ShowDialog() != DialogResult.Cancel)
            {
                // A trailing separator is appended. The file keeps this single line, which the
                // constructor reads back on the next start.
                GIS_Net_Reciver.NetPrjPath = frmDialog.SelectedPath + Path.DirectorySeparatorChar;
                // Overwrites the port path file that the constructor reads on start.
                StreamWriter write = new StreamWriter(Application.StartupPath + QUADATIA.GIS.CommonParametersSave.m_RealtivePortPathFile);
                write.WriteLine(GIS_Net_Reciver.NetPrjPath);
                write.Close();
            }
        }

       #region 委托事件
        /// <summary>
        /// 修改可编辑图层后发生的改变
        /// </summary>
       public event EditableLayerChangedHandle EditableLayerChanged 
        {
            // Public wrappers over private events, so only this class can raise them. Subscribers
            // use the public names.
            add { LayerEditableChange += value; }
            remove { LayerEditableChange -= value; }
        }
        private event EditableLayerChangedHandle LayerEditableChange;
        /// <summary>
        /// 修改工作选项后发生的变化
        /// </summary>
        public event WorkOptionChangedHandle WorkOptionChanged
        {
            add { OnWorkOptionChanged += value; }
            remove { OnWorkOptionChanged -= value; }
        }
        private event WorkOptionChangedHandle OnWorkOptionChanged;
        /// <summary>
        /// 操作工具发生的变化
        /// </summary>
        public event ToolChangeHandle ToolChanged
        {
            add { OnToolChanged += value; }
            remove { OnToolChanged -= value; }
        }
        private event ToolChangeHandle OnToolChanged;
        /// <summary>
        /// 坐标区可编辑发生的改变
        /// </summary>
       public event ShowCoordStyleChangedHandle ShowCoordStyleChanged
       {
           add { OnShowCoordStyleChanged += value; }
           remove { OnShowCoordStyleChanged -= value; }
       }
       private event ShowCoordStyleChangedHandle OnShowCoordStyleChanged;
       /// <summary>
       /// 修改比例尺显示受到属性改变
       /// </summary>
       public event ScaleVisiableChangedHandle ScaleVisiableChanged
       {
           add { OnScaleVisiableChanged += value; }
           remove { OnScaleVisiableChanged -= value; }
       }
       private event ScaleVisiableChangedHandle OnScaleVisiableChanged;
       /// <summary>
       /// 修改指北针属性导致的事件
       /// </summary>
       public event ArrowVisiableChangedHandle ArrowVisableChanged 
       {
           add { OnArrowVisiableChanged += value; }
           remove { OnArrowVisiableChanged -= value; }
       }
       private event ArrowVisiableChangedHandle OnArrowVisiableChanged;

       /// <summary>
       ///撤销
       /// </summary>
       public event UndoHandle Undo
       {
           add { OnUndo += value; }
           remove { OnUndo -= value; }
       }
       private event UndoHandle OnUndo;
       /// <summary>
       /// 恢复
       /// </summary>
       public event RedoHandle Redo
       {
           add { OnRedo += value; }
           remove { OnRedo -= value; }
       }
       private event RedoHandle OnRedo;
       #endregion
       #region 声明委托

       /// <summary>
       /// Signatures of the events above. Tool, undo and redo events carry no data; listeners read
       /// state from this form.
       /// </summary>
       public delegate void EditableLayerChangedHandle(string editableLayerName);
       public delegate void WorkOptionChangedHandle(MyWorkOption e);
       public delegate void ToolChangeHandle();
       public delegate void ShowCoordStyleChangedHandle();
       public delegate void ScaleVisiableChangedHandle(bool value);
       public delegate void ArrowVisiableChangedHandle(bool value);
       public delegate void UndoHandle();
       public delegate void RedoHandle();
     
       #endregion

       /// <summary>
       /// Start and stop are handled in tbar_net_ItemClicked. This designer-wired Click handler
       /// does nothing.
       /// </summary>
       private void btn_Net_Start_Stop_net_Click(object sender, EventArgs e)
       {

       }

        private void MainForm_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 设置active预览界面
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // Message 0x0410 reads the first line of the temp file at m_RealtiveOpenFileTemp
            // (system default encoding) and opens that path, then brings the window forward. The
            // file is not deleted, so a later message reads it again.
            if (m.Msg == 0x0410)
            {//打开由handler传递过来的
                {
                    string exportPath = "";
                    exportPath = Application.StartupPath+ QUADATIA.GIS.CommonParametersSave.m_RealtiveOpenFileTemp;
                    if (File.Exists(exportPath))
                    {
                        StreamReader aReader = new StreamReader(exportPath, System.Text.Encoding.Default);
                        exportPath = aReader.ReadLine();
                        aReader.Close();
                        // The project extension opens as a project, as at start. Every other
                        // extension opens as plain files.
                        if (Path.GetExtension(exportPath).ToLower() == "." + QUADATIA.GIS.CommonParametersSave.ProjectExt) OpenPrj(exportPath);
                        else OpenFiles(new string[] { exportPath }, null);
                    }
                    // The window is restored from minimized and focused, whether or not a file was
                    // opened.
                    this.Activate();
                    if (this.WindowState == FormWindowState.Minimized) this.WindowState = FormWindowState.Normal;
                    this.Focus();
                }
            }
            else if (m.Msg == 0x0411)
            {
                {
                    // Only brings the window forward and restores it; nothing is opened.
                    this.Activate();
                    if (this.WindowState == FormWindowState.Minimized) this.WindowState = FormWindowState.Normal;
                    this.Focus();
                }
            }
            // Every message, including the two handled above, still goes to the base handler.
            base.WndProc(ref m);
        }

       

        private void editTBar_AddPolygon_Click(object sender, EventArgs e)
        {

        }
    }
}
