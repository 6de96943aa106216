namespace QUADATIA.ComponentsForm.Class
{
    //命名空间 QUADATIA.ComponentsForm.Class 在引用它的程序中可见（UpdateForm.cs 有 using）
    internal static class ClassNamespace
    {
    }
}
