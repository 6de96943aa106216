/*
 * Shows a small progress dialog while ObriLor.CreateXExcel writes an Excel file from the given
 * vector layer to the save path on a background thread. Progress events raised by the export are
 * posted to the UI thread through the UpdateProgressed delegate. When the export finishes, the
 * delegate is switched to EndUpdated, which closes the dialog with OK, or with Cancel if the
 * export threw.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using ZenroLor;


namespace ObriLor
{
    public class ExportPELVABEXCard : System.Windows.Forms.Form
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components;

        private Label lb_state;
        private ProgressBar pb_state;
        private bool isOK = true;
        List<XArea> liAreas = new List<XArea>();
        List<string[]> liProperties = new List<string[]>();
        private string m_SavePath = "";
        private VectorLayer m_GXLQVL;

        /// <summary>
        /// Only stores the inputs. The export starts in OnShown, once the form is visible.
        /// </summary>
        public ExportPELVABEXCard(string savePath, VectorLayer gxLQVL)
        {
            InitializeComponent();
            this.Text = "生成林权信息卡";
            m_SavePath = savePath;
            m_GXLQVL = gxLQVL;
        }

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

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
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
            this.pb_state.Dock = DockStyle.Bottom;
            this.pb_state.Location = new System.Drawing.Point(0, 32);
            this.pb_state.Name = "pb_state";
            this.pb_state.Size = new System.Drawing.Size(331, 14);
            this.pb_state.TabIndex = 1;
            // 
            // ExportSomeEntityCardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(227, 249, 254);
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

        delegate void UpdateProgressHandle(int value, string text);

        /// <summary>
        /// Points to UpdateProgress during the export and to EndUpdated after it, so it must be
        /// replaced before the final BeginInvoke.
        /// </summary>
        private UpdateProgressHandle UpdateProgressed;

        private void UpdateProgress(int value, string text)
        {
            // Setting a Value above Maximum (100 by default) would throw, so such updates are
            // dropped along with their text.
            if (value <= pb_state.Maximum)
            {
                pb_state.Value = value;
                lb_state.Text = text;
            }
        }

        private void EndUpdated(int value, string text)
        {
            pb_state.Value = 0;
            lb_state.Text = "";
            // Setting DialogResult closes a modally shown form, returning OK or Cancel to the
            // caller.
            if (isOK)
            {
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Moves the dialog 70 pixels above the screen-centred position set by StartPosition.
            this.Top -= 70;
            try
            {
                UpdateProgressed = new UpdateProgressHandle(UpdateProgress);
                ObriLor pelvaBex = new ObriLor();
                pelvaBex.UpdateStated += new ObriLor.UpdateStatedHandle(beldaVan_UpdateStated);                
                pelvaBex.AppPath = Application.StartupPath;                
                Thread f = new Thread(delegate()
                {
                    // Any UI culture other than zh-CN becomes en-us for this worker thread, which
                    // affects culture-dependent work inside the export.
                    if (Thread.CurrentThread.CurrentUICulture.Name != "zh-CN")
                    {
                        Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-us");
                    }
                    try
                    {
                        pelvaBex.CreateXExcel(m_SavePath, m_GXLQVL);
                        isOK = true;
                        
                    }
                    catch
                    {
                        isOK = false;
                    }
                    UpdateProgressed = new UpdateProgressHandle(EndUpdated);
                    // BeginInvoke runs EndUpdated on the UI thread, since controls cannot be
                    // touched from this worker thread.
                    this.BeginInvoke(UpdateProgressed, 0, "");
                });
                f.Start();
            }
            catch
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Raised on the worker thread. BeginInvoke queues the update for the UI thread without
        /// blocking the export.
        /// </summary>
        void beldaVan_UpdateStated(int state, string text)
        {
            this.BeginInvoke(UpdateProgressed, state, text);
        }
    }
}
