/*
 * Merges several projects into a new project file. For each listed project in order, the merge
 * opens it and copies its dictionary and coordinate files until the merged project has one. It
 * then adds every layer and image whose file name is not taken yet, copying it together with its
 * sibling files. The merged project is saved only after all projects succeed, and then
 * FinishedMeger fires with the full path of the new project file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using QUADATIA.GIS;
using SyveTra;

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
            FormLayout.SetUpDialog(this, "合并工程", 280, "合并", new EventHandler(btn_merge_Click));
            FormLayout.AddLabel(this, "要合并的工程:", 10, 10, 300);
            FormLayout.Add(this, lb_prjs, 10, 30, 300, 160);
            FormLayout.AddButton(this, "添加...", 315, 30, new EventHandler(btn_add_Click));
            // Removes only the selected entry; with nothing selected it does nothing.
            FormLayout.AddButton(this, "移除", 315, 58, delegate { if (lb_prjs.SelectedIndex >= 0) lb_prjs.Items.RemoveAt(lb_prjs.SelectedIndex); });
            FormLayout.AddLabel(this, "新工程文件:", 10, 200, 300);
            FormLayout.Add(this, tbox_save, 10, 218, 300, 21);
            FormLayout.AddButton(this, "浏览...", 315, 217, new EventHandler(btn_save_Click));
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
            // A name typed without an extension gets the project extension, so "a" becomes "a."
            // plus ProjectExt.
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
                    // An unreadable project aborts the merge. Files already copied from earlier
                    // projects stay in the folder, and nothing is saved.
                    if (!prj.Open(file)) throw new Exception(SyveTra.Properties.Resources.Msg_ErrorOpenPrj + " " + file);
                    // The empty check comes first, so once one project supplies a dictionary,
                    // later ones are not copied. A project whose dictionary files cannot be found
                    // leaves the name empty for the next project.
                    if (merged.DicName == "" && CopyFiles(prj, prj.DicName, merged.PrjPath)) merged.DicName = prj.DicName;
                    if (merged.DamName == "" && CopyFiles(prj, prj.DamName, merged.PrjPath)) merged.DamName = prj.DamName;
                    AddFiles(prj, prj.VectoLayers, merged.VectoLayers, merged.PrjPath);
                    AddFiles(prj, prj.GridImages, merged.GridImages, merged.PrjPath);
                }
                // The project is written as Name inside PrjPath, which is the same path that is
                // passed to FinishedMeger.
                merged.Save();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, SyveTra.Properties.Resources.Str_MsgError);
                return;
            }
            if (FinishedMeger != null) FinishedMeger(prjFile);
            // When shown modally, setting DialogResult closes the dialog; when shown modeless, it
            // is closed directly.
            if (Modal) DialogResult = DialogResult.OK;
            else Close();
        }

        //新工程还没有的文件加入新工程
        static void AddFiles(MyProject prj, List<ProjectFileState> files, List<ProjectFileState> mergedFiles, string folder)
        {
            foreach (ProjectFileState pfs in files)
            {
                // Entries are matched by exact FileName, so the first project's entry wins. The
                // entry object from the source project is added itself, not a new one.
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
            // An empty name means the project has no such file, which counts as nothing found.
            if (name == "") return false;
            string source = Path.Combine(prj.PrjPath, name);
            // The relative subfolder is kept. For example, "layers\\road.shp" goes to
            // folder\\layers, where the file is looked for under the source project's path.
            string target = Path.GetDirectoryName(Path.Combine(folder, name));
            if (!Directory.Exists(Path.GetDirectoryName(source))) return false;
            // Matches every extension of the same base name, such as road.shp, road.dbf and
            // road.shx.
            string[] found = Directory.GetFiles(Path.GetDirectoryName(source), Path.GetFileNameWithoutExtension(source) + ".*");
            Directory.CreateDirectory(target);
            foreach (string f in found)
            {
                //别的工程文件不带入
                if (Path.GetExtension(f) == "." + CommonParametersSave.ProjectExt) continue;
                string to = Path.Combine(target, Path.GetFileName(f));
                // Existing files are never overwritten, so where names collide the first project's
                // copy remains.
                if (!File.Exists(to)) File.Copy(f, to);
            }
            // This is true when matching files exist even if all of them were skipped, which still
            // lets the caller take the name.
            return found.Length > 0;
        }
    }
}
