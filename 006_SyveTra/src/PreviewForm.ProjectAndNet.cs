/*
 * Loads projects and data files into the preview form, runs the export dialogs, and handles
 * attribute tables, rover network messages and bird's-eye panning. OpenPrj reads a project, turns
 * its entries into full paths and passes them to OpenFile. OpenFile rebuilds the files, opens
 * images and vector layers into liGridImages and liVectorLayers, builds a ShowStyle per layer and
 * sets the view and title. Rover events arrive through the NetReceiver_ methods, which enqueue
 * under a lock and post work with BeginInvoke. The Due methods later drain those queues and
 * redraw. The queues must exist before anything is enqueued, because locking a null reference
 * throws; ReceivedAnNewRover creates them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using ZenroLor;
using System.IO;
using System.Media;
using QUADATIA.GIS;
using QUADATIA.GIS.Net;
using QUADATIA.ImageProcess;
using QUADATIA.ComponentsForm;
using System.Collections;

namespace SyveTra
{
    public partial class PreviewForm : Form
    {
        /// <summary>
        /// 导出内蒙古格式的报告表
        /// </summary>
        public void ExportLordeRiaReport()
        {
            // Only vector layers count here, so a session holding only images stops at this
            // message.
            if (liVectorLayers == null || liVectorLayers.Count == 0)
            {
                MessageBox.Show("没有可以导出的数据", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return; 
            }

            // Layers are matched by exact LayerName. bNeed turns true when any one of the three
            // names is found, so the card form may receive null for the other two layers. If two
            // layers share a name, the later one wins.
            bool bNeed = false;
            VectorLayer theDLVectorLayer = null;
            VectorLayer theGTVectorLayer = null;
            VectorLayer theDTVectorLayer = null;
            foreach (VectorLayer theVL in liVectorLayers)
            {
                if (theVL.LayerName == "定线图斑")
                {
                    theGTVectorLayer = theVL;
                    bNeed = true;
                }
                else if (theVL.LayerName == "断连图斑")
                {
                    theDTVectorLayer = theVL;
                    bNeed = true;
                }
                else if (theVL.LayerName == "地籍红线")
                {
                    theDLVectorLayer = theVL;
                    bNeed = true;
                }
            }


            if (bNeed == false)
            {
                MessageBox.Show("没有导出必要的图层(地籍红线，定线图斑和断连图斑)，导出失败", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Only the chosen path is forwarded to ExportNMGLQCard. This method writes nothing
            // itself; the card form does the export.
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "报告表(*.doc)|*.doc|xml文件(*.xml)|*.xml";

            if (m_MyProject != null)
            {
                // Only the file name is preset, from the project name without extension; unlike
                // the other exports, no initial directory is set.
                saveFileDialog1.FileName = Path.GetFileNameWithoutExtension(m_MyProject.Name);
            }

            if (saveFileDialog1.ShowDialog() != DialogResult.Cancel)
            {
                try
                {
                    // sFileName carries the project Name as stored, or stays empty when no project
                    // is open.
                    string sFileName = "";
                    if (null != m_MyProject)
                        sFileName = m_MyProject.Name;

                    LordeRia.ExportNMGLQCard frmExportCard = new LordeRia.ExportNMGLQCard(saveFileDialog1.FileName, theDLVectorLayer, theGTVectorLayer, theDTVectorLayer, sFileName);
                    // Only an OK result from the card form counts as success; any other result,
                    // cancel included, shows the failure text.
                    if (frmExportCard.ShowDialog() == DialogResult.OK)
                    {
                        MessageBox.Show("添加完成");
                    }
                    else {
                        MessageBox.Show("导出失败");              
                    }

                }
                catch (System.Exception ex)
                {
                     // Any exception from building or showing the card form is reported by its
                     // stack trace, and the method then returns normally.
                     MessageBox.Show(ex.StackTrace);
                }

            }
        }

        /// <summary>
        /// 导出NXPower格式的数据
        /// </summary>
        public void ExportNXPowerData()
        {
            // Unlike the report exports, an empty layer list returns here without a message.
            if (liVectorLayers == null || liVectorLayers.Count == 0) return;
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "内蒙古R4格式(*.xml)|*.xml";

            if (m_MyProject != null)
            {
                saveFileDialog1.InitialDirectory = m_MyProject.PrjPath;
                saveFileDialog1.FileName = m_MyProject.Name;
            }

            if (saveFileDialog1.ShowDialog() != DialogResult.Cancel)
            {
                // An existing target file is deleted as soon as the save dialog is confirmed,
                // before the export form runs.
                if (File.Exists(saveFileDialog1.FileName)) File.Delete(saveFileDialog1.FileName);

                //生成导出窗口
                NXPower.FrmExportNXPower frmExportNXPower = new NXPower.FrmExportNXPower(liVectorLayers.ToArray(), saveFileDialog1.FileName);
                // The export form's dialog result is not inspected.
                frmExportNXPower.ShowDialog();
            }
        }
        /// <summary>
        /// 导出武汉linquan格式的文件
        /// </summary>
        public void ExportWHLQData()
        {
            if (liVectorLayers == null || liVectorLayers.Count == 0)
            {
                MessageBox.Show("没有可以导出的数据");
                return;
            }
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "武汉格式(*.txt)|*.txt";

            if (m_MyProject != null)
            {
                saveFileDialog1.InitialDirectory = m_MyProject.PrjPath;
                saveFileDialog1.FileName = m_MyProject.Name;
            }

            if (saveFileDialog1.ShowDialog() != DialogResult.Cancel)
            {
                // The same early delete happens here. Only liVectorLayers[0] is handed to the
                // export form, so with several layers open only the first is exported.
                if (File.Exists(saveFileDialog1.FileName)) File.Delete(saveFileDialog1.FileName);

                //生成导出窗口
                WHLinquan.FrmExportWHlinquan frmExportWhLinquan = new WHLinquan.FrmExportWHlinquan(saveFileDialog1.FileName, liVectorLayers[0]);
                // Only Cancel is treated as failure; any other result falls through to the success
                // message. The written file is then opened with Process.Start, which uses the
                // shell's default program for .txt files.
                if (frmExportWhLinquan.ShowDialog() == DialogResult.Cancel) 
                {
                    MessageBox.Show("导出失败!");
                    return;
                }

                MessageBox.Show("导出完成!");
                System.Diagnostics.Process.Start(saveFileDialog1.FileName);
            }
        }
        /// <summary>
        /// Returns true only when at least one file in this call got past the "already loaded" and
        /// "already opened" checks and the form holds some layer or image. It returns false when
        /// every file was skipped or an exception occurred. When liEsses is null or empty, an
        /// essential is built from each vector layer's fields instead.
        /// </summary>
        public bool OpenFile(string[] files, List<XEssential> liEsses)
        {
            try
            {
                // All three canvas bitmaps are reallocated at the current panel size on every
                // call. A zero-size panel makes the Bitmap constructor throw, which ends in the
                // catch below and returns false.
                m_CanvasBufferImg = new Bitmap(pn_Canvas.Width, pn_Canvas.Height);
                m_BufferMap = new Bitmap(pn_Canvas.Width, pn_Canvas.Height);
                m_CanvasImg = new Bitmap(pn_Canvas.Width, pn_Canvas.Height);

                //如果是内蒙古项目，则直接查询有没有要素不存在的，如果有则，进行要素转换
                QUADATIA_GIS_File.ConvertClass.RebuildXrwFile theReBuildXrwFile = new QUADATIA_GIS_File.ConvertClass.RebuildXrwFile();
                if (m_DifferUser == SetUpUser.LordeRia)
                {
                    theReBuildXrwFile.RebuildXrwEntity += new QUADATIA_GIS_File.ConvertClass.RebuildXrwFile.RebuildXrwEntityHandle(LordeRia.LordeRia.rxf_RebuildXrwEntity);
                    theReBuildXrwFile.DeleteXrwEntity += new QUADATIA_GIS_File.ConvertClass.RebuildXrwFile.DeleteXrwEntityHandle(LordeRia.LordeRia.rxf_DeleteXrwEntity);
                    theReBuildXrwFile.ClearInEffectRecord += new QUADATIA_GIS_File.ConvertClass.RebuildXrwFile.ClearInEffectRecordHandle(LordeRia.LordeRia.ClearInEffectRecord);
                }
                // Rebuild runs over every file before any of them is opened. The three handlers
                // are attached only for LordeRia users.
                theReBuildXrwFile.RebuildXrw(files, false);

                int nOpenedFiles = 0;       //累积成功打开的文件数
                foreach (string sFile in files)
                {
                    // A file whose layer is already loaded is skipped silently and is not counted.
                    if (CheckExitLayer(sFile) == true)      //图层已经存在
                        continue;

                    // A file reported as open by FileIO.FileIsOpened only gets a message and is
                    // not counted.
                    if (QUADATIA.GIS.FileIO.FileIsOpened(sFile))
                    {
                        MessageBox.Show(Properties.Resources.Msg_File + "\"" + Path.GetFileNameWithoutExtension(sFile) + "\"" + Properties.Resources.Msg_FileOpened);
                    }
                    else
                    {
                        // Both counters go up before the open is attempted. An image that fails to
                        // open therefore still counts, and can make the method return true.
                        nOpenedFiles++;
                        m_DataFiles++;
                        if (liShowStyles == null) liShowStyles = new List<ShowStyle>();
                        ShowStyle theStyle;
                        if (GridImageData.IsImageFile(sFile))       //影像
                        {
                            GridImageData img = new GridImageData();
                            // On failure, continue skips the style registration, and nothing is
                            // added to liGridImages.
                            if (!img.OpenFile(sFile))
                                continue;

                            if (liGridImages == null) liGridImages = new List<GridImageData>();
                            theStyle = new ShowStyle(MyDateStyle.GridImage);
                            theStyle.FileType = CoordFileType.OLDXRW;
                            // The datum is loaded once, by the first file that reaches this point.
                            // An image supplies its projection path when m_DamPath is empty.
                            // OpenPrj sets m_DamPath beforehand, so a project uses its own dam
                            // file. Only this image branch copies the path into m_datumPath.
                            if (initialDatum == false)
                            {
                                if (m_DamPath == "") m_DamPath = img.GetProjection();
                                LoadDam(m_DamPath);
                                m_datumPath = m_DamPath;
                                initialDatum = true;
                            }
                            liGridImages.Add(img);
                            CM_FullCanvas.DropDownItems.Add(img.LayerName);
                        }
                        else                                                    //矢量
                        {
                            // The result of theVL.OpenFile is not checked, so the layer is added
                            // to liVectorLayers either way.
                            VectorLayer theVL = new VectorLayer();
                            theVL.OpenFile(sFile);    //打开该vl文件
                            if (liVectorLayers == null) liVectorLayers = new List<VectorLayer>();
                            liVectorLayers.Add(theVL);
                            if (initialDatum == false)
                            {
                                // The dam path is derived by dropping the last three characters
                                // and appending "dam", e.g. "roads.xrw" becomes "roads.dam". This
                                // matches only three-letter extensions.
                                if (m_DamPath == "") m_DamPath = sFile.Remove(sFile.Length - 3) + "dam";
                                LoadDam(m_DamPath);
                                initialDatum = true;
                            }
                            
                            theStyle = new ShowStyle(MyDateStyle.Vector);
                            theStyle.FieldNames = theVL.FieldName;
                            theStyle.ShapeType = theVL.ShapeType;
                            theStyle.FileType = theVL.LayerType;

                            // With caller-supplied essentials, dicEsses becomes that same list
                            // object, for example the project's Essentials. The style's sign and
                            // mark field then come from the entry that CheckRightShowStyle finds
                            // for the layer name.
                            if (liEsses != null && liEsses.Count != 0)
                            {
                                if (dicEsses == null) dicEsses = new List<XEssential>();
                                dicEsses = liEsses;

                                int theidx = CheckRightShowStyle(dicEsses, theVL.LayerName);
                                if (theidx >= 0) 
                                {
                                    theStyle.Sign = dicEsses[theidx].EssSign;
                                    // MarkOne is compared with each field name. The first match
                                    // sets MarkFieldIndex; with no match, the index keeps the
                                    // value the style was constructed with.
                                    if (dicEsses[theidx].MarkOne != "") 
                                    {
                                        for (int i = 0; i < theVL.FieldName.Count; i++)
                                        {
                                            if (dicEsses[theidx].MarkOne == theVL.FieldName[i]) 
                                            {
                                                theStyle.MarkFieldIndex = (byte)i;
                                                break;
                                            }
                                        }
                                        
                                    }
                                }
                            }
                            else
                            {
                                // Without essentials, one is built from the layer: its name, the
                                // style's default sign, its shape type, and one XField per field.
                                // FieldTypes and FieldLens are read at the same indexes as
                                // FieldName, so they need at least as many entries.
                                XEssential tEss = new XEssential();
                                tEss.EssName = theVL.LayerName;
                                tEss.EssSign = theStyle.Sign;
                                tEss.EssType = theStyle.ShapeType;
                                for (int i = 0; i < theVL.FieldName.Count; i++)
                                {
                                    XField tField = new XField();
                                    tField.NAME = theVL.FieldName[i];
                                    tField.TYPE = theVL.FieldTypes[i];
                                    tField.Length = theVL.FieldLens[i];
                                    tEss.EssFields.Add(tField);
                                }
                                if (dicEsses == null) dicEsses = new List<XEssential>();
                                dicEsses.Add(tEss);
                            }

                            CM_FullCanvas.DropDownItems.Add(theVL.LayerName);
                            VL_and_name.Add(theVL.LayerName, theVL);
                        }

                        // The style's LayerName is the file name without extension, which can
                        // differ from theVL.LayerName used for essentials and the menu.
                        theStyle.LayerFullPath = sFile;
                        theStyle.LayerName = Path.GetFileNameWithoutExtension(sFile);
                        // LayerIndex is the count before the add, cast to byte. It is computed
                        // before the duplicate check, so a dropped duplicate uses up no index.
                        theStyle.LayerIndex = (byte)liShowStyles.Count;
                        theStyle.Visiable = true;

                        //检测是否存在该图层
                        bool isExit = false;
                        // A style with a duplicate name is dropped, but the layer or image has
                        // already been added to its list and menu above.
                        for (int i = 0; i < liShowStyles.Count; i++)
                        {
                            if (liShowStyles[i].LayerName == theStyle.LayerName)
                            {
                                isExit = true;
                                break;
                            }
                        }
                        if (!isExit)
                            liShowStyles.Add(theStyle);
                    }

                }


                // Layers and images from earlier calls also satisfy this test. A call that opens
                // nothing new still refreshes the view and title, then returns false through
                // nOpenedFiles.
                if (liVectorLayers != null && liVectorLayers.Count != 0 || liGridImages != null && liGridImages.Count != 0)
                {
                    // An empty show box means nothing has been displayed yet. With a project, the
                    // view starts from its WorkArea and the full-canvas handler runs; otherwise
                    // the current extent is simply redrawn.
                    if (currentShowBox.IsEmpty())
                    {
                        if (m_MyProject != null)
                            currentShowBox = m_MyProject.WorkArea;
                        M_Operation_FullCanvas_Click(new object(), new EventArgs());
                    }
                    else
                    {
                        ReadAndDraw();
                    }

                    // The title shows the project name with its project suffix. Without a project
                    // it lists layer names and then image names, each followed by a comma, and
                    // Trim removes the last comma.
                    this.Text = Properties.Resources.Str_Preview + ": ";
                    if (m_MyProject != null)
                    {
                        this.Text += m_MyProject.Name + " (" + Properties.Resources.Str_Prj + ")";
                    }
                    else
                    {
                        if (liVectorLayers != null)
                        {
                            foreach (VectorLayer theVL in liVectorLayers)
                                this.Text += theVL.LayerName + ",";
                        }
                        if (liGridImages != null)
                        {
                            foreach (GridImageData theImg in liGridImages)
                                this.Text += theImg.LayerName + ",";
                        }
                        this.Text = this.Text.Trim(new char[] { ',' });
                    }

                    // The form must be an MDI child of MainForm; otherwise this access throws and
                    // the catch returns false. MainForm's LayersShowStyle ends up referring to
                    // this form's liShowStyles list.
                    if (((MainForm)(this.MdiParent)).LayersShowStyle == null)
                        ((MainForm)(this.MdiParent)).LayersShowStyle = new List<ShowStyle>();
                    ((MainForm)(this.MdiParent)).LayersShowStyle = liShowStyles;

                    //有打开成功文件，就OK了，返回true
                    if (nOpenedFiles == 0)
                        return false;
                    else
                        return true;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                // Layers opened before the exception stay in their lists; only the return value
                // reports the failure.
                MessageBox.Show(Properties.Resources.Msg_ErrorOpenPrj + ": " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 打开工程，包括里面的所有数据
        /// </summary>
        /// <param name="prjPath"></param>
        /// <returns></returns>
        public bool OpenPrj(string prjPath)
        {
            // The new MyProject replaces any previous one even when Open fails, and stays assigned
            // after the false return.
            m_MyProject = new MyProject();
            if (m_MyProject.Open(prjPath) == false)
                return false;

            // Setting m_DamPath before OpenFile makes its datum branch load the project's dam file
            // instead of deriving one.
            m_DamPath = m_MyProject.PrjPath + "\\" + m_MyProject.DamName;
            List<string> liFiles = new List<string>();
            // Image entries are listed before vector entries, which fixes their LayerIndex order
            // and title order. Entries with an empty FileName are skipped, and paths are joined
            // with a backslash.
            if (m_MyProject.GridImages != null)
            {
                foreach (ProjectFileState pfs in m_MyProject.GridImages)
                {
                    if (pfs.FileName != "" )liFiles.Add(m_MyProject.PrjPath + "\\" + pfs.FileName);
                }
            }
            if (m_MyProject.VectoLayers != null)
            {
                foreach (ProjectFileState pfs in m_MyProject.VectoLayers)
                {
                    if (pfs.FileName != "")
                        liFiles.Add(m_MyProject.PrjPath + "\\" + pfs.FileName);
                }
            }
            // A project with no files still returns true and refreshes the bird's-eye image;
            // IsOpenPrj and dicPath then stay unchanged.
            if (liFiles.Count != 0)
            {
                // When OpenFile opens nothing new or fails, OpenPrj returns false and skips
                // SetBirdEyeImage.
                if (OpenFile(liFiles.ToArray(), m_MyProject.Essentials) == false)
                    return false;
                IsOpenPrj = true;
                dicPath = m_MyProject.PrjPath + "\\" + m_MyProject.DicName;
                m_datumPath = m_MyProject.PrjPath + "\\" + m_MyProject.DamName;
            }

            SetBirdEyeImage(true);
            return true;
        }

        /// <summary>
        /// 向工程添加文件
        /// </summary>
        /// <param name="files"></param>
        public void AddFileToPrj(string[] files)
        {
            // The files are recorded in the project before they are opened. OpenFile's result is
            // ignored, so files that fail to open still stay in the project.
            if (m_MyProject == null) return;
            m_MyProject.AddFileData(files);

            OpenFile(files, m_MyProject.Essentials);
        }

        /// <summary>
        /// 查看表格属性信息
        /// </summary>
        public void IndentifyTables()
        {
            // m_bSeeTables blocks a second call while the table form is open; frmTable_Disposed
            // clears it. Each new form therefore gets one table per vector layer.
            if (m_bSeeTables) return;
            if (liVectorLayers == null || liVectorLayers.Count == 0) return;
            
            m_bSeeTables = true;

            if (frmTable == null)
            {
                frmTable = new TablesForm();
                frmTable.ShowStyles = liShowStyles;
                frmTable.Disposed += new EventHandler(frmTable_Disposed);
                frmTable.SelectedEntityChanged += new TablesForm.SelectedEntityChandedHandle(frmTable_SelectedEntityChanged);
            }

            // Area and length units are copied from m_WorkOption each time the form is shown.
            frmTable.AreaUnit = m_WorkOption.AreaUnit;
            frmTable.LenUnit = m_WorkOption.LenUnit;

            foreach (VectorLayer theVL in liVectorLayers)
                frmTable.AddTable(theVL, CM);

            
            frmTable.Owner = this;
            frmTable.Show();
            frmTable.Focus();
        }

        /// <summary>
        /// 手工修改选择实体的属性信息
        /// </summary>
        public void FixHBEntityProperties()
        {
            // The form is created for the first layer whose first field name equals the given
            // text. A layer with no fields would throw on FieldName[0]. If no layer matches,
            // nothing is shown.
            if (frm_FixProperties == null)
            {
                if (liVectorLayers == null || liVectorLayers.Count == 0) return;

                foreach (VectorLayer theVl in liVectorLayers)
                {
                    if (theVl.FieldName[0] == "图根导线点")
                    {
                        frm_FixProperties = new QUADATIA.CustomizeFormat.FixPropertiesForm(theVl);

                        frm_FixProperties.Disposed += new EventHandler(frm_FixProperties_Disposed);

                        frm_FixProperties.StartSelecteEntityFormScreen += new QUADATIA.CustomizeFormat.FixPropertiesForm.StartSelecteEntityFormScreenHandle(frm_FixProperties_StartSelecteEntityFormScreen);
                        break;
                    }
                }
            }

            if (frm_FixProperties != null)
                frm_FixProperties.Show();
        }

        /// <summary>
        /// When the properties form asks to pick an entity on screen, the map switches to
        /// select-by-point.
        /// </summary>
        void frm_FixProperties_StartSelecteEntityFormScreen()
        {
            M_Operation_SelectByPoint_Click(new object(), new EventArgs());
        }

        void frm_FixProperties_Disposed(object sender, EventArgs e)
        {
            // Clearing the reference makes the next FixHBEntityProperties call build a new form.
            frm_FixProperties = null;
        }
        
        //选择改变时发生
        void frmTable_SelectedEntityChanged(List<SelectedEntity> selectedEntities)
        {
            // A selection made in the table replaces the map selection. Selected coordinates are
            // cleared first, then the canvas and frmSelResult are refreshed, so frmSelResult must
            // exist.
            if (liSelectedCoords != null)
                liSelectedCoords.Clear();
            liSelectedEntities = selectedEntities;
            DrawCanvas(DrawCanvasExecutor.FromSelectChanged);
            frmSelResult.SetSelectedEntities(liSelectedEntities);
        }

        void frmTable_Disposed(object sender, EventArgs e)
        {
            // Resetting the flag lets IndentifyTables open a new table form.
            m_bSeeTables = false;
            frmTable = null;        //监测到窗体被释放时，将句柄置为null
        }

        /// <summary>
        /// 关闭网络服务
        /// </summary>
        public void CloseNet()
        {
            // After closing, ShowNetRoverState redraws the canvas without rover state.
            m_DueNetReceivedData.Close();
            ShowNetRoverState();
        }

        /// <summary>
        /// 飞到流动站所在的最新位置
        /// </summary>
        /// <param name="roverName"></param>
        public void FlyToGPS(string roverName)
        {
            // When GetLastCoord gives null, the view does not move.
            XCoord theCoord = m_DueNetReceivedData.GetLastCoord(roverName);
            if (theCoord != null)
            {
                FlyToCoord(theCoord);
            }
        }

        /// <summary>
        /// 处理接收到的流动站位置信息
        /// </summary>
        private void DueNetReceivedGPSCoordInfo()
        {
            try
            {
                // Drains run at most once per 500 ms. Coordinates arriving sooner wait in the
                // queue for a later pass.
                if (Environment.TickCount - dueTime < 500) return;

                // The first call only creates the queue and returns without drawing.
                if (liQueueNetGPS == null)
                {
                    liQueueNetGPS = new Queue<MyReceivedGPSCoordArg>(100);
                    return;
                }

                // The count is read under one lock and the items are dequeued under a second.
                // Items enqueued between the two locks stay for the next pass.
                int nInfos;
                lock (liQueueNetGPS) nInfos = liQueueNetGPS.Count;
                MyReceivedGPSCoordArg[] values = new MyReceivedGPSCoordArg[nInfos];
                lock (liQueueNetGPS)
                {
                    for (int i = 0; i < nInfos; i++)
                    {
                        values[i] = liQueueNetGPS.Dequeue();
                    }
                }

                // dueTime is reset after every drain, even an empty one, so the 500 ms gap counts
                // from the last drain.
                dueTime = Environment.TickCount;

                //进行转换
                for (int i = 0; i < values.Length; i++)
                {
                    m_DueNetReceivedData.AddGPSCoordInfo(values[i]);
                }

                // Together with the inner test, the overlay is drawn only while bMouseDown is
                // false, whatever tool is active.
                if ((currentTool != MyToolType.Screen && currentTool != MyToolType.PointGPS) || bMouseDown == false)
                {
                    if (m_CanvasImg != null && !bMouseDown)
                    {
                        // The buffered map is copied onto the canvas image before the rovers are
                        // drawn, so rover markers from earlier passes do not pile up.
                        Graphics theGraphics = Graphics.FromImage(m_CanvasImg);
                        theGraphics.DrawImage(m_CanvasBufferImg, new Point(0, 0));

                        m_DueNetReceivedData.Show(theGraphics, pn_Canvas.ClientRectangle);
                        theGraphics.Dispose();
                        pn_Canvas.Invalidate();
                    }
                }
            }
            catch { }

        }

        /// <summary>
        /// 处理流动站返回的信息
        /// </summary>
        private void DueDetReceivedObjectInfo()
        {
            try
            {
                // As with the GPS queue, the first call only creates the queue and returns.
                if (liQueueNetEntity == null)
                {
                    liQueueNetEntity = new Queue<MyReceivedGISEntityArg>(100);
                    return;
                }

                bool bNeedDraw = true;
                int nInfos;
                lock (liQueueNetEntity) nInfos = liQueueNetEntity.Count;

                if (nInfos == 0)
                {
                    return; 
                }

                // The tooltip reads m_MyProject.Name, so a project must be open when entity
                // messages arrive.
                toolTip1.ToolTipIcon = ToolTipIcon.Info;
                toolTip1.AutomaticDelay = 10;
                toolTip1.Show(Properties.Resources.Str_Prj + "\"" + Path.GetFileNameWithoutExtension(m_MyProject.Name) + "\"" + Properties.Resources.Str_ReceivedNetObject + ": " + nInfos, MdiParent, 5000);


                MyReceivedGISEntityArg[] values = new MyReceivedGISEntityArg[nInfos];
                lock (liQueueNetEntity)
                {
                    for (int i = 0; i < nInfos; i++)
                    {
                        values[i] = liQueueNetEntity.Dequeue();
                    }
                }

                if (liVectorLayers != null)
                {
                    foreach (MyReceivedGISEntityArg val in values)
                    {
                        foreach (VectorLayer theVL in liVectorLayers)
                        {
                            // val.LayerIndex indexes dicEsses, and the entity goes to the first
                            // vector layer whose LayerName equals that essential's EssName. An
                            // entity with no matching layer is dropped once dequeued.
                            if (dicEsses[val.LayerIndex].EssName == theVL.LayerName)
                            {
                                if (val.Operation == GISObjectOpearation.Add)
                                {
                                    m_DueNetReceivedData.AddEntity(theVL, val);
                                }
                                else if (val.Operation == GISObjectOpearation.Update)
                                {
                                    // bNeedDraw starts true, so this OR never changes it. The
                                    // redraw below runs whenever the queue held items and the
                                    // mouse is up.
                                    bNeedDraw |= m_DueNetReceivedData.UpdateEntity(theVL, val);
                                }
                                else if (val.Operation == GISObjectOpearation.Delete)
                                {
                                    m_DueNetReceivedData.DeleteInfo(theVL, val);
                                }

                                break;
                            }
                        }
                    }

                }

                if (bNeedDraw && !bMouseDown)
                {
                    ReadAndDraw();
                    SetBirdEyeImage(true);
                }

            }
            catch { }


        }

        /// <summary>
        /// 通知网络通讯中，有个某个部分选择要关闭
        /// </summary>
        /// <param name="roverName"></param>
        public void NetRoverClosePrj(string roverName, GISNetRover netRover)
        {
            // Answering No keeps the rover but drops its project; Yes removes the rover. Either
            // way the four handlers are unsubscribed. A new delegate for the same method and
            // target removes the matching subscription.
            if (MessageBox.Show(Properties.Resources.Str_DetecClosePrj + roverName, Properties.Resources.Str_MsgInfomation, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                m_DueNetReceivedData.RoverDropProject(roverName);
            }
            else
            {
                m_DueNetReceivedData.RemoveRover(roverName);
            }

            netRover.evReceivedGPSCoord -= new GISNetRover.ReceivedGPSCoordHandle(NetReceiver_ReceivedGPSCoord);
            netRover.evReceivedObjectInfo -= new GISNetRover.ReceivedObjectInfoHandle(NetReceiver_ReceivedObjectInfo);
            netRover.evConnectionBroken -= new GISNetRover.ConnectionBrokenHandle(NetBrokenHappend);
            netRover.evReceivedProjectCloseInfo -= new GISNetRover.ReceivedProjectCloseInfoHandle(NetRoverClosePrj);

            // BeginInvoke posts both UI updates to the form's thread asynchronously, and only
            // while the form is active and not disposed.
            if (beActived && !IsDisposed)
            {
                this.BeginInvoke(SetMainFormActivedGISRoverNames, new object[] { m_DueNetReceivedData.RoverStateNames });
                this.BeginInvoke(NetRoverShowStateChanged);
            }
        }


        /// <summary>
        /// 显示当前地图上面的流动站状态
        /// </summary>
        private void ShowNetRoverState()
        {
            DrawCanvas(DrawCanvasExecutor.None);
        }

        public void NetBrokenHappend(string roverName)
        {
            try
            {
                // Events for a disposed form are ignored.
                if (this.IsDisposed) return;

                // Either answer leads to RoverDropConnect for the rover.
                if (MessageBox.Show(Properties.Resources.Str_DetectedNetCutoff + ":" + roverName, Properties.Resources.Str_MsgInfomation, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    m_DueNetReceivedData.RoverDropConnect(roverName);
                }
                else
                {
                    m_DueNetReceivedData.RoverDropConnect(roverName);
                }

                if (beActived && !IsDisposed)
                {
                    this.BeginInvoke(SetMainFormActivedGISRoverNames, new object[] { m_DueNetReceivedData.RoverStateNames });
                    this.BeginInvoke(NetRoverShowStateChanged);
                }
            }
            catch { }
        }

        public void ClosePrj()
        {
            // Closing is delegated to closeProjectHandler when one is set.
            if (closeProjectHandler != null)
                closeProjectHandler();
        }

        /// <summary>
        /// 连接到一个新的流动站
        /// </summary>
        /// <param name="roverName"></param>
        /// <param name="ServerDropRover"></param>
        public void ReceivedAnNewRover(string roverName, GIS_Net_Reciver.ServerDropRoverHandle ServerDropRover)
        {
            // Both queues are created together when the GPS queue is missing. They must exist
            // before NetReceiver_ runs, because lock on null throws.
            if (liQueueNetGPS == null)
            {
                liQueueNetGPS = new Queue<MyReceivedGPSCoordArg>(100);
                liQueueNetEntity = new Queue<MyReceivedGISEntityArg>(100);
            }

            // Each new rover overwrites the stored drop callback, so the latest one wins.
            // AddReceivedRover reads m_MyProject.PrjPath, so a project must be open.
            dServerDropRover = ServerDropRover;
            m_DueNetReceivedData.AddReceivedRover(roverName, m_MyProject.PrjPath, currentCParams, currentShowBox);

            if (beActived && !IsDisposed)
            {
                this.BeginInvoke(SetMainFormActivedGISRoverNames, new object[] { m_DueNetReceivedData.RoverStateNames });
                this.BeginInvoke(NetRoverShowStateChanged);
            }
        }

        public void NetReceiver_ReceivedObjectInfo(MyReceivedGISEntityArg e)
        {
            // Runs on the caller's thread. The lock guards the queue against the UI-thread drain,
            // and the posted delegate triggers the processing.
            lock (liQueueNetEntity) liQueueNetEntity.Enqueue(e);
            if (beActived && !IsDisposed)
                this.BeginInvoke(ReceivedNetObject);
        }

        public void NetReceiver_ReceivedGPSCoord(MyReceivedGPSCoordArg e)
        {
            // Same pattern as the entity path. GPS drains are also throttled, so several posts may
            // be handled by one pass.
            lock (liQueueNetGPS) liQueueNetGPS.Enqueue(e);
            if (beActived && !IsDisposed)
                this.BeginInvoke(ReceivedNetInfo);
        }



        /// <summary>
        /// 飞到某个位置，一般用于网络下，流动站移动位置时，居中观察
        /// </summary>
        /// <param name="tCoord"></param>
        public void FlyToCoord(XCoord tCoord)
        {
            // The local names are crossed: detY holds the X difference and moves Xmin/Xmax, while
            // detX holds the Y difference. The box keeps its size and is re-centred on tCoord. For
            // example, centre (100,200) and coord (110,190) shift the box +10 in X and -10 in Y.
            double detY = tCoord.X - currentShowBox.CenterX;
            double detX = tCoord.Y - currentShowBox.CenterY;

            //移动新位置
            currentShowBox.Xmin += detY;
            currentShowBox.Ymin += detX;
            currentShowBox.Xmax += detY;
            currentShowBox.Ymax += detX;

            //飞到中心位置
            Point tP = VectorLayer.ClientToScreen(currentCParams, tCoord.X, tCoord.Y);
            currentCParams.DeltaY += pn_Canvas.Width / 2 - tP.X;
            currentCParams.DeltaX += pn_Canvas.Height / 2 - tP.Y;

            ReadAndDraw();
        }

        /// <summary>
        /// 导出excel格式的成果表
        /// </summary>
        public void ExportExcelReport()
        {
            // With no layers this returns silently. The folder dialog starts at the project path,
            // and the form receives an array copy of the layer list.
            if (liVectorLayers == null || liVectorLayers.Count == 0) return;
            FolderBrowserDialog folderBrowserDialog1 = new FolderBrowserDialog();
            if (m_MyProject != null)
            {
                folderBrowserDialog1.SelectedPath = m_MyProject.PrjPath;
            }

            if (folderBrowserDialog1.ShowDialog() != DialogResult.Cancel)
            {
                FrmExportExcelReport frmExportExcelReport = new FrmExportExcelReport(liVectorLayers.ToArray(), folderBrowserDialog1.SelectedPath);
                frmExportExcelReport.ShowDialog();
            }
        }

        #region 编辑实体对象部分

        /// <summary>
        /// 删除线或者点实体
        /// </summary>
        public void DeleteEnity()
        {
            // Deletes only while the edit manager has an editing layer and an entity in edit; the
            // map is then reread and the canvas redrawn.
            if (m_EditEntityManager != null && m_EditEntityManager.editingVL != null && m_EditEntityManager.bHaveEditEntity)
            {
                m_EditEntityManager.RemoveEntityCoord();

                ReadAndDraw();
                DrawCanvas(DrawCanvasExecutor.None);
            }
        }
        
        #endregion

        #region frmBirdsEyeView成员
        public void frmBEF_ViewBoundStartChange(Form frmHost)
        {
            // Events for other host forms are ignored. Setting bMouseDown holds back the network
            // redraws in the Due methods while the view is dragged.
            if (frmHost == this)
                bMouseDown = true;
        }

        public void frmBEF_ViewBoundChanging(Form frmHost, double panX, double panY)
        {
            if (frmHost == this)
            {
                PointD theOnePixCoord = VectorLayer.OnePixelDistance(currentCParams);

                // Map-unit pans become whole pixels by truncation toward zero. For example, panY
                // 25 with 10 units per pixel gives yOffset 2.
                int yOffset = (int)(panY / theOnePixCoord.Y);
                int xOffset = (int)(panX / theOnePixCoord.X);

                // Same pixel shift as the commit in frmBEF_ViewBoundChanged (DeltaY += yOffset,
                // DeltaX -= xOffset), so the preview moves the way the view will.
                Paning(yOffset, -xOffset);
            }
        }

        public void frmBEF_ViewBoundChanged(Form frmHost, double panX, double panY)
        {
            if (frmHost != this) return;
            // A pan smaller than 1e-7 in both axes returns here, before bMouseDown is reset below.
            if (Math.Abs(panX - 0) <= 1e-7 && Math.Abs(panY - 0) <= 1e-7) return;

            bMouseDown = false;

            PointD theOnePixCoord = VectorLayer.OnePixelDistance(currentCParams);

            int yOffset = (int)(panY / theOnePixCoord.Y);
            int xOffset = (int)(panX / theOnePixCoord.X);

            // The pixel offsets are committed here. The show box moves by the exact map-unit pan,
            // while the pixel shift is truncated, so the two can differ by under a pixel.
            currentCParams.DeltaY += yOffset;
            currentCParams.DeltaX -= xOffset;

            currentShowBox.Xmin -= panX;
            currentShowBox.Ymin -= panY;
            currentShowBox.Xmax -= panX;
            currentShowBox.Ymax -= panY;

            ReadAndDraw();
            DrawCanvas(DrawCanvasExecutor.FromMouseUp);

        }

        #endregion

        public void ExportData()
        {
            // The export form gets the current essentials, layers, datum and temp parameters. A
            // dam path is given only when a project is open.
            SyveTra_FileConvert.FrmExport frmExport = new SyveTra_FileConvert.FrmExport(false);
            frmExport.LiNeedExportEss = dicEsses;
            frmExport.LiNeedExportVLs = liVectorLayers;
            frmExport.DatumPar = datumPar;
            frmExport.TempPar = tempPar;
            if (m_MyProject != null)
                frmExport.PrjDamPath = Path.Combine(m_MyProject.PrjPath, m_MyProject.DamName);
            frmExport.ShowDialog();
        }
        
        //添加实体事件过后，更新选择要素
        void m_EditEntityManager_AddEntityFinished(VectorLayer theVL, int entityID)
        {
            // After an add, the selection becomes just the new entity. liSelectedEntities must
            // already exist, because Clear is called on it directly.
            if (liSelectedCoords != null)
                liSelectedCoords.Clear();

            liSelectedEntities.Clear();
            SelectedEntity theEntity = new SelectedEntity();
            theEntity.LayerName = theVL.LayerName;
            theEntity.ShapeType = theVL.ShapeType;
            theEntity.EntityID = entityID;
            liSelectedEntities.Add(theEntity);

            ReadAndDraw();
            DrawCanvas(DrawCanvasExecutor.None);
        }
    }
}
