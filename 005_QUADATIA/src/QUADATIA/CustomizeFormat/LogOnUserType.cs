using System.Security;
using System.Security.Cryptography;

using System.Windows.Forms;

using System.Data.OleDb;


namespace QUADATIA.CustomizeFormat
{
    /// <summary>
    /// Stored as a byte; any new level must fit in 0 to 255.
    /// </summary>
    public enum LogOnUserType : byte
    {
        /// <summary>
        /// Zero is the default, so an unset value means no access level.
        /// </summary>
        None = 0,
        /// <summary>
        /// 同 None（登录窗口用此名）
        /// </summary>
        Nonuser = None,
        /// <summary>
        /// 管理员
        /// </summary>
        Administrator = 1,
        /// <summary>
        /// 普通用户
        /// </summary>
        Normal = 2,
        /// <summary>
        /// 受限用户
        /// </summary>
        BeLimited = 3,
    }
}
