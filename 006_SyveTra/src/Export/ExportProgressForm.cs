/*
 * Serves as the base for modal export dialogs. Subclasses override Export, which OnShown runs on
 * the UI thread once the window is painted. Any exception is turned into a failure result, shown
 * in a message box if m_ShowResult is set, and DialogResult is set, which closes the dialog. The
 * static helpers build an aligned table: Header gives the column names, and Rows gives one array
 * per existing entity, with coordinates formatted by a supplied converter such as Degrees.
 * WriteText saves that table as delimited text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using ZenroLor;

namespace SyveTra
{
    /// <summary>
    /// 导出进度窗口：显示后即运行 Export，完成时以 OK 关闭，出错时以 Cancel 关闭。
    /// 导出的图层表：表头为 ID、各字段、坐标；每个实体一行
    /// </summary>
    public class ExportProgressForm : Form
    {
        private Label lb_state = new Label();
        private ProgressBar pb_state = new ProgressBar();
        /// <summary>调用者不报告结果时，由本窗口报告</summary>
        protected bool m_ShowResult = false;

        protected ExportProgressForm(string title)
        {
            this.Text = title;
            this.ClientSize = new Size(331, 46);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ControlBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            lb_state.SetBounds(10, 11, 311, 14);
            lb_state.Text = "正在导出,请稍候...";
            pb_state.Dock = DockStyle.Bottom;
            pb_state.Height = 14;
            this.Controls.Add(pb_state);
            this.Controls.Add(lb_state);
        }

        /// <summary>导出工作，出错时抛出异常</summary>
        protected virtual void Export() { }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Export blocks the UI thread, so the window is painted before it starts.
            Refresh();
            string error = null;
            try
            {
                Export();
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            if (m_ShowResult)
                MessageBox.Show(error == null ? Properties.Resources.Msg_ConvertSuccess : Properties.Resources.Msg_ConvertFail + "\n" + error,
                    Properties.Resources.Str_MsgInfomation);
            // Setting DialogResult on a form shown with ShowDialog closes it.
            DialogResult = error == null ? DialogResult.OK : DialogResult.Cancel;
        }

        /// <summary>进度（0..100）与提示</summary>
        protected void UpdateState(int value, string text)
        {
            // Values above Maximum are clamped; for example, 120 shows as 100.
            pb_state.Value = Math.Min(value, pb_state.Maximum);
            lb_state.Text = text;
            Refresh();
        }

        /// <summary>表头：ID、各字段名、坐标</summary>
        public static List<string> Header(VectorLayer vl)
        {
            List<string> header = new List<string>();
            header.Add("ID");
            header.AddRange(vl.FieldName);
            header.Add("坐标");
            return header;
        }

        /// <summary>
        /// 各实体一行：ID、属性值、坐标（各点 coordText，点间“;”，各部分、各环间“|”）
        /// </summary>
        public static List<string[]> Rows(VectorLayer vl, Converter<XCoord, string> coordText)
        {
            List<string[]> rows = new List<string[]>();
            object entity = null;
            // Restarts the entity enumeration, so repeated calls each read the layer from its
            // first existing entity; a null entity ends the loop.
            vl.ResetGetExitEnityCoord();
            while (true)
            {
                vl.GetNextExistEntityCoord(ref entity);
                if (entity == null) break;
                int id;
                if (entity is XPoint) id = ((XPoint)entity).EntityID;
                else if (entity is XLine) id = ((XLine)entity).EntityID;
                else if (entity is XArea) id = ((XArea)entity).EntityID;
                else continue;
                List<List<XCoord>> parts = QUADATIA.GIS.MyConvertion.Parts(entity);

                List<string> row = new List<string>();
                row.Add(id.ToString());
                string[] values = vl.GetPropertyFormID(id, false);
                if (values != null) row.AddRange(values);
                List<string> texts = new List<string>();
                // Points in a part are joined by ";" and parts or rings by "|". For example, a
                // line with parts (a, b) and (c, d) gives "a;b|c;d".
                foreach (List<XCoord> part in parts) texts.Add(string.Join(";", part.ConvertAll(coordText).ToArray()));
                row.Add(string.Join("|", texts.ToArray()));
                rows.Add(row.ToArray());
            }
            return rows;
        }

        /// <summary>纬度、经度（度）与高程</summary>
        public static string Degrees(XCoord c)
        {
            CultureInfo ci = CultureInfo.InvariantCulture;
            // Radians are converted to degrees; X is printed first, then Y. Up to 9 decimals are
            // kept and trailing zeros dropped, so 0.5 rad prints as 28.647889757.
            return (c.X * 180 / Math.PI).ToString("0.#########", ci) + " " + (c.Y * 180 / Math.PI).ToString("0.#########", ci) + " " + c.Elevation.ToString("0.###", ci);
        }

        /// <summary>
        /// 图层表写成文本（UTF-8）：每行的值以 separator 分隔，含分隔符、引号或换行的值加引号
        /// </summary>
        public static void WriteText(string path, VectorLayer vl, string separator, Converter<XCoord, string> coordText)
        {
            List<string[]> rows = Rows(vl, coordText);
            // The header is put in as the first line.
            rows.Insert(0, Header(vl).ToArray());
            StringBuilder sb = new StringBuilder();
            foreach (string[] row in rows)
            {
                for (int i = 0; i < row.Length; i++)
                {
                    string v = row[i];
                    if (v.Contains(separator) || v.Contains("\"") || v.Contains("\n"))
                        v = "\"" + v.Replace("\"", "\"\"") + "\"";
                    sb.Append(i == 0 ? "" : separator).Append(v);
                }
                sb.AppendLine();
            }
            // Encoding.UTF8 makes File.WriteAllText write a byte-order mark first.
            File.WriteAllText(path, sb.ToString(), Encoding.UTF8);
        }
    }
}
