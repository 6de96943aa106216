using System.Drawing;
using System.Windows.Forms;

namespace SyveTra
{
    /// <summary>
    /// 工作尚未写出的窗口的布局：标题、大小和“关闭”按钮
    /// </summary>
    internal static class FormLayout
    {
        internal static void SetUpPlain(Form form, string title)
        {
            form.Text = title;
            form.StartPosition = FormStartPosition.CenterParent;
            form.ClientSize = new Size(400, 200);
            Button btn_close = new Button();
            btn_close.Text = "关闭";
            btn_close.DialogResult = DialogResult.Cancel;
            btn_close.SetBounds(315, 165, 75, 25);
            btn_close.Click += delegate { form.Close(); };
            form.Controls.Add(btn_close);
            form.CancelButton = btn_close;
        }
    }
}
