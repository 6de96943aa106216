/*
 * Turns chosen ZGS files into a new project in the first file's folder. Each file is copied there
 * unless it is already there. The first file that has a sibling ".dam" supplies the project's
 * coordinate system. The project is saved, and on success NewPrjName holds its full path and
 * DialogResult is OK.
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
    /// ZGS 数据文件转为工程：工程文件写在第一个文件所在的文件夹，别处的文件复制到那里；
    /// 数据文件旁的同名 .dam（打开单个文件时所用的坐标系）作为工程的坐标系。NewPrjName 为新工程文件
    /// </summary>
    public class FrmZGS2Prj : Form
    {
        /// <summary>新工程文件</summary>
        public string NewPrjName = "";

        private ListBox lb_files = new ListBox();
        private TextBox tbox_name = new TextBox();

        public FrmZGS2Prj()
        {
            FormLayout.SetUpDialog(this, "ZGS转换为工程", 260, "确定", new EventHandler(btn_ok_Click));
            FormLayout.AddLabel(this, "ZGS文件:", 10, 10, 300);
            FormLayout.Add(this, lb_files, 10, 30, 300, 150);
            FormLayout.AddButton(this, "添加...", 315, 30, new EventHandler(btn_add_Click));
            FormLayout.AddLabel(this, "工程名称:", 10, 192, 70);
            FormLayout.Add(this, tbox_name, 80, 189, 230, 21);
        }

        void btn_add_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "ZGS文件(*.zgs)|*.zgs";
            ofd.Multiselect = true;
            if (ofd.ShowDialog() == DialogResult.Cancel) return;
            lb_files.Items.AddRange(ofd.FileNames);
            // Suggests the first chosen file's base name only while the name box is still empty.
            if (tbox_name.Text == "") tbox_name.Text = Path.GetFileNameWithoutExtension(ofd.FileNames[0]);
        }

        void btn_ok_Click(object sender, EventArgs e)
        {
            if (lb_files.Items.Count == 0 || tbox_name.Text.Trim() == "")
            {
                MessageBox.Show("请添加ZGS文件并输入工程名称", SyveTra.Properties.Resources.Str_MsgInfomation);
                return;
            }
            MyProject prj = new MyProject();
            prj.Name = tbox_name.Text.Trim() + "." + CommonParametersSave.ProjectExt;
            // The first listed file decides where the project and all copies go.
            prj.PrjPath = Path.GetDirectoryName(Path.GetFullPath((string)lb_files.Items[0]));
            string prjFile = Path.Combine(prj.PrjPath, prj.Name);
            // An existing project file is never replaced; the user must choose another name.
            if (File.Exists(prjFile))
            {
                MessageBox.Show("工程已存在:" + prjFile, SyveTra.Properties.Resources.Str_MsgInfomation);
                return;
            }
            try
            {
                List<string> files = new List<string>();
                foreach (string file in lb_files.Items)
                {
                    files.Add(CopyTo(file, prj.PrjPath));
                    // The last three characters are swapped, which assumes a three-letter
                    // extension; for example, "d:\\a.zgs" becomes "d:\\a.dam".
                    string dam = file.Remove(file.Length - 3) + "dam";
                    // Only the first ".dam" found is copied and used; later ones are ignored.
                    if (prj.DamName == "" && File.Exists(dam)) prj.DamName = Path.GetFileName(CopyTo(dam, prj.PrjPath));
                }
                // Receives the paths inside the project folder, not the original locations.
                prj.AddFileData(files.ToArray());
                prj.Save();
            }
            catch (Exception ex)
            {
                MessageBox.Show(SyveTra.Properties.Resources.Msg_ConvertFail + "\n" + ex.Message, SyveTra.Properties.Resources.Str_MsgError);
                return;
            }
            NewPrjName = prjFile;
            DialogResult = DialogResult.OK;
        }

        //把文件复制到文件夹（已在其中的不复制），返回那里的文件
        static string CopyTo(string file, string folder)
        {
            string target = Path.Combine(folder, Path.GetFileName(file));
            // The copy overwrites, so two files with the same name from different folders leave
            // the later one, and the list holds that path twice.
            if (Path.GetFullPath(file) != Path.GetFullPath(target)) File.Copy(file, target, true);
            return target;
        }
    }
}
