/*
 * Collects a project name, a parent folder, an optional dictionary file and coordinate parameters.
 * On OK it builds the project on disk: a folder named after the project, a copy of the dictionary,
 * the parameter file, one empty layer file per dictionary entry and the project file written by
 * MyProject.Save. A failed check shows a message and leaves the dialog open. NewProject and
 * NewProjectPath hold the result once DialogResult is OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using QUADATIA.GIS;
using ZenroLor;

namespace QUADATIA.ComponentsForm
{
    /// <summary>
    /// 新建工程向导：工程名称、保存位置、字典、坐标系。确定后在 保存位置/名称 下写入字典、坐标系参数、
    /// 每个要素一个空的可编辑图层和工程文件
    /// </summary>
    public class PrjWizarForm : Form
    {
        private TextBox tbox_name = new TextBox();
        private TextBox tbox_folder = new TextBox();
        private TextBox tbox_dic = new TextBox();
        private Button btn_folder = new Button();
        private Button btn_dic = new Button();
        private Button btn_projection = new Button();
        private Button btn_OK = new Button();
        private Button btn_Cancel = new Button();
        //坐标系参数：打开对话框前为缺省参数
        private ProjectionForm frmProjection = new ProjectionForm("");
        private MyProject m_NewProject = new MyProject();
        private string m_NewProjectPath = "";

        public PrjWizarForm()
        {
            this.Text = "新建工程";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(440, 190);
            AddRow("工程名称", tbox_name, null, 15);
            AddRow("保存位置", tbox_folder, btn_folder, 50);
            AddRow("字典文件", tbox_dic, btn_dic, 85);
            btn_projection.Text = "坐标系...";
            btn_projection.SetBounds(90, 118, 100, 25);
            // The same ProjectionForm is shown each time. A form closed after ShowDialog is
            // hidden, not disposed, so values accepted earlier carry over, and a cancel restores
            // them.
            btn_projection.Click += delegate { frmProjection.ShowDialog(); };
            btn_folder.Click += new EventHandler(btn_folder_Click);
            btn_dic.Click += new EventHandler(btn_dic_Click);
            btn_OK.Text = "确定";
            btn_OK.SetBounds(265, 155, 75, 25);
            btn_OK.Click += new EventHandler(btn_OK_Click);
            btn_Cancel.Text = "取消";
            btn_Cancel.SetBounds(350, 155, 75, 25);
            // Cancel closes the dialog through DialogResult alone and creates nothing.
            btn_Cancel.DialogResult = DialogResult.Cancel;
            this.Controls.AddRange(new Control[] { btn_projection, btn_OK, btn_Cancel });
            this.AcceptButton = btn_OK;
            this.CancelButton = btn_Cancel;
        }

        private void AddRow(string text, TextBox box, Button browse, int top)
        {
            Label label = new Label();
            label.Text = text;
            label.SetBounds(15, top + 3, 70, 20);
            // Without a browse button the box is 335 wide and reaches the right edge; with one it
            // stops at 295 so the 35-wide button fits at x 390.
            box.SetBounds(90, top, browse == null ? 335 : 295, 21);
            this.Controls.Add(label);
            this.Controls.Add(box);
            if (browse == null) return;
            browse.Text = "...";
            browse.SetBounds(390, top - 1, 35, 23);
            this.Controls.Add(browse);
        }

        /// <summary>新建的工程</summary>
        public MyProject NewProject
        {
            get { return m_NewProject; }
        }

        /// <summary>新工程文件</summary>
        public string NewProjectPath
        {
            get { return m_NewProjectPath; }
        }

        private void btn_folder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            if (dlg.ShowDialog() == DialogResult.OK) tbox_folder.Text = dlg.SelectedPath;
        }

        private void btn_dic_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "字典文件(*.dic)|*.dic";
            if (dlg.ShowDialog() == DialogResult.OK) tbox_dic.Text = dlg.FileName;
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            string name = tbox_name.Text.Trim();
            // The name must be non-blank and valid in a file name, because it names the folder and
            // the .dic, .dam and project files.
            if (name == "" || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                MessageBox.Show("请输入工程名称!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (!Directory.Exists(tbox_folder.Text))
            {
                MessageBox.Show("请选择保存位置!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // The dictionary is optional; only a non-empty path must exist.
            if (tbox_dic.Text != "" && !File.Exists(tbox_dic.Text))
            {
                MessageBox.Show("字典文件不存在!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            string prjPath = Path.Combine(tbox_folder.Text, name);
            // An existing empty folder is reused; a folder with any entries is refused. Example:
            // folder F and name A give F\A.
            if (Directory.Exists(prjPath) && Directory.GetFileSystemEntries(prjPath).Length > 0)
            {
                MessageBox.Show("该工程已经存在!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            Directory.CreateDirectory(prjPath);

            MyProject prj = new MyProject();
            // The project file name is the name plus CommonParametersSave.ProjectExt.
            prj.Name = name + "." + CommonParametersSave.ProjectExt;
            prj.PrjPath = prjPath;
            //字典：复制到工程文件夹
            if (tbox_dic.Text != "")
            {
                prj.DicName = name + ".dic";
                // Copied into the project folder under the project's name and read from the copy.
                // Without a dictionary, prj.Essentials stays as a new MyProject has it.
                File.Copy(tbox_dic.Text, Path.Combine(prjPath, prj.DicName));
                prj.Essentials = FileIO.ReadDictionary(Path.Combine(prjPath, prj.DicName));
            }
            //坐标系参数
            prj.DamName = name + ".dam";
            // Writes the parameters last accepted in the coordinate dialog, or its defaults if it
            // was never confirmed.
            frmProjection.SaveDam(Path.Combine(prjPath, prj.DamName));
            //每个要素一个空的可编辑图层
            foreach (XEssential ess in prj.Essentials)
            {
                string file = ess.EssName + GlobeClass.strNewLayerSfx;
                // CreateLayer's result is closed at once so only the empty file remains; the state
                // records the bare file name.
                ess.CreateLayer(Path.Combine(prjPath, file), ess.EssType).Close();
                ProjectFileState state = new ProjectFileState();
                state.FileName = file;
                prj.VectoLayers.Add(state);
            }
            prj.Save();

            m_NewProject = prj;
            // Full path of the project file, e.g. F\A\A plus the project extension.
            m_NewProjectPath = Path.Combine(prjPath, prj.Name);
            // Setting DialogResult closes the modal dialog.
            DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            // frmProjection is a field, not a child control, so it is disposed here explicitly.
            if (disposing) frmProjection.Dispose();
            base.Dispose(disposing);
        }
    }
}
