/*
 * Lets the user choose or edit a data dictionary file, then reports the result through DicPath and
 * DialogResult. When the form is first shown, it copies the bundled LORDALIO.dic from the startup
 * folder to a temp file and opens that copy in DictionaryForm for editing. Edit reopens whatever
 * DicPath currently holds, and Select points DicPath at a user-chosen file instead. Next closes
 * with OK and Cancel closes with Cancel, so callers should read DicPath only after an OK result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QUADATIA.ComponentsForm.Dictionary;
using System.IO;
namespace QUADATIA.CustomizeFormat
{
    public class WHDicForm : Form
    {
        private IContainer components = null;
        /// <summary>
        /// After Select, this holds the user's own file, so a later Edit changes that file in place
        /// rather than a temp copy.
        /// </summary>
        private string dicPath = Path.Combine(Path.GetTempPath(), "lordalio.dic");

        private PictureBox pictureBox1;
        private Button btn_next;
        private Button btn_cancel;
        private Label label7;
        private Button btn_Edit;
        private Button btn_select;
        private QUADATIA_GIS_File.MySeparatorLine mySeparatorLine4;
        private QUADATIA_GIS_File.MySeparatorLine mySeparatorLine5;
        private Label lb_currentDic;

        public string DicPath
        {
            get { return dicPath; }
        }

        public WHDicForm()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WHDicForm));
            this.pictureBox1 = new PictureBox();
            this.btn_next = new Button();
            this.btn_cancel = new Button();
            this.label7 = new Label();
            this.btn_Edit = new Button();
            this.btn_select = new Button();
            this.lb_currentDic = new Label();
            this.mySeparatorLine4 = new QUADATIA_GIS_File.MySeparatorLine(this.components);
            this.mySeparatorLine5 = new QUADATIA_GIS_File.MySeparatorLine(this.components);
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = ((Image)(resources.GetObject("pictureBox1.BackgroundImage")));
            this.pictureBox1.BackgroundImageLayout = ImageLayout.Center;
            this.pictureBox1.ImeMode = ImeMode.NoControl;
            this.pictureBox1.Location = new Point(12, 53);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(104, 117);
            this.pictureBox1.TabIndex = 114;
            this.pictureBox1.TabStop = false;
            // 
            // btn_next
            // 
            this.btn_next.FlatAppearance.BorderColor = Color.FromArgb(128, 128, 255);
            this.btn_next.FlatStyle = FlatStyle.Flat;
            this.btn_next.ImeMode = ImeMode.NoControl;
            this.btn_next.Location = new Point(202, 192);
            this.btn_next.Name = "btn_next";
            this.btn_next.Size = new Size(88, 27);
            this.btn_next.TabIndex = 113;
            this.btn_next.Text = "下一步>>";
            this.btn_next.UseVisualStyleBackColor = true;
            this.btn_next.Click += new EventHandler(this.btn_next_Click);
            // 
            // btn_cancel
            // 
            this.btn_cancel.FlatAppearance.BorderColor = Color.FromArgb(128, 128, 255);
            this.btn_cancel.FlatStyle = FlatStyle.Flat;
            this.btn_cancel.ImeMode = ImeMode.NoControl;
            this.btn_cancel.Location = new Point(304, 192);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new Size(88, 27);
            this.btn_cancel.TabIndex = 112;
            this.btn_cancel.Text = "取 消";
            this.btn_cancel.UseVisualStyleBackColor = true;
            this.btn_cancel.Click += new EventHandler(this.btn_cancel_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ImeMode = ImeMode.NoControl;
            this.label7.Location = new Point(17, 14);
            this.label7.Name = "label7";
            this.label7.Size = new Size(131, 12);
            this.label7.TabIndex = 110;
            this.label7.Text = "请选择或编辑数据字典:";
            // 
            // btn_Edit
            // 
            this.btn_Edit.FlatAppearance.BorderColor = Color.FromArgb(255, 128, 0);
            this.btn_Edit.FlatAppearance.BorderSize = 2;
            this.btn_Edit.FlatStyle = FlatStyle.Flat;
            this.btn_Edit.Font = new Font("宋体", 14.25F, FontStyle.Bold);
            this.btn_Edit.ForeColor = Color.Blue;
            this.btn_Edit.Image = ((Image)(resources.GetObject("btn_Edit.Image")));
            this.btn_Edit.ImageAlign = ContentAlignment.MiddleLeft;
            this.btn_Edit.ImeMode = ImeMode.NoControl;
            this.btn_Edit.Location = new Point(272, 54);
            this.btn_Edit.Name = "btn_Edit";
            this.btn_Edit.Size = new Size(105, 57);
            this.btn_Edit.TabIndex = 107;
            this.btn_Edit.Text = "   编 辑";
            this.btn_Edit.UseVisualStyleBackColor = true;
            this.btn_Edit.Click += new EventHandler(this.btn_Edit_Click);
            // 
            // btn_select
            // 
            this.btn_select.FlatAppearance.BorderColor = Color.FromArgb(255, 128, 0);
            this.btn_select.FlatAppearance.BorderSize = 2;
            this.btn_select.FlatStyle = FlatStyle.Flat;
            this.btn_select.Font = new Font("宋体", 14.25F, FontStyle.Bold);
            this.btn_select.ForeColor = Color.Blue;
            this.btn_select.Image = ((Image)(resources.GetObject("btn_select.Image")));
            this.btn_select.ImageAlign = ContentAlignment.MiddleLeft;
            this.btn_select.ImeMode = ImeMode.NoControl;
            this.btn_select.Location = new Point(139, 54);
            this.btn_select.Name = "btn_select";
            this.btn_select.Size = new Size(105, 57);
            this.btn_select.TabIndex = 108;
            this.btn_select.Text = "   选 择";
            this.btn_select.UseVisualStyleBackColor = true;
            this.btn_select.Click += new EventHandler(this.btn_select_Click);
            // 
            // lb_currentDic
            // 
            this.lb_currentDic.ImeMode = ImeMode.NoControl;
            this.lb_currentDic.Location = new Point(140, 136);
            this.lb_currentDic.Name = "lb_currentDic";
            this.lb_currentDic.Size = new Size(237, 34);
            this.lb_currentDic.TabIndex = 110;
            this.lb_currentDic.Text = "当前数据字典:";
            // 
            // mySeparatorLine4
            // 
            this.mySeparatorLine4.ImeMode = ImeMode.NoControl;
            this.mySeparatorLine4.Location = new Point(17, 181);
            this.mySeparatorLine4.Name = "mySeparatorLine4";
            this.mySeparatorLine4.Size = new Size(372, 3);
            this.mySeparatorLine4.TabIndex = 106;
            this.mySeparatorLine4.Text = "mySeparatorLine4";
            // 
            // mySeparatorLine5
            // 
            this.mySeparatorLine5.ImeMode = ImeMode.NoControl;
            this.mySeparatorLine5.Location = new Point(16, 37);
            this.mySeparatorLine5.Name = "mySeparatorLine5";
            this.mySeparatorLine5.Size = new Size(372, 3);
            this.mySeparatorLine5.TabIndex = 105;
            this.mySeparatorLine5.Text = "mySeparatorLine5";
            // 
            // WHDicForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(227, 249, 254);
            this.ClientSize = new Size(404, 228);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btn_next);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.lb_currentDic);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.btn_Edit);
            this.Controls.Add(this.btn_select);
            this.Controls.Add(this.mySeparatorLine4);
            this.Controls.Add(this.mySeparatorLine5);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "WHDicForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "数据字典设置";
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // File.Copy without overwrite throws if the target exists, so any earlier temp copy,
            // including its edits, is deleted first.
            if (File.Exists(dicPath)) File.Delete(dicPath);
            File.Copy(Path.Combine(Application.StartupPath, "CustomerFiles", "LORDALIO.dic"), dicPath);
            
            lb_currentDic.Text = "当前数据字典:" + dicPath;
            DictionaryForm df = new DictionaryForm(dicPath);
            df.M_File_Exit.Text = "完成并返回";
            df.IsEditDic = true;
            df.ShowDialog();
            df.Dispose();
           
        }
        protected override void WndProc(ref Message m)
        {
            //屏蔽标题栏双击
            if (m.Msg == 163)
            {
            }
            else
                base.WndProc(ref   m);
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void btn_Edit_Click(object sender, EventArgs e)
        {
            DictionaryForm df = new DictionaryForm(dicPath);
            df.M_File_Exit.Text = "完成并返回";
            df.IsEditDic = true;
            df.ShowDialog();
            df.Dispose();
        }

        private void btn_select_Click(object sender, EventArgs e)
        {
            OpenFileDialog opf = new OpenFileDialog();
            opf.Filter = "数据字典文件(*.dic)|*.dic";
            opf.FileName = "";
            // Cancelling keeps the previous DicPath and label text.
            if (opf.ShowDialog() == DialogResult.Cancel)
                return;
            else
            {
               
                    dicPath = opf.FileName;
                    lb_currentDic.Text = "当前数据字典:" + dicPath;
                
            }
        }

        private void btn_next_Click(object sender, EventArgs e)
        {
            // OK tells the caller that DicPath holds the dictionary to use.
            DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
