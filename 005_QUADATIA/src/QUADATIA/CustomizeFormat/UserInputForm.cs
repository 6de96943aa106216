/*
 * Collects a user name and password for three uses, chosen by setting AddUser and FixAdministrator
 * before the form is shown. These are adding a user, changing a password with the name locked, and
 * changing administrator data with an extra old-password box. OnLoad applies the settings to the
 * controls and the title. On OK the inputs are checked and written into NewUser, which is created
 * if none was given. The caller then reads OldAdministratorPassword as needed.
 */
using System;
using System.Windows.Forms;

namespace QUADATIA.CustomizeFormat
{
    /// <summary>
    /// 用户信息输入窗口：添加用户、修改密码（AddUser 为 false，用户名不可改）、修改管理员信息（FixAdministrator，另输旧密码）
    /// </summary>
    public partial class UserInputForm : Form
    {
        /// <summary>
        /// 给定的对象只在确定时才写入（修改密码时它是用户列表中的对象）
        /// </summary>
        UserInfo m_NewUser = null;
        bool m_FixAdministrator = false;
        /// <summary>
        /// Defaults to adding a user, with the name editable.
        /// </summary>
        bool m_AddUser = true;

        public UserInputForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 修改管理员信息：另要旧管理员密码
        /// </summary>
        public bool FixAdministrator
        {
            set { m_FixAdministrator = value; }
        }

        /// <summary>
        /// true 可输入用户名；false 只改密码
        /// </summary>
        public bool AddUser
        {
            set { m_AddUser = value; }
        }

        /// <summary>
        /// 输入的用户；添加时确定后新建
        /// </summary>
        public UserInfo NewUser
        {
            get { return m_NewUser; }
            set { m_NewUser = value; }
        }

        /// <summary>
        /// 输入的旧管理员密码
        /// </summary>
        public string OldAdministratorPassword
        {
            get { return tbox_oldPassword.Text; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Prefills the name from a given user, so a password change shows whose password it
            // is.
            if (m_NewUser != null) tbox_name.Text = m_NewUser.Name;
            tbox_name.ReadOnly = !m_AddUser;
            // The label and its box are shown or hidden together, and shown only in administrator
            // mode.
            lb_oldPassword.Visible = tbox_oldPassword.Visible = m_FixAdministrator;
            // Administrator mode decides the title even when AddUser is false.
            if (m_FixAdministrator) this.Text = "修改管理员信息";
            else if (!m_AddUser) this.Text = "修改密码";
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            // 用户名和密码各存为 30 字节，登录框的密码最多 12 个字符
            if (tbox_name.Text == "" || System.Text.Encoding.Default.GetByteCount(tbox_name.Text) > 30)
            {
                MessageBox.Show("请输入用户名(不超过30字节)!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                tbox_name.Focus();
                return;
            }
            if (tbox_password.Text == "")
            {
                MessageBox.Show("请输入密码!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                tbox_password.Focus();
                return;
            }
            // Counted in bytes of the system default encoding, so one character can take more than
            // one byte of the 30.
            if (System.Text.Encoding.Default.GetByteCount(tbox_password.Text) > 30)
            {
                MessageBox.Show("密码不能超过30字节!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                tbox_password.Focus();
                return;
            }

            // Every failed check returns before this point, so a rejected input leaves a given
            // user object unchanged.
            if (m_NewUser == null) m_NewUser = new UserInfo();
            m_NewUser.Name = tbox_name.Text;
            m_NewUser.PassWord = tbox_password.Text;
            // Setting DialogResult closes the modal dialog. btn_ok has no DialogResult of its own,
            // so a failed check keeps the form open.
            DialogResult = DialogResult.OK;
        }
    }
}
