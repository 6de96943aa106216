using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using QUADATIA.GIS;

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
            this.Text = "ZGS转换为工程";
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = this.MinimizeBox = false;
            this.ClientSize = new System.Drawing.Size(400, 260);

            Label lb1 = new Label();
            lb1.Text = "ZGS文件:";
            lb1.SetBounds(10, 10, 300, 16);
            lb_files.SetBounds(10, 30, 300, 150);
            Button btn_add = new Button();
            btn_add.Text = "添加...";
            btn_add.SetBounds(315, 30, 75, 23);
            btn_add.Click += new EventHandler(btn_add_Click);
            Label lb2 = new Label();
            lb2.Text = "工程名称:";
            lb2.SetBounds(10, 192, 70, 16);
            tbox_name.SetBounds(80, 189, 230, 21);
            Button btn_ok = new Button();
            btn_ok.Text = "确定";
            btn_ok.SetBounds(235, 228, 75, 23);
            btn_ok.Click += new EventHandler(btn_ok_Click);
            Button btn_cancel = new Button();
            btn_cancel.Text = "取消";
            btn_cancel.DialogResult = DialogResult.Cancel;
            btn_cancel.SetBounds(315, 228, 75, 23);
            this.Controls.AddRange(new Control[] { lb1, lb_files, btn_add, lb2, tbox_name, btn_ok, btn_cancel });
            this.AcceptButton = btn_ok;
            this.CancelButton = btn_cancel;
        }

        void btn_add_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "ZGS文件(*.zgs)|*.zgs";
            ofd.Multiselect = true;
            if (ofd.ShowDialog() == DialogResult.Cancel) return;
            lb_files.Items.AddRange(ofd.FileNames);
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
            prj.PrjPath = Path.GetDirectoryName(Path.GetFullPath((string)lb_files.Items[0]));
            string prjFile = Path.Combine(prj.PrjPath, prj.Name);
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
                    string dam = file.Remove(file.Length - 3) + "dam";
                    if (prj.DamName == "" && File.Exists(dam)) prj.DamName = Path.GetFileName(CopyTo(dam, prj.PrjPath));
                }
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
            if (Path.GetFullPath(file) != Path.GetFullPath(target)) File.Copy(file, target, true);
            return target;
        }
    }
}
