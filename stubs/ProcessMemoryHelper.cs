// 替代件：Localization.ProcessMemoryHelper —— 代码隐藏自身字符串的类（此处不解码），原样把编号作为文本交回
namespace Localization
{
    public static class ProcessMemoryHelper
    {
        /// <summary>交回所给编号的文本</summary>
        public static string DecryptString(int id)
        {
            return id.ToString();
        }
    }
}
