namespace TelteDex
{
    partial class UpdateForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows 窗体设计器生成的代码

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

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateForm));
            this.num_time = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.gbox_result = new System.Windows.Forms.GroupBox();
            this.cbox_curFile = new System.Windows.Forms.ComboBox();
            this.btn_save = new System.Windows.Forms.Button();
            this.btn_reflash = new System.Windows.Forms.Button();
            this.btn_export = new System.Windows.Forms.Button();
            this.tc_result = new Crownwood.Magic.Controls.TabControl();
            this.label4 = new System.Windows.Forms.Label();
            this.cmExport = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cme_All = new System.Windows.Forms.ToolStripMenuItem();
            this.cme_All_update = new System.Windows.Forms.ToolStripMenuItem();
            this.cmd_All_unupdate = new System.Windows.Forms.ToolStripMenuItem();
            this.cme_cur_all = new System.Windows.Forms.ToolStripMenuItem();
            this.cme_cur_update = new System.Windows.Forms.ToolStripMenuItem();
            this.cme_cur_unupdate = new System.Windows.Forms.ToolStripMenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tbox_hightFile = new System.Windows.Forms.TextBox();
            this.btn_AddPrj = new System.Windows.Forms.Button();
            this.btn_clear = new System.Windows.Forms.Button();
            this.btn_high = new System.Windows.Forms.Button();
            this.btn_Load = new System.Windows.Forms.Button();
            this.gbox_primary = new System.Windows.Forms.GroupBox();
            this.lb_resizeGBox1 = new QUADATIA.ComponentsForm.Dictionary.MyMoveButton();
            this.lv_files = new System.Windows.Forms.ListView();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.btn_AddV8s = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.num_time)).BeginInit();
            this.gbox_result.SuspendLayout();
            this.cmExport.SuspendLayout();
            this.gbox_primary.SuspendLayout();
            this.SuspendLayout();
            // 
            // num_time
            // 
            this.num_time.AccessibleDescription = null;
            this.num_time.AccessibleName = null;
            resources.ApplyResources(this.num_time, "num_time");
            this.num_time.Font = null;
            this.num_time.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.num_time.Name = "num_time";
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.ForeColor = System.Drawing.Color.Red;
            this.label2.Name = "label2";
            // 
            // gbox_result
            // 
            this.gbox_result.AccessibleDescription = null;
            this.gbox_result.AccessibleName = null;
            resources.ApplyResources(this.gbox_result, "gbox_result");
            this.gbox_result.BackgroundImage = null;
            this.gbox_result.Controls.Add(this.cbox_curFile);
            this.gbox_result.Controls.Add(this.btn_save);
            this.gbox_result.Controls.Add(this.btn_reflash);
            this.gbox_result.Controls.Add(this.btn_export);
            this.gbox_result.Controls.Add(this.tc_result);
            this.gbox_result.Controls.Add(this.num_time);
            this.gbox_result.Controls.Add(this.label2);
            this.gbox_result.Controls.Add(this.label4);
            this.gbox_result.Font = null;
            this.gbox_result.Name = "gbox_result";
            this.gbox_result.TabStop = false;
            // 
            // cbox_curFile
            // 
            this.cbox_curFile.AccessibleDescription = null;
            this.cbox_curFile.AccessibleName = null;
            resources.ApplyResources(this.cbox_curFile, "cbox_curFile");
            this.cbox_curFile.BackgroundImage = null;
            this.cbox_curFile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbox_curFile.Font = null;
            this.cbox_curFile.FormattingEnabled = true;
            this.cbox_curFile.Name = "cbox_curFile";
            this.cbox_curFile.SelectedIndexChanged += new System.EventHandler(this.cbox_curFile_SelectedIndexChanged);
            // 
            // btn_save
            // 
            this.btn_save.AccessibleDescription = null;
            this.btn_save.AccessibleName = null;
            resources.ApplyResources(this.btn_save, "btn_save");
            this.btn_save.BackgroundImage = null;
            this.btn_save.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.btn_save.Font = null;
            this.btn_save.Name = "btn_save";
            this.btn_save.UseVisualStyleBackColor = true;
            this.btn_save.Click += new System.EventHandler(this.btn_save_Click);
            // 
            // btn_reflash
            // 
            this.btn_reflash.AccessibleDescription = null;
            this.btn_reflash.AccessibleName = null;
            resources.ApplyResources(this.btn_reflash, "btn_reflash");
            this.btn_reflash.BackgroundImage = null;
            this.btn_reflash.FlatAppearance.BorderColor = System.Drawing.Color.Blue;
            this.btn_reflash.FlatAppearance.BorderSize = 2;
            this.btn_reflash.Font = null;
            this.btn_reflash.Name = "btn_reflash";
            this.btn_reflash.UseVisualStyleBackColor = true;
            this.btn_reflash.Click += new System.EventHandler(this.btn_reflash_Click);
            // 
            // btn_export
            // 
            this.btn_export.AccessibleDescription = null;
            this.btn_export.AccessibleName = null;
            resources.ApplyResources(this.btn_export, "btn_export");
            this.btn_export.BackgroundImage = null;
            this.btn_export.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.btn_export.Font = null;
            this.btn_export.Name = "btn_export";
            this.btn_export.UseVisualStyleBackColor = true;
            this.btn_export.Click += new System.EventHandler(this.btn_export_Click);
            // 
            // tc_result
            // 
            this.tc_result.AccessibleDescription = null;
            this.tc_result.AccessibleName = null;
            resources.ApplyResources(this.tc_result, "tc_result");
            this.tc_result.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(249)))), ((int)(((byte)(254)))));
            this.tc_result.BackgroundImage = null;
            this.tc_result.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tc_result.HideTabsMode = Crownwood.Magic.Controls.TabControl.HideTabsModes.ShowAlways;
            this.tc_result.Name = "tc_result";
            this.tc_result.PositionTop = true;
            this.tc_result.ShowArrows = true;
            this.tc_result.SelectionChanged += new System.EventHandler(this.tc_result_SelectionChanged);
            // 
            // label4
            // 
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Font = null;
            this.label4.Name = "label4";
            // 
            // cmExport
            // 
            this.cmExport.AccessibleDescription = null;
            this.cmExport.AccessibleName = null;
            resources.ApplyResources(this.cmExport, "cmExport");
            this.cmExport.BackgroundImage = null;
            this.cmExport.Font = null;
            this.cmExport.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cme_All,
            this.cme_All_update,
            this.cmd_All_unupdate,
            this.cme_cur_all,
            this.cme_cur_update,
            this.cme_cur_unupdate});
            this.cmExport.Name = "cmExport";
            // 
            // cme_All
            // 
            this.cme_All.AccessibleDescription = null;
            this.cme_All.AccessibleName = null;
            resources.ApplyResources(this.cme_All, "cme_All");
            this.cme_All.BackgroundImage = null;
            this.cme_All.Name = "cme_All";
            this.cme_All.ShortcutKeyDisplayString = null;
            this.cme_All.Click += new System.EventHandler(this.CMExport_Click);
            // 
            // cme_All_update
            // 
            this.cme_All_update.AccessibleDescription = null;
            this.cme_All_update.AccessibleName = null;
            resources.ApplyResources(this.cme_All_update, "cme_All_update");
            this.cme_All_update.BackgroundImage = null;
            this.cme_All_update.Name = "cme_All_update";
            this.cme_All_update.ShortcutKeyDisplayString = null;
            this.cme_All_update.Click += new System.EventHandler(this.CMExport_Click);
            // 
            // cmd_All_unupdate
            // 
            this.cmd_All_unupdate.AccessibleDescription = null;
            this.cmd_All_unupdate.AccessibleName = null;
            resources.ApplyResources(this.cmd_All_unupdate, "cmd_All_unupdate");
            this.cmd_All_unupdate.BackgroundImage = null;
            this.cmd_All_unupdate.Name = "cmd_All_unupdate";
            this.cmd_All_unupdate.ShortcutKeyDisplayString = null;
            this.cmd_All_unupdate.Click += new System.EventHandler(this.CMExport_Click);
            // 
            // cme_cur_all
            // 
            this.cme_cur_all.AccessibleDescription = null;
            this.cme_cur_all.AccessibleName = null;
            resources.ApplyResources(this.cme_cur_all, "cme_cur_all");
            this.cme_cur_all.BackgroundImage = null;
            this.cme_cur_all.Name = "cme_cur_all";
            this.cme_cur_all.ShortcutKeyDisplayString = null;
            this.cme_cur_all.Click += new System.EventHandler(this.CMExport_Click);
            // 
            // cme_cur_update
            // 
            this.cme_cur_update.AccessibleDescription = null;
            this.cme_cur_update.AccessibleName = null;
            resources.ApplyResources(this.cme_cur_update, "cme_cur_update");
            this.cme_cur_update.BackgroundImage = null;
            this.cme_cur_update.Name = "cme_cur_update";
            this.cme_cur_update.ShortcutKeyDisplayString = null;
            this.cme_cur_update.Click += new System.EventHandler(this.CMExport_Click);
            // 
            // cme_cur_unupdate
            // 
            this.cme_cur_unupdate.AccessibleDescription = null;
            this.cme_cur_unupdate.AccessibleName = null;
            resources.ApplyResources(this.cme_cur_unupdate, "cme_cur_unupdate");
            this.cme_cur_unupdate.BackgroundImage = null;
            this.cme_cur_unupdate.Name = "cme_cur_unupdate";
            this.cme_cur_unupdate.ShortcutKeyDisplayString = null;
            this.cme_cur_unupdate.Click += new System.EventHandler(this.CMExport_Click);
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Font = null;
            this.label3.Name = "label3";
            // 
            // tbox_hightFile
            // 
            this.tbox_hightFile.AccessibleDescription = null;
            this.tbox_hightFile.AccessibleName = null;
            resources.ApplyResources(this.tbox_hightFile, "tbox_hightFile");
            this.tbox_hightFile.BackgroundImage = null;
            this.tbox_hightFile.Font = null;
            this.tbox_hightFile.Name = "tbox_hightFile";
            this.tbox_hightFile.TextChanged += new System.EventHandler(this.tbox_hightFile_TextChanged);
            // 
            // btn_AddPrj
            // 
            this.btn_AddPrj.AccessibleDescription = null;
            this.btn_AddPrj.AccessibleName = null;
            resources.ApplyResources(this.btn_AddPrj, "btn_AddPrj");
            this.btn_AddPrj.BackgroundImage = null;
            this.btn_AddPrj.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.btn_AddPrj.Font = null;
            this.btn_AddPrj.Name = "btn_AddPrj";
            this.btn_AddPrj.UseVisualStyleBackColor = true;
            this.btn_AddPrj.Click += new System.EventHandler(this.btn_AddPrj_Click);
            // 
            // btn_clear
            // 
            this.btn_clear.AccessibleDescription = null;
            this.btn_clear.AccessibleName = null;
            resources.ApplyResources(this.btn_clear, "btn_clear");
            this.btn_clear.BackgroundImage = null;
            this.btn_clear.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.btn_clear.Font = null;
            this.btn_clear.Name = "btn_clear";
            this.btn_clear.UseVisualStyleBackColor = true;
            this.btn_clear.Click += new System.EventHandler(this.btn_clear_Click);
            // 
            // btn_high
            // 
            this.btn_high.AccessibleDescription = null;
            this.btn_high.AccessibleName = null;
            resources.ApplyResources(this.btn_high, "btn_high");
            this.btn_high.BackgroundImage = null;
            this.btn_high.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.btn_high.Font = null;
            this.btn_high.Name = "btn_high";
            this.btn_high.UseVisualStyleBackColor = true;
            this.btn_high.Click += new System.EventHandler(this.btn_high_Click);
            // 
            // btn_Load
            // 
            this.btn_Load.AccessibleDescription = null;
            this.btn_Load.AccessibleName = null;
            resources.ApplyResources(this.btn_Load, "btn_Load");
            this.btn_Load.BackgroundImage = null;
            this.btn_Load.FlatAppearance.BorderColor = System.Drawing.Color.Blue;
            this.btn_Load.FlatAppearance.BorderSize = 2;
            this.btn_Load.Font = null;
            this.btn_Load.Name = "btn_Load";
            this.btn_Load.UseVisualStyleBackColor = true;
            this.btn_Load.Click += new System.EventHandler(this.btn_Load_Click);
            // 
            // gbox_primary
            // 
            this.gbox_primary.AccessibleDescription = null;
            this.gbox_primary.AccessibleName = null;
            resources.ApplyResources(this.gbox_primary, "gbox_primary");
            this.gbox_primary.BackgroundImage = null;
            this.gbox_primary.Controls.Add(this.lb_resizeGBox1);
            this.gbox_primary.Controls.Add(this.lv_files);
            this.gbox_primary.Controls.Add(this.btn_Load);
            this.gbox_primary.Controls.Add(this.btn_high);
            this.gbox_primary.Controls.Add(this.btn_clear);
            this.gbox_primary.Controls.Add(this.btn_AddV8s);
            this.gbox_primary.Controls.Add(this.btn_AddPrj);
            this.gbox_primary.Controls.Add(this.tbox_hightFile);
            this.gbox_primary.Controls.Add(this.label3);
            this.gbox_primary.Controls.Add(this.label1);
            this.gbox_primary.Font = null;
            this.gbox_primary.Name = "gbox_primary";
            this.gbox_primary.TabStop = false;
            // 
            // lb_resizeGBox1
            // 
            this.lb_resizeGBox1.AccessibleDescription = null;
            this.lb_resizeGBox1.AccessibleName = null;
            resources.ApplyResources(this.lb_resizeGBox1, "lb_resizeGBox1");
            this.lb_resizeGBox1.BackgroundImage = null;
            this.lb_resizeGBox1.MinimumSize = new System.Drawing.Size(10, 10);
            this.lb_resizeGBox1.MyStyle = QUADATIA.ComponentsForm.Dictionary.MyMoveButton.Style.Close;
            this.lb_resizeGBox1.Name = "lb_resizeGBox1";
            this.lb_resizeGBox1.UseVisualStyleBackColor = true;
            this.lb_resizeGBox1.Click += new System.EventHandler(this.lb_resizeGBox1_Click);
            // 
            // lv_files
            // 
            this.lv_files.AccessibleDescription = null;
            this.lv_files.AccessibleName = null;
            resources.ApplyResources(this.lv_files, "lv_files");
            this.lv_files.BackgroundImage = null;
            this.lv_files.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lv_files.Font = null;
            this.lv_files.FullRowSelect = true;
            this.lv_files.GridLines = true;
            this.lv_files.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lv_files.Name = "lv_files";
            this.lv_files.UseCompatibleStateImageBehavior = false;
            this.lv_files.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // btn_AddV8s
            // 
            this.btn_AddV8s.AccessibleDescription = null;
            this.btn_AddV8s.AccessibleName = null;
            resources.ApplyResources(this.btn_AddV8s, "btn_AddV8s");
            this.btn_AddV8s.BackgroundImage = null;
            this.btn_AddV8s.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.btn_AddV8s.Font = null;
            this.btn_AddV8s.Name = "btn_AddV8s";
            this.btn_AddV8s.UseVisualStyleBackColor = true;
            this.btn_AddV8s.Click += new System.EventHandler(this.btn_AddV8S_Click);
            // 
            // UpdateForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImage = null;
            this.Controls.Add(this.gbox_primary);
            this.Controls.Add(this.gbox_result);
            this.Name = "UpdateForm";
            ((System.ComponentModel.ISupportInitialize)(this.num_time)).EndInit();
            this.gbox_result.ResumeLayout(false);
            this.gbox_result.PerformLayout();
            this.cmExport.ResumeLayout(false);
            this.gbox_primary.ResumeLayout(false);
            this.gbox_primary.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbox_result;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown num_time;
        private Crownwood.Magic.Controls.TabControl tc_result;
        private System.Windows.Forms.Button btn_export;
        private System.Windows.Forms.ContextMenuStrip cmExport;
        private System.Windows.Forms.ToolStripMenuItem cme_All;
        private System.Windows.Forms.ToolStripMenuItem cme_All_update;
        private System.Windows.Forms.ToolStripMenuItem cmd_All_unupdate;
        private System.Windows.Forms.ToolStripMenuItem cme_cur_all;
        private System.Windows.Forms.ToolStripMenuItem cme_cur_update;
        private System.Windows.Forms.ToolStripMenuItem cme_cur_unupdate;

        private System.Windows.Forms.Button btn_save;
        private System.Windows.Forms.Button btn_reflash;
        private System.Windows.Forms.ComboBox cbox_curFile;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbox_hightFile;
        private System.Windows.Forms.Button btn_AddPrj;
        private System.Windows.Forms.Button btn_clear;
        private System.Windows.Forms.Button btn_high;
        private System.Windows.Forms.Button btn_Load;
        private System.Windows.Forms.GroupBox gbox_primary;
        private System.Windows.Forms.ListView lv_files;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Button btn_AddV8s;
        private QUADATIA.ComponentsForm.Dictionary.MyMoveButton lb_resizeGBox1;

    }
}
