/*
 * Reads a dotted IPv4 address from the text with spaces removed; IsErrorIP checks its form.
 */
using System.Windows.Forms;

namespace QUADATIA.ComponentsForm
{
    /// <summary>
    /// IPv4 地址输入框：IP 为去掉空格的文本
    /// </summary>
    public class MyIPTextBox : TextBox
    {
        /// <summary>点分地址，如 "192.168.0.10"</summary>
        public string IP
        {
            get { return Text.Replace(" ", ""); }
        }

        /// <summary>不是四段 0-255 的数时为 true</summary>
        public bool IsErrorIP
        {
            get
            {
                string[] parts = IP.Split('.');
                if (parts.Length != 4) return true;
                foreach (string part in parts)
                {
                    int n;
                    if (part.Length == 0 || part.Length > 3 || !int.TryParse(part, System.Globalization.NumberStyles.None, null, out n) || n > 255)
                        return true;
                }
                return false;
            }
        }
    }
}
