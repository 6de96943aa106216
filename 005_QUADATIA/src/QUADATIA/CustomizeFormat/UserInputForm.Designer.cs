namespace QUADATIA.CustomizeFormat
{
    partial class UserInputForm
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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lb_oldPassword = new System.Windows.Forms.Label();
            this.tbox_name = new System.Windows.Forms.TextBox();
            this.tbox_password = new System.Windows.Forms.TextBox();
            this.tbox_oldPassword = new System.Windows.Forms.TextBox();
            this.btn_ok = new System.Windows.Forms.Button();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(30, 18);
            this.label1.Name = "label1";
            this.label1.Text = "用户名:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(42, 51);
            this.label2.Name = "label2";
            this.label2.Text = "密码:";
            // 
            // lb_oldPassword
            // 
            this.lb_oldPassword.AutoSize = true;
            this.lb_oldPassword.Location = new System.Drawing.Point(6, 84);
            this.lb_oldPassword.Name = "lb_oldPassword";
            this.lb_oldPassword.Text = "旧管理员密码:";
            // 
            // tbox_name
            // 
            this.tbox_name.Location = new System.Drawing.Point(92, 15);
            this.tbox_name.MaxLength = 30;
            this.tbox_name.Name = "tbox_name";
            this.tbox_name.Size = new System.Drawing.Size(160, 21);
            this.tbox_name.TabIndex = 0;
            // 
            // tbox_password
            // 
            this.tbox_password.Location = new System.Drawing.Point(92, 48);
            this.tbox_password.MaxLength = 12;
            this.tbox_password.Name = "tbox_password";
            this.tbox_password.PasswordChar = '*';
            this.tbox_password.Size = new System.Drawing.Size(160, 21);
            this.tbox_password.TabIndex = 1;
            // 
            // tbox_oldPassword
            // 
            this.tbox_oldPassword.Location = new System.Drawing.Point(92, 81);
            this.tbox_oldPassword.MaxLength = 12;
            this.tbox_oldPassword.Name = "tbox_oldPassword";
            this.tbox_oldPassword.PasswordChar = '*';
            this.tbox_oldPassword.Size = new System.Drawing.Size(160, 21);
            this.tbox_oldPassword.TabIndex = 2;
            // 
            // btn_ok
            // 
            this.btn_ok.Location = new System.Drawing.Point(96, 118);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(75, 25);
            this.btn_ok.TabIndex = 3;
            this.btn_ok.Text = "确 定";
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // btn_cancel
            // 
            this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_cancel.Location = new System.Drawing.Point(177, 118);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(75, 25);
            this.btn_cancel.TabIndex = 4;
            this.btn_cancel.Text = "取 消";
            // 
            // UserInputForm
            // 
            this.AcceptButton = this.btn_ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(249)))), ((int)(((byte)(254)))));
            this.CancelButton = this.btn_cancel;
            this.ClientSize = new System.Drawing.Size(270, 156);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lb_oldPassword);
            this.Controls.Add(this.tbox_name);
            this.Controls.Add(this.tbox_password);
            this.Controls.Add(this.tbox_oldPassword);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.btn_cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "UserInputForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "添加用户";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lb_oldPassword;
        private System.Windows.Forms.TextBox tbox_name;
        private System.Windows.Forms.TextBox tbox_password;
        private System.Windows.Forms.TextBox tbox_oldPassword;
        private System.Windows.Forms.Button btn_ok;
        private System.Windows.Forms.Button btn_cancel;
    }
}
