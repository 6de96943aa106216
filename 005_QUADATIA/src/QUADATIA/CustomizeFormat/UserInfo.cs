/*
 * Keeps the user accounts and one administrator account in two binary files in the system
 * directory, and rewrites a whole file after each change. Each file starts with 1000 random bytes,
 * followed by records made of a state byte and two 30-byte fields for name and password; byte i of
 * a field is followed by i random bytes. Constructing SWUserInfo first loads or creates the
 * administrator record, then reads the user list. Adding, deleting or updating the administrator
 * writes the file back straight away, and CheckUserInfo matches login input against these records
 * to choose a LogOnUserType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace QUADATIA.CustomizeFormat
{
    /// <summary>
    /// 用户信息
    /// </summary>
    public class UserInfo
    {
        public string Name;
        public string PassWord;
        /// <summary>
        /// A state of 1 means a normal user, and any other value means a limited one (see
        /// CheckUserInfo); AddUserInfo always sets it to 1.
        /// </summary>
        public byte State;

        public UserInfo()
        {

        }

        /// <summary>
        /// Copies the three fields into a new object, so SorbUsers can swap list entries without
        /// the two slots sharing one instance.
        /// </summary>
        public UserInfo(UserInfo newUI)
        {
            this.Name = newUI.Name;
            this.PassWord = newUI.PassWord;
            this.State = newUI.State;
        }
    }

    /// <summary>
    /// Software User Information
    /// </summary>
    public class SWUserInfo
    {
        public List<UserInfo> liUsers = new List<UserInfo>();
        public UserInfo AdministratorInfomation = new UserInfo();

        public SWUserInfo()
        {
            // The administrator record is loaded, or created, before the user list, so it is set
            // even when sw.dll does not exist.
            InitialAdministratorInfomation();

            string swDName = Path.Combine(System.Environment.SystemDirectory, "sw.dll");
            if (!File.Exists(swDName))
            {
                return;
            }

            FileStream fs = new FileStream(swDName, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);            
            // Skips the 1000-byte random header written by SaveUsers.
            fs.Seek(1000, SeekOrigin.Begin);
            byte[] contents = br.ReadBytes((int)(fs.Length-1000));
            
            int index = 0;
            byte[] NA = new byte[30];
            byte[] PW = new byte[30];

            // Each record takes 1 + 465 + 465 = 931 bytes, because a 30-byte field with i padding
            // bytes after byte i spans 30 + (0+1+…+29) = 465 bytes.
            while (index < contents.Length)
            {
                UserInfo ui = new UserInfo();
                ui.State = contents[index++];

                for (int i = 0; i < 30; i++)
                {
                    NA[i] = contents[index];
                    // Steps over this byte and the i padding bytes after it: i=0 moves 1 byte, i=1
                    // moves 2, and so on, matching WriteAnUserInfo.
                    index += i+1;
                }
                for (int i = 0; i < 30; i++)
                {
                    PW[i] = contents[index];
                    index += i+1;
                }
                // Trimming removes the spaces that WriteAnUserInfo added with PadRight.
                ui.Name = System.Text.Encoding.Default.GetString(NA).Trim(' ');
                ui.PassWord = System.Text.Encoding.Default.GetString(PW).Trim(' ');
                liUsers.Add(ui);

                NA = new byte[30];
                PW = new byte[30];
            }
            br.Close();
            fs.Close();            
        }

        /// <summary>
        /// 验更改管理员权限的密码
        /// </summary>
        /// <param name="oldPW">老密码</param>
        /// <returns>验证结果</returns>
        public bool CheckOutAdministratorPassWord(string oldPW)
        {
            return AdministratorInfomation.PassWord.Equals(oldPW);
        }

        /// <summary>
        /// 添加新用户
        /// </summary>
        /// <param name="name">用户名</param>
        /// <param name="password">密码</param>
        public void AddUserInfo(string name, string password)
        {
            // Both fields are stored in exactly 30 encoded bytes, so longer values are rejected
            // before anything is changed.
            if (System.Text.Encoding.Default.GetByteCount(name) > 30)
            {
                throw new Exception("user name is longer than 30 bytes!");
            }
            if (System.Text.Encoding.Default.GetByteCount(password) > 30)
            {
                throw new Exception("password is longer than 30 bytes!");
            }

            UserInfo uUser = new UserInfo();
            uUser.Name = name;
            uUser.PassWord = password;
            uUser.State = 1;
            liUsers.Add(uUser);
            // The list is sorted and the whole file is rewritten each time a user is added; this
            // method does not check for duplicate names, which CheckExistedUser does.
            SorbUsers();
            SaveUsers();
        }

        /// <summary>
        /// 排序
        /// </summary>
        private void SorbUsers()
        {
            // Sorts a copy of the names, then moves the entry matching the n-th sorted name into
            // slot n. Example: [b, a] sorts to [a, b]; at index 0 "a" is found at j=1 and swapped,
            // giving [a, b]; at index 1 "b" is found at j=1 and swaps with itself.
            List<string> NA = new List<string>(liUsers.Count);
            foreach (UserInfo item in liUsers)
            {
                NA.Add(item.Name);
            }
            NA.Sort();

            UserInfo uiTemp = new UserInfo();
            int index, j;
            for (index = 0; index < NA.Count; index++)
            {
                for (j = 0; j < liUsers.Count; j++)
                {
                    if (liUsers[j].Name == NA[index])
                    {
                        uiTemp = new UserInfo(liUsers[j]);
                        liUsers[j] = new UserInfo(liUsers[index]);
                        liUsers[index] = new UserInfo(uiTemp);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 更新管理员信息
        /// </summary>
        /// <param name="newAdminInfo">新的管理员信息</param>
        public void UpdateAdministratorInfo(UserInfo newAdminInfo)
        {
            // Only the password length is checked here.
            if (System.Text.Encoding.Default.GetByteCount(newAdminInfo.PassWord) > 30)
            {
                throw new Exception("password is longer than 30 bytes!");
            }
            AdministratorInfomation.Name = newAdminInfo.Name;
            AdministratorInfomation.PassWord = newAdminInfo.PassWord;

            string swDName = Path.Combine(System.Environment.SystemDirectory, "safeds.dll");
            // FileMode.Create replaces any existing file, so safeds.dll holds exactly one record
            // after this call.
            FileStream fs = new FileStream(swDName, FileMode.Create, FileAccess.Write);
            BinaryWriter bw = new BinaryWriter(fs);

            bw.Write(GetRandomByteArray(1000));
            WriteAnUserInfo(AdministratorInfomation, bw);
            
            bw.Close();
            fs.Close();            
        }

        /// <summary>
        /// 写软件用户信息
        /// </summary>
        public void SaveUsers()
        {
            // Rewrites the whole file from the in-memory list, so deletions and reordering are
            // saved too.
            FileStream fs = new FileStream(Path.Combine(System.Environment.SystemDirectory, "sw.dll"), FileMode.Create, FileAccess.Write);
            BinaryWriter bw = new BinaryWriter(fs);
            
            bw.Write(GetRandomByteArray(1000));
            foreach (UserInfo item in liUsers)
            {
                WriteAnUserInfo(item, bw);
            }
            bw.Close();
            fs.Close();            
        }

        /// <summary>
        /// 写用户信息
        /// </summary>
        /// <param name="ui">用户信息</param>
        /// <param name="bw">流</param>
        private void WriteAnUserInfo(UserInfo ui, BinaryWriter bw)
        {
            string name = ui.Name;
            string password = ui.PassWord;
            int nameByteCount = System.Text.Encoding.Default.GetByteCount(name);
            // Padding makes the string at least 30 characters long, and only the first 30 encoded
            // bytes are written by the loops below.
            name = name.PadRight(30);
            int passwordByteCount = System.Text.Encoding.Default.GetByteCount(password);
            password = password.PadRight(30);
            bw.Write(ui.State);
            byte[] NA = System.Text.Encoding.Default.GetBytes(name);
            byte[] PW = System.Text.Encoding.Default.GetBytes(password);
            for (int i = 0; i < 30; i++)
            {
                bw.Write(NA[i]);
                // After byte i, writes i random bytes; the readers skip these by adding i+1 to
                // their index.
                bw.Write(GetRandomByteArray(i));
            }
            for (int i = 0; i < 30; i++)
            {
                bw.Write(PW[i]);
                bw.Write(GetRandomByteArray(i));
            }
        }

        /// <summary>
        /// 获得随机字节序列
        /// </summary>
        /// <param name="count">随机数个数</param>
        /// <returns>字节数组</returns>
        private byte[] GetRandomByteArray(int count)
        {
            Random newRm = new Random();
            byte[] newByteArray = new byte[count];
            for (int i = 0; i < count; i++)
            {
                // Next(0, 255) gives values 0 to 254, since the upper bound is exclusive.
                newByteArray[i] = (byte)newRm.Next(0, 255);
            }
            return newByteArray;
        }

        /// <summary>
        /// 检查用户信息
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <param name="passWord">密码</param>
        /// <returns>检查结果</returns>
        public LogOnUserType CheckUserInfo(string userName, string passWord)
        {
            // The administrator is checked first, so a list user who has the same name and
            // password as the administrator logs in as Administrator.
            if (userName == AdministratorInfomation.Name && passWord == AdministratorInfomation.PassWord)
            {
                return LogOnUserType.Administrator;
            }
            else
            {
                for (int i = 0; i < liUsers.Count; i++)
                {
                    if (liUsers[i].Name == userName && liUsers[i].PassWord == passWord)
                    {
                        if (liUsers[i].State == 1)
                        {
                            return LogOnUserType.Normal;
                        }
                        else
                        {
                            return LogOnUserType.BeLimited;
                        }
                    }
                }
            }
            return LogOnUserType.None;
        }

        /// <summary>
        /// 初始程序管理员信息
        /// </summary>
        public void InitialAdministratorInfomation()
        {
            string safeDName = Path.Combine(System.Environment.SystemDirectory, "safeds.dll");
            if (File.Exists(safeDName))
            {
                FileStream fs = new FileStream(safeDName, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(fs);
                // A file shorter than its 1000-byte header is deleted, and the recursive call then
                // falls into the else branch, which writes a new default record.
                if (fs.Length < 1000)
                {
                    br.Close();
                    fs.Close();
                    File.Delete(safeDName);
                    InitialAdministratorInfomation();
                    return;
                }
                fs.Seek(1000, SeekOrigin.Begin);
                byte[] contents = br.ReadBytes((int)(fs.Length-1000));

                int index = 0;
                byte[] NA = new byte[30];
                byte[] PW = new byte[30];
                int i, j;
                // Skips the state byte at the start of the record; the administrator record's
                // state is not used.
                index += 1;
                while (index < contents.Length)
                {
                    for (i = 0; i < 30; i++)
                    {
                        NA[i] = contents[index];
                        index += i+1;
                    }
                    for (j = 0; j < 30; j++)
                    {
                        PW[j] = contents[index];
                        index += j+1;
                    }
                    AdministratorInfomation.Name = System.Text.Encoding.Default.GetString(NA).Trim(' ');
                    AdministratorInfomation.PassWord = System.Text.Encoding.Default.GetString(PW).Trim(' ');
                    // Only the first record is read.
                    break;
                }

                br.Close();
                fs.Close();
            }
            else
            {
                // When safeds.dll is missing, a default administrator is written through
                // UpdateAdministratorInfo, which also sets AdministratorInfomation.
                UserInfo ui = new UserInfo();
                ui.Name = "admin";
                ui.PassWord = "admin";
                UpdateAdministratorInfo(ui);
            }
        }

        /// <summary>
        /// 检查用户名是否已存在（包括管理员）
        /// </summary>
        /// <param name="ui">待检查的用户信息</param>
        /// <returns>true-已存在 false-不存在</returns>
        public bool CheckExistedUser(UserInfo ui)
        {
            // Names are compared with exact, case-sensitive string equality, against the
            // administrator first and then each list entry.
            if (ui.Name == AdministratorInfomation.Name)
            {
                return true;
            }
            foreach (UserInfo item in liUsers)
            {
                if (item.Name == ui.Name)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// 删除用户
        /// </summary>
        public void DelectUser(int index)
        {
            // Saves straight after removing, so the file stays in step with the list; an index
            // outside the list makes RemoveAt throw before anything is saved.
            liUsers.RemoveAt(index);
            SaveUsers();
        }
    }

    
}
