/*
 * Holds a project's data folder, its dictionary and parameter file names, its layer and image
 * lists and its initial extent, and reads and writes them in the file format shown on the class.
 * Open parses the lines, then probes candidate folders with HoldsFiles, which checks the names
 * just parsed. It then loads the dictionary from the folder it chose. Save writes the data folder
 * relative to the project file where possible. The Changed flag is cleared by Open and Save and
 * set by AddFileData.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using ZenroLor;

namespace QUADATIA.GIS
{
    /// <summary>
    /// 工程文件（.xprj、.prj）。UTF-8 文本，每行 “键=值”，数值用不变区域性：
    /// <code>
    /// [QUADATIA Project]
    /// Name=a.prj
    /// DicName=a.dic
    /// DamName=a.dam
    /// DataFolder=Data              （数据文件夹，相对工程文件所在文件夹；空为同一文件夹）
    /// WorkArea=xmin,ymin,xmax,ymax （可无）
    /// Vector=1,a.xrw               （显示标志 1/0，文件名相对数据文件夹；每个矢量图层一行）
    /// Image=0,b.zmp                （每个影像一行）
    /// </code>
    /// 打开时 PrjPath 取下列第一个含有所列文件的文件夹：工程文件夹/DataFolder、工程文件夹/Data、工程文件夹/工程名（不带扩展名）、工程文件夹。
    /// </summary>
    public class MyProject
    {
        /// <summary>工程文件名（带扩展名）</summary>
        public string Name = "";
        /// <summary>数据（图层、字典、参数文件）所在文件夹</summary>
        public string PrjPath = "";
        /// <summary>
        /// Both are file names looked up inside PrjPath.
        /// </summary>
        public string DicName = "";
        public string DamName = "";
        /// <summary>
        /// Entries hold a name relative to PrjPath, or the path as given for files outside it.
        /// </summary>
        public List<ProjectFileState> VectoLayers = new List<ProjectFileState>();
        public List<ProjectFileState> GridImages = new List<ProjectFileState>();
        /// <summary>字典中的要素，顺序即移动站发来的图层序号</summary>
        public List<XEssential> Essentials = new List<XEssential>();
        /// <summary>初始显示范围，未存时为空</summary>
        public EdgeBox WorkArea = new EdgeBox();

        private bool m_Changed = false;
        //打开的工程文件（保存时写回原处）
        private string m_PrjFile = null;

        /// <summary>影像文件的扩展名，其他文件为矢量图层</summary>
        private static readonly string[] ImageExts = { ".zmp", ".whj", ".img", ".grd" };

        public bool Changed
        {
            get { return m_Changed; }
            set { m_Changed = value; }
        }

        /// <summary>
        /// 打开工程文件；出错时返回 false
        /// </summary>
        public bool Open(string prjFile)
        {
            try
            {
                // Stays empty when there is no DataFolder line, so PrjPath then starts as the
                // project's own folder.
                string folder = "";
                // Only the lists are reset; DicName, DamName and WorkArea keep their earlier
                // values if the file lacks those keys.
                VectoLayers.Clear();
                GridImages.Clear();
                foreach (string line in File.ReadAllLines(prjFile, Encoding.UTF8))
                {
                    int i = line.IndexOf('=');
                    if (i <= 0) continue;
                    string value = line.Substring(i + 1);
                    switch (line.Substring(0, i).Trim())
                    {
                        case "DicName": DicName = value; break;
                        case "DamName": DamName = value; break;
                        case "DataFolder": folder = value; break;
                        case "WorkArea":
                            string[] w = value.Split(',');
                            // A WorkArea with other than four values is ignored; a non-numeric
                            // value throws, and Open returns false.
                            if (w.Length == 4)
                                WorkArea = new EdgeBox(Num(w[0]), Num(w[1]), Num(w[2]), Num(w[3]));
                            break;
                        case "Vector":
                        case "Image":
                            ProjectFileState pfs = new ProjectFileState();
                            // "1,a.xrw" gives a visible entry named a.xrw. A value without a comma
                            // keeps the whole value as the name, because IndexOf returns -1.
                            pfs.Visiable = value.StartsWith("1");
                            pfs.FileName = value.Substring(value.IndexOf(',') + 1);
                            (line.StartsWith("Vector") ? VectoLayers : GridImages).Add(pfs);
                            break;
                    }
                }
                m_PrjFile = Path.GetFullPath(prjFile);
                Name = Path.GetFileName(prjFile);
                string dir = Path.GetDirectoryName(m_PrjFile);
                PrjPath = Path.Combine(dir, folder);
                // HoldsFiles checks the names parsed above, so this probe must come after the
                // loop. If no candidate holds any listed file, PrjPath stays at dir combined with
                // DataFolder.
                foreach (string candidate in new string[] { PrjPath, Path.Combine(dir, "Data"), Path.Combine(dir, Path.GetFileNameWithoutExtension(Name)), dir })
                    if (HoldsFiles(candidate))
                    {
                        PrjPath = candidate;
                        break;
                    }
                string dic = Path.Combine(PrjPath, DicName);
                // A missing or unnamed dictionary gives an empty list; a dictionary that fails to
                // parse throws into the catch below.
                Essentials = DicName != "" && File.Exists(dic) ? FileIO.ReadDictionary(dic) : new List<XEssential>();
                m_Changed = false;
                return true;
            }
            catch (Exception)
            {
                // Fields assigned before the failure, such as the cleared layer lists, keep their
                // new values.
                return false;
            }
        }

        /// <summary>
        /// 写工程文件：打开过的写回原处，否则写到 PrjPath/Name
        /// </summary>
        public void Save()
        {
            string file = m_PrjFile ?? Path.Combine(PrjPath, Name);
            string dir = Path.GetDirectoryName(Path.GetFullPath(file));
            string data = Path.GetFullPath(PrjPath);
            // When PrjPath holds none of the listed files but its Data subfolder does, the
            // subfolder is saved as the data folder, which is the same Data candidate Open tries.
            if (!HoldsFiles(data) && HoldsFiles(Path.Combine(data, "Data")))
                data = Path.Combine(data, "Data");
            string folder = data;
            // DataFolder is empty when the data folder is the project folder, and relative when it
            // lies below it: D:\prj and D:\prj\Data give Data. Otherwise it is the absolute path.
            if (data.TrimEnd(Path.DirectorySeparatorChar) == dir) folder = "";
            else if (data.StartsWith(dir + Path.DirectorySeparatorChar)) folder = data.Substring(dir.Length + 1);

            CultureInfo ci = CultureInfo.InvariantCulture;
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("[QUADATIA Project]");
            sb.AppendLine("Name=" + Name);
            sb.AppendLine("DicName=" + DicName);
            sb.AppendLine("DamName=" + DamName);
            sb.AppendLine("DataFolder=" + folder);
            // Written only when set; the R format keeps each double exact, so Open reads back the
            // same values.
            if (!WorkArea.IsEmpty())
                sb.AppendLine(string.Format(ci, "WorkArea={0:R},{1:R},{2:R},{3:R}", WorkArea.Xmin, WorkArea.Ymin, WorkArea.Xmax, WorkArea.Ymax));
            foreach (ProjectFileState pfs in VectoLayers)
                sb.AppendLine("Vector=" + (pfs.Visiable ? "1," : "0,") + pfs.FileName);
            foreach (ProjectFileState pfs in GridImages)
                sb.AppendLine("Image=" + (pfs.Visiable ? "1," : "0,") + pfs.FileName);
            File.WriteAllText(file, sb.ToString(), Encoding.UTF8);
            m_Changed = false;
        }

        /// <summary>
        /// 把文件（在 PrjPath 下的取相对路径）按扩展名加入矢量图层或影像
        /// </summary>
        public void AddFileData(string[] files)
        {
            // A single trailing separator makes the prefix test match whole folder names only, so
            // a file in a sibling Data2 is not treated as inside Data.
            string root = Path.GetFullPath(PrjPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            foreach (string file in files)
            {
                ProjectFileState pfs = new ProjectFileState();
                string full = Path.GetFullPath(file);
                // Files outside PrjPath keep the path as passed in, not the full path.
                pfs.FileName = full.StartsWith(root) ? full.Substring(root.Length) : file;
                pfs.Visiable = true;
                // The extension is lower-cased, so .ZMP counts as an image just like .zmp.
                if (Array.IndexOf(ImageExts, Path.GetExtension(file).ToLower()) >= 0)
                    GridImages.Add(pfs);
                else
                    VectoLayers.Add(pfs);
            }
            // Set even when the array is empty.
            m_Changed = true;
        }

        //文件夹中有所列的文件（图层、影像、字典或参数文件）
        private bool HoldsFiles(string folder)
        {
            if (!Directory.Exists(folder)) return false;
            List<string> names = new List<string> { DicName, DamName };
            foreach (ProjectFileState pfs in VectoLayers) names.Add(pfs.FileName);
            foreach (ProjectFileState pfs in GridImages) names.Add(pfs.FileName);
            foreach (string name in names)
                if (name != "" && File.Exists(Path.Combine(folder, name))) return true;
            return false;
        }

        /// <summary>
        /// Throws on non-numeric text, which Open's catch turns into a false result.
        /// </summary>
        private static double Num(string s)
        {
            return double.Parse(s, CultureInfo.InvariantCulture);
        }
    }
}
