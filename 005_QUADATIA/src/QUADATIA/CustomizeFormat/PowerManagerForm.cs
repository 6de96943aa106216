/*
 * Admin window that lists the users held by one SWUserInfo instance and lets the operator add,
 * delete, enable or disable and edit users, and change the administrator's details. The list view
 * rows are rebuilt from liUsers in order, so every handler uses a selected row index directly as
 * an index into liUsers. Rebuilding after each add or delete keeps the two aligned. Main menu and
 * context menu items share the same handlers. Enabling or disabling only changes the in-memory
 * list, which OnClosing writes with SaveUsers; password edits save at once.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace QUADATIA.CustomizeFormat
{
    /// <summary>
    /// 权限管理窗体
    /// </summary>
    public partial class PowerManagerForm : Form
    {
        #region 初始化
        public PowerManagerForm()
        {
            InitializeComponent();

            // The menu items start enabled until SelectedIndexChanged first runs, which is why the
            // handlers check for a selection themselves.
            ShowUserInfo();
        }
        /// <summary>
        /// Field initializers run before the constructor body, so this object exists when
        /// ShowUserInfo is called.
        /// </summary>
        SWUserInfo m_SWUserInfo = new SWUserInfo();//软件用户信息
        #endregion

        #region 添加新用户
        private void M_Operation_Add_Click(object sender, EventArgs e)
        {
            UserInputForm inputFrm = new UserInputForm();
            inputFrm.FixAdministrator = false;
            inputFrm.AddUser = true;

            // Any result other than Cancel is taken as confirmed input.
            if (inputFrm.ShowDialog() != DialogResult.Cancel)
            {
                // The duplicate check runs after the dialog has closed, so a clash discards the
                // input and the dialog must be opened again.
                if (m_SWUserInfo.CheckExistedUser(inputFrm.NewUser))
                {
                    MessageBox.Show("已存在同名用户！");
                    return;
                }

                // Only the name and password are passed on, not the UserInfo object itself.
                m_SWUserInfo.AddUserInfo(inputFrm.NewUser.Name,inputFrm.NewUser.PassWord);//添加用户进入已登记列表
                // Rebuilt so row indexes match liUsers again.
                ShowUserInfo();//显示用户信息
            }
        }
        #endregion

        #region 显示已登记用户
        /// <summary>
        /// 显示用户信息
        /// </summary>
        private void ShowUserInfo()
        {
            // BeginUpdate and EndUpdate hold back repainting while every row is recreated.
            lv_users.BeginUpdate();

            lv_users.Items.Clear();
            // Counts the row just added; since the list was cleared, it equals the user's position
            // in liUsers.
            int j = 0;

            foreach (UserInfo ui in m_SWUserInfo.liUsers)
            {
                lv_users.Items.Add(ui.Name);
                // Subitem 1 is the permission column and subitem 2 the status column; their
                // DisplayIndex values show status second and permission third. Every user is
                // listed with the same permission text.
                lv_users.Items[j].SubItems.Add("普通");

                // State 0 is shown as disabled, any other value as enabled.
                if (ui.State == 0)
                    lv_users.Items[j].SubItems.Add("停用");
                else
                    lv_users.Items[j].SubItems.Add("启用");

                j++;
            }

            lv_users.EndUpdate();
        }

        /// <summary>
        /// 选择的条数改变时，改变操作项的可用性
        /// </summary>
        private void lv_users_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the first selected row drives the menu labels.
            if (lv_users.SelectedIndices.Count > 0)
            {
                M_Operation_Delect.Enabled = true;
                M_Operation_Fix.Enabled = true;
                M_Operation_State.Enabled = true;
                CM_State.Enabled = true;

                int index = lv_users.SelectedIndices[0];
                // The label names the action a click would take: an enabled user (1) offers 停用,
                // any other state offers 启用.
                if (m_SWUserInfo.liUsers[index].State == 1)
                {
                    M_Operation_State.Text = "停用";
                    CM_State.Text = "停用";
                }
                else
                {
                    M_Operation_State.Text = "启用";
                    CM_State.Text = "启用";
                }
            }
            else
            {
                // CM_ChangePassword and CM_Delect are not switched here; their handlers return
                // when nothing is selected.
                M_Operation_Delect.Enabled = false;
                M_Operation_Fix.Enabled = false;
                CM_State.Enabled = false;
                M_Operation_State.Enabled = false;
            }
        }
        #endregion

        #region 删除用户
        private void M_Operation_Delect_Click(object sender, EventArgs e)
        {
            if (lv_users.SelectedIndices.Count == 0)
                return;

            // Removal shifts later users down by one, so the rows are rebuilt afterwards.
            m_SWUserInfo.DelectUser(lv_users.SelectedIndices[0]);//删除选择的用户

            ShowUserInfo();//显示信息
        }
        #endregion

        #region 启用或停用
        private void M_Operation_State_Click(object sender, EventArgs e)
        {
            if (lv_users.SelectedIndices.Count == 0)
                return;

            // Toggles 1 to 0; any other value becomes 1.
            byte state = m_SWUserInfo.liUsers[lv_users.SelectedIndices[0]].State;
            if (state == 1)
            {
                m_SWUserInfo.liUsers[lv_users.SelectedIndices[0]].State = 0;
                CM_State.Text = "启用";
                M_Operation_State.Text = "启用";
                // Only the status subitem of this row changes instead of a rebuild, and both menu
                // labels flip to the opposite action.
                lv_users.SelectedItems[0].SubItems[2].Text = "停用";
            }
            else
            {
                m_SWUserInfo.liUsers[lv_users.SelectedIndices[0]].State = 1;
                CM_State.Text = "停用";
                M_Operation_State.Text = "停用";
                lv_users.SelectedItems[0].SubItems[2].Text = "启用";
            }

        }
        #endregion

        #region 退出程序时写入登记用户
        /// <summary>
        /// 窗口关闭前，保存登记用户信息
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Saved before base.OnClosing raises Closing, so it runs even if a Closing handler
            // then cancels the close.
            m_SWUserInfo.SaveUsers();
            base.OnClosing(e);
        }
        #endregion

        #region 修改已登记用户
        /// <summary>
        /// 修改已登记用户
        /// </summary>
        private void M_Operation_Fix_Click(object sender, EventArgs e)
        {
            if (lv_users.SelectedIndices.Count == 0)
                return;

            // UserInfo must be a class, since setting State through the list indexer elsewhere
            // compiles only for one; any change the dialog makes to this object shows up in
            // liUsers, which SaveUsers then writes.
            UserInfo ui = m_SWUserInfo.liUsers[lv_users.SelectedIndices[0]];

            UserInputForm inputFrm = new UserInputForm();
            inputFrm.FixAdministrator = false;
            inputFrm.NewUser = ui;
            inputFrm.AddUser = false;

            if (inputFrm.ShowDialog() != DialogResult.Cancel)
            {
                m_SWUserInfo.SaveUsers();

                MessageBox.Show("修改成功", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        #endregion

        #region 修改管理员信息
        /// <summary>
        /// 修改管理员信息
        /// </summary>
        private void M_Operation_FixAdmin_Click(object sender, EventArgs e)
        {
            UserInputForm inputFrm = new UserInputForm();
            // The dialog edits a new UserInfo object built from AdministratorInfomation, not that
            // object itself.
            inputFrm.NewUser = new UserInfo(m_SWUserInfo.AdministratorInfomation);
            inputFrm.FixAdministrator = true;//指示为修改管理员表示
            inputFrm.AddUser = true;

            if (inputFrm.ShowDialog() != DialogResult.Cancel)
            {
                // The old password typed in the dialog is checked only after it closes; a wrong
                // one discards the new data.
                if (!m_SWUserInfo.CheckOutAdministratorPassWord(inputFrm.OldAdministratorPassword))
                {
                    MessageBox.Show("旧管理员密码输入错误，修改失败！","提示", MessageBoxButtons.OK, MessageBoxIcon.Error);//判断旧密码的正确性
                    return;
                }

                // Reached only after the old password matched.
                m_SWUserInfo.UpdateAdministratorInfo(inputFrm.NewUser);//修改管理员信息

                MessageBox.Show("修改成功!\r\n\r\n新用户名为："+inputFrm.NewUser.Name+"\r\n\r\n    密码为："+inputFrm.NewUser.PassWord+"\r\n\r\n请牢记密码，若丢失将无法找回！",
                    "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        #endregion
    }
}
