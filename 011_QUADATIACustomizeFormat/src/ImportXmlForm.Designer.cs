namespace QUADATIA.CustomizeFormat
{
    partial class ImportXmlForm
    {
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportXmlForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btn_clear = new System.Windows.Forms.Button();
            this.btn_remove = new System.Windows.Forms.Button();
            this.btn_add = new System.Windows.Forms.Button();
            this.lv_Files = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tbox_prjName = new System.Windows.Forms.TextBox();
            this.tbox_save = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btn_change = new System.Windows.Forms.Button();
            this.rbtn_DiffPrj = new System.Windows.Forms.RadioButton();
            this.rbtn_MergePrj = new System.Windows.Forms.RadioButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.slb_state = new System.Windows.Forms.ToolStripStatusLabel();
            this.pbar_state = new System.Windows.Forms.ToolStripProgressBar();
            this.btn_Import = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btn_clear);
            this.groupBox1.Controls.Add(this.btn_remove);
            this.groupBox1.Controls.Add(this.btn_add);
            this.groupBox1.Controls.Add(this.lv_Files);
            this.groupBox1.Location = new System.Drawing.Point(20, 13);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(465, 153);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "源文件:";
            // 
            // btn_clear
            // 
            this.btn_clear.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.btn_clear.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_clear.Location = new System.Drawing.Point(387, 78);
            this.btn_clear.Name = "btn_clear";
            this.btn_clear.Size = new System.Drawing.Size(66, 23);
            this.btn_clear.TabIndex = 3;
            this.btn_clear.Text = "清 除";
            this.btn_clear.UseVisualStyleBackColor = true;
            this.btn_clear.Click += new System.EventHandler(this.btn_clear_Click);
            // 
            // btn_remove
            // 
            this.btn_remove.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.btn_remove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_remove.Location = new System.Drawing.Point(387, 49);
            this.btn_remove.Name = "btn_remove";
            this.btn_remove.Size = new System.Drawing.Size(66, 23);
            this.btn_remove.TabIndex = 3;
            this.btn_remove.Text = "删 除";
            this.btn_remove.UseVisualStyleBackColor = true;
            this.btn_remove.Click += new System.EventHandler(this.btn_remove_Click);
            // 
            // btn_add
            // 
            this.btn_add.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.btn_add.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_add.Location = new System.Drawing.Point(387, 20);
            this.btn_add.Name = "btn_add";
            this.btn_add.Size = new System.Drawing.Size(66, 23);
            this.btn_add.TabIndex = 3;
            this.btn_add.Text = "添 加";
            this.btn_add.UseVisualStyleBackColor = true;
            this.btn_add.Click += new System.EventHandler(this.btn_add_Click);
            // 
            // lv_Files
            // 
            this.lv_Files.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lv_Files.FullRowSelect = true;
            this.lv_Files.GridLines = true;
            this.lv_Files.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lv_Files.Location = new System.Drawing.Point(19, 20);
            this.lv_Files.Name = "lv_Files";
            this.lv_Files.Size = new System.Drawing.Size(352, 117);
            this.lv_Files.TabIndex = 2;
            this.lv_Files.UseCompatibleStateImageBehavior = false;
            this.lv_Files.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "名称";
            this.columnHeader1.Width = 79;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "路径";
            this.columnHeader2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader2.Width = 264;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tbox_prjName);
            this.groupBox2.Controls.Add(this.tbox_save);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.btn_change);
            this.groupBox2.Controls.Add(this.rbtn_DiffPrj);
            this.groupBox2.Controls.Add(this.rbtn_MergePrj);
            this.groupBox2.Location = new System.Drawing.Point(20, 178);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(465, 88);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "保存:";
            // 
            // tbox_prjName
            // 
            this.tbox_prjName.Enabled = false;
            this.tbox_prjName.Location = new System.Drawing.Point(242, 55);
            this.tbox_prjName.Name = "tbox_prjName";
            this.tbox_prjName.Size = new System.Drawing.Size(144, 21);
            this.tbox_prjName.TabIndex = 5;
            // 
            // tbox_save
            // 
            this.tbox_save.Location = new System.Drawing.Point(56, 23);
            this.tbox_save.Name = "tbox_save";
            this.tbox_save.Size = new System.Drawing.Size(314, 21);
            this.tbox_save.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 28);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "位置:";
            // 
            // btn_change
            // 
            this.btn_change.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.btn_change.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_change.Location = new System.Drawing.Point(386, 21);
            this.btn_change.Name = "btn_change";
            this.btn_change.Size = new System.Drawing.Size(66, 23);
            this.btn_change.TabIndex = 3;
            this.btn_change.Text = "浏 览";
            this.btn_change.UseVisualStyleBackColor = true;
            this.btn_change.Click += new System.EventHandler(this.btn_change_Click);
            // 
            // rbtn_DiffPrj
            // 
            this.rbtn_DiffPrj.AutoSize = true;
            this.rbtn_DiffPrj.Checked = true;
            this.rbtn_DiffPrj.Location = new System.Drawing.Point(17, 58);
            this.rbtn_DiffPrj.Name = "rbtn_DiffPrj";
            this.rbtn_DiffPrj.Size = new System.Drawing.Size(95, 16);
            this.rbtn_DiffPrj.TabIndex = 6;
            this.rbtn_DiffPrj.TabStop = true;
            this.rbtn_DiffPrj.Text = "分开生成项目";
            this.rbtn_DiffPrj.UseVisualStyleBackColor = true;
            // 
            // rbtn_MergePrj
            // 
            this.rbtn_MergePrj.AutoSize = true;
            this.rbtn_MergePrj.Location = new System.Drawing.Point(132, 58);
            this.rbtn_MergePrj.Name = "rbtn_MergePrj";
            this.rbtn_MergePrj.Size = new System.Drawing.Size(113, 16);
            this.rbtn_MergePrj.TabIndex = 6;
            this.rbtn_MergePrj.Text = "合并为一个项目:";
            this.rbtn_MergePrj.UseVisualStyleBackColor = true;
            this.rbtn_MergePrj.CheckedChanged += new System.EventHandler(this.rbtn_MergePrj_CheckedChanged);
            // 
            // statusStrip1
            // 
            this.statusStrip1.BackColor = System.Drawing.Color.FromArgb(186, 210, 249);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.slb_state,
            this.pbar_state});
            this.statusStrip1.Location = new System.Drawing.Point(0, 328);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.statusStrip1.Size = new System.Drawing.Size(503, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // slb_state
            // 
            this.slb_state.AutoSize = false;
            this.slb_state.Name = "slb_state";
            this.slb_state.Size = new System.Drawing.Size(230, 17);
            // 
            // pbar_state
            // 
            this.pbar_state.AutoSize = false;
            this.pbar_state.Name = "pbar_state";
            this.pbar_state.Size = new System.Drawing.Size(250, 16);
            this.pbar_state.Visible = false;
            // 
            // btn_Import
            // 
            this.btn_Import.FlatAppearance.BorderColor = System.Drawing.Color.Blue;
            this.btn_Import.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_Import.Location = new System.Drawing.Point(313, 277);
            this.btn_Import.Name = "btn_Import";
            this.btn_Import.Size = new System.Drawing.Size(172, 39);
            this.btn_Import.TabIndex = 3;
            this.btn_Import.Text = "下一步>>";
            this.btn_Import.UseVisualStyleBackColor = true;
            this.btn_Import.Click += new System.EventHandler(this.btn_Import_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // ImportXmlForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(227, 249, 254);
            this.ClientSize = new System.Drawing.Size(503, 350);
            this.Controls.Add(this.btn_Import);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ImportXmlForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "武汉精伦xml文件导入";
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ListView lv_Files;
        private System.Windows.Forms.Button btn_clear;
        private System.Windows.Forms.Button btn_remove;
        private System.Windows.Forms.Button btn_add;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox tbox_save;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btn_change;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel slb_state;
        private System.Windows.Forms.ToolStripProgressBar pbar_state;
        private System.Windows.Forms.Button btn_Import;
        private System.Windows.Forms.TextBox tbox_prjName;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.RadioButton rbtn_MergePrj;
        private System.Windows.Forms.RadioButton rbtn_DiffPrj;
    }
}
