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
            StartPosition = FormStartPosition.Manual;
            Location = screenPos;
            ClientSize = new Size(260, 170);
            lb_Tip.SetBounds(10, 6, 240, 18);
            lb_Image.SetBounds(10, 26, 240, 18);
            Controls.Add(lb_Tip);
            Controls.Add(lb_Image);
            AddRow("点名", tb_Name, 48);
            AddRow(Resources.Str_North, tb_X, 76);
            AddRow(Resources.Str_East, tb_Y, 104);
            Button btn_OK = new Button();
            btn_OK.Text = "确定";
            btn_OK.SetBounds(95, 138, 75, 25);
            btn_OK.Click += new EventHandler(btn_OK_Click);
            Button btn_Cancel = new Button();
            btn_Cancel.Text = "取消";
            btn_Cancel.SetBounds(175, 138, 75, 25);
            btn_Cancel.DialogResult = DialogResult.Cancel;
            Controls.Add(btn_OK);
            Controls.Add(btn_Cancel);
            AcceptButton = btn_OK;
            CancelButton = btn_Cancel;
        }

        private void AddRow(string text, TextBox box, int top)
        {
            Label lb = new Label();
            lb.Text = text;
            lb.SetBounds(10, top + 3, 70, 20);
            box.SetBounds(85, top, 165, 22);
            Controls.Add(lb);
            Controls.Add(box);
        }

        //两个坐标都是数字才能确定
        private void btn_OK_Click(object sender, EventArgs e)
        {
            double t;
            foreach (TextBox box in new TextBox[] { tb_X, tb_Y })
                if (!double.TryParse(box.Text, out t))
                {
                    MessageBox.Show(Resources.Str_InputNum);
                    box.Focus();
                    return;
                }
            DialogResult = DialogResult.OK;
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
                lb_Image.Text = Resources.Str_Image + " x:" + (int)value.X + " y:" + (int)value.Y;
            }
        }
    }
}
