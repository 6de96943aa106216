namespace QUADATIA.CustomizeFormat
{
    partial class PowerManagerForm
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
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.M_Operation = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Operation_Add = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Operation_Delect = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.M_Operation_State = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.M_Operation_Fix = new System.Windows.Forms.ToolStripMenuItem();
            this.M_Operation_FixAdmin = new System.Windows.Forms.ToolStripMenuItem();
            this.lv_users = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.CM_State = new System.Windows.Forms.ToolStripMenuItem();
            this.CM_ChangePassword = new System.Windows.Forms.ToolStripMenuItem();
            this.CM_Delect = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.menuStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.M_Operation});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(380, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // M_Operation
            // 
            this.M_Operation.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.M_Operation_Add,
            this.M_Operation_Delect,
            this.toolStripMenuItem1,
            this.M_Operation_State,
            this.toolStripSeparator1,
            this.M_Operation_Fix,
            this.M_Operation_FixAdmin});
            this.M_Operation.Name = "M_Operation";
            this.M_Operation.Size = new System.Drawing.Size(59, 20);
            this.M_Operation.Text = "操作(&O)";
            // 
            // M_Operation_Add
            // 
            this.M_Operation_Add.Name = "M_Operation_Add";
            this.M_Operation_Add.Size = new System.Drawing.Size(154, 22);
            this.M_Operation_Add.Text = "添加用户";
            this.M_Operation_Add.Click += new System.EventHandler(this.M_Operation_Add_Click);
            // 
            // M_Operation_Delect
            // 
            this.M_Operation_Delect.Name = "M_Operation_Delect";
            this.M_Operation_Delect.Size = new System.Drawing.Size(154, 22);
            this.M_Operation_Delect.Text = "删除用户";
            this.M_Operation_Delect.Click += new System.EventHandler(this.M_Operation_Delect_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(151, 6);
            // 
            // M_Operation_State
            // 
            this.M_Operation_State.Name = "M_Operation_State";
            this.M_Operation_State.Size = new System.Drawing.Size(154, 22);
            this.M_Operation_State.Text = "启用";
            this.M_Operation_State.Click += new System.EventHandler(this.M_Operation_State_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(151, 6);
            // 
            // M_Operation_Fix
            // 
            this.M_Operation_Fix.Name = "M_Operation_Fix";
            this.M_Operation_Fix.Size = new System.Drawing.Size(154, 22);
            this.M_Operation_Fix.Text = "修改密码";
            this.M_Operation_Fix.Click += new System.EventHandler(this.M_Operation_Fix_Click);
            // 
            // M_Operation_FixAdmin
            // 
            this.M_Operation_FixAdmin.Name = "M_Operation_FixAdmin";
            this.M_Operation_FixAdmin.Size = new System.Drawing.Size(154, 22);
            this.M_Operation_FixAdmin.Text = "修改管理员信息";
            this.M_Operation_FixAdmin.Click += new System.EventHandler(this.M_Operation_FixAdmin_Click);
            // 
            // lv_users
            // 
            this.lv_users.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader3,
            this.columnHeader2});
            this.lv_users.ContextMenuStrip = this.contextMenuStrip1;
            this.lv_users.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lv_users.FullRowSelect = true;
            this.lv_users.GridLines = true;
            this.lv_users.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lv_users.Location = new System.Drawing.Point(0, 24);
            this.lv_users.Name = "lv_users";
            this.lv_users.Size = new System.Drawing.Size(380, 202);
            this.lv_users.SmallImageList = this.imageList1;
            this.lv_users.TabIndex = 1;
            this.lv_users.UseCompatibleStateImageBehavior = false;
            this.lv_users.View = System.Windows.Forms.View.Details;
            this.lv_users.SelectedIndexChanged += new System.EventHandler(this.lv_users_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "用户名";
            this.columnHeader1.Width = 101;
            // 
            // columnHeader3
            // 
            this.columnHeader3.DisplayIndex = 2;
            this.columnHeader3.Text = "权限";
            this.columnHeader3.Width = 71;
            // 
            // columnHeader2
            // 
            this.columnHeader2.DisplayIndex = 1;
            this.columnHeader2.Text = "状态";
            this.columnHeader2.Width = 65;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CM_State,
            this.CM_ChangePassword,
            this.CM_Delect});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(119, 70);
            // 
            // CM_State
            // 
            this.CM_State.Name = "CM_State";
            this.CM_State.Size = new System.Drawing.Size(118, 22);
            this.CM_State.Text = "启用";
            this.CM_State.Click += new System.EventHandler(this.M_Operation_State_Click);
            // 
            // CM_ChangePassword
            // 
            this.CM_ChangePassword.Name = "CM_ChangePassword";
            this.CM_ChangePassword.Size = new System.Drawing.Size(118, 22);
            this.CM_ChangePassword.Text = "修改密码";
            this.CM_ChangePassword.Click += new System.EventHandler(this.M_Operation_Fix_Click);
            // 
            // CM_Delect
            // 
            this.CM_Delect.Name = "CM_Delect";
            this.CM_Delect.Size = new System.Drawing.Size(118, 22);
            this.CM_Delect.Text = "删除用户";
            this.CM_Delect.Click += new System.EventHandler(this.M_Operation_Delect_Click);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(1, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // PowerManagerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(249)))), ((int)(((byte)(254)))));
            this.ClientSize = new System.Drawing.Size(380, 226);
            this.Controls.Add(this.lv_users);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "PowerManagerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "用户权限管理";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem M_Operation;
        private System.Windows.Forms.ToolStripMenuItem M_Operation_Add;
        private System.Windows.Forms.ToolStripMenuItem M_Operation_Delect;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem M_Operation_Fix;
        private System.Windows.Forms.ListView lv_users;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ToolStripMenuItem M_Operation_State;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem CM_State;
        private System.Windows.Forms.ToolStripMenuItem CM_ChangePassword;
        private System.Windows.Forms.ToolStripMenuItem CM_Delect;
        private System.Windows.Forms.ToolStripMenuItem M_Operation_FixAdmin;
        private System.Windows.Forms.ImageList imageList1;
    }
}
