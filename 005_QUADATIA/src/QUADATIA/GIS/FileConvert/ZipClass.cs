/*
 * Extracts each file entry of a zip archive into a destination folder, creating subfolders and
 * overwriting same-named files, and returns the written paths in archive order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace QUADATIA.GIS.FileConvert
{
    /// <summary>
    /// 压缩文件
    /// </summary>
    public static class ZipClass
    {
        /// <summary>
        /// 把 zip 中的每个文件解压到 destDir（同名覆盖），返回解压出的文件；失败时为 null
        /// </summary>
        public static string[] UnZip(string zipFile, string destDir)
        {
            try
            {
                List<string> files = new List<string>();
                using (ZipArchive zip = ZipFile.OpenRead(zipFile))
                {
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        // Folder entries have an empty Name and are skipped; a folder appears only
                        // when a file inside it is extracted.
                        if (entry.Name == "") continue;//文件夹
                        string path = Path.Combine(destDir, entry.FullName.Replace('\\', '/'));
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        entry.ExtractToFile(path, true);
                        files.Add(path);
                    }
                }
                return files.ToArray();
            }
            catch (Exception)
            {
                // Files already extracted before the failure stay on disk even though no list is
                // returned.
                return null;
            }
        }
    }
}
