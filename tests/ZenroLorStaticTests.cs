/*
 * Exercises VectorLayer's static geometry on hand-built shapes: converting between file
 * coordinates and screen pixels, zooming and panning the view box, measuring areas and lengths,
 * clipping parts to a window, hit-testing points against shapes, and picking vertices in click
 * order along with their GPS records. Every test follows the convention that file X runs up the
 * screen and file Y runs right. The Coords and Text helpers turn flat x,y pairs into coordinate
 * lists and back into "X,Y" strings, so expected results can be written compactly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Xunit;
using ZenroLor;

namespace Tests
{
    /// 014 的静态计算：视图换算、量算、裁剪、点选
    public class ZenroLorStaticTests
    {
        /// <summary>
        /// Reads the arguments as consecutive x,y pairs, so Coords(0, 0, 1, 2) yields (0, 0) and
        /// (1, 2).
        /// </summary>
        static List<XCoord> Coords(params double[] xy)
        {
            var list = new List<XCoord>();
            for (int i = 0; i < xy.Length; i += 2) list.Add(new XCoord(xy[i], xy[i + 1]));
            return list;
        }

        static string Text(IEnumerable<XCoord> coords)
        {
            return string.Join(" ", coords.Select(c => c.X + "," + c.Y));
        }

        /// <summary>
        /// Builds a 2 by 2 island with a closed 1 by 1 hole centred in it, computing each bounding
        /// box after its rings are added; its area is 4 - 1 = 3.
        /// </summary>
        static XArea SquareWithHole()
        {
            var hole = new XPart { Points = Coords(0.5, 0.5, 1.5, 0.5, 1.5, 1.5, 0.5, 1.5, 0.5, 0.5) };
            hole.GetMBR();
            var island = new XIsland { OutRing = Coords(0, 0, 0, 2, 2, 2, 2, 0, 0, 0) };
            island.InRings.Add(hole);
            island.GetMBR();
            var area = new XArea();
            area.Islands.Add(island);
            area.GetMBR();
            return area;
        }

        [Fact]
        public void ConvertParamsPutTheBoxCentreOnTheScreenCentreAndBack()
        {
            // X 向上、Y 向右：X 的范围对屏幕高，Y 的范围对屏幕宽
            var cp = VectorLayer.GetConvertParams(new EdgeBox(0, 0, 100, 200), new EdgeBox(0, 0, 400, 200));
            // The X range of 100 over a height of 200 and the Y range of 200 over a width of 400
            // both give 2 pixels per unit.
            Assert.Equal(2, cp.FileToCanvasScale);
            Assert.Equal(new Point(200, 100), VectorLayer.ClientToScreen(cp, 50, 100));
            // The box's maximum X and minimum Y land on the top-left pixel.
            Assert.Equal(new Point(0, 0), VectorLayer.ClientToScreen(cp, 100, 0));
            var back = VectorLayer.ScreenToClient(cp, 200, 100);
            Assert.Equal(new[] { 50.0, 100.0 }, new[] { back.X, back.Y });
            // One pixel covers 1 / 2 = 0.5 file units in each direction.
            var pixel = VectorLayer.OnePixelDistance(cp);
            Assert.Equal(new[] { 0.5, 0.5 }, new[] { pixel.X, pixel.Y });
            var mp = new MyPoint();
            // The ref overload writes into an existing MyPoint; (0, 200) is minimum X and maximum
            // Y, which is the bottom-right corner.
            VectorLayer.ClientToScreen(cp, 0, 200, ref mp);
            Assert.Equal(new[] { 400, 200 }, new[] { mp.X, mp.Y });

            // Y 相对更宽时按宽度定比例；只有 Y 范围时也按宽度；单点比例为 1
            Assert.Equal(0.5, VectorLayer.GetConvertParams(new EdgeBox(0, 0, 10, 400), new EdgeBox(0, 0, 200, 100)).FileToCanvasScale);
            // The zero X range plays no part, leaving 200 / 50 = 4 from Y.
            Assert.Equal(4, VectorLayer.GetConvertParams(new EdgeBox(5, 0, 5, 50), new EdgeBox(0, 0, 200, 100)).FileToCanvasScale);
            Assert.Equal(1, VectorLayer.GetConvertParams(new EdgeBox(5, 5, 5, 5), new EdgeBox(0, 0, 200, 100)).FileToCanvasScale);
        }

        [Fact]
        public void FullCanvasZoomAndPanKeepBoxAndParamsTogether()
        {
            var screen = new Rectangle(0, 0, 800, 400);
            var cp = new CoordConvertParams();
            var box = new EdgeBox(0, 0, 10, 10);
            // 屏幕宽高比 2：方框在 Y 向扩成 20，两边各 5
            VectorLayer.GetFullCanvasCParams(ref cp, ref box, screen);
            Assert.Equal(new[] { 0.0, -5, 10, 15 }, new[] { box.Xmin, box.Ymin, box.Xmax, box.Ymax });
            Assert.Equal(new Point(0, 0), VectorLayer.ClientToScreen(cp, 10, -5));
            Assert.Equal(new Point(800, 400), VectorLayer.ClientToScreen(cp, 0, 15));

            // A factor of 0.5 halves the box about its centre (5, 5), so the scale doubles to 80
            // while the centre stays at pixel (400, 200).
            VectorLayer.GetZoomParams(ref cp, ref box, 0.5, screen);
            Assert.Equal(new[] { 2.5, 0, 7.5, 10 }, new[] { box.Xmin, box.Ymin, box.Xmax, box.Ymax });
            Assert.Equal(new Point(400, 200), VectorLayer.ClientToScreen(cp, 5, 5));
            // Zooming by 2 afterwards restores the earlier box exactly.
            VectorLayer.GetZoomParams(ref cp, ref box, 2, screen);
            Assert.Equal(new[] { 0.0, -5, 10, 15 }, new[] { box.Xmin, box.Ymin, box.Xmax, box.Ymax });

            // 向右平移 40 像素、向下 80 像素：内容随之移动，方框反向移动
            VectorLayer.GetPanParams(ref cp, ref box, 40, 80, screen);
            // At 40 pixels per unit, 40 pixels right lowers the box's Y by 1, and 80 pixels down
            // raises its X by 2 because X points up; rounding removes floating-point residue.
            Assert.Equal(new[] { 2.0, -6, 12, 14 }, new[] { box.Xmin, box.Ymin, box.Xmax, box.Ymax }.Select(v => Math.Round(v, 9)));
            Assert.Equal(new Point(440, 280), VectorLayer.ClientToScreen(cp, 5, 5));
        }

        [Fact]
        public void MeasuringSubtractsHolesAndAddsAllRings()
        {
            var area = SquareWithHole();
            // The outer 2 × 2 = 4 less the 1 × 1 hole gives 3, while the length adds both
            // perimeters, 8 + 4.
            Assert.Equal(3, VectorLayer.GetAreaArea(ref area, false, 0, 0));
            Assert.Equal(12, VectorLayer.GetAreaLength(ref area, false, 0, 0));
            // 环的方向只影响 GetRingArea 的符号
            var ring = area.Islands[0].OutRing;
            var reversed = Enumerable.Reverse(ring).ToList();
            Assert.Equal(-VectorLayer.GetRingArea(ref ring, false, 0, 0), VectorLayer.GetRingArea(ref reversed, false, 0, 0));

            var line = new XLine();
            line.Parts.Add(new XPart { Points = Coords(0, 0, 3, 4, 3, 10) });
            line.Parts.Add(new XPart { Points = Coords(0, 0, 1, 0) });
            // Part lengths are summed: 5 + 6 for the first part and 1 for the second.
            Assert.Equal(12, VectorLayer.GetLineLength(ref line, false, 0, 0));

            // 带号在 Y 的百万位：扣除后面积、长度不变
            var zoned = Coords(0, 38000000, 0, 38000002, 2, 38000002, 2, 38000000, 0, 38000000);
            // Math.Abs is needed because GetRingArea is signed; the 2 by 2 ring measures 4 and 8,
            // just as it would near Y = 0.
            Assert.Equal(4, Math.Abs(VectorLayer.GetRingArea(ref zoned, true, 38, 1)));
            Assert.Equal(8, VectorLayer.GetLength(ref zoned, true, 38, 1));
        }

        [Fact]
        public void CutPartClipsToTheWindowAndClosesPolygons()
        {
            var window = new EdgeBox(2, 2, 8, 8);
            var line = Coords(0, 5, 10, 5);
            // The segment along X is cut at the window's X bounds, 2 and 8.
            Assert.Equal("2,5 8,5", Text(VectorLayer.CutPart(line, new EdgeBox(0, 5, 10, 5), window, ShapeType.PolyLine)));
            // A part lying wholly outside the window yields an empty list.
            Assert.Empty(VectorLayer.CutPart(Coords(9, 9, 10, 10), new EdgeBox(9, 9, 10, 10), window, ShapeType.PolyLine));
            var inside = Coords(3, 3, 4, 4);
            // A part lying wholly inside comes back as the same list instance, not a copy.
            Assert.Same(inside, VectorLayer.CutPart(inside, new EdgeBox(3, 3, 4, 4), window, ShapeType.PolyLine));

            var square = Coords(0, 0, 0, 10, 10, 10, 10, 0, 0, 0);
            var cut = VectorLayer.CutPart(square, new EdgeBox(0, 0, 10, 10), window, ShapeType.Polygon);
            // The clipped polygon ends on its first point, so it stays closed.
            Assert.Equal(Text(cut.Take(1)), Text(cut.Skip(cut.Count - 1)));
            Assert.All(cut, c => Assert.True(window.IsInBox(c)));
            // The square encloses the window, so only the window's corner values 2 and 8 remain.
            Assert.Equal(new[] { 2.0, 8 }, cut.Select(c => c.X).Distinct().OrderBy(x => x));
            Assert.Equal(new[] { 2.0, 8 }, cut.Select(c => c.Y).Distinct().OrderBy(y => y));
        }

        [Fact]
        public void PointTestsForPolygonsLinesAndSelection()
        {
            var ring = Coords(0, 0, 0, 2, 2, 2, 2, 0, 0, 0);
            // The results are 0 inside, -1 outside and 1 on the boundary.
            Assert.Equal(0, VectorLayer.PtInPolygon(new XCoord(1, 1), ring));
            Assert.Equal(-1, VectorLayer.PtInPolygon(new XCoord(3, 1), ring));
            Assert.Equal(1, VectorLayer.PtInPolygon(new XCoord(0, 1), ring));

            var polyline = Coords(0, 0, 4, 0, 8, 4);
            // The expected value is the index of the end vertex of the segment that is hit, so the
            // endpoint gives 2, and a miss gives 0.
            Assert.Equal(2, VectorLayer.PtInPolyLine(new XCoord(8, 4), polyline, 0.1));
            // (6, 2.05) is 0.05 / √2 ≈ 0.035 from the line Y = X − 4, within 0.1, while (6, 3) is
            // about 0.71 away.
            Assert.Equal(2, VectorLayer.PtInPolyLine(new XCoord(6, 2.05), polyline, 0.1));
            Assert.Equal(0, VectorLayer.PtInPolyLine(new XCoord(6, 3), polyline, 0.1));
            // With zero tolerance, a point exactly on the first segment still hits and gives 1.
            Assert.Equal(1, VectorLayer.PtInPolyLine(new XCoord(2, 0), polyline, 0));
            // The foot of the perpendicular from (1, 3) falls inside the segment, so the distance
            // is the height, 3.
            Assert.Equal(3, VectorLayer.DistancePointToSegment(new XCoord(1, 3), new XCoord(0, 0), new XCoord(4, 0)));

            // 洞内不算选中；线在容差内算选中；点按方形窗口
            var area = SquareWithHole();
            // (0.2, 0.2) lies inside the outer ring but outside the hole, while (1, 1) lies in the
            // hole.
            Assert.True(VectorLayer.CheckSelectedEntity(area, ShapeType.Polygon, new XCoord(0.2, 0.2), 0));
            Assert.False(VectorLayer.CheckSelectedEntity(area, ShapeType.Polygon, new XCoord(1, 1), 0));
            var line = new XLine();
            line.Parts.Add(new XPart { Points = polyline });
            line.GetMBR();
            Assert.True(VectorLayer.CheckSelectedEntity(line, ShapeType.PolyLine, new XCoord(6, 2.05), 0.1));
            Assert.False(VectorLayer.CheckSelectedEntity(line, ShapeType.PolyLine, new XCoord(6, 3), 0.1));
            var flat = new XLine();
            flat.Parts.Add(new XPart { Points = Coords(0, 0, 4, 0) });
            flat.GetMBR();
            // The flat line's bounding box has zero height, yet a point 0.05 off it is still
            // selected with a tolerance of 0.1.
            Assert.True(VectorLayer.CheckSelectedEntity(flat, ShapeType.PolyLine, new XCoord(2, 0.05), 0.1));
            // The offsets are 0.09 on each axis, inside 0.1 per axis although the straight-line
            // distance is about 0.127, which shows the window is square.
            Assert.True(VectorLayer.CheckSelectedEntity(new XPoint(1, 1, 0), ShapeType.Point, new XCoord(1.09, 0.91), 0.1));
            // A null entity is reported as not selected.
            Assert.False(VectorLayer.CheckSelectedEntity(null, ShapeType.Point, new XCoord(1, 1), 0.1));
        }

        [Fact]
        public void SelectOrderPicksVerticesWithTheirGps()
        {
            // 比例 1：10 像素即 10 个单位
            var cp = new CoordConvertParams { FileToCanvasScale = 1 };
            var part = new XPart { Points = Coords(0, 0, 100, 0, 200, 0, 300, 0) };
            var line = new XLine();
            line.Parts.Add(part);
            // There is one GPS record per vertex, with GPSData 20240100 + i and GPSTime i, so each
            // result can be matched back to its vertex.
            var gps = Enumerable.Range(0, 4).Select(i => new XGPSInfo(1f, 1, 1, 1f, 20240100 + i, i)).ToList();

            // (105, 5) is about 7.1 units from vertex (100, 0), and that vertex comes back
            // carrying the GPS record at the same index.
            var picked = VectorLayer.GetCoordFromPolylineBySelectOrder(ref line, new XCoord(105, 5), cp, ref gps);
            Assert.Equal(new[] { 100.0, 20240101 }, new[] { picked.X, picked.gpsInfo.GPSData });
            // (150, 0) lies on the line but 50 units from the nearest vertex, so nothing is
            // picked.
            Assert.Null(VectorLayer.GetCoordFromPolylineBySelectOrder(ref line, new XCoord(150, 0), cp, ref gps));
            XCoord start = new XCoord(200, 0), end = new XCoord(0, 0);
            var run = VectorLayer.GetCoordsFormPolylineBySelectOrder(ref line, ref start, ref end, ref gps, cp);
            // Walking from vertex 2 back to vertex 0 returns the vertices in that order, as
            // GPSTime 2, 1, 0 shows.
            Assert.Equal(new[] { 2, 1, 0 }, run.Select(c => c.gpsInfo.GPSTime));

            // 面：起点 3、方向 0、终点 1，跨过首尾相接处
            var area = new XArea();
            area.Islands.Add(new XIsland { OutRing = Coords(0, 0, 0, 100, 100, 100, 100, 0, 0, 0) });
            XCoord from = new XCoord(100, 0), dir = new XCoord(0, 0), to = new XCoord(0, 100);
            List<XGPSInfo> noGps = null;
            // A null GPS list is accepted for polygons.
            var ringRun = VectorLayer.GetCoordsFromPolygonBySelectOrder(ref area, ref from, ref dir, ref to, ref noGps, cp);
            // The start (100, 0) is index 3, and the walk passes the closing point to reach (0,
            // 100); the repeated first and last point appears only once.
            Assert.Equal("100,0 0,0 0,100", Text(ringRun));
            var point = new XPoint(50, 50, 0);
            // The point's own coordinate is returned, not the click position.
            Assert.Equal(50, VectorLayer.GetCoordFromPointBySelectOrder(ref point, new XCoord(55, 45), cp, gps[3]).X);
        }

        [Fact]
        public void BoxRulesAndPointBuffer()
        {
            var box = new EdgeBox(0, 0, 1, 1);
            // Boxes that touch only at a corner still count as overlapping, while a gap of 0.1
            // makes them separate.
            Assert.False(box.IsBeyond(new EdgeBox(1, 1, 2, 2)));
            Assert.True(box.IsBeyond(new EdgeBox(1.1, 0, 2, 1)));
            Assert.True(box.IsContain(new EdgeBox(0, 0, 0.5, 1)));
            // The gap between the X maximum of 1 and the X minimum of 3 is 2.
            Assert.Equal(2, box.MessureDistance(new EdgeBox(3, 0, 4, 1)));
            var merged = box.GetLargeMBR(new XCoord(-1, 3));
            Assert.Equal(new[] { -1.0, 0, 1, 3 }, new[] { merged.Xmin, merged.Ymin, merged.Xmax, merged.Ymax });
            // Width is the Y span and Height is the X span, matching X up and Y right.
            Assert.Equal(new[] { 1.0, 2 }, new[] { new EdgeBox(0, 0, 2, 1).Width, new EdgeBox(0, 0, 2, 1).Height });
            // A default box is empty, but a box around a single point is not.
            Assert.True(new EdgeBox().IsEmpty());
            Assert.False(new EdgeBox(1, 1, 1, 1).IsEmpty());

            var buffer = new BufferMyPoints(4) { startIndex = 1, length = 3 };
            buffer.BufferPoints[1].X = 7;
            buffer.BufferPoints[2].Y = 9;
            var pts = new Point[3];
            // Copies length entries starting at startIndex, so BufferPoints[1..3] fill pts, and
            // the untouched [3] gives Point.Empty.
            buffer.CopytToPointArray(pts);
            Assert.Equal(new[] { new Point(7, 0), new Point(0, 9), Point.Empty }, pts);
            // Assert.Throws needs exactly System.Exception, both when the target is shorter than
            // length and when the size is zero.
            Assert.Throws<Exception>(() => buffer.CopytToPointArray(new Point[2]));
            Assert.Throws<Exception>(() => new BufferMyPoints(0));
        }
    }
}
