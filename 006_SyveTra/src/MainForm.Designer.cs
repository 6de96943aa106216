namespace SyveTra
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.ofd_OpenZGS = new System.Windows.Forms.OpenFileDialog();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.M_File = new System.Windows.Forms.ToolStripMenuItem();
            this.M_File_NewPrj = new System.Windows.Forms.ToolStripMenuItem();
            this.M_File_New = new System.Windows.Forms.ToolStripMenuItem();
            this.M_File_OpenPrj = new System.Windows.Forms.ToolStripMenuItem();
            this.M_File_PrjSave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.M_File_SetNetPrjPath = new System.Windows.Forms.ToolStripMenuItem();
            this.M_File_Print = new System.Windows.Forms.ToolStripMenuItem();
            this.M_File_Close = new System.Windows.Forms.ToolStripMenuItem();
            this.M_File_LastesFiles = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.M_File_Exit = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Operation = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Operation_ZoomIn = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Operation_ZoomOut = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Operation_Pan = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Operation_Pointer = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Operation_PreviouseView = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Operation_NextView = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Operation_FullCanvas = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.M_Operation_RemoveEntity = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Operation_Undo = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Operation_Redo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.M_Operation_PointSel = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Operation_RectSel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.M_Operation_LyrCtrl = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Operation_Projection = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Data = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Data_ExportExcelReport = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Data_SQL = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Data_tables = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Data_Export = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Data_ToGrid = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.M_Data_Option = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Tool = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Tool_Dictionary = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Tool_ImageFix = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.M_Tool_MergePrj = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Tool_ZGS2Prj = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Tool_ExportFile = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Tool_ImportFile = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Tools_ToDtl = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Tools_dtl2dat = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.M_Tool_UpdateFile = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Help = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Help_About = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Help_pdf = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.M_Help_Update = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.slb_status = new System.Windows.Forms.ToolStripStatusLabel();
            this.slb_clickPos = new System.Windows.Forms.ToolStripStatusLabel();
            this.sfd = new System.Windows.Forms.SaveFileDialog();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.tbar_editor = new System.Windows.Forms.ToolStrip();
            this.editTBar_Save = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.editTBar_addPoint = new System.Windows.Forms.ToolStripButton();
            this.editTBar_addPolyline = new System.Windows.Forms.ToolStripButton();
            this.editTBar_AddPolygon = new System.Windows.Forms.ToolStripButton();
            this.editTBar_editVertex = new System.Windows.Forms.ToolStripButton();
            this.editTBar_AddpublicEdge = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.editTBar_editCoord = new System.Windows.Forms.ToolStripButton();
            this.editTBar_editProperty = new System.Windows.Forms.ToolStripButton();
            this.editTBar_cmbox_editlyr = new System.Windows.Forms.ToolStripComboBox();
            this.editTBar_RemoveEntity = new System.Windows.Forms.ToolStripButton();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tbar_net = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.tbox_port = new System.Windows.Forms.ToolStripTextBox();
            this.btn_Net_Start_Stop_net = new System.Windows.Forms.ToolStripButton();
            this.btn_Net_GPS = new System.Windows.Forms.ToolStripSplitButton();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.btn_Net_log = new System.Windows.Forms.ToolStripButton();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.tbar_editor.SuspendLayout();
            this.tbar_net.SuspendLayout();
            this.SuspendLayout();
            // 
            // ofd_OpenZGS
            // 
            resources.ApplyResources(this.ofd_OpenZGS, "ofd_OpenZGS");
            this.ofd_OpenZGS.Multiselect = true;
            // 
            // menuStrip1
            // 
            this.menuStrip1.AccessibleDescription = null;
            this.menuStrip1.AccessibleName = null;
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.BackgroundImage = null;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.M_File,
            this.M_Operation,
            this.M_Data,
            this.M_Tool,
            this.M_Help});
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolTip1.SetToolTip(this.menuStrip1, resources.GetString("menuStrip1.ToolTip"));
            // 
            // M_File
            // 
            this.M_File.AccessibleDescription = null;
            this.M_File.AccessibleName = null;
            resources.ApplyResources(this.M_File, "M_File");
            this.M_File.BackgroundImage = null;
            this.M_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.M_File_NewPrj,
            this.M_File_New,
            this.M_File_OpenPrj,
            this.M_File_PrjSave,
            this.toolStripSeparator1,
            this.M_File_SetNetPrjPath,
            this.M_File_Print,
            this.M_File_Close,
            this.M_File_LastesFiles,
            this.toolStripSeparator2,
            this.M_File_Exit});
            this.M_File.MergeAction = System.Windows.Forms.MergeAction.Replace;
            this.M_File.MergeIndex = 1;
            this.M_File.Name = "M_File";
            this.M_File.ShortcutKeyDisplayString = null;
            // 
            // M_File_NewPrj
            // 
            this.M_File_NewPrj.AccessibleDescription = null;
            this.M_File_NewPrj.AccessibleName = null;
            resources.ApplyResources(this.M_File_NewPrj, "M_File_NewPrj");
            this.M_File_NewPrj.BackgroundImage = null;
            this.M_File_NewPrj.Name = "M_File_NewPrj";
            this.M_File_NewPrj.ShortcutKeyDisplayString = null;
            this.M_File_NewPrj.Click += new System.EventHandler(this.M_File_NewPrj_Click);
            // 
            // M_File_New
            // 
            this.M_File_New.AccessibleDescription = null;
            this.M_File_New.AccessibleName = null;
            resources.ApplyResources(this.M_File_New, "M_File_New");
            this.M_File_New.BackgroundImage = null;
            this.M_File_New.MergeIndex = 10;
            this.M_File_New.Name = "M_File_New";
            this.M_File_New.ShortcutKeyDisplayString = null;
            this.M_File_New.Click += new System.EventHandler(this.M_File_New_Click);
            // 
            // M_File_OpenPrj
            // 
            this.M_File_OpenPrj.AccessibleDescription = null;
            this.M_File_OpenPrj.AccessibleName = null;
            resources.ApplyResources(this.M_File_OpenPrj, "M_File_OpenPrj");
            this.M_File_OpenPrj.BackgroundImage = null;
            this.M_File_OpenPrj.Name = "M_File_OpenPrj";
            this.M_File_OpenPrj.ShortcutKeyDisplayString = null;
            this.M_File_OpenPrj.Click += new System.EventHandler(this.M_File_OpenPrj_Click);
            // 
            // M_File_PrjSave
            // 
            this.M_File_PrjSave.AccessibleDescription = null;
            this.M_File_PrjSave.AccessibleName = null;
            resources.ApplyResources(this.M_File_PrjSave, "M_File_PrjSave");
            this.M_File_PrjSave.BackgroundImage = null;
            this.M_File_PrjSave.Name = "M_File_PrjSave";
            this.M_File_PrjSave.ShortcutKeyDisplayString = null;
            this.M_File_PrjSave.Click += new System.EventHandler(this.M_File_PrjSave_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.AccessibleDescription = null;
            this.toolStripSeparator1.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // M_File_SetNetPrjPath
            // 
            this.M_File_SetNetPrjPath.AccessibleDescription = null;
            this.M_File_SetNetPrjPath.AccessibleName = null;
            resources.ApplyResources(this.M_File_SetNetPrjPath, "M_File_SetNetPrjPath");
            this.M_File_SetNetPrjPath.BackgroundImage = null;
            this.M_File_SetNetPrjPath.Name = "M_File_SetNetPrjPath";
            this.M_File_SetNetPrjPath.ShortcutKeyDisplayString = null;
            this.M_File_SetNetPrjPath.Click += new System.EventHandler(this.M_File_SetNetPrjPath_Click);
            // 
            // M_File_Print
            // 
            this.M_File_Print.AccessibleDescription = null;
            this.M_File_Print.AccessibleName = null;
            resources.ApplyResources(this.M_File_Print, "M_File_Print");
            this.M_File_Print.BackgroundImage = null;
            this.M_File_Print.Name = "M_File_Print";
            this.M_File_Print.ShortcutKeyDisplayString = null;
            this.M_File_Print.Click += new System.EventHandler(this.M_File_Print_Click);
            // 
            // M_File_Close
            // 
            this.M_File_Close.AccessibleDescription = null;
            this.M_File_Close.AccessibleName = null;
            resources.ApplyResources(this.M_File_Close, "M_File_Close");
            this.M_File_Close.BackgroundImage = null;
            this.M_File_Close.Name = "M_File_Close";
            this.M_File_Close.ShortcutKeyDisplayString = null;
            this.M_File_Close.Click += new System.EventHandler(this.M_File_Close_Click);
            // 
            // M_File_LastesFiles
            // 
            this.M_File_LastesFiles.AccessibleDescription = null;
            this.M_File_LastesFiles.AccessibleName = null;
            resources.ApplyResources(this.M_File_LastesFiles, "M_File_LastesFiles");
            this.M_File_LastesFiles.BackgroundImage = null;
            this.M_File_LastesFiles.MergeIndex = 12;
            this.M_File_LastesFiles.Name = "M_File_LastesFiles";
            this.M_File_LastesFiles.ShortcutKeyDisplayString = null;
            this.M_File_LastesFiles.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.M_File_LastesFiles_DropDownItemClicked);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.AccessibleDescription = null;
            this.toolStripSeparator2.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // M_File_Exit
            // 
            this.M_File_Exit.AccessibleDescription = null;
            this.M_File_Exit.AccessibleName = null;
            resources.ApplyResources(this.M_File_Exit, "M_File_Exit");
            this.M_File_Exit.BackgroundImage = null;
            this.M_File_Exit.MergeIndex = 14;
            this.M_File_Exit.Name = "M_File_Exit";
            this.M_File_Exit.ShortcutKeyDisplayString = null;
            this.M_File_Exit.Click += new System.EventHandler(this.M_File_Exit_Click);
            // 
            // M_Operation
            // 
            this.M_Operation.AccessibleDescription = null;
            this.M_Operation.AccessibleName = null;
            resources.ApplyResources(this.M_Operation, "M_Operation");
            this.M_Operation.BackgroundImage = null;
            this.M_Operation.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.M_Operation_ZoomIn,
            this.M_Operation_ZoomOut,
            this.M_Operation_Pan,
            this.M_Operation_Pointer,
            this.M_Operation_PreviouseView,
            this.M_Operation_NextView,
            this.M_Operation_FullCanvas,
            this.toolStripSeparator6,
            this.M_Operation_RemoveEntity,
            this.M_Operation_Undo,
            this.M_Operation_Redo,
            this.toolStripSeparator5,
            this.M_Operation_PointSel,
            this.M_Operation_RectSel,
            this.toolStripSeparator9,
            this.M_Operation_LyrCtrl,
            this.M_Operation_Projection});
            this.M_Operation.MergeAction = System.Windows.Forms.MergeAction.Replace;
            this.M_Operation.MergeIndex = 2;
            this.M_Operation.Name = "M_Operation";
            this.M_Operation.ShortcutKeyDisplayString = null;
            // 
            // M_Operation_ZoomIn
            // 
            this.M_Operation_ZoomIn.AccessibleDescription = null;
            this.M_Operation_ZoomIn.AccessibleName = null;
            resources.ApplyResources(this.M_Operation_ZoomIn, "M_Operation_ZoomIn");
            this.M_Operation_ZoomIn.BackgroundImage = null;
            this.M_Operation_ZoomIn.MergeIndex = 21;
            this.M_Operation_ZoomIn.Name = "M_Operation_ZoomIn";
            this.M_Operation_ZoomIn.ShortcutKeyDisplayString = null;
            this.M_Operation_ZoomIn.Click += new System.EventHandler(this.M_Operation_ZoomIn_Click);
            // 
            // M_Operation_ZoomOut
            // 
            this.M_Operation_ZoomOut.AccessibleDescription = null;
            this.M_Operation_ZoomOut.AccessibleName = null;
            resources.ApplyResources(this.M_Operation_ZoomOut, "M_Operation_ZoomOut");
            this.M_Operation_ZoomOut.BackgroundImage = null;
            this.M_Operation_ZoomOut.MergeIndex = 22;
            this.M_Operation_ZoomOut.Name = "M_Operation_ZoomOut";
            this.M_Operation_ZoomOut.ShortcutKeyDisplayString = null;
            this.M_Operation_ZoomOut.Click += new System.EventHandler(this.M_Operation_ZoomOut_Click);
            // 
            // M_Operation_Pan
            // 
            this.M_Operation_Pan.AccessibleDescription = null;
            this.M_Operation_Pan.AccessibleName = null;
            resources.ApplyResources(this.M_Operation_Pan, "M_Operation_Pan");
            this.M_Operation_Pan.BackgroundImage = null;
            this.M_Operation_Pan.MergeIndex = 23;
            this.M_Operation_Pan.Name = "M_Operation_Pan";
            this.M_Operation_Pan.ShortcutKeyDisplayString = null;
            this.M_Operation_Pan.Click += new System.EventHandler(this.M_Operation_Pan_Click);
            // 
            // M_Operation_Pointer
            // 
            this.M_Operation_Pointer.AccessibleDescription = null;
            this.M_Operation_Pointer.AccessibleName = null;
            resources.ApplyResources(this.M_Operation_Pointer, "M_Operation_Pointer");
            this.M_Operation_Pointer.BackgroundImage = null;
            this.M_Operation_Pointer.MergeIndex = 24;
            this.M_Operation_Pointer.Name = "M_Operation_Pointer";
            this.M_Operation_Pointer.ShortcutKeyDisplayString = null;
            this.M_Operation_Pointer.Click += new System.EventHandler(this.M_Operation_Pointer_Click);
            // 
            // M_Operation_PreviouseView
            // 
            this.M_Operation_PreviouseView.AccessibleDescription = null;
            this.M_Operation_PreviouseView.AccessibleName = null;
            resources.ApplyResources(this.M_Operation_PreviouseView, "M_Operation_PreviouseView");
            this.M_Operation_PreviouseView.BackgroundImage = null;
            this.M_Operation_PreviouseView.MergeIndex = 25;
            this.M_Operation_PreviouseView.Name = "M_Operation_PreviouseView";
            this.M_Operation_PreviouseView.ShortcutKeyDisplayString = null;
            this.M_Operation_PreviouseView.Click += new System.EventHandler(this.M_Operation_PreviouseView_Click);
            // 
            // M_Operation_NextView
            // 
            this.M_Operation_NextView.AccessibleDescription = null;
            this.M_Operation_NextView.AccessibleName = null;
            resources.ApplyResources(this.M_Operation_NextView, "M_Operation_NextView");
            this.M_Operation_NextView.BackgroundImage = null;
            this.M_Operation_NextView.MergeIndex = 26;
            this.M_Operation_NextView.Name = "M_Operation_NextView";
            this.M_Operation_NextView.ShortcutKeyDisplayString = null;
            this.M_Operation_NextView.Click += new System.EventHandler(this.M_Operation_NextView_Click);
            // 
            // M_Operation_FullCanvas
            // 
            this.M_Operation_FullCanvas.AccessibleDescription = null;
            this.M_Operation_FullCanvas.AccessibleName = null;
            resources.ApplyResources(this.M_Operation_FullCanvas, "M_Operation_FullCanvas");
            this.M_Operation_FullCanvas.BackgroundImage = null;
            this.M_Operation_FullCanvas.MergeIndex = 27;
            this.M_Operation_FullCanvas.Name = "M_Operation_FullCanvas";
            this.M_Operation_FullCanvas.ShortcutKeyDisplayString = null;
            this.M_Operation_FullCanvas.Click += new System.EventHandler(this.M_Operation_FullCanvas_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.AccessibleDescription = null;
            this.toolStripSeparator6.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            // 
            // M_Operation_RemoveEntity
            // 
            this.M_Operation_RemoveEntity.AccessibleDescription = null;
            this.M_Operation_RemoveEntity.AccessibleName = null;
            resources.ApplyResources(this.M_Operation_RemoveEntity, "M_Operation_RemoveEntity");
            this.M_Operation_RemoveEntity.BackgroundImage = null;
            this.M_Operation_RemoveEntity.Name = "M_Operation_RemoveEntity";
            this.M_Operation_RemoveEntity.ShortcutKeyDisplayString = null;
            this.M_Operation_RemoveEntity.Click += new System.EventHandler(this.M_Operation_RemoveEntity_Click);
            // 
            // M_Operation_Undo
            // 
            this.M_Operation_Undo.AccessibleDescription = null;
            this.M_Operation_Undo.AccessibleName = null;
            resources.ApplyResources(this.M_Operation_Undo, "M_Operation_Undo");
            this.M_Operation_Undo.BackgroundImage = null;
            this.M_Operation_Undo.Name = "M_Operation_Undo";
            this.M_Operation_Undo.ShortcutKeyDisplayString = null;
            this.M_Operation_Undo.Click += new System.EventHandler(this.M_Operation_Undo_Click);
            // 
            // M_Operation_Redo
            // 
            this.M_Operation_Redo.AccessibleDescription = null;
            this.M_Operation_Redo.AccessibleName = null;
            resources.ApplyResources(this.M_Operation_Redo, "M_Operation_Redo");
            this.M_Operation_Redo.BackgroundImage = null;
            this.M_Operation_Redo.Name = "M_Operation_Redo";
            this.M_Operation_Redo.ShortcutKeyDisplayString = null;
            this.M_Operation_Redo.Click += new System.EventHandler(this.M_Operation_Redo_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.AccessibleDescription = null;
            this.toolStripSeparator5.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            this.toolStripSeparator5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            // 
            // M_Operation_PointSel
            // 
            this.M_Operation_PointSel.AccessibleDescription = null;
            this.M_Operation_PointSel.AccessibleName = null;
            resources.ApplyResources(this.M_Operation_PointSel, "M_Operation_PointSel");
            this.M_Operation_PointSel.BackgroundImage = null;
            this.M_Operation_PointSel.MergeIndex = 28;
            this.M_Operation_PointSel.Name = "M_Operation_PointSel";
            this.M_Operation_PointSel.ShortcutKeyDisplayString = null;
            this.M_Operation_PointSel.Click += new System.EventHandler(this.M_Operation_PointSel_Click);
            // 
            // M_Operation_RectSel
            // 
            this.M_Operation_RectSel.AccessibleDescription = null;
            this.M_Operation_RectSel.AccessibleName = null;
            resources.ApplyResources(this.M_Operation_RectSel, "M_Operation_RectSel");
            this.M_Operation_RectSel.BackgroundImage = null;
            this.M_Operation_RectSel.MergeIndex = 29;
            this.M_Operation_RectSel.Name = "M_Operation_RectSel";
            this.M_Operation_RectSel.ShortcutKeyDisplayString = null;
            this.M_Operation_RectSel.Click += new System.EventHandler(this.M_Operation_ShowVertex_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.AccessibleDescription = null;
            this.toolStripSeparator9.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            // 
            // M_Operation_LyrCtrl
            // 
            this.M_Operation_LyrCtrl.AccessibleDescription = null;
            this.M_Operation_LyrCtrl.AccessibleName = null;
            resources.ApplyResources(this.M_Operation_LyrCtrl, "M_Operation_LyrCtrl");
            this.M_Operation_LyrCtrl.BackgroundImage = null;
            this.M_Operation_LyrCtrl.MergeIndex = 211;
            this.M_Operation_LyrCtrl.Name = "M_Operation_LyrCtrl";
            this.M_Operation_LyrCtrl.ShortcutKeyDisplayString = null;
            this.M_Operation_LyrCtrl.Click += new System.EventHandler(this.M_Operation_LyrCtrl_Click);
            // 
            // M_Operation_Projection
            // 
            this.M_Operation_Projection.AccessibleDescription = null;
            this.M_Operation_Projection.AccessibleName = null;
            resources.ApplyResources(this.M_Operation_Projection, "M_Operation_Projection");
            this.M_Operation_Projection.BackgroundImage = null;
            this.M_Operation_Projection.MergeIndex = 212;
            this.M_Operation_Projection.Name = "M_Operation_Projection";
            this.M_Operation_Projection.ShortcutKeyDisplayString = null;
            this.M_Operation_Projection.Click += new System.EventHandler(this.M_Operation_Projection_Click);
            // 
            // M_Data
            // 
            this.M_Data.AccessibleDescription = null;
            this.M_Data.AccessibleName = null;
            resources.ApplyResources(this.M_Data, "M_Data");
            this.M_Data.BackgroundImage = null;
            this.M_Data.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.M_Data_ExportExcelReport,
            this.M_Data_SQL,
            this.M_Data_tables,
            this.M_Data_Export,
            this.M_Data_ToGrid,
            this.toolStripMenuItem1,
            this.M_Data_Option});
            this.M_Data.MergeAction = System.Windows.Forms.MergeAction.Replace;
            this.M_Data.MergeIndex = 3;
            this.M_Data.Name = "M_Data";
            this.M_Data.ShortcutKeyDisplayString = null;
            // 
            // M_Data_ExportExcelReport
            // 
            this.M_Data_ExportExcelReport.AccessibleDescription = null;
            this.M_Data_ExportExcelReport.AccessibleName = null;
            resources.ApplyResources(this.M_Data_ExportExcelReport, "M_Data_ExportExcelReport");
            this.M_Data_ExportExcelReport.BackgroundImage = null;
            this.M_Data_ExportExcelReport.Name = "M_Data_ExportExcelReport";
            this.M_Data_ExportExcelReport.ShortcutKeyDisplayString = null;
            this.M_Data_ExportExcelReport.Click += new System.EventHandler(this.M_Data_ExportExcelReport_Click);
            // 
            // M_Data_SQL
            // 
            this.M_Data_SQL.AccessibleDescription = null;
            this.M_Data_SQL.AccessibleName = null;
            resources.ApplyResources(this.M_Data_SQL, "M_Data_SQL");
            this.M_Data_SQL.BackgroundImage = null;
            this.M_Data_SQL.Name = "M_Data_SQL";
            this.M_Data_SQL.ShortcutKeyDisplayString = null;
            // 
            // M_Data_tables
            // 
            this.M_Data_tables.AccessibleDescription = null;
            this.M_Data_tables.AccessibleName = null;
            resources.ApplyResources(this.M_Data_tables, "M_Data_tables");
            this.M_Data_tables.BackgroundImage = null;
            this.M_Data_tables.Name = "M_Data_tables";
            this.M_Data_tables.ShortcutKeyDisplayString = null;
            this.M_Data_tables.Click += new System.EventHandler(this.M_Data_tables_Click);
            // 
            // M_Data_Export
            // 
            this.M_Data_Export.AccessibleDescription = null;
            this.M_Data_Export.AccessibleName = null;
            resources.ApplyResources(this.M_Data_Export, "M_Data_Export");
            this.M_Data_Export.BackgroundImage = null;
            this.M_Data_Export.Name = "M_Data_Export";
            this.M_Data_Export.ShortcutKeyDisplayString = null;
            this.M_Data_Export.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.M_Data_Export_DropDownItemClicked);
            this.M_Data_Export.Click += new System.EventHandler(this.M_Data_Export_Click);
            // 
            // M_Data_ToGrid
            // 
            this.M_Data_ToGrid.AccessibleDescription = null;
            this.M_Data_ToGrid.AccessibleName = null;
            resources.ApplyResources(this.M_Data_ToGrid, "M_Data_ToGrid");
            this.M_Data_ToGrid.BackgroundImage = null;
            this.M_Data_ToGrid.Name = "M_Data_ToGrid";
            this.M_Data_ToGrid.ShortcutKeyDisplayString = null;
            this.M_Data_ToGrid.Click += new System.EventHandler(this.M_Data_ToGrid_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.AccessibleDescription = null;
            this.toolStripMenuItem1.AccessibleName = null;
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            // 
            // M_Data_Option
            // 
            this.M_Data_Option.AccessibleDescription = null;
            this.M_Data_Option.AccessibleName = null;
            resources.ApplyResources(this.M_Data_Option, "M_Data_Option");
            this.M_Data_Option.BackgroundImage = null;
            this.M_Data_Option.Name = "M_Data_Option";
            this.M_Data_Option.ShortcutKeyDisplayString = null;
            this.M_Data_Option.Click += new System.EventHandler(this.M_Data_Option_Click);
            // 
            // M_Tool
            // 
            this.M_Tool.AccessibleDescription = null;
            this.M_Tool.AccessibleName = null;
            resources.ApplyResources(this.M_Tool, "M_Tool");
            this.M_Tool.BackgroundImage = null;
            this.M_Tool.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.M_Tool_Dictionary,
            this.M_Tool_ImageFix,
            this.toolStripSeparator3,
            this.M_Tool_MergePrj,
            this.M_Tool_ZGS2Prj,
            this.M_Tool_ExportFile,
            this.M_Tool_ImportFile,
            this.M_Tools_ToDtl,
            this.M_Tools_dtl2dat,
            this.toolStripSeparator4,
            this.M_Tool_UpdateFile});
            this.M_Tool.MergeIndex = 4;
            this.M_Tool.Name = "M_Tool";
            this.M_Tool.ShortcutKeyDisplayString = null;
            // 
            // M_Tool_Dictionary
            // 
            this.M_Tool_Dictionary.AccessibleDescription = null;
            this.M_Tool_Dictionary.AccessibleName = null;
            resources.ApplyResources(this.M_Tool_Dictionary, "M_Tool_Dictionary");
            this.M_Tool_Dictionary.BackgroundImage = null;
            this.M_Tool_Dictionary.Name = "M_Tool_Dictionary";
            this.M_Tool_Dictionary.ShortcutKeyDisplayString = null;
            this.M_Tool_Dictionary.Click += new System.EventHandler(this.M_Tool_Dictionary_Click);
            // 
            // M_Tool_ImageFix
            // 
            this.M_Tool_ImageFix.AccessibleDescription = null;
            this.M_Tool_ImageFix.AccessibleName = null;
            resources.ApplyResources(this.M_Tool_ImageFix, "M_Tool_ImageFix");
            this.M_Tool_ImageFix.BackgroundImage = null;
            this.M_Tool_ImageFix.Name = "M_Tool_ImageFix";
            this.M_Tool_ImageFix.ShortcutKeyDisplayString = null;
            this.M_Tool_ImageFix.Click += new System.EventHandler(this.M_Tool_ImageFix_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.AccessibleDescription = null;
            this.toolStripSeparator3.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // M_Tool_MergePrj
            // 
            this.M_Tool_MergePrj.AccessibleDescription = null;
            this.M_Tool_MergePrj.AccessibleName = null;
            resources.ApplyResources(this.M_Tool_MergePrj, "M_Tool_MergePrj");
            this.M_Tool_MergePrj.BackgroundImage = null;
            this.M_Tool_MergePrj.Name = "M_Tool_MergePrj";
            this.M_Tool_MergePrj.ShortcutKeyDisplayString = null;
            this.M_Tool_MergePrj.Click += new System.EventHandler(this.M_Tool_MergePrj_Click);
            // 
            // M_Tool_ZGS2Prj
            // 
            this.M_Tool_ZGS2Prj.AccessibleDescription = null;
            this.M_Tool_ZGS2Prj.AccessibleName = null;
            resources.ApplyResources(this.M_Tool_ZGS2Prj, "M_Tool_ZGS2Prj");
            this.M_Tool_ZGS2Prj.BackgroundImage = null;
            this.M_Tool_ZGS2Prj.Name = "M_Tool_ZGS2Prj";
            this.M_Tool_ZGS2Prj.ShortcutKeyDisplayString = null;
            this.M_Tool_ZGS2Prj.Click += new System.EventHandler(this.M_Tool_ZGS2Prj_Click);
            // 
            // M_Tool_ExportFile
            // 
            this.M_Tool_ExportFile.AccessibleDescription = null;
            this.M_Tool_ExportFile.AccessibleName = null;
            resources.ApplyResources(this.M_Tool_ExportFile, "M_Tool_ExportFile");
            this.M_Tool_ExportFile.BackgroundImage = null;
            this.M_Tool_ExportFile.Name = "M_Tool_ExportFile";
            this.M_Tool_ExportFile.ShortcutKeyDisplayString = null;
            this.M_Tool_ExportFile.Click += new System.EventHandler(this.M_Tool_ExportFile_Click);
            // 
            // M_Tool_ImportFile
            // 
            this.M_Tool_ImportFile.AccessibleDescription = null;
            this.M_Tool_ImportFile.AccessibleName = null;
            resources.ApplyResources(this.M_Tool_ImportFile, "M_Tool_ImportFile");
            this.M_Tool_ImportFile.BackgroundImage = null;
            this.M_Tool_ImportFile.Name = "M_Tool_ImportFile";
            this.M_Tool_ImportFile.ShortcutKeyDisplayString = null;
            this.M_Tool_ImportFile.Click += new System.EventHandler(this.M_Tool_ImportFile_Click);
            // 
            // M_Tools_ToDtl
            // 
            this.M_Tools_ToDtl.AccessibleDescription = null;
            this.M_Tools_ToDtl.AccessibleName = null;
            resources.ApplyResources(this.M_Tools_ToDtl, "M_Tools_ToDtl");
            this.M_Tools_ToDtl.BackgroundImage = null;
            this.M_Tools_ToDtl.Name = "M_Tools_ToDtl";
            this.M_Tools_ToDtl.ShortcutKeyDisplayString = null;
            this.M_Tools_ToDtl.Click += new System.EventHandler(this.M_Tools_ToDtl_Click);
            // 
            // M_Tools_dtl2dat
            // 
            this.M_Tools_dtl2dat.AccessibleDescription = null;
            this.M_Tools_dtl2dat.AccessibleName = null;
            resources.ApplyResources(this.M_Tools_dtl2dat, "M_Tools_dtl2dat");
            this.M_Tools_dtl2dat.BackgroundImage = null;
            this.M_Tools_dtl2dat.ForeColor = System.Drawing.Color.Black;
            this.M_Tools_dtl2dat.Name = "M_Tools_dtl2dat";
            this.M_Tools_dtl2dat.ShortcutKeyDisplayString = null;
            this.M_Tools_dtl2dat.Click += new System.EventHandler(this.M_Tools_dtl2dat_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.AccessibleDescription = null;
            this.toolStripSeparator4.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // M_Tool_UpdateFile
            // 
            this.M_Tool_UpdateFile.AccessibleDescription = null;
            this.M_Tool_UpdateFile.AccessibleName = null;
            resources.ApplyResources(this.M_Tool_UpdateFile, "M_Tool_UpdateFile");
            this.M_Tool_UpdateFile.BackgroundImage = null;
            this.M_Tool_UpdateFile.Name = "M_Tool_UpdateFile";
            this.M_Tool_UpdateFile.ShortcutKeyDisplayString = null;
            this.M_Tool_UpdateFile.Click += new System.EventHandler(this.M_Tool_UpdateFile_Click);
            // 
            // M_Help
            // 
            this.M_Help.AccessibleDescription = null;
            this.M_Help.AccessibleName = null;
            resources.ApplyResources(this.M_Help, "M_Help");
            this.M_Help.BackgroundImage = null;
            this.M_Help.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.M_Help_About,
            this.M_Help_pdf,
            this.toolStripSeparator8,
            this.M_Help_Update});
            this.M_Help.MergeIndex = 6;
            this.M_Help.Name = "M_Help";
            this.M_Help.ShortcutKeyDisplayString = null;
            // 
            // M_Help_About
            // 
            this.M_Help_About.AccessibleDescription = null;
            this.M_Help_About.AccessibleName = null;
            resources.ApplyResources(this.M_Help_About, "M_Help_About");
            this.M_Help_About.BackgroundImage = null;
            this.M_Help_About.Name = "M_Help_About";
            this.M_Help_About.ShortcutKeyDisplayString = null;
            this.M_Help_About.Click += new System.EventHandler(this.M_Help_About_Click);
            // 
            // M_Help_pdf
            // 
            this.M_Help_pdf.AccessibleDescription = null;
            this.M_Help_pdf.AccessibleName = null;
            resources.ApplyResources(this.M_Help_pdf, "M_Help_pdf");
            this.M_Help_pdf.BackgroundImage = null;
            this.M_Help_pdf.Name = "M_Help_pdf";
            this.M_Help_pdf.ShortcutKeyDisplayString = null;
            this.M_Help_pdf.Click += new System.EventHandler(this.M_Help_pdf_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.AccessibleDescription = null;
            this.toolStripSeparator8.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            // 
            // M_Help_Update
            // 
            this.M_Help_Update.AccessibleDescription = null;
            this.M_Help_Update.AccessibleName = null;
            resources.ApplyResources(this.M_Help_Update, "M_Help_Update");
            this.M_Help_Update.BackgroundImage = null;
            this.M_Help_Update.Name = "M_Help_Update";
            this.M_Help_Update.ShortcutKeyDisplayString = null;
            this.M_Help_Update.Click += new System.EventHandler(this.M_Help_Update_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.AccessibleDescription = null;
            this.statusStrip1.AccessibleName = null;
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.BackgroundImage = null;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.slb_status,
            this.slb_clickPos});
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolTip1.SetToolTip(this.statusStrip1, resources.GetString("statusStrip1.ToolTip"));
            // 
            // slb_status
            // 
            this.slb_status.AccessibleDescription = null;
            this.slb_status.AccessibleName = null;
            resources.ApplyResources(this.slb_status, "slb_status");
            this.slb_status.BackgroundImage = null;
            this.slb_status.Name = "slb_status";
            // 
            // slb_clickPos
            // 
            this.slb_clickPos.AccessibleDescription = null;
            this.slb_clickPos.AccessibleName = null;
            resources.ApplyResources(this.slb_clickPos, "slb_clickPos");
            this.slb_clickPos.BackgroundImage = null;
            this.slb_clickPos.Name = "slb_clickPos";
            // 
            // sfd
            // 
            resources.ApplyResources(this.sfd, "sfd");
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.AccessibleDescription = null;
            this.toolStripMenuItem2.AccessibleName = null;
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            this.toolStripMenuItem2.BackgroundImage = null;
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.ShortcutKeyDisplayString = null;
            // 
            // tbar_editor
            // 
            this.tbar_editor.AccessibleDescription = null;
            this.tbar_editor.AccessibleName = null;
            resources.ApplyResources(this.tbar_editor, "tbar_editor");
            this.tbar_editor.BackColor = System.Drawing.Color.White;
            this.tbar_editor.BackgroundImage = null;
            this.tbar_editor.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editTBar_Save,
            this.toolStripSeparator10,
            this.editTBar_addPoint,
            this.editTBar_addPolyline,
            this.editTBar_AddPolygon,
            this.editTBar_editVertex,
            this.editTBar_AddpublicEdge,
            this.toolStripSeparator7,
            this.editTBar_editCoord,
            this.editTBar_editProperty,
            this.editTBar_cmbox_editlyr,
            this.editTBar_RemoveEntity});
            this.tbar_editor.Name = "tbar_editor";
            this.tbar_editor.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolTip1.SetToolTip(this.tbar_editor, resources.GetString("tbar_editor.ToolTip"));
            this.tbar_editor.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tbar_editor_ItemClicked);
            // 
            // editTBar_Save
            // 
            this.editTBar_Save.AccessibleDescription = null;
            this.editTBar_Save.AccessibleName = null;
            resources.ApplyResources(this.editTBar_Save, "editTBar_Save");
            this.editTBar_Save.BackgroundImage = null;
            this.editTBar_Save.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editTBar_Save.Name = "editTBar_Save";
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.AccessibleDescription = null;
            this.toolStripSeparator10.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            // 
            // editTBar_addPoint
            // 
            this.editTBar_addPoint.AccessibleDescription = null;
            this.editTBar_addPoint.AccessibleName = null;
            resources.ApplyResources(this.editTBar_addPoint, "editTBar_addPoint");
            this.editTBar_addPoint.BackgroundImage = null;
            this.editTBar_addPoint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editTBar_addPoint.Name = "editTBar_addPoint";
            // 
            // editTBar_addPolyline
            // 
            this.editTBar_addPolyline.AccessibleDescription = null;
            this.editTBar_addPolyline.AccessibleName = null;
            resources.ApplyResources(this.editTBar_addPolyline, "editTBar_addPolyline");
            this.editTBar_addPolyline.BackgroundImage = null;
            this.editTBar_addPolyline.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editTBar_addPolyline.Name = "editTBar_addPolyline";
            // 
            // editTBar_AddPolygon
            // 
            this.editTBar_AddPolygon.AccessibleDescription = null;
            this.editTBar_AddPolygon.AccessibleName = null;
            resources.ApplyResources(this.editTBar_AddPolygon, "editTBar_AddPolygon");
            this.editTBar_AddPolygon.BackgroundImage = null;
            this.editTBar_AddPolygon.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editTBar_AddPolygon.Name = "editTBar_AddPolygon";
            this.editTBar_AddPolygon.Click += new System.EventHandler(this.editTBar_AddPolygon_Click);
            // 
            // editTBar_editVertex
            // 
            this.editTBar_editVertex.AccessibleDescription = null;
            this.editTBar_editVertex.AccessibleName = null;
            resources.ApplyResources(this.editTBar_editVertex, "editTBar_editVertex");
            this.editTBar_editVertex.BackgroundImage = null;
            this.editTBar_editVertex.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editTBar_editVertex.Name = "editTBar_editVertex";
            // 
            // editTBar_AddpublicEdge
            // 
            this.editTBar_AddpublicEdge.AccessibleDescription = null;
            this.editTBar_AddpublicEdge.AccessibleName = null;
            resources.ApplyResources(this.editTBar_AddpublicEdge, "editTBar_AddpublicEdge");
            this.editTBar_AddpublicEdge.BackgroundImage = null;
            this.editTBar_AddpublicEdge.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editTBar_AddpublicEdge.Name = "editTBar_AddpublicEdge";
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.AccessibleDescription = null;
            this.toolStripSeparator7.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            // 
            // editTBar_editCoord
            // 
            this.editTBar_editCoord.AccessibleDescription = null;
            this.editTBar_editCoord.AccessibleName = null;
            resources.ApplyResources(this.editTBar_editCoord, "editTBar_editCoord");
            this.editTBar_editCoord.BackgroundImage = null;
            this.editTBar_editCoord.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editTBar_editCoord.Name = "editTBar_editCoord";
            // 
            // editTBar_editProperty
            // 
            this.editTBar_editProperty.AccessibleDescription = null;
            this.editTBar_editProperty.AccessibleName = null;
            resources.ApplyResources(this.editTBar_editProperty, "editTBar_editProperty");
            this.editTBar_editProperty.BackgroundImage = null;
            this.editTBar_editProperty.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editTBar_editProperty.Name = "editTBar_editProperty";
            // 
            // editTBar_cmbox_editlyr
            // 
            this.editTBar_cmbox_editlyr.AccessibleDescription = null;
            this.editTBar_cmbox_editlyr.AccessibleName = null;
            resources.ApplyResources(this.editTBar_cmbox_editlyr, "editTBar_cmbox_editlyr");
            this.editTBar_cmbox_editlyr.Name = "editTBar_cmbox_editlyr";
            this.editTBar_cmbox_editlyr.SelectedIndexChanged += new System.EventHandler(this.editTBar_cmbox_editlyr_SelectedIndexChanged);
            // 
            // editTBar_RemoveEntity
            // 
            this.editTBar_RemoveEntity.AccessibleDescription = null;
            this.editTBar_RemoveEntity.AccessibleName = null;
            resources.ApplyResources(this.editTBar_RemoveEntity, "editTBar_RemoveEntity");
            this.editTBar_RemoveEntity.BackgroundImage = null;
            this.editTBar_RemoveEntity.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editTBar_RemoveEntity.Name = "editTBar_RemoveEntity";
            // 
            // imageList1
            // 
#if false // imageList1 未被使用，其图像流不在 MainForm.resx 中
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Image0");
            this.imageList1.Images.SetKeyName(1, "Image1");
            this.imageList1.Images.SetKeyName(2, "Image2");
            this.imageList1.Images.SetKeyName(3, "Image3");
            this.imageList1.Images.SetKeyName(4, "Image4");
            this.imageList1.Images.SetKeyName(5, "Image5");
#endif
            // 
            // tbar_net
            // 
            this.tbar_net.AccessibleDescription = null;
            this.tbar_net.AccessibleName = null;
            resources.ApplyResources(this.tbar_net, "tbar_net");
            this.tbar_net.BackColor = System.Drawing.Color.White;
            this.tbar_net.BackgroundImage = null;
            this.tbar_net.Font = null;
            this.tbar_net.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel2,
            this.tbox_port,
            this.btn_Net_Start_Stop_net,
            this.btn_Net_GPS,
            this.toolStripSeparator11,
            this.btn_Net_log});
            this.tbar_net.Name = "tbar_net";
            this.tbar_net.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolTip1.SetToolTip(this.tbar_net, resources.GetString("tbar_net.ToolTip"));
            this.tbar_net.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tbar_net_ItemClicked);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.AccessibleDescription = null;
            this.toolStripLabel2.AccessibleName = null;
            resources.ApplyResources(this.toolStripLabel2, "toolStripLabel2");
            this.toolStripLabel2.BackgroundImage = null;
            this.toolStripLabel2.Name = "toolStripLabel2";
            // 
            // tbox_port
            // 
            this.tbox_port.AccessibleDescription = null;
            this.tbox_port.AccessibleName = null;
            resources.ApplyResources(this.tbox_port, "tbox_port");
            this.tbox_port.Name = "tbox_port";
            // 
            // btn_Net_Start_Stop_net
            // 
            this.btn_Net_Start_Stop_net.AccessibleDescription = null;
            this.btn_Net_Start_Stop_net.AccessibleName = null;
            resources.ApplyResources(this.btn_Net_Start_Stop_net, "btn_Net_Start_Stop_net");
            this.btn_Net_Start_Stop_net.BackgroundImage = null;
            this.btn_Net_Start_Stop_net.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btn_Net_Start_Stop_net.Name = "btn_Net_Start_Stop_net";
            this.btn_Net_Start_Stop_net.Click += new System.EventHandler(this.btn_Net_Start_Stop_net_Click);
            // 
            // btn_Net_GPS
            // 
            this.btn_Net_GPS.AccessibleDescription = null;
            this.btn_Net_GPS.AccessibleName = null;
            resources.ApplyResources(this.btn_Net_GPS, "btn_Net_GPS");
            this.btn_Net_GPS.BackgroundImage = null;
            this.btn_Net_GPS.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btn_Net_GPS.Name = "btn_Net_GPS";
            this.btn_Net_GPS.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.btn_Net_GPS_DropDownItemClicked);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.AccessibleDescription = null;
            this.toolStripSeparator11.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            // 
            // btn_Net_log
            // 
            this.btn_Net_log.AccessibleDescription = null;
            this.btn_Net_log.AccessibleName = null;
            resources.ApplyResources(this.btn_Net_log, "btn_Net_log");
            this.btn_Net_log.BackgroundImage = null;
            this.btn_Net_log.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btn_Net_log.Name = "btn_Net_log";
            // 
            // MainForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.tbar_net);
            this.Controls.Add(this.tbar_editor);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.statusStrip1);
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.TransparencyKey = System.Drawing.Color.Gray;
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.SizeChanged += new System.EventHandler(this.MainForm_SizeChanged);
            this.LocationChanged += new System.EventHandler(this.MainForm_LocationChanged);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.tbar_editor.ResumeLayout(false);
            this.tbar_editor.PerformLayout();
            this.tbar_net.ResumeLayout(false);
            this.tbar_net.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.OpenFileDialog ofd_OpenZGS;
        private System.Windows.Forms.ToolStripMenuItem M_File_New;
        private System.Windows.Forms.ToolStripMenuItem M_Help;
        private System.Windows.Forms.ToolStripMenuItem M_Data;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem M_File_LastesFiles;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem M_File_Exit;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel slb_status;
        public System.Windows.Forms.ToolStripMenuItem M_File_Close;
        public System.Windows.Forms.ToolStripMenuItem M_File;
        public System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem M_Tool;
        private System.Windows.Forms.ToolStripMenuItem M_Tool_Dictionary;
        private System.Windows.Forms.ToolStripMenuItem M_Tool_ImageFix;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem M_Tool_ImportFile;
        private System.Windows.Forms.ToolStripMenuItem M_Tool_ExportFile;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem M_Tool_UpdateFile;
        private System.Windows.Forms.ToolStripMenuItem M_Operation;
        private System.Windows.Forms.ToolStripMenuItem M_Operation_ZoomIn;
        private System.Windows.Forms.ToolStripMenuItem M_Operation_ZoomOut;
        private System.Windows.Forms.ToolStripMenuItem M_Operation_Pan;
        private System.Windows.Forms.ToolStripMenuItem M_Operation_Pointer;
        private System.Windows.Forms.ToolStripMenuItem M_Operation_PreviouseView;
        private System.Windows.Forms.ToolStripMenuItem M_Operation_NextView;
        private System.Windows.Forms.ToolStripMenuItem M_Operation_FullCanvas;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem M_Operation_PointSel;
        private System.Windows.Forms.ToolStripMenuItem M_Operation_RectSel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem M_Operation_LyrCtrl;
        private System.Windows.Forms.ToolStripMenuItem M_Operation_Projection;
        private System.Windows.Forms.ToolStripMenuItem M_File_OpenPrj;
        private System.Windows.Forms.ToolStripMenuItem M_File_PrjSave;
        private System.Windows.Forms.SaveFileDialog sfd;
        private System.Windows.Forms.ToolStripMenuItem M_Tools_ToDtl;
        private System.Windows.Forms.ToolStripMenuItem M_Help_About;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem M_Help_Update;
        private System.Windows.Forms.ToolStripMenuItem M_File_NewPrj;
        private System.Windows.Forms.ToolStripMenuItem M_Tool_ZGS2Prj;
        private System.Windows.Forms.ToolStripMenuItem M_Data_tables;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        public System.Windows.Forms.ToolStripStatusLabel slb_clickPos;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem M_Help_pdf;
        private System.Windows.Forms.ToolStripMenuItem M_Data_SQL;
        private System.Windows.Forms.ToolStripMenuItem M_Operation_Undo;
        private System.Windows.Forms.ToolStripMenuItem M_Operation_Redo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem M_Tools_dtl2dat;
        private System.Windows.Forms.ToolStripMenuItem M_Data_Option;
        private System.Windows.Forms.ToolStrip tbar_editor;
        private System.Windows.Forms.ToolStripButton editTBar_addPoint;
        private System.Windows.Forms.ToolStripButton editTBar_addPolyline;
        private System.Windows.Forms.ToolStripButton editTBar_AddPolygon;
        private System.Windows.Forms.ToolStripButton editTBar_AddpublicEdge;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripButton editTBar_editCoord;
        private System.Windows.Forms.ToolStripButton editTBar_editProperty;
        private System.Windows.Forms.ToolStripComboBox editTBar_cmbox_editlyr;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolStripMenuItem M_Data_Export;
        private System.Windows.Forms.ToolStripButton editTBar_editVertex;
        private System.Windows.Forms.ToolStripMenuItem M_File_Print;
        private System.Windows.Forms.ToolStripMenuItem M_Data_ToGrid;
        private System.Windows.Forms.ToolStripButton editTBar_RemoveEntity;
        private System.Windows.Forms.ToolStripMenuItem M_Tool_MergePrj;
        private System.Windows.Forms.ToolStripMenuItem M_Data_ExportExcelReport;
        private System.Windows.Forms.ToolStripMenuItem M_Operation_RemoveEntity;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolStrip tbar_net;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripTextBox tbox_port;
        private System.Windows.Forms.ToolStripButton btn_Net_Start_Stop_net;
        private System.Windows.Forms.ToolStripSplitButton btn_Net_GPS;
        private System.Windows.Forms.ToolStripMenuItem M_File_SetNetPrjPath;
        private System.Windows.Forms.ToolStripButton editTBar_Save;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripButton btn_Net_log;
    }
}
