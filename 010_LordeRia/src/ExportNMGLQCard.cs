/*
 * Shows a small always-on-top progress dialog that runs a LordeRia export (CreateXExcel) on a
 * background thread, using the save path, three vector layers and the project name given to the
 * constructor. Progress events raised on the worker thread are passed to the UI thread with
 * BeginInvoke and update the bar and label. When the work ends, the dialog sets DialogResult to OK
 * or Cancel depending on whether the export threw, which closes it if it was shown modally.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;
using ZenroLor;
using System.Data.SQLite;
using System.Threading;


namespace LordeRia
{
    public class ExportNMGLQCard : Form
    {
        /// <summary>
        /// 项目名称
        /// </summary>
        private string PrjName = "";
        /// <summary>
        /// Written by the worker thread after CreateXExcel returns or throws, then read by
        /// EndUpdated to choose the DialogResult.
        /// </summary>
        private bool isOK = true;
        /// <summary>
        /// 所有符合条件的区块对象
        /// </summary>
        List<XArea> liAreas = new List<XArea>();
        /// <summary>
        /// 每个区域的附属属性
        /// </summary>
        List<string[]> liProperties = new List<string[]>();
        private string m_SavePath = "";
        /// <summary>
        /// Only stores its arguments; the export does not start until the form is shown.
        /// </summary>
        public ExportNMGLQCard(string savePath, VectorLayer nmgLQPintVL, VectorLayer nmgLQLineVL, VectorLayer nmgLQAreaVL, string prjName)
        {
            InitializeComponent();
            this.Text = "生成林权信息卡";
            this.m_SavePath = savePath;
            this.m_NMGLQPointVL = nmgLQPintVL;
            this.m_NMGLQLineVL = nmgLQLineVL;
            this.m_NMGLQAreaVL = nmgLQAreaVL;
            this.PrjName = prjName;

        }
        private delegate void UpdateProgressHandle(int value, string text);
        /// <summary>
        /// Target that BeginInvoke runs on the UI thread: UpdateProgress while working, swapped to
        /// EndUpdated once the worker finishes.
        /// </summary>
        private UpdateProgressHandle UpdateProgressed;
        private void UpdateProgress(int value, string text)
        {
            // Setting ProgressBar.Value above Maximum throws, so such updates are dropped, label
            // text included; with the default Maximum of 100, a value of 120 changes nothing.
            if (value <= pb_state.Maximum)
            {
                pb_state.Value = value;
                lb_state.Text = text;
            }
        }
        /// <summary>
        /// Both arguments are ignored; setting DialogResult is what ends a modal ShowDialog call.
        /// </summary>
        private void EndUpdated(int value, string text)
        {
            pb_state.Value = 0;
            lb_state.Text = "";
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
            // Shifts the centred dialog 70 pixels up.
            this.Top -= 70;
            try
            {
                this.UpdateProgressed = new UpdateProgressHandle(this.UpdateProgress);
                LordeRia nmgLQ = new LordeRia();
                nmgLQ.prjName = PrjName;
                nmgLQ.UpdateStated += new LordeRia.UpdateStatedHandle(beldaVan_UpdateStated);

                nmgLQ.AppPath = Application.StartupPath;
                // The work runs off the UI thread so the form keeps processing the BeginInvoke
                // calls that update it.
                Thread f = new Thread(new ThreadStart(() =>
                {
                    try
                    {
                        nmgLQ.CreateXExcel(m_SavePath, m_NMGLQPointVL, m_NMGLQLineVL, m_NMGLQAreaVL);
                        isOK = true;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace);
                        isOK = false;

                    }
                    // Replaces the delegate first so the following BeginInvoke runs EndUpdated
                    // instead of UpdateProgress.
                    this.UpdateProgressed = new UpdateProgressHandle(this.EndUpdated);
                    this.BeginInvoke(this.UpdateProgressed, 0, "");
                }));
                f.Start();
            }
            catch
            {
                // Reached only if setup or starting the thread fails; exceptions inside the worker
                // are caught there instead.
                this.DialogResult = DialogResult.Cancel;
            }
        }
        /// <summary>
        /// Raised by nmgLQ on the worker thread; BeginInvoke queues the update without waiting for
        /// the UI thread.
        /// </summary>
        private void beldaVan_UpdateStated(int state, string text)
        {
            this.BeginInvoke(this.UpdateProgressed, state, text);
        }
        #region 设计器
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lb_state;
        private System.Windows.Forms.ProgressBar pb_state;
        /// <summary>
        /// Together with the line and area layers, passed unchanged to CreateXExcel.
        /// </summary>
        private VectorLayer m_NMGLQPointVL;
        private VectorLayer m_NMGLQLineVL;
        private VectorLayer m_NMGLQAreaVL;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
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
            this.pb_state.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pb_state.Location = new System.Drawing.Point(0, 32);
            this.pb_state.Name = "pb_state";
            this.pb_state.Size = new System.Drawing.Size(331, 14);
            this.pb_state.TabIndex = 1;
            // 
            // ExportNMGLQCard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(249)))), ((int)(((byte)(254)))));
            this.ClientSize = new System.Drawing.Size(331, 46);
            this.ControlBox = false;
            this.Controls.Add(this.pb_state);
            this.Controls.Add(this.lb_state);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ExportNMGLQCard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "导出所选实体地块名片";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
