/*
 * Builds a fixed-size tool window at a caller-given screen point, with a tip label, a label for
 * the image coordinate and three rows for name, north and east laid out by DialogLayout. The
 * caller fills TipStr, PointName, MapCoord and ImageCoord, shows the form modally, and after
 * DialogResult.OK reads PointName and MapCoord back. The OK handler sets OK only when both
 * coordinate boxes parse as doubles, so MapCoord's double.Parse succeeds then; read after Cancel
 * with bad text, it throws FormatException. ImageCoord is kept in a field and only displayed,
 * never edited.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RalvaTra.Properties;
using ZenroLor;

namespace RalvaTra
{
    /// <summary>
    /// 在鼠标处输入一个控制点：点名和地图坐标（X 北，Y 东）；影像坐标由调用者给出
    /// </summary>
    public class CoordInputForm : Form
    {
        private Label lb_Tip = new Label();
        private Label lb_Image = new Label();
        private TextBox tb_Name = new TextBox();
        private TextBox tb_X = new TextBox();
        private TextBox tb_Y = new TextBox();
        private PointD imageCoord = new PointD();

        /// <summary>
        /// 窗口的左上角放在屏幕坐标 screenPos
        /// </summary>
        public CoordInputForm(Point screenPos)
        {
            Text = "控制点";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            // Manual placement is needed for Location to be honoured; with the default start
            // position Windows picks the spot and screenPos would be ignored.
            StartPosition = FormStartPosition.Manual;
            Location = screenPos;
            ClientSize = new Size(260, 170);
            lb_Tip.SetBounds(10, 6, 240, 18);
            lb_Image.SetBounds(10, 26, 240, 18);
            Controls.Add(lb_Tip);
            Controls.Add(lb_Image);
            DialogLayout.AddRow(this, "点名", tb_Name, 48, 70);
            DialogLayout.AddRow(this, Resources.Str_North, tb_X, 76, 70);
            DialogLayout.AddRow(this, Resources.Str_East, tb_Y, 104, 70);
            // OK goes at x 95 and Cancel at 260 - 85 = 175, both at y 138, below the last row at
            // 104.
            DialogLayout.AddOkCancel(this, 95, 138, new EventHandler(btn_OK_Click));
        }

        //两个坐标都是数字才能确定
        private void btn_OK_Click(object sender, EventArgs e)
        {
            if (DialogLayout.AreNumbers(tb_X, tb_Y)) DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 单位提示
        /// </summary>
        public string TipStr
        {
            set { lb_Tip.Text = value; }
        }

        public string PointName
        {
            get { return tb_Name.Text; }
            set { tb_Name.Text = value; }
        }

        /// <summary>
        /// 地图坐标：X 北，Y 东
        /// </summary>
        public PointD MapCoord
        {
            get { return new PointD(double.Parse(tb_X.Text), double.Parse(tb_Y.Text)); }
            set { tb_X.Text = value.X.ToString(); tb_Y.Text = value.Y.ToString(); }
        }

        /// <summary>
        /// 影像坐标（像素）
        /// </summary>
        public PointD ImageCoord
        {
            get { return imageCoord; }
            set
            {
                imageCoord = value;
                // The cast truncates toward zero, so 123.9 shows as 123 and -0.5 as 0; the stored
                // value keeps its fraction.
                lb_Image.Text = Resources.Str_Image + " x:" + (int)value.X + " y:" + (int)value.Y;
            }
        }
    }
}
