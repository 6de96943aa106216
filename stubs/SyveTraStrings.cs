// 替代件：006 隐藏自身字符串的类 sTpk4WecjvpVrI4awG.SuE2vCbawhOowkovDA.B4eSPuE92vRcdUdF5N。
// 不解码：原样交回给它的编号（作为文本）。
namespace sTpk4WecjvpVrI4awG
{
    public class SuE2vCbawhOowkovDA
    {
        public class B4eSPuE92vRcdUdF5N
        {
            public static string E9VEmTJ6Q(int id)
            {
                return id.ToString();
            }
        }
    }
}
