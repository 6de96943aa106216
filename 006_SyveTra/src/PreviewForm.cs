/*
 * A GIS map window: a Windows Forms form whose canvas panel shows vector and grid layers and
 * tracks the view box, coordinate conversion parameters, selection, snapping and pan state. The
 * constructor subscribes it to a bird's-eye form, a select-result form and an entity edit manager,
 * and binds the network delegates. Dispose detaches those subscriptions plus several main-form
 * ones and closes every open vector layer. The public properties expose the shared view state, and
 * two of them have side effects: setting EditVertex redraws the canvas and setting DatumPath loads
 * that file at once.
 */
using System.Collections.Generic;

namespace SyveTra
{
    public partial class PreviewForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Owns the context menu, both tooltips, both timers and the scale control; Dispose frees
        /// it only when called with disposing true.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.OpenFileDialog ofd_OpenZGS;

        private System.Windows.Forms.ToolStripMenuItem M_Convert;
        private System.Windows.Forms.ToolStripMenuItem M_Convert_toMif;
        private System.Windows.Forms.ToolStripMenuItem M_Convert_toShp;
        private System.Windows.Forms.ToolStripMenuItem M_Convert_toDxf;
        private System.Windows.Forms.ToolStripMenuItem M_Convert_toTxt;
        private System.Windows.Forms.ToolStripMenuItem M_Convert_toCSV;
        private System.Windows.Forms.ContextMenuStrip CM;
        private System.Windows.Forms.ToolStripMenuItem CM_ZoomIn;
        private System.Windows.Forms.ToolStripMenuItem CM_ZoomOut;
        private System.Windows.Forms.ToolStripMenuItem CM_Pan;
        private System.Windows.Forms.ToolStripMenuItem CM_Pointer;
        private System.Windows.Forms.ToolStripMenuItem CM_FullCanvas;
        private System.Windows.Forms.ToolStripMenuItem CM_FullCanvas_All;
        private System.Windows.Forms.ToolStripSeparator CM_SP1;
        /// <summary>
        /// Moved onto pn_Canvas in the constructor, so it draws over the map rather than on the
        /// form.
        /// </summary>
        private MyScale myScale1;

        private QUADATIA.ComponentsForm.MyToolType tmpToolType;
        private QUADATIA.GIS.MyProject m_MyProject;

        private QUADATIA.CustomizeFormat.FixPropertiesForm frm_FixProperties;
        private bool beActived;

        private System.Drawing.Graphics m_graOfControl;

        /// <summary>
        /// The CanvasImg property reads and writes this buffer, not m_CanvasImg, and CanvasWidth
        /// and CanvasHeight take their size from it.
        /// </summary>
        private System.Drawing.Image m_CanvasBufferImg;
        private System.Drawing.Image m_BufferMap;
        private System.Drawing.Image m_CanvasImg;
        private System.Windows.Forms.Label myArrow;
        private System.Windows.Forms.ToolTip toolTip1;

        private QUADATIA.ComponentsForm.BirdEyeForm frmBEF;
        private TablesForm frmTable;
        private QUADATIA.ComponentsForm.FrmEditProperty frmEditPro;
        private QUADATIA.ComponentsForm.SelectResultForm frmSelResult;

        private System.Windows.Forms.ToolStripMenuItem CM_CancelSelectedNone;
        public MyPanel pn_Canvas;
        private bool m_bSeeTables;
        private List<GridImageData> liGridImages;
        /// <summary>
        /// Stays null until layers are assigned; the identify handler and Dispose both check for
        /// null before using it.
        /// </summary>
        private List<ZenroLor.VectorLayer> liVectorLayers;
        private List<QUADATIA.GIS.ShowStyle> liShowStyles;
        private bool m_NeedShowVertex = false;

        private QUADATIA.ComponentsForm.MyToolType currentTool;
        private QUADATIA.ComponentsForm.SelectedEntity m_CursorStopCaptureEntity;
        private List<ZenroLor.XCoord> liSelectedCoords;
        private ZenroLor.PointD m_CurrentClientPos = new ZenroLor.PointD();

        private System.Windows.Forms.ToolStripStatusLabel lb_CurrentCoord;
        private System.Windows.Forms.Timer timer_showPros;
        private System.Windows.Forms.ToolTip toolTip2;

        /// <summary>
        /// Maps layer coordinates to the screen; entity flashing uses it, and CurrentCParams can
        /// replace the whole object.
        /// </summary>
        private ZenroLor.CoordConvertParams currentCParams = new ZenroLor.CoordConvertParams();
        private ZenroLor.EdgeBox allLayerBound = new ZenroLor.EdgeBox();
        private ZenroLor.EdgeBox currentShowBox = new ZenroLor.EdgeBox();
        private System.Windows.Forms.ToolStripMenuItem CM_FinishedAddEntity;

        private bool initialDatum = false;
        private QUADATIA.CoordLib.QUADATIADatumPar datumPar = new QUADATIA.CoordLib.QUADATIADatumPar();
        private QUADATIA.CoordLib.QUADATIATempPar tempPar = new QUADATIA.CoordLib.QUADATIATempPar();
        private string m_datumPath = "";
        private string dicPath = "";

        private List<QUADATIA.GIS.XEssential> dicEsses;

        /// <summary>
        /// The constructor points this helper and m_Gdi32byCavans at pn_Canvas; m_Gdi32ForGPSCoord
        /// gets no canvas there.
        /// </summary>
        private GDI32.GDI32 m_Gdi32byImage = new GDI32.GDI32();
        private GDI32.GDI32 m_Gdi32byCavans = new GDI32.GDI32();
        private GDI32.GDI32 m_Gdi32ForGPSCoord = new GDI32.GDI32();
        private System.Windows.Forms.ToolStripMenuItem CM_CancelOne;
        private System.Windows.Forms.ToolStripMenuItem CM_CancelAll;
        /// <summary>
        /// Lists for stepping back and forward through earlier views.
        /// </summary>
        private List<ViewStrack> liBackViewStracks = new List<ViewStrack>();
        private List<ViewStrack> liNextViewStracks = new List<ViewStrack>();

        /// <summary>
        /// Replaced by the constructor's forWho argument before InitialProgramForDifferentUsers
        /// reads it.
        /// </summary>
        private SetUpUser m_DifferUser = SetUpUser.SyveTra;

        private System.Drawing.Point cursorOldPos = new System.Drawing.Point();
        private System.Drawing.Point first_ZP_ClientPoint = new System.Drawing.Point();
        private System.Drawing.Point cursorCurPos = new System.Drawing.Point();
        private System.Drawing.Point cursorCapturePossition = new System.Drawing.Point();

        private List<QUADATIA.ComponentsForm.SelectedEntity> liSelectedEntities = new List<QUADATIA.ComponentsForm.SelectedEntity>();

        private QUADATIA_GIS_File.EditEntityManger m_EditEntityManager = new QUADATIA_GIS_File.EditEntityManger();

        private string m_DamPath = "";

        ZenroLor.XCoord m_SnapClientPos = new ZenroLor.XCoord();
        private float m_MouseWheelScale = 1;
        private System.Windows.Forms.Timer timer_mouseWheel;

        private MyWorkOption m_WorkOption = new MyWorkOption();
        private System.Drawing.Point m_SnapScreenPos = new System.Drawing.Point();
        private System.Drawing.Point m_OldSnapScreenPos = new System.Drawing.Point();
        private ZenroLor.XCoord m_SnapedCoord = new ZenroLor.XCoord();
        /// <summary>
        /// Starts as a single cell, so it has to be reallocated before any larger grid is indexed.
        /// </summary>
        private bool[,] m_MarkGrid = new bool[1, 1];
        private System.Drawing.Font m_MarkFont = new System.Drawing.Font("", 8f, System.Drawing.FontStyle.Regular);
        private System.Drawing.SolidBrush m_MarkFSB = new System.Drawing.SolidBrush(System.Drawing.Color.White);
        private System.Drawing.SolidBrush m_MarkSB = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
        /// <summary>
        /// Zero until OnHandleCreated stores the real window handle.
        /// </summary>
        private System.IntPtr UIHandle = System.IntPtr.Zero;
        private QUADATIA.GIS.Net.DueNetReceivedData m_DueNetReceivedData = new QUADATIA.GIS.Net.DueNetReceivedData();
        public string ProjectSavePath = "";
        private Dictionary<string, ZenroLor.VectorLayer> VL_and_name = new Dictionary<string, ZenroLor.VectorLayer>();

        /// <summary>
        /// Wires the form into its surrounding windows; it calls InitializeComponent first, because
        /// the later steps touch pn_Canvas, myScale1, myArrow and CM.
        /// </summary>
        public PreviewForm(MainForm mainForm, QUADATIA.ComponentsForm.BirdEyeForm frmBirdEye, QUADATIA.ComponentsForm.SelectResultForm frmSelectResut, System.Windows.Forms.ToolStripStatusLabel lb_Coord, SetUpUser forWho)
        {
            InitializeComponent();

            this.m_WorkOption = mainForm.WorkOption;

            frmBEF = frmBirdEye;
            // These three subscriptions must match the removals in Dispose, or the bird's-eye form
            // keeps this form alive and calls into it after it closes.
            frmBEF.ViewBoundStartChange += new QUADATIA.ComponentsForm.BirdEyeForm.ViewBoundStartChangeHandle(frmBEF_ViewBoundStartChange);
            frmBEF.ViewBoundChanging += new QUADATIA.ComponentsForm.BirdEyeForm.ViewBoundChangingHandle(frmBEF_ViewBoundChanging);
            frmBEF.ViewBoundChanged += new QUADATIA.ComponentsForm.BirdEyeForm.ViewBoundChangedHandle(frmBEF_ViewBoundChanged);

            frmSelResult = frmSelectResut;
            frmSelectResut.IndentifyEntityChanged += new QUADATIA.ComponentsForm.SelectResultForm.IndentifyEntityChangedHandle(frmSelectResut_IndentifyEntityChanged);

            this.lb_CurrentCoord = lb_Coord;
            this.myScale1.Parent = this.pn_Canvas;
            this.myArrow.Parent = this.pn_Canvas;

            // A projection form is built here only to read its default datum and temp parameters,
            // and it is disposed straight away.
            QUADATIA.ComponentsForm.ProjectionForm frmProjection = new QUADATIA.ComponentsForm.ProjectionForm("");
            this.datumPar = frmProjection.DatumPar;
            this.tempPar = frmProjection.TempPar;
            frmProjection.Dispose();

            this.m_DifferUser = forWho;
            // Runs after InitializeComponent, so any items it adds go after the designer's
            // context-menu items.
            InitialProgramForDifferentUsers(forWho);

            this.m_EditEntityManager.EditProperties += new QUADATIA_GIS_File.EditEntityManger.EditPropertiesHandle(m_EditEntityManager_EditProperties);
            this.m_EditEntityManager.AddEntityFinished += new QUADATIA_GIS_File.EditEntityManger.AddEntityFinishedHandle(m_EditEntityManager_AddEntityFinished);
            // 橡皮框、捕捉方块与顶点橡皮线（XOR 画法）画在画布上
            this.m_Gdi32byImage.Canvas = this.m_Gdi32byCavans.Canvas = this.pn_Canvas;

            // Each delegate field is bound once here, so later code reuses the same instances.
            this.ReceivedNetObject = new ReceivedNetObjectHandle(DueDetReceivedObjectInfo);
            this.ReceivedNetInfo = new ReceivedNetInfoHandle(DueNetReceivedGPSCoordInfo);
            this.NetRoverShowStateChanged = new NetRoverShowStateChangedHandle(ShowNetRoverState);
            this.SetMainFormActivedGISRoverNames = new SetMainFormActivedGISRoverNamesHandle(SetActivedGISRoverNameInMainForm);
        }

        protected override void OnHandleCreated(System.EventArgs e)
        {
            base.OnHandleCreated(e);
            // Caches the handle as soon as the window exists; before that UIHandle is IntPtr.Zero.
            this.UIHandle = this.Handle;
        }

        /// <summary>
        /// Assumes MdiParent is a MainForm; if it is not, the cast throws InvalidCastException.
        /// </summary>
        private void SetActivedGISRoverNameInMainForm(string[] roverNames)
        {
            ((MainForm)this.MdiParent).ActivedGISRoverNames = roverNames;
        }

        /// <summary>
        /// Finds the first layer whose name matches, asks it for the entity's coordinates in the
        /// current frame and flashes them on the canvas. For example, with layers "Road" and
        /// "River", a call for ("River", 7) skips "Road", gets entity 7's coordinates from "River"
        /// and flashes them. The loop stops at the first matching name even if it returns no
        /// coordinates, so a later layer with the same name is never tried.
        /// </summary>
        private void frmSelectResut_IndentifyEntityChanged(string lyrName, int entityID)
        {
            if (this.liVectorLayers == null) return;

            foreach (ZenroLor.VectorLayer layer in this.liVectorLayers)
            {
                if (layer.LayerName == lyrName)
                {
                    var coords = layer.GetCoordInCurrent(entityID, true);
                    if (coords == null) break;

                    // The Graphics comes straight from the panel, not the buffer image, so the
                    // flash is drawn only on screen and the next repaint clears it; it is disposed
                    // at once because each call creates a new one.
                    System.Drawing.Graphics g = pn_Canvas.CreateGraphics();
                    GDI32.GdiFlashEntity.FlashEntity(g, coords, layer.ShapeType, currentCParams);
                    g.Dispose();
                    break;
                }
            }
        }

        /// <summary>
        /// Only the DORTERIO setup gets changes: a separator and an empty-text item that runs the
        /// entity-card export are appended to the context menu. Every other user keeps the menu as
        /// it is.
        /// </summary>
        private void InitialProgramForDifferentUsers(SetUpUser forWhow)
        {
            switch (forWhow)
            {
                case SetUpUser.DORTERIO:
                    System.Windows.Forms.ToolStripSeparator sp = new System.Windows.Forms.ToolStripSeparator();
                    this.CM.Items.Add(sp);

                    System.Windows.Forms.ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem("");
                    item.Click += new System.EventHandler(CM_HB_ExportEntityCard_Click);
                    this.CM.Items.Add(item);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The event removals and layer closing run whether disposing is true or false; only the
        /// component container depends on the flag. Removing a new delegate instance still works,
        /// because delegates compare equal when their target and method match.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            frmBEF.ViewBoundStartChange -= new QUADATIA.ComponentsForm.BirdEyeForm.ViewBoundStartChangeHandle(frmBEF_ViewBoundStartChange);
            frmBEF.ViewBoundChanging -= new QUADATIA.ComponentsForm.BirdEyeForm.ViewBoundChangingHandle(frmBEF_ViewBoundChanging);
            frmBEF.ViewBoundChanged -= new QUADATIA.ComponentsForm.BirdEyeForm.ViewBoundChangedHandle(frmBEF_ViewBoundChanged);
            frmSelResult.IndentifyEntityChanged -= new QUADATIA.ComponentsForm.SelectResultForm.IndentifyEntityChangedHandle(frmSelectResut_IndentifyEntityChanged);
            // The type test skips the main-form removals when the form has no MDI parent or the
            // parent is another type.
            if (this.MdiParent is MainForm)
            {
                ((MainForm)this.MdiParent).ToolChanged -= new MainForm.ToolChangeHandle(PreviewForm_ToolChanged);
                ((MainForm)this.MdiParent).ScaleVisiableChanged -= new MainForm.ScaleVisiableChangedHandle(PreviewForm_ScaleVisiableChanged);
                ((MainForm)this.MdiParent).ArrowVisableChanged -= new MainForm.ArrowVisiableChangedHandle(PreviewForm_ArrowVisableChanged);
                ((MainForm)this.MdiParent).WorkOptionChanged -= new MainForm.WorkOptionChangedHandle(PreviewForm_WorkOptionChanged);
                ((MainForm)this.MdiParent).EditableLayerChanged -= new MainForm.EditableLayerChangedHandle(PreviewForm_EditableLayerChanged);
            }

            if (this.liVectorLayers != null && this.liVectorLayers.Count != 0)
            {
                for (int i = 0; i < this.liVectorLayers.Count; i++)
                {
                    // Each layer is closed before the list is cleared, so any resources the layers
                    // hold are released before the references are dropped.
                    this.liVectorLayers[i].Close();
                }
                this.liVectorLayers.Clear();
            }

            if (disposing && this.components != null) components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and applies their localized text and layout from the resources. Only
        /// the ten designer items go into CM; the M_Convert items are created and named but never
        /// added to a menu here. pn_Canvas gets CM as its context menu and all the mouse, drag and
        /// size handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PreviewForm));
            this.ofd_OpenZGS = new System.Windows.Forms.OpenFileDialog();
            this.CM = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.CM_FinishedAddEntity = new System.Windows.Forms.ToolStripMenuItem();
            this.CM_CancelOne = new System.Windows.Forms.ToolStripMenuItem();
            this.CM_CancelAll = new System.Windows.Forms.ToolStripMenuItem();
            this.CM_CancelSelectedNone = new System.Windows.Forms.ToolStripMenuItem();
            this.CM_ZoomIn = new System.Windows.Forms.ToolStripMenuItem();
            this.CM_ZoomOut = new System.Windows.Forms.ToolStripMenuItem();
            this.CM_Pan = new System.Windows.Forms.ToolStripMenuItem();
            this.CM_Pointer = new System.Windows.Forms.ToolStripMenuItem();
            this.CM_SP1 = new System.Windows.Forms.ToolStripSeparator();
            this.CM_FullCanvas = new System.Windows.Forms.ToolStripMenuItem();
            this.CM_FullCanvas_All = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Convert = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Convert_toMif = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Convert_toShp = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Convert_toDxf = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Convert_toTxt = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Convert_toCSV = new System.Windows.Forms.ToolStripMenuItem();
            this.myArrow = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pn_Canvas = new SyveTra.MyPanel();
            this.myScale1 = new SyveTra.MyScale(this.components);
            this.timer_showPros = new System.Windows.Forms.Timer(this.components);
            this.toolTip2 = new System.Windows.Forms.ToolTip(this.components);
            this.timer_mouseWheel = new System.Windows.Forms.Timer(this.components);
            this.CM.SuspendLayout();
            this.pn_Canvas.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.myScale1)).BeginInit();
            this.SuspendLayout();
            // 
            // CM
            // 
            this.CM.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CM_FinishedAddEntity,
            this.CM_CancelOne,
            this.CM_CancelAll,
            this.CM_CancelSelectedNone,
            this.CM_ZoomIn,
            this.CM_ZoomOut,
            this.CM_Pan,
            this.CM_Pointer,
            this.CM_SP1,
            this.CM_FullCanvas});
            this.CM.Name = "CM";
            this.CM.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            resources.ApplyResources(this.CM, "CM");
            // 
            // CM_FinishedAddEntity
            // 
            this.CM_FinishedAddEntity.Name = "CM_FinishedAddEntity";
            resources.ApplyResources(this.CM_FinishedAddEntity, "CM_FinishedAddEntity");
            this.CM_FinishedAddEntity.Click += new System.EventHandler(this.CM_FinishedAddEntity_Click);
            // 
            // CM_CancelOne
            // 
            this.CM_CancelOne.Name = "CM_CancelOne";
            resources.ApplyResources(this.CM_CancelOne, "CM_CancelOne");
            this.CM_CancelOne.Click += new System.EventHandler(this.CM_CancelOne_Click);
            // 
            // CM_CancelAll
            // 
            this.CM_CancelAll.Name = "CM_CancelAll";
            resources.ApplyResources(this.CM_CancelAll, "CM_CancelAll");
            this.CM_CancelAll.Click += new System.EventHandler(this.CM_CancelAll_Click);
            // 
            // CM_CancelSelectedNone
            // 
            this.CM_CancelSelectedNone.Name = "CM_CancelSelectedNone";
            resources.ApplyResources(this.CM_CancelSelectedNone, "CM_CancelSelectedNone");
            this.CM_CancelSelectedNone.Click += new System.EventHandler(this.CM_CancelSelectedNone_Click);
            // 
            // CM_ZoomIn
            // 
            this.CM_ZoomIn.Name = "CM_ZoomIn";
            resources.ApplyResources(this.CM_ZoomIn, "CM_ZoomIn");
            this.CM_ZoomIn.Click += new System.EventHandler(this.M_Operation_ZoomIn_Click);
            // 
            // CM_ZoomOut
            // 
            this.CM_ZoomOut.Name = "CM_ZoomOut";
            resources.ApplyResources(this.CM_ZoomOut, "CM_ZoomOut");
            this.CM_ZoomOut.Click += new System.EventHandler(this.M_Operation_ZoomOut_Click);
            // 
            // CM_Pan
            // 
            this.CM_Pan.Name = "CM_Pan";
            resources.ApplyResources(this.CM_Pan, "CM_Pan");
            this.CM_Pan.Click += new System.EventHandler(this.M_Operation_Pan_Click);
            // 
            // CM_Pointer
            // 
            this.CM_Pointer.Name = "CM_Pointer";
            resources.ApplyResources(this.CM_Pointer, "CM_Pointer");
            this.CM_Pointer.Click += new System.EventHandler(this.M_Operation_Pointer_Click);
            // 
            // CM_SP1
            // 
            this.CM_SP1.Name = "CM_SP1";
            resources.ApplyResources(this.CM_SP1, "CM_SP1");
            // 
            // CM_FullCanvas
            // 
            this.CM_FullCanvas.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CM_FullCanvas_All});
            this.CM_FullCanvas.Name = "CM_FullCanvas";
            resources.ApplyResources(this.CM_FullCanvas, "CM_FullCanvas");
            this.CM_FullCanvas.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.CM_FullCanvas_DropDownItemClicked);
            // 
            // CM_FullCanvas_All
            // 
            this.CM_FullCanvas_All.Name = "CM_FullCanvas_All";
            resources.ApplyResources(this.CM_FullCanvas_All, "CM_FullCanvas_All");
            this.CM_FullCanvas_All.Click += new System.EventHandler(this.M_Operation_FullCanvas_Click);
            // 
            // M_Convert
            // 
            this.M_Convert.Name = "M_Convert";
            resources.ApplyResources(this.M_Convert, "M_Convert");
            // 
            // M_Convert_toMif
            // 
            this.M_Convert_toMif.Name = "M_Convert_toMif";
            resources.ApplyResources(this.M_Convert_toMif, "M_Convert_toMif");
            // 
            // M_Convert_toShp
            // 
            this.M_Convert_toShp.Name = "M_Convert_toShp";
            resources.ApplyResources(this.M_Convert_toShp, "M_Convert_toShp");
            // 
            // M_Convert_toDxf
            // 
            this.M_Convert_toDxf.Name = "M_Convert_toDxf";
            resources.ApplyResources(this.M_Convert_toDxf, "M_Convert_toDxf");
            // 
            // M_Convert_toTxt
            // 
            this.M_Convert_toTxt.Name = "M_Convert_toTxt";
            resources.ApplyResources(this.M_Convert_toTxt, "M_Convert_toTxt");
            // 
            // M_Convert_toCSV
            // 
            this.M_Convert_toCSV.Name = "M_Convert_toCSV";
            resources.ApplyResources(this.M_Convert_toCSV, "M_Convert_toCSV");
            // 
            // myArrow
            // 
            this.myArrow.BackColor = System.Drawing.Color.Transparent;
            this.myArrow.Image = global::SyveTra.Properties.Resources.Arrow;
            resources.ApplyResources(this.myArrow, "myArrow");
            this.myArrow.MaximumSize = new System.Drawing.Size(103, 119);
            this.myArrow.MinimumSize = new System.Drawing.Size(103, 119);
            this.myArrow.Name = "myArrow";
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 50000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.ReshowDelay = 100;
            this.toolTip1.ShowAlways = true;
            // 
            // pn_Canvas
            // 
            this.pn_Canvas.AllowDrop = true;
            this.pn_Canvas.BackColor = System.Drawing.Color.White;
            this.pn_Canvas.ContextMenuStrip = this.CM;
            this.pn_Canvas.Controls.Add(this.myScale1);
            resources.ApplyResources(this.pn_Canvas, "pn_Canvas");
            this.pn_Canvas.Name = "pn_Canvas";
            this.pn_Canvas.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pn_Canvas_MouseMove);
            this.pn_Canvas.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pn_Canvas_MouseDoubleClick);
            this.pn_Canvas.DragDrop += new System.Windows.Forms.DragEventHandler(this.pn_Canvas_DragDrop);
            this.pn_Canvas.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pn_Canvas_MouseClick);
            this.pn_Canvas.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pn_Canvas_MouseDown);
            this.pn_Canvas.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pn_Canvas_MouseUp);
            this.pn_Canvas.DragEnter += new System.Windows.Forms.DragEventHandler(this.pn_Canvas_DragEnter);
            this.pn_Canvas.SizeChanged += new System.EventHandler(this.pn_Canvas_SizeChanged);
            // 
            // myScale1
            // 
            resources.ApplyResources(this.myScale1, "myScale1");
            this.myScale1.BackColor = System.Drawing.Color.Transparent;
            this.myScale1.MaximumSize = new System.Drawing.Size(100, 27);
            this.myScale1.MinimumSize = new System.Drawing.Size(100, 27);
            this.myScale1.Name = "myScale1";
            this.myScale1.ScaleText = "1:1000";
            this.myScale1.TabStop = false;
            // 
            // timer_showPros
            // 
            this.timer_showPros.Interval = 500;
            this.timer_showPros.Tick += new System.EventHandler(this.timer_showPros_Tick);
            // 
            // toolTip2
            // 
            this.toolTip2.AutoPopDelay = 50000;
            this.toolTip2.InitialDelay = 500;
            this.toolTip2.ReshowDelay = 100;
            this.toolTip2.ShowAlways = true;
            this.toolTip2.Popup += new System.Windows.Forms.PopupEventHandler(this.toolTip2_Popup);
            // 
            // timer_mouseWheel
            // 
            this.timer_mouseWheel.Tick += new System.EventHandler(this.timer_mouseWheel_Tick);
            // 
            // PreviewForm
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.myArrow);
            this.Controls.Add(this.pn_Canvas);
            this.Name = "PreviewForm";
            this.ShowInTaskbar = false;
            this.Activated += new System.EventHandler(this.PreviewForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PreviewForm_FormClosing);
            this.CM.ResumeLayout(false);
            this.pn_Canvas.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.myScale1)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// A private backing event with public add and remove accessors; Redo, Undo and
        /// DrawCanvasEnd use the same pattern, so only this class can raise them.
        /// </summary>
        private event QUADATIA.GIS.Net.GISNetRover.ServerCloseProjectHandle closeProjectHandler;

        public event QUADATIA.GIS.Net.GISNetRover.ServerCloseProjectHandle CloseProject
        {
            add { this.closeProjectHandler += value; }
            remove { this.closeProjectHandler -= value; }
        }

        /// <summary>
        /// Hold the handlers bound in the constructor for received network objects, network info,
        /// rover display state and main-form rover names.
        /// </summary>
        private ReceivedNetObjectHandle ReceivedNetObject;
        private ReceivedNetInfoHandle ReceivedNetInfo;
        private NetRoverShowStateChangedHandle NetRoverShowStateChanged;
        private SetMainFormActivedGISRoverNamesHandle SetMainFormActivedGISRoverNames;

        private event RedoHandle redoHandler;
        public event RedoHandle Redo
        {
            add { this.redoHandler += value; }
            remove { this.redoHandler -= value; }
        }

        private event UndoHandle undoHandler;
        public event UndoHandle Undo
        {
            add { this.undoHandler += value; }
            remove { this.undoHandler -= value; }
        }

        private event QUADATIA.GIS.Net.GIS_Net_Reciver.ServerDropRoverHandle dServerDropRover;

        private event DrawCanvasEndHandle drawCanvasEndHandler;
        public event DrawCanvasEndHandle DrawCanvasEnd
        {
            add { this.drawCanvasEndHandler += value; }
            remove { this.drawCanvasEndHandler -= value; }
        }

        //=============================
        #region 公共属性

        public QUADATIA.GIS.MyProject CurrentProject
        {
            get { return m_MyProject; }
            set { m_MyProject = value; }
        }

        /// <summary>
        /// The setter also passes the flag to the edit manager and redraws with the
        /// FromSelectChanged reason. If the manager were null, only the field would change and
        /// nothing would be redrawn.
        /// </summary>
        public bool EditVertex
        {
            get
            {
                return m_EditVertex;
            }
            set
            {
                this.m_EditVertex = value;
                if (this.m_EditEntityManager != null)
                {
                    this.m_EditEntityManager.bNeedShowEditVertex = value;

                    DrawCanvas(DrawCanvasExecutor.FromSelectChanged);
                }
            }
        }

        /// <summary>
        /// Reads the buffer image, so it throws until a buffer has been assigned.
        /// </summary>
        public int CanvasWidth
        {
            get { return this.m_CanvasBufferImg.Width; }
        }

        public int CanvasHeight
        {
            get { return this.m_CanvasBufferImg.Height; }
        }

        public ZenroLor.CoordConvertParams CurrentCParams
        {
            get { return currentCParams; }
            set
            {
                currentCParams = value;
            }
        }

        public ZenroLor.ShapeType CurrentDrawShapeType
        {
            get { return this.m_CurrentDrawShapeType; }
            set { this.m_CurrentDrawShapeType = value; }
        }

        public ZenroLor.EdgeBox CurrentShowBox
        {
            get { return this.currentShowBox; }
            set { currentShowBox = value; }
        }

        public ZenroLor.PointD CurrentClientPos
        {
            get { return this.m_CurrentClientPos; }
        }

        public bool BSnaped
        {
            get { return this.m_bSnaped; }
            set { this.m_bSnaped = value; }
        }

        public ZenroLor.XCoord SnapedCoord
        {
            get { return this.m_SnapedCoord; }
            set { this.m_SnapedCoord = value; }
        }

        /// <summary>
        /// Swapping the buffer through this property changes the values CanvasWidth and
        /// CanvasHeight report.
        /// </summary>
        public System.Drawing.Image CanvasImg
        {
            get { return this.m_CanvasBufferImg; }
            set { this.m_CanvasBufferImg = value; }
        }

        public int DataFiles
        {
            get { return this.m_DataFiles; }
            set { this.m_DataFiles = value; }
        }

        public string DicPath
        {
            get { return this.dicPath; }
            set { this.dicPath = value; }
        }

        /// <summary>
        /// Every set calls LoadDam, even when the path has not changed, so assigning the same path
        /// loads it again.
        /// </summary>
        public string DatumPath
        {
            get { return m_datumPath; }
            set
            {
                m_datumPath = value;

                LoadDam(value);
            }
        }

        /// <summary>
        /// Returns null when there is no receiver data object; otherwise it passes on that object's
        /// rover names as they are.
        /// </summary>
        public string[] CurrentNetRoverNames
        {
            get
            {
                if (this.m_DueNetReceivedData == null) return null;

                return this.m_DueNetReceivedData.RoverNames;
            }
        }
        #endregion 公共属性
        //==================

        private int m_DataFiles;
        /// <summary>
        /// The current and previous pan offsets; drag code can use the difference between the two
        /// pairs to shift the view.
        /// </summary>
        private int m_PanX;
        private int m_PanY;
        private int m_oldPanX;
        private int m_oldPanY;

        private bool m_EditVertex;
        private bool m_bSnaped;
        /// <summary>
        /// Set while a mouse button is held on the canvas, so move events can tell a drag from a
        /// plain hover.
        /// </summary>
        private bool bMouseDown;
        private float currentScale; 

        private ZenroLor.ShapeType m_CurrentDrawShapeType;

        /// <summary>
        /// A public field, so callers can change it with no side effect on the form.
        /// </summary>
        public bool IsOpenPrj;
        
        //--------------------
        private System.Collections.Generic.Queue<QUADATIA.GIS.Net.MyReceivedGPSCoordArg> liQueueNetGPS;
        /// <summary>
        /// Queues received network entity data; a matching queue above holds received GPS
        /// coordinates.
        /// </summary>
        private System.Collections.Generic.Queue<QUADATIA.GIS.Net.MyReceivedGISEntityArg> liQueueNetEntity;

        /// <summary>
        /// An integer time value with no default, so it starts at zero.
        /// </summary>
        private int dueTime;

    }
}
