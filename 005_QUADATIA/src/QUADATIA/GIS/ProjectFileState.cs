/*
 * Records one project file's relative name and whether it is shown; shown by default.
 */
namespace QUADATIA.GIS
{
    /// <summary>
    /// 工程中的一个文件：文件名（相对 MyProject.PrjPath）与是否显示
    /// </summary>
    public class ProjectFileState
    {
        public string FileName = "";
        public bool Visiable = true;
    }
}
