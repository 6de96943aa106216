namespace QUADATIA.CustomizeFormat
{
    partial class ConnectSQLServerForm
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
            this.gbox_connect = new System.Windows.Forms.GroupBox();
            this.tbox_pwd = new System.Windows.Forms.TextBox();
            this.tbox_userID = new System.Windows.Forms.TextBox();
            this.iptbox = new QUADATIA.ComponentsForm.MyIPTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btn_connect = new System.Windows.Forms.Button();
            this.gbox_serverResult = new System.Windows.Forms.GroupBox();
            this.chbox_notime = new System.Windows.Forms.CheckBox();
            this.chbox_selectall = new System.Windows.Forms.CheckBox();
            this.dtp_end = new System.Windows.Forms.DateTimePicker();
            this.dtp_start = new System.Windows.Forms.DateTimePicker();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lv_tables = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.btn_checkTable = new System.Windows.Forms.Button();
            this.btn_download = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.pb = new System.Windows.Forms.ToolStripProgressBar();
            this.tsb_State = new System.Windows.Forms.ToolStripStatusLabel();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.gbox_table = new System.Windows.Forms.GroupBox();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.gbox_connect.SuspendLayout();
            this.gbox_serverResult.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.gbox_table.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // gbox_connect
            // 
            this.gbox_connect.Controls.Add(this.tbox_pwd);
            this.gbox_connect.Controls.Add(this.tbox_userID);
            this.gbox_connect.Controls.Add(this.iptbox);
            this.gbox_connect.Controls.Add(this.label3);
            this.gbox_connect.Controls.Add(this.label2);
            this.gbox_connect.Controls.Add(this.label1);
            this.gbox_connect.Location = new System.Drawing.Point(14, 10);
            this.gbox_connect.Name = "gbox_connect";
            this.gbox_connect.Size = new System.Drawing.Size(288, 114);
            this.gbox_connect.TabIndex = 0;
            this.gbox_connect.TabStop = false;
            this.gbox_connect.Text = "服务器连接设置:";
            // 
            // tbox_pwd
            // 
            this.tbox_pwd.Location = new System.Drawing.Point(100, 81);
            this.tbox_pwd.Name = "tbox_pwd";
            this.tbox_pwd.PasswordChar = '*';
            this.tbox_pwd.Size = new System.Drawing.Size(100, 21);
            this.tbox_pwd.TabIndex = 2;
            // 
            // tbox_userID
            // 
            this.tbox_userID.Location = new System.Drawing.Point(100, 53);
            this.tbox_userID.Name = "tbox_userID";
            this.tbox_userID.Size = new System.Drawing.Size(100, 21);
            this.tbox_userID.TabIndex = 1;
            this.tbox_userID.Text = "sa";
            // 
            // iptbox
            // 
            this.iptbox.Location = new System.Drawing.Point(100, 24);
            this.iptbox.Name = "iptbox";
            this.iptbox.Size = new System.Drawing.Size(100, 21);
            this.iptbox.TabIndex = 0;
            this.iptbox.Text = "192.168.0  .10 ";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(47, 84);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(47, 12);
            this.label3.TabIndex = 0;
            this.label3.Text = "密  码:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(47, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(47, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "用户名:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "服务器IP地址:";
            // 
            // btn_connect
            // 
            this.btn_connect.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.btn_connect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_connect.Location = new System.Drawing.Point(226, 34);
            this.btn_connect.Name = "btn_connect";
            this.btn_connect.Size = new System.Drawing.Size(61, 23);
            this.btn_connect.TabIndex = 3;
            this.btn_connect.Text = "连 接";
            this.btn_connect.UseVisualStyleBackColor = true;
            this.btn_connect.Click += new System.EventHandler(this.btn_connect_Click);
            // 
            // gbox_serverResult
            // 
            this.gbox_serverResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.gbox_serverResult.Controls.Add(this.chbox_notime);
            this.gbox_serverResult.Controls.Add(this.chbox_selectall);
            this.gbox_serverResult.Controls.Add(this.dtp_end);
            this.gbox_serverResult.Controls.Add(this.dtp_start);
            this.gbox_serverResult.Controls.Add(this.label6);
            this.gbox_serverResult.Controls.Add(this.label5);
            this.gbox_serverResult.Controls.Add(this.lv_tables);
            this.gbox_serverResult.Controls.Add(this.btn_checkTable);
            this.gbox_serverResult.Controls.Add(this.btn_download);
            this.gbox_serverResult.Enabled = false;
            this.gbox_serverResult.Location = new System.Drawing.Point(15, 135);
            this.gbox_serverResult.Name = "gbox_serverResult";
            this.gbox_serverResult.Size = new System.Drawing.Size(287, 336);
            this.gbox_serverResult.TabIndex = 1;
            this.gbox_serverResult.TabStop = false;
            this.gbox_serverResult.Text = "服务器数据表:";
            // 
            // chbox_notime
            // 
            this.chbox_notime.AutoSize = true;
            this.chbox_notime.Location = new System.Drawing.Point(17, 83);
            this.chbox_notime.Name = "chbox_notime";
            this.chbox_notime.Size = new System.Drawing.Size(144, 16);
            this.chbox_notime.TabIndex = 9;
            this.chbox_notime.Text = "导出不包含时间的记录";
            this.chbox_notime.UseVisualStyleBackColor = true;
            // 
            // chbox_selectall
            // 
            this.chbox_selectall.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chbox_selectall.AutoSize = true;
            this.chbox_selectall.Location = new System.Drawing.Point(11, 316);
            this.chbox_selectall.Name = "chbox_selectall";
            this.chbox_selectall.Size = new System.Drawing.Size(90, 16);
            this.chbox_selectall.TabIndex = 8;
            this.chbox_selectall.Text = "全选/全取消";
            this.chbox_selectall.UseVisualStyleBackColor = true;
            this.chbox_selectall.CheckedChanged += new System.EventHandler(this.chbox_selectall_CheckedChanged);
            // 
            // dtp_end
            // 
            this.dtp_end.Location = new System.Drawing.Point(74, 54);
            this.dtp_end.Name = "dtp_end";
            this.dtp_end.Size = new System.Drawing.Size(111, 21);
            this.dtp_end.TabIndex = 6;
            this.dtp_end.ValueChanged += new System.EventHandler(this.dtp_end_ValueChanged);
            // 
            // dtp_start
            // 
            this.dtp_start.Location = new System.Drawing.Point(74, 24);
            this.dtp_start.Name = "dtp_start";
            this.dtp_start.Size = new System.Drawing.Size(111, 21);
            this.dtp_start.TabIndex = 5;
            this.dtp_start.ValueChanged += new System.EventHandler(this.dtp_start_ValueChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(13, 57);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(59, 12);
            this.label6.TabIndex = 4;
            this.label6.Text = "结束时间:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(13, 30);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(59, 12);
            this.label5.TabIndex = 4;
            this.label5.Text = "起始时间:";
            // 
            // lv_tables
            // 
            this.lv_tables.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lv_tables.CheckBoxes = true;
            this.lv_tables.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lv_tables.FullRowSelect = true;
            this.lv_tables.GridLines = true;
            this.lv_tables.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lv_tables.HideSelection = false;
            this.lv_tables.Location = new System.Drawing.Point(11, 105);
            this.lv_tables.MultiSelect = false;
            this.lv_tables.Name = "lv_tables";
            this.lv_tables.Size = new System.Drawing.Size(261, 206);
            this.lv_tables.TabIndex = 0;
            this.lv_tables.UseCompatibleStateImageBehavior = false;
            this.lv_tables.View = System.Windows.Forms.View.Details;
            this.lv_tables.SelectedIndexChanged += new System.EventHandler(this.lv_tables_SelectedIndexChanged);
            this.lv_tables.DoubleClick += new System.EventHandler(this.lv_tables_DoubleClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "是否导出";
            this.columnHeader1.Width = 64;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "数据表";
            this.columnHeader2.Width = 143;
            // 
            // btn_checkTable
            // 
            this.btn_checkTable.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.btn_checkTable.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_checkTable.Location = new System.Drawing.Point(195, 79);
            this.btn_checkTable.Name = "btn_checkTable";
            this.btn_checkTable.Size = new System.Drawing.Size(77, 23);
            this.btn_checkTable.TabIndex = 2;
            this.btn_checkTable.Text = "查看/刷新";
            this.btn_checkTable.UseVisualStyleBackColor = true;
            this.btn_checkTable.Click += new System.EventHandler(this.btn_checkTable_Click);
            // 
            // btn_download
            // 
            this.btn_download.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.btn_download.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_download.Location = new System.Drawing.Point(195, 23);
            this.btn_download.Name = "btn_download";
            this.btn_download.Size = new System.Drawing.Size(77, 23);
            this.btn_download.TabIndex = 2;
            this.btn_download.Text = "导出Excel";
            this.btn_download.UseVisualStyleBackColor = true;
            this.btn_download.Click += new System.EventHandler(this.btn_download_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pb,
            this.tsb_State});
            this.statusStrip1.Location = new System.Drawing.Point(0, 479);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.statusStrip1.Size = new System.Drawing.Size(700, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // pb
            // 
            this.pb.AutoSize = false;
            this.pb.Name = "pb";
            this.pb.Size = new System.Drawing.Size(200, 16);
            this.pb.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.pb.Visible = false;
            // 
            // tsb_State
            // 
            this.tsb_State.Name = "tsb_State";
            this.tsb_State.Size = new System.Drawing.Size(0, 17);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Enabled = false;
            this.btn_Cancel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.btn_Cancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_Cancel.Location = new System.Drawing.Point(226, 65);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(61, 23);
            this.btn_Cancel.TabIndex = 2;
            this.btn_Cancel.Text = "取 消";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // gbox_table
            // 
            this.gbox_table.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbox_table.Controls.Add(this.dataGridView1);
            this.gbox_table.Location = new System.Drawing.Point(317, 10);
            this.gbox_table.Name = "gbox_table";
            this.gbox_table.Size = new System.Drawing.Size(371, 461);
            this.gbox_table.TabIndex = 3;
            this.gbox_table.TabStop = false;
            this.gbox_table.Text = "数据表内容:";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.BackgroundColor = System.Drawing.Color.FromArgb(227, 249, 254);
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(3, 17);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.Size = new System.Drawing.Size(365, 441);
            this.dataGridView1.TabIndex = 0;
            // 
            // ConnectSQLServerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(227, 249, 254);
            this.ClientSize = new System.Drawing.Size(700, 501);
            this.Controls.Add(this.btn_connect);
            this.Controls.Add(this.gbox_table);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.gbox_serverResult);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.gbox_connect);
            this.Name = "ConnectSQLServerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "服务器连接";
            this.gbox_connect.ResumeLayout(false);
            this.gbox_connect.PerformLayout();
            this.gbox_serverResult.ResumeLayout(false);
            this.gbox_serverResult.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.gbox_table.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox gbox_connect;
        private System.Windows.Forms.Label label1;
        private QUADATIA.ComponentsForm.MyIPTextBox iptbox;
        private System.Windows.Forms.Button btn_connect;
        private System.Windows.Forms.TextBox tbox_pwd;
        private System.Windows.Forms.TextBox tbox_userID;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox gbox_serverResult;
        private System.Windows.Forms.ListView lv_tables;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Button btn_download;
        private System.Windows.Forms.DateTimePicker dtp_end;
        private System.Windows.Forms.DateTimePicker dtp_start;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripProgressBar pb;
        private System.Windows.Forms.ToolStripStatusLabel tsb_State;
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.CheckBox chbox_selectall;
        private System.Windows.Forms.Button btn_checkTable;
        private System.Windows.Forms.GroupBox gbox_table;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.CheckBox chbox_notime;
    }
}
