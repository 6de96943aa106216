/*
 * Turns target-ellipsoid latitude and longitude (radians) into north/east plane coordinates for
 * the projection selected in the datum parameters. Project reads the central meridian and origin
 * latitude from degree text and wraps the longitude difference. It then hands off to one
 * projection helper, which returns {north, east} relative to the projection origin. Last, it
 * scales that pair by the projection-plane height factor and adds the false northing, false
 * easting and optional zone number. The helpers share small ellipsoid functions built from the Ell
 * constants: meridian arc, m, t, isometric latitude and conformal latitude. OriginLatitude gives
 * the inverse iteration in Coord.xyhtoBLH its starting latitude.
 */
using System;

namespace QUADATIA.CoordLib
{
    /// <summary>
    /// 投影正算（公式见 EPSG Guidance Note 7-2 与 Snyder《Map Projections》）
    /// </summary>
    public static partial class Coord
    {
        /// <summary>
        /// 目标椭球 B、L（弧度）投影成 x 北、y 东：
        /// x = NF + (1 + PH/a)·x₀，y = EF + (1 + PH/a)·y₀ (+ Add·1 000 000，加带号时)；
        /// x₀、y₀ 为相对投影原点的坐标（含比例因子 Ko），PH 为投影面高程（投影到椭球 a+PH 上）。
        /// </summary>
        private static double[] Project(QUADATIADatumPar dp, Ell el, double B, double L)
        {
            QUADATIAProjPar pp = dp.PPs;
            // check is false, so a malformed angle text silently becomes 0 rad instead of
            // throwing.
            double lo = GetRadian(1, pp.szLo, false), bo = GetRadian(1, pp.szBo, false);
            // Wrapping keeps l in [-π, π]: L = 179°, lo = -179° gives l = 358°, wrapped to -2°.
            // Oblique Mercator is passed the raw L because it derives its own origin longitude.
            double l = L - lo;
            while (l > Math.PI) l -= 2 * Math.PI;
            while (l < -Math.PI) l += 2 * Math.PI;
            double[] r;
            // Any ProjModel value not listed, including the 3°, 6°, user, UTM and STM Gauss
            // variants, falls through to the default Gauss branch.
            switch ((ProjectionEnum)dp.ProjModel)
            {
                case ProjectionEnum.proMercator:
                    {
                        //墨卡托：Bo 为标准纬线，赤道比例 Ko·m(Bo)
                        double k = pp.Ko * M(el, bo) * el.a;
                        r = new double[] { k * Psi(el, B), k * l };
                        break;
                    }
                case ProjectionEnum.proLabert1CCP:
                case ProjectionEnum.proLabert2CCP:
                    r = Lambert(dp, el, B, l, bo);
                    break;
                case ProjectionEnum.proStereo:
                    r = Stereo(el, B, l, bo, pp.Ko);
                    break;
                case ProjectionEnum.doubleStero:
                    r = DoubleStereo(el, B, l, bo, pp.Ko);
                    break;
                case ProjectionEnum.mecator_Oblique:
                case ProjectionEnum.mecator_HotineOblique:
                    r = ObliqueMercator(dp, el, B, L, bo, lo);
                    break;
                default:
                    //高斯-克吕格（3度带、6度带、任意带、UTM、STM），Bc 为基准纬度
                    r = Gauss(el, B, l, GetRadian(1, pp.szBc, false), pp.Ko);
                    break;
            }
            // kh lifts the plane to height PH. PH = 500 m on a = 6378137 gives kh ≈ 1.0000784, so
            // a 100 km offset grows by about 7.8 m. The zone term uses PPs.Add, which the public
            // entry points set through ZoneNumber before projecting.
            double kh = 1 + pp.PH / el.a;
            return new double[] { pp.NF + kh * r[0], pp.EF + kh * r[1] + (pp.bAdd ? pp.Add * 1000000.0 : 0) };
        }

        //反算的初始纬度
        private static double OriginLatitude(QUADATIADatumPar dp)
        {
            // Returns the latitude where the north offset before NF is zero: the equator for
            // Mercator, Bc for the Gauss family (their arc is measured from Bc), and Bo for the
            // rest.
            switch ((ProjectionEnum)dp.ProjModel)
            {
                case ProjectionEnum.proMercator: return 0;
                case ProjectionEnum.proGaussx3:
                case ProjectionEnum.proGaussx6:
                case ProjectionEnum.proGaussxUser:
                case ProjectionEnum.proUTM:
                case ProjectionEnum.proSTM:
                    return GetRadian(1, dp.PPs.szBc, false);
            }
            return GetRadian(1, dp.PPs.szBo, false);
        }

        /// <summary>
        /// 高斯-克吕格正算（经差 l 的 6 次级数）
        /// </summary>
        private static double[] Gauss(Ell el, double B, double l, double bc, double ko)
        {
            // n2 is η² = e′²·cos²B, where e′² = e²/(1 − e²).
            double sB = Math.Sin(B), c = Math.Cos(B), t = Math.Tan(B), t2 = t * t;
            double N = el.a / Math.Sqrt(1 - el.e2 * sB * sB);
            double n2 = el.e2 / (1 - el.e2) * c * c;
            double l2 = l * l;
            // North is the meridian arc from bc plus terms in l², l⁴ and l⁶. East uses odd powers
            // up to l⁵. At l = 0, x is just the arc difference and y is 0. Both are scaled by ko
            // at the end.
            double x = MeridianArc(el, B) - MeridianArc(el, bc)
                + N * t * c * c * l2 / 2
                + N * t * Math.Pow(c, 4) * (5 - t2 + 9 * n2 + 4 * n2 * n2) * l2 * l2 / 24
                + N * t * Math.Pow(c, 6) * (61 - 58 * t2 + t2 * t2) * l2 * l2 * l2 / 720;
            double y = N * c * l
                + N * Math.Pow(c, 3) * (1 - t2 + n2) * l2 * l / 6
                + N * Math.Pow(c, 5) * (5 - 18 * t2 + t2 * t2 + 14 * n2 - 58 * t2 * n2) * l2 * l2 * l / 120;
            return new double[] { ko * x, ko * y };
        }

        /// <summary>
        /// 赤道到纬度 B 的子午线弧长
        /// </summary>
        private static double MeridianArc(Ell el, double B)
        {
            // Series in e² up to e⁸. For a sphere (e2 = 0), A0 = 1 and every other coefficient is
            // 0, so the arc reduces to a·B.
            double e2 = el.e2, e4 = e2 * e2, e6 = e4 * e2, e8 = e6 * e2;
            double A0 = 1 + 3.0 / 4 * e2 + 45.0 / 64 * e4 + 175.0 / 256 * e6 + 11025.0 / 16384 * e8;
            double A2 = 3.0 / 4 * e2 + 15.0 / 16 * e4 + 525.0 / 512 * e6 + 2205.0 / 2048 * e8;
            double A4 = 15.0 / 64 * e4 + 105.0 / 256 * e6 + 2205.0 / 4096 * e8;
            double A6 = 35.0 / 512 * e6 + 315.0 / 2048 * e8;
            double A8 = 315.0 / 16384 * e8;
            return el.a * (1 - e2) * (A0 * B - A2 / 2 * Math.Sin(2 * B) + A4 / 4 * Math.Sin(4 * B)
                - A6 / 6 * Math.Sin(6 * B) + A8 / 8 * Math.Sin(8 * B));
        }

        //m = cosB / √(1 − e²sin²B)
        private static double M(Ell el, double B)
        {
            return Math.Cos(B) / Math.Sqrt(1 - el.e2 * Math.Sin(B) * Math.Sin(B));
        }

        //t = tan(π/4 − B/2) / ((1 − e·sinB)/(1 + e·sinB))^(e/2)
        private static double T(Ell el, double B)
        {
            double es = el.e * Math.Sin(B);
            // At B = 90° the tangent is 0, so t = 0 and Psi becomes +∞. A pole therefore has no
            // finite Mercator north.
            return Math.Tan(Math.PI / 4 - B / 2) / Math.Pow((1 - es) / (1 + es), el.e / 2);
        }

        //等量纬度
        private static double Psi(Ell el, double B)
        {
            return -Math.Log(T(el, B));
        }

        /// <summary>
        /// 兰勃特等角圆锥：1SP（Bo 原点纬度、Ko）与 2SP（Bo 原点纬度，B1、B2 标准纬线，再乘 Ko）
        /// </summary>
        private static double[] Lambert(QUADATIADatumPar dp, Ell el, double B, double l, double bo)
        {
            double n, F, k = dp.PPs.Ko;
            // 1SP uses cone constant n = sin Bo. F is chosen so the scale at Bo is 1 before Ko is
            // applied.
            if (dp.ProjModel == (int)ProjectionEnum.proLabert1CCP)
            {
                n = Math.Sin(bo);
                F = M(el, bo) / (n * Math.Pow(T(el, bo), n));
            }
            else
            {
                double b1 = GetRadian(1, dp.PPs.szB1, false), b2 = GetRadian(1, dp.PPs.szB2, false);
                // If B1 equals B2 to within 1e-12 rad, the log ratio would be 0/0, so the
                // tangent-cone value sin B1 is used instead.
                n = Math.Abs(b1 - b2) < 1e-12 ? Math.Sin(b1)
                    : (Math.Log(M(el, b1)) - Math.Log(M(el, b2))) / (Math.Log(T(el, b1)) - Math.Log(T(el, b2)));
                F = M(el, b1) / (n * Math.Pow(T(el, b1), n));
            }
            // r0 is the radius of the origin parallel. Because north = r0 − r·cos θ, the point B =
            // Bo, l = 0 maps to (0, 0).
            double r0 = el.a * k * F * Math.Pow(T(el, bo), n);
            double r = el.a * k * F * Math.Pow(T(el, B), n);
            double th = n * l;
            return new double[] { r0 - r * Math.Cos(th), r * Math.Sin(th) };
        }

        /// <summary>
        /// 椭球立体投影（Snyder，以等角纬度 χ）：Bo 为中心纬度，|Bo| = 90° 时为极球面投影
        /// </summary>
        private static double[] Stereo(Ell el, double B, double l, double bo, double ko)
        {
            // Polar case applies when Bo is within 1e-9 rad of ±90°. s = +1 for the north pole and
            // -1 for the south. Multiplying B by s lets one t formula serve both poles, and the -s
            // sign on the north term orients the l = 0 meridian.
            if (Math.Abs(bo) > Math.PI / 2 - 1e-9)
            {
                double s = Math.Sign(bo), e = el.e;
                double rho = 2 * el.a * ko * T(el, s * B) / Math.Sqrt(Math.Pow(1 + e, 1 + e) * Math.Pow(1 - e, 1 - e));
                return new double[] { -s * rho * Math.Cos(l), rho * Math.Sin(l) };
            }
            double chi = Chi(el, B), chi1 = Chi(el, bo);
            // Snyder's oblique scale factor A. Its denominator goes to 0 at the point antipodal to
            // the centre.
            double A = 2 * el.a * ko * M(el, bo) / (Math.Cos(chi1) * (1 + Math.Sin(chi1) * Math.Sin(chi) + Math.Cos(chi1) * Math.Cos(chi) * Math.Cos(l)));
            return new double[] { A * (Math.Cos(chi1) * Math.Sin(chi) - Math.Sin(chi1) * Math.Cos(chi) * Math.Cos(l)), A * Math.Cos(chi) * Math.Sin(l) };
        }

        //等角纬度
        private static double Chi(Ell el, double B)
        {
            return Math.PI / 2 - 2 * Math.Atan(T(el, B));
        }

        /// <summary>
        /// 双重立体投影：先投到高斯等角球，再作球面立体投影（EPSG 9809 Oblique Stereographic），Bo 为原点纬度
        /// </summary>
        private static double[] DoubleStereo(Ell el, double B, double l, double bo, double ko)
        {
            double e = el.e, s0 = Math.Sin(bo);
            double w0 = Math.Sqrt(1 - el.e2 * s0 * s0);
            // R is √(ρ0·ν0) at Bo, the meridian radius a(1−e²)/w³ times the prime-vertical radius
            // a/w: the radius of the Gauss conformal sphere.
            double R = Math.Sqrt(el.a * (1 - el.e2) / (w0 * w0 * w0) * el.a / w0);
            double n = Math.Sqrt(1 + el.e2 * Math.Pow(Math.Cos(bo), 4) / (1 - el.e2));
            double S1 = (1 + s0) / (1 - s0), S2 = (1 - e * s0) / (1 + e * s0);
            double w1 = Math.Pow(S1 * Math.Pow(S2, e), n);
            double sinChi0 = (w1 - 1) / (w1 + 1);
            // c is chosen so the origin latitude maps to conformal latitude chi0 on the sphere.
            double c = (n + s0) * (1 - sinChi0) / ((n - s0) * (1 + sinChi0));
            double w2 = c * w1;
            double chi0 = Math.Asin((w2 - 1) / (w2 + 1));
            double sB = Math.Sin(B);
            // The point's conformal latitude comes from the same expression as w1, scaled by c.
            // Its longitude on the sphere is stretched by n.
            double w = c * Math.Pow((1 + sB) / (1 - sB) * Math.Pow((1 - e * sB) / (1 + e * sB), e), n);
            double chi = Math.Asin((w - 1) / (w + 1));
            double dl = n * l;
            double D = 1 + Math.Sin(chi) * Math.Sin(chi0) + Math.Cos(chi) * Math.Cos(chi0) * Math.Cos(dl);
            return new double[] { 2 * R * ko * (Math.Sin(chi) * Math.Cos(chi0) - Math.Cos(chi) * Math.Sin(chi0) * Math.Cos(dl)) / D,
                2 * R * ko * Math.Cos(chi) * Math.Sin(dl) / D };
        }

        /// <summary>
        /// 斜轴墨卡托（EPSG 9812 Hotine 即变体 A，9815 变体 B）：Bo、Lo 为投影中心，
        /// B1 为中心线方位角，B2 为校正网格角，Ko 为中心比例；变体 B 的坐标原点在投影中心
        /// </summary>
        private static double[] ObliqueMercator(QUADATIADatumPar dp, Ell el, double B, double L, double bc, double lc)
        {
            // The B1 and B2 texts are reused here as the centre-line azimuth and the
            // rectified-grid angle.
            double alpha = GetRadian(1, dp.PPs.szB1, false), gammaC = GetRadian(1, dp.PPs.szB2, false);
            double e2 = el.e2, sc = Math.Sin(bc), cc = Math.Cos(bc);
            double Bb = Math.Sqrt(1 + e2 * Math.Pow(cc, 4) / (1 - e2));
            double A = el.a * Bb * dp.PPs.Ko * Math.Sqrt(1 - e2) / (1 - e2 * sc * sc);
            double t0 = T(el, bc);
            double D = Bb * Math.Sqrt(1 - e2) / (cc * Math.Sqrt(1 - e2 * sc * sc));
            // D² is clamped to at least 1, so when D² falls below 1 the root is 0 and F = D.
            double D2 = Math.Max(D * D, 1);
            // The sign of the root follows the hemisphere of the projection centre.
            double F = D + Math.Sqrt(D2 - 1) * (bc < 0 ? -1 : 1);
            double H = F * Math.Pow(t0, Bb);
            double G = (F - 1 / F) / 2;
            double g0 = Math.Asin(Math.Sin(alpha) / D);
            double l0 = lc - Math.Asin(G * Math.Tan(g0)) / Bb;
            double uc = 0;
            // Only mecator_Oblique subtracts uc, which moves u = 0 to the projection centre. For
            // mecator_HotineOblique uc stays 0 and u counts from the natural origin.
            if (dp.ProjModel == (int)ProjectionEnum.mecator_Oblique)
            {
                // When the centre line runs north–south (cos α ≈ 0), the closed form A(lc − l0)
                // replaces the arctangent.
                uc = Math.Abs(Math.Cos(alpha)) < 1e-12 ? A * (lc - l0)
                    : A / Bb * Math.Atan(Math.Sqrt(D2 - 1) / Math.Cos(alpha)) * (bc < 0 ? -1 : 1);
                uc = Math.Abs(uc) * (bc < 0 ? -1 : 1);
            }
            double Q = H / Math.Pow(T(el, B), Bb);
            double S = (Q - 1 / Q) / 2, Tq = (Q + 1 / Q) / 2;
            double V = Math.Sin(Bb * (L - l0));
            double U = (-V * Math.Cos(g0) + S * Math.Sin(g0)) / Tq;
            double v = A * Math.Log((1 - U) / (1 + U)) / (2 * Bb);
            // v is the offset across the centre line and u the distance along it.
            double u = A * Math.Atan2(S * Math.Cos(g0) + V * Math.Sin(g0), Math.Cos(Bb * (L - l0))) / Bb - uc;
            // Rotates (u, v) by the rectified-grid angle into {north, east}.
            return new double[] { u * Math.Cos(gammaC) - v * Math.Sin(gammaC), v * Math.Cos(gammaC) + u * Math.Sin(gammaC) };
        }
    }
}
