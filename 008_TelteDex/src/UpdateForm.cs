/*
 * Takes either the xrw layers of one project file or a set of V8S files, plus a height file,
 * updates each file through a manager object and shows the result as one tab holding a list view
 * per file. The add buttons fill lv_files, with the full path in column 1, and set m_FileStyle;
 * Load, Reflash, Save and Clear all branch on that value. Load creates one manager per listed
 * file, and Reflash later rebuilds only the tabs from those managers, using num_time as the
 * allowed time. Tabs, liListViews and cbox_curFile items are appended in the same order, so one
 * index picks the same file in all three; export and the tab/combobox sync rely on this. Rows
 * whose tenth field is empty are painted pink, and export uses that colour to split matched from
 * unmatched rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using CoordLib;
using QUADATIA.ComponentsForm.Class;
using Crownwood.Magic.Controls;
using QUADATIA.GIS;
using QUADATIA_GIS_File.ConvertClass;

namespace TelteDex
{
    /// <summary>
    ///  主窗体
    /// </summary>
    public partial class UpdateForm : Form
    {
        #region 初始化
        /// <summary>
        /// Only the designer controls are built here; the manager lists are empty and m_FileStyle
        /// is None until an add button runs.
        /// </summary>
        public UpdateForm()
        {
            InitializeComponent();
        }
        #endregion


        #region 状态显示
        private delegate void SetStateProgress(int value);
        private delegate void SetStateText(string value);

        private void SetText(string value)
        {
        }

        //进度条
        private void SetProgress(int value)
        {
        }
        #endregion


        #region 加载文件
        //主文件
        List<ListView> liListViews = new List<ListView>();
        //临时文件，用于比较数据时对数据进行分组显示
        List<LineFileManager> liLFManagers = new List<LineFileManager>();
        //项目文件
        List<XRWFileManager> liXFManagers = new List<XRWFileManager>();

        // 水库工程文件
        private string m_DamPath = "";

        // 项目文件
        private string m_PrjPath = "";

        //更新文件类型
        private enum AddFileStyle : byte
        {
            /// <summary>
            /// None is the starting value, and Load, Reflash and Save take no branch for it; Prj
            /// and V8S are set by btn_AddPrj_Click and btn_AddV8S_Click.
            /// </summary>
            None,
            Prj,
            V8S
        }
        //文件类型
        private AddFileStyle m_FileStyle = AddFileStyle.None;

        /// <summary>
        ///  加载按钮事件
        ///  备注：添加更新文件格式判断
        /// </summary>
        private void btn_Load_Click(object sender, EventArgs e)
        {
            // Both a listed file and an existing height file are required; this check does not
            // look at m_FileStyle.
            if (lv_files.Items.Count == 0 || !File.Exists(tbox_hightFile.Text))
            {
                MessageBox.Show(Properties.Resources.Str_Msg_AddFiles,
                    Properties.Resources.Str_Msg_Information, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // All results of a previous load are dropped first. The xrw managers are closed before
            // their list is cleared, since no reference to them is left after Clear; line managers
            // have no Close call and are simply discarded.
            this.cbox_curFile.Items.Clear();
            this.tc_result.TabPages.Clear();
            this.liListViews.Clear();
            foreach (var xmanager in this.liXFManagers)
                xmanager.Close();
            this.liXFManagers.Clear();
            this.liLFManagers.Clear();


            if (m_FileStyle == AddFileStyle.V8S)//导入V8s更新
            {
                // LoadHighFile is static, so the height data is shared by every LineFileManager
                // created below. On failure the form stays cleared but btn_Load remains enabled
                // for another try.
                if (!LineFileManager.LoadHighFile(tbox_hightFile.Text))
                {
                    MessageBox.Show(Properties.Resources.Msg_loadFail);
                    return;
                }

                for (int i = 0; i < lv_files.Items.Count; i++)
                {
                    // SubItems[1] holds the full path; for V8S rows column 0 is empty text.
                    String theFileName = lv_files.Items[i].SubItems[1].Text;
                    LineFileManager lineFileManager = new LineFileManager();
                    lineFileManager.LoadLineFile(theFileName);

                    this.gbox_result.Enabled = true;
                    // The first pass uses allowTime 0; later passes from btn_reflash_Click use
                    // num_time instead.
                    ReflashLineFile(lineFileManager, theFileName, 0);

                    //临时文件
                    liLFManagers.Add(lineFileManager);
                    this.btn_Load.Enabled = false;

                    // The form is widened to at least 775: a 600-wide form becomes 775, a 900-wide
                    // one stays as it is.
                    this.Width = this.Width < 775 ? 775 : this.Width;

                    // Names go into the combobox in the same order that ReflashLineFile adds tabs,
                    // which lets cbox_curFile_SelectedIndexChanged use one index for both.
                    this.cbox_curFile.Items.Add(Path.GetFileNameWithoutExtension(theFileName));
                }
            }
            else if (m_FileStyle == AddFileStyle.Prj)//导入管理系统更新
            {
                if (!XRWFileManager.LoadHighFile(this.tbox_hightFile.Text))
                {
                    MessageBox.Show(Properties.Resources.Msg_loadFail);
                    return;
                }
                // 修改投影设置
                QUADATIA.ComponentsForm.ProjectionForm theForm = new QUADATIA.ComponentsForm.ProjectionForm(m_DamPath);

                XRWFileManager.datumPar = theForm.DatumPar;
                XRWFileManager.tmpPar = theForm.TempPar;

                theForm.Dispose();

                List<string> Lstxrw = new List<string>();

                for (int i = 0; i < this.lv_files.Items.Count; i++)
                {
                    Lstxrw.Add(this.lv_files.Items[i].SubItems[1].Text);
                }

                // 判断并抽稀文件
                RebuildXrwFile rx = new RebuildXrwFile();
                // All listed xrw files are passed to RebuildXrw together before any manager loads
                // them, so each manager reads the files as this step left them.
                rx.RebuildXrw(Lstxrw.ToArray(), false);

                foreach (var fileName in Lstxrw)
                {
                    XRWFileManager xfManager = new XRWFileManager();
                    xfManager.LoadXRWFile(fileName);

                    this.gbox_result.Enabled = true;

                    ReflashXrwFile(xfManager, fileName, 0);

                    //临时文件
                    liXFManagers.Add(xfManager);
                    this.btn_Load.Enabled = false;

                    this.Width = this.Width < 775 ? 775 : this.Width;

                    this.cbox_curFile.Items.Add(Path.GetFileNameWithoutExtension(fileName));
                }
            }
            // Selecting the first name also drives the tab control through
            // cbox_curFile_SelectedIndexChanged, which brings up the first file's tab.
            this.cbox_curFile.Text = this.cbox_curFile.Items[0].ToString();
        }
        #endregion


        #region 刷新显示结果
        /// <summary>
        ///  刷新按钮事件
        /// </summary>
        bool bShowTab = false;//刷新是否控制选中tab切换
        /// <summary>
        /// bShowTab makes tc_result_SelectionChanged ignore the selection changes caused by
        /// clearing and re-adding tabs.
        /// </summary>
        private void btn_reflash_Click(object sender, EventArgs e)
        {
            bShowTab = true;
            // The tabs and list views are rebuilt from scratch, but the managers are kept, so only
            // Update and the display are repeated.
            liListViews.Clear();
            tc_result.TabPages.Clear();

            if (m_FileStyle == AddFileStyle.V8S)
            {
                for (int i = 0; i < lv_files.Items.Count; i++)
                {
                    String theFileName = lv_files.Items[i].SubItems[1].Text;
                    // Only rows whose path ends in .v8s, in any letter case, are refreshed. A row
                    // is matched to its manager by file name without extension.
                    if (Path.GetExtension(theFileName).ToLower() == ".v8s")
                    {
                        foreach (var lineFileManager in liLFManagers)
                            if (Path.GetFileNameWithoutExtension(theFileName) == lineFileManager.LineFileName)
                            {
                                // num_time is a decimal limited to 0..10000 by the designer, so
                                // the int cast stays in range.
                                ReflashLineFile(lineFileManager, theFileName, (int)num_time.Value);
                                break;
                            }
                    }
                }
            }
            else if (m_FileStyle == AddFileStyle.Prj)
            {
                for (int i = 0; i < this.lv_files.Items.Count; i++)
                {
                    String theFileName = this.lv_files.Items[i].SubItems[1].Text;

                    foreach (var xfManager in this.liXFManagers)
                        if (Path.GetFileNameWithoutExtension(theFileName) == xfManager.XrwFileName)
                        {
                            ReflashXrwFile(xfManager, theFileName, (int)this.num_time.Value);
                            break;
                        }
                }
            }
            // currentShowTabIndex still holds the tab chosen before the refresh, because
            // SelectionChanged was ignored meanwhile. It is restored only if enough tabs were
            // rebuilt: index 3 with three tabs is left unselected.
            if (tc_result.TabPages.Count > this.currentShowTabIndex)
                tc_result.SelectedIndex = this.currentShowTabIndex;

            bShowTab = false;
        }
        /// <summary>
        /// Runs Update on one xrw manager with the allowed time, then adds a tab holding a
        /// ten-column list view filled from the manager's coordinates, and appends that view to
        /// liListViews.
        /// </summary>
        private void ReflashXrwFile(XRWFileManager xfManager, string xfName, int allowTime)
        {
            xfManager.Update(allowTime);

            //对显示部分更新
            // 分面板显示各个文件更新情况
            Crownwood.Magic.Controls.TabPage newTabFile = new Crownwood.Magic.Controls.TabPage();
            newTabFile.Title = Path.GetFileNameWithoutExtension(xfName);

            ListView newLV = new ListView();
            newLV.Name = newTabFile.Title;
            newLV.View = View.Details;
            newTabFile.Controls.Add(newLV);
            newLV.Dock = DockStyle.Fill;
            newLV.FullRowSelect = true;
            // Headers carry a digit prefix from "0." to "9."; newLV_ColumnClick later puts an
            // arrow in front, and ExportListViewContein writes the header without that arrow.
            newLV.Columns.Add("0." + Properties.Resources.Str_EntityID, 65);
            newLV.Columns.Add("1." + Properties.Resources.Str_GPSDate, 70);
            newLV.Columns.Add("2." + Properties.Resources.Str_GPSTime, 70);
            newLV.Columns.Add("3." + Properties.Resources.Str_Latitude, 90);
            newLV.Columns.Add("4." + Properties.Resources.Str_Longitude, 90);
            newLV.Columns.Add("5." + Properties.Resources.Str_EllipseHight, 65);
            newLV.Columns.Add("6." + Properties.Resources.Str_PlanX, 85);
            newLV.Columns.Add("7." + Properties.Resources.Str_PlanY, 85);
            newLV.Columns.Add("8." + Properties.Resources.Str_Height, 55);
            newLV.Columns.Add("9." + Properties.Resources.Str_Precesion, 55);

            // Every list view shares one ColumnClick handler, and that handler changes the same
            // column in every view in liListViews.
            newLV.ColumnClick += newLV_ColumnClick;
            // The tab is added before newLV joins liListViews. Tab index and list index stay equal
            // only because each call adds exactly one of each.
            tc_result.TabPages.Add(newTabFile);
            int n = 0;
            List<string> Lscoord = new List<string>();
            // GetNextCoord returns the coordinates in batches, and an empty list ends the loop. n
            // keeps counting across batches, so it always equals the row's index in newLV.
            Lscoord = xfManager.GetNextCoord();
            while (Lscoord.Count != 0)
            {
                foreach (var aCoord in Lscoord)
                {
                    // Each coordinate is a comma-separated line whose fields fill the ten columns
                    // in order; field 9 is read below, so a line needs at least ten fields.
                    string[] tempInText = aCoord.Split(',');
                    newLV.Items.Add(new ListViewItem(tempInText));
                    // Odd rows get a lavender stripe. A row with an empty precision field (9) is
                    // then repainted pink, overriding the stripe: row 1 with no precision ends up
                    // pink. That exact pink is the only marker export uses to tell unmatched rows.
                    if (n % 2 != 0) newLV.Items[n].BackColor = Color.FromArgb(255, 220, 220, 250);
                    if (tempInText[9] == "") newLV.Items[n].BackColor = Color.FromArgb(255, 253, 181, 183);
                    n++;
                }

                Lscoord = xfManager.GetNextCoord();

            }
            liListViews.Add(newLV);
        }

        /// <summary>
        /// Builds the same tab and list view as ReflashXrwFile for one V8S manager. Here
        /// GetNextCoord returns one line at a time, and an empty string ends the loop.
        /// </summary>
        private void ReflashLineFile(LineFileManager lfManager, string lfName, int allowTime)
        {
            lfManager.Update(allowTime);

            //对显示部分更新
            // 分面板显示各个文件更新情况
            Crownwood.Magic.Controls.TabPage newTabFile = new Crownwood.Magic.Controls.TabPage();
            newTabFile.Title = Path.GetFileNameWithoutExtension(lfName);

            ListView newLV = new ListView();
            newLV.Name = newTabFile.Title;
            newLV.View = View.Details;
            newTabFile.Controls.Add(newLV);
            newLV.Dock = DockStyle.Fill;
            newLV.FullRowSelect = true;
            newLV.Columns.Add("0." + Properties.Resources.Str_EntityID, 55);
            newLV.Columns.Add("1." + Properties.Resources.Str_GPSDate, 70);
            newLV.Columns.Add("2." + Properties.Resources.Str_GPSTime, 70);
            newLV.Columns.Add("3." + Properties.Resources.Str_Latitude, 90);
            newLV.Columns.Add("4." + Properties.Resources.Str_Longitude, 90);
            newLV.Columns.Add("5." + Properties.Resources.Str_EllipseHight, 65);
            newLV.Columns.Add("6." + Properties.Resources.Str_PlanX, 85);
            newLV.Columns.Add("7." + Properties.Resources.Str_PlanY, 85);
            newLV.Columns.Add("8." + Properties.Resources.Str_Height, 55);
            newLV.Columns.Add("9." + Properties.Resources.Str_Precesion, 55);

            newLV.ColumnClick += newLV_ColumnClick;
            tc_result.TabPages.Add(newTabFile);
            string coord = "";
            int n = 0;
            while ((coord = lfManager.GetNextCoord()) != "")
            {
                string[] tempInText = coord.Split(',');
                newLV.Items.Add(new ListViewItem(tempInText));
                if (n % 2 != 0) newLV.Items[n].BackColor = Color.FromArgb(255, 220, 220, 250);
                if (tempInText[9] == "") newLV.Items[n].BackColor = Color.FromArgb(255, 253, 181, 183);
                n++;
            }
            liListViews.Add(newLV);
        }
        #endregion

        #region ListView排序事件
        /// <summary>
        /// 对列表列进行排序事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void newLV_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            // The clicked view's header text decides the new text for that column index in every
            // view, so all views keep identical headers.
            string theStr = ((ListView)sender).Columns[e.Column].Text;

            // A first click prefixes ↑, so "3.Lat" becomes "↑3.Lat", and a click on a ↑ header
            // swaps the arrow for ↓, giving "↓3.Lat". No rows are reordered here; a leading ↓ is
            // what marks a column for export.
            if (theStr.Substring(0, 1) != "↑")
            {
                for (int i = 0; i < liListViews.Count; i++)
                {
                    liListViews[i].Columns[e.Column].Text = "↑" + theStr.Trim(' ');
                }
            }
            else
            {
                for (int i = 0; i < liListViews.Count; i++)
                    liListViews[i].Columns[e.Column].Text = "↓" + theStr.Substring(1);
            }
        }
        #endregion


        #region 将更新结果导出
        /// <summary>
        /// 导出更新结果到指定文件夹
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CMExport_Click(object sender, EventArgs e)
        {
            // Items are told apart by their position in cmExport. Positions 0–2 export every file
            // and 3–5 only the selected tab; within each group the order is all rows, matched
            // rows, unmatched rows.
            ToolStripItem cmItem = (ToolStripItem)sender;
            int theCmdIndex = this.cmExport.Items.IndexOf(cmItem);
            if (theCmdIndex == -1) return;

            System.Windows.Forms.FolderBrowserDialog saveFD = new FolderBrowserDialog();

            saveFD.Description = Properties.Resources.Str_SavePath;
            // The folder dialog starts in the folder of the first listed file.
            saveFD.SelectedPath = Path.GetDirectoryName(lv_files.Items[0].SubItems[1].Text);
            if (saveFD.ShowDialog() == System.Windows.Forms.DialogResult.Cancel) return;

            int curIndex = 0;
            switch (theCmdIndex)
            {
                case 0:
                    foreach (ListView aLV in liListViews)
                        ExportListViewContein(saveFD.SelectedPath + @"\" + aLV.Name + "All.txt", aLV, theCmdIndex);
                    break;
                case 1:
                    foreach (ListView aLV in liListViews)
                        ExportListViewContein(saveFD.SelectedPath + @"\" + aLV.Name + "AllUpdate.txt", aLV, theCmdIndex);
                    break;
                case 2:
                    foreach (ListView aLV in liListViews)
                        ExportListViewContein(saveFD.SelectedPath + @"\" + aLV.Name + "UnUpdate.txt", aLV, theCmdIndex);
                    break;
                case 3:
                    // The tab control's SelectedIndex indexes liListViews directly, which relies
                    // on tabs and list views being appended together.
                    curIndex = this.tc_result.SelectedIndex;
                    ExportListViewContein(saveFD.SelectedPath + @"\" + liListViews[curIndex].Name + "All.txt", liListViews[curIndex], theCmdIndex);
                    break;
                case 4:
                    curIndex = this.tc_result.SelectedIndex;
                    ExportListViewContein(saveFD.SelectedPath + @"\" + liListViews[curIndex].Name + "Update.txt", liListViews[curIndex], theCmdIndex);
                    break;
                case 5:
                    curIndex = this.tc_result.SelectedIndex;
                    ExportListViewContein(saveFD.SelectedPath + @"\" + liListViews[curIndex].Name + "UnUpdate.txt", liListViews[curIndex], theCmdIndex);
                    break;
            }

            // Answering Yes opens the chosen folder in Explorer.
            if (System.Windows.Forms.MessageBox.Show(Properties.Resources.Str_ExportOver, Properties.Resources.Str_Msg_Information,
               MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                System.Diagnostics.Process.Start("Explorer.exe", saveFD.SelectedPath);
        }
        /// <summary>
        /// 按照索引，将指定LV中的数据导出
        /// </summary>
        /// <param name="savePath"></param>
        /// <param name="theLV"></param>
        /// <param name="exportIndex"></param>
        private void ExportListViewContein(string savePath, ListView theLV, int exportIndex)
        {
            // FileMode.Create truncates any existing file of the same name.
            FileStream fs = new FileStream(savePath, FileMode.Create, FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs);

            string outValue = "";
            // The ten flags match the ten columns that both Reflash methods create. A column is
            // written only if its header starts with ↓, so with no ↓ column the file gets an empty
            // header line and one empty line per row.
            bool[] isColumnText = new bool[10];
            //写表头
            for (int i = 0; i < theLV.Columns.Count; i++)
            {
                if (theLV.Columns[i].Text.Substring(0, 1) == "↓")
                {
                    isColumnText[i] = true;
                    // The arrow is stripped, so after trimming the trailing tab the header reads,
                    // for example, "3.Lat\t6.X".
                    outValue += theLV.Columns[i].Text.Substring(1) + "\t";
                }
            }
            sw.WriteLine(outValue.Trim('\t'));
            //写内容
            foreach (ListViewItem aItem in theLV.Items)
            {
                // Indices 1 and 4 skip pink rows, and 2 and 5 keep only pink rows; 0 and 3 write
                // every row. The test compares BackColor with the exact ARGB value used when the
                // rows were painted.
                if (exportIndex == 1 || exportIndex == 4)
                    if (aItem.BackColor == Color.FromArgb(255, 253, 181, 183)) continue;//不输出未匹配点
                if (exportIndex == 2 || exportIndex == 5)
                    if (aItem.BackColor != Color.FromArgb(255, 253, 181, 183)) continue;//不输出已匹配点
                outValue = "";
                for (int i = 0; i < theLV.Columns.Count; i++)
                {
                    if (isColumnText[i]) outValue += aItem.SubItems[i].Text + "\t";
                }
                sw.WriteLine(outValue.Trim('\t'));
            }
            // Closing the writer flushes its buffered text and also closes fs.
            sw.Close();
            fs.Close();
        }
        #endregion


        #region 保存更新结果
        /// <summary>
        ///  保存按钮事件
        ///  备注：添加更新文件格式判断
        /// </summary>
        private void btn_save_Click(object sender, EventArgs e)
        {
            string thePath = "";
            // Yes asks for a folder, No leaves thePath empty, and Cancel, or cancelling the folder
            // dialog, stops the save.
            DialogResult dlgr = MessageBox.Show(Properties.Resources.Str_SelectManual, Properties.Resources.Str_Msg_Information,MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (dlgr == System.Windows.Forms.DialogResult.Cancel) return;
            if (dlgr == System.Windows.Forms.DialogResult.Yes)
            {
                System.Windows.Forms.FolderBrowserDialog saveFD = new FolderBrowserDialog();

                saveFD.Description = Properties.Resources.Str_SavePath;
                if (saveFD.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
                    thePath = saveFD.SelectedPath;
                else return;
            }

            if (m_FileStyle == AddFileStyle.V8S)
            {
                foreach (var lineFileManager in liLFManagers)
                    lineFileManager.Save(thePath);
            }
            else if (m_FileStyle == AddFileStyle.Prj)
            {
                // With no folder chosen, the project's own folder is used: for m_PrjPath a\b.prj,
                // GetDirectoryName gives a, the added backslash gives a\, and GetDirectoryName of
                // that returns a again.
                if (thePath == "") thePath = Path.GetDirectoryName(Path.GetDirectoryName(this.m_PrjPath) + @"\");
                string thePath1 = thePath + @"\" + Path.GetFileNameWithoutExtension(m_PrjPath) + "_newFile";
                // An existing _newFile folder is deleted with all its contents and then recreated,
                // so each save starts from an empty folder.
                if (Directory.Exists(thePath1)) Directory.Delete(thePath1, true);
                Directory.CreateDirectory(thePath1);

                thePath = thePath1;
                // File.Copy does not overwrite, and the freshly created folder holds no file of
                // that name.
                File.Copy(m_PrjPath, thePath + @"\" + Path.GetFileNameWithoutExtension(m_PrjPath) + ".prj");
                MyProject proj = new MyProject();
                proj.Open(m_PrjPath);
                // The dictionary and dam files are copied into a subfolder named after the
                // project, and every xrw manager saves into that same subfolder.
                thePath = thePath + @"\" + Path.GetFileNameWithoutExtension(proj.Name);
                Directory.CreateDirectory(thePath);
                File.Copy(proj.PrjPath + @"\" + proj.DicName, thePath + @"\" + proj.DicName);
                File.Copy(proj.PrjPath + @"\" + proj.DamName, thePath + @"\" + proj.DamName);

                foreach (var xmanager in liXFManagers)
                    xmanager.Save(thePath);
            }
            // thePath is still empty only if No was chosen outside Prj mode. Prj mode always fills
            // it, so neither message below appears after a project save.
            if (thePath == "")
            {
                MessageBox.Show(Properties.Resources.Str_SaveSuccessful1);
                return;
            }
            if (m_FileStyle == AddFileStyle.V8S)
            {
                MessageBox.Show(Properties.Resources.Str_SaveSuccessful2);
                System.Diagnostics.Process.Start("Explorer.exe", thePath);
            }
        }
        #endregion


        #region 添加文件
        #region AddPrj_Click
        /// <summary>
        /// 添加项目文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_AddPrj_Click(object sender, EventArgs e)
        {
            // A new project replaces any listed files, after the user confirms.
            if (this.lv_files.Items.Count > 0)
            {
                if (MessageBox.Show(Properties.Resources.Msg_ClearFiles, Properties.Resources.Str_Msg_Information,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
                this.lv_files.Items.Clear();
            }
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = Properties.Resources.Str_PrjFilter;
            ofd.Multiselect = false;
            if (ofd.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
            {
                this.btn_AddV8s.Enabled = false;
                this.m_FileStyle = AddFileStyle.Prj;
                MyProject prj = new MyProject();
                prj.Open(ofd.FileName);
                this.m_PrjPath = ofd.FileName;
                string datumLine = "";
                foreach (ProjectFileState vectoLayer in prj.VectoLayers)
                {
                    // A layer counts as xrw if the last three characters of its file name are xrw
                    // in any case.
                    if (vectoLayer.FileName.Substring(vectoLayer.FileName.Length - 3, 3).ToLower() == "xrw")
                    {
                        // Every xrw row gets the same first column: the project name lower-cased
                        // with a trailing .prj removed, so "Dam.PRJ" becomes "dam".
                        datumLine = prj.Name.ToLower();
                        if (datumLine.EndsWith(".prj")) datumLine = datumLine.Remove(datumLine.Length - 4, 4);
                        ListViewItem theHightItem;
                        theHightItem = new ListViewItem(datumLine);
                        // The layer file name is joined to prj.PrjPath, and the resulting full
                        // path is kept in column 1 for Load, Reflash and Export.
                        theHightItem.SubItems.Add(prj.PrjPath + @"\" + vectoLayer.FileName);
                        this.lv_files.Items.Add(theHightItem);
                    }
                }
                // Load passes m_DamPath to ProjectionForm when it runs in Prj mode.
                this.m_DamPath = prj.PrjPath + @"\" + prj.DamName;
                this.btn_Load.Enabled = true;
            }
            ofd.Dispose();
        }
        #endregion

        #region btn_AddV8S_Click
        /// <summary>
        /// 添加V8S文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_AddV8S_Click(object sender, EventArgs e)
        {
            // Switching from a project asks before clearing the list. In V8S mode, new files are
            // appended to the existing list without any check for duplicates.
            if (m_FileStyle == AddFileStyle.Prj)
            {
                if (this.lv_files.Items.Count > 0)
                {
                    if (MessageBox.Show(Properties.Resources.Msg_ClearGISFiles, Properties.Resources.Str_Msg_Information,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
                    this.lv_files.Items.Clear();
                }
            }

            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = Properties.Resources.Str_V8Filter;
            ofd.Multiselect = true;
            if (ofd.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
            {
                // Disabling AddPrj keeps the two modes from mixing until Clear turns it back on.
                this.btn_AddPrj.Enabled = false;
                foreach (String fileName in ofd.FileNames)
                {

                    ListViewItem theHightItem;
                    theHightItem = new ListViewItem("");
                    theHightItem.SubItems.Add(fileName);
                    lv_files.Items.Add(theHightItem);

                }
                this.m_DamPath = "";//大坝文件未设置
                btn_Load.Enabled = true;
                // The style is set only when the dialog is confirmed, so cancelling keeps the
                // previous mode.
                this.m_FileStyle = AddFileStyle.V8S;
            }
            ofd.Dispose();
        }
        #endregion

        #region AddHeight SelectFileClick
        /// <summary>
        /// 打开高程文件的按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_high_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = Properties.Resources.Str_HighFileFilter;
            // Choosing the same file again changes nothing. A different file also fires
            // tbox_hightFile_TextChanged, which enables Load as well.
            if (ofd.ShowDialog() != System.Windows.Forms.DialogResult.Cancel && ofd.FileName != tbox_hightFile.Text)
            {
                tbox_hightFile.Text = ofd.FileName;
                btn_Load.Enabled = true;

            }
            ofd.Dispose();
        }

        #endregion

        #endregion


        #region 导出更新结果
        //导出显示结果按钮
        private void btn_export_Click(object sender, EventArgs e)
        {
            // The point is in gbox_result coordinates, the button's parent, so the menu opens
            // under the button's bottom-left corner.
            cmExport.Show(this.gbox_result, new System.Drawing.Point(btn_export.Left, btn_export.Bottom));
        }
        #endregion


        #region 路径文本框变动
        //主文件路径变动
        private void tbox_primary_TextChanged(object sender, EventArgs e)
        {
            this.btn_Load.Enabled = true;
        }

        //高程文件路径变动
        private void tbox_hightFile_TextChanged(object sender, EventArgs e)
        {
            // Any change to the height path turns Load back on, so a new height file can be
            // applied to files already listed.
            this.btn_Load.Enabled = true;
        }
        #endregion


        #region 清空按钮事件
        private void btn_clear_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Properties.Resources.Str_Msg_Clear, Properties.Resources.Str_Msg_Information,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Both add buttons are turned back on. m_FileStyle, m_PrjPath and m_DamPath keep
                // their values until the next add sets them.
                btn_AddPrj.Enabled = btn_AddV8s.Enabled = true;
                // Only project mode creates XRWFileManagers, so only then are they closed before
                // the lists are cleared.
                if (m_FileStyle == AddFileStyle.Prj)
                {
                    foreach (var xmanager in this.liXFManagers)
                        xmanager.Close();
                }
                liLFManagers.Clear();
                liXFManagers.Clear();
                lv_files.Items.Clear();
                liListViews.Clear();
                tc_result.TabPages.Clear();
                // Emptying the text box fires tbox_hightFile_TextChanged, which enables btn_Load
                // again; Load's own checks stop it until files and a height file are chosen.
                this.tbox_hightFile.Text = "";
                gbox_result.Enabled = false;
            }
        }
        #endregion


        #region 记录当前tab


        /// <summary>
        ///  tabcontrol控件选择事件
        /// </summary>
        private int currentShowTabIndex = 0;
        private void tc_result_SelectionChanged(object sender, EventArgs e)
        {
            // Ignored during btn_reflash_Click, so clearing and rebuilding the tabs does not
            // overwrite the remembered index.
            if (!bShowTab)
            {
                currentShowTabIndex = tc_result.SelectedIndex;
                // The range check covers -1, when no tab is selected, and any tab that has no
                // matching combobox item.
                if (currentShowTabIndex >= 0 && currentShowTabIndex < this.cbox_curFile.Items.Count)
                    this.cbox_curFile.Text = this.cbox_curFile.Items[currentShowTabIndex].ToString();
            }

        }
        #endregion

        private void cbox_curFile_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Combobox index i equals tab index i because Load appends both in the same loop, and
            // Reflash rebuilds the tabs in the same lv_files order.
            int index = this.cbox_curFile.SelectedIndex;
            this.tc_result.SelectedIndex = index;
        }









        #region 容器大小
        /// <summary>
        /// Tracks whether gbox_primary is collapsed; each click flips it.
        /// </summary>
        bool CollapsedGBox = false;

        /// <summary>
        /// 收缩/扩展面板按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lb_resizeGBox1_Click(object sender, EventArgs e)
        {
            CollapsedGBox = !CollapsedGBox;
            
            // Collapsing shrinks gbox_primary from the expanded 210 to 25, a loss of 185, and
            // gbox_result moves up and grows by exactly that 185. Expanding reverses the same
            // amount, so the two branches must keep these numbers equal.
            if (CollapsedGBox)// 收缩容器方向为上
            {
                lb_resizeGBox1.MyStyle = QUADATIA.ComponentsForm.Dictionary.MyMoveButton.Style.Open;
                gbox_primary.Height =25;
                gbox_result.Top -= 185;
                gbox_result.Height += 185;
            }
            else
            {
                lb_resizeGBox1.MyStyle = QUADATIA.ComponentsForm.Dictionary.MyMoveButton.Style.Close;
                gbox_primary.Height = 210;
                gbox_result.Top += 185;
                gbox_result.Height -= 185;
            }
        }

        private void lb_resizeGBox_MouseEnter(object sender, EventArgs e)
        {
            // Colours lb_resizeGBox1 light pink while the pointer is over it; the leave handler
            // below sets it back to light gray.
            lb_resizeGBox1.BackColor = Color.LightPink;
        }

        private void lb_resizeGBox_MouseLeave(object sender, EventArgs e)
        {
            lb_resizeGBox1.BackColor = Color.LightGray;
        }
        #endregion

    }
}
