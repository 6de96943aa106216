/*
 * Checks the coordinate library against known projection results and against its own inverses.
 * Tests that project load the ellipsoid list from Ellipse.csv into a QUADATIATempPar and fill a
 * QUADATIADatumPar with projection, datum, plane and height settings. They then pass angles in
 * radians to Coord.BLHtoxyh, using xyhtoBLH for the way back. Other tests cover zone-number
 * prefixes, degree text parsing, the four-parameter fit, .dam parameter files and correction grids
 * read through DatumReader. Tests that write files use a new folder from TempDir.
 */
using System;
using System.IO;
using System.Text;
using QUADATIA.CoordLib;
using Xunit;

namespace Tests
{
    public class CoordLibTests
    {
        internal static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;

        static QUADATIATempPar Ellipsoids()
        {
            // Datum parameters pick ellipsoids by their index in this list, so row order in the
            // file matters, and index 0 must be WGS-84.
            return new QUADATIATempPar { pEllipser = DatumReader.ReadEllipses(Path.Combine(Dir, "Ellipse.csv")) };
        }

        static double Rad(double deg)
        {
            return deg * Math.PI / 180;
        }

        internal static string TempDir()
        {
            string d = Path.Combine(Path.GetTempPath(), "coordlib-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(d);
            return d;
        }

        [Fact]
        public void GaussKrugerKnownPointsAndRoundTrip()
        {
            var tp = Ellipsoids();
            Assert.Equal("WGS-84", tp.pEllipser[0].Name);
            // Snyder《Map Projections》UTM 算例：Clarke 1866，40°30′N、73°30′W，18 带（Lo −75°），k0 = 0.9996
            var utm = new QUADATIADatumPar { SouceEllips = 7, LocalEllips = 7, ProjModel = (int)Coord.ProjectionEnum.proUTM };
            utm.PPs.szLo = "-75"; utm.PPs.Ko = 0.9996; utm.PPs.EF = 500000;
            double x = 0, y = 0, h = 0;
            Coord.BLHtoxyh(utm, tp, Rad(40.5), Rad(-73.5), 0, ref x, ref y, ref h);
            // x is northing and y is easting. Precision 1 compares both values after rounding them
            // to one decimal place, that is 0.1 m.
            Assert.Equal(4484124.4, x, 1);
            Assert.Equal(627106.5, y, 1);
            // 中央子午线上 x 为子午线弧长：WGS-84 30° 为 3 320 113.398 m
            var gk = new QUADATIADatumPar { ProjModel = (int)Coord.ProjectionEnum.proGaussx3 };
            gk.PPs.szLo = "117";
            Coord.BLHtoxyh(gk, tp, Rad(30), Rad(117), 0, ref x, ref y, ref h);
            Assert.Equal(3320113.398, x, 3);
            Assert.Equal(0, y, 6);

            // 整条流程往返：七参数 → 3度带（加带号）→ 四参数平面 → 曲面高程拟合
            var dp = new QUADATIADatumPar { SouceEllips = 0, LocalEllips = 3, ConvertModel = (int)Coord.ConvertEnum.cvBursa, helmertformula = 1 };
            // With bAdd, the 3° zone number 39 (117 / 3) goes in front of the easting. y therefore
            // lies near 39 000 000 + 500 000 plus about 114 km for the 1.2° east of the central
            // meridian, which falls inside the asserted range.
            dp.PPs.szLo = "117"; dp.PPs.EF = 500000; dp.PPs.bAdd = true;
            dp.SPs.DX = -15.4; dp.SPs.DY = 150.2; dp.SPs.DZ = 90.1; dp.SPs.sWX = 1.2; dp.SPs.sWY = -0.8; dp.SPs.sWZ = 2.5; dp.SPs.K = 3.5;
            dp.PaneModel = (int)Coord.PaneEnum.peFour; dp.FPs.DX = 12; dp.FPs.DY = -7; dp.FPs.K = 1.00002; dp.FPs.szT = "0:0:30";
            dp.HeightModel = (int)Coord.HighEnum.pfPars; dp.HFixModel = (int)Coord.HFixEnum.hfABCDEF;
            dp.HPs.A = 12; dp.HPs.B = 1e-4; dp.HPs.C = -2e-4; dp.HPs.D = 1e-9; dp.HPs.E = 2e-9; dp.HPs.F = -1e-9;
            Coord.BLHtoxyh(dp, tp, Rad(31.5), Rad(118.2), 45, ref x, ref y, ref h);
            Assert.InRange(y, 39500000, 39700000);
            double B = 0, L = 0, H = 0;
            Coord.xyhtoBLH(dp, tp, x, y, h, ref B, ref L, ref H);
            // Eleven decimals of a radian are about 0.06 mm on the ground, so the forward and
            // inverse steps must undo each other almost exactly; height must come back to within 1
            // µm.
            Assert.Equal(Rad(31.5), B, 11);
            Assert.Equal(Rad(118.2), L, 11);
            Assert.Equal(45, H, 6);
        }

        /// <summary>
        /// Expected zones: the 3° zone is 117 / 3 = 39, and the 6° zones are (117 + 3) / 6 = 20 and
        /// (111 + 3) / 6 = 19, while UTM gives 0. The point at 117.3°E is the same in every row, so
        /// the number follows Lo, not the point.
        /// </summary>
        [Theory]
        [InlineData(Coord.ProjectionEnum.proGaussx3, "117", 39)]
        [InlineData(Coord.ProjectionEnum.proGaussx6, "117", 20)]
        [InlineData(Coord.ProjectionEnum.proGaussx6, "111:00:00", 19)]
        [InlineData(Coord.ProjectionEnum.proUTM, "117", 0)]
        public void ZoneNumberFollowsLoAndPrefixesEasting(Coord.ProjectionEnum model, string lo, int zone)
        {
            var tp = Ellipsoids();
            var dp = new QUADATIADatumPar { ProjModel = (int)model };
            dp.PPs.szLo = lo; dp.PPs.EF = 500000;
            double x = 0, y0 = 0, y1 = 0, h = 0;
            Coord.BLHtoxyh(dp, tp, Rad(35), Rad(117.3), 0, ref x, ref y0, ref h);
            dp.PPs.bAdd = true;
            Coord.BLHtoxyh(dp, tp, Rad(35), Rad(117.3), 0, ref x, ref y1, ref h);
            // The call stores the zone in dp.PPs.Add, and the prefix adds zone × 1 000 000 to y,
            // for example 39 000 000 in the first row and nothing for UTM.
            Assert.Equal(zone, dp.PPs.Add);
            Assert.Equal(zone * 1000000.0, y1 - y0, 6);
        }

        [Fact]
        public void GetRadianReadsDegreeFormsAndRejectsBadText()
        {
            // The angle may come as decimal degrees, as colon- or space-separated d m s, or with
            // degree, minute and second signs, with surrounding blanks and a plus sign. All forms
            // must agree to 12 decimals.
            double r = Rad(117.5);
            foreach (string s in new[] { "117.5", "117:30:00", "117°30′00″", "117°30'0\"", "117 30 0", " +117:30 " })
                Assert.Equal(r, Coord.GetRadian(1, s, true), 12);
            // The minus sign applies to the whole angle, so -0:30:00 is -0.5°, not 0° plus 30′.
            Assert.Equal(Rad(-0.5), Coord.GetRadian(1, "-0:30:00", true), 12);
            // Rejected inputs are empty text, a letter, 75 minutes, four parts and a doubled sign.
            // With true they throw FormatException; with false they give 0.
            foreach (string bad in new[] { "", "12a", "10:75:00", "1:2:3:4", "--3" })
            {
                Assert.Throws<FormatException>(() => Coord.GetRadian(1, bad, true));
                Assert.Equal(0, Coord.GetRadian(1, bad, false));
            }
        }

        [Fact]
        public void DatumConversionsMatchTheGeocentricResult()
        {
            // EPSG 算例：WGS-84 → ED50（International 1924），平移 84.87, 96.49, 116.95 m；
            // 地心直角坐标精确换算的结果为 53.81015706010622°, 2.1309658097003465°, 28.0248 m
            var tp = Ellipsoids();
            // The expected grid coordinates come from projecting the exact ED50 result directly.
            // Source and local ellipsoid are both 5, so no datum step is applied.
            var local = new QUADATIADatumPar { SouceEllips = 5, LocalEllips = 5, ProjModel = (int)Coord.ProjectionEnum.proUTM };
            local.PPs.szLo = "3"; local.PPs.Ko = 0.9996; local.PPs.EF = 500000;
            double ex = 0, ey = 0, eh = 0;
            Coord.BLHtoxyh(local, tp, Rad(53.81015706010622), Rad(2.1309658097003465), 28.02477139327675, ref ex, ref ey, ref eh);
            foreach (var model in new[] { Coord.ConvertEnum.cvBursa, Coord.ConvertEnum.cvModensky })
            {
                var dp = new QUADATIADatumPar { SouceEllips = 0, LocalEllips = 5, ProjModel = local.ProjModel, ConvertModel = (int)model };
                dp.PPs = local.PPs;
                dp.SPs.DX = 84.87; dp.SPs.DY = 96.49; dp.SPs.DZ = 116.95;
                double x = 0, y = 0, h = 0;
                // The WGS-84 input is 53°48′33.82″N, 2°7′46.38″E, 73 m, written as degrees +
                // minutes / 60 + seconds / 3600; for example, the latitude is 53.80939…°.
                Coord.BLHtoxyh(dp, tp, Rad(53 + 48 / 60.0 + 33.82 / 3600), Rad(2 + 7 / 60.0 + 46.38 / 3600), 73, ref x, ref y, ref h);
                // Bursa must land within 1 mm of the exact result, and the other model within 2
                // cm.
                double tol = model == Coord.ConvertEnum.cvBursa ? 0.001 : 0.02;
                Assert.InRange(x - ex, -tol, tol);
                Assert.InRange(y - ey, -tol, tol);
                Assert.InRange(h - eh, -tol, tol);
            }
        }

        [Fact]
        public void FourParameterFitRecoversTheParameters()
        {
            // 影像列、行 → 地图北、东：旋转约 90°，比例 0.5 m/像素
            var made = new QUADATIAFourPar { DX = 3500000, DY = 39500000, K = 0.5, T = Rad(90.3) };
            // Four corners of a 4000 × 3000 image plus one inner point, each mapped through made,
            // give exact control points for the fit.
            double[,] image = { { 0, 0 }, { 4000, 0 }, { 4000, 3000 }, { 0, 3000 }, { 1234, 2345 } };
            var pts = new QUADATIACalusFour[5];
            for (int i = 0; i < 5; i++)
            {
                double x = image[i, 0], y = image[i, 1];
                Coord.xtox(made, ref x, ref y);
                pts[i] = new QUADATIACalusFour { SX = image[i, 0], SY = image[i, 1], DX = x, DY = y };
            }
            var fit = new QUADATIAFourPar();
            Coord.GetFourPar(pts, 5, ref fit);
            Assert.Equal(made.DX, fit.DX, 6);
            Assert.Equal(made.DY, fit.DY, 6);
            // The fit must return K and T to 12 decimals and the shifts to 6; szT then gives the
            // same angle in degrees as text.
            Assert.Equal(made.K, fit.K, 12);
            Assert.Equal(made.T, fit.T, 12);
            Assert.Equal("90.3", fit.szT);
            // 默认四参数为恒等变换
            double u = 12.5, v = -3;
            Coord.xtox(new QUADATIAFourPar(), ref u, ref v);
            Assert.Equal(12.5, u);
            Assert.Equal(-3, v);
        }

        [Fact]
        public void DamFileWriteAndReadRoundTrip()
        {
            string dir = TempDir();
            // Each model code and flag is set away from its default, so a field lost in writing or
            // reading shows up as a mismatch.
            var dp = new QUADATIADatumPar { SouceEllips = 0, LocalEllips = 4, ProjModel = 7, ConvertModel = 2, PaneModel = 2, HeightModel = 4, HFixModel = 2, helmertformula = 1, e2formula = 1, IsEnable2ndXYGrid = 1 };
            dp.XYGridFile2 = "second.zgf";
            dp.PPs.szLo = "105:30:00"; dp.PPs.szB1 = "25"; dp.PPs.szB2 = "47"; dp.PPs.NF = -1.25; dp.PPs.EF = 500000.125; dp.PPs.Ko = 0.9999; dp.PPs.bAdd = true; dp.PPs.North = false;
            dp.SPs.DX = -15.4; dp.SPs.sWZ = 2.5; dp.SPs.K = 3.5;
            dp.FPs.T = 0.1;
            dp.TFPs.szT = "1:30:00"; dp.TFPs.X0 = 3500000.5;
            dp.FHPs.szB0 = "30:15:00"; dp.FHPs.Kl = 0.75;
            string file = Path.Combine(dir, "Site.dam");
            using (var writer = new StreamWriter(file)) dp.DataTextOut(writer, null, true);
            Assert.Contains("PPs.EF=500000.125", File.ReadAllText(file));

            bool ok = false;
            var back = DatumReader.ReadDatumPar(file, ref ok, dir);
            Assert.True(ok);
            Assert.Equal(4, back.LocalEllips);
            Assert.Equal(7, back.ProjModel);
            Assert.Equal(1, back.IsEnable2ndXYGrid);
            Assert.Equal("second.zgf", back.XYGridFile2);
            Assert.Equal("105:30:00", back.PPs.szLo);
            Assert.Equal(0.9999, back.PPs.Ko);
            Assert.True(back.PPs.bAdd);
            Assert.False(back.PPs.North);
            // WZ is derived from sWZ = 2.5, so it is compared with dp's own WZ rather than with a
            // literal.
            Assert.Equal(dp.SPs.WZ, back.SPs.WZ);
            Assert.Equal(3.5, back.SPs.K);
            Assert.Equal(0.1, back.FPs.T);
            Assert.Equal("1:30:00", back.TFPs.szT);
            Assert.Equal(3500000.5, back.TFPs.X0);
            Assert.Equal("30:15:00", back.FHPs.szB0);
            Assert.Equal(0.75, back.FHPs.Kl);

            // 从 .zmp 取出的 .dam 文本前有字节 00 00 01
            byte[] text = File.ReadAllBytes(file);
            byte[] zmp = new byte[text.Length + 3];
            zmp[2] = 1;
            text.CopyTo(zmp, 3);
            var fromZmp = new QUADATIADatumPar();
            using (var reader = new StreamReader(new MemoryStream(zmp), Encoding.UTF8)) fromZmp.DataTextOut(null, reader, false);
            Assert.Equal(7, fromZmp.ProjModel);
            Assert.Equal("105:30:00", fromZmp.PPs.szLo);
        }

        [Fact]
        public void GridModelsInterpolateAndMissingFilesGiveEmptyHeads()
        {
            string dir = TempDir();
            // 平面格网 30~31°N、117~118°E，间隔 1°，每节点 北改正 东改正；高程格网每节点高程异常
            File.WriteAllText(Path.Combine(dir, "plane.grd"), "30 31 117 118 1 1\n0 0  2 4\n2 0  4 4\n");
            File.WriteAllText(Path.Combine(dir, "second.ggf"), "31 32 117 118 1 1\n1 1 1 1\n1 1 1 1\n");
            // This header uses commas. The same weights on 10, 20, 30 and 40 give 22.5, which is
            // taken off the height: 100 − 22.5.
            File.WriteAllText(Path.Combine(dir, "geoid.bin"), "30,31,117,118,1,1\n10 20\n30 40\n");
            var tp = Ellipsoids();
            var dp = new QUADATIADatumPar { LocalEllips = 1, XYGridFile = "plane.grd", XYGridFile2 = "second.ggf", HGridFile = "geoid.bin" };
            dp.PPs.szLo = "117";
            double x0 = 0, y0 = 0, h0 = 0, x = 0, y = 0, h = 0;
            Coord.BLHtoxyh(dp, tp, Rad(30.5), Rad(117.25), 100, ref x0, ref y0, ref h0);
            // The heads are read into dp before the grid models are switched on. NLA is 2 for the
            // 30 to 31 grid at 1°, and szGLAMX keeps the header's 31 as text.
            DatumReader.GetXYGridHead(dir, ref dp);
            DatumReader.GetXYGrid2Head(dir, ref dp);
            DatumReader.GetHGridHead(dir, ref dp);
            Assert.Equal(2, dp.pXYGrid.NLA);
            Assert.Equal("31", dp.pHFixGrid.szGLAMX);
            dp.PaneModel = (int)Coord.PaneEnum.peGrid;
            dp.HeightModel = (int)Coord.HighEnum.pfGrid;
            Coord.BLHtoxyh(dp, tp, Rad(30.5), Rad(117.25), 100, ref x, ref y, ref h);
            Assert.Equal(1.5, x - x0, 9);
            Assert.Equal(1.0, y - y0, 9);
            Assert.Equal(100 - 22.5, h, 9);

            // 第一格网外：只在启用第二格网时用它
            Coord.BLHtoxyh(dp, tp, Rad(31.5), Rad(117.5), 0, ref x, ref y, ref h);
            Coord.BLHtoxyh(new QUADATIADatumPar { LocalEllips = 1, PPs = dp.PPs }, tp, Rad(31.5), Rad(117.5), 0, ref x0, ref y0, ref h0);
            Assert.Equal(0, x - x0, 9);
            dp.IsEnable2ndXYGrid = 1;
            Coord.BLHtoxyh(dp, tp, Rad(31.5), Rad(117.5), 0, ref x, ref y, ref h);
            // Once enabled, the second grid's north correction of 1 at every node adds exactly
            // 1.0.
            Assert.Equal(1.0, x - x0, 9);

            // 不存在的文件（含下拉框中 “无” 的文字）得到空文件头，不抛出异常
            dp.XYGridFile = "无"; dp.HGridFile = "missing.grd";
            DatumReader.GetXYGridHead(dir, ref dp);
            DatumReader.GetHGridHead(dir, ref dp);
            Assert.Equal("", dp.pXYGrid.Name);
            Assert.Equal(0, dp.pHFixGrid.NLA);
            bool ok = false;
            // A missing .dam file throws FileNotFoundException, unlike a missing grid file.
            Assert.Throws<FileNotFoundException>(() => DatumReader.ReadDatumPar(Path.Combine(dir, "none.dam"), ref ok, dir));
        }
    }
}
