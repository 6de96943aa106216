/*
 * Collects XML files from the user, asks for a dictionary and a projection, then on a background
 * thread converts them into either one merged project or one project per file under the chosen
 * folder. The button handlers maintain the file list and the save path. The import handler
 * validates them, writes the projection to a temporary .dam file, and copies the control values
 * into locals before starting the thread. Progress events from the import are posted back to the
 * UI thread through BeginInvoke and the UpdateState delegate. That delegate points at Update
 * during the import and is switched to EndImport when the work finishes. CreatePrj then writes the
 * project file that refers to the data each import produced.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;
using QUADATIA.GIS;
using QUADATIA_GIS_File;

namespace QUADATIA.CustomizeFormat
{
    //013 的命名空间 QUADATIA.XmlIO 与此类同名
    using XmlIO = QUADATIA_GIS_File.XmlIO;

    public partial class ImportXmlForm : Form
    {
        #region 界面相关
        /// <summary>
        /// 自定义委托
        /// </summary>
        public delegate void UpdateStateHandle(int state, string text);
        /// <summary>
        /// Delegate that the worker thread posts to the UI thread; it holds Update while files are
        /// imported and EndImport at the end, so whichever it holds decides how a posted call is
        /// shown.
        /// </summary>
        private UpdateStateHandle UpdateState;
        public ImportXmlForm()
        {
            InitializeComponent();
            // Default merged project name built from today's month and day, each padded to two
            // digits; for example 5 March gives CZDS_0305.
            tbox_prjName.Text = "CZDS_" + DateTime.Now.Month.ToString("00") + DateTime.Now.Day.ToString("00");
        }

        /// <summary>
        /// 添加导入的文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_add_Click(object sender, EventArgs e)
        {
            openFileDialog1.Filter = "Xml文件(*.xml)|*.xml";
            openFileDialog1.Multiselect = true;
            if (openFileDialog1.ShowDialog() == DialogResult.Cancel) return;

            //开始循环加入列表
            foreach (string filename in openFileDialog1.FileNames)
            {
                ListViewItem item = new ListViewItem();
                item.Text = Path.GetFileNameWithoutExtension(filename);
                // Column 0 shows the bare name and sub-item 1 keeps the full path, which the
                // import and the folder browser read back later; picking the same file twice gives
                // two rows.
                item.SubItems.Add(filename);
                lv_Files.Items.Add(item);
            }
        }

        /// <summary>
        /// 清除选中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_clear_Click(object sender, EventArgs e)
        {
            // With an empty list the confirmation prompt is not shown at all.
            if (lv_Files.Items.Count == 0) return;
            if (MessageBox.Show("是否清除所有?", "提示",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                lv_Files.Items.Clear();
            }
        }

        /// <summary>
        /// 删除选中项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_remove_Click(object sender, EventArgs e)
        {
            if (lv_Files.SelectedIndices.Count == 0) return;
            lv_Files.BeginUpdate();
            // Removing from the highest selected index down keeps the lower indices valid, since
            // each removal shifts the rows after it; BeginUpdate and EndUpdate hold off repainting
            // until the loop ends.
            for (int i = lv_Files.SelectedIndices.Count - 1; i >= 0; i--)
            {
                lv_Files.Items.RemoveAt(lv_Files.SelectedIndices[i]);
            }
            lv_Files.EndUpdate();
        }

        /// <summary>
        /// 设置保存路径
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_change_Click(object sender, EventArgs e)
        {
            //非核心<see cref="System.Windows.Forms.CommonDialog"/>类,用于显示文件对话框，可在其中浏览文件系统并选择文件夹。
            FolderBrowserDialog folder = new FolderBrowserDialog();
            if (tbox_save.Text == "")
            {
                // With no path typed yet, the browser opens in the folder of the first listed
                // file; otherwise it starts at the current save path.
                if (lv_Files.Items.Count != 0) folder.SelectedPath = Path.GetDirectoryName(lv_Files.Items[0].SubItems[1].Text);
            }
            else folder.SelectedPath = tbox_save.Text;
            if (folder.ShowDialog() == DialogResult.Cancel) return;
            tbox_save.Text = folder.SelectedPath;
        }

        /// <summary>
        /// 执行文件导入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Import_Click(object sender, EventArgs e)
        {
            // Checks run in this order: save path (which also opens the folder browser), then at
            // least one file, then a project name only when merging.
            if (tbox_save.Text == "")
            {
                MessageBox.Show("请设置保存路径", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                btn_change_Click(sender, e);
                return;
            }
            if (lv_Files.Items.Count == 0)
            {
                MessageBox.Show("请添加Xml文件", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (rbtn_MergePrj.Checked && tbox_prjName.Text == "")
            {
                MessageBox.Show("请输入项目名称", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                tbox_prjName.Focus();
                return;
            }

            //选择字典
            WHDicForm dicForm = new WHDicForm();
            if (dicForm.ShowDialog() == DialogResult.Cancel) return;
            string dicPath = dicForm.DicPath;
            dicForm.Dispose();
            // The dictionary is read once here, and its first entry is the essential passed to
            // every import call.
            List<XEssential> liEsses = FileIO.ReadDictionary(dicPath);

            string damPath = "";
            //投影带设置
            QUADATIA.ComponentsForm.ProjectionForm proj = new QUADATIA.ComponentsForm.ProjectionForm(damPath);
            damPath = lv_Files.Items[0].SubItems[1].Text;
            damPath = Path.Combine(tbox_save.Text, Path.GetFileNameWithoutExtension(damPath) + ".dam");
            if (proj.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }
            string savePath = tbox_save.Text;
            // The projection chosen in the dialog goes to a fixed temp file, which is later moved
            // (merge) or copied (per file) into each project's Data folder.
            string tmpDam = Path.Combine(Path.GetTempPath(), "tmp.dam");
            proj.SaveDam(tmpDam);

            //加入file
            List<string> files = new List<string>(lv_Files.Items.Count);
            for (int i = 0; i < lv_Files.Items.Count; i++)
            {
                files.Add(lv_Files.Items[i].SubItems[1].Text);
            }
            pbar_state.Visible = true;

            // Control values are copied into locals so the worker thread reads no controls.
            string tbPrjName = tbox_prjName.Text;
            bool bMergePrj = rbtn_MergePrj.Checked;
            string tbSavePath = tbox_save.Text;
            Thread trd = new Thread(delegate()
            {
                XmlIO xmlIO = new XmlIO();
                xmlIO.UpdateStated += new XmlIO.UpdateStatedHandle(xmlIO_UpdateStated);
                // Set inside the thread before any import, so progress events raised by XmlIO
                // reach Update.
                UpdateState = new UpdateStateHandle(Update);

                // As in separate mode, a project folder that holds a file to import is not deleted:
                // the import stops with a message.
                if (bMergePrj && files.Exists(file => Path.GetDirectoryName(file).Contains(Path.Combine(savePath, tbPrjName))))
                {
                    // Reached when any source folder path contains savePath\prjName as a
                    // substring, so a deeper folder also matches; nothing is created and only the
                    // temp .dam is removed.
                    MessageBox.Show("项目保存路径与需导入的文件路径一致,转换失败,建议您更换保存目录");
                    File.Delete(tmpDam);
                }
                else if (bMergePrj)
                {
                    savePath = Path.Combine(savePath, tbPrjName);
                    // An existing folder of the same name is deleted with all its contents before
                    // being recreated empty.
                    if (Directory.Exists(savePath)) Directory.Delete(savePath, true);
                    Directory.CreateDirectory(savePath);
                    Directory.CreateDirectory(Path.Combine(savePath, "Data"));
                    // The .dam is moved in before the import, which reads it from the data folder.
                    damPath = Path.Combine(savePath, "Data", tbPrjName + ".dam");
                    File.Move(tmpDam, damPath);
                    xmlIO.ImportLORDALIOFiles(files.ToArray(), Path.Combine(savePath, "Data"), liEsses[0]);

                    // After the import, the first entry is renamed after the first file, and a
                    // fresh copy of the first entry is read for each further file and inserted
                    // after it; with three files and a dictionary [A, B] the saved list is [A
                    // named file0, A named file1, A named file2, B].
                    liEsses[0].EssName = Path.GetFileNameWithoutExtension(files[0]);
                    for (int i = 1; i < files.Count; i++)
                    {
                        liEsses.Insert(i, FileIO.ReadDictionary(dicPath)[0]);
                        liEsses[i].EssName = Path.GetFileNameWithoutExtension(files[i]);
                    }
                    FileIO.SaveDictionary(Path.Combine(savePath, "Data", tbPrjName + ".dic"), liEsses);
                    CreatePrj(files.ToArray(), savePath, tbPrjName);
                }
                else
                {
                    string[] files1 = new string[1];
                    foreach (string file in files)
                    {
                        // Each file gets its own project folder named after it under the chosen
                        // save folder; C:\in\road.xml with save folder D:\out gives D:\out\road
                        // with Data\road.dam and Data\road.dic.
                        savePath = Path.Combine(tbSavePath, Path.GetFileNameWithoutExtension(file));
                        damPath = Path.Combine(savePath, "Data", Path.GetFileNameWithoutExtension(file) + ".dam");
                        // A file whose folder path contains its target folder is skipped with a
                        // message, and the loop goes on to the next file.
                        if (Path.GetDirectoryName((file)).Contains(savePath))
                        {
                            MessageBox.Show("项目保存路径与需导入的文件路径一致,转换失败,建议您更换保存目录");
                        }
                        else
                        {
                            if (Directory.Exists(savePath)) Directory.Delete(savePath, true);
                            Directory.CreateDirectory(savePath);
                            Directory.CreateDirectory(Path.Combine(savePath, "Data"));
                            File.Copy(tmpDam, damPath);
                            // The same list is renamed for each file and saved whole, so every
                            // project's dictionary holds all original entries with only the first
                            // renamed; here the dictionary is written before the import, unlike
                            // merge mode.
                            liEsses[0].EssName = Path.GetFileNameWithoutExtension(file);
                            FileIO.SaveDictionary(Path.Combine(savePath, "Data", Path.GetFileNameWithoutExtension(file) + ".dic"), liEsses);

                            // files1 is reused so that each import call gets a one-element array.
                            files1[0] = file;
                            xmlIO.ImportLORDALIOFiles(files1, Path.Combine(savePath, "Data"), liEsses[0]);
                            CreatePrj(files1, savePath, Path.GetFileNameWithoutExtension(file));
                        }
                    }
                    // The temp .dam is deleted only after every project has copied it.
                    File.Delete(tmpDam);
                }

                // Swapping the delegate and posting it ends the run on the UI thread through
                // EndImport, which ignores both arguments.
                this.UpdateState = new UpdateStateHandle(EndImport);
                this.BeginInvoke(this.UpdateState, 100, "完成!");
            });
            trd.Start();
        }

        private void xmlIO_UpdateStated(int state, string text)
        {
            // Called on the worker thread by XmlIO; BeginInvoke queues whatever UpdateState
            // currently holds on the UI thread without waiting for it.
            this.BeginInvoke(UpdateState, state, text);
        }

        private void Update(int state, string text)
        {
            // A state above the bar's Maximum is dropped together with its text.
            if (state <= pbar_state.Maximum)
            {
                pbar_state.Value = state;
                slb_state.Text = text;
            }
        }
        private void EndImport(int state, string text)
        {
            MessageBox.Show("导入完毕!");
            // Resetting and hiding the bar leaves it ready for the next import, which makes it
            // visible again.
            pbar_state.Value = 0;
            pbar_state.Visible = false;
            slb_state.Text = "";
        }

        private void rbtn_MergePrj_CheckedChanged(object sender, EventArgs e)
        {
            //合并为一个项目输入部分名称可用
            tbox_prjName.Enabled = rbtn_MergePrj.Checked;
        }
        #endregion

        #region 辅助函数
        private void CreatePrj(string[] files, string savePath, string prjName)
        {
            MyProject prj = new MyProject();
            prj.PrjPath = savePath;
            // The .prj, .dic and .dam names share prjName, matching the files the import wrote
            // into Data, and each source file becomes one visible vector layer named after it with
            // the .xrw extension.
            prj.Name = prjName + ".prj";
            prj.DicName = prjName + ".dic";
            prj.DamName = prjName + ".dam";
            foreach (string file in files)
            {
                string pureFileName = Path.GetFileNameWithoutExtension(file);
                ProjectFileState pfs = new ProjectFileState();
                pfs.FileName = pureFileName + ".xrw";
                pfs.Visiable = true;
                prj.VectoLayers.Add(pfs);
            }
            prj.Save();
        }
        #endregion

        protected override void WndProc(ref Message m)
        {
            // Messages with code 0xa3 return before the base handler, so the form never acts on
            // them; every other message passes through unchanged.
            if (m.Msg == 0xa3) return;
            base.WndProc(ref m);
        }
    }
}
