/*
 * Reads and writes the key=value dictionary files laid out on the class. Each Essential line
 * starts a new XEssential, and the Type, MarkOne, Symbol, Line, Area and Field lines after it fill
 * that essential. SaveDictionary writes the same layout, so the two methods round-trip. Numbers go
 * through the invariant-culture helpers at the end, colours as ARGB integers and enums as their
 * numeric values. A separate helper tests whether a file can be opened exclusively.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Text;

namespace QUADATIA.GIS
{
    /// <summary>
    /// 文件读写。
    /// 字典文件（.dic、.edt）为 UTF-8 文本，每行 “键=值”，数值用不变区域性，颜色为 ARGB 整数，枚举为其数值：
    /// <code>
    /// [QUADATIA Dictionary]
    /// Essential=杆塔                 （一种要素开始，其后各行属于它）
    /// Type=1                         （ZenroLor.ShapeType）
    /// MarkOne=NAME                   （标注字段名，可为空）
    /// Symbol=12,-65536,9679,Arial    （SymbolSize,SymbolColor,SymbolIndex,SymbolFile）
    /// Line=1,-16776961,0             （LineWidth,LineColor,LineStyle）
    /// Area=1,-16777216,0,-7278960,0  （AreaOutLineWidth,AraeOutLineColor,AreaOutLineStyle,AreaFillColor,AreaFillStyle）
    /// Field=3,20,ID                  （TYPE,Length,NAME；每字段一行，按顺序）
    /// </code>
    /// 要素与字段的顺序保持不变；空行和不认识的键忽略。
    /// </summary>
    public static partial class FileIO
    {
        /// <summary>
        /// 文件是否被别的窗口或进程占用（以独占方式打不开）；不存在的文件为 false
        /// </summary>
        public static bool FileIsOpened(string path)
        {
            // Opening with FileShare.None raises an IOException whenever another handle is open on
            // the file. The missing-file and missing-folder exceptions derive from IOException, so
            // they must be caught first to report false. A file this process may not write also
            // reports false.
            try
            {
                using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
                return false;
            }
            catch (FileNotFoundException) { return false; }
            catch (DirectoryNotFoundException) { return false; }
            catch (IOException) { return true; }
            catch (UnauthorizedAccessException) { return false; }
        }

        /// <summary>
        /// 读字典文件
        /// </summary>
        public static List<XEssential> ReadDictionary(string path)
        {
            List<XEssential> liEsses = new List<XEssential>();
            XEssential ess = null;
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                int i = line.IndexOf('=');
                // Lines with no '=' or with '=' first, such as the header and blank lines, are
                // skipped.
                if (i <= 0) continue;
                string key = line.Substring(0, i).Trim();
                string value = line.Substring(i + 1);
                if (key == "Essential")
                {
                    ess = new XEssential();
                    ess.EssName = value;
                    liEsses.Add(ess);
                    continue;
                }
                // Keys that come before the first Essential line have no owner and are ignored.
                if (ess == null) continue;
                // The piece count is capped so that the last piece keeps any commas: four pieces
                // for Symbol, so SymbolFile may contain commas, and three for Field, so "3,20,A,B"
                // gives NAME "A,B". Missing pieces or non-numeric values throw, and the exception
                // leaves ReadDictionary.
                string[] v = value.Split(new char[] { ',' }, key == "Symbol" ? 4 : 3);
                switch (key)
                {
                    case "Type": ess.EssType = (ZenroLor.ShapeType)Int(value); break;
                    case "MarkOne": ess.MarkOne = value; break;
                    case "Symbol":
                        ess.EssSign.SymbolSize = Int(v[0]);
                        ess.EssSign.SymbolColor = Color.FromArgb(Int(v[1]));
                        ess.EssSign.SymbolIndex = Int(v[2]);
                        ess.EssSign.SymbolFile = v[3];
                        break;
                    case "Line":
                        ess.EssSign.LineWidth = Single(v[0]);
                        ess.EssSign.LineColor = Color.FromArgb(Int(v[1]));
                        ess.EssSign.LineStyle = (DashStyle)Int(v[2]);
                        break;
                    case "Area":
                        // Area has five values, so it is split again without a limit.
                        v = value.Split(',');
                        ess.EssSign.AreaOutLineWidth = Single(v[0]);
                        ess.EssSign.AraeOutLineColor = Color.FromArgb(Int(v[1]));
                        ess.EssSign.AreaOutLineStyle = (DashStyle)Int(v[2]);
                        ess.EssSign.AreaFillColor = Color.FromArgb(Int(v[3]));
                        ess.EssSign.AreaFillStyle = (byte)Int(v[4]);
                        break;
                    case "Field":
                        XField field = new XField();
                        field.TYPE = (ZenroLor.FieldType)Int(v[0]);
                        field.Length = Int(v[1]);
                        field.NAME = v[2];
                        ess.EssFields.Add(field);
                        break;
                }
            }
            return liEsses;
        }

        /// <summary>
        /// 写字典文件（格式见类的说明），与 ReadDictionary 互逆
        /// </summary>
        public static void SaveDictionary(string path, List<XEssential> liEsses)
        {
            // The invariant culture writes fractional widths with '.', which Single() parses back.
            CultureInfo ci = CultureInfo.InvariantCulture;
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("[QUADATIA Dictionary]");
            foreach (XEssential ess in liEsses)
            {
                XSign s = ess.EssSign;
                sb.AppendLine("Essential=" + ess.EssName);
                sb.AppendLine("Type=" + (int)ess.EssType);
                sb.AppendLine("MarkOne=" + ess.MarkOne);
                sb.AppendLine(string.Format(ci, "Symbol={0},{1},{2},{3}", s.SymbolSize, s.SymbolColor.ToArgb(), s.SymbolIndex, s.SymbolFile));
                sb.AppendLine(string.Format(ci, "Line={0},{1},{2}", s.LineWidth, s.LineColor.ToArgb(), (int)s.LineStyle));
                sb.AppendLine(string.Format(ci, "Area={0},{1},{2},{3},{4}", s.AreaOutLineWidth, s.AraeOutLineColor.ToArgb(), (int)s.AreaOutLineStyle, s.AreaFillColor.ToArgb(), s.AreaFillStyle));
                foreach (XField field in ess.EssFields)
                    sb.AppendLine("Field=" + (int)field.TYPE + "," + field.Length + "," + field.NAME);
            }
            // Replaces any existing file; the UTF-8 encoding matches what ReadDictionary reads
            // with.
            File.WriteAllText(path, sb.ToString(), Encoding.UTF8);
        }

        /// <summary>
        /// Trims spaces around a piece and throws FormatException on non-numeric text;
        /// ReadDictionary does not catch it.
        /// </summary>
        private static int Int(string s)
        {
            return int.Parse(s.Trim(), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The float counterpart of Int, used for line and outline widths.
        /// </summary>
        private static float Single(string s)
        {
            return float.Parse(s.Trim(), CultureInfo.InvariantCulture);
        }
    }
}
