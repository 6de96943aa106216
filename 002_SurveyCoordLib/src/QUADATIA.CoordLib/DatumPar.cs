/*
 * Holds one coordinate system's parameters as public fields, grouped into nested parameter blocks,
 * and reads and writes them as "name=value" text through reflection. WriteFields recurses into
 * class-typed fields and writes dotted keys such as "PPs.szLo=117". SetField walks the same dotted
 * path back to a field. Because keys come from field names, renaming a public field changes the
 * file format. Properties such as sWX and szT, and the internal grid Nodes, are never written.
 * After both reading and writing, PPs.Add is recomputed from Lo.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace QUADATIA.CoordLib
{
    /// <summary>
    /// 坐标系参数（.dam 文件的内容）
    /// </summary>
    public class QUADATIADatumPar
    {
        /// <summary>源椭球、目标（当地）椭球：QUADATIATempPar.pEllipser 的下标</summary>
        public int SouceEllips, LocalEllips;
        /// <summary>投影、转换、平面平差、高程拟合、多项式模型：Coord 中各枚举的值</summary>
        public int ProjModel, ConvertModel, PaneModel, HeightModel, HFixModel;
        /// <summary>Helmert 公式 0 简化/1 完整；e² 0 由 1/f/1 由 a、b；处理方式；是否启用第二平面格网</summary>
        public int helmertformula, e2formula, processingmode, IsEnable2ndXYGrid;
        /// <summary>平面格网、第二平面格网、高程格网的文件名（在 GeoPath 中），"" 为无</summary>
        public string XYGridFile = "", XYGridFile2 = "", HGridFile = "";
        /// <summary>投影参数</summary>
        public QUADATIAProjPar PPs = new QUADATIAProjPar();
        /// <summary>七参数</summary>
        public QUADATIASevenPar SPs = new QUADATIASevenPar();
        /// <summary>平面四参数</summary>
        public QUADATIAFourPar FPs = new QUADATIAFourPar();
        /// <summary>TGO 平面平差、自由平面平差参数</summary>
        public QUADATIAPanePar TFPs = new QUADATIAPanePar(), FFPs = new QUADATIAPanePar();
        /// <summary>高程拟合多项式系数</summary>
        public QUADATIAHeightPar HPs = new QUADATIAHeightPar();
        /// <summary>TGO 高程拟合参数</summary>
        public QUADATIATGOHeightPar THPs = new QUADATIATGOHeightPar();
        /// <summary>自由高程拟合参数</summary>
        public QUADATIAFreeHeightPar FHPs = new QUADATIAFreeHeightPar();
        /// <summary>平面格网、第二平面格网、高程格网的文件头</summary>
        public QUADATIAGridHead pXYGrid = new QUADATIAGridHead(), pXYGrid2 = new QUADATIAGridHead(), pHFixGrid = new QUADATIAGridHead();

        /// <summary>
        /// 读写 .dam 文本：每行 “成员=值”（不变区域性），首行为标题。
        /// bWrite 为 true 时写到 writer（由调用者关闭），否则从 reader 读到末尾；
        /// 无 “=” 的行和不认识的成员忽略。
        /// </summary>
        public void DataTextOut(StreamWriter writer, StreamReader reader, bool bWrite)
        {
            if (bWrite)
            {
                // Add is refreshed first so the file holds the zone that matches the current Lo.
                PPs.Add = Coord.ZoneNumber(this);
                writer.WriteLine("[QUADATIA Datum]");
                WriteFields(writer, "", this);
                writer.Flush();
                return;
            }
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                int i = line.IndexOf('=');
                // Keys are split on '.' and the value is everything after the first '=',
                // untrimmed. The title line and lines starting with '=' are skipped.
                if (i > 0) SetField(this, line.Substring(0, i).Trim().Split('.'), 0, line.Substring(i + 1));
            }
            // Any Add read from the file is overwritten with the zone derived from Lo.
            PPs.Add = Coord.ZoneNumber(this);
        }

        //参数块的类型（写成 “块名.成员”）
        private static bool IsBlock(Type t)
        {
            // Every class-typed field other than string is treated as a nested block and written
            // with a "block." prefix.
            return t.IsClass && t != typeof(string);
        }

        private static void WriteFields(StreamWriter writer, string prefix, object obj)
        {
            // Only public instance fields are included, so properties and internal fields are left
            // out.
            foreach (FieldInfo f in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object v = f.GetValue(obj);
                // Doubles use the "R" format so reading them back gives the same value. Bools are
                // written as True/False, which ChangeType reads back.
                if (IsBlock(f.FieldType)) WriteFields(writer, prefix + f.Name + ".", v);
                else writer.WriteLine(prefix + f.Name + "=" + (v is double ? ((double)v).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture)));
            }
        }

        private static void SetField(object obj, string[] path, int n, string text)
        {
            // Unknown names are ignored without error.
            FieldInfo f = obj.GetType().GetField(path[n], BindingFlags.Public | BindingFlags.Instance);
            if (f == null) return;
            if (IsBlock(f.FieldType))
            {
                // A key that stops at a block name, such as "PPs=...", sets nothing.
                if (n + 1 < path.Length) SetField(f.GetValue(obj), path, n + 1, text);
            }
            else if (n + 1 == path.Length)
            {
                // A value that cannot be converted to the field type throws, and the exception
                // leaves DataTextOut.
                f.SetValue(obj, Convert.ChangeType(text, f.FieldType, CultureInfo.InvariantCulture));
            }
        }
    }

    /// <summary>
    /// 投影参数：角度为度的文本（十进制度或 度:分:秒），其余为数值
    /// </summary>
    public class QUADATIAProjPar
    {
        /// <summary>中央子午线、原点纬度（标准纬线）、基准纬度、标准纬线1/斜轴方位角、标准纬线2/校正网格角</summary>
        public string szLo = "0", szBo = "0", szBc = "0", szB1 = "0", szB2 = "0";
        /// <summary>北加常数、东加常数、比例因子、投影面高程</summary>
        public double NF, EF, Ko = 1, PH;
        /// <summary>东坐标是否加带号；北半球；东半球</summary>
        public bool bAdd, North = true, Eath = true;
        /// <summary>带号（3度带 Lo/3，6度带 (Lo+3)/6，由 Lo 算出）</summary>
        public int Add;
    }

    /// <summary>
    /// 七参数：平移（米）、旋转（弧度）、尺度（ppm）
    /// </summary>
    public class QUADATIASevenPar
    {
        public double DX, DY, DZ, WX, WY, WZ, K;
        /// <summary>旋转角（秒）</summary>
        public double sWX { get { return WX * 180 * 3600 / Math.PI; } set { WX = value * Math.PI / (180 * 3600); } }
        public double sWY { get { return WY * 180 * 3600 / Math.PI; } set { WY = value * Math.PI / (180 * 3600); } }
        public double sWZ { get { return WZ * 180 * 3600 / Math.PI; } set { WZ = value * Math.PI / (180 * 3600); } }
    }

    /// <summary>
    /// 平面四参数：平移（米）、尺度（完整比例）、旋转角 T（弧度）
    /// </summary>
    public class QUADATIAFourPar
    {
        /// <summary>
        /// K defaults to 1 and T to 0, so a fresh instance leaves coordinates unchanged apart from
        /// the DX, DY shift.
        /// </summary>
        public double DX, DY, K = 1, T;
        /// <summary>旋转角文本（度），设置时按 Coord.GetRadian 换成 T</summary>
        public string szT
        {
            // Formats at most 10 decimal places of degrees, so a round trip through szT can drop
            // precision beyond that.
            get { return (T * 180 / Math.PI).ToString("0.##########", CultureInfo.InvariantCulture); }
            set { T = Coord.GetRadian(1, value, false); }
        }
    }

    /// <summary>
    /// 求四参数的一对点：源（SX,SY）与目标（DX,DY）
    /// </summary>
    public class QUADATIACalusFour
    {
        public double SX, SY, DX, DY;
    }

    /// <summary>
    /// TGO/自由平面平差参数：平移（米）、尺度、旋转中心（X0,Y0）、旋转角文本（度）
    /// </summary>
    public class QUADATIAPanePar
    {
        public double DX, DY, K = 1, X0, Y0;
        public string szT = "0";
    }

    /// <summary>
    /// 高程拟合多项式系数 ζ = A + B·x + C·y + D·x² + E·y² + F·x·y（x、y 为平面坐标，单位千米）
    /// </summary>
    public class QUADATIAHeightPar
    {
        public double A, B, C, D, E, F;
    }

    /// <summary>
    /// TGO 高程拟合：常数（米）、北向/东向倾斜（ppm）、原点北/东坐标
    /// </summary>
    public class QUADATIATGOHeightPar
    {
        public double H0, Kb, Kl, N0, E0;
    }

    /// <summary>
    /// 自由高程拟合：常数（米）、纬向/经向倾斜（ppm）、原点纬度/经度文本（度）
    /// </summary>
    public class QUADATIAFreeHeightPar
    {
        public double H0, Kb, Kl;
        public string szB0 = "0", szL0 = "0";
    }

    /// <summary>
    /// 格网文件头：纬度、经度范围与间隔（度），节点数；sz* 为文件中的原文
    /// </summary>
    public class QUADATIAGridHead
    {
        public string Name = "";
        public double GLAMN, GLAMX, GLOMN, GLOMX, DLA, DLO;
        public int NLA, NLO;
        public string szGLAMN = "", szGLAMX = "", szGLOMN = "", szGLOMX = "", szDLA = "", szDLO = "";
        /// <summary>节点值（DatumReader 读格网文件时填入，不写入 .dam）</summary>
        internal double[] Nodes;
    }

    /// <summary>
    /// 椭球：名称、长半轴 A（米）、扁率倒数 F
    /// </summary>
    public class Ellipse
    {
        public string Name;
        public double A, F;
    }

    /// <summary>
    /// 椭球表（由 Ellipse.csv 读入），与 QUADATIADatumPar 一起用于各种换算
    /// </summary>
    public class QUADATIATempPar
    {
        public Ellipse[] pEllipser;
    }
}
