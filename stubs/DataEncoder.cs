// 替代件：008 隐藏自身字符串的类 Magic.DataEncoder。
// 不解码：原样交回给它的字符串。
namespace Magic
{
    public static class DataEncoder
    {
        public static string Decode3110(string text)
        {
            return text;
        }
    }
}
