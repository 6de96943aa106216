namespace QUADATIA.ImageProcess.Alogrithm
{
    //命名空间 QUADATIA.ImageProcess.Alogrithm 在引用它的程序中可见（PreviewForm.6.cs 有 using）
    internal static class AlogrithmNamespace
    {
    }
}
