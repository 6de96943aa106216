using System;
using System.Drawing;
using System.Windows.Forms;
using RalvaTra.Properties;

namespace RalvaTra
{
    /// <summary>
    /// 输入影像两个角点的坐标：左上角 (Xmax, Ymin)，右下角 (Xmin, Ymax)；X 为北，Y 为东
    /// </summary>
    public class CornerForm : Form
    {
        private Label lb_Tip = new Label();
        private TextBox tb_Xmax = new TextBox();
        private TextBox tb_Ymin = new TextBox();
        private TextBox tb_Xmin = new TextBox();
        private TextBox tb_Ymax = new TextBox();

        public CornerForm()
        {
            Text = "角点坐标";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 190);
            lb_Tip.SetBounds(10, 8, 280, 20);
            Controls.Add(lb_Tip);
            AddRow(Resources.Str_Xmax, tb_Xmax, 32);
            AddRow(Resources.Str_Ymin, tb_Ymin, 62);
            AddRow(Resources.Str_Xmin, tb_Xmin, 92);
            AddRow(Resources.Str_Ymax, tb_Ymax, 122);
            Button btn_OK = new Button();
            btn_OK.Text = "确定";
            btn_OK.SetBounds(130, 158, 75, 25);
            btn_OK.Click += new EventHandler(btn_OK_Click);
            Button btn_Cancel = new Button();
            btn_Cancel.Text = "取消";
            btn_Cancel.SetBounds(215, 158, 75, 25);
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
            lb.SetBounds(10, top + 3, 110, 20);
            box.SetBounds(125, top, 165, 22);
            Controls.Add(lb);
            Controls.Add(box);
        }

        //四个框都是数字才能确定
        private void btn_OK_Click(object sender, EventArgs e)
        {
            double t;
            foreach (TextBox box in new TextBox[] { tb_Xmax, tb_Ymin, tb_Xmin, tb_Ymax })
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

        public double Xmax
        {
            get { return double.Parse(tb_Xmax.Text); }
            set { tb_Xmax.Text = value.ToString(); }
        }

        public double Ymin
        {
            get { return double.Parse(tb_Ymin.Text); }
            set { tb_Ymin.Text = value.ToString(); }
        }

        public double Xmin
        {
            get { return double.Parse(tb_Xmin.Text); }
            set { tb_Xmin.Text = value.ToString(); }
        }

        public double Ymax
        {
            get { return double.Parse(tb_Ymax.Text); }
            set { tb_Ymax.Text = value.ToString(); }
        }
    }
}
