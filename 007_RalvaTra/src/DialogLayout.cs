/*
 * Shared helpers that the small dialogs call from their constructors: SetUpDialog sets the frame,
 * AddRow places a label and its box, AddOkCancel adds the two buttons, and AreNumbers runs in OK
 * handlers. AddOkCancel reads form.ClientSize to place Cancel, so it must run after the size is
 * set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RalvaTra.Properties;

namespace RalvaTra
{
    /// <summary>
    /// 代码中布置的小对话框：窗口样式、“确定”“取消”按钮、标签加输入框的行、数字检查
    /// </summary>
    internal static class DialogLayout
    {
        /// <summary>不可改大小、居中于父窗口的对话框</summary>
        internal static void SetUpDialog(Form form, string title, Size clientSize)
        {
            form.Text = title;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MaximizeBox = false;
            form.MinimizeBox = false;
            form.ShowInTaskbar = false;
            form.StartPosition = FormStartPosition.CenterParent;
            form.ClientSize = clientSize;
        }

        /// <summary>“确定”放在 (okX, y)，“取消”靠右；ok 为 null 时“确定”直接以 OK 关闭</summary>
        internal static void AddOkCancel(Form form, int okX, int y, EventHandler ok)
        {
            Button btn_OK = new Button();
            btn_OK.Text = "确定";
            btn_OK.SetBounds(okX, y, 75, 25);
            // With a handler attached, OK has no DialogResult, so the form stays open until the
            // handler sets form.DialogResult.
            if (ok == null) btn_OK.DialogResult = DialogResult.OK;
            else btn_OK.Click += ok;
            Button btn_Cancel = new Button();
            btn_Cancel.Text = "取消";
            // Cancel's right edge stays 10 px inside the client area: a width of 300 gives x 215.
            btn_Cancel.SetBounds(form.ClientSize.Width - 85, y, 75, 25);
            btn_Cancel.DialogResult = DialogResult.Cancel;
            form.Controls.Add(btn_OK);
            form.Controls.Add(btn_Cancel);
            // Enter clicks OK, running the handler when there is one, and Esc clicks Cancel.
            form.AcceptButton = btn_OK;
            form.CancelButton = btn_Cancel;
        }

        /// <summary>一行：宽 labelWidth 的标签，其右是输入框</summary>
        internal static void AddRow(Form form, string text, TextBox box, int top, int labelWidth)
        {
            Label lb = new Label();
            lb.Text = text;
            // The label is moved 3 px down to line up with the taller box, and the box starts 5 px
            // past the label: labelWidth 70 gives x 85, ending at 250.
            lb.SetBounds(10, top + 3, labelWidth, 20);
            box.SetBounds(labelWidth + 15, top, 165, 22);
            form.Controls.Add(lb);
            form.Controls.Add(box);
        }

        /// <summary>各框都是数字时为 true；否则提示并把焦点放到第一个不是数字的框</summary>
        internal static bool AreNumbers(params TextBox[] boxes)
        {
            double t;
            // Boxes are checked in order and the loop stops at the first failure, so only one
            // message appears; with no boxes passed it returns true.
            foreach (TextBox box in boxes)
                if (!double.TryParse(box.Text, out t))
                {
                    MessageBox.Show(Resources.Str_InputNum);
                    box.Focus();
                    return false;
                }
            return true;
        }
    }
}
