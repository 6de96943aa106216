namespace CalviRa
{
    partial class ExportSomeEntityCardForm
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
            this.lb_state = new System.Windows.Forms.Label();
            this.pb_state = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // lb_state
            // 
            this.lb_state.AutoSize = true;
            this.lb_state.Location = new System.Drawing.Point(10, 11);
            this.lb_state.Name = "lb_state";
            this.lb_state.Size = new System.Drawing.Size(167, 12);
            this.lb_state.TabIndex = 0;
            this.lb_state.Text = "正在创建Excel文件,请稍候...";
            // 
            // pb_state
            // 
            this.pb_state.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pb_state.Location = new System.Drawing.Point(0, 32);
            this.pb_state.Name = "pb_state";
            this.pb_state.Size = new System.Drawing.Size(331, 14);
            this.pb_state.TabIndex = 1;
            // 
            // ExportSomeEntityCardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(249)))), ((int)(((byte)(254)))));
            this.ClientSize = new System.Drawing.Size(331, 46);
            this.ControlBox = false;
            this.Controls.Add(this.pb_state);
            this.Controls.Add(this.lb_state);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ExportSomeEntityCardForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "导出所选实体地块名片";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lb_state;
        private System.Windows.Forms.ProgressBar pb_state;
    }
}
