using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using QUADATIA.GIS;

namespace SyveTra_FileConvert
{
    /// <summary>
    /// 合并工程：所选工程的图层、影像、字典和坐标系文件（连同同名的其他文件）复制到新工程文件所在的文件夹，
    /// 新工程列出它们；同名的文件只取第一个工程的，字典和坐标系取第一个有的。合并完成发出 FinishedMeger（新工程文件）
    /// </summary>
    public class FrmMegerPrj : Form
    {
        public delegate void FinishedMegerHandle(string newPrjPath);
        /// <summary>合并完成</summary>
        public event FinishedMegerHandle FinishedMeger;

        private ListBox lb_prjs = new ListBox();
        private TextBox tbox_save = new TextBox();

        public FrmMegerPrj()
        {
            this.Text = "合并工程";
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = this.MinimizeBox = false;
            this.ClientSize = new System.Drawing.Size(400, 280);

            Label lb1 = new Label();
            lb1.Text = "要合并的工程:";
            lb1.SetBounds(10, 10, 300, 16);
            lb_prjs.SetBounds(10, 30, 300, 160);
            Button btn_add = new Button();
            btn_add.Text = "添加...";
            btn_add.SetBounds(315, 30, 75, 23);
            btn_add.Click += new EventHandler(btn_add_Click);
            Button btn_remove = new Button();
            btn_remove.Text = "移除";
            btn_remove.SetBounds(315, 58, 75, 23);
            btn_remove.Click += delegate { if (lb_prjs.SelectedIndex >= 0) lb_prjs.Items.RemoveAt(lb_prjs.SelectedIndex); };
            Label lb2 = new Label();
            lb2.Text = "新工程文件:";
            lb2.SetBounds(10, 200, 300, 16);
            tbox_save.SetBounds(10, 218, 300, 21);
            Button btn_save = new Button();
            btn_save.Text = "浏览...";
            btn_save.SetBounds(315, 217, 75, 23);
            btn_save.Click += new EventHandler(btn_save_Click);
            Button btn_merge = new Button();
            btn_merge.Text = "合并";
            btn_merge.SetBounds(235, 250, 75, 23);
            btn_merge.Click += new EventHandler(btn_merge_Click);
            Button btn_cancel = new Button();
            btn_cancel.Text = "取消";
            btn_cancel.DialogResult = DialogResult.Cancel;
            btn_cancel.SetBounds(315, 250, 75, 23);
            btn_cancel.Click += delegate { Close(); };
            this.Controls.AddRange(new Control[] { lb1, lb_prjs, btn_add, btn_remove, lb2, tbox_save, btn_save, btn_merge, btn_cancel });
            this.AcceptButton = btn_merge;
            this.CancelButton = btn_cancel;
        }

        void btn_add_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = SyveTra.Properties.Resources.Str_GISFilter;
            ofd.Multiselect = true;
            if (ofd.ShowDialog() != DialogResult.Cancel) lb_prjs.Items.AddRange(ofd.FileNames);
        }

        void btn_save_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = SyveTra.Properties.Resources.Str_GISFilter;
            if (sfd.ShowDialog() != DialogResult.Cancel) tbox_save.Text = sfd.FileName;
        }

        void btn_merge_Click(object sender, EventArgs e)
        {
            if (lb_prjs.Items.Count == 0 || tbox_save.Text == "")
            {
                MessageBox.Show("请添加要合并的工程并选择新工程文件", SyveTra.Properties.Resources.Str_MsgInfomation);
                return;
            }
            string prjFile = Path.GetFullPath(tbox_save.Text);
            if (Path.GetExtension(prjFile) == "") prjFile += "." + CommonParametersSave.ProjectExt;
            MyProject merged = new MyProject();
            merged.Name = Path.GetFileName(prjFile);
            merged.PrjPath = Path.GetDirectoryName(prjFile);
            try
            {
                Directory.CreateDirectory(merged.PrjPath);
                foreach (string file in lb_prjs.Items)
                {
                    MyProject prj = new MyProject();
                    if (!prj.Open(file)) throw new Exception(SyveTra.Properties.Resources.Msg_ErrorOpenPrj + " " + file);
                    if (merged.DicName == "" && CopyFiles(prj, prj.DicName, merged.PrjPath)) merged.DicName = prj.DicName;
                    if (merged.DamName == "" && CopyFiles(prj, prj.DamName, merged.PrjPath)) merged.DamName = prj.DamName;
                    AddFiles(prj, prj.VectoLayers, merged.VectoLayers, merged.PrjPath);
                    AddFiles(prj, prj.GridImages, merged.GridImages, merged.PrjPath);
                }
                merged.Save();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, SyveTra.Properties.Resources.Str_MsgError);
                return;
            }
            if (FinishedMeger != null) FinishedMeger(prjFile);
            if (Modal) DialogResult = DialogResult.OK;
            else Close();
        }

        //新工程还没有的文件加入新工程
        static void AddFiles(MyProject prj, List<ProjectFileState> files, List<ProjectFileState> mergedFiles, string folder)
        {
            foreach (ProjectFileState pfs in files)
            {
                if (mergedFiles.Exists(delegate(ProjectFileState m) { return m.FileName == pfs.FileName; })) continue;
                CopyFiles(prj, pfs.FileName, folder);
                mergedFiles.Add(pfs);
            }
        }

        /// <summary>
        /// 把工程中的文件及与它同名（扩展名不同）的文件复制到 folder 下同一相对位置，已有的不覆盖；有文件时返回 true
        /// </summary>
        static bool CopyFiles(MyProject prj, string name, string folder)
        {
            if (name == "") return false;
            string source = Path.Combine(prj.PrjPath, name);
            string target = Path.GetDirectoryName(Path.Combine(folder, name));
            if (!Directory.Exists(Path.GetDirectoryName(source))) return false;
            string[] found = Directory.GetFiles(Path.GetDirectoryName(source), Path.GetFileNameWithoutExtension(source) + ".*");
            Directory.CreateDirectory(target);
            foreach (string f in found)
            {
                //别的工程文件不带入
                if (Path.GetExtension(f) == "." + CommonParametersSave.ProjectExt) continue;
                string to = Path.Combine(target, Path.GetFileName(f));
                if (!File.Exists(to)) File.Copy(f, to);
            }
            return found.Length > 0;
        }
    }
}
