/*
 * Collects the four corner coordinates of an image in a centred, fixed dialog: the caller sets
 * TipStr, may prefill Xmax, Ymin, Xmin and Ymax, shows the form and reads the four values after
 * OK. The OK handler accepts only when every box parses as a double; otherwise DialogLayout shows
 * a message and focuses the first bad box while the dialog stays open. The getters use
 * double.Parse, so reading them after Cancel with bad text throws.
 */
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
            DialogLayout.SetUpDialog(this, "角点坐标", new Size(300, 190));
            lb_Tip.SetBounds(10, 8, 280, 20);
            Controls.Add(lb_Tip);
            // Rows sit at y 32, 62, 92 and 122 with 110-pixel labels, which puts each box at x
            // 125.
            DialogLayout.AddRow(this, Resources.Str_Xmax, tb_Xmax, 32, 110);
            DialogLayout.AddRow(this, Resources.Str_Ymin, tb_Ymin, 62, 110);
            DialogLayout.AddRow(this, Resources.Str_Xmin, tb_Xmin, 92, 110);
            DialogLayout.AddRow(this, Resources.Str_Ymax, tb_Ymax, 122, 110);
            // Cancel lands at 300 - 85 = 215, level with OK at y 158.
            DialogLayout.AddOkCancel(this, 130, 158, new EventHandler(btn_OK_Click));
        }

        //四个框都是数字才能确定
        private void btn_OK_Click(object sender, EventArgs e)
        {
            if (DialogLayout.AreNumbers(tb_Xmax, tb_Ymin, tb_Xmin, tb_Ymax)) DialogResult = DialogResult.OK;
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
            // Nothing here checks order, so Xmax below Xmin or Ymax below Ymin is accepted as
            // typed.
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
