using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace SyveTra
{
    /// <summary>
    /// 关于：程序名与版本
    /// </summary>
    public class AboutForm : Form
    {
        public AboutForm()
        {
            AssemblyName name = Assembly.GetExecutingAssembly().GetName();
            this.Text = "关于";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new Size(300, 100);
            Label label = new Label();
            label.Dock = DockStyle.Fill;
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.Text = name.Name + "\nBuild " + name.Version;
            this.Controls.Add(label);
        }
    }
}
