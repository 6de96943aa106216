/*
 * Builds a plain "About" dialog whose centred label shows the executing assembly's name and, on a
 * second line, its version.
 */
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
            FormLayout.SetUpPlain(this, "关于");
            AssemblyName name = Assembly.GetExecutingAssembly().GetName();
            Label label = new Label();
            label.SetBounds(10, 10, 380, 140);
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.Text = name.Name + "\nBuild " + name.Version;
            this.Controls.Add(label);
        }
    }
}
