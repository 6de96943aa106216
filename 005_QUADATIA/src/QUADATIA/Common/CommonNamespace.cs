namespace QUADATIA.Common
{
    //命名空间 QUADATIA.Common 在引用它的程序中可见（TxtInfo.cs 有 using）
    internal static class CommonNamespace
    {
    }
}
