/*
 * A small topmost progress dialog runs BeldaVan.CreateXExcel on a background thread once it is
 * shown, passing it the save path and eight vector layers. Progress events raised by that export
 * are posted to the UI thread through the UpdateProgressed field, which updates the bar and label.
 * When the export returns or throws, the worker records the outcome in isOK and swaps
 * UpdateProgressed to EndUpdated, which sets DialogResult to OK or Cancel.
 */
namespace BeldaVan
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;
    using ZenroLor;

    public class ExportPowerCard : Form
    {
        private IContainer components;
        /// <summary>
        /// Written by the worker thread and read by EndUpdated on the UI thread, which runs only
        /// after the worker has posted it.
        /// </summary>
        private bool isOK = true;
        private Label lb_state;
        private List<XArea> liAreas = new List<XArea>();
        private List<string[]> liProperties = new List<string[]>();
        private string m_SavePath = "";
        private VectorLayer m_PowerLineVL;
        private VectorLayer m_BianYaQiVL;
        private VectorLayer m_DianFangVL;
        private VectorLayer m_KaiGuanVL;
        private VectorLayer m_JLBiaoVL;
        private VectorLayer m_JLGuiVL;
        private VectorLayer m_PeiWangVL;
        private VectorLayer m_XSSBVL;
        private ProgressBar pb_state;

        public ExportPowerCard(string savePath, VectorLayer powerLineVL, VectorLayer bianYaQiVL,
            VectorLayer dianFangVL, VectorLayer kaiGuanVL, 
            VectorLayer jlBiaoVL, VectorLayer jlGuiVL, VectorLayer peiWangVL, VectorLayer xxsbVL)
        {
            this.InitializeComponent();
            // Replaces the title set inside InitializeComponent.
            this.Text = "生成电力设备台账卡";
            m_SavePath = savePath;
            m_PowerLineVL = powerLineVL;
            m_BianYaQiVL = bianYaQiVL;
            m_DianFangVL = dianFangVL;
            m_KaiGuanVL = kaiGuanVL;
            m_JLBiaoVL = jlBiaoVL;
            m_JLGuiVL = jlGuiVL;
            m_PeiWangVL = peiWangVL;
            m_XSSBVL = xxsbVL;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both parameters are ignored. Only the delegate signature requires them. When the form is
        /// shown with ShowDialog, setting DialogResult closes it.
        /// </summary>
        private void EndUpdated(int value, string text)
        {
            this.pb_state.Value = 0;
            this.lb_state.Text = "";
            if (this.isOK)
            {
                base.DialogResult = DialogResult.OK;
            }
            else
            {
                base.DialogResult = DialogResult.Cancel;
            }
        }

        private void beldaVan_UpdateStated(int state, string text)
        {
            // BeginInvoke queues the call on the UI thread and returns at once, so the export
            // thread never waits for the UI to repaint.
            this.BeginInvoke(UpdateProgressed, new object[] { state, text });
        }

        /// <summary>
        /// Points to UpdateProgress while the export runs and to EndUpdated once it finishes, so
        /// the same posting path serves both.
        /// </summary>
        private ExportPowerCard.UpdateProgressHandle UpdateProgressed;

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

        private delegate void UpdateProgressHandle(int value, string text);

        private void UpdateProgress(int value, string text)
        {
            // Values above Maximum are dropped and leave the bar and label unchanged. With the
            // default Maximum of 100, a value of 120 is ignored.
            if (value <= this.pb_state.Maximum)
            {
                this.pb_state.Value = value;
                this.lb_state.Text = text;
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Moves the centred window 70 pixels up.
            this.Top -= 70;
            Thread thread;            
            try
            {
                // Assigned before the worker starts, because beldaVan_UpdateStated posts whatever
                // this field holds.
                UpdateProgressed = new UpdateProgressHandle(this.UpdateProgress);
                BeldaVan power = new BeldaVan();
                power.UpdateStated += new BeldaVan.UpdateStatedHandle(beldaVan_UpdateStated);
                power.AppPath = Application.StartupPath;
                thread = new Thread(delegate()
                {
                    try
                    {                      
                        power.CreateXExcel(m_SavePath, 
                            this.m_PowerLineVL, this.m_BianYaQiVL, this.m_DianFangVL,
                           this.m_KaiGuanVL, this.m_JLBiaoVL, this.m_JLGuiVL, this.m_PeiWangVL,
                           this.m_XSSBVL);
                        isOK = true;
                    }
                    catch
                    {  
                        isOK = false;
                    }
                    UpdateProgressed = new UpdateProgressHandle(this.EndUpdated);
                    this.BeginInvoke(UpdateProgressed, new object[] { 0, "" });
                });
                thread.Start();
            }
            catch
            {
                DialogResult = DialogResult.Cancel;
            }
        }

    }
}
