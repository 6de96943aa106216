using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using QUADATIA.CoordLib;

namespace CoordSetCE
{
    /// <summary>
    /// 参数用户控件
    /// </summary>
    public class CoordSetCE : System.Windows.Forms.UserControl
    {

        #region 属性

        /// <summary>
        ///获取或设置椭球选项
        /// </summary>
        public string DatumName
        {
            // DatumName holds the bare name without folder or ".dam", for example "Demo" for
            // GeoPath\Demo.dam. ReadDatum, EnterValue, the save methods and the menu handler set
            // it, SaveDatum builds its target path from it, and ShowDatum copies it into the name
            // box.
            get { return m_szDatumName; }
            set { m_szDatumName = value; }
        }

        /// <summary>
        ///获取或设置国家名称的文件的路劲
        /// </summary>
        public string GeoPath
        {
            get
            {
                // GeoPath is joined to names as GeoPath + "\\" + name + ".dam", and InitPane and
                // InitHFix scan it for .ggf, .zgf, .bin and .grd grid files, so it has to be set
                // before InitControl; an empty or missing folder makes those scans throw, which
                // InitControl reports.
                return m_szGeoPath;
            }
            set
            {
                m_szGeoPath = value;
            }
        }

        /// <summary>
        ///获取或设置椭球参数的文件的路径
        /// </summary>
        public string SysPath
        {
            get
            {
                // Only InitControl reads SysPath, to build the path of Ellipse.csv, and only on
                // the first call, because the parsed ellipsoids are then kept in tempPar.
                return m_szSysPath;
            }
            set
            {
                m_szSysPath = value;
            }
        }

        /// <summary>
        ///获取或设置投影参数文件的路径
        /// </summary>
        public string ProjPath
        {
            get
            {
                // After each successful write the .dam file is copied into ProjPath with
                // overwrite, but only when that folder exists; SaveDatumFromUI also skips the copy
                // when ProjPath equals GeoPath as a string.
                return m_szProjPath;
            }
            set
            {
                m_szProjPath = value;
            }
        }
        #endregion

        #region 变量定义
        public string[] ArrayCountry;
        public int cBCountrysSelectedIndex = -1;
        /// <summary>
        /// 参数文件保存状态（是否已更改）
        /// </summary>
        public bool IsSaved = true;
        /// <summary>
        /// 参数数据结构
        /// </summary>
        public QUADATIADatumPar datumPar = new QUADATIADatumPar();
        /// <summary>
        /// 参数默认值数据结构
        /// </summary>
        public QUADATIATempPar tempPar = new QUADATIATempPar();
        /// <summary>
        /// 记录要保存的文件名
        /// </summary>
        private string m_szDatumName = string.Empty;
        /// <summary>
        /// 椭球参数文件 如：ELLIPSE.CSV
        /// </summary>
        private string szEllipseFile = string.Empty;
        //国家参数文件
        private string szCountryFile = string.Empty;
        /// <summary>
        /// Used only by SaveDatumFromUI, which clears it on entry, and by buttonSave_Click, which
        /// reads it after that call returns false.
        /// </summary>
        private bool Issavefailed = false;
        //存放参数工程文件路径
        private string m_szGeoPath = string.Empty;
        //存放椭球参数文件的路径
        private string m_szSysPath = string.Empty;
        //共享存放的路径
        private string m_szProjPath = string.Empty;
        //列表框值发生改变前的记录
        private int nOldSelect = -1;
        //投影模型列表框值发生改变前的记录
        private int nOldSelect_Projection = -1;
        //转换模型列表框值发生改变前的记录
        private int nOldSelect_Convert = -1;
        //平差模型列表框值发生改变前的记录
        private int nOldSelect_XYGrid = -1;
        //高程异常列表框值发生改变前的记录
        private int nOldSelect_HFix = -1;
        //控制参数文件打开的标志
        private bool doseInitDatumFile = true;

        #endregion

        #region 公共方法

        /// <summary>
        /// 构造函数
        /// </summary>
        public CoordSetCE()
        {
            // The constructor only builds the controls. The combos stay empty until the host has
            // set the three paths and calls InitControl, and datumPar starts as a fresh default
            // object whose model indices InitControl then selects.
            this.InitializeComponent();
        }

/// <summary>
        /// 初始化控制状态
        /// 1.初始化椭球参数UI相关数据，主要是椭球参数相关数据和列表信息
        /// 2.初始化投影参数UI相关数据
        /// 3.初始化转换参数UI相关数据
        /// 4.初始化平差参数UI相关数据
        /// 5.初始化高程异常UI相关数据
        /// </summary>
        public void InitControl()
        {
            // The steps run in a fixed order. Ellipsoids come first because ShowEllipses indexes
            // tempPar.pEllipser. InitHFixCalus fills cBHCaluse before InitHFix selects a height
            // model, because the pars branch of cBHeightFix_SelectedIndexChanged sets
            // cBHCaluse.SelectedIndex. Each Init step sets a SelectedIndex from datumPar, and when
            // that changes the selection the matching handler builds the parameter rows.
            try
            {
                //椭球参数文件
                szEllipseFile = SysPath + "\\Ellipse.csv";
                // tempPar.pEllipser is read once and reused by later InitControl calls, so a
                // changed Ellipse.csv is not picked up until tempPar.pEllipser is set back to null
                // or replaced.
                if (tempPar.pEllipser == null)
                {
                    tempPar.pEllipser = DatumReader.ReadEllipses(szEllipseFile);
                }
                //椭球ComboBox显示
                ShowEllipses();
                //投影
                InitProjection();
                //转换
                InitConvert();
                //平差
                InitPane();
                //高程异常模式
                InitHFixCalus();
                //高程异常
                InitHFix();
            }
            catch (Exception )
            {
                // Any exception in the chain lands here, such as a missing GeoPath folder during
                // the grid scans or a stored model index outside a combo's range. The steps after
                // the failing one are skipped, and the control keeps whatever was filled so far.
                MessageBox.Show("Sorry ,but failed to init CoordSetCE,contact to your software supplier !");
            }
        }

        /// <summary>
        /// 将参数工程文件列入菜单
        /// </summary>
        /// <param name="szExt">参数工程文件（*.dam）</param>
        private void InitDatumFile(string szExt)
        {
            // Builds the drop-down menu of saved parameter files found in GeoPath. btnList_Click
            // calls it on every click, so files saved since the last click appear, and errors are
            // shown with an "InitDatumFile" prefix instead of being thrown.
            try
            {
                DirectoryInfo dir = new DirectoryInfo(GeoPath);
                FileInfo[] filesCountry = dir.GetFiles(szExt);
                contextMenuDatumNames.MenuItems.Clear();
                MenuItem mi = new MenuItem();
                foreach (FileInfo file in filesCountry)
                {
                    mi = new MenuItem();
                    // The last four characters are cut off to drop ".dam", so "Demo.dam" becomes
                    // the menu text "Demo", which datumNamemi_Click passes to ReadDatum to rebuild
                    // the same path.
                    mi.Text = file.Name.Substring(0, file.Name.Length - 4);
                    // Every item gets the same handler; the handler tells the files apart only by
                    // the item's Text.
                    mi.Click += new EventHandler(datumNamemi_Click);
                    contextMenuDatumNames.MenuItems.Add(mi);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("InitDatumFile"+ex.Message);
            }
        }

        /// <summary>
        /// 显示椭球信息
        /// </summary>
        private void ShowEllipses()
        {
            //椭球选择下拉框
            cBSEllipse.Items.Clear();
            // Both combos receive the same names in the same order, so an index names the same
            // ellipsoid in either. datumPar.SouceEllips and LocalEllips are such indices into
            // tempPar.pEllipser, and a stored index outside the list makes the assignments below
            // throw.
            cBDEllipse.Items.Clear();
            //得到的是椭球参数数据结构的长度
            for (int i = 0; i < tempPar.pEllipser.Length; i++)
            {
                //   椭球名称
                cBSEllipse.Items.Add(tempPar.pEllipser[i].Name);
                cBDEllipse.Items.Add(tempPar.pEllipser[i].Name);
            }
            //原椭球信息
            cBSEllipse.SelectedIndex = datumPar.SouceEllips;
            //目标椭球信息
            cBDEllipse.SelectedIndex = datumPar.LocalEllips;
            // The source ellipsoid is shown here but not offered for change.
            // SetAllParsReadOnly(false), which ShowDatum calls for a writable file, enables it
            // again.
            cBSEllipse.Enabled = false;
        }

        /// <summary>
        /// 读取参数文件
        /// </summary>
        /// <param name="szDatumName">参数工程文件名称</param>
        /// <returns></returns>
        public bool ReadDatum(String szDatumName)
        {
            // Reads GeoPath\<name>.dam through DatumReader.ReadDatumPar, which returns a new
            // parameter object and reports success through the ref flag. The result only goes into
            // memory; the controls change only when the caller follows with ShowDatum, as
            // LoadDatum and datumNamemi_Click do.
            try
            {
                //路劲名称 + 工程文件名称（文件）
                String szDatumFile = GeoPath + "\\" + szDatumName+".dam";
                
                Boolean datumReadIsOk = true;

                // datumPar is replaced as a whole, so a reference to the previous object held
                // elsewhere no longer reflects this control. If the call throws, datumPar and
                // DatumName stay as they were and false is returned.
                datumPar = DatumReader.ReadDatumPar(szDatumFile, ref datumReadIsOk, GeoPath);

                DatumName = szDatumName;
                // DatumName and IsSaved change even when the reader sets the flag to false, and a
                // freshly read file counts as not saved.
                IsSaved = false;
                return datumReadIsOk;
            }
            catch (Exception )
            {
                return false;
            }
        }

        /// <summary>
        /// 显示参数
        /// </summary>
        /// <returns></returns>
        public bool ShowDatum()
        {
            //投影文本框不可见
            textCInput.Visible = false;
            // The floating editors are hidden first, so the EnterValue helpers run by the model
            // handlers below find no visible editor and write no stale box text into the newly
            // loaded datumPar.
            textHInput.Visible = false;
            textPInput.Visible = false;
            textInput.Visible = false;
            cbTrueOrFlase.Visible = false;
            //投影文本框为空
            textCInput.Text = "";
            // With the boxes empty, listConvert_EnterValue, ListXYGrid_EnterValue and
            // ListHFix_EnterValue also return at once, since they skip empty text.
            textHInput.Text = "";
            textPInput.Text = "";
            textInput.Text = "";
            try
            {
                //椭球参考信息
                //椭球的选择对应的值

                cBSEllipse.SelectedIndex = datumPar.SouceEllips;

                // Assigning an index equal to the current one raises no SelectedIndexChanged. In
                // that case the A and F boxes keep their values, which still match, because they
                // come from tempPar and loading does not change it.
                cBDEllipse.SelectedIndex = datumPar.LocalEllips;

                //投影模型选择
                if (cBProjection.SelectedIndex == datumPar.ProjModel)
                {
                    // The index already matches, so assigning it would raise no event. The handler
                    // is called directly so the rows are rebuilt from the newly loaded PPs values.
                    EventArgs e1 = new EventArgs();
                    cBProjection_SelectedIndexChanged(this, e1);
                }
                else
                {
                    // This assignment raises cBProjection_SelectedIndexChanged, which rebuilds the
                    // rows; CBProjectionListUpdate then rewrites the value cells by row position.
                    cBProjection.SelectedIndex = datumPar.ProjModel;
                    CBProjectionListUpdate();
                }

                //转换
                cBConvert.SelectedIndex = datumPar.ConvertModel;
                // If ConvertModel did not change, no event fires and the rows built earlier stay.
                // cBConvertListUpdate rewrites their values from SPs and shows the rotations
                // converted to arc-seconds. With a new model, the handler rebuilds the rows first.
                cBConvertListUpdate();

                //平差
                // A model change below can reset a grid file list, and its handler then writes the
                // list's first entry into datumPar, so the loaded names are kept for reselecting.
                string xyGridFile = datumPar.XYGridFile, hGridFile = datumPar.HGridFile;
                // Same pattern for the plane adjustment: the handler builds rows for a changed
                // model, then cBPaneListUpdate refreshes the four-parameter, TGO and free rows by
                // position. Grid and none rows are left to the file selection below.
                cBPane.SelectedIndex = datumPar.PaneModel;
                cBPaneListUpdate();
                // Index 3 is the grid entry in InitPane's order (none, four, TGO, grid, free). The
                // saved file name is looked up among the listed files; selecting it raises
                // cBXYGridFile_SelectedIndexChanged, which stores the name and reads the grid
                // header into the rows.
                if (cBPane.SelectedIndex == 3)
                {
                    bool flg = false;
                    foreach (string item in cBXYGridFile.Items)
                    {
                        // CompareTo is case-sensitive, so a stored "DEMO.GGF" does not match a
                        // listed "demo.ggf" and falls back to the first entry.
                        if (item.CompareTo(xyGridFile) == 0)
                        {
                            cBXYGridFile.SelectedItem = xyGridFile;
                            flg = true;
                            break;
                        }
                    }
                    if (!flg)
                    {
                        // Entry 0 is the IDS_NONE placeholder, so a saved file that is no longer
                        // in GeoPath falls back to it.
                        cBXYGridFile.SelectedIndex = 0;
                    }
                }
                //高程异常
                cBHeightFix.SelectedIndex = datumPar.HeightModel;
                // For the pars model the cBHeightFix handler has already selected HFixModel in
                // cBHCaluse and built the coefficient rows. For other height models the cBHCaluse
                // handler does nothing, since it acts only at height index 1, but the combo still
                // keeps HFixModel for a later switch to pars.
                cBHCaluse.SelectedIndex = datumPar.HFixModel;
                cBHCaluse.Refresh();
                // cBHCaluseListUpdate writes A to F into the rows by position, and only for the
                // pars model.
                cBHCaluseListUpdate();
                // Index 3 is the grid entry in InitHFix's order (none, pars, TGO, grid, free). The
                // lookup uses the hGridFile copy taken before the models changed, because
                // selecting entry 0 in cBHFixFile clears datumPar.HGridFile.
                if (cBHeightFix.SelectedIndex == 3)
                {
                    bool flg = false;
                    foreach (string item in cBHFixFile.Items)
                    {
                        if (item.CompareTo(hGridFile) == 0)
                        {
                            cBHFixFile.SelectedItem = item;
                            flg = true;
                            break;
                        }
                    }
                    if (!flg)
                    {
                        // Falls back to the none entry; when that changes the selection,
                        // cBHFixFile_SelectedIndexChanged sets datumPar.HGridFile to an empty
                        // string.
                        cBHFixFile.SelectedIndex = 0;
                    }
                }
                // The ReadOnly attribute of the .dam file decides whether the editing controls are
                // enabled. A file carrying that attribute leaves the lists, model combos, grid
                // combos and save button disabled until a writable file is shown.
                bool bReadOnly=false;
                string szDatumFile = GeoPath + "\\" + DatumName + ".dam";
                FileInfo fInfo = new FileInfo(szDatumFile);
                // When the file does not exist, the enabled state left by the previous call is
                // kept.
                if (System.IO.File.Exists(szDatumFile))
                {

                    if ((fInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        bReadOnly = true;
                    }
                    else
                    {
                        bReadOnly = false;
                        // Enabling everything here also re-enables the source ellipsoid combo that
                        // ShowEllipses disabled.
                        SetAllParsReadOnly(bReadOnly);
                    }
                    if (bReadOnly)
                    {
                        SetAllParsReadOnly(bReadOnly);
                    }

                }

            }
            catch (Exception ex)
            {
                // After an exception, the name box, formula options and second-grid settings below
                // are not updated, and the caller gets false.
                System.Windows.Forms.MessageBox.Show("ShowDatum:" + ex.Message);

                return false;
            }

            // cBDatumNames is a TextBox. SaveDatumFromUI and SaveDatumWithoutCheck take the target
            // name from it, so after a load they write back to the same file unless the user edits
            // the name.
            cBDatumNames.Text = this.DatumName;

            // The flags are stored as 0 or nonzero. A value of 0 selects the first radio button of
            // each pair, and SaveDatumFromUI and EnterValue map the buttons back to 0 and 1.
            if (datumPar.helmertformula == 0)
                this.rbIsUseSimpleFormula.Checked = true;
            else
                this.rbIsUseFullFormula.Checked = true;

            if (datumPar.e2formula == 0)
                this.rbIsUse1fFormula.Checked = true;
            else
                this.rbIsUseabFormula.Checked = true;

            // Any nonzero processingmode checks the box; saving writes it back as exactly 1.
            if (datumPar.processingmode == 0)
                this.cbIsHdpowerProcessingmode.Checked = false;
            else
                this.cbIsHdpowerProcessingmode.Checked = true;

            //2012-10-29增加读取跨带网格文件信息============
            if (datumPar.IsEnable2ndXYGrid != 0)
            {
                // The second-grid flag is shown here. The grid name is selected below only when
                // one was stored; an empty name leaves the combo at the default InitPane chose.
                this.cbIsenable2ndXYGrid.Checked = true;
            }
            else
                this.cbIsenable2ndXYGrid.Checked = false;

            if (datumPar.XYGridFile2 != "")
            {
                bool flg = false;
                foreach (string item in cBXYGridFile2.Items)
                {
                    if (item.CompareTo(datumPar.XYGridFile2) == 0)
                    {
                        cBXYGridFile2.SelectedItem = datumPar.XYGridFile2;
                        flg = true;
                        break;
                    }
                }
                if (!flg)
                {
                    // An unknown name falls back to entry 0, the none placeholder. Selecting an
                    // entry raises cBXYGridFile2_SelectedIndexChanged, which stores the name and
                    // reads that grid's header into listXYGrid2.
                    cBXYGridFile2.SelectedIndex = 0;
                }
            }

            // True means every value was put on screen; false means part of the display was
            // skipped after an exception.
            return true;
        }

        /// <summary>
        /// 加载参数文件
        /// </summary>
        /// <param name="szDatumName">参数工程文件</param>
        /// <returns></returns>
        public bool LoadDatumFile(string szDatumName)
        {
             
            //判断名称是否为空
            if (!IsDatumNameLegal(szDatumName)) 
            {
                // Unlike ReadDatum, this calls datumPar.DataTextOut with a reader and false on the
                // existing datumPar instance, the same method the save paths call with a writer
                // and true. Only an empty name is rejected; a null name passes IsDatumNameLegal
                // and produces the path GeoPath\.dam.
                return false;
            }
            string szDatumFile = GeoPath + "\\" + szDatumName+".dam";
            try
            {
                //打开文件
                StreamReader reader = new StreamReader(szDatumFile);
                // Reading needs no writer, so null is passed in its place.
                StreamWriter writer = null;
                //从文件读数据结构
                datumPar.DataTextOut(writer, reader, false);
                reader.Close();
                // DatumName and IsSaved are updated only after the read returns; an exception
                // while opening or reading returns false with DatumName unchanged.
                DatumName = szDatumName;
                IsSaved = false;
                //显示数据
                ShowDatum();

                // ShowDatum's result is not passed on: true means the file was read, even if the
                // display stopped early.
                return true;
            }
            catch (Exception )
            {
                return false;
            }
        }

        /// <summary>
        /// 加载参数文件
        /// </summary>
        /// <param name="szDatumName"></param>
        /// <returns></returns>
        public bool LoadDatum(string szDatumName)
        {
            // Combines ReadDatum and ShowDatum. False means an empty name, a failed read or an
            // exception, while a failing ShowDatum still yields true because only the read decides
            // LoadIsOk.
            try
            {
                //文件名为空
                if (szDatumName == "")
                {
                    return false;
                }
                bool LoadIsOk = false;

                if (ReadDatum(szDatumName))
                {
                    ShowDatum();
                    LoadIsOk = true;
                }



                if (!LoadIsOk)
                {
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 保存界面参数到文件
        /// </summary>
        /// <returns></returns>
        public bool SaveDatumFromUI()
        {
            // Collects everything on screen into datumPar and then writes it to
            // GeoPath\<name>.dam, with the name taken from cBDatumNames. datumPar is updated
            // before the name and overwrite checks, so a refused or cancelled save still leaves
            // the in-memory parameters matching the screen.
            Issavefailed = false;
            try
            {

                //2012-10-29增加读取跨带网格文件信息============
                if (this.cbIsenable2ndXYGrid.Checked)
                {
                    // The second-grid checkbox and combo are copied only here. EnterValue does not
                    // copy them, so SaveDatumAs, SaveDatum and SaveDatumWithoutCheck write
                    // whatever datumPar already holds for them.
                    datumPar.IsEnable2ndXYGrid = 1;
                }
                else
                    datumPar.IsEnable2ndXYGrid = 0;

                // A combo text of three or more characters is kept as the file name, so "a.gr" is
                // stored while "ab" or an empty text becomes "".
                if (this.cBXYGridFile2.Text.Length>2)
                {
                    datumPar.XYGridFile2 = this.cBXYGridFile2.Text;
                }
                else
                    datumPar.XYGridFile2 = "";


                // Each radio pair maps to 0 for the first choice and 1 for the second, the same
                // mapping ShowDatum reads back.
                if (this.rbIsUseSimpleFormula.Checked)
                    datumPar.helmertformula = 0;
                else
                    datumPar.helmertformula = 1;


                if (this.rbIsUse1fFormula.Checked)
                    datumPar.e2formula = 0;
                else
                    datumPar.e2formula = 1;



                if (this.cbIsHdpowerProcessingmode.Checked)
                    datumPar.processingmode = 1;
                else
                    datumPar.processingmode = 0;



                // Flushes any floating editor still open on the convert, height, projection and
                // plane tabs, so a value typed but not yet confirmed by leaving its row is
                // included in the file.
                listConvert_EnterValue();
                ListHFix_EnterValue();
                listProjection_EnterValue();
                ListXYGrid_EnterValue();
                ListHFix_EnterValue();
                // Only an empty name is refused. Characters invalid in file names pass this check
                // and fail when the writer is created, which the inner catch reports.
                if (!IsDatumNameLegal(cBDatumNames.Text))
                {
                    MessageBox.Show(Resource.IDS_SELECT_COUNTRY, "Datum");
                    this.Issavefailed = true;
                    return false;
                }
                string szDatumName = cBDatumNames.Text;
                // For example, GeoPath "Geo" and the name "Demo" give "Geo\Demo.dam".
                string szDatumFile = GeoPath + "\\" + szDatumName +".dam";
                Boolean fileExit = false;
                fileExit = System.IO.File.Exists(szDatumFile);
                if (fileExit)
                {
                    string str = cBDatumNames.Text + Resource.IDS_FILE_EXIST;
                    // The question defaults to Cancel (Button2), so pressing Enter keeps the
                    // existing file.
                    if (MessageBox.Show(str, "Overwrite?", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                    {
                        this.Issavefailed = true;
                        return false;
                    }
                }

                // A write failure is reported here and ends the method with false.
                try
                {


                    // The writer creates the file or truncates an existing one, and DataTextOut,
                    // called with the writer and true, writes datumPar into it.
                    StreamWriter writer = new StreamWriter(szDatumFile);

                    StreamReader reader = null;
                    //保存文件
                    datumPar.DataTextOut(writer, reader, true);
                    //关闭
                    writer.Close();
                }
                catch (Exception )
                {
                    MessageBox.Show(Resource.IDS_SAVE_FAIL, "Dataum",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return false;
                }

                // DatumName follows the name box only after the write succeeded.
                DatumName = cBDatumNames.Text;

                //参数文件拷贝到指定的工程目录
                if (System.IO.Directory.Exists(ProjPath)
                    && ProjPath != GeoPath)
                {
                    try
                    {
                        // The copy keeps the same file name in ProjPath and overwrites an older
                        // copy. A copy failure is shown, but the method still returns true because
                        // the GeoPath file was written.
                        File.Copy(szDatumFile, ProjPath + "\\" + DatumName + ".dam", true);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("File.Copy" + ex.Message);
                    }
                }

                // IsSaved becomes true only after the write and any copy attempt have finished.
                IsSaved = true;

                return true;

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("SaveDatumFromUI"+ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 保存文件没有检验过程
        /// </summary>
        /// <returns></returns>
        public bool SaveDatumWithoutCheck()
        {
            // Performs the same write as SaveDatumFromUI but collects no screen state and does not
            // ask before overwriting. It writes datumPar as it currently is under the name in
            // cBDatumNames, so pending editor values are included only if EnterValue ran first.
            try
            {
                if (!IsDatumNameLegal(cBDatumNames.Text))
                {
                    MessageBox.Show(Resource.IDS_SELECT_COUNTRY, "Datum");
                    return false;
                }
                string szDatumName = cBDatumNames.Text;
                string szDatumFile = GeoPath + "\\" + szDatumName+".dam";
                try
                {

                    StreamWriter writer = new StreamWriter(szDatumFile);

                    StreamReader reader = null;

                    datumPar.DataTextOut(writer, reader, true);

                    writer.Close();
                }
                catch (Exception )
                {
                    MessageBox.Show(Resource.IDS_SAVE_FAIL, "Dataum",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return false;
                }

                // DatumName follows the name box only after a successful write.
                DatumName = cBDatumNames.Text;
                //参数文件拷贝到指定的工程目录
                if (System.IO.Directory.Exists(ProjPath))
                {
                    try
                    {
                        // Copy errors are ignored without a message, and the copy is attempted
                        // even when ProjPath is the same folder as GeoPath.
                        File.Copy(szDatumFile, ProjPath + "\\" + DatumName + ".dam", true);
                    }
                    catch (Exception )
                    {
                    }
                }
                // This path sets IsSaved; SaveDatum and SaveDatumAs leave it unchanged.
                IsSaved = true;

                return true;
            }
            catch
            {
                return false;
            }
        }
        
        /// <summary>
        /// 保存文件
        /// </summary>
        /// <returns></returns>
        public bool SaveDatum()
        {
            // Writes datumPar to the file named by DatumName rather than by the name box. There is
            // no name check, no overwrite prompt and no flush of open editors, so it re-saves the
            // current file as datumPar holds it.
            try
            {
                // IsDatumNameLegal is not consulted here, so an empty DatumName yields a path
                // ending in "\.dam".
                string szDatumFile = GeoPath + "\\" + DatumName + ".dam";
                try
                {
                    //打开文件
                    StreamWriter writer = new StreamWriter(szDatumFile);

                    StreamReader reader = null;
                    //保存文件
                    datumPar.DataTextOut(writer, reader, true);
                    //关闭
                    writer.Close();
                }
                catch (Exception )
                {
                    MessageBox.Show(Resource.IDS_SAVE_FAIL, "Dataum",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return false;
                }

                //参数文件拷贝到指定的工程目录
                if (System.IO.Directory.Exists(ProjPath))
                {
                    try
                    {
                        // A copy failure is shown with the "SaveDatum File.Copy" prefix but still
                        // returns true; the outer catch shows other failures with the same prefix.
                        File.Copy(szDatumFile, ProjPath + "\\" + DatumName + ".dam", true);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("SaveDatum File.Copy" + ex.Message);
                    }
                }

                // IsSaved is not changed here, so a host tracking it must set it after a true
                // return.
                return true;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("SaveDatum File.Copy" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 判断工程文件名称是否为空
        /// </summary>
        /// <param name="strName"></param>
        /// <returns></returns>
        public bool IsDatumNameLegal(string strName)
        {
            // Only the exact empty string is rejected; null, whitespace and names containing path
            // characters all count as legal.
            if (strName == "")
            {
                return false;
            }
            else
            {
                return true;
            }
        }


        /// <summary>
        /// 另存文件
        /// </summary>
        /// <returns></returns>
        public bool SaveDatumAs(string szFullDatumName)
        {
            try
            {
                // EnterValue runs before the name check, so datumPar and DatumName take the screen
                // values even when the save is refused or cancelled. DatumName then holds the name
                // box text and becomes szFullDatumName only after a successful write.
                EnterValue();
                if (!IsDatumNameLegal(szFullDatumName))
                {
                    MessageBox.Show(Resource.IDS_SELECT_COUNTRY, "Datum");
                    return false;
                }
                string szDatumFile;
                // The argument is treated as a bare name: the folder and ".dam" are added here, so
                // "Demo" with GeoPath "Geo" gives "Geo\Demo.dam".
                szDatumFile = GeoPath + "\\" + szFullDatumName + ".dam";
                System.IO.StreamWriter writer;
                if (System.IO.File.Exists(szDatumFile))
                {
                    string fileName = szFullDatumName + Resource.IDS_FILE_EXIST;
                    // The overwrite question defaults to Cancel; cancelling returns false without
                    // touching the file.
                    if (MessageBox.Show(fileName, "Datum", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                    {
                        return false;
                    }
                }
                try
                {

                    writer = new System.IO.StreamWriter(szDatumFile);

                    System.IO.StreamReader reader = null;

                    datumPar.DataTextOut(writer, reader, true);

                    writer.Close();
                }
                catch (Exception )
                {
                    MessageBox.Show(Resource.IDS_SAVE_FAIL, "Dataum",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return false;
                }
                DatumName = szFullDatumName;
                //参数文件拷贝到指定的工程目录
                if (System.IO.Directory.Exists(ProjPath))
                {
                    try
                    {
                        // Copy errors are ignored here without a message, and the method still
                        // returns true.
                        File.Copy(szDatumFile, ProjPath + "\\" + DatumName + ".dam", true);
                    }
                    catch (Exception )
                    {
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }


        #endregion

        #region 控件事件

        /// <summary>
        /// 投影ComboBox选择事件  事件响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cBSEllipse_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores the chosen index as the source ellipsoid and shows that entry's A and F from
            // tempPar. An index of -1 makes the array access throw.
            datumPar.SouceEllips = cBSEllipse.SelectedIndex;
            textSA.Text = tempPar.pEllipser[cBSEllipse.SelectedIndex].A.ToString();
            textSF.Text = tempPar.pEllipser[cBSEllipse.SelectedIndex].F.ToString();
            IsSaved = false;
        }
        private void cBDEllipse_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same for the target ellipsoid; both handlers clear IsSaved even when the change
            // comes from loading rather than from the user.
            datumPar.LocalEllips = cBDEllipse.SelectedIndex;
            textDA.Text = tempPar.pEllipser[cBDEllipse.SelectedIndex].A.ToString();
            textDF.Text = tempPar.pEllipser[cBDEllipse.SelectedIndex].F.ToString();
            IsSaved = false;
        }
        private void cBProjection_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any value still open in the floating editor is committed first, against the old
            // model's rows, because the rows are about to be cleared.
            listProjection_EnterValue();
            textInput.Visible = false;
            cbTrueOrFlase.Visible = false;
            listProjection.Items.Clear();
            // Every candidate row is built on each call, labelled with its resource string and
            // showing the current PPs value; the switch then adds only the rows the model uses.
            // The label text is what the commit and selection code matches to find the field to
            // write.
            ListViewItem itemLo = new ListViewItem(Resource.IDS_PROJPAR_LO);
            itemLo.SubItems.Add(datumPar.PPs.szLo);
            ListViewItem itemBc = new ListViewItem(Resource.IDS_PROJPAR_BC);
            itemBc.SubItems.Add(datumPar.PPs.szBc);
            ListViewItem itemNF = new ListViewItem(Resource.IDS_PROJPAR_NF);
            itemNF.SubItems.Add(datumPar.PPs.NF.ToString());
            ListViewItem itemEF = new ListViewItem(Resource.IDS_PROJPAR_EF);
            itemEF.SubItems.Add(datumPar.PPs.EF.ToString());
            ListViewItem itemKo = new ListViewItem(Resource.IDS_PROJPAR_KO);
            itemKo.SubItems.Add(datumPar.PPs.Ko.ToString());
            ListViewItem itemPH = new ListViewItem(Resource.IDS_PROJPAR_PH);
            itemPH.SubItems.Add(datumPar.PPs.PH.ToString());
            ListViewItem itemBO = new ListViewItem(Resource.IDS_PROJPAR_BO);
            itemBO.SubItems.Add(datumPar.PPs.szBo);
            ListViewItem itemB1 = new ListViewItem(Resource.IDS_PROJPAR_B1);
            itemB1.SubItems.Add(datumPar.PPs.szB1);
            ListViewItem itemB2 = new ListViewItem(Resource.IDS_PROJPAR_B2);
            itemB2.SubItems.Add(datumPar.PPs.szB2);
            ListViewItem itemB1_Oblique = new ListViewItem(Resource.IDS_PROJPAR_B1_Oblique);
            // The oblique rows carry their own labels but show and write the same PPs.szB1 and
            // szB2 as the B1 and B2 rows, so both pairs always agree.
            itemB1_Oblique.SubItems.Add(datumPar.PPs.szB1);
            ListViewItem itemB2_Oblique = new ListViewItem(Resource.IDS_PROJPAR_B2_Oblique);
            itemB2_Oblique.SubItems.Add(datumPar.PPs.szB2);
            ListViewItem itemAdd = new ListViewItem(Resource.IDS_PROJPAR_ADD);
            // bool.ToString gives "True" or "False", which the selection handler maps back to
            // combo index 0 for true.
            itemAdd.SubItems.Add(datumPar.PPs.bAdd.ToString());
            ListViewItem itemNorth = new ListViewItem(Resource.IDS_PROJPAR_NORTH);
            itemNorth.SubItems.Add(datumPar.PPs.North.ToString());
            ListViewItem itemEath = new ListViewItem(Resource.IDS_PROJPAR_EATH);
            itemEath.SubItems.Add(datumPar.PPs.Eath.ToString());
            // The combo index is cast straight to Coord.ProjectionEnum, so InitProjection must add
            // its items in the enum's order. An index with no case, such as -1, adds only the
            // three trailing true/false rows.
            switch ((Coord.ProjectionEnum)cBProjection.SelectedIndex)
            {
                //高斯3度带投影 
                case Coord.ProjectionEnum.proGaussx3:
                    {
                        // Row order matters because CBProjectionListUpdate writes values by
                        // position; for the Gauss models row 4 is Bc and row 5 is Ko.
                        listProjection.Items.Add(itemLo);//中央子午线
                        listProjection.Items.Add(itemNF);
                        listProjection.Items.Add(itemEF);
                        listProjection.Items.Add(itemPH);
                        listProjection.Items.Add(itemBc);//基准纬度
                        listProjection.Items.Add(itemKo);
                    }
                    break;

                //高斯6度带投影 
                case Coord.ProjectionEnum.proGaussx6:
                    {
                        listProjection.Items.Add(itemLo);
                        listProjection.Items.Add(itemNF);
                        listProjection.Items.Add(itemEF);
                        listProjection.Items.Add(itemPH);
                        listProjection.Items.Add(itemBc);
                        listProjection.Items.Add(itemKo);
                    }
                    break;

                //高斯任意投影 
                case Coord.ProjectionEnum.proGaussxUser:
                    {
                        listProjection.Items.Add(itemLo);
                        listProjection.Items.Add(itemNF);
                        listProjection.Items.Add(itemEF);
                        listProjection.Items.Add(itemPH);
                        listProjection.Items.Add(itemBc);
                        listProjection.Items.Add(itemKo);
                    }
                    break;

                // Mercator takes the Bo row where the Gauss models take Bc, keeping the same six
                // positions.
                case Coord.ProjectionEnum.proMercator:
                    {
                        listProjection.Items.Add(itemLo);
                        listProjection.Items.Add(itemNF);
                        listProjection.Items.Add(itemEF);
                        listProjection.Items.Add(itemPH);
                        listProjection.Items.Add(itemBO);
                        listProjection.Items.Add(itemKo);
                    }
                    break;

                //UTM投影 
                case Coord.ProjectionEnum.proUTM:
                    {
                        listProjection.Items.Add(itemLo);
                        listProjection.Items.Add(itemNF);
                        listProjection.Items.Add(itemEF);
                        listProjection.Items.Add(itemBc);
                        listProjection.Items.Add(itemKo);
                    }
                    break;

                //Stm投影 
                case Coord.ProjectionEnum.proSTM:
                    {
                        listProjection.Items.Add(itemLo);
                        listProjection.Items.Add(itemNF);
                        listProjection.Items.Add(itemEF);
                        listProjection.Items.Add(itemBc);
                        listProjection.Items.Add(itemKo);
                    }
                    break;

                //Labert1CCP投影 
                case Coord.ProjectionEnum.proLabert1CCP:
                    {
                        listProjection.Items.Add(itemLo);
                        listProjection.Items.Add(itemNF);
                        listProjection.Items.Add(itemEF);
                        listProjection.Items.Add(itemBO);//基准纬度:三个数据，如2839' 30" 00（负数）
                        listProjection.Items.Add(itemKo);
                    }
                    break;

                //Labert2CCP投影 
                case Coord.ProjectionEnum.proLabert2CCP:
                    {
                        listProjection.Items.Add(itemLo);
                        listProjection.Items.Add(itemNF);
                        listProjection.Items.Add(itemEF);
                        listProjection.Items.Add(itemBO);
                        listProjection.Items.Add(itemB1);
                        listProjection.Items.Add(itemB2);
                        listProjection.Items.Add(itemKo);

                    }
                    break;

                //Stereo投影 
                case Coord.ProjectionEnum.proStereo:
                    {
                        listProjection.Items.Add(itemLo);
                        listProjection.Items.Add(itemNF);
                        listProjection.Items.Add(itemEF);
                        listProjection.Items.Add(itemBO);
                        listProjection.Items.Add(itemKo);
                    }
                    break;

                //mecator--Oblique
                //mecator--HotineOblique
                case Coord.ProjectionEnum.mecator_Oblique:
                case Coord.ProjectionEnum.mecator_HotineOblique:
                    {
                        // Both oblique models share these seven rows. CBProjectionListUpdate has
                        // no case for them, so after ShowDatum their values are the ones placed
                        // here.
                        listProjection.Items.Add(itemLo);
                        listProjection.Items.Add(itemNF);
                        listProjection.Items.Add(itemEF);
                        listProjection.Items.Add(itemBO);
                        listProjection.Items.Add(itemKo);
                        listProjection.Items.Add(itemB1_Oblique);
                        listProjection.Items.Add(itemB2_Oblique);
                    }
                    break;
                //the doubleStere
                case Coord.ProjectionEnum.doubleStero:
                    {
                        listProjection.Items.Add(itemLo);
                        listProjection.Items.Add(itemNF);
                        listProjection.Items.Add(itemEF);
                        listProjection.Items.Add(itemBO);
                        listProjection.Items.Add(itemKo);
                    }
                    break;
            }
            // The three true/false rows always come last, whatever the model, and like every row
            // they are matched by label text, not by position.
            listProjection.Items.Add(itemAdd);
            listProjection.Items.Add(itemNorth);
            listProjection.Items.Add(itemEath);
            listProjection.Refresh();
            // ProjModel follows the combo only here, so any change to cBProjection.SelectedIndex
            // also updates datumPar and clears IsSaved.
            datumPar.ProjModel = cBProjection.SelectedIndex;
            IsSaved = false;
        }
        private void cBConvert_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Commits the open convert editor against the old rows before they are cleared.
            listConvert_EnterValue();
            textCInput.Visible = false;
            textCInput.Text = "";
            listConvert.Items.Clear();
            // Index 0 is the none entry and 1 to 3 are the three models in InitConvert's order;
            // the cast to Coord.ConvertEnum relies on the combo following the enum order.
            switch ((Coord.ConvertEnum)cBConvert.SelectedIndex)
            {
                case Coord.ConvertEnum.cvBursa:
                case Coord.ConvertEnum.cvModensky:
                case Coord.ConvertEnum.cvOnetouch:
                    {
                        // The three models share one set of seven rows in the fixed order DX, DY,
                        // DZ, WX, WY, WZ, K, which cBConvertListUpdate and btLoad7Para_Click
                        // address as rows 0 to 6.
                        ListViewItem itemDX = new ListViewItem(Resource.IDS_CONVERTPAR_DX);
                        itemDX.SubItems.Add(datumPar.SPs.DX.ToString());
                        ListViewItem itemDY = new ListViewItem(Resource.IDS_CONVERTPAR_DY);
                        itemDY.SubItems.Add(datumPar.SPs.DY.ToString());
                        ListViewItem itemDZ = new ListViewItem(Resource.IDS_CONVERTPAR_DZ);
                        itemDZ.SubItems.Add(datumPar.SPs.DZ.ToString());
                        ListViewItem itemWX = new ListViewItem(Resource.IDS_CONVERTPAR_WX);
                        itemWX.SubItems.Add(datumPar.SPs.sWX.ToString());
                        ListViewItem itemWY = new ListViewItem(Resource.IDS_CONVERTPAR_WY);
                        itemWY.SubItems.Add(datumPar.SPs.sWY.ToString());
                        ListViewItem itemWZ = new ListViewItem(Resource.IDS_CONVERTPAR_WZ);
                        itemWZ.SubItems.Add(datumPar.SPs.sWZ.ToString());
                        ListViewItem itemK = new ListViewItem(Resource.IDS_CONVERTPAR_K);
                        itemK.SubItems.Add(datumPar.SPs.K.ToString());
                        listConvert.Items.Add(itemDX);
                        listConvert.Items.Add(itemDY);
                        listConvert.Items.Add(itemDZ);
                        listConvert.Items.Add(itemWX);
                        listConvert.Items.Add(itemWY);
                        listConvert.Items.Add(itemWZ);
                        listConvert.Items.Add(itemK);
                        break;
                    }

                // With no model the list stays empty, and the editors do nothing because they
                // require an index above 0.
                case Coord.ConvertEnum.cvNone:
                    break;
            }
            listConvert.Refresh();
            datumPar.ConvertModel = cBConvert.SelectedIndex;
            IsSaved = false;
        }
        private void cBPane_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Commits the open plane editor against the old model's rows before they are cleared.
            ListXYGrid_EnterValue();
            listXYGrid.Items.Clear();
            textPInput.Visible = false;
            textPInput.Text = "";
            // The index is cast to Coord.PaneEnum, and the numeric checks elsewhere follow the
            // same order: 1 peFour, 2 peTGO, 3 peGrid, 4 peFreePane.
            switch ((Coord.PaneEnum)cBPane.SelectedIndex)
            {
                //None 
                case Coord.PaneEnum.peNone:
                    {
                        // The grid file label and combo are visible only in grid mode; every other
                        // branch hides them.
                        labelPane.Visible = false;
                        cBXYGridFile.Visible = false;
                        break;
                    }
                //Four 
                case Coord.PaneEnum.peFour:
                    {
                        // The four-parameter rows go in as DX, DY, T, K, the positions
                        // cBPaneListUpdate and btLoad4Para_Click write to; T is added before K
                        // although K is created first.
                        ListViewItem itemDX = new ListViewItem(Resource.IDS_PANEPAR_DX);
                        itemDX.SubItems.Add(datumPar.FPs.DX.ToString());
                        ListViewItem itemDY = new ListViewItem(Resource.IDS_PANEPAR_DY);
                        itemDY.SubItems.Add(datumPar.FPs.DY.ToString());
                        ListViewItem itemK = new ListViewItem(Resource.IDS_PANEPAR_K);
                        itemK.SubItems.Add(datumPar.FPs.K.ToString());
                        ListViewItem itemT = new ListViewItem(Resource.IDS_PANEPAR_T);
                        itemT.SubItems.Add(datumPar.FPs.szT);
                        labelPane.Visible = false;
                        cBXYGridFile.Visible = false;
                        listXYGrid.Items.Add(itemDX);
                        listXYGrid.Items.Add(itemDY);
                        listXYGrid.Items.Add(itemT);
                        listXYGrid.Items.Add(itemK);
                        break;
                    }
                //Pane 
                case Coord.PaneEnum.peTGO:
                    {
                        ListViewItem itemDX = new ListViewItem(Resource.IDS_PANE_TGOPANE_DX);
                        itemDX.SubItems.Add(datumPar.TFPs.DX.ToString());
                        ListViewItem itemDY = new ListViewItem(Resource.IDS_PANE_TGOPANE_DY);
                        itemDY.SubItems.Add(datumPar.TFPs.DY.ToString());
                        ListViewItem itemK = new ListViewItem(Resource.IDS_PANE_TGOPANE_K);
                        itemK.SubItems.Add(datumPar.TFPs.K.ToString());
                        ListViewItem itemT = new ListViewItem(Resource.IDS_PANE_TGOPANE_T);
                        itemT.SubItems.Add(datumPar.TFPs.szT);
                        ListViewItem itemX0 = new ListViewItem(Resource.IDS_PANE_TGOPANE_X0);
                        itemX0.SubItems.Add(datumPar.TFPs.X0.ToString());
                        ListViewItem itemY0 = new ListViewItem(Resource.IDS_PANE_TGOPANE_Y0);
                        itemY0.SubItems.Add(datumPar.TFPs.Y0.ToString());
                        labelPane.Visible = false;
                        cBXYGridFile.Visible = false;
                        listXYGrid.Items.Add(itemDX);
                        listXYGrid.Items.Add(itemDY);
                        listXYGrid.Items.Add(itemT);
                        listXYGrid.Items.Add(itemK);
                        listXYGrid.Items.Add(itemX0);
                        listXYGrid.Items.Add(itemY0);
                        break;
                    }
                //Grid 
                case Coord.PaneEnum.peGrid:
                    {
                        // Grid mode shows nine header rows in the order ShowXYGridHead fills by
                        // position: name, GLAMN, GLAMX, GLOMN, GLOMX, DLA, DLO, NLA, NLO.
                        // listXYGrid_SelectedIndexChanged opens no editor for them.
                        ListViewItem itemName = new ListViewItem(Resource.IDS_PANEGRID_NAME);
                        itemName.SubItems.Add(datumPar.pHFixGrid.Name);
                        ListViewItem itemGLAMN = new ListViewItem(Resource.IDS_PANEGRID_GLAMN);
                        itemGLAMN.SubItems.Add(datumPar.pHFixGrid.GLAMN.ToString());
                        ListViewItem itemGLAMX = new ListViewItem(Resource.IDS_PANEGRID_GLAMX);
                        itemGLAMX.SubItems.Add(datumPar.pHFixGrid.GLAMX.ToString());
                        ListViewItem itemGLOMN = new ListViewItem(Resource.IDS_PANEGRID_GLOMN);
                        itemGLOMN.SubItems.Add(datumPar.pHFixGrid.GLOMN.ToString());
                        ListViewItem itemGLOMX = new ListViewItem(Resource.IDS_PANEGRID_GLOMX);
                        itemGLOMX.SubItems.Add(datumPar.pHFixGrid.GLOMX.ToString());
                        ListViewItem itemNLA = new ListViewItem(Resource.IDS_PANEGRID_NLA);
                        itemNLA.SubItems.Add(datumPar.pHFixGrid.NLA.ToString());
                        ListViewItem itemNLO = new ListViewItem(Resource.IDS_PANEGRID_NLO);
                        itemNLO.SubItems.Add(datumPar.pHFixGrid.NLO.ToString());
                        ListViewItem itemDLA = new ListViewItem(Resource.IDS_PANEGRID_DLA);
                        itemDLA.SubItems.Add(datumPar.pHFixGrid.DLA.ToString());
                        ListViewItem itemDLO = new ListViewItem(Resource.IDS_PANEGRID_DLO);
                        itemDLO.SubItems.Add(datumPar.pHFixGrid.DLO.ToString());
                        labelPane.Visible = true;
                        cBXYGridFile.Visible = true;
                        listXYGrid.Items.Add(itemName);
                        listXYGrid.Items.Add(itemGLAMN);
                        listXYGrid.Items.Add(itemGLAMX);
                        listXYGrid.Items.Add(itemGLOMN);
                        listXYGrid.Items.Add(itemGLOMX);
                        listXYGrid.Items.Add(itemDLA);
                        listXYGrid.Items.Add(itemDLO);
                        listXYGrid.Items.Add(itemNLA);
                        listXYGrid.Items.Add(itemNLO);
                        // When selecting entry 0, the none placeholder, changes the selection,
                        // cBXYGridFile_SelectedIndexChanged stores that entry as XYGridFile and
                        // reads its header; ShowDatum afterwards reselects the saved file.
                        if (cBXYGridFile.Items.Count > 0)
                        {
                            cBXYGridFile.SelectedIndex = 0;

                        }
                        break;
                    }
                //FreePane 
                case Coord.PaneEnum.peFreePane:
                    {
                        ListViewItem itemDX = new ListViewItem(Resource.IDS_PANE_TGOPANE_DX);
                        itemDX.SubItems.Add(datumPar.FFPs.DX.ToString());
                        ListViewItem itemDY = new ListViewItem(Resource.IDS_PANE_TGOPANE_DY);
                        itemDY.SubItems.Add(datumPar.FFPs.DY.ToString());
                        ListViewItem itemK = new ListViewItem(Resource.IDS_PANE_TGOPANE_K);
                        itemK.SubItems.Add(datumPar.FFPs.K.ToString());
                        ListViewItem itemT = new ListViewItem(Resource.IDS_PANE_TGOPANE_T);
                        itemT.SubItems.Add(datumPar.FFPs.szT);
                        ListViewItem itemX0 = new ListViewItem(Resource.IDS_PANE_TGOPANE_X0);
                        itemX0.SubItems.Add(datumPar.FFPs.X0.ToString());
                        ListViewItem itemY0 = new ListViewItem(Resource.IDS_PANE_TGOPANE_Y0);
                        itemY0.SubItems.Add(datumPar.FFPs.Y0.ToString());
                        labelPane.Visible = false;
                        cBXYGridFile.Visible = false;
                        listXYGrid.Items.Add(itemDX);
                        listXYGrid.Items.Add(itemDY);
                        listXYGrid.Items.Add(itemT);
                        listXYGrid.Items.Add(itemK);
                        listXYGrid.Items.Add(itemX0);
                        listXYGrid.Items.Add(itemY0);
                        break;
                    }
            }
            listXYGrid.Refresh();
            datumPar.PaneModel = cBPane.SelectedIndex;
            IsSaved = false;
        }
        private void cBHeightFix_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Commits the open height editor against the old model's rows before they are cleared.
            ListHFix_EnterValue();
            listHFix.Items.Clear();
            textHInput.Visible = false;
            textHInput.Text = "";
            // The index is cast to Coord.HighEnum, and the numeric checks elsewhere follow the
            // same order: 1 pfPars, 2 pfTGO, 3 pfGrid, 4 pfFree.
            switch ((Coord.HighEnum)cBHeightFix.SelectedIndex)
            {
                //不做高程异常 
                case Coord.HighEnum.pfNone:
                    {
                        labelHModel.Visible = false;
                        cBHCaluse.Visible = false;
                        cBHFixFile.Visible = false;
                        break;
                    }
                //Pars 模式 
                case Coord.HighEnum.pfPars:
                    {
                        labelHModel.Visible = true;
                        cBHCaluse.Visible = true;
                        // The pars model has no rows of its own. The sub-model combo is restored
                        // from HFixModel, and its handler is called directly because assigning an
                        // unchanged index raises no event; that handler builds the A to F rows.
                        cBHCaluse.SelectedIndex = datumPar.HFixModel;
                        cBHCaluse_SelectedIndexChanged(this, e);
                        cBHFixFile.Visible = false;
                        break;
                    }
                //Sanjiao 
                case Coord.HighEnum.pfTGO:
                    {
                        // The TGO rows H0, Kb, Kl, N0 and E0 are written back by
                        // ListHFix_EnterValue and listHFix_SelectedIndexChanged, which match these
                        // labels.
                        ListViewItem itemH0 = new ListViewItem(Resource.IDS_HFIX_TGO_H0);
                        itemH0.SubItems.Add(datumPar.THPs.H0.ToString());
                        ListViewItem itemKb = new ListViewItem(Resource.IDS_HFIX_TGO_Kb);
                        itemKb.SubItems.Add(datumPar.THPs.Kb.ToString());
                        ListViewItem itemKl = new ListViewItem(Resource.IDS_HFIX_TGO_Kl);
                        itemKl.SubItems.Add(datumPar.THPs.Kl.ToString());
                        ListViewItem itemN0 = new ListViewItem(Resource.IDS_HFIX_TGO_N0);
                        itemN0.SubItems.Add(datumPar.THPs.N0.ToString());
                        ListViewItem itemE0 = new ListViewItem(Resource.IDS_HFIX_TGO_E0);
                        itemE0.SubItems.Add(datumPar.THPs.E0.ToString());
                        labelHModel.Visible = false;
                        cBHCaluse.Visible = false;
                        cBHFixFile.Visible = false;
                        listHFix.Items.Add(itemH0);
                        listHFix.Items.Add(itemKb);
                        listHFix.Items.Add(itemKl);
                        listHFix.Items.Add(itemN0);
                        listHFix.Items.Add(itemE0);
                        break;
                    }
                //Grid 
                case Coord.HighEnum.pfGrid:
                    {
                        // The grid header rows go in the order ShowHGridHead fills by position;
                        // bounds and spacing show the text fields (szGLAMN and so on), while NLA
                        // and NLO show numbers.
                        ListViewItem itemName = new ListViewItem(Resource.IDS_HGRID_NAME);
                        itemName.SubItems.Add(datumPar.pHFixGrid.Name);
                        ListViewItem itemNLAMN = new ListViewItem(Resource.IDS_HGRID_GLAMN);
                        itemNLAMN.SubItems.Add(datumPar.pHFixGrid.szGLAMN);
                        ListViewItem itemNLAMX = new ListViewItem(Resource.IDS_HGRID_GLAMX);
                        itemNLAMX.SubItems.Add(datumPar.pHFixGrid.szGLAMX);
                        ListViewItem itemNLOMN = new ListViewItem(Resource.IDS_HGRID_GLOMN);
                        itemNLOMN.SubItems.Add(datumPar.pHFixGrid.szGLOMN);
                        ListViewItem itemNLOMX = new ListViewItem(Resource.IDS_HGRID_GLOMX);
                        itemNLOMX.SubItems.Add(datumPar.pHFixGrid.szGLOMX);
                        ListViewItem itemNLA = new ListViewItem(Resource.IDS_HGRID_NLA);
                        itemNLA.SubItems.Add(datumPar.pHFixGrid.NLA.ToString());
                        ListViewItem itemNLO = new ListViewItem(Resource.IDS_HGRID_NLO);
                        itemNLO.SubItems.Add(datumPar.pHFixGrid.NLO.ToString());
                        ListViewItem itemDLA = new ListViewItem(Resource.IDS_HGRID_DLA);
                        itemDLA.SubItems.Add(datumPar.pHFixGrid.szDLA);
                        ListViewItem itemDLO = new ListViewItem(Resource.IDS_HGRID_DLO);
                        itemDLO.SubItems.Add(datumPar.pHFixGrid.szDLO);
                        // labelHModel stays visible as in pars mode, with cBHFixFile shown in
                        // place of cBHCaluse.
                        labelHModel.Visible = true;
                        cBHCaluse.Visible = false;
                        cBHFixFile.Visible = true;
                        listHFix.Items.Add(itemName);
                        listHFix.Items.Add(itemNLAMN);
                        listHFix.Items.Add(itemNLAMX);
                        listHFix.Items.Add(itemNLOMN);
                        listHFix.Items.Add(itemNLOMX);
                        listHFix.Items.Add(itemDLA);
                        listHFix.Items.Add(itemDLO);
                        listHFix.Items.Add(itemNLA);
                        listHFix.Items.Add(itemNLO);
                        // When selecting the none entry changes the selection,
                        // cBHFixFile_SelectedIndexChanged clears datumPar.HGridFile.
                        if (cBHFixFile.Items.Count > 0)
                        {
                            cBHFixFile.SelectedIndex = 0;
                        }
                        break;
                    }
                //FreeHFix 
                case Coord.HighEnum.pfFree:
                    {
                        ListViewItem itemH0 = new ListViewItem(Resource.IDS_HFIX_FREE_H0);
                        itemH0.SubItems.Add(datumPar.FHPs.H0.ToString());
                        ListViewItem itemKb = new ListViewItem(Resource.IDS_HFIX_FREE_Kb);
                        itemKb.SubItems.Add(datumPar.FHPs.Kb.ToString());
                        ListViewItem itemKl = new ListViewItem(Resource.IDS_HFIX_FREE_Kl);
                        itemKl.SubItems.Add(datumPar.FHPs.Kl.ToString());
                        ListViewItem itemB0 = new ListViewItem(Resource.IDS_HFIX_FREE_B0);
                        itemB0.SubItems.Add(datumPar.FHPs.szB0);
                        ListViewItem itemL0 = new ListViewItem(Resource.IDS_HFIX_FREE_L0);
                        itemL0.SubItems.Add(datumPar.FHPs.szL0);
                        labelHModel.Visible = false;
                        cBHCaluse.Visible = false;
                        cBHFixFile.Visible = false;
                        listHFix.Items.Add(itemH0);
                        listHFix.Items.Add(itemKb);
                        listHFix.Items.Add(itemKl);
                        listHFix.Items.Add(itemB0);
                        listHFix.Items.Add(itemL0);
                        break;
                    }
            }
            listHFix.Refresh();
            datumPar.HeightModel = cBHeightFix.SelectedIndex;
            IsSaved = false;
        }
        private void cBHCaluse_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Acts only while the height model is pars (index 1), so selecting HFixModel during
            // InitHFixCalus or ShowDatum under another height model leaves the list alone.
            if (cBHeightFix.SelectedIndex == 1)
            {
                listHFix.Items.Clear();
                ListViewItem itemA = new ListViewItem("A");
                itemA.SubItems.Add(datumPar.HPs.A.ToString());
                ListViewItem itemB = new ListViewItem("B");
                itemB.SubItems.Add(datumPar.HPs.B.ToString());
                ListViewItem itemC = new ListViewItem("C");
                itemC.SubItems.Add(datumPar.HPs.C.ToString());
                ListViewItem itemD = new ListViewItem("D");
                itemD.SubItems.Add(datumPar.HPs.D.ToString());
                ListViewItem itemE = new ListViewItem("E");
                itemE.SubItems.Add(datumPar.HPs.E.ToString());
                ListViewItem itemF = new ListViewItem("F");
                itemF.SubItems.Add(datumPar.HPs.F.ToString());
                textHInput.Visible = false;
                textHInput.Text = "";
                // The cast to Coord.HFixEnum follows InitHFixCalus' order. hfABC shows only A,
                // hfABCD shows A to C and hfABCDEF shows all six, and cBHCaluseListUpdate writes
                // to the same positions.
                switch ((Coord.HFixEnum)cBHCaluse.SelectedIndex)
                {
                    case Coord.HFixEnum.hfABC:
                        {
                            listHFix.Items.Add(itemA);
                            break;
                        }
                    case Coord.HFixEnum.hfABCD:
                        {
                            listHFix.Items.Add(itemA);
                            listHFix.Items.Add(itemB);
                            listHFix.Items.Add(itemC);
                            break;
                        }
                    case Coord.HFixEnum.hfABCDEF:
                        {
                            listHFix.Items.Add(itemA);
                            listHFix.Items.Add(itemB);
                            listHFix.Items.Add(itemC);
                            listHFix.Items.Add(itemD);
                            listHFix.Items.Add(itemE);
                            listHFix.Items.Add(itemF);
                            break;
                        }
                    case Coord.HFixEnum.hfNone:
                        break;
                }
                listHFix.Refresh();
                datumPar.HFixModel = cBHCaluse.SelectedIndex;
                IsSaved = false;
            }
        }
        private void cBXYGridFile_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Acts only in grid mode (index 3). Any entry, including entry 0, is stored as
            // XYGridFile; DatumReader.GetXYGridHead then updates datumPar, passed by ref, from
            // that file in GeoPath, and ShowXYGridHead shows pXYGrid in rows 0 to 8.
            if (cBXYGridFile.SelectedIndex != -1 && cBPane.SelectedIndex == 3)
            {
                datumPar.XYGridFile = cBXYGridFile.SelectedItem.ToString();
                //获得平面格网头文件信息
                DatumReader.GetXYGridHead(GeoPath, ref datumPar);
                //上面函数修改了值，更新参数显示
                ShowXYGridHead();
                IsSaved = false;
            }
        }
        private void cBHFixFile_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Acts only in grid mode (index 3). Entry 0, the none placeholder, clears HGridFile
            // instead of reading a header, so a grid height model with no file saves an empty
            // name.
            if (cBHeightFix.SelectedIndex == 3)
            {
                if (cBHFixFile.SelectedIndex > 0)
                {
                    datumPar.HGridFile = cBHFixFile.SelectedItem.ToString();
                    //获得高程异常格网头文件信息
                    DatumReader.GetHGridHead(GeoPath, ref datumPar);
                    //上面函数修改了值，更新参数显示
                    ShowHGridHead();
                    IsSaved = false;
                }
                else
                {
                    datumPar.HGridFile=("");
                    IsSaved = false;
                }
                
            }
        }
        //保存投影参数变动值
        private void listProjection_EnterValue()
        {
            // Commits the open projection editor into the row it was opened on, kept in
            // nOldSelect_Projection. It runs before the rows are rebuilt, when the tab changes and
            // before saving, and returns at once when neither editor is visible.
            if (!textInput.Visible && !cbTrueOrFlase.Visible)
            {
                return;
            }
            // The stored row index can outlive a rebuild of the list, so it is range-checked;
            // callers commit before rebuilding, so the index still points at the row that was
            // being edited.
            if (nOldSelect_Projection >= 0 && nOldSelect_Projection < listProjection.Items.Count)
            {
                //设置投影参数------------------
                if (listProjection.Items[nOldSelect_Projection].SubItems[0].Text == Resource.IDS_PROJPAR_LO)
                {
                    // Values held in sz-prefixed fields keep the typed text, numeric fields go
                    // through MyDoubleParse, and the three flags take combo index 0 as true.
                    datumPar.PPs.szLo = textInput.Text;
                }
                else if (listProjection.Items[nOldSelect_Projection].SubItems[0].Text == Resource.IDS_PROJPAR_BO)
                {
                    datumPar.PPs.szBo = textInput.Text;
                }
                else if (listProjection.Items[nOldSelect_Projection].SubItems[0].Text == Resource.IDS_PROJPAR_BC)
                {
                    datumPar.PPs.szBc = textInput.Text;
                }
                else if (listProjection.Items[nOldSelect_Projection].SubItems[0].Text == Resource.IDS_PROJPAR_NF)
                {
                    datumPar.PPs.NF = MyDoubleParse(textInput.Text);
                }
                else if (listProjection.Items[nOldSelect_Projection].SubItems[0].Text == Resource.IDS_PROJPAR_EF)
                {
                    datumPar.PPs.EF = MyDoubleParse(textInput.Text);
                }
                else if (listProjection.Items[nOldSelect_Projection].SubItems[0].Text == Resource.IDS_PROJPAR_KO)
                {
                    datumPar.PPs.Ko = MyDoubleParse(textInput.Text);
                }
                else if (listProjection.Items[nOldSelect_Projection].SubItems[0].Text == Resource.IDS_PROJPAR_B1)
                {
                    datumPar.PPs.szB1 = textInput.Text;
                }
                else if (listProjection.Items[nOldSelect_Projection].SubItems[0].Text == Resource.IDS_PROJPAR_B2)
                {
                    datumPar.PPs.szB2 = textInput.Text;
                }
                else if (listProjection.Items[nOldSelect_Projection].SubItems[0].Text == Resource.IDS_PROJPAR_B1_Oblique)
                {
                    datumPar.PPs.szB1 = textInput.Text;
                }
                else if (listProjection.Items[nOldSelect_Projection].SubItems[0].Text == Resource.IDS_PROJPAR_B2_Oblique)
                {
                    datumPar.PPs.szB2 = textInput.Text;
                }
                else if (listProjection.Items[nOldSelect_Projection].SubItems[0].Text == Resource.IDS_PROJPAR_PH)
                {
                    datumPar.PPs.PH = MyDoubleParse(textInput.Text);
                }
                else if (listProjection.Items[nOldSelect_Projection].SubItems[0].Text == Resource.IDS_PROJPAR_ADD)
                {
                    if (cbTrueOrFlase.SelectedIndex == 0)
                    {
                        datumPar.PPs.bAdd = true;
                    }
                    else
                    {
                        datumPar.PPs.bAdd = false;
                    }
                }
                else if (listProjection.Items[nOldSelect_Projection].SubItems[0].Text == Resource.IDS_PROJPAR_NORTH)
                {
                    if (cbTrueOrFlase.SelectedIndex == 0)
                    {
                        datumPar.PPs.North = true;
                    }
                    else
                    {
                        datumPar.PPs.North = false;
                    }
                }
                else if (listProjection.Items[nOldSelect_Projection].SubItems[0].Text == Resource.IDS_PROJPAR_EATH)
                {
                    if (cbTrueOrFlase.SelectedIndex == 0)
                    {
                        datumPar.PPs.Eath = true;
                    }
                    else
                    {
                        datumPar.PPs.Eath = false;
                    }
                }
                // A second pass by label updates the row's display cell: text rows clear and hide
                // the text box, and flag rows hide the combo.
                if (listProjection.Items[nOldSelect_Projection].SubItems[0].Text == Resource.IDS_PROJPAR_LO
                    || listProjection.Items[nOldSelect_Projection].SubItems[0].Text == Resource.IDS_PROJPAR_BO
                    || listProjection.Items[nOldSelect_Projection].SubItems[0].Text == Resource.IDS_PROJPAR_BC
                    || listProjection.Items[nOldSelect_Projection].SubItems[0].Text == Resource.IDS_PROJPAR_NF
                    || listProjection.Items[nOldSelect_Projection].SubItems[0].Text == Resource.IDS_PROJPAR_EF
                    || listProjection.Items[nOldSelect_Projection].SubItems[0].Text == Resource.IDS_PROJPAR_KO
                    || listProjection.Items[nOldSelect_Projection].SubItems[0].Text == Resource.IDS_PROJPAR_B1
                    || listProjection.Items[nOldSelect_Projection].SubItems[0].Text == Resource.IDS_PROJPAR_B2
                    || listProjection.Items[nOldSelect_Projection].SubItems[0].Text == Resource.IDS_PROJPAR_B1_Oblique
                    || listProjection.Items[nOldSelect_Projection].SubItems[0].Text == Resource.IDS_PROJPAR_B2_Oblique
                    || listProjection.Items[nOldSelect_Projection].SubItems[0].Text == Resource.IDS_PROJPAR_PH)
                {
                    listProjection.Items[nOldSelect_Projection].SubItems[1].Text = textInput.Text;
                    textInput.Text = "";
                    textInput.Visible = false;
                    IsSaved = false;
                    return;
                }
                else if (listProjection.Items[nOldSelect_Projection].SubItems[0].Text == Resource.IDS_PROJPAR_ADD
                    || listProjection.Items[nOldSelect_Projection].SubItems[0].Text == Resource.IDS_PROJPAR_NORTH
                    || listProjection.Items[nOldSelect_Projection].SubItems[0].Text == Resource.IDS_PROJPAR_EATH)
                {
                    listProjection.Items[nOldSelect_Projection].SubItems[1].Text = cbTrueOrFlase.Text;
                    cbTrueOrFlase.Visible = false;
                    IsSaved = false;
                    return;
                }
            }
        }
        //保存转换参数变动值
        private void listConvert_EnterValue()
        {
            // An empty box counts as nothing to commit, so clearing a value and leaving through
            // this path keeps the previous value; the selection handler instead turns an empty box
            // into 0.
            if (!textCInput.Visible || textCInput.Text == "")
            {
                return;
            }
            // Index 0 of cBConvert is the none model, which has no rows.
            if (cBConvert.SelectedIndex > 0 && nOldSelect_Convert >= 0 && nOldSelect_Convert < listConvert.Items.Count)
            {
                //设置转换参数----------------------------
                if (listConvert.Items[nOldSelect_Convert].SubItems[0].Text == Resource.IDS_CONVERTPAR_DX)
                {
                    datumPar.SPs.DX = MyDoubleParse(textCInput.Text);
                }
                else if (listConvert.Items[nOldSelect_Convert].SubItems[0].Text == Resource.IDS_CONVERTPAR_DY)
                {
                    datumPar.SPs.DY = MyDoubleParse(textCInput.Text);
                }
                else if (listConvert.Items[nOldSelect_Convert].SubItems[0].Text == Resource.IDS_CONVERTPAR_DZ)
                {
                    datumPar.SPs.DZ = MyDoubleParse(textCInput.Text);
                }
                else if (listConvert.Items[nOldSelect_Convert].SubItems[0].Text == Resource.IDS_CONVERTPAR_K)
                {
                    datumPar.SPs.K = MyDoubleParse(textCInput.Text);
                }
                else if (listConvert.Items[nOldSelect_Convert].SubItems[0].Text == Resource.IDS_CONVERTPAR_WX)
                {
                    datumPar.SPs.sWX = MyDoubleParse(textCInput.Text);
                }
                else if (listConvert.Items[nOldSelect_Convert].SubItems[0].Text == Resource.IDS_CONVERTPAR_WY)
                {
                    datumPar.SPs.sWY = MyDoubleParse(textCInput.Text);
                }
                else if (listConvert.Items[nOldSelect_Convert].SubItems[0].Text == Resource.IDS_CONVERTPAR_WZ)
                {
                    datumPar.SPs.sWZ = MyDoubleParse(textCInput.Text);
                }
                // The row shows the text as typed; unlike listProjection_EnterValue, the box text
                // is not cleared here.
                listConvert.Items[nOldSelect_Convert].SubItems[1].Text = textCInput.Text;
                textCInput.Visible = false;
                IsSaved = false;
            }
        }
        //保存平差参数变动值
        private void ListXYGrid_EnterValue()
        {
            if (!textPInput.Visible || textPInput.Text == "")
            {
                return;
            }
            // Branches follow the plane model index: 1 (peFour) writes FPs, 2 (peTGO) writes TFPs
            // and 4 (peFreePane) writes FFPs; grid and none have no editable rows.
            if (cBPane.SelectedIndex == 1)
            {
                textPInput.Visible = false;
                if (nOldSelect_XYGrid >= 0 && nOldSelect_XYGrid < listXYGrid.Items.Count)
                {
                    if (listXYGrid.Items[nOldSelect_XYGrid].SubItems[0].Text == Resource.IDS_PANEPAR_DX)
                    {
                        datumPar.FPs.DX = MyDoubleParse(textPInput.Text);
                    }
                    else if (listXYGrid.Items[nOldSelect_XYGrid].SubItems[0].Text == Resource.IDS_PANEPAR_DY)
                    {
                        datumPar.FPs.DY = MyDoubleParse(textPInput.Text);
                    }
                    else if (listXYGrid.Items[nOldSelect_XYGrid].SubItems[0].Text == Resource.IDS_PANEPAR_K)
                    {
                        datumPar.FPs.K = MyDoubleParse(textPInput.Text);
                    }
                    else if (listXYGrid.Items[nOldSelect_XYGrid].SubItems[0].Text == Resource.IDS_PANEPAR_T)
                    {
                        datumPar.FPs.szT = textPInput.Text;
                    }
                    listXYGrid.Items[nOldSelect_XYGrid].SubItems[1].Text = textPInput.Text;
                    textPInput.Visible = false;
                }
                IsSaved = false;
                return;
            }
            else if (cBPane.SelectedIndex == 2)
            {
                textPInput.Visible = false;
                if (nOldSelect_XYGrid >= 0 && nOldSelect_XYGrid < listXYGrid.Items.Count)
                {
                    if (listXYGrid.Items[nOldSelect_XYGrid].SubItems[0].Text == Resource.IDS_PANE_TGOPANE_DX)
                    {
                        datumPar.TFPs.DX = MyDoubleParse(textPInput.Text);
                    }
                    else if (listXYGrid.Items[nOldSelect_XYGrid].SubItems[0].Text == Resource.IDS_PANE_TGOPANE_DY)
                    {
                        datumPar.TFPs.DY = MyDoubleParse(textPInput.Text);
                    }
                    else if (listXYGrid.Items[nOldSelect_XYGrid].SubItems[0].Text == Resource.IDS_PANE_TGOPANE_K)
                    {
                        datumPar.TFPs.K = MyDoubleParse(textPInput.Text);
                    }
                    else if (listXYGrid.Items[nOldSelect_XYGrid].SubItems[0].Text == Resource.IDS_PANE_TGOPANE_T)
                    {
                        // Coord.GetRadian runs on the text before szT is stored, so an exception
                        // from it leaves szT unchanged and propagates to the caller.
                        Coord.GetRadian(1, textPInput.Text, true);
                        datumPar.TFPs.szT = textPInput.Text;
                    }
                    else if (listXYGrid.Items[nOldSelect_XYGrid].SubItems[0].Text == Resource.IDS_PANE_TGOPANE_X0)
                    {
                        datumPar.TFPs.X0 = MyDoubleParse(textPInput.Text);
                    }
                    else if (listXYGrid.Items[nOldSelect_XYGrid].SubItems[0].Text == Resource.IDS_PANE_TGOPANE_Y0)
                    {
                        datumPar.TFPs.Y0 = MyDoubleParse(textPInput.Text);
                    }
                    listXYGrid.Items[nOldSelect_XYGrid].SubItems[1].Text = textPInput.Text;
                    textPInput.Visible = false;
                    IsSaved = false;
                    return;
                }
            }
            else if (cBPane.SelectedIndex == 4)
            {
                textPInput.Visible = false;
                if (nOldSelect_XYGrid >= 0 && nOldSelect_XYGrid < listXYGrid.Items.Count)
                {
                    if (listXYGrid.Items[nOldSelect_XYGrid].SubItems[0].Text == Resource.IDS_PANE_TGOPANE_DX)
                    {
                        datumPar.FFPs.DX = MyDoubleParse(textPInput.Text);
                    }
                    else if (listXYGrid.Items[nOldSelect_XYGrid].SubItems[0].Text == Resource.IDS_PANE_TGOPANE_DY)
                    {
                        datumPar.FFPs.DY = MyDoubleParse(textPInput.Text);
                    }
                    else if (listXYGrid.Items[nOldSelect_XYGrid].SubItems[0].Text == Resource.IDS_PANE_TGOPANE_K)
                    {
                        datumPar.FFPs.K = MyDoubleParse(textPInput.Text);
                    }
                    else if (listXYGrid.Items[nOldSelect_XYGrid].SubItems[0].Text == Resource.IDS_PANE_TGOPANE_T)
                    {
                        Coord.GetRadian(1, textPInput.Text, true);
                        datumPar.FFPs.szT = textPInput.Text;
                    }
                    else if (listXYGrid.Items[nOldSelect_XYGrid].SubItems[0].Text == Resource.IDS_PANE_TGOPANE_X0)
                    {
                        datumPar.FFPs.X0 = MyDoubleParse(textPInput.Text);
                    }
                    else if (listXYGrid.Items[nOldSelect_XYGrid].SubItems[0].Text == Resource.IDS_PANE_TGOPANE_Y0)
                    {
                        datumPar.FFPs.Y0 = MyDoubleParse(textPInput.Text);
                    }
                    listXYGrid.Items[nOldSelect_XYGrid].SubItems[1].Text = textPInput.Text;
                    textPInput.Visible = false;
                    IsSaved = false;
                }
            }
        }
        //保存高程异常变动值
        private void ListHFix_EnterValue()
        {
            if (!textHInput.Visible || textHInput.Text == "")
            {
                return;
            }
            // Branches by height model: pars with a sub-model other than none writes HPs.A to F,
            // TGO (2) writes THPs and free (4) writes FHPs.
            if (cBHeightFix.SelectedIndex == 1 && cBHCaluse.SelectedIndex != 0)
            {
                textHInput.Visible = false;
                if (nOldSelect_HFix >= 0 && nOldSelect_HFix < listHFix.Items.Count)
                {
                    // The coefficient rows are labelled with the literal letters, so the switch
                    // matches them directly rather than against resource strings.
                    switch (listHFix.Items[nOldSelect_HFix].SubItems[0].Text)
                    {
                        case ("A"):
                            {
                                datumPar.HPs.A = MyDoubleParse(textHInput.Text);
                                break;
                            }
                        case ("B"):
                            {
                                datumPar.HPs.B = MyDoubleParse(textHInput.Text);
                                break;
                            }
                        case ("C"):
                            {
                                datumPar.HPs.C = MyDoubleParse(textHInput.Text);
                                break;
                            }
                        case ("D"):
                            {
                                datumPar.HPs.D = MyDoubleParse(textHInput.Text);
                                break;
                            }
                        case ("E"):
                            {
                                datumPar.HPs.E = MyDoubleParse(textHInput.Text);
                                break;
                            }
                        case ("F"):
                            {
                                datumPar.HPs.F = MyDoubleParse(textHInput.Text);
                                break;
                            }
                    }
                    listHFix.Items[nOldSelect_HFix].SubItems[1].Text = textHInput.Text;
                    textHInput.Visible = false;
                    IsSaved = false;
                    return;
                }
            }
            else if (cBHeightFix.SelectedIndex == 2)
            {
                textHInput.Visible = false;
                if (nOldSelect_HFix >= 0 && nOldSelect_HFix < listHFix.Items.Count)
                {
                    if (listHFix.Items[nOldSelect_HFix].SubItems[0].Text == Resource.IDS_HFIX_TGO_H0)
                    {
                        datumPar.THPs.H0 = MyDoubleParse(textHInput.Text);
                    }
                    else if (listHFix.Items[nOldSelect_HFix].SubItems[0].Text == Resource.IDS_HFIX_TGO_Kb)
                    {
                        datumPar.THPs.Kb = MyDoubleParse(textHInput.Text);
                    }
                    else if (listHFix.Items[nOldSelect_HFix].SubItems[0].Text == Resource.IDS_HFIX_TGO_Kl)
                    {
                        datumPar.THPs.Kl = MyDoubleParse(textHInput.Text);
                    }
                    else if (listHFix.Items[nOldSelect_HFix].SubItems[0].Text == Resource.IDS_HFIX_TGO_N0)
                    {
                        datumPar.THPs.N0 = MyDoubleParse(textHInput.Text);
                    }
                    else if (listHFix.Items[nOldSelect_HFix].SubItems[0].Text == Resource.IDS_HFIX_TGO_E0)
                    {
                        datumPar.THPs.E0 = MyDoubleParse(textHInput.Text);
                    }
                    listHFix.Items[nOldSelect_HFix].SubItems[1].Text = textHInput.Text;
                    textHInput.Visible = false;
                    IsSaved = false;
                    return;
                }
            }
            else if (cBHeightFix.SelectedIndex == 4)
            {
                textHInput.Visible = false;
                if (nOldSelect_HFix >= 0 && nOldSelect_HFix < listHFix.Items.Count)
                {
                    if (listHFix.Items[nOldSelect_HFix].SubItems[0].Text == Resource.IDS_HFIX_FREE_H0)
                    {
                        datumPar.FHPs.H0 = MyDoubleParse(textHInput.Text);
                    }
                    else if (listHFix.Items[nOldSelect_HFix].SubItems[0].Text == Resource.IDS_HFIX_FREE_Kb)
                    {
                        datumPar.FHPs.Kb = MyDoubleParse(textHInput.Text);
                    }
                    else if (listHFix.Items[nOldSelect_HFix].SubItems[0].Text == Resource.IDS_HFIX_FREE_Kl)
                    {
                        datumPar.FHPs.Kl = MyDoubleParse(textHInput.Text);
                    }
                    else if (listHFix.Items[nOldSelect_HFix].SubItems[0].Text == Resource.IDS_HFIX_FREE_B0)
                    {
                        datumPar.FHPs.szB0 = textHInput.Text;
                    }
                    else if (listHFix.Items[nOldSelect_HFix].SubItems[0].Text == Resource.IDS_HFIX_FREE_L0)
                    {
                        datumPar.FHPs.szL0 = textHInput.Text;
                    }
                    listHFix.Items[nOldSelect_HFix].SubItems[1].Text = textHInput.Text;
                    textHInput.Visible = false;
                    IsSaved = false;
                }
            }
        }
        //投影列表框发生点击事件
        private void listProjection_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs the floating editor over listProjection. A click on another row first raises
            // this event with nothing selected, which commits the open editor into datumPar and
            // the old row. The event then fires again with the new row, which places an editor
            // over it.
            try
            {
                // flg records that no editor was open, so a deselect with nothing being edited
                // writes no leftover box text.
                bool flg = false;
                if (!textInput.Visible && !cbTrueOrFlase.Visible)
                {
                    flg = true;
                }
                textInput.Visible = false;
                cbTrueOrFlase.Visible = false;
                // nOldSelect is shared by all four lists and reset on tab change, so it refers to
                // this list's last opened row only while this tab stays selected.
                if (nOldSelect >= 0 && nOldSelect < listProjection.Items.Count && listProjection.SelectedIndices.Count == 0 && !flg)
                {
                    // An emptied box is stored as "0" rather than ignored.
                    if (textInput.Text == "")
                    {
                        textInput.Text = "0";
                    }
                    //设置投影参数------------------
                    if (listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_LO)
                    {
                        datumPar.PPs.szLo = textInput.Text;
                    }
                    else if (listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_BO)
                    {
                        datumPar.PPs.szBo = textInput.Text;
                    }
                    else if (listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_BC)
                    {
                        datumPar.PPs.szBc = textInput.Text;
                    }
                    else if (listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_NF)
                    {
                        datumPar.PPs.NF = MyDoubleParse(textInput.Text);
                    }
                    else if (listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_EF)
                    {
                        datumPar.PPs.EF = MyDoubleParse(textInput.Text);
                    }
                    else if (listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_KO)
                    {
                        datumPar.PPs.Ko = MyDoubleParse(textInput.Text);
                    }
                    else if (listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_B1)
                    {
                        datumPar.PPs.szB1 = textInput.Text;
                    }
                    else if (listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_B2)
                    {
                        datumPar.PPs.szB2 = textInput.Text;
                    }
                    else if (listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_B1_Oblique)
                    {
                        datumPar.PPs.szB1 = textInput.Text;
                    }
                    else if (listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_B2_Oblique)
                    {
                        datumPar.PPs.szB2 = textInput.Text;
                    }
                    else if (listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_PH)
                    {
                        datumPar.PPs.PH = MyDoubleParse(textInput.Text);
                    }
                    else if (listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_ADD)
                    {
                        if (cbTrueOrFlase.SelectedIndex == 0)
                        {
                            datumPar.PPs.bAdd = true;
                        }
                        else
                        {
                            datumPar.PPs.bAdd = false;
                        }
                    }
                    else if (listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_NORTH)
                    {
                        if (cbTrueOrFlase.SelectedIndex == 0)
                        {
                            datumPar.PPs.North = true;
                        }
                        else
                        {
                            datumPar.PPs.North = false;
                        }
                    }
                    else if (listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_EATH)
                    {
                        if (cbTrueOrFlase.SelectedIndex == 0)
                        {
                            datumPar.PPs.Eath = true;
                        }
                        else
                        {
                            datumPar.PPs.Eath = false;
                        }
                    }
                    if (listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_LO
                        || listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_BO
                        || listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_BC
                        || listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_NF
                        || listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_EF
                        || listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_KO
                        || listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_B1
                        || listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_B2
                        || listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_B1_Oblique
                        || listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_B2_Oblique
                        || listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_PH)
                    {
                        listProjection.Items[nOldSelect].SubItems[1].Text = textInput.Text;
                        textInput.Text = "";
                        textInput.Visible = false;
                        IsSaved = false;
                    }
                    else if (listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_ADD
                        || listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_NORTH
                        || listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_EATH)
                    {
                        listProjection.Items[nOldSelect].SubItems[1].Text = cbTrueOrFlase.Text;
                        cbTrueOrFlase.Visible = false;
                        IsSaved = false;
                    }
                }
                if (listProjection.SelectedIndices.Count > 0)
                {
                    int i = listProjection.SelectedIndices[0];
                    // nOldSelect_Projection keeps this row for listProjection_EnterValue, which
                    // still works after a tab change has reset nOldSelect.
                    nOldSelect = i;
                    nOldSelect_Projection = i;
                    if (listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_LO
                        || listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_BO
                        || listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_BC
                        || listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_NF
                        || listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_EF
                        || listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_KO
                        || listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_B1
                        || listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_B2
                        || listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_B1_Oblique
                        || listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_B2_Oblique
                        || listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_PH)
                    {
                        cbTrueOrFlase.Visible = false;
                        textInput.Visible = true;
                        textInput.Width = listProjection.Columns[1].Width - 5;
                        // The editor sits over the list rather than inside it. X is the list's
                        // left plus column 0's width plus 7; Y is the list's top plus 6 plus 15
                        // for each row, counting the header. For a list at (10, 40) with column 0
                        // 100 wide, row 2 gets (117, 91). Scrolling or a different row height
                        // misplaces it.
                        textInput.Location = new System.Drawing.Point(listProjection.Location.X + listProjection.Columns[0].Width + 7, listProjection.Location.Y + 6 + (i + 1) * 15);
                        textInput.Text = listProjection.Items[i].SubItems[1].Text;
                        textInput.Focus();
                        textInput.SelectAll();
                    }
                    else if (listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_ADD
                        || listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_NORTH
                        || listProjection.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PROJPAR_EATH)
                    {
                        cbTrueOrFlase.Visible = true;
                        textInput.Visible = false;
                        cbTrueOrFlase.Width = listProjection.Columns[1].Width - 5;
                        cbTrueOrFlase.Location = new System.Drawing.Point(listProjection.Location.X + listProjection.Columns[0].Width + 7, listProjection.Location.Y + 6 + (i + 1) * 15);
                        // Only "True", "true", "t" and "T" map to combo index 0, which the commit
                        // code treats as true; anything else, including "False", selects index 1.
                        if (listProjection.Items[i].SubItems[1].Text == "True" || listProjection.Items[i].SubItems[1].Text == "true" || listProjection.Items[i].SubItems[1].Text == "t" || listProjection.Items[i].SubItems[1].Text == "T")
                        {
                            cbTrueOrFlase.SelectedIndex = 0;
                        }
                        else
                        {
                            cbTrueOrFlase.SelectedIndex = 1;
                        }
                    }
                }
            }
            catch (Exception )
            {
                // Any exception while committing or placing the editor shows the format message
                // and refills the box from the stored row text.
                MessageBox.Show(Resource.IDS_ERR_DATFORMAT);
                textInput.Text = listProjection.Items[nOldSelect].SubItems[1].Text;
            }
        }
        //转换列表框发生点击事件
        private void listConvert_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // With no conversion model (index 0) the editor is only hidden.
                if (cBConvert.SelectedIndex > 0)
                {
                    textCInput.Visible = false;
                    // Commits on deselect, like the projection list; the shared nOldSelect is
                    // checked against this list's row count.
                    if (nOldSelect >= 0 && nOldSelect < listConvert.Items.Count && listConvert.SelectedIndices.Count == 0)
                    {
                        if (textCInput.Text == "")
                        {
                            textCInput.Text = "0";
                        }
                        //设置转换参数----------------------------
                        if (listConvert.Items[nOldSelect].SubItems[0].Text == Resource.IDS_CONVERTPAR_DX)
                        {
                            datumPar.SPs.DX = MyDoubleParse(textCInput.Text);
                        }
                        else if (listConvert.Items[nOldSelect].SubItems[0].Text == Resource.IDS_CONVERTPAR_DY)
                        {
                            datumPar.SPs.DY = MyDoubleParse(textCInput.Text);
                        }
                        else if (listConvert.Items[nOldSelect].SubItems[0].Text == Resource.IDS_CONVERTPAR_DZ)
                        {
                            datumPar.SPs.DZ = MyDoubleParse(textCInput.Text);
                        }
                        else if (listConvert.Items[nOldSelect].SubItems[0].Text == Resource.IDS_CONVERTPAR_K)
                        {
                            datumPar.SPs.K = MyDoubleParse(textCInput.Text);
                        }
                        else if (listConvert.Items[nOldSelect].SubItems[0].Text == Resource.IDS_CONVERTPAR_WX)
                        {
                            datumPar.SPs.sWX = MyDoubleParse(textCInput.Text);
                        }
                        else if (listConvert.Items[nOldSelect].SubItems[0].Text == Resource.IDS_CONVERTPAR_WY)
                        {
                            datumPar.SPs.sWY = MyDoubleParse(textCInput.Text);
                        }
                        else if (listConvert.Items[nOldSelect].SubItems[0].Text == Resource.IDS_CONVERTPAR_WZ)
                        {
                            datumPar.SPs.sWZ = MyDoubleParse(textCInput.Text);
                        }
                        listConvert.Items[nOldSelect].SubItems[1].Text = textCInput.Text;
                        textCInput.Text = "";
                        textCInput.Visible = false;
                        IsSaved = false;
                    }
                    if (listConvert.SelectedIndices.Count > 0)
                    {
                        // Unlike the projection editor, this box is not given focus or selected.
                        textCInput.Visible = true;
                        int i = listConvert.SelectedIndices[0];
                        textCInput.Width = listConvert.Columns[1].Width - 5;
                        // Uses the same placement as the projection editor: column 0's width plus
                        // 7 across, and 6 plus 15 per row, counting the header, down.
                        textCInput.Location = new System.Drawing.Point(listConvert.Location.X + listConvert.Columns[0].Width + 7, listConvert.Location.Y + 6 + (i + 1) * 15);
                        textCInput.Text = listConvert.Items[i].SubItems[1].Text;
                        nOldSelect = i;
                        nOldSelect_Convert = i;
                    }
                }
                else
                {
                    textCInput.Visible = false;
                }
            }
            catch (Exception )
            {
                MessageBox.Show(Resource.IDS_ERR_DATFORMAT);
                textCInput.Text = listConvert.Items[nOldSelect].SubItems[1].Text;
            }
        }
        //平差列表框发生点击事件
        private void listXYGrid_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Only the four-parameter, TGO and free plane models have editable rows; the grid
                // model (3) only hides the editor, and its rows show header values read from the
                // grid file.
                if (cBPane.SelectedIndex == 1)
                {
                    textPInput.Visible = false;
                    if (nOldSelect >= 0 && nOldSelect < listXYGrid.Items.Count && listXYGrid.SelectedIndices.Count == 0)
                    {
                        // In the four-parameter model an emptied box becomes "0". The TGO and free
                        // branches have no such step, so an empty numeric value goes through
                        // MyDoubleParse, which reports a format error and stores 0.
                        if (textPInput.Text == "")
                        {
                            textPInput.Text = "0";
                        }
                        if (listXYGrid.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PANEPAR_DX)
                        {
                            datumPar.FPs.DX = MyDoubleParse(textPInput.Text);
                        }
                        else if (listXYGrid.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PANEPAR_DY)
                        {
                            datumPar.FPs.DY = MyDoubleParse(textPInput.Text);
                        }
                        else if (listXYGrid.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PANEPAR_K)
                        {
                            datumPar.FPs.K = MyDoubleParse(textPInput.Text);
                        }
                        else if (listXYGrid.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PANEPAR_T)
                        {
                            datumPar.FPs.szT = textPInput.Text;
                        }
                        listXYGrid.Items[nOldSelect].SubItems[1].Text = textPInput.Text;
                        textPInput.Text = "";
                        textPInput.Visible = false;
                        IsSaved = false;
                    }
                    if (listXYGrid.SelectedIndices.Count > 0)
                    {
                        textPInput.Visible = true;
                        int i = listXYGrid.SelectedIndices[0];
                        textPInput.Width = listXYGrid.Columns[1].Width - 5;
                        textPInput.Location = new System.Drawing.Point(listXYGrid.Location.X + listXYGrid.Columns[0].Width + 7, listXYGrid.Location.Y + 6 + (i + 1) * 15);
                        textPInput.Text = listXYGrid.Items[i].SubItems[1].Text;
                        nOldSelect = i;
                        nOldSelect_XYGrid = i;
                    }
                }
                else if (cBPane.SelectedIndex == 2)
                {
                    textPInput.Visible = false;
                    if (nOldSelect >= 0 && nOldSelect < listXYGrid.Items.Count && listXYGrid.SelectedIndices.Count == 0)
                    {
                        if (listXYGrid.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PANE_TGOPANE_DX)
                        {
                            datumPar.TFPs.DX = MyDoubleParse(textPInput.Text);
                        }
                        else if (listXYGrid.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PANE_TGOPANE_DY)
                        {
                            datumPar.TFPs.DY = MyDoubleParse(textPInput.Text);
                        }
                        else if (listXYGrid.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PANE_TGOPANE_K)
                        {
                            datumPar.TFPs.K = MyDoubleParse(textPInput.Text);
                        }
                        else if (listXYGrid.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PANE_TGOPANE_T)
                        {
                            // Here an exception from Coord.GetRadian reaches this handler's catch,
                            // which shows the format message; szT and the row cell keep their
                            // previous values.
                            Coord.GetRadian(1, textPInput.Text, true);
                            datumPar.TFPs.szT = textPInput.Text;
                        }
                        else if (listXYGrid.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PANE_TGOPANE_X0)
                        {
                            datumPar.TFPs.X0 = MyDoubleParse(textPInput.Text);
                        }
                        else if (listXYGrid.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PANE_TGOPANE_Y0)
                        {
                            datumPar.TFPs.Y0 = MyDoubleParse(textPInput.Text);
                        }
                        listXYGrid.Items[nOldSelect].SubItems[1].Text = textPInput.Text;
                        textPInput.Text = "";
                        textPInput.Visible = false;
                        IsSaved = false;
                    }
                    if (listXYGrid.SelectedIndices.Count > 0)
                    {
                        textPInput.Visible = true;
                        int i = listXYGrid.SelectedIndices[0];
                        textPInput.Width = listXYGrid.Columns[1].Width - 5;
                        textPInput.Location = new System.Drawing.Point(listXYGrid.Location.X + listXYGrid.Columns[0].Width + 7, listXYGrid.Location.Y + 6 + (i + 1) * 15);
                        textPInput.Text = listXYGrid.Items[i].SubItems[1].Text;
                        nOldSelect = i;
                        nOldSelect_XYGrid = i;
                    }
                }
                else if (cBPane.SelectedIndex == 3)
                {
                    textPInput.Visible = false;
                }
                else if (cBPane.SelectedIndex == 4)
                {
                    textPInput.Visible = false;
                    if (nOldSelect >= 0 && nOldSelect < listXYGrid.Items.Count && listXYGrid.SelectedIndices.Count == 0)
                    {
                        if (listXYGrid.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PANE_TGOPANE_DX)
                        {
                            datumPar.FFPs.DX = MyDoubleParse(textPInput.Text);
                        }
                        else if (listXYGrid.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PANE_TGOPANE_DY)
                        {
                            datumPar.FFPs.DY = MyDoubleParse(textPInput.Text);
                        }
                        else if (listXYGrid.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PANE_TGOPANE_K)
                        {
                            datumPar.FFPs.K = MyDoubleParse(textPInput.Text);
                        }
                        else if (listXYGrid.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PANE_TGOPANE_T)
                        {
                            Coord.GetRadian(1, textPInput.Text, true);
                            datumPar.FFPs.szT= textPInput.Text;
                        }
                        else if (listXYGrid.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PANE_TGOPANE_X0)
                        {
                            datumPar.FFPs.X0 = MyDoubleParse(textPInput.Text);
                        }
                        else if (listXYGrid.Items[nOldSelect].SubItems[0].Text == Resource.IDS_PANE_TGOPANE_Y0)
                        {
                            datumPar.FFPs.Y0 = MyDoubleParse(textPInput.Text);
                        }
                        listXYGrid.Items[nOldSelect].SubItems[1].Text = textPInput.Text;
                        textPInput.Text = "";
                        textPInput.Visible = false;
                        IsSaved = false;
                    }
                    if (listXYGrid.SelectedIndices.Count > 0)
                    {
                        textPInput.Visible = true;
                        int i = listXYGrid.SelectedIndices[0];
                        textPInput.Width = listXYGrid.Columns[1].Width - 5;
                        textPInput.Location = new System.Drawing.Point(listXYGrid.Location.X + listXYGrid.Columns[0].Width + 7, listXYGrid.Location.Y + 6 + (i + 1) * 15);
                        textPInput.Text = listXYGrid.Items[i].SubItems[1].Text;
                        nOldSelect = i;
                        nOldSelect_XYGrid = i;
                    }
                }
            }
            catch (Exception )
            {
                // Unlike the projection and convert handlers, this catch does not restore the box
                // text.
                MessageBox.Show(Resource.IDS_ERR_DATFORMAT);
            }
        }
        //高程异常列表框发生点击事件
        private void listHFix_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Uses the same model split as ListHFix_EnterValue; any other model, including
                // grid, only hides the editor.
                if (cBHeightFix.SelectedIndex == 1 && cBHCaluse.SelectedIndex != 0)
                {
                    textHInput.Visible = false;
                    if (nOldSelect >= 0 && nOldSelect < listHFix.Items.Count && listHFix.SelectedIndices.Count == 0)
                    {
                        if (textHInput.Text == "")
                        {
                            textHInput.Text = "0";
                        }
                        switch (listHFix.Items[nOldSelect].SubItems[0].Text)
                        {
                            case ("A"):
                                {
                                    datumPar.HPs.A = MyDoubleParse(textHInput.Text);
                                    break;
                                }
                            case ("B"):
                                {
                                    datumPar.HPs.B = MyDoubleParse(textHInput.Text);
                                    break;
                                }
                            case ("C"):
                                {
                                    datumPar.HPs.C = MyDoubleParse(textHInput.Text);
                                    break;
                                }
                            case ("D"):
                                {
                                    datumPar.HPs.D = MyDoubleParse(textHInput.Text);
                                    break;
                                }
                            case ("E"):
                                {
                                    datumPar.HPs.E = MyDoubleParse(textHInput.Text);
                                    break;
                                }
                            case ("F"):
                                {
                                    datumPar.HPs.F = MyDoubleParse(textHInput.Text);
                                    break;
                                }
                        }
                        listHFix.Items[nOldSelect].SubItems[1].Text = textHInput.Text;
                        textHInput.Text = "";
                        textHInput.Visible = false;
                        IsSaved = false;
                    }
                    if (listHFix.SelectedIndices.Count > 0)
                    {
                        textHInput.Visible = true;
                        int i = listHFix.SelectedIndices[0];
                        textHInput.Width = listHFix.Columns[1].Width - 5;
                        textHInput.Location = new System.Drawing.Point(listHFix.Location.X + listHFix.Columns[0].Width + 7, listHFix.Location.Y + 6 + (i + 1) * 15);
                        textHInput.Text = listHFix.Items[i].SubItems[1].Text;
                        nOldSelect = i;
                        nOldSelect_HFix = i;
                    }
                }
                else if (cBHeightFix.SelectedIndex == 2)
                {
                    textHInput.Visible = false;
                    if (nOldSelect >= 0 && nOldSelect < listHFix.Items.Count && listHFix.SelectedIndices.Count == 0)
                    {
                        if (listHFix.Items[nOldSelect].SubItems[0].Text == Resource.IDS_HFIX_TGO_H0)
                        {
                            datumPar.THPs.H0 = MyDoubleParse(textHInput.Text);
                        }
                        else if (listHFix.Items[nOldSelect].SubItems[0].Text == Resource.IDS_HFIX_TGO_Kb)
                        {
                            datumPar.THPs.Kb = MyDoubleParse(textHInput.Text);
                        }
                        else if (listHFix.Items[nOldSelect].SubItems[0].Text == Resource.IDS_HFIX_TGO_Kl)
                        {
                            datumPar.THPs.Kl = MyDoubleParse(textHInput.Text);
                        }
                        else if (listHFix.Items[nOldSelect].SubItems[0].Text == Resource.IDS_HFIX_TGO_N0)
                        {
                            datumPar.THPs.N0 = MyDoubleParse(textHInput.Text);
                        }
                        else if (listHFix.Items[nOldSelect].SubItems[0].Text == Resource.IDS_HFIX_TGO_E0)
                        {
                            datumPar.THPs.E0 = MyDoubleParse(textHInput.Text);
                        }
                        listHFix.Items[nOldSelect].SubItems[1].Text = textHInput.Text;
                        textHInput.Text = "";
                        textHInput.Visible = false;
                        IsSaved = false;
                    }
                    if (listHFix.SelectedIndices.Count > 0)
                    {
                        textHInput.Visible = true;
                        int i = listHFix.SelectedIndices[0];
                        textHInput.Width = listHFix.Columns[1].Width - 5;
                        textHInput.Location = new System.Drawing.Point(listHFix.Location.X + listHFix.Columns[0].Width + 7, listHFix.Location.Y + 6 + (i + 1) * 15);
                        textHInput.Text = listHFix.Items[i].SubItems[1].Text;
                        nOldSelect = i;
                        nOldSelect_HFix = i;
                    }
                }
                else if (cBHeightFix.SelectedIndex == 4)
                {
                    textHInput.Visible = false;
                    if (nOldSelect >= 0 && nOldSelect < listHFix.Items.Count && listHFix.SelectedIndices.Count == 0)
                    {
                        if (listHFix.Items[nOldSelect].SubItems[0].Text == Resource.IDS_HFIX_FREE_H0)
                        {
                            datumPar.FHPs.H0 = MyDoubleParse(textHInput.Text);
                        }
                        else if (listHFix.Items[nOldSelect].SubItems[0].Text == Resource.IDS_HFIX_FREE_Kb)
                        {
                            datumPar.FHPs.Kb = MyDoubleParse(textHInput.Text);
                        }
                        else if (listHFix.Items[nOldSelect].SubItems[0].Text == Resource.IDS_HFIX_FREE_Kl)
                        {
                            datumPar.FHPs.Kl = MyDoubleParse(textHInput.Text);
                        }
                        else if (listHFix.Items[nOldSelect].SubItems[0].Text == Resource.IDS_HFIX_FREE_B0)
                        {
                            datumPar.FHPs.szB0 = textHInput.Text;
                        }
                        else if (listHFix.Items[nOldSelect].SubItems[0].Text == Resource.IDS_HFIX_FREE_L0)
                        {
                            datumPar.FHPs.szL0 = textHInput.Text;
                        }
                        listHFix.Items[nOldSelect].SubItems[1].Text = textHInput.Text;
                        textHInput.Text = "";
                        textHInput.Visible = false;
                        IsSaved = false;
                    }
                    if (listHFix.SelectedIndices.Count > 0)
                    {
                        textHInput.Visible = true;
                        int i = listHFix.SelectedIndices[0];
                        textHInput.Width = listHFix.Columns[1].Width - 5;
                        textHInput.Location = new System.Drawing.Point(listHFix.Location.X + listHFix.Columns[0].Width + 7, listHFix.Location.Y + 6 + (i + 1) * 15);
                        textHInput.Text = listHFix.Items[i].SubItems[1].Text;
                        nOldSelect = i;
                        nOldSelect_HFix = i;
                    }
                }
                else
                {
                    textHInput.Visible = false;
                }
            }
            catch (Exception )
            {
                MessageBox.Show(Resource.IDS_ERR_DATFORMAT);
            }
        }
        //保存参数按钮单击事件
        private void buttonSave_Click(object sender, EventArgs e)
        {
            // SaveDatumFromUI sets Issavefailed only on an empty name or a refused overwrite. A
            // write error is reported inside it and returns false without setting it.
            if (this.SaveDatumFromUI())
            {
                // The confirmation is shown here rather than inside SaveDatumFromUI, so a host
                // calling SaveDatumFromUI directly gets no success message.
                MessageBox.Show(Resource.IDS_FILE_Saved);
                IsSaved = true;
            }
            else
            {
                if (Issavefailed)
                {
                    MessageBox.Show(Resource.IDS_SAVE_FAIL);
                }
            }
        }
        //页面切换事件
        private void tabCtrlPar_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Resetting the shared nOldSelect keeps a row index from the previous tab's list from
            // being applied to the next list. The per-list indices still let the helpers below
            // commit whatever editor is open.
            nOldSelect = -1;
            listConvert_EnterValue();
            ListHFix_EnterValue();
            listProjection_EnterValue();
            ListXYGrid_EnterValue();
            ListHFix_EnterValue();
        }
        //将界面输入数据保存到参数结构
        public void EnterValue()
        {
            // Copies the formula options, the name box and any open editors into datumPar and
            // DatumName without writing a file; the second-grid checkbox and combo are left to
            // SaveDatumFromUI.
            if (this.rbIsUseSimpleFormula.Checked)
                datumPar.helmertformula = 0;
            else
                datumPar.helmertformula = 1;


            if (this.rbIsUse1fFormula.Checked)
                datumPar.e2formula = 0;
            else
                datumPar.e2formula = 1;


            if (this.cbIsHdpowerProcessingmode.Checked)
                datumPar.processingmode = 1;
            else
                datumPar.processingmode = 0;


            // DatumName takes the box text even when it is empty.
            DatumName = this.cBDatumNames.Text;

            listConvert_EnterValue();
            ListHFix_EnterValue();
            listProjection_EnterValue();
            ListXYGrid_EnterValue();
            ListHFix_EnterValue();
        }
        //将字符串转换成double
        private double MyDoubleParse(string txt)
        {
            // Unparsable text is reported as a format error and becomes 0. Parsing uses the
            // current culture's decimal separator.
            try
            {
                return Convert.ToDouble(txt);
            }
            catch
            {
                MessageBox.Show(Resource.IDS_ERR_DATFORMAT);
                return 0;
            }
        }

        private void SetAllParsReadOnly(bool bReadOnly)
        {

            // Switches the editing controls together. The formula options, the second-grid
            // controls and the name box are not included, so they stay editable for a read-only
            // file.
            buttonSave.Enabled = !bReadOnly;
            cBSEllipse.Enabled = !bReadOnly;
            cBDEllipse.Enabled = !bReadOnly;
            cBProjection.Enabled = !bReadOnly;
            cBConvert.Enabled = !bReadOnly;
            cBPane.Enabled = !bReadOnly;
            cBHeightFix.Enabled = !bReadOnly;
            cBHCaluse.Enabled = !bReadOnly;
            cBXYGridFile.Enabled = !bReadOnly;
            cBHFixFile.Enabled = !bReadOnly;
            listConvert.Enabled = !bReadOnly;
            listProjection.Enabled = !bReadOnly;
            listHFix.Enabled = !bReadOnly;
            listXYGrid.Enabled = !bReadOnly;
            textDA.Enabled = !bReadOnly;
            textDF.Enabled = !bReadOnly;
            textSA.Enabled = !bReadOnly;
            textSF.Enabled = !bReadOnly;
            textCInput.Enabled = !bReadOnly;
            textHInput.Enabled = !bReadOnly;
            textInput.Enabled = !bReadOnly;
            textPInput.Enabled = !bReadOnly;

        }
        #endregion

        #region  十参数与转换不同的处理

        //7参数转换
        private void btLoad7Para_Click(object sender, EventArgs e)
        {

            // Acts only for cBConvert index 1, the first model after none in InitConvert; it
            // writes the seven rows that cBConvert_SelectedIndexChanged built.
            if (cBConvert.SelectedIndex == 1)
            {
                OpenFileDialog openFileDialog1 = new OpenFileDialog();
                openFileDialog1.Filter = Resource.Txt_FileFilter7para;
                try
                {
                    if (openFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        if (openFileDialog1.FileName != "")
                        {
                            // Any exception from here on is swallowed without a message, such as a
                            // line with no colon or a file with fewer lines than expected. Values
                            // read before the failing line stay applied.
                            StreamReader reader = new StreamReader(openFileDialog1.FileName);
                            try
                            {
                                //Bursa
                                //get DX
                                String szLine = reader.ReadLine();

                                // The first line is skipped. Each following line must look like
                                // "label:value", and the piece after the first colon is parsed, so
                                // "DX: 12.5" gives 12.5.
                                szLine = reader.ReadLine();
                                String[] szWords;
                                szWords = szLine.Split(new char[] { ':' });
                                datumPar.SPs.DX = MyDoubleParse(szWords[1]);
                                listConvert.Items[0].SubItems[1].Text = szWords[1];

                                //DY
                                szLine = reader.ReadLine();
                                szWords = szLine.Split(new char[] { ':' });

                                listConvert.Items[1].SubItems[1].Text = szWords[1];
                                datumPar.SPs.DY = MyDoubleParse(szWords[1]);
                                //DZ
                                szLine = reader.ReadLine();
                                szWords = szLine.Split(new char[] { ':' });
                                listConvert.Items[2].SubItems[1].Text = szWords[1];
                                datumPar.SPs.DZ = MyDoubleParse(szWords[1]);


                                //WX
                                szLine = reader.ReadLine();
                                szWords = szLine.Split(new char[] { ':' });
                                // The rotations are stored through WX, WY and WZ, and the rows
                                // show sWX, sWY and sWZ read back from datumPar, the fields the
                                // row editor writes.
                                double dWX = MyDoubleParse(szWords[1]);
                                datumPar.SPs.WX = dWX;
                                listConvert.Items[3].SubItems[1].Text = datumPar.SPs.sWX.ToString();

                                //WY
                                szLine = reader.ReadLine();
                                szWords = szLine.Split(new char[] { ':' });
                                double dWY = MyDoubleParse(szWords[1]);
                                datumPar.SPs.WY = dWY;
                                listConvert.Items[4].SubItems[1].Text = datumPar.SPs.sWY.ToString();

                                //WZ
                                szLine = reader.ReadLine();
                                szWords = szLine.Split(new char[] { ':' });
                                double dWZ = MyDoubleParse(szWords[1]);
                                datumPar.SPs.WZ = dWZ;
                                listConvert.Items[5].SubItems[1].Text = datumPar.SPs.sWZ.ToString();
                                // K
                                szLine = reader.ReadLine();
                                szWords = szLine.Split(new char[] { ':' });
                                double dK = MyDoubleParse(szWords[1]);
                                // K is multiplied by 1,000,000 before storing, so a file value of
                                // 0.0000025 is stored and shown as 2.5, up to rounding.
                                datumPar.SPs.K = dK * 1000000;
                                listConvert.Items[6].SubItems[1].Text = datumPar.SPs.K.ToString();
                            }
                            catch
                            {
                            }
                            finally
                            {
                                // The reader is closed in finally, whether or not parsing
                                // succeeded.
                                reader.Close();
                            }
                        }
                    }
                }
                catch
                {

                }
            }
        }

        //4参数转换
        private void btLoad4Para_Click(object sender, EventArgs e)
        {
            // Acts only for the four-parameter plane model (index 1) and writes rows 0 to 3, which
            // hold DX, DY, T and K in that model.
            if (cBPane.SelectedIndex == 1)
            {
                OpenFileDialog openFileDialog1 = new OpenFileDialog();
                openFileDialog1.Filter = Resource.Txt_FileFilter4para;
                try
                {
                    if (openFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        if (openFileDialog1.FileName != "")
                        {
                            StreamReader reader = new StreamReader(openFileDialog1.FileName);
                            try
                            {
                                //Four
                                //get DX
                                String szLine = reader.ReadLine();
                                // As with the seven-parameter file, the first line is skipped and
                                // each value is the piece after the first colon of its line.
                                szLine = reader.ReadLine();
                                String[] szWords = szLine.Split(new char[] { ':' });
                                listXYGrid.Items[0].SubItems[1].Text = szWords[1];
                                datumPar.FPs.DX = MyDoubleParse(szWords[1]);
                                //DY
                                szLine = reader.ReadLine();
                                szWords = szLine.Split(new char[] { ':' });
                                listXYGrid.Items[1].SubItems[1].Text = szWords[1];
                                datumPar.FPs.DY = MyDoubleParse(szWords[1]);
                                //T
                                szLine = reader.ReadLine();
                                szWords = szLine.Split(new char[] { ':' });
                                // T is stored as a number in FPs.T, and the row shows FPs.szT read
                                // back from datumPar.
                                datumPar.FPs.T = MyDoubleParse(szWords[1]);
                                listXYGrid.Items[2].SubItems[1].Text = datumPar.FPs.szT;
                                //K
                                szLine = reader.ReadLine();
                                szWords = szLine.Split(new char[] { ':' });
                                // K is stored as 1 plus the file value, so a file value of 0.5
                                // becomes 1.5.
                                datumPar.FPs.K = 1 + MyDoubleParse(szWords[1]);
                                listXYGrid.Items[3].SubItems[1].Text = datumPar.FPs.K.ToString();
                            }
                            catch
                            {
                            }
                            finally
                            {
                                reader.Close();
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }
        //20参数高程异常
        private void btLoadHFixPara_Click(object sender, EventArgs e)
        {
            // Acts only for the pars height model with a sub-model other than none.
            if (cBHeightFix.SelectedIndex == 1 && cBHCaluse.SelectedIndex != 0)
            {
                OpenFileDialog openFileDialog1 = new OpenFileDialog();
                openFileDialog1.Filter = Resource.Txt_FileFilterHpara;
                try
                {
                    if (openFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        if (openFileDialog1.FileName != "")
                        {
                            StreamReader reader = new StreamReader(openFileDialog1.FileName);
                            try
                            {
                                //获取A
                                String szLine = reader.ReadLine();
                                // All six coefficients A to F are read whatever the sub-model, in
                                // the same skipped-first-line, "label:value" form;
                                // cBHCaluseListUpdate then shows only the ones the sub-model has
                                // rows for.
                                szLine = reader.ReadLine();
                                String[] szWords;
                                szWords = szLine.Split(new char[] { ':' });
                                datumPar.HPs.A = MyDoubleParse(szWords[1]);
                                //获取B
                                szLine = reader.ReadLine();
                                szWords = szLine.Split(new char[] { ':' });
                                datumPar.HPs.B = MyDoubleParse(szWords[1]);
                                //获取C
                                szLine = reader.ReadLine();
                                szWords = szLine.Split(new char[] { ':' });
                                datumPar.HPs.C = MyDoubleParse(szWords[1]);
                                //获取D
                                szLine = reader.ReadLine();
                                szWords = szLine.Split(new char[] { ':' });
                                datumPar.HPs.D = MyDoubleParse(szWords[1]);
                                //获取E
                                szLine = reader.ReadLine();
                                szWords = szLine.Split(new char[] { ':' });
                                datumPar.HPs.E = MyDoubleParse(szWords[1]);
                                //获取F
                                szLine = reader.ReadLine();
                                szWords = szLine.Split(new char[] { ':' });
                                datumPar.HPs.F = MyDoubleParse(szWords[1]);
                                // The display is refreshed through the list update method instead
                                // of cell by cell as in the other two loaders.
                                cBHCaluseListUpdate();
                            }
                            catch
                            {
                            }
                            finally
                            {
                                reader.Close();
                            }
                        }
                    }
                }
                catch
                {

                }
            }
        }

        #endregion
        #region 初始化参数页面
        /// <summary>
        /// 投影参数
        /// </summary>
        private void InitProjection()
        {
            // Twelve projection entries; their order must match Coord.ProjectionEnum because the
            // handlers cast the index to it.
            cBProjection.Items.Clear();
            cBProjection.Items.Add(Resource.IDS_Project_Gauss3);
            cBProjection.Items.Add(Resource.IDS_Project_Gauss6);
            cBProjection.Items.Add(Resource.IDS_Project_GaussUser);
            cBProjection.Items.Add(Resource.IDS_Project_Mecator);
            cBProjection.Items.Add(Resource.IDS_Project_UTM);
            cBProjection.Items.Add(Resource.IDS_Project_STM);
            cBProjection.Items.Add(Resource.IDS_Project_Labert1CCP);
            cBProjection.Items.Add(Resource.IDS_Project_Labert2CCP);
            cBProjection.Items.Add(Resource.IDS_Project_Stero);
            cBProjection.Items.Add(Resource.IDS_Project_Mecator_Oblique);
            cBProjection.Items.Add(Resource.IDS_Project_Mecator_HotineOblique);
            cBProjection.Items.Add(Resource.IDS_Project_doubleStero);
            // When this changes the selection it raises cBProjection_SelectedIndexChanged, which
            // builds the projection rows; an index outside 0 to 11 throws, and InitControl reports
            // it.
            cBProjection.SelectedIndex = datumPar.ProjModel;
        }

        /// <summary>
        /// 转换参数
        /// </summary>
        private void InitConvert()
        {
            // Four entries with none first; cBConvert index 0 means no conversion throughout the
            // control.
            cBConvert.Items.Clear();
            cBConvert.Items.Add(Resource.IDS_NONE);
            cBConvert.Items.Add(Resource.IDS_Convert_Bursa);
            cBConvert.Items.Add(Resource.IDS_Convert_Modensky);
            cBConvert.Items.Add(Resource.IDS_Convert_Onetouch);
            // When this changes the selection, cBConvert_SelectedIndexChanged builds the seven
            // rows for a model above 0.
            cBConvert.SelectedIndex = datumPar.ConvertModel;
        }

        /// <summary>
        /// 平差参数
        /// </summary>
        private void InitPane()
        {

            //2012-10-29-增加第二个网格的信息
            listXYGrid2.Items.Clear();
            // The second-grid rows are built once here, in the order ShowXYGridHead2 fills by
            // position: name, GLAMN, GLAMX, GLOMN, GLOMX, DLA, DLO, NLA, NLO.
            ListViewItem itemName2 = new ListViewItem(Resource.IDS_PANEGRID_NAME);
            itemName2.SubItems.Add(datumPar.pXYGrid2.Name);
            ListViewItem itemGLAMN2 = new ListViewItem(Resource.IDS_PANEGRID_GLAMN);
            itemGLAMN2.SubItems.Add(datumPar.pXYGrid2.GLAMN.ToString());
            ListViewItem itemGLAMX2 = new ListViewItem(Resource.IDS_PANEGRID_GLAMX);
            itemGLAMX2.SubItems.Add(datumPar.pXYGrid2.GLAMX.ToString());
            ListViewItem itemGLOMN2 = new ListViewItem(Resource.IDS_PANEGRID_GLOMN);
            itemGLOMN2.SubItems.Add(datumPar.pXYGrid2.GLOMN.ToString());
            ListViewItem itemGLOMX2 = new ListViewItem(Resource.IDS_PANEGRID_GLOMX);
            itemGLOMX2.SubItems.Add(datumPar.pXYGrid2.GLOMX.ToString());
            ListViewItem itemNLA2 = new ListViewItem(Resource.IDS_PANEGRID_NLA);
            itemNLA2.SubItems.Add(datumPar.pXYGrid2.NLA.ToString());
            ListViewItem itemNLO2 = new ListViewItem(Resource.IDS_PANEGRID_NLO);
            itemNLO2.SubItems.Add(datumPar.pXYGrid2.NLO.ToString());
            ListViewItem itemDLA2 = new ListViewItem(Resource.IDS_PANEGRID_DLA);
            itemDLA2.SubItems.Add(datumPar.pXYGrid2.DLA.ToString());
            ListViewItem itemDLO2 = new ListViewItem(Resource.IDS_PANEGRID_DLO);
            itemDLO2.SubItems.Add(datumPar.pXYGrid2.DLO.ToString());
            // DLA and DLO are added before NLA and NLO, although they are created after them, to
            // keep the order ShowXYGridHead2 expects.
            listXYGrid2.Items.Add(itemName2);
            listXYGrid2.Items.Add(itemGLAMN2);
            listXYGrid2.Items.Add(itemGLAMX2);
            listXYGrid2.Items.Add(itemGLOMN2);
            listXYGrid2.Items.Add(itemGLOMX2);

            listXYGrid2.Items.Add(itemDLA2);
            listXYGrid2.Items.Add(itemDLO2);

            listXYGrid2.Items.Add(itemNLA2);
            listXYGrid2.Items.Add(itemNLO2);

            // Five plane models, none, four, TGO, grid and free, matching the indices 0 to 4 that
            // all plane checks use.
            cBPane.Items.Clear();
            cBPane.Items.Add(Resource.IDS_NONE);
            cBPane.Items.Add(Resource.IDS_Pane_Four);
            cBPane.Items.Add(Resource.IDS_PANE_TGOPANE);
            cBPane.Items.Add(Resource.IDS_Pane_Grid);
            cBPane.Items.Add(Resource.IDS_PANE_FREEPANE);
            // The model is selected before cBXYGridFile is refilled, so grid-mode handling during
            // this call sees the previous file list, or none on the first call.
            cBPane.SelectedIndex = datumPar.PaneModel;

            // The same four patterns are scanned for both plane grid combos and, in InitHFix, for
            // the height grid combo. The list order is .ggf, .zgf, .bin, .grd, and within each
            // pattern files appear in the order GetFiles returns them.
            DirectoryInfo di = new DirectoryInfo(GeoPath);
            FileInfo[] filesfm = di.GetFiles("*.zgf");
            FileInfo[] filesmf = di.GetFiles("*.ggf");
            FileInfo[] filesij = di.GetFiles("*.bin");
            FileInfo[] gsrdGrd = di.GetFiles("*.grd");
            // Entry 0 is IDS_NONE, so the list is never empty and index 0 is always a valid
            // selection.
            cBXYGridFile.Items.Clear();
            cBXYGridFile.Items.Add(Resource.IDS_NONE);
            foreach (FileInfo file in filesmf)
            {
                cBXYGridFile.Items.Add(file.Name);
            }
            foreach (FileInfo file in filesfm)
            {
                cBXYGridFile.Items.Add(file.Name);
            }
            foreach (FileInfo file in filesij)
            {
                cBXYGridFile.Items.Add(file.Name);
            }
            foreach (FileInfo file in gsrdGrd)
            {
                cBXYGridFile.Items.Add(file.Name);
            }
            // When this changes the selection, cBXYGridFile_SelectedIndexChanged runs and, in grid
            // mode, stores entry 0 as XYGridFile.
            if (cBXYGridFile.Items.Count > 0)
            {
                cBXYGridFile.SelectedIndex = 0;

            }

            //2012-10-29
            cBXYGridFile2.Items.Clear();
            // The second grid combo gets the same none entry and file list as the first.
            cBXYGridFile2.Items.Add(Resource.IDS_NONE);
            foreach (FileInfo file in filesmf)
            {
                cBXYGridFile2.Items.Add(file.Name);
            }
            foreach (FileInfo file in filesfm)
            {
                cBXYGridFile2.Items.Add(file.Name);
            }
            foreach (FileInfo file in filesij)
            {
                cBXYGridFile2.Items.Add(file.Name);
            }
            foreach (FileInfo file in gsrdGrd)
            {
                cBXYGridFile2.Items.Add(file.Name);
            }


            // The second grid combo defaults to the first real file when there is one; selecting
            // it reads that grid's header into listXYGrid2 whether or not the second grid is
            // enabled.
            if (cBXYGridFile2.Items.Count >= 2)
            {
                cBXYGridFile2.SelectedIndex = 1;
            }

        }

        /// <summary>
        /// 初始化高程异常参数
        /// </summary>
        private void InitHFix()
        {
            // Five height models, none, pars, TGO, grid and free, matching the indices 0 to 4 the
            // height checks use.
            cBHeightFix.Items.Clear();
            cBHeightFix.Items.Add(Resource.IDS_NONE);
            cBHeightFix.Items.Add(Resource.IDS_HFix_Pars);
            cBHeightFix.Items.Add(Resource.IDS_HFIX_TGO);
            cBHeightFix.Items.Add(Resource.IDS_HFix_Grid);
            cBHeightFix.Items.Add(Resource.IDS_HFIX_FREE);
            // The height model is selected before cBHFixFile is refilled, so grid-mode handling
            // during this call sees the previous file list.
            cBHeightFix.SelectedIndex = datumPar.HeightModel;
            DirectoryInfo di = new DirectoryInfo(GeoPath);
            FileInfo[] filesfm = di.GetFiles("*.zgf");
            FileInfo[] filesmf = di.GetFiles("*.ggf");
            FileInfo[] filesij = di.GetFiles("*.bin");
            FileInfo[] Grd = di.GetFiles("*.grd");
            // Entry 0 is IDS_NONE, which cBHFixFile_SelectedIndexChanged treats as no file.
            cBHFixFile.Items.Clear();
            cBHFixFile.Items.Add(Resource.IDS_NONE);
            foreach (FileInfo file in filesmf)
            {
                cBHFixFile.Items.Add(file.Name);
            }
            foreach (FileInfo file in filesfm)
            {
                cBHFixFile.Items.Add(file.Name);
            }
            foreach (FileInfo file in filesij)
            {
                cBHFixFile.Items.Add(file.Name);
            }
            foreach (FileInfo file in Grd)
            {
                cBHFixFile.Items.Add(file.Name);
            }
            if (cBHFixFile.Items.Count > 0)
            {
                cBHFixFile.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// 初始化高程异常Caluse参数
        /// </summary>
        private void InitHFixCalus()
        {
            // Sub-models with IDS_NONE first; the handlers cast the index to Coord.HFixEnum, and
            // index 0 disables the coefficient editors.
            cBHCaluse.Items.Clear();
            cBHCaluse.Items.Add(Resource.IDS_NONE);
            cBHCaluse.Items.Add(Resource.IDS_HFIX_CONSTANT);
            cBHCaluse.Items.Add(Resource.IDS_HFIX_PANE);
            cBHCaluse.Items.Add(Resource.IDS_HFIX_CURVE);
            // cBHCaluse_SelectedIndexChanged ignores this selection unless the height model is
            // already pars, which on the first call it is not yet, because InitHFix runs later.
            cBHCaluse.SelectedIndex = datumPar.HFixModel;
        }
        /// <summary>
        /// 按照ProjModel 显示投影参数
        /// </summary>
        private void CBProjectionListUpdate()
        {
            // Rewrites value cells by position for a model whose rows already exist, without
            // rebuilding them; the positions must match the row order in
            // cBProjection_SelectedIndexChanged. Models without a case, the oblique and double
            // stereographic ones, keep what the handler wrote.
            switch ((Coord.ProjectionEnum)cBProjection.SelectedIndex)
            {
                //高斯3度带投影 
                case Coord.ProjectionEnum.proGaussx3:
                    {
                        // For proGaussx3 and proGaussx6 only the first row is refreshed; the
                        // others keep the values the handler placed when it built the rows.
                        listProjection.Items[0].SubItems[1].Text = datumPar.PPs.szLo;
                    }
                    break;

                //高斯6度带投影 
                case Coord.ProjectionEnum.proGaussx6:
                    {
                        listProjection.Items[0].SubItems[1].Text = datumPar.PPs.szLo;
                    }
                    break;

                //高斯任意投影 
                case Coord.ProjectionEnum.proGaussxUser:
                    {
                        // For proGaussxUser all six rows are rewritten in the handler's order Lo,
                        // NF, EF, PH, Bc, Ko.
                        listProjection.Items[0].SubItems[1].Text = datumPar.PPs.szLo;
                        listProjection.Items[1].SubItems[1].Text = datumPar.PPs.NF.ToString();
                        listProjection.Items[2].SubItems[1].Text = datumPar.PPs.EF.ToString();
                        listProjection.Items[3].SubItems[1].Text = datumPar.PPs.PH.ToString();
                        listProjection.Items[4].SubItems[1].Text = datumPar.PPs.szBc;
                        listProjection.Items[5].SubItems[1].Text = datumPar.PPs.Ko.ToString();
                    }
                    break;

                case Coord.ProjectionEnum.proMercator:
                    {
                        listProjection.Items[0].SubItems[1].Text = datumPar.PPs.szLo;
                        listProjection.Items[1].SubItems[1].Text = datumPar.PPs.NF.ToString();
                        listProjection.Items[2].SubItems[1].Text = datumPar.PPs.EF.ToString();
                        listProjection.Items[3].SubItems[1].Text = datumPar.PPs.PH.ToString();
                        listProjection.Items[4].SubItems[1].Text = datumPar.PPs.szBo;
                        listProjection.Items[5].SubItems[1].Text = datumPar.PPs.Ko.ToString();
                    }
                    break;

                //UTM投影 
                case Coord.ProjectionEnum.proUTM:
                    {
                        listProjection.Items[0].SubItems[1].Text = datumPar.PPs.szLo;
                        listProjection.Items[1].SubItems[1].Text = datumPar.PPs.NF.ToString();
                        listProjection.Items[2].SubItems[1].Text = datumPar.PPs.EF.ToString();
                        listProjection.Items[3].SubItems[1].Text = datumPar.PPs.szBc;
                        listProjection.Items[4].SubItems[1].Text = datumPar.PPs.Ko.ToString();
                    }
                    break;

                //Stm投影 
                case Coord.ProjectionEnum.proSTM:
                    {
                        listProjection.Items[0].SubItems[1].Text = datumPar.PPs.szLo;
                        listProjection.Items[1].SubItems[1].Text = datumPar.PPs.NF.ToString();
                        listProjection.Items[2].SubItems[1].Text = datumPar.PPs.EF.ToString();
                        listProjection.Items[3].SubItems[1].Text = datumPar.PPs.szBc;
                        listProjection.Items[4].SubItems[1].Text = datumPar.PPs.Ko.ToString();
                    }
                    break;

                //Labert1CCP投影 
                case Coord.ProjectionEnum.proLabert1CCP:
                    {
                        listProjection.Items[0].SubItems[1].Text = datumPar.PPs.szLo;
                        listProjection.Items[1].SubItems[1].Text = datumPar.PPs.NF.ToString();
                        listProjection.Items[2].SubItems[1].Text = datumPar.PPs.EF.ToString();
                        listProjection.Items[3].SubItems[1].Text = datumPar.PPs.szBo;
                        listProjection.Items[4].SubItems[1].Text = datumPar.PPs.Ko.ToString();
                    }
                    break;

                //Labert2CCP投影 
                case Coord.ProjectionEnum.proLabert2CCP:
                    {
                        listProjection.Items[0].SubItems[1].Text = datumPar.PPs.szLo;
                        listProjection.Items[1].SubItems[1].Text = datumPar.PPs.NF.ToString();
                        listProjection.Items[2].SubItems[1].Text = datumPar.PPs.EF.ToString();
                        listProjection.Items[3].SubItems[1].Text = datumPar.PPs.szBo;
                        listProjection.Items[4].SubItems[1].Text = datumPar.PPs.szB1;
                        listProjection.Items[5].SubItems[1].Text = datumPar.PPs.szB2;
                        listProjection.Items[6].SubItems[1].Text = datumPar.PPs.Ko.ToString();
                    }
                    break;

                //Stereo投影 
                case Coord.ProjectionEnum.proStereo:
                    {
                        listProjection.Items[0].SubItems[1].Text = datumPar.PPs.szLo;
                        listProjection.Items[1].SubItems[1].Text = datumPar.PPs.NF.ToString();
                        listProjection.Items[2].SubItems[1].Text = datumPar.PPs.EF.ToString();
                        listProjection.Items[3].SubItems[1].Text = datumPar.PPs.szBo;
                        listProjection.Items[4].SubItems[1].Text = datumPar.PPs.Ko.ToString();
                    }
                    break;


            }
        }
        /// <summary>
        /// 按照ConvertModel显示转换参数
        /// </summary>
        private void cBConvertListUpdate()
        {
            // Requires the seven rows built by cBConvert_SelectedIndexChanged; for cvNone the list
            // is empty and nothing is touched.
            switch ((Coord.ConvertEnum)cBConvert.SelectedIndex)
            {
                case Coord.ConvertEnum.cvBursa:

                case Coord.ConvertEnum.cvModensky:

                case Coord.ConvertEnum.cvOnetouch:
                    {
                        listConvert.Items[0].SubItems[1].Text = datumPar.SPs.DX.ToString();
                        listConvert.Items[1].SubItems[1].Text = datumPar.SPs.DY.ToString();
                        listConvert.Items[2].SubItems[1].Text = datumPar.SPs.DZ.ToString();
                        // The stored rotation is shown in arc-seconds, value / π × 180 × 3600, so
                        // 4.8481e-6 shows as about 1. The row editor stores the typed text through
                        // sWX, sWY and sWZ instead, so this conversion applies only on this
                        // display path.
                        listConvert.Items[3].SubItems[1].Text = (datumPar.SPs.WX / Math.PI * 180 * 3600).ToString();
                        listConvert.Items[4].SubItems[1].Text = (datumPar.SPs.WY / Math.PI * 180 * 3600).ToString();
                        listConvert.Items[5].SubItems[1].Text = (datumPar.SPs.WZ / Math.PI * 180 * 3600).ToString();
                        listConvert.Items[6].SubItems[1].Text = datumPar.SPs.K.ToString();
                        break;
                    }


                case Coord.ConvertEnum.cvNone:
                    break;
            }

        }
        /// <summary>
        /// 按照PaneModel显示平差参数
        /// </summary>
        private void cBPaneListUpdate()
        {
            // Uses the same positions as cBPane_SelectedIndexChanged: four-parameter rows 0 to 3,
            // and TGO and free rows 0 to 5.
            switch ((Coord.PaneEnum)cBPane.SelectedIndex)
            {
                //Four 
                case Coord.PaneEnum.peFour:
                    {
                        listXYGrid.Items[0].SubItems[1].Text = datumPar.FPs.DX.ToString();
                        listXYGrid.Items[1].SubItems[1].Text = datumPar.FPs.DY.ToString();
                        listXYGrid.Items[2].SubItems[1].Text = datumPar.FPs.szT;
                        listXYGrid.Items[3].SubItems[1].Text = datumPar.FPs.K.ToString();
                        break;
                    }
                //Pane 
                case Coord.PaneEnum.peTGO:
                    {
                        listXYGrid.Items[0].SubItems[1].Text = datumPar.TFPs.DX.ToString();
                        listXYGrid.Items[1].SubItems[1].Text = datumPar.TFPs.DY.ToString();
                        listXYGrid.Items[2].SubItems[1].Text = datumPar.TFPs.szT;
                        listXYGrid.Items[3].SubItems[1].Text = datumPar.TFPs.K.ToString();
                        listXYGrid.Items[4].SubItems[1].Text = datumPar.TFPs.X0.ToString();
                        listXYGrid.Items[5].SubItems[1].Text = datumPar.TFPs.Y0.ToString();
                        break;
                    }
                //Grid 
                //None
                case Coord.PaneEnum.peNone:
                // The none and grid models need no refresh here; grid values come from the file
                // selection that ShowDatum makes afterwards.
                case Coord.PaneEnum.peGrid:
                    break;
                //FreePane 
                case Coord.PaneEnum.peFreePane:
                    {
                        listXYGrid.Items[0].SubItems[1].Text = datumPar.FFPs.DX.ToString();
                        listXYGrid.Items[1].SubItems[1].Text = datumPar.FFPs.DY.ToString();
                        listXYGrid.Items[2].SubItems[1].Text = datumPar.FFPs.szT;
                        listXYGrid.Items[3].SubItems[1].Text = datumPar.FFPs.K.ToString();
                        listXYGrid.Items[4].SubItems[1].Text = datumPar.FFPs.X0.ToString();
                        listXYGrid.Items[5].SubItems[1].Text = datumPar.FFPs.Y0.ToString();
                        break;
                    }
            }
        }
        /// <summary>
        /// 按照HFixModel显示高程异常参数
        /// </summary>
        private void cBHCaluseListUpdate()
        {
            try
            {

                // Only the pars height model (index 1) has coefficient rows. The Count check
                // covers an empty list, and an index error from a shorter list is caught and
                // ignored.
                if (cBHeightFix.SelectedIndex == 1)
                {
                    switch ((Coord.HFixEnum)cBHCaluse.SelectedIndex)
                    {
                        case Coord.HFixEnum.hfABC:
                            {
                                if (listHFix.Items.Count > 0)
                                {
                                    listHFix.Items[0].SubItems[1].Text = datumPar.HPs.A.ToString();
                                }
                                break;
                            }
                        case Coord.HFixEnum.hfABCD:
                            {
                                if (listHFix.Items.Count > 0)
                                {
                                    listHFix.Items[0].SubItems[1].Text = datumPar.HPs.A.ToString();
                                    listHFix.Items[1].SubItems[1].Text = datumPar.HPs.B.ToString();
                                    listHFix.Items[2].SubItems[1].Text = datumPar.HPs.C.ToString();
                                }
                                break;
                            }
                        case Coord.HFixEnum.hfABCDEF:
                            {
                                if (listHFix.Items.Count > 0)
                                {
                                    listHFix.Items[0].SubItems[1].Text = datumPar.HPs.A.ToString();
                                    listHFix.Items[1].SubItems[1].Text = datumPar.HPs.B.ToString();
                                    listHFix.Items[2].SubItems[1].Text = datumPar.HPs.C.ToString();
                                    listHFix.Items[3].SubItems[1].Text = datumPar.HPs.D.ToString();
                                    listHFix.Items[4].SubItems[1].Text = datumPar.HPs.E.ToString();
                                    listHFix.Items[5].SubItems[1].Text = datumPar.HPs.F.ToString();
                                }
                                break;
                            }
                    }
                }
            }
            catch
            {
            }

        }
        /// <summary>
        /// 显示格网文件参数
        /// </summary>
        private void ShowXYGridHead()
        {

            // Requires the nine grid-mode rows built by cBPane_SelectedIndexChanged; grid mode is
            // the only mode in which cBXYGridFile_SelectedIndexChanged calls it.
            listXYGrid.Items[0].SubItems[1].Text = datumPar.pXYGrid.Name;
            listXYGrid.Items[1].SubItems[1].Text = datumPar.pXYGrid.GLAMN.ToString();
            listXYGrid.Items[2].SubItems[1].Text = datumPar.pXYGrid.GLAMX.ToString();
            listXYGrid.Items[3].SubItems[1].Text = datumPar.pXYGrid.GLOMN.ToString();
            listXYGrid.Items[4].SubItems[1].Text = datumPar.pXYGrid.GLOMX.ToString();
            listXYGrid.Items[5].SubItems[1].Text = datumPar.pXYGrid.DLA.ToString();
            listXYGrid.Items[6].SubItems[1].Text = datumPar.pXYGrid.DLO.ToString();
            listXYGrid.Items[7].SubItems[1].Text = datumPar.pXYGrid.NLA.ToString();
            listXYGrid.Items[8].SubItems[1].Text = datumPar.pXYGrid.NLO.ToString();
            listXYGrid.Refresh();
        }

        /// <summary>
        /// 显示格网文件参数
        /// </summary>
        private void ShowXYGridHead2()
        {

            // Fills the nine rows built once in InitPane; it runs whenever the cBXYGridFile2
            // selection changes.
            listXYGrid2.Items[0].SubItems[1].Text = datumPar.pXYGrid2.Name;
            listXYGrid2.Items[1].SubItems[1].Text = datumPar.pXYGrid2.GLAMN.ToString();
            listXYGrid2.Items[2].SubItems[1].Text = datumPar.pXYGrid2.GLAMX.ToString();
            listXYGrid2.Items[3].SubItems[1].Text = datumPar.pXYGrid2.GLOMN.ToString();
            listXYGrid2.Items[4].SubItems[1].Text = datumPar.pXYGrid2.GLOMX.ToString();
            listXYGrid2.Items[5].SubItems[1].Text = datumPar.pXYGrid2.DLA.ToString();
            listXYGrid2.Items[6].SubItems[1].Text = datumPar.pXYGrid2.DLO.ToString();
            listXYGrid2.Items[7].SubItems[1].Text = datumPar.pXYGrid2.NLA.ToString();
            listXYGrid2.Items[8].SubItems[1].Text = datumPar.pXYGrid2.NLO.ToString();
            listXYGrid2.Refresh();
        }

        /// <summary>
        /// 显示高程异常参数里的格网文件参数
        /// </summary>
        private void ShowHGridHead()
        {
            // Requires the nine rows built for the grid height model;
            // cBHFixFile_SelectedIndexChanged calls it only in that mode and for an entry above 0.
            listHFix.Items[0].SubItems[1].Text = datumPar.pHFixGrid.Name;
            listHFix.Items[1].SubItems[1].Text = datumPar.pHFixGrid.szGLAMN;
            listHFix.Items[2].SubItems[1].Text = datumPar.pHFixGrid.szGLAMX;
            listHFix.Items[3].SubItems[1].Text = datumPar.pHFixGrid.szGLOMN;
            listHFix.Items[4].SubItems[1].Text = datumPar.pHFixGrid.szGLOMX;
            listHFix.Items[5].SubItems[1].Text = datumPar.pHFixGrid.szDLA;
            listHFix.Items[6].SubItems[1].Text = datumPar.pHFixGrid.szDLO;
            listHFix.Items[7].SubItems[1].Text = datumPar.pHFixGrid.NLA.ToString();
            listHFix.Items[8].SubItems[1].Text = datumPar.pHFixGrid.NLO.ToString();
            listHFix.Refresh();
        }

        #endregion

        private void btnList_Click(object sender, EventArgs e)
        {
            // The menu is rebuilt from GeoPath on each click and shown just below the name box, at
            // its left edge.
            InitDatumFile("*.dam");
            contextMenuDatumNames.Show(this, new Point(cBDatumNames.Left, cBDatumNames.Top + cBDatumNames.Height));
        }
        //菜单项事件
        private void datumNamemi_Click(object sender, EventArgs e)
        {
            // The menu item text is the bare file name produced by InitDatumFile.
            MenuItem m = (sender as MenuItem);

            m_szDatumName = m.Text;
            // ReadDatum rebuilds the path from the name. On success ShowDatum shows the values and
            // copies the name into the name box, while a failed read leaves the screen as it was.
            Boolean isOK = this.ReadDatum(m_szDatumName);

            if (isOK)
            {
                this.ShowDatum();
                IsSaved = false;
            }
        }

        private void cBDatumNames_TextChanged(object sender, EventArgs e)
        {

        }



        private void cBXYGridFile2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Unlike the first grid combo, this handler has no model check, so it also runs during
            // InitPane and ShowDatum, and entry 0 is stored as XYGridFile2 like any file name.
            if (cBXYGridFile2.SelectedIndex != -1)
            {
                datumPar.XYGridFile2 = cBXYGridFile2.SelectedItem.ToString();


                // DatumReader.GetXYGrid2Head updates datumPar, passed by ref, from the named file
                // in GeoPath; ShowXYGridHead2 then shows pXYGrid2.
                DatumReader.GetXYGrid2Head(GeoPath, ref datumPar);

                ShowXYGridHead2();
                IsSaved = false;
            }
        }

        #region  组件设计器生成的UI代码


        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Only the container field is disposed here; base.Dispose disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CoordSetCE));
            this.tabCtrlPar = new System.Windows.Forms.TabControl();
            this.tabEllips = new System.Windows.Forms.TabPage();
            this.textDF = new System.Windows.Forms.TextBox();
            this.textDA = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.cBDEllipse = new System.Windows.Forms.ComboBox();
            this.textSF = new System.Windows.Forms.TextBox();
            this.textSA = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cBSEllipse = new System.Windows.Forms.ComboBox();
            this.tabProj = new System.Windows.Forms.TabPage();
            this.cbTrueOrFlase = new System.Windows.Forms.ComboBox();
            this.textInput = new System.Windows.Forms.TextBox();
            this.listProjection = new System.Windows.Forms.ListView();
            this.columnName = new System.Windows.Forms.ColumnHeader();
            this.columnInfo = new System.Windows.Forms.ColumnHeader();
            this.cBProjection = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tabConvert = new System.Windows.Forms.TabPage();
            this.btLoad7Para = new System.Windows.Forms.Button();
            this.textCInput = new System.Windows.Forms.TextBox();
            this.listConvert = new System.Windows.Forms.ListView();
            this.coProjectName = new System.Windows.Forms.ColumnHeader();
            this.coProjectInfo = new System.Windows.Forms.ColumnHeader();
            this.cBConvert = new System.Windows.Forms.ComboBox();
            this.label16 = new System.Windows.Forms.Label();
            this.tabPane = new System.Windows.Forms.TabPage();
            this.btLoad4Para = new System.Windows.Forms.Button();
            this.textPInput = new System.Windows.Forms.TextBox();
            this.listXYGrid = new System.Windows.Forms.ListView();
            this.cHName = new System.Windows.Forms.ColumnHeader();
            this.cHData = new System.Windows.Forms.ColumnHeader();
            this.cBXYGridFile = new System.Windows.Forms.ComboBox();
            this.cBPane = new System.Windows.Forms.ComboBox();
            this.label28 = new System.Windows.Forms.Label();
            this.labelPane = new System.Windows.Forms.Label();
            this.tabPane2 = new System.Windows.Forms.TabPage();
            this.cbIsenable2ndXYGrid = new System.Windows.Forms.CheckBox();
            this.listXYGrid2 = new System.Windows.Forms.ListView();
            this.columnHeader3 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader4 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.cBXYGridFile2 = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tabHFix = new System.Windows.Forms.TabPage();
            this.btLoadHFixPara = new System.Windows.Forms.Button();
            this.cBHFixFile = new System.Windows.Forms.ComboBox();
            this.textHInput = new System.Windows.Forms.TextBox();
            this.listHFix = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.labelHModel = new System.Windows.Forms.Label();
            this.cBHCaluse = new System.Windows.Forms.ComboBox();
            this.cBHeightFix = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.panel5 = new System.Windows.Forms.Panel();
            this.cbIsHdpowerProcessingmode = new System.Windows.Forms.CheckBox();
            this.label15 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.rbIsUse1fFormula = new System.Windows.Forms.RadioButton();
            this.rbIsUseabFormula = new System.Windows.Forms.RadioButton();
            this.label10 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.rbIsUseFullFormula = new System.Windows.Forms.RadioButton();
            this.rbIsUseSimpleFormula = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnListCountrys = new System.Windows.Forms.Button();
            this.cBDatumNames = new System.Windows.Forms.TextBox();
            this.buttonSave = new System.Windows.Forms.Button();
            this.label29 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.contextMenuDatumNames = new System.Windows.Forms.ContextMenu();
            this.tabCtrlPar.SuspendLayout();
            this.tabEllips.SuspendLayout();
            this.tabProj.SuspendLayout();
            this.tabConvert.SuspendLayout();
            this.tabPane.SuspendLayout();
            this.tabPane2.SuspendLayout();
            this.tabHFix.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabCtrlPar
            // 
            resources.ApplyResources(this.tabCtrlPar, "tabCtrlPar");
            this.tabCtrlPar.Controls.Add(this.tabEllips);
            this.tabCtrlPar.Controls.Add(this.tabProj);
            this.tabCtrlPar.Controls.Add(this.tabConvert);
            this.tabCtrlPar.Controls.Add(this.tabPane);
            this.tabCtrlPar.Controls.Add(this.tabPane2);
            this.tabCtrlPar.Controls.Add(this.tabHFix);
            this.tabCtrlPar.Controls.Add(this.tabPage1);
            this.tabCtrlPar.Name = "tabCtrlPar";
            this.tabCtrlPar.SelectedIndex = 0;
            this.tabCtrlPar.TabStop = false;
            this.tabCtrlPar.SelectedIndexChanged += new System.EventHandler(this.tabCtrlPar_SelectedIndexChanged);
            // 
            // tabEllips
            // 
            resources.ApplyResources(this.tabEllips, "tabEllips");
            this.tabEllips.Controls.Add(this.textDF);
            this.tabEllips.Controls.Add(this.textDA);
            this.tabEllips.Controls.Add(this.label4);
            this.tabEllips.Controls.Add(this.label5);
            this.tabEllips.Controls.Add(this.label6);
            this.tabEllips.Controls.Add(this.cBDEllipse);
            this.tabEllips.Controls.Add(this.textSF);
            this.tabEllips.Controls.Add(this.textSA);
            this.tabEllips.Controls.Add(this.label3);
            this.tabEllips.Controls.Add(this.label2);
            this.tabEllips.Controls.Add(this.label1);
            this.tabEllips.Controls.Add(this.cBSEllipse);
            this.tabEllips.Name = "tabEllips";
            // 
            // textDF
            // 
            resources.ApplyResources(this.textDF, "textDF");
            this.textDF.Name = "textDF";
            this.textDF.ReadOnly = true;
            // 
            // textDA
            // 
            resources.ApplyResources(this.textDA, "textDA");
            this.textDA.Name = "textDA";
            this.textDA.ReadOnly = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // cBDEllipse
            // 
            resources.ApplyResources(this.cBDEllipse, "cBDEllipse");
            this.cBDEllipse.Name = "cBDEllipse";
            this.cBDEllipse.SelectedIndexChanged += new System.EventHandler(this.cBDEllipse_SelectedIndexChanged);
            // 
            // textSF
            // 
            resources.ApplyResources(this.textSF, "textSF");
            this.textSF.Name = "textSF";
            this.textSF.ReadOnly = true;
            // 
            // textSA
            // 
            resources.ApplyResources(this.textSA, "textSA");
            this.textSA.Name = "textSA";
            this.textSA.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cBSEllipse
            // 
            resources.ApplyResources(this.cBSEllipse, "cBSEllipse");
            this.cBSEllipse.Name = "cBSEllipse";
            this.cBSEllipse.SelectedIndexChanged += new System.EventHandler(this.cBSEllipse_SelectedIndexChanged);
            // 
            // tabProj
            // 
            resources.ApplyResources(this.tabProj, "tabProj");
            this.tabProj.Controls.Add(this.cbTrueOrFlase);
            this.tabProj.Controls.Add(this.textInput);
            this.tabProj.Controls.Add(this.listProjection);
            this.tabProj.Controls.Add(this.cBProjection);
            this.tabProj.Controls.Add(this.label7);
            this.tabProj.Name = "tabProj";
            // 
            // cbTrueOrFlase
            // 
            resources.ApplyResources(this.cbTrueOrFlase, "cbTrueOrFlase");
            this.cbTrueOrFlase.Items.AddRange(new object[] {
            resources.GetString("cbTrueOrFlase.Items"),
            resources.GetString("cbTrueOrFlase.Items1")});
            this.cbTrueOrFlase.Name = "cbTrueOrFlase";
            // 
            // textInput
            // 
            resources.ApplyResources(this.textInput, "textInput");
            this.textInput.BackColor = System.Drawing.Color.LightBlue;
            this.textInput.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textInput.Name = "textInput";
            // 
            // listProjection
            // 
            resources.ApplyResources(this.listProjection, "listProjection");
            this.listProjection.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnName,
            this.columnInfo});
            this.listProjection.FullRowSelect = true;
            this.listProjection.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listProjection.Name = "listProjection";
            this.listProjection.View = System.Windows.Forms.View.Details;
            this.listProjection.SelectedIndexChanged += new System.EventHandler(this.listProjection_SelectedIndexChanged);
            // 
            // columnName
            // 
            resources.ApplyResources(this.columnName, "columnName");
            // 
            // columnInfo
            // 
            resources.ApplyResources(this.columnInfo, "columnInfo");
            // 
            // cBProjection
            // 
            resources.ApplyResources(this.cBProjection, "cBProjection");
            this.cBProjection.Name = "cBProjection";
            this.cBProjection.SelectedIndexChanged += new System.EventHandler(this.cBProjection_SelectedIndexChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // tabConvert
            // 
            resources.ApplyResources(this.tabConvert, "tabConvert");
            this.tabConvert.Controls.Add(this.btLoad7Para);
            this.tabConvert.Controls.Add(this.textCInput);
            this.tabConvert.Controls.Add(this.listConvert);
            this.tabConvert.Controls.Add(this.cBConvert);
            this.tabConvert.Controls.Add(this.label16);
            this.tabConvert.Name = "tabConvert";
            // 
            // btLoad7Para
            // 
            resources.ApplyResources(this.btLoad7Para, "btLoad7Para");
            this.btLoad7Para.Name = "btLoad7Para";
            this.btLoad7Para.Click += new System.EventHandler(this.btLoad7Para_Click);
            // 
            // textCInput
            // 
            resources.ApplyResources(this.textCInput, "textCInput");
            this.textCInput.BackColor = System.Drawing.Color.LightBlue;
            this.textCInput.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textCInput.Name = "textCInput";
            // 
            // listConvert
            // 
            resources.ApplyResources(this.listConvert, "listConvert");
            this.listConvert.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.coProjectName,
            this.coProjectInfo});
            this.listConvert.FullRowSelect = true;
            this.listConvert.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listConvert.Name = "listConvert";
            this.listConvert.View = System.Windows.Forms.View.Details;
            this.listConvert.SelectedIndexChanged += new System.EventHandler(this.listConvert_SelectedIndexChanged);
            // 
            // coProjectName
            // 
            resources.ApplyResources(this.coProjectName, "coProjectName");
            // 
            // coProjectInfo
            // 
            resources.ApplyResources(this.coProjectInfo, "coProjectInfo");
            // 
            // cBConvert
            // 
            resources.ApplyResources(this.cBConvert, "cBConvert");
            this.cBConvert.Name = "cBConvert";
            this.cBConvert.SelectedIndexChanged += new System.EventHandler(this.cBConvert_SelectedIndexChanged);
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // tabPane
            // 
            resources.ApplyResources(this.tabPane, "tabPane");
            this.tabPane.Controls.Add(this.btLoad4Para);
            this.tabPane.Controls.Add(this.textPInput);
            this.tabPane.Controls.Add(this.listXYGrid);
            this.tabPane.Controls.Add(this.cBXYGridFile);
            this.tabPane.Controls.Add(this.cBPane);
            this.tabPane.Controls.Add(this.label28);
            this.tabPane.Controls.Add(this.labelPane);
            this.tabPane.Name = "tabPane";
            // 
            // btLoad4Para
            // 
            resources.ApplyResources(this.btLoad4Para, "btLoad4Para");
            this.btLoad4Para.Name = "btLoad4Para";
            this.btLoad4Para.Click += new System.EventHandler(this.btLoad4Para_Click);
            // 
            // textPInput
            // 
            resources.ApplyResources(this.textPInput, "textPInput");
            this.textPInput.BackColor = System.Drawing.Color.LightBlue;
            this.textPInput.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textPInput.Name = "textPInput";
            // 
            // listXYGrid
            // 
            resources.ApplyResources(this.listXYGrid, "listXYGrid");
            this.listXYGrid.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.cHName,
            this.cHData});
            this.listXYGrid.FullRowSelect = true;
            this.listXYGrid.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listXYGrid.Name = "listXYGrid";
            this.listXYGrid.View = System.Windows.Forms.View.Details;
            this.listXYGrid.SelectedIndexChanged += new System.EventHandler(this.listXYGrid_SelectedIndexChanged);
            // 
            // cHName
            // 
            resources.ApplyResources(this.cHName, "cHName");
            // 
            // cHData
            // 
            resources.ApplyResources(this.cHData, "cHData");
            // 
            // cBXYGridFile
            // 
            resources.ApplyResources(this.cBXYGridFile, "cBXYGridFile");
            this.cBXYGridFile.Name = "cBXYGridFile";
            this.cBXYGridFile.SelectedIndexChanged += new System.EventHandler(this.cBXYGridFile_SelectedIndexChanged);
            // 
            // cBPane
            // 
            resources.ApplyResources(this.cBPane, "cBPane");
            this.cBPane.Name = "cBPane";
            this.cBPane.SelectedIndexChanged += new System.EventHandler(this.cBPane_SelectedIndexChanged);
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.Name = "label28";
            // 
            // labelPane
            // 
            resources.ApplyResources(this.labelPane, "labelPane");
            this.labelPane.Name = "labelPane";
            // 
            // tabPane2
            // 
            resources.ApplyResources(this.tabPane2, "tabPane2");
            this.tabPane2.Controls.Add(this.cbIsenable2ndXYGrid);
            this.tabPane2.Controls.Add(this.listXYGrid2);
            this.tabPane2.Controls.Add(this.cBXYGridFile2);
            this.tabPane2.Controls.Add(this.label11);
            this.tabPane2.Name = "tabPane2";
            // 
            // cbIsenable2ndXYGrid
            // 
            resources.ApplyResources(this.cbIsenable2ndXYGrid, "cbIsenable2ndXYGrid");
            this.cbIsenable2ndXYGrid.Name = "cbIsenable2ndXYGrid";
            // 
            // listXYGrid2
            // 
            resources.ApplyResources(this.listXYGrid2, "listXYGrid2");
            this.listXYGrid2.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader4});
            this.listXYGrid2.FullRowSelect = true;
            this.listXYGrid2.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listXYGrid2.Name = "listXYGrid2";
            this.listXYGrid2.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // cBXYGridFile2
            // 
            resources.ApplyResources(this.cBXYGridFile2, "cBXYGridFile2");
            this.cBXYGridFile2.Name = "cBXYGridFile2";
            this.cBXYGridFile2.SelectedIndexChanged += new System.EventHandler(this.cBXYGridFile2_SelectedIndexChanged);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // tabHFix
            // 
            resources.ApplyResources(this.tabHFix, "tabHFix");
            this.tabHFix.Controls.Add(this.btLoadHFixPara);
            this.tabHFix.Controls.Add(this.cBHFixFile);
            this.tabHFix.Controls.Add(this.textHInput);
            this.tabHFix.Controls.Add(this.listHFix);
            this.tabHFix.Controls.Add(this.labelHModel);
            this.tabHFix.Controls.Add(this.cBHCaluse);
            this.tabHFix.Controls.Add(this.cBHeightFix);
            this.tabHFix.Controls.Add(this.label9);
            this.tabHFix.Name = "tabHFix";
            // 
            // btLoadHFixPara
            // 
            resources.ApplyResources(this.btLoadHFixPara, "btLoadHFixPara");
            this.btLoadHFixPara.Name = "btLoadHFixPara";
            this.btLoadHFixPara.Click += new System.EventHandler(this.btLoadHFixPara_Click);
            // 
            // cBHFixFile
            // 
            resources.ApplyResources(this.cBHFixFile, "cBHFixFile");
            this.cBHFixFile.Name = "cBHFixFile";
            this.cBHFixFile.SelectedIndexChanged += new System.EventHandler(this.cBHFixFile_SelectedIndexChanged);
            // 
            // textHInput
            // 
            resources.ApplyResources(this.textHInput, "textHInput");
            this.textHInput.BackColor = System.Drawing.Color.LightBlue;
            this.textHInput.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textHInput.Name = "textHInput";
            // 
            // listHFix
            // 
            resources.ApplyResources(this.listHFix, "listHFix");
            this.listHFix.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listHFix.FullRowSelect = true;
            this.listHFix.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listHFix.Name = "listHFix";
            this.listHFix.View = System.Windows.Forms.View.Details;
            this.listHFix.SelectedIndexChanged += new System.EventHandler(this.listHFix_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // labelHModel
            // 
            resources.ApplyResources(this.labelHModel, "labelHModel");
            this.labelHModel.Name = "labelHModel";
            // 
            // cBHCaluse
            // 
            resources.ApplyResources(this.cBHCaluse, "cBHCaluse");
            this.cBHCaluse.Name = "cBHCaluse";
            this.cBHCaluse.SelectedIndexChanged += new System.EventHandler(this.cBHCaluse_SelectedIndexChanged);
            // 
            // cBHeightFix
            // 
            resources.ApplyResources(this.cBHeightFix, "cBHeightFix");
            this.cBHeightFix.Name = "cBHeightFix";
            this.cBHeightFix.SelectedIndexChanged += new System.EventHandler(this.cBHeightFix_SelectedIndexChanged);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // tabPage1
            // 
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Controls.Add(this.panel5);
            this.tabPage1.Controls.Add(this.label15);
            this.tabPage1.Controls.Add(this.panel3);
            this.tabPage1.Controls.Add(this.label10);
            this.tabPage1.Controls.Add(this.label8);
            this.tabPage1.Controls.Add(this.panel4);
            this.tabPage1.Name = "tabPage1";
            // 
            // panel5
            // 
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Controls.Add(this.cbIsHdpowerProcessingmode);
            this.panel5.Name = "panel5";
            // 
            // cbIsHdpowerProcessingmode
            // 
            resources.ApplyResources(this.cbIsHdpowerProcessingmode, "cbIsHdpowerProcessingmode");
            this.cbIsHdpowerProcessingmode.Name = "cbIsHdpowerProcessingmode";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.rbIsUse1fFormula);
            this.panel3.Controls.Add(this.rbIsUseabFormula);
            this.panel3.Name = "panel3";
            // 
            // rbIsUse1fFormula
            // 
            resources.ApplyResources(this.rbIsUse1fFormula, "rbIsUse1fFormula");
            this.rbIsUse1fFormula.Checked = true;
            this.rbIsUse1fFormula.Name = "rbIsUse1fFormula";
            // 
            // rbIsUseabFormula
            // 
            resources.ApplyResources(this.rbIsUseabFormula, "rbIsUseabFormula");
            this.rbIsUseabFormula.Name = "rbIsUseabFormula";
            this.rbIsUseabFormula.TabStop = false;
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Controls.Add(this.rbIsUseFullFormula);
            this.panel4.Controls.Add(this.rbIsUseSimpleFormula);
            this.panel4.Name = "panel4";
            // 
            // rbIsUseFullFormula
            // 
            resources.ApplyResources(this.rbIsUseFullFormula, "rbIsUseFullFormula");
            this.rbIsUseFullFormula.Name = "rbIsUseFullFormula";
            this.rbIsUseFullFormula.TabStop = false;
            // 
            // rbIsUseSimpleFormula
            // 
            resources.ApplyResources(this.rbIsUseSimpleFormula, "rbIsUseSimpleFormula");
            this.rbIsUseSimpleFormula.Checked = true;
            this.rbIsUseSimpleFormula.Name = "rbIsUseSimpleFormula";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.btnListCountrys);
            this.panel1.Controls.Add(this.cBDatumNames);
            this.panel1.Controls.Add(this.buttonSave);
            this.panel1.Controls.Add(this.label29);
            this.panel1.Name = "panel1";
            // 
            // btnListCountrys
            // 
            resources.ApplyResources(this.btnListCountrys, "btnListCountrys");
            this.btnListCountrys.Name = "btnListCountrys";
            this.btnListCountrys.Click += new System.EventHandler(this.btnList_Click);
            // 
            // cBDatumNames
            // 
            resources.ApplyResources(this.cBDatumNames, "cBDatumNames");
            this.cBDatumNames.Name = "cBDatumNames";
            this.cBDatumNames.TextChanged += new System.EventHandler(this.cBDatumNames_TextChanged);
            // 
            // buttonSave
            // 
            resources.ApplyResources(this.buttonSave, "buttonSave");
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.Name = "label29";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.tabCtrlPar);
            this.panel2.Name = "panel2";
            // 
            // CoordSetCE
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "CoordSetCE";
            this.tabCtrlPar.ResumeLayout(false);
            this.tabEllips.ResumeLayout(false);
            this.tabProj.ResumeLayout(false);
            this.tabConvert.ResumeLayout(false);
            this.tabPane.ResumeLayout(false);
            this.tabPane2.ResumeLayout(false);
            this.tabHFix.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        //椭球选项卡
        private System.Windows.Forms.TabControl tabCtrlPar;
        private System.Windows.Forms.TabPage tabEllips;
        private System.Windows.Forms.TabPage tabProj;
        private System.Windows.Forms.TabPage tabConvert;
        private System.Windows.Forms.TabPage tabPane;
        private System.Windows.Forms.TabPage tabHFix;

        //椭球选项
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cBSEllipse;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textDF;
        private System.Windows.Forms.TextBox textDA;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cBDEllipse;
        private System.Windows.Forms.TextBox textSF;
        private System.Windows.Forms.TextBox textSA;


        //投影
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cBProjection;

        //转换
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.ComboBox cBConvert;

        //平差
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.ComboBox cBPane;
        private System.Windows.Forms.Label labelPane;
        /// <summary>
        /// Entry 0 is IDS_NONE, followed by the grid files found in GeoPath; the combo is visible
        /// only in plane grid mode.
        /// </summary>
        private System.Windows.Forms.ComboBox cBXYGridFile;


        /// <summary>
        /// Its rows depend on the plane model and are rebuilt by cBPane_SelectedIndexChanged; the
        /// floating editor textPInput covers its value column.
        /// </summary>
        private System.Windows.Forms.ListView listXYGrid;
        private System.Windows.Forms.ColumnHeader cHName;
        private System.Windows.Forms.ColumnHeader cHData;
        /// <summary>
        /// Its rows depend on the projection model; textInput or cbTrueOrFlase is laid over the
        /// value column of the clicked row.
        /// </summary>
        private System.Windows.Forms.ListView listProjection;

        //高程异常
        private System.Windows.Forms.Label labelHModel;
        private System.Windows.Forms.ComboBox cBHCaluse;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox cBHeightFix;


        /// <summary>
        /// Holds seven rows for any conversion model other than none, edited through textCInput.
        /// </summary>
        private System.Windows.Forms.ListView listConvert;
        /// <summary>
        /// Its rows depend on the height model and, for pars, on the sub-model; textHInput is its
        /// floating editor.
        /// </summary>
        private System.Windows.Forms.ListView listHFix;
        //高程异常
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        //投影
        private System.Windows.Forms.ColumnHeader columnName;
        private System.Windows.Forms.ColumnHeader columnInfo;
        //转换
        private System.Windows.Forms.ColumnHeader coProjectName;
        private System.Windows.Forms.ColumnHeader coProjectInfo;

        /// <summary>
        /// Floating editor for text and numeric projection values; it is shown over the clicked row
        /// and hidden again when its value is committed.
        /// </summary>
        private System.Windows.Forms.TextBox textInput;
        /// <summary>
        /// textCInput, textPInput and textHInput play the same role as textInput for the convert,
        /// plane and height lists.
        /// </summary>
        private System.Windows.Forms.TextBox textCInput;
        private System.Windows.Forms.TextBox textPInput;
        private System.Windows.Forms.TextBox textHInput;
        private System.Windows.Forms.ComboBox cBHFixFile;
        // 
        // panel1
        // 
        private System.Windows.Forms.Panel panel1;
        //按钮:保存
        public System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Label label29;
        // 
        // panel2
        // 
        private System.Windows.Forms.Panel panel2;


        private System.Windows.Forms.Button btLoad7Para;
        private System.Windows.Forms.Button btLoad4Para;
        private System.Windows.Forms.Button btLoadHFixPara;
        /// <summary>
        /// Floating combo for the three true/false projection rows; index 0 is read as true.
        /// </summary>
        private System.Windows.Forms.ComboBox cbTrueOrFlase;

        private System.Windows.Forms.Button btnListCountrys;
        /// <summary>
        /// cBDatumNames is a TextBox; its text is the name that SaveDatumFromUI and
        /// SaveDatumWithoutCheck write under and that EnterValue copies into DatumName.
        /// </summary>
        private System.Windows.Forms.TextBox cBDatumNames;

        //2012-08-03
        private System.Windows.Forms.ContextMenu contextMenuDatumNames;

        #endregion

        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.RadioButton rbIsUseSimpleFormula;
        private System.Windows.Forms.RadioButton rbIsUseFullFormula;
        private System.Windows.Forms.RadioButton rbIsUseabFormula;
        private System.Windows.Forms.RadioButton rbIsUse1fFormula;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;

        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.CheckBox cbIsHdpowerProcessingmode;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TabPage tabPane2;
        /// <summary>
        /// Display-only: no editor is attached, and only ShowXYGridHead2 and InitPane write its
        /// cells.
        /// </summary>
        private System.Windows.Forms.ListView listXYGrid2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        /// <summary>
        /// Entry 0 is IDS_NONE, followed by the same grid files as cBXYGridFile.
        /// </summary>
        private System.Windows.Forms.ComboBox cBXYGridFile2;
        private System.Windows.Forms.Label label11;
        /// <summary>
        /// Read and written only by ShowDatum and SaveDatumFromUI, through
        /// datumPar.IsEnable2ndXYGrid.
        /// </summary>
        private System.Windows.Forms.CheckBox cbIsenable2ndXYGrid;

    }
}
