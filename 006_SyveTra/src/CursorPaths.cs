/*
 * Holds cursor file paths that begin with "/", ready to be appended straight to the startup
 * folder.
 */
namespace SyveTra
{
    /// <summary>
    /// 编辑与平移用的光标文件，接在 Application.StartupPath 之后
    /// </summary>
    static class CursorPaths
    {
        public static string tempCursorPath = "/Cursors/Temp.cur";
        public static string panCursorPath = "/Cursors/Pan.cur";
        public static string editVertexCursorPath = "/Cursors/EditVertex.cur";
        public static string moveEntityCursorPath = "/Cursors/MoveEntity.cur";
        public static string editEntityCursorPath = "/Cursors/EditEntity.cur";
    }
}
