namespace SyveTra
{
    partial class FrmV2G
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmV2G));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.num_row = new System.Windows.Forms.NumericUpDown();
            this.num_col = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.num_width = new System.Windows.Forms.NumericUpDown();
            this.num_hegith = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.chbox_savezmp = new System.Windows.Forms.CheckBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.slb_state = new System.Windows.Forms.ToolStripStatusLabel();
            this.pbar = new System.Windows.Forms.ToolStripProgressBar();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.btn_OK = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.tbox_save = new System.Windows.Forms.TextBox();
            this.btn_change = new System.Windows.Forms.Button();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cm_Clear = new System.Windows.Forms.ToolStripMenuItem();
            this.CM_SetNo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.CM_Export = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lb_y = new System.Windows.Forms.Label();
            this.chbox_saveimg = new System.Windows.Forms.CheckBox();
            this.cmbox_imageformat = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.gbox_custom = new System.Windows.Forms.GroupBox();
            this.gbox_scale = new System.Windows.Forms.GroupBox();
            this.tbox_customizescale = new System.Windows.Forms.TextBox();
            this.cmbox_existscale = new System.Windows.Forms.ComboBox();
            this.rbth_customscale = new System.Windows.Forms.RadioButton();
            this.rbtn_exitscale = new System.Windows.Forms.RadioButton();
            this.label11 = new System.Windows.Forms.Label();
            this.rbtn_customize = new System.Windows.Forms.RadioButton();
            this.rbtn_sacle = new System.Windows.Forms.RadioButton();
            this.mySeparatorLine3 = new QUADATIA_GIS_File.MySeparatorLine(this.components);
            this.mySeparatorLine1 = new QUADATIA_GIS_File.MySeparatorLine(this.components);
            this.mySeparatorLine6 = new QUADATIA_GIS_File.MySeparatorLine(this.components);
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.lb_x = new MyLable();
            this.pn_canvas = new MyPanel();
            this.myScale1 = new MyScale(this.components);
            this.button1 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.num_row)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_col)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_width)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_hegith)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.gbox_custom.SuspendLayout();
            this.gbox_scale.SuspendLayout();
            this.pn_canvas.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.myScale1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // num_row
            // 
            resources.ApplyResources(this.num_row, "num_row");
            this.num_row.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.num_row.Name = "num_row";
            this.num_row.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.num_row.ValueChanged += new System.EventHandler(this.num_row_ValueChanged);
            // 
            // num_col
            // 
            resources.ApplyResources(this.num_col, "num_col");
            this.num_col.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.num_col.Name = "num_col";
            this.num_col.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.num_col.ValueChanged += new System.EventHandler(this.num_col_ValueChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // num_width
            // 
            resources.ApplyResources(this.num_width, "num_width");
            this.num_width.Increment = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.num_width.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.num_width.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.num_width.Name = "num_width";
            this.num_width.Value = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.num_width.ValueChanged += new System.EventHandler(this.num_width_ValueChanged);
            // 
            // num_hegith
            // 
            resources.ApplyResources(this.num_hegith, "num_hegith");
            this.num_hegith.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.num_hegith.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.num_hegith.Name = "num_hegith";
            this.num_hegith.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.num_hegith.ValueChanged += new System.EventHandler(this.num_hegith_ValueChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.Gray;
            this.label5.Name = "label5";
            // 
            // chbox_savezmp
            // 
            resources.ApplyResources(this.chbox_savezmp, "chbox_savezmp");
            this.chbox_savezmp.Checked = true;
            this.chbox_savezmp.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbox_savezmp.Name = "chbox_savezmp";
            this.chbox_savezmp.UseVisualStyleBackColor = true;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.slb_state,
            this.pbar});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            // 
            // slb_state
            // 
            resources.ApplyResources(this.slb_state, "slb_state");
            this.slb_state.Name = "slb_state";
            // 
            // pbar
            // 
            resources.ApplyResources(this.pbar, "pbar");
            this.pbar.Name = "pbar";
            // 
            // btn_cancel
            // 
            resources.ApplyResources(this.btn_cancel, "btn_cancel");
            this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_cancel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.UseVisualStyleBackColor = true;
            // 
            // btn_OK
            // 
            resources.ApplyResources(this.btn_OK, "btn_OK");
            this.btn_OK.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.Gray;
            this.label6.Name = "label6";
            // 
            // tbox_save
            // 
            resources.ApplyResources(this.tbox_save, "tbox_save");
            this.tbox_save.Name = "tbox_save";
            // 
            // btn_change
            // 
            resources.ApplyResources(this.btn_change, "btn_change");
            this.btn_change.Name = "btn_change";
            this.btn_change.UseVisualStyleBackColor = true;
            this.btn_change.Click += new System.EventHandler(this.btn_change_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cm_Clear,
            this.CM_SetNo,
            this.toolStripSeparator1,
            this.CM_Export});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // cm_Clear
            // 
            this.cm_Clear.Name = "cm_Clear";
            resources.ApplyResources(this.cm_Clear, "cm_Clear");
            this.cm_Clear.Click += new System.EventHandler(this.cm_Clear_Click);
            // 
            // CM_SetNo
            // 
            this.CM_SetNo.Name = "CM_SetNo";
            resources.ApplyResources(this.CM_SetNo, "CM_SetNo");
            this.CM_SetNo.Click += new System.EventHandler(this.CM_SetNo_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // CM_Export
            // 
            this.CM_Export.Name = "CM_Export";
            resources.ApplyResources(this.CM_Export, "CM_Export");
            this.CM_Export.Click += new System.EventHandler(this.CM_Export_Click);
            // 
            // lb_y
            // 
            resources.ApplyResources(this.lb_y, "lb_y");
            this.lb_y.Name = "lb_y";
            // 
            // chbox_saveimg
            // 
            resources.ApplyResources(this.chbox_saveimg, "chbox_saveimg");
            this.chbox_saveimg.Checked = true;
            this.chbox_saveimg.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbox_saveimg.Name = "chbox_saveimg";
            this.chbox_saveimg.UseVisualStyleBackColor = true;
            // 
            // cmbox_imageformat
            // 
            resources.ApplyResources(this.cmbox_imageformat, "cmbox_imageformat");
            this.cmbox_imageformat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbox_imageformat.FormattingEnabled = true;
            this.cmbox_imageformat.Items.AddRange(new object[] {
            resources.GetString("cmbox_imageformat.Items"),
            resources.GetString("cmbox_imageformat.Items1"),
            resources.GetString("cmbox_imageformat.Items2"),
            resources.GetString("cmbox_imageformat.Items3")});
            this.cmbox_imageformat.Name = "cmbox_imageformat";
            this.cmbox_imageformat.SelectedIndexChanged += new System.EventHandler(this.cmbox_imageformat_SelectedIndexChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.Name = "label7";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ForeColor = System.Drawing.Color.Black;
            this.label8.Name = "label8";
            // 
            // gbox_custom
            // 
            resources.ApplyResources(this.gbox_custom, "gbox_custom");
            this.gbox_custom.Controls.Add(this.num_col);
            this.gbox_custom.Controls.Add(this.label4);
            this.gbox_custom.Controls.Add(this.label1);
            this.gbox_custom.Controls.Add(this.label3);
            this.gbox_custom.Controls.Add(this.label2);
            this.gbox_custom.Controls.Add(this.num_row);
            this.gbox_custom.Controls.Add(this.num_width);
            this.gbox_custom.Controls.Add(this.num_hegith);
            this.gbox_custom.Name = "gbox_custom";
            this.gbox_custom.TabStop = false;
            // 
            // gbox_scale
            // 
            resources.ApplyResources(this.gbox_scale, "gbox_scale");
            this.gbox_scale.Controls.Add(this.tbox_customizescale);
            this.gbox_scale.Controls.Add(this.cmbox_existscale);
            this.gbox_scale.Controls.Add(this.rbth_customscale);
            this.gbox_scale.Controls.Add(this.rbtn_exitscale);
            this.gbox_scale.Controls.Add(this.label11);
            this.gbox_scale.Name = "gbox_scale";
            this.gbox_scale.TabStop = false;
            // 
            // tbox_customizescale
            // 
            resources.ApplyResources(this.tbox_customizescale, "tbox_customizescale");
            this.tbox_customizescale.Name = "tbox_customizescale";
            // 
            // cmbox_existscale
            // 
            this.cmbox_existscale.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbox_existscale.FormattingEnabled = true;
            this.cmbox_existscale.Items.AddRange(new object[] {
            resources.GetString("cmbox_existscale.Items"),
            resources.GetString("cmbox_existscale.Items1"),
            resources.GetString("cmbox_existscale.Items2"),
            resources.GetString("cmbox_existscale.Items3"),
            resources.GetString("cmbox_existscale.Items4"),
            resources.GetString("cmbox_existscale.Items5"),
            resources.GetString("cmbox_existscale.Items6"),
            resources.GetString("cmbox_existscale.Items7"),
            resources.GetString("cmbox_existscale.Items8"),
            resources.GetString("cmbox_existscale.Items9")});
            resources.ApplyResources(this.cmbox_existscale, "cmbox_existscale");
            this.cmbox_existscale.Name = "cmbox_existscale";
            // 
            // rbth_customscale
            // 
            resources.ApplyResources(this.rbth_customscale, "rbth_customscale");
            this.rbth_customscale.Name = "rbth_customscale";
            this.rbth_customscale.UseVisualStyleBackColor = true;
            // 
            // rbtn_exitscale
            // 
            resources.ApplyResources(this.rbtn_exitscale, "rbtn_exitscale");
            this.rbtn_exitscale.Checked = true;
            this.rbtn_exitscale.Name = "rbtn_exitscale";
            this.rbtn_exitscale.TabStop = true;
            this.rbtn_exitscale.UseVisualStyleBackColor = true;
            this.rbtn_exitscale.CheckedChanged += new System.EventHandler(this.rbtn_exitscale_CheckedChanged);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.Black;
            this.label11.Name = "label11";
            // 
            // rbtn_customize
            // 
            resources.ApplyResources(this.rbtn_customize, "rbtn_customize");
            this.rbtn_customize.Checked = true;
            this.rbtn_customize.Name = "rbtn_customize";
            this.rbtn_customize.TabStop = true;
            this.rbtn_customize.UseVisualStyleBackColor = true;
            this.rbtn_customize.CheckedChanged += new System.EventHandler(this.rbtn_customize_CheckedChanged);
            // 
            // rbtn_sacle
            // 
            resources.ApplyResources(this.rbtn_sacle, "rbtn_sacle");
            this.rbtn_sacle.Name = "rbtn_sacle";
            this.rbtn_sacle.UseVisualStyleBackColor = true;
            // 
            // mySeparatorLine3
            // 
            resources.ApplyResources(this.mySeparatorLine3, "mySeparatorLine3");
            this.mySeparatorLine3.BeHorization = false;
            this.mySeparatorLine3.Name = "mySeparatorLine3";
            // 
            // mySeparatorLine1
            // 
            resources.ApplyResources(this.mySeparatorLine1, "mySeparatorLine1");
            this.mySeparatorLine1.BeHorization = false;
            this.mySeparatorLine1.Name = "mySeparatorLine1";
            // 
            // mySeparatorLine6
            // 
            resources.ApplyResources(this.mySeparatorLine6, "mySeparatorLine6");
            this.mySeparatorLine6.BeHorization = true;
            this.mySeparatorLine6.Name = "mySeparatorLine6";
            // 
            // lb_x
            // 
            this.lb_x.Angle = -90F;
            this.lb_x.BHorization = false;
            resources.ApplyResources(this.lb_x, "lb_x");
            this.lb_x.Name = "lb_x";
            this.lb_x.StartX = -150F;
            this.lb_x.StartY = 0F;
            this.lb_x.Value = "";
            // 
            // pn_canvas
            // 
            this.pn_canvas.AllowDrop = true;
            resources.ApplyResources(this.pn_canvas, "pn_canvas");
            this.pn_canvas.BackColor = System.Drawing.Color.White;
            this.pn_canvas.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pn_canvas.ContextMenuStrip = this.contextMenuStrip1;
            this.pn_canvas.Controls.Add(this.myScale1);
            this.pn_canvas.Name = "pn_canvas";
            this.pn_canvas.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pn_canvas_MouseMove);
            this.pn_canvas.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pn_canvas_MouseDown);
            this.pn_canvas.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pn_canvas_MouseUp);
            // 
            // myScale1
            // 
            resources.ApplyResources(this.myScale1, "myScale1");
            this.myScale1.BackColor = System.Drawing.Color.Transparent;
            this.myScale1.MaximumSize = new System.Drawing.Size(100, 27);
            this.myScale1.MinimumSize = new System.Drawing.Size(100, 27);
            this.myScale1.Name = "myScale1";
            this.myScale1.ScaleText = "";
            this.myScale1.TabStop = false;
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // FrmV2G
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.button1);
            this.Controls.Add(this.mySeparatorLine3);
            this.Controls.Add(this.rbtn_sacle);
            this.Controls.Add(this.rbtn_customize);
            this.Controls.Add(this.gbox_scale);
            this.Controls.Add(this.gbox_custom);
            this.Controls.Add(this.lb_y);
            this.Controls.Add(this.lb_x);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.tbox_save);
            this.Controls.Add(this.cmbox_imageformat);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.btn_change);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.mySeparatorLine1);
            this.Controls.Add(this.pn_canvas);
            this.Controls.Add(this.mySeparatorLine6);
            this.Controls.Add(this.chbox_savezmp);
            this.Controls.Add(this.chbox_saveimg);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FrmV2G";
            ((System.ComponentModel.ISupportInitialize)(this.num_row)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_col)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_width)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_hegith)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.gbox_custom.ResumeLayout(false);
            this.gbox_custom.PerformLayout();
            this.gbox_scale.ResumeLayout(false);
            this.gbox_scale.PerformLayout();
            this.pn_canvas.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.myScale1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public MyPanel pn_canvas;
        private MyScale myScale1;
        private QUADATIA_GIS_File.MySeparatorLine mySeparatorLine6;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown num_col;
        private System.Windows.Forms.NumericUpDown num_row;
        private System.Windows.Forms.NumericUpDown num_hegith;
        private System.Windows.Forms.NumericUpDown num_width;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private QUADATIA_GIS_File.MySeparatorLine mySeparatorLine1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox chbox_savezmp;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel slb_state;
        private System.Windows.Forms.ToolStripProgressBar pbar;
        private System.Windows.Forms.Button btn_cancel;
        private System.Windows.Forms.Button btn_OK;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbox_save;
        private System.Windows.Forms.Button btn_change;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem cm_Clear;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label lb_y;
        private MyLable lb_x;
        private System.Windows.Forms.ToolStripMenuItem CM_SetNo;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.CheckBox chbox_saveimg;
        private System.Windows.Forms.ComboBox cmbox_imageformat;
        private QUADATIA_GIS_File.MySeparatorLine mySeparatorLine3;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.GroupBox gbox_custom;
        private System.Windows.Forms.GroupBox gbox_scale;
        private System.Windows.Forms.ComboBox cmbox_existscale;
        private System.Windows.Forms.TextBox tbox_customizescale;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.RadioButton rbtn_customize;
        private System.Windows.Forms.RadioButton rbtn_sacle;
        private System.Windows.Forms.RadioButton rbth_customscale;
        private System.Windows.Forms.RadioButton rbtn_exitscale;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem CM_Export;
        private System.Windows.Forms.Button button1;
    }
}
