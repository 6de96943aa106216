/*
 * Login dialog that checks a user name and password through SWUserInfo and exposes the resulting
 * user type through UserType. Names used before are kept one per line in users.tmp in the current
 * working directory. The constructor loads them into the combo box, a successful login moves the
 * name to the top and rewrites the file, and the delete button removes the shown name and rewrites
 * it. The caller learns of success from DialogResult, which is OK only when the type is neither
 * Nonuser nor BeLimited.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace QUADATIA.CustomizeFormat
{
    /// <summary>
    /// 登陆窗口
    /// </summary>
    public partial class LogInForm : Form
    {
        /// <summary>
        /// Stays Nonuser until a login attempt; after a refused attempt it keeps the refused type,
        /// so UserType alone does not tell success.
        /// </summary>
        LogOnUserType m_UserType = LogOnUserType.Nonuser;

        /// <summary>
        /// 登陆的用户类型
        /// </summary>
        public LogOnUserType UserType
        {
            get { return m_UserType; }
            set { m_UserType = value; }
        }

        SWUserInfo m_swUserInfo = new SWUserInfo();

        public LogInForm()
        {
            InitializeComponent();

            // Called after InitializeComponent because it fills cbox_user and focuses
            // tbox_password.
            LoadUserName();//加载已登记过的用户名
        }

        /// <summary>
        /// 初始化管理员信息
        /// </summary>
        private void InitialAdministratorInfo()
        {
            //创建存储文件
            string fileName = Path.Combine(Environment.SystemDirectory, "safeds.dll");
            if (!File.Exists(fileName))
            {
                Random ran = new Random();
                byte[] by = new byte[1000];

                for (int i = 0; i < 1000;i++ )
                {
                    by[i] = (byte)ran.Next(0, 255);                
                }

                System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.CreateNew, System.IO.FileAccess.Write);
                System.IO.BinaryWriter bw = new BinaryWriter(fs);

                bw.Write(by);//随机写入一千个字节
                bw.Close();
                fs.Close();
            }
        }

        #region 保存用户名或加载用户名
        /// <summary>
        /// 加载用户名
        /// </summary>
        private void LoadUserName()
        {
            // Without the file no names have been stored, and the combo box stays empty.
            if (!File.Exists("users.tmp"))
                return;

            // The relative path resolves against the process's current directory.
            FileStream fs = new FileStream("users.tmp", FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(fs);
            cbox_user.Items.Clear();

            while (!sr.EndOfStream)
            {
                // Each line becomes one item, empty lines and duplicates included.
                cbox_user.Items.Add(sr.ReadLine());
            }

            sr.Close();
            fs.Close();

            // Preselects the first stored name, which is the last one logged in because
            // btn_logon_Click saves it at index 0.
            if (cbox_user.Items.Count > 0)
            {
                cbox_user.Text = cbox_user.Items[0].ToString();
                tbox_password.Focus();
            }
        }

        /// <summary>
        /// 保存用户名
        /// </summary>
        private void SaveUserName()
        {
            // FileMode.Create truncates an existing file, so the file always mirrors the combo
            // box's current items; an empty list leaves an empty file.
            FileStream fs = new FileStream("users.tmp", FileMode.Create, FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs);

            for (int i = 0; i < cbox_user.Items.Count; i++ )
            {
                sw.WriteLine(cbox_user.Items[i].ToString());
            }
            sw.Close();
            fs.Close();
        }
        #endregion
 
        #region 登陆或退出
        private void btn_logon_Click(object sender, EventArgs e)
        {
            // Both fields are checked here, so CheckUserInfo is never called with an empty name or
            // password.
            if (cbox_user.Text == "")
            {
                System.Windows.Forms.MessageBox.Show("请输入用户名!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                cbox_user.Focus();
                return;
            }

            if (tbox_password.Text == "")
            {
                System.Windows.Forms.MessageBox.Show("请输入密码!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                tbox_password.Focus();
                return;
            }


            // Nonuser means a wrong name or password, BeLimited a disabled account; any other
            // value counts as success.
            m_UserType = m_swUserInfo.CheckUserInfo(cbox_user.Text, tbox_password.Text);

            if (m_UserType == LogOnUserType.Nonuser)
            {
                System.Windows.Forms.MessageBox.Show("用户名或密码输入不正确!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                tbox_password.Focus();
                tbox_password.SelectAll();
                return;
            }

            // A disabled user gets a message and the dialog stays open.
            if (m_UserType == LogOnUserType.BeLimited)
            {
                System.Windows.Forms.MessageBox.Show("该用户已被停用，请联系管理员进行恢复！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }


            //更改用户名顺序
            int index = cbox_user.Items.IndexOf(cbox_user.Text);
            // Moves the name to the front: items [a, b, c] with text "c" give index 2; inserting
            // "c" at 0 yields [c, a, b, c], so the old copy sits at index+1 = 3 and is removed,
            // leaving [c, a, b]. A new name (index -1) is only inserted.
            cbox_user.Items.Insert(0, cbox_user.Text);
            if (index >= 0)
            {
                cbox_user.Items.RemoveAt(index + 1);
            }

            // Persisted before closing so the next LoadUserName preselects this name.
            SaveUserName();

            DialogResult = DialogResult.OK;
            Close();
        }

        private void btn_exit_Click(object sender, EventArgs e)
        {
            // btn_exit also has DialogResult Cancel and is the form's CancelButton, so Escape and
            // the button both end a modal dialog with Cancel.
            DialogResult = DialogResult.Cancel;
        }
        #endregion

        /// <summary>
        /// 删除用户名
        /// </summary>
        private void btn_delect_Click(object sender, EventArgs e)
        {
            // Only an exact match of the typed text is removed; for an unknown name nothing
            // changes, yet the file is still rewritten.
            int index = cbox_user.Items.IndexOf(cbox_user.Text);
            if (index >= 0)
            {
                cbox_user.Items.RemoveAt(index);
                if (cbox_user.Items.Count == 0)
                {
                    cbox_user.Text = "";
                }
                else
                {
                    // The first remaining name is shown after a removal.
                    cbox_user.Text = cbox_user.Items[0].ToString();
                }
            }

            SaveUserName();
        }

    }
}
