/*
 * Declares the event contract for compacting editable layers. Handlers get an old and new entity
 * ID, a deleted ID, or only the attached DataTables, so that they can correct those tables.
 * RebuildXrw takes the layer file paths and a flag.
 */
using System.Collections.Generic;
using System.Data;

namespace QUADATIA_GIS_File.ConvertClass
{
    /// <summary>
    /// 整理（抽稀）可编辑图层：去掉已删除的实体并重新编号，附加表经事件交调用者修正。
    /// 本类让文件原样保留、不发出事件。
    /// </summary>
    public class RebuildXrwFile
    {
        public delegate void RebuildXrwEntityHandle(int oldID, int newID, List<DataTable> tables);
        public delegate void DeleteXrwEntityHandle(int id, List<DataTable> tables);
        public delegate void ClearInEffectRecordHandle(List<DataTable> tables);
        public event RebuildXrwEntityHandle RebuildXrwEntity;
        public event DeleteXrwEntityHandle DeleteXrwEntity;
        public event ClearInEffectRecordHandle ClearInEffectRecord;

        public RebuildXrwFile()
        {
        }

        public void RebuildXrw(string[] files, bool b)
        {
        }
    }
}
