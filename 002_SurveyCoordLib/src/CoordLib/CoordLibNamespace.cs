namespace CoordLib
{
    /// <summary>
    /// CoordLib 命名空间（008 UpdateForm 引用它，未用其中成员）；命名空间须含一个类型才能被引用
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
