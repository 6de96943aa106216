/*
 * Converts between geodetic B, L, H and plane x north, y east, h through one forward chain and a
 * numerical inverse. Forward applies the hemisphere flags, shifts the datum between the source and
 * target ellipsoids from the ellipsoid table, projects, applies the plane adjustment, then fits
 * the height. BLHtoxyh runs Forward once. xyhtoBLH runs it repeatedly in a Newton loop with a
 * finite-difference Jacobian solved by Cramer's rule. Both entry points first write the zone
 * number into dp.PPs.Add, changing the caller's parameters, because Project reads it. GetFourPar
 * fits, and xtox applies, the four-parameter similarity used by the peFour adjustment.
 */
using System;
using System.Globalization;

namespace QUADATIA.CoordLib
{
    /// <summary>
    /// 坐标换算：大地坐标（B,L,H）与平面坐标（x 北, y 东, h）互换，四参数
    /// </summary>
    public static partial class Coord
    {
        /// <summary>投影方式（值 = 下拉框序号）</summary>
        public enum ProjectionEnum { proGaussx3, proGaussx6, proGaussxUser, proMercator, proUTM, proSTM, proLabert1CCP, proLabert2CCP, proStereo, mecator_Oblique, mecator_HotineOblique, doubleStero }
        /// <summary>基准转换方式</summary>
        public enum ConvertEnum { cvNone, cvBursa, cvModensky, cvOnetouch }
        /// <summary>平面平差方式</summary>
        public enum PaneEnum { peNone, peFour, peTGO, peGrid, peFreePane }
        /// <summary>高程拟合方式</summary>
        public enum HighEnum { pfNone, pfPars, pfTGO, pfGrid, pfFree }
        /// <summary>高程拟合多项式：无、常数 A、平面 A~C、曲面 A~F</summary>
        public enum HFixEnum { hfNone, hfABC, hfABCD, hfABCDEF }

        /// <summary>
        /// 角度文本换成弧度。kind 为文本的角度格式，调用者都用 1：度，写成十进制度（"117.5"）
        /// 或 度:分:秒（"117:30:00"、"117°30′00″"、"117 30 0"），可带正负号。
        /// check 为 true 时格式错误抛出 FormatException，否则返回 0。
        /// </summary>
        public static double GetRadian(int kind, string text, bool check)
        {
            try
            {
                // A null text throws here, and the catch turns it into 0 or a FormatException like
                // any other bad input.
                string s = text.Trim();
                bool neg = s.StartsWith("-");
                if (neg || s.StartsWith("+")) s = s.Substring(1);
                // Example: "117°30′00″" splits into "117", "30", "00", giving 117 + 30/60 + 0/3600
                // = 117.5°, about 2.05076 rad.
                string[] parts = s.Split(new char[] { ':', '°', '\'', '′', '"', '″', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0 || parts.Length > 3) throw new FormatException(text);
                double deg = 0;
                for (int i = 0; i < parts.Length; i++)
                {
                    // No sign is allowed inside the parts, so a sign can only appear once at the
                    // front and applies to the whole angle.
                    double v = double.Parse(parts[i], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
                    // Minutes and seconds must be below 60. Degrees are not bounded.
                    if (i > 0 && v >= 60) throw new FormatException(text);
                    deg += v / Math.Pow(60, i);
                }
                return (neg ? -deg : deg) * Math.PI / 180;
            }
            catch (Exception)
            {
                if (check) throw new FormatException("角度格式错误: " + text);
                return 0;
            }
        }

        /// <summary>
        /// 大地坐标换成平面坐标。B、L 为弧度，H 为源椭球大地高；x 北、y 东、h（米）。
        /// 流程：源椭球 BLH → 基准转换 → 目标椭球 BLH → 投影 → 平面平差 → 高程拟合。
        /// </summary>
        public static void BLHtoxyh(QUADATIADatumPar dp, QUADATIATempPar tp, double B, double L, double H, ref double x, ref double y, ref double h)
        {
            // Add is refreshed from the current Lo before Forward, because Project adds it to the
            // east coordinate.
            dp.PPs.Add = ZoneNumber(dp);
            double[] r = Forward(dp, tp, B, L, H);
            x = r[0]; y = r[1]; h = r[2];
        }

        /// <summary>
        /// 平面坐标换成大地坐标（弧度），BLHtoxyh 的逆算：对整个正算流程做牛顿迭代（数值雅可比），
        /// 因此与正算严格互逆。
        /// </summary>
        public static void xyhtoBLH(QUADATIADatumPar dp, QUADATIATempPar tp, double x, double y, double h, ref double B, ref double L, ref double H)
        {
            dp.PPs.Add = ZoneNumber(dp);
            Ell el = GetEll(dp, tp, dp.LocalEllips);
            double lo = GetRadian(1, dp.PPs.szLo, false);
            double b0 = OriginLatitude(dp);
            // Initial guess: latitude from the north offset divided by a, clamped to ±1.5 rad.
            // Longitude from the east offset (after removing EF and any zone term) divided by
            // a·cosB. For example, x − NF = 111 km puts the guess about 0.0174 rad (≈1°) above b0.
            double[] p = { b0 + (x - dp.PPs.NF) / el.a, 0, h };
            p[0] = Math.Max(-1.5, Math.Min(1.5, p[0]));
            p[1] = lo + (y - dp.PPs.EF - (dp.PPs.bAdd ? dp.PPs.Add * 1000000.0 : 0)) / (el.a * Math.Cos(p[0]));
            double[] t = { x, y, h };
            // Finite-difference steps are 1e-7 rad (about 0.64 m on the ground) for B and L, and 1
            // mm for H.
            double[] steps = { 1e-7, 1e-7, 1e-3 };
            for (int it = 0; it < 50; it++)
            {
                double[] f = Forward(dp, tp, p[0], p[1], p[2]);
                double[] res = { t[0] - f[0], t[1] - f[1], t[2] - f[2] };
                // Stops once the summed absolute residual is under 1e-7 m. After 50 iterations the
                // last estimate is returned without any error signal.
                if (Math.Abs(res[0]) + Math.Abs(res[1]) + Math.Abs(res[2]) < 1e-7) break;
                double[,] J = new double[3, 3];
                for (int j = 0; j < 3; j++)
                {
                    double[] q = (double[])p.Clone();
                    q[j] += steps[j];
                    double[] g = Forward(dp, tp, q[0], q[1], q[2]);
                    for (int i = 0; i < 3; i++) J[i, j] = (g[i] - f[i]) / steps[j];
                }
                double[] d = Solve3(J, res);
                // Angle updates are limited to ±0.3 rad per iteration so a poor first guess cannot
                // jump far away. The height update is not limited.
                p[0] += Math.Max(-0.3, Math.Min(0.3, d[0]));
                p[1] += Math.Max(-0.3, Math.Min(0.3, d[1]));
                p[2] += d[2];
                // Keeping latitude just inside the poles keeps cosB nonzero in the projection
                // formulas.
                p[0] = Math.Max(-Math.PI / 2 + 1e-9, Math.Min(Math.PI / 2 - 1e-9, p[0]));
            }
            // Repeats the hemisphere flags Forward applied, so the returned angles carry the same
            // signs the forward chain used.
            B = dp.PPs.North ? p[0] : -Math.Abs(p[0]);
            L = dp.PPs.Eath ? p[1] : -Math.Abs(p[1]);
            H = p[2];
        }

        /// <summary>
        /// 由点对求四参数（最小二乘二维相似变换，(SX,SY) → (DX,DY)），n ≥ 2
        /// </summary>
        public static void GetFourPar(QUADATIACalusFour[] pts, int n, ref QUADATIAFourPar par)
        {
            // Centroids of the source and target points. The fit is done on coordinates centred on
            // them.
            double sx = 0, sy = 0, dx = 0, dy = 0;
            for (int i = 0; i < n; i++) { sx += pts[i].SX; sy += pts[i].SY; dx += pts[i].DX; dy += pts[i].DY; }
            sx /= n; sy /= n; dx /= n; dy /= n;
            double ss = 0, pa = 0, pb = 0;
            for (int i = 0; i < n; i++)
            {
                double u = pts[i].SX - sx, v = pts[i].SY - sy, p = pts[i].DX - dx, q = pts[i].DY - dy;
                ss += u * u + v * v;
                pa += u * p + v * q;
                pb += u * q - v * p;
            }
            // Least-squares a = K·cosT and b = K·sinT. Example: (0,0)→(10,0) and (1,0)→(10,1) give
            // ss = 0.5, pa = 0, pb = 0.5, so K = 1, T = 90°, DX = 10, DY = 0.
            double a = pa / ss, b = pb / ss;
            par.K = Math.Sqrt(a * a + b * b);
            par.T = Math.Atan2(b, a);
            par.DX = dx - (a * sx - b * sy);
            par.DY = dy - (b * sx + a * sy);
        }

        /// <summary>
        /// 用四参数换算一点：x′ = DX + K(x·cosT − y·sinT)，y′ = DY + K(x·sinT + y·cosT)
        /// </summary>
        public static void xtox(QUADATIAFourPar p, ref double x, ref double y)
        {
            double c = p.K * Math.Cos(p.T), s = p.K * Math.Sin(p.T);
            // The new x goes into a temporary so that y is computed from the original x.
            double x1 = p.DX + c * x - s * y;
            y = p.DY + s * x + c * y;
            x = x1;
        }

        /// <summary>
        /// 带号：3度带 Lo/3，6度带 (Lo+3)/6，其它投影 0
        /// </summary>
        internal static int ZoneNumber(QUADATIADatumPar dp)
        {
            // Example Lo = 117°: a 3° zone gives 39, a 6° zone gives round(120/6) = 20.
            double lo = GetRadian(1, dp.PPs.szLo, false) * 180 / Math.PI;
            if (dp.ProjModel == (int)ProjectionEnum.proGaussx3) return (int)Math.Round(lo / 3);
            if (dp.ProjModel == (int)ProjectionEnum.proGaussx6) return (int)Math.Round((lo + 3) / 6);
            return 0;
        }

        //正算流程，返回 {x, y, h}
        private static double[] Forward(QUADATIADatumPar dp, QUADATIATempPar tp, double B, double L, double H)
        {
            //北半球、东半球标志：为 false 时纬度（经度）取负（南纬、西经）
            if (!dp.PPs.North) B = -Math.Abs(B);
            if (!dp.PPs.Eath) L = -Math.Abs(L);
            // Source and target ellipsoids are both looked up in tp by the indices stored in dp.
            Ell es = GetEll(dp, tp, dp.SouceEllips), el = GetEll(dp, tp, dp.LocalEllips);
            double[] blh = ConvertDatum(dp, es, el, B, L, H);
            // Projection, plane adjustment and height fitting all use the target-ellipsoid BLH
            // returned by ConvertDatum.
            double[] xy = Project(dp, el, blh[0], blh[1]);
            double x = xy[0], y = xy[1];
            Pane(dp, el, blh[0], blh[1], ref x, ref y);
            return new double[] { x, y, Height(dp, el, blh[0], blh[1], blh[2], x, y) };
        }

        //基准转换：源椭球 BLH → 目标椭球 BLH
        private static double[] ConvertDatum(QUADATIADatumPar dp, Ell es, Ell el, double B, double L, double H)
        {
            // With no conversion the input passes through unchanged, so both ellipsoids are
            // treated as the same one.
            if (dp.ConvertModel == (int)ConvertEnum.cvNone) return new double[] { B, L, H };
            double[] X1 = es.ToXYZ(B, L, H);
            double[] X2 = Bursa(dp, X1);
            // cvBursa and cvOnetouch both take the full seven-parameter result back to BLH on the
            // target ellipsoid.
            if (dp.ConvertModel != (int)ConvertEnum.cvModensky) return el.ToBLH(X2);
            //莫洛金斯基：以七参数在该点的坐标增量作平移，加上两椭球的 Δa、Δf（EPSG 9604）
            double dX = X2[0] - X1[0], dY = X2[1] - X1[1], dZ = X2[2] - X1[2];
            double da = el.a - es.a, df = el.f - es.f;
            double sB = Math.Sin(B), cB = Math.Cos(B), sL = Math.Sin(L), cL = Math.Cos(L);
            double w = Math.Sqrt(1 - es.e2 * sB * sB), N = es.a / w, M = es.a * (1 - es.e2) / (w * w * w);
            double dB = (-dX * sB * cL - dY * sB * sL + dZ * cB + da * (N * es.e2 * sB * cB) / es.a
                + df * (M / (1 - es.f) + N * (1 - es.f)) * sB * cB) / (M + H);
            double dL = (-dX * sL + dY * cL) / ((N + H) * cB);
            double dH = dX * cB * cL + dY * cB * sL + dZ * sB - da * es.a / N + df * (1 - es.f) * N * sB * sB;
            return new double[] { B + dB, L + dL, H + dH };
        }

        /// <summary>
        /// 布尔莎七参数（坐标框架旋转约定）：X₂ = D + (1+K·1e-6)·R·X₁。
        /// 简化公式 R = I + [[0,WZ,−WY],[−WZ,0,WX],[WY,−WX,0]]，完整公式 R = Rx·Ry·Rz。
        /// </summary>
        private static double[] Bursa(QUADATIADatumPar dp, double[] X)
        {
            QUADATIASevenPar s = dp.SPs;
            double[,] R;
            // helmertformula 0 uses the small-angle matrix. Any other value builds the exact
            // product of the three axis rotations.
            if (dp.helmertformula == 0)
            {
                R = new double[,] { { 1, s.WZ, -s.WY }, { -s.WZ, 1, s.WX }, { s.WY, -s.WX, 1 } };
            }
            else
            {
                double cx = Math.Cos(s.WX), sx = Math.Sin(s.WX), cy = Math.Cos(s.WY), sy = Math.Sin(s.WY), cz = Math.Cos(s.WZ), sz = Math.Sin(s.WZ);
                double[,] Rx = { { 1, 0, 0 }, { 0, cx, sx }, { 0, -sx, cx } };
                double[,] Ry = { { cy, 0, -sy }, { 0, 1, 0 }, { sy, 0, cy } };
                double[,] Rz = { { cz, sz, 0 }, { -sz, cz, 0 }, { 0, 0, 1 } };
                R = Mul(Mul(Rx, Ry), Rz);
            }
            // K is in ppm: K = 2 gives a factor of 1.000002.
            double k = 1 + s.K * 1e-6;
            double[] D = { s.DX, s.DY, s.DZ };
            double[] r = new double[3];
            for (int i = 0; i < 3; i++) r[i] = D[i] + k * (R[i, 0] * X[0] + R[i, 1] * X[1] + R[i, 2] * X[2]);
            return r;
        }

        //平面平差
        private static void Pane(QUADATIADatumPar dp, Ell el, double B, double L, ref double x, ref double y)
        {
            // peNone and unknown values leave x and y unchanged.
            switch ((PaneEnum)dp.PaneModel)
            {
                case PaneEnum.peFour:
                    xtox(dp.FPs, ref x, ref y);
                    break;
                case PaneEnum.peTGO:
                case PaneEnum.peFreePane:
                    {
                        //绕（X0,Y0）旋转、缩放后平移
                        QUADATIAPanePar p = dp.PaneModel == (int)PaneEnum.peTGO ? dp.TFPs : dp.FFPs;
                        // szT is degree text here. The rotation and scale act about (X0, Y0), and
                        // the shift is added afterwards.
                        double t = GetRadian(1, p.szT, false), c = p.K * Math.Cos(t), s = p.K * Math.Sin(t);
                        double u = x - p.X0, v = y - p.Y0;
                        x = p.X0 + p.DX + c * u - s * v;
                        y = p.Y0 + p.DY + s * u + c * v;
                        break;
                    }
                case PaneEnum.peGrid:
                    {
                        //格网改正（北、东，米）；点在第一格网外且启用第二格网时用第二格网
                        double[] d = DatumReader.Interpolate(dp.pXYGrid, B, L);
                        if (d == null && dp.IsEnable2ndXYGrid == 1) d = DatumReader.Interpolate(dp.pXYGrid2, B, L);
                        if (d != null && d.Length >= 2) { x += d[0]; y += d[1]; }
                        break;
                    }
            }
        }

        //高程拟合：由目标椭球大地高 H 得正常高 h
        private static double Height(QUADATIADatumPar dp, Ell el, double B, double L, double H, double x, double y)
        {
            switch ((HighEnum)dp.HeightModel)
            {
                case HighEnum.pfPars:
                    {
                        //高程异常 ζ 的多项式，x、y 以千米计
                        QUADATIAHeightPar p = dp.HPs;
                        // Coordinates are in km: x = 3,500,000 m gives u = 3500. Each higher
                        // HFixModel level adds its terms on top of the lower ones.
                        double u = x / 1000, v = y / 1000, z = 0;
                        if (dp.HFixModel >= (int)HFixEnum.hfABC) z += p.A;
                        if (dp.HFixModel >= (int)HFixEnum.hfABCD) z += p.B * u + p.C * v;
                        if (dp.HFixModel >= (int)HFixEnum.hfABCDEF) z += p.D * u * u + p.E * v * v + p.F * u * v;
                        return H - z;
                    }
                case HighEnum.pfTGO:
                    // Adds a constant plus north and east tilts in ppm per metre of offset from
                    // (N0, E0).
                    return H + dp.THPs.H0 + dp.THPs.Kb * 1e-6 * (x - dp.THPs.N0) + dp.THPs.Kl * 1e-6 * (y - dp.THPs.E0);
                case HighEnum.pfFree:
                    {
                        //纬差、经差换成子午圈、卯酉圈上的弧长（米）
                        double w = Math.Sqrt(1 - el.e2 * Math.Sin(B) * Math.Sin(B));
                        // n and e are metre distances from (B0, L0) along the meridian and the
                        // prime vertical.
                        double n = (B - GetRadian(1, dp.FHPs.szB0, false)) * el.a * (1 - el.e2) / (w * w * w);
                        double e = (L - GetRadian(1, dp.FHPs.szL0, false)) * el.a / w * Math.Cos(B);
                        return H + dp.FHPs.H0 + dp.FHPs.Kb * 1e-6 * n + dp.FHPs.Kl * 1e-6 * e;
                    }
                case HighEnum.pfGrid:
                    {
                        double[] d = DatumReader.Interpolate(dp.pHFixGrid, B, L);
                        // The grid value is subtracted from H. Outside the grid, H is returned
                        // unchanged.
                        return d == null ? H : H - d[0];
                    }
            }
            // pfNone and unknown values return the target ellipsoidal height as is.
            return H;
        }

        private static double[,] Mul(double[,] a, double[,] b)
        {
            double[,] r = new double[3, 3];
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    r[i, j] = a[i, 0] * b[0, j] + a[i, 1] * b[1, j] + a[i, 2] * b[2, j];
            return r;
        }

        //克莱姆法则解 3×3 线性方程组
        private static double[] Solve3(double[,] m, double[] b)
        {
            // Det with col -1 is the determinant of m. Col j replaces column j with b, which gives
            // the numerators of Cramer's rule.
            double det = Det(m, null, -1);
            double[] r = new double[3];
            for (int j = 0; j < 3; j++) r[j] = Det(m, b, j) / det;
            return r;
        }

        private static double Det(double[,] m, double[] b, int col)
        {
            // The lambda lets one determinant formula serve both the plain matrix and the one with
            // a column replaced.
            Func<int, int, double> g = (i, j) => j == col ? b[i] : m[i, j];
            return g(0, 0) * (g(1, 1) * g(2, 2) - g(1, 2) * g(2, 1))
                 - g(0, 1) * (g(1, 0) * g(2, 2) - g(1, 2) * g(2, 0))
                 + g(0, 2) * (g(1, 0) * g(2, 1) - g(1, 1) * g(2, 0));
        }

        private static Ell GetEll(QUADATIADatumPar dp, QUADATIATempPar tp, int index)
        {
            // index selects a row of the ellipsoid table; an index outside the table throws.
            Ellipse e = tp.pEllipser[index];
            return new Ell(e.A, e.F, dp.e2formula);
        }

        /// <summary>
        /// 椭球常数：f = 1/F；e² = 2f − f²（e2formula 0）或 (a² − b²)/a²，b = a(1 − f)（1）
        /// </summary>
        internal class Ell
        {
            public double a, f, e2, e;

            /// <summary>
            /// F is the inverse flattening. Both e² formulas are algebraically equal to 2f − f² and
            /// differ only in rounding.
            /// </summary>
            public Ell(double a, double F, int e2formula)
            {
                this.a = a;
                f = 1 / F;
                double b = a * (1 - f);
                e2 = e2formula == 0 ? 2 * f - f * f : (a * a - b * b) / (a * a);
                e = Math.Sqrt(e2);
            }

            public double[] ToXYZ(double B, double L, double H)
            {
                double sB = Math.Sin(B), N = a / Math.Sqrt(1 - e2 * sB * sB);
                return new double[] { (N + H) * Math.Cos(B) * Math.Cos(L), (N + H) * Math.Cos(B) * Math.Sin(L), (N * (1 - e2) + H) * sB };
            }

            //空间直角坐标换成 BLH（迭代）
            public double[] ToBLH(double[] X)
            {
                double p = Math.Sqrt(X[0] * X[0] + X[1] * X[1]);
                double L = Math.Atan2(X[1], X[0]);
                // Starts from the spherical-approximation latitude and runs a fixed 10 fixed-point
                // iterations. Near the poles, where cosB ≈ 0, H comes from |Z| − N(1 − e²)
                // instead.
                double B = Math.Atan2(X[2], p * (1 - e2)), H = 0;
                for (int i = 0; i < 10; i++)
                {
                    double sB = Math.Sin(B), N = a / Math.Sqrt(1 - e2 * sB * sB);
                    H = Math.Abs(Math.Cos(B)) > 1e-10 ? p / Math.Cos(B) - N : Math.Abs(X[2]) - N * (1 - e2);
                    B = Math.Atan2(X[2], p * (1 - e2 * N / (N + H)));
                }
                return new double[] { B, L, H };
            }
        }
    }
}
