namespace QUADATIA.CustomizeFormat
{
    partial class LogInForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogInForm));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbox_password = new System.Windows.Forms.TextBox();
            this.btn_logon = new System.Windows.Forms.Button();
            this.cbox_user = new System.Windows.Forms.ComboBox();
            this.btn_exit = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btn_delect = new System.Windows.Forms.Button();
            this.chBox_name = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.Blue;
            this.label1.Location = new System.Drawing.Point(126, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "用户名:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.Blue;
            this.label2.Location = new System.Drawing.Point(138, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "密码:";
            // 
            // tbox_password
            // 
            this.tbox_password.Location = new System.Drawing.Point(178, 51);
            this.tbox_password.MaxLength = 12;
            this.tbox_password.Name = "tbox_password";
            this.tbox_password.PasswordChar = '*';
            this.tbox_password.Size = new System.Drawing.Size(155, 21);
            this.tbox_password.TabIndex = 1;
            // 
            // btn_logon
            // 
            this.btn_logon.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btn_logon.FlatAppearance.BorderColor = System.Drawing.Color.Blue;
            this.btn_logon.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_logon.Location = new System.Drawing.Point(169, 134);
            this.btn_logon.Name = "btn_logon";
            this.btn_logon.Size = new System.Drawing.Size(75, 31);
            this.btn_logon.TabIndex = 2;
            this.btn_logon.Text = "登 录";
            this.btn_logon.UseVisualStyleBackColor = true;
            this.btn_logon.Click += new System.EventHandler(this.btn_logon_Click);
            // 
            // cbox_user
            // 
            this.cbox_user.FormattingEnabled = true;
            this.cbox_user.Location = new System.Drawing.Point(180, 15);
            this.cbox_user.Name = "cbox_user";
            this.cbox_user.Size = new System.Drawing.Size(152, 20);
            this.cbox_user.TabIndex = 0;
            // 
            // btn_exit
            // 
            this.btn_exit.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btn_exit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_exit.FlatAppearance.BorderColor = System.Drawing.Color.Blue;
            this.btn_exit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_exit.Location = new System.Drawing.Point(263, 134);
            this.btn_exit.Name = "btn_exit";
            this.btn_exit.Size = new System.Drawing.Size(75, 31);
            this.btn_exit.TabIndex = 3;
            this.btn_exit.Text = "退 出";
            this.btn_exit.UseVisualStyleBackColor = true;
            this.btn_exit.Click += new System.EventHandler(this.btn_exit_Click);
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.BackColor = System.Drawing.Color.Gray;
            this.label3.Location = new System.Drawing.Point(-7, 116);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(369, 1);
            this.label3.TabIndex = 4;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.BackColor = System.Drawing.Color.Gainsboro;
            this.label4.Location = new System.Drawing.Point(-7, 115);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(369, 1);
            this.label4.TabIndex = 4;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(8, 8);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(100, 100);
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            // 
            // btn_delect
            // 
            this.btn_delect.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btn_delect.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.btn_delect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_delect.Location = new System.Drawing.Point(12, 134);
            this.btn_delect.Name = "btn_delect";
            this.btn_delect.Size = new System.Drawing.Size(75, 31);
            this.btn_delect.TabIndex = 5;
            this.btn_delect.Text = "删除用户名";
            this.btn_delect.UseVisualStyleBackColor = true;
            this.btn_delect.Click += new System.EventHandler(this.btn_delect_Click);
            // 
            // chBox_name
            // 
            this.chBox_name.AutoSize = true;
            this.chBox_name.Checked = true;
            this.chBox_name.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chBox_name.Location = new System.Drawing.Point(226, 87);
            this.chBox_name.Name = "chBox_name";
            this.chBox_name.Size = new System.Drawing.Size(108, 16);
            this.chBox_name.TabIndex = 4;
            this.chBox_name.Text = "记住当前用户名";
            this.chBox_name.UseVisualStyleBackColor = true;
            // 
            // LogInForm
            // 
            this.AcceptButton = this.btn_logon;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(249)))), ((int)(((byte)(254)))));
            this.CancelButton = this.btn_exit;
            this.ClientSize = new System.Drawing.Size(350, 182);
            this.Controls.Add(this.chBox_name);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbox_user);
            this.Controls.Add(this.btn_exit);
            this.Controls.Add(this.btn_delect);
            this.Controls.Add(this.btn_logon);
            this.Controls.Add(this.tbox_password);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "LogInForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "税务系统登录";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbox_password;
        private System.Windows.Forms.Button btn_logon;
        private System.Windows.Forms.ComboBox cbox_user;
        private System.Windows.Forms.Button btn_exit;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button btn_delect;
        private System.Windows.Forms.CheckBox chBox_name;
    }
}
