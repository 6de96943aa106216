/*
 * Shows a small topmost progress dialog while an Excel export of a list of areas and their
 * property rows runs on a background thread, then closes with OK or Cancel depending on the
 * export's result. The constructor only stores the save path and both lists. OnShown creates the
 * exporter, subscribes to its progress event and starts the worker thread. Progress events arrive
 * on the worker thread and are passed to the UI thread with BeginInvoke through the
 * UpdateProgressed delegate field. The worker points that field at EndUpdated once the export
 * returns, so its final post sets DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CalviRa
{
    public partial class ExportSomeEntityCardForm : Form
    {
        /// <summary>
        /// Written by the worker thread with the export's return value and read by EndUpdated after
        /// that call is posted to the UI thread.
        /// </summary>
        bool isOK = true;
        List<ZenroLor.XArea> liAreas = new List<ZenroLor.XArea>();
        List<string[]> liProperties = new List<string[]>();
        string m_SavePath = "";

        public ExportSomeEntityCardForm(string savePath, List<ZenroLor.XArea> areas, List<string[]> liPro)
        {
            InitializeComponent();

            liAreas = areas;
            liProperties = liPro;
            m_SavePath = savePath;
        }

        /// <summary>
        /// 委托
        /// </summary>
        /// <param name="value">进度条值</param>
        /// <param name="text">提示文本</param>
        private delegate void UpdateProgressHandle(int value, string text);
        /// <summary>
        /// 委托,更新进度条.
        /// </summary>
        private UpdateProgressHandle UpdateProgressed;

        /// <summary>
        /// 更新进度条.
        /// </summary>
        /// <param name="value">进度条值</param>
        /// <param name="text">提示文本</param>
        private void UpdateProgress(int value, string text)
        {
            // A value above the bar's Maximum is dropped together with its text, because assigning
            // it to ProgressBar.Value would throw.
            if (value <= pb_state.Maximum)
            {
                pb_state.Value = value;
                lb_state.Text = text;
            }
        }

        /// <summary>
        /// 结束 更新.
        /// </summary>
        /// <param name="value">进度条值</param>
        /// <param name="text">提示文本</param>
        private void EndUpdated(int value, string text)
        {
            // The arguments are ignored; setting DialogResult on a modal form closes it, so the
            // caller's ShowDialog returns OK after a successful export and Cancel otherwise.
            pb_state.Value = 0;
            lb_state.Text = "";

            if (isOK)
                DialogResult = DialogResult.OK;
            else
                DialogResult = DialogResult.Cancel;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Moves the dialog 70 pixels up from its centered start position.
            this.Top -= 70;

            System.Threading.Thread t;
            try
            {
                QUADATIA_GIS_File.ExcelIO xlsIO = new QUADATIA_GIS_File.ExcelIO();

                xlsIO.UpdateStated += new QUADATIA_GIS_File.ExcelIO.UpdateStatedHandle(xlsIO_UpdateStated);
                // Must be set before the thread starts, because xlsIO_UpdateStated posts whatever
                // this field holds for every progress event.
                UpdateProgressed = new UpdateProgressHandle(UpdateProgress);

                t = new System.Threading.Thread(() =>
                {
                    // The blocking export runs here so the UI thread stays free to repaint the
                    // progress bar.
                    isOK = xlsIO.ExportySomeEntityCard(m_SavePath, liAreas, liProperties);

                    // After this swap, any call posted through the field, including this final
                    // one, goes to EndUpdated.
                    UpdateProgressed = new UpdateProgressHandle(EndUpdated);
                    // Controls may only be touched on the thread that created them, so the call is
                    // queued to the UI thread without waiting.
                    this.BeginInvoke(UpdateProgressed,new object[]{0,""});
                });
                
                t.Start();
            }
            catch
            {
                // Only failures while creating the exporter or starting the thread land here;
                // exceptions thrown inside the thread's lambda are not caught by this block.
                DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Runs on the worker thread and forwards state and text asynchronously to the UI thread
        /// through UpdateProgressed.
        /// </summary>
        private void xlsIO_UpdateStated(int state, string text)
        {
            this.BeginInvoke(UpdateProgressed, new object[] { state, text });
        }
    }
}
