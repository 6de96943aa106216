/*
 * Builds windows in code with fixed pixel positions. SetUpDialog gives a fixed-size dialog whose
 * OK button runs the caller's handler and whose Cancel button closes the form. SetUpPlain gives a
 * 400×200 window with a single close button. The other helpers place one control each and add it
 * to the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyveTra
{
    /// <summary>
    /// 代码中布置的窗口：对话框、标签、按钮，和只有“关闭”按钮的简单窗口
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
            // With this value and CancelButton set, Esc and the button both close the window, and
            // a modal caller gets Cancel.
            btn_close.DialogResult = DialogResult.Cancel;
            btn_close.SetBounds(315, 165, 75, 25);
            btn_close.Click += delegate { form.Close(); };
            form.Controls.Add(btn_close);
            form.CancelButton = btn_close;
        }

        /// <summary>不可改大小的对话框，居中于父窗口；右下角为 okText 与“取消”按钮</summary>
        internal static void SetUpDialog(Form form, string title, int height, string okText, EventHandler ok)
        {
            form.Text = title;
            form.StartPosition = FormStartPosition.CenterParent;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MaximizeBox = form.MinimizeBox = false;
            form.ClientSize = new Size(400, height);
            // Both buttons sit 30 pixels above the bottom, so height 300 puts them at y 270. The
            // OK button carries no DialogResult, so its handler must set DialogResult or close the
            // form itself. AcceptButton makes Enter run that handler.
            form.AcceptButton = AddButton(form, okText, 235, height - 30, ok);
            Button btn_cancel = AddButton(form, "取消", 315, height - 30, delegate { form.Close(); });
            // In a modal dialog this closes the form and returns Cancel even before the Close
            // delegate runs.
            btn_cancel.DialogResult = DialogResult.Cancel;
            form.CancelButton = btn_cancel;
        }

        internal static Button AddButton(Form form, string text, int x, int y, EventHandler click)
        {
            Button btn = new Button();
            btn.Text = text;
            // Every button is 75×23; only the position varies.
            btn.SetBounds(x, y, 75, 23);
            btn.Click += click;
            form.Controls.Add(btn);
            return btn;
        }

        internal static void AddLabel(Form form, string text, int x, int y, int width)
        {
            Label lb = new Label();
            lb.Text = text;
            // Labels are one line of height 16 at the given width.
            lb.SetBounds(x, y, width, 16);
            form.Controls.Add(lb);
        }

        /// <summary>控件放在 (x, y)，宽 width、高 height</summary>
        internal static void Add(Form form, Control c, int x, int y, int width, int height)
        {
            c.SetBounds(x, y, width, height);
            form.Controls.Add(c);
        }
    }
}
