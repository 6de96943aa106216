/*
 * Reads an ellipsoid table from CSV and a datum parameter file, then loads up to three grid files
 * (two plane-correction grids and one height grid) into the parameter object. Parsing uses the
 * invariant culture, so decimals must use a dot. Errors reading the ellipsoid table or the .dam
 * file propagate to the caller, while a grid file that is missing or malformed becomes an empty
 * grid head. Interpolate reads the loaded node values back as a bilinear estimate at a latitude
 * and longitude given in radians.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace QUADATIA.CoordLib
{
    /// <summary>
    /// 读椭球表、参数文件（.dam）和格网文件。
    /// 格网文件（*.ggf、*.zgf、*.bin、*.grd）为文本：第一行 “最小纬度 最大纬度 最小经度 最大经度 纬度间隔 经度间隔”（度），
    /// 其后按纬度由南到北、每行经度由西到东给出各节点的值：平面格网每点 “北改正 东改正”（米），高程格网每点高程异常（米）。
    /// </summary>
    public static class DatumReader
    {
        /// <summary>
        /// Empty entries are dropped when splitting, so runs of spaces or mixed separators between
        /// grid values are accepted.
        /// </summary>
        private static readonly char[] Separators = { ' ', '\t', ',', ';' };

        /// <summary>
        /// 读椭球表：每行 “名称,长半轴(米),扁率倒数”，空行忽略
        /// </summary>
        public static Ellipse[] ReadEllipses(string csvPath)
        {
            List<Ellipse> list = new List<Ellipse>();
            foreach (string line in File.ReadAllLines(csvPath))
            {
                if (line.Trim() == "") continue;
                // Split on comma only, so a name cannot contain a comma, and a line with fewer
                // than three fields throws.
                string[] w = line.Split(',');
                Ellipse e = new Ellipse();
                e.Name = w[0].Trim();
                e.A = double.Parse(w[1], CultureInfo.InvariantCulture);
                e.F = double.Parse(w[2], CultureInfo.InvariantCulture);
                list.Add(e);
            }
            return list.ToArray();
        }

        /// <summary>
        /// 读参数文件，并从 geoPath 读它所用格网的文件头；文件不能读时抛出异常
        /// </summary>
        public static QUADATIADatumPar ReadDatumPar(string damFile, ref bool ok, string geoPath)
        {
            QUADATIADatumPar p = new QUADATIADatumPar();
            using (StreamReader reader = new StreamReader(damFile))
            {
                p.DataTextOut(null, reader, false);
            }
            // The grid file names come from p, so the grids are loaded only after the .dam file
            // has been read into p.
            GetXYGridHead(geoPath, ref p);
            GetXYGrid2Head(geoPath, ref p);
            GetHGridHead(geoPath, ref p);
            ok = true;
            return p;
        }

        /// <summary>
        /// 平面格网 dir/XYGridFile 的文件头 → pXYGrid
        /// </summary>
        public static void GetXYGridHead(string dir, ref QUADATIADatumPar p)
        {
            p.pXYGrid = ReadGrid(dir, p.XYGridFile);
        }

        /// <summary>
        /// 第二平面格网 dir/XYGridFile2 的文件头 → pXYGrid2
        /// </summary>
        public static void GetXYGrid2Head(string dir, ref QUADATIADatumPar p)
        {
            p.pXYGrid2 = ReadGrid(dir, p.XYGridFile2);
        }

        /// <summary>
        /// 高程格网 dir/HGridFile 的文件头 → pHFixGrid
        /// </summary>
        public static void GetHGridHead(string dir, ref QUADATIADatumPar p)
        {
            p.pHFixGrid = ReadGrid(dir, p.HGridFile);
        }

        //读格网文件（头和节点值）；文件不存在或格式不对时返回空文件头，不抛出异常
        private static QUADATIAGridHead ReadGrid(string dir, string name)
        {
            QUADATIAGridHead h = new QUADATIAGridHead();
            try
            {
                string file = Path.Combine(dir, name);
                // Path.Combine runs before the name check, so a null name throws here and is
                // turned into an empty head by the catch.
                if (string.IsNullOrEmpty(name) || !File.Exists(file)) return h;
                string[] lines = File.ReadAllLines(file);
                int n = 0;
                while (lines[n].Trim() == "") n++;
                string[] w = lines[n].Split(Separators, StringSplitOptions.RemoveEmptyEntries);
                double[] v = new double[6];
                for (int i = 0; i < 6; i++) v[i] = double.Parse(w[i], CultureInfo.InvariantCulture);
                List<double> nodes = new List<double>();
                for (int i = n + 1; i < lines.Length; i++)
                    foreach (string s in lines[i].Split(Separators, StringSplitOptions.RemoveEmptyEntries))
                        nodes.Add(double.Parse(s, CultureInfo.InvariantCulture));
                QUADATIAGridHead g = new QUADATIAGridHead();
                g.Name = name;
                g.GLAMN = v[0]; g.GLAMX = v[1]; g.GLOMN = v[2]; g.GLOMX = v[3]; g.DLA = v[4]; g.DLO = v[5];
                // The header fields are also kept as their original text alongside the parsed
                // numbers.
                g.szGLAMN = w[0]; g.szGLAMX = w[1]; g.szGLOMN = w[2]; g.szGLOMX = w[3]; g.szDLA = w[4]; g.szDLO = w[5];
                // Rounding absorbs floating error in the quotient, e.g. 30 to 32 at 0.5 gives 4
                // intervals, so 5 rows even if the division yields 3.9999999.
                g.NLA = (int)Math.Round((g.GLAMX - g.GLAMN) / g.DLA) + 1;
                g.NLO = (int)Math.Round((g.GLOMX - g.GLOMN) / g.DLO) + 1;
                g.Nodes = nodes.ToArray();
                return g;
            }
            catch (Exception)
            {
                return h;
            }
        }

        /// <summary>
        /// 格网在 B、L（弧度）处的双线性内插值（每节点的各个值）；点在格网外或无节点值时为 null
        /// </summary>
        internal static double[] Interpolate(QUADATIAGridHead g, double B, double L)
        {
            if (g.Nodes == null || g.NLA < 2 || g.NLO < 2) return null;
            // k is the number of values per node, e.g. a 3×4 plane grid with 24 values gives k = 2
            // (north and east corrections).
            int k = g.Nodes.Length / (g.NLA * g.NLO);
            if (k == 0) return null;
            // fi and fj are fractional row and column indices, e.g. GLAMN 30, DLA 0.5 and B =
            // 31.2° give fi = 2.4.
            double fi = (B * 180 / Math.PI - g.GLAMN) / g.DLA, fj = (L * 180 / Math.PI - g.GLOMN) / g.DLO;
            if (fi < 0 || fj < 0 || fi > g.NLA - 1 || fj > g.NLO - 1) return null;
            // A point exactly on the last row or column is clamped into the last cell, so fi
            // becomes 1 and the result takes the edge nodes.
            int i = Math.Min((int)fi, g.NLA - 2), j = Math.Min((int)fj, g.NLO - 2);
            fi -= i; fj -= j;
            double[] r = new double[k];
            for (int m = 0; m < k; m++)
            {
                // Nodes run south to north by row, west to east within a row, with each node's k
                // values stored together.
                Func<int, int, double> at = (a, b) => g.Nodes[((i + a) * g.NLO + j + b) * k + m];
                r[m] = (1 - fi) * (1 - fj) * at(0, 0) + (1 - fi) * fj * at(0, 1) + fi * (1 - fj) * at(1, 0) + fi * fj * at(1, 1);
            }
            return r;
        }
    }
}
