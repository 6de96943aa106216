/*
 * Exercises VectorLayer directly, without any form. NewLayer creates every layer under a per-test
 * temporary root with two attribute fields, Name as text of 6 and Code as integer of 4, and
 * remembers it so Dispose can close each layer before deleting the root. Ring, Square,
 * SquareWithHole and Line build geometry and compute its bounds from the parts up; Rows reads the
 * attribute table through the layer's own SQL reader, and Coords flattens any entity's coordinates
 * to text so written and read geometry compare as strings. The tests cover creation, adding,
 * transactions, updates, buffered edits, deletes, attribute queries, view clipping, spatial
 * queries and file release.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;
using ZenroLor;

namespace Tests
{
    /// 014 图层的作业：数据由库自己的 CreateFile(ReadWrite) + AddEntity 生成，坐标为弧度
    public class ZenroLorLayerTests : IDisposable
    {
        /// <summary>
        /// A GUID in "N" format keeps each test instance's root distinct.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "zl" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Every layer made by NewLayer is kept here so Dispose can close them all.
        /// </summary>
        readonly List<VectorLayer> layers = new List<VectorLayer>();

        public ZenroLorLayerTests()
        {
            // Layers are created inside the "l" subfolder of the root.
            Directory.CreateDirectory(Path.Combine(root, "l"));
        }

        public void Dispose()
        {
            // Layers hold their files open until Close, as the last test shows, so they are closed
            // before the recursive delete.
            foreach (var layer in layers) layer.Close();
            Directory.Delete(root, true);
        }

        VectorLayer NewLayer(string name, ShapeType shape, CoordFileType type = CoordFileType.ReadWrite)
        {
            var layer = new VectorLayer();
            layers.Add(layer);
            // An empty EdgeBox is the starting extent; the layer's bound grows as entities are
            // added, as later tests check.
            layer.CreateFile(Path.Combine(root, "l", name + ".shp"), shape, type, new EdgeBox(),
                new List<string> { "Name", "Code" }, new List<FieldType> { FieldType.Text, FieldType.Integer }, new List<int> { 6, 4 });
            return layer;
        }

        static List<XCoord> Ring(double x, double y, double d)
        {
            // A closed ring of five points, the first repeated at the end, with heights 1 to 4 and
            // then 1 again.
            return new List<XCoord> { new XCoord(x, y, 1), new XCoord(x + d, y, 2), new XCoord(x + d, y + d, 3), new XCoord(x, y + d, 4), new XCoord(x, y, 1) };
        }

        static XArea Square(double x, double y, double d)
        {
            // Bounds are computed bottom up: the island's before the area's.
            var island = new XIsland { OutRing = Ring(x, y, d) };
            island.GetMBR();
            var area = new XArea();
            area.Islands.Add(island);
            area.GetMBR();
            return area;
        }

        static XArea SquareWithHole()
        {
            var area = Square(0.5, 1.2, 0.1);
            // Example: the hole spans 0.52 to 0.54 inside the outer square's 0.5 to 0.6, so (0.53,
            // 1.23) lies in the hole and (0.51, 1.21) in the area.
            var hole = new XPart { Points = Ring(0.52, 1.22, 0.02) };
            hole.GetMBR();
            area.Islands[0].InRings.Add(hole);
            return area;
        }

        static XLine Line(params double[] xy)
        {
            var part = new XPart();
            // Heights are the even index i, so three points get 0, 2 and 4, as the "0.5,1.2,0
            // 0.6,1.3,2 0.7,1.2,4" expectation shows.
            for (int i = 0; i < xy.Length; i += 2) part.Points.Add(new XCoord(xy[i], xy[i + 1], i));
            part.GetMBR();
            var line = new XLine();
            line.Parts.Add(part);
            line.GetMBR();
            return line;
        }

        static List<string> Rows(VectorLayer layer, bool withAreaLength = true)
        {
            var rows = new List<string>();
            // The same flag goes to the query start and to each read, which returns null once no
            // row is left.
            layer.StartReadAPPointPropertiesWithSQL("select * from QUADATIAProp", withAreaLength);
            string[] row;
            while ((row = layer.GetNextProperties(withAreaLength)) != null) rows.Add(string.Join("|", row));
            return rows;
        }

        static string Coords(object entity)
        {
            // Areas give each island's outer ring followed by its holes, island by island; lines
            // give their parts in order; anything else is cast to XPoint.
            IEnumerable<XCoord> all = entity is XArea
                ? ((XArea)entity).Islands.SelectMany(i => i.OutRing.Concat(i.InRings.SelectMany(r => r.Points)))
                : entity is XLine ? ((XLine)entity).Parts.SelectMany(p => p.Points) : new[] { ((XPoint)entity).Coord };
            // Each coordinate is X, Y and H joined with commas, formatted with the current
            // culture, and coordinates are separated by spaces.
            return string.Join(" ", all.Select(c => c.X + "," + c.Y + "," + c.H));
        }

        [Fact]
        public void CreateFileMakesAnEditableLayerWithItsFilesAndAttributeTable()
        {
            // 006 新建图层用 CFT_HZD，008 用 XG：都是可编辑层
            var layer = NewLayer("pts", ShapeType.Dot, CoordFileType.CFT_HZD);

            // A layer created as CFT_HZD reports itself as STmc.
            Assert.Equal(CoordFileType.STmc, layer.LayerType);
            Assert.Equal(0, layer.EntitesCounts);
            // The .sfp file lands inside "l"; the five files counted next are matched by the
            // pattern in the root itself.
            Assert.True(File.Exists(Path.Combine(root, "l", "pts.sfp")));
            // 数据、索引、GPS、.rtree、.rtreei：基路径由隐藏字符串连接，落在上一级文件夹
            Assert.Equal(5, Directory.GetFiles(root, "l*pts*").Length);
            // Worked row: ID 0, Name "a", Code 7, then length and area both 0 for a point.
            layer.AddEntity(new XPoint(0.5, 1.2, 3f), new XGPSInfo(), new List<string> { "a", "7" });
            Assert.Equal(new[] { "0|a|7|0|0" }, Rows(layer));
        }

        [Fact]
        public void AddEntityGivesRunningIdsAndStoresGeometryGpsAndAttributes()
        {
            var areas = NewLayer("a", ShapeType.Area);
            var first = SquareWithHole();
            // The first area gets a second island, a 0.05 square, so it is stored and read back
            // with two islands.
            first.Islands.Add(Square(0.7, 1.4, 0.05).Islands[0]);
            first.GetMBR();
            // Fifteen GPS entries, all stored for the first area; the second area passes null and
            // reads back null.
            var gps = Enumerable.Range(0, 15).Select(i => new XGPSInfo(1f, 4, 1, 2f, 20240100 + i, i)).ToList();
            // The two numbers go in as 100.0 and 40.0 and the row shows them reversed, "40|100";
            // the second area's 4.0 and 0.08 give "0.08|4".
            areas.AddEntity(first, gps, new List<string> { "a", "7" }, 100.0, 40.0);
            var second = Square(0.6, 1.3, 0.02);
            areas.AddEntity(second, null, new List<string> { "b", "8" }, 4.0, 0.08);

            // Ids are assigned in the order entities are added, starting at 0, and written back
            // into the passed objects.
            Assert.Equal(new[] { 0, 1 }, new[] { first.EntityID, second.EntityID });
            Assert.Equal(2, areas.EntitesCounts);
            var read = (XArea)areas.GetCoord(0);
            Assert.Equal(Coords(first), Coords(read));
            Assert.Equal(2, read.Islands.Count);
            Assert.Equal(15, areas.GetGPSInfor(0).Count);
            Assert.Null(areas.GetGPSInfor(1));
            // 属性行：ID、字段、长度 → X、面积 → Y
            Assert.Equal(new[] { "0|a|7|40|100", "1|b|8|0.08|4" }, Rows(areas));

            var lines = NewLayer("l", ShapeType.Line);
            // The call returns the new id; null attributes give an empty Name and a 0 Code in the
            // row "0||0|12.5|0".
            Assert.Equal(0, lines.AddEntityByUnknowShape(Line(0.5, 1.2, 0.6, 1.3, 0.7, 1.2), null, null, 0, 12.5));
            Assert.Equal("0.5,1.2,0 0.6,1.3,2 0.7,1.2,4", Coords(lines.GetCoord(0)));
            Assert.Equal(new[] { "0||0|12.5|0" }, Rows(lines));
        }

        [Fact]
        public void TransactionCommitsRowsAndWritesTheExtentAtTheEnd()
        {
            var layer = NewLayer("p", ShapeType.Point);
            // Three points are added between StartTransaction and EndTransaction; rows are only
            // checked after the end.
            layer.StartTransaction();
            for (int i = 0; i < 3; i++)
                layer.AddEntity(new XPoint(0.5 + i * 0.01, 1.2 + i * 0.01, i), new XGPSInfo(), new List<string> { "n" + i, "" + i });
            layer.EndTransaction();

            Assert.Equal(3, Rows(layer).Count);
            var bound = layer.LayerBound;
            // Worked extent: x runs from 0.5 to 0.5 + 2 × 0.01 = 0.52 and y from 1.2 to 1.22.
            Assert.Equal(new[] { 0.5, 1.2, 0.52, 1.22 }, new[] { bound.Xmin, bound.Ymin, bound.Xmax, bound.Ymax });
        }

        [Fact]
        public void UpdateEntityCoordAppendsTheRecordAndMovesIndexAndAttributes()
        {
            var areas = NewLayer("a", ShapeType.Polygon);
            areas.AddEntity(Square(0.5, 1.2, 0.01), null, null, 1.0, 4.0);
            var moved = Square(0.6, 1.3, 0.02);
            // The id picks which stored entity the new geometry replaces.
            moved.EntityID = 0;
            areas.UpdateEntityCoord(moved, null, 4.0, 8.0);

            Assert.Equal(Coords(moved), Coords(areas.GetCoord(0)));
            // The moved square spans 0.6 to 0.62, so the entity bound follows the new geometry.
            Assert.Equal(0.62, areas.GetEntityMBR(0).Xmax);
            // The spatial index finds the entity at its new place and no longer at the old one.
            Assert.Equal(new List<int> { 0 }, areas.GetEntityIDsFromShowBox(new EdgeBox(0.59, 1.29, 0.61, 1.31)));
            Assert.Empty(areas.GetEntityIDsFromShowBox(new EdgeBox(0.49, 1.19, 0.505, 1.205)));
            // 更新后长度仍在 X、面积仍在 Y
            Assert.Equal(new[] { "0||0|8|4" }, Rows(areas));

            var points = NewLayer("p", ShapeType.Point);
            points.AddEntity(new XPoint(0.5, 1.2, 1f), new XGPSInfo(1f, 1, 1, 2f, 20240101, 1), null);
            var point = new XPoint(0.7, 1.4, 5f) { EntityID = 0 };
            // The point is passed by ref with new GPS info, which replaces the last collected date
            // and widens the layer bound to 0.7.
            points.UpdateEntityCoord(ref point, new XGPSInfo(1f, 1, 1, 2f, 20250101, 2));
            Assert.Equal("0.7,1.4,5", Coords(points.GetCoord(0)));
            Assert.Equal(20250101, points.GetEntityLastCollectedDate(0));
            Assert.Equal(0.7, points.LayerBound.Xmax);
        }

        [Fact]
        public void BufferedEditsAreSavedBySaveBufferCoord()
        {
            var points = NewLayer("p", ShapeType.Point);
            points.AddEntity(new XPoint(0.5, 1.2, 0f), new XGPSInfo(), null);
            points.AddEntity(new XPoint(0.51, 1.21, 0f), new XGPSInfo(), null);
            // The view is read once before the buffered calls below.
            points.GetCoord(new EdgeBox(0.4, 1.1, 0.8, 1.5), new Rectangle(0, 0, 100, 100));

            // Entity 1 is replaced in the buffer only; its bound already comes from the buffer
            // while the file keeps the old coordinate.
            points.BufferUpdateCoord(new XPoint(0.66, 1.36, 0f) { EntityID = 1 }, 1, 0, 0);
            // 缓冲中的对象：范围来自缓冲，文件中仍是旧坐标
            Assert.Equal(0.66, points.GetEntityMBR(1).Xmin);
            // A buffered add already raises the count to 3 before anything is saved.
            points.BufferAddCoord(new XPoint(0.61, 1.31, 2f), null, 0, 0);
            Assert.Equal(3, points.EntitesCounts);
            // Saving writes both buffered edits and adds the new point's attribute row.
            points.SaveBufferCoord();

            Assert.Equal("0.66,1.36,0", Coords(points.GetCoord(1)));
            Assert.Equal("0.61,1.31,2", Coords(points.GetCoord(2)));
            Assert.Equal(3, Rows(points).Count);
        }

        [Fact]
        public void DeleteEntityClearsTheSlotSpatialIndexRowAndShrinksTheExtent()
        {
            var lines = NewLayer("l", ShapeType.PolyLine);
            lines.AddEntity(Line(0.5, 1.2, 0.51, 1.21), null, new List<string> { "a", "1" }, 1);
            lines.AddEntity(Line(0.6, 1.3, 0.62, 1.32), null, new List<string> { "b", "2" }, 2);
            // Entity 1 is deleted, leaving entity 0.
            lines.DeleteEntity(1);

            Assert.Null(lines.GetCoord(1));
            // A deleted id gives null geometry and an empty bound.
            Assert.True(lines.GetEntityMBR(1).IsEmpty());
            Assert.Equal(1, lines.EntitesCounts);
            Assert.Equal(1, lines.DelectedCounts);
            Assert.Equal(new List<int> { 0 }, lines.GetEntityIDsFromShowBox(new EdgeBox(0.4, 1.1, 0.7, 1.4)));
            Assert.Equal(new[] { "0|a|1|1|0" }, Rows(lines));
            // The layer bound shrinks back to the remaining line, whose x reaches 0.51.
            Assert.Equal(0.51, lines.LayerBound.Xmax);
            object next = null;
            // Iteration starts from null and skips deleted entities; after the last existing one
            // it sets next to null.
            lines.GetNextExistEntityCoord(ref next);
            Assert.Equal(0, ((XLine)next).EntityID);
            lines.GetNextExistEntityCoord(ref next);
            Assert.Null(next);

            // 点层删去唯一的点：视图查询得空
            var points = NewLayer("p", ShapeType.Point);
            // With the only point deleted, a view query returns nothing.
            points.AddEntity(new XPoint(0.5, 1.2, 0f), new XGPSInfo(), null);
            points.DeleteEntity(0);
            Assert.Empty(points.GetEntityIDsFromShowBox(new EdgeBox(0.4, 1.1, 0.7, 1.4)));
        }

        [Fact]
        public void DeleteLayerRecreatesTheLayerEmpty()
        {
            var points = NewLayer("p", ShapeType.Point);
            points.AddEntity(new XPoint(0.5, 1.2, 0f), new XGPSInfo(), new List<string> { "a", "1" });
            points.AddEntity(new XPoint(0.6, 1.3, 0f), new XGPSInfo(), new List<string> { "b", "2" });
            points.DeleteEntity(0);
            // DeleteLayer follows an earlier DeleteEntity, and both counters go back to 0.
            points.DeleteLayer();

            Assert.Equal(0, points.EntitesCounts);
            Assert.Equal(0, points.DelectedCounts);
            Assert.Empty(Rows(points));
            // After the layer is recreated, ids start again at 0.
            points.AddEntity(new XPoint(0.7, 1.4, 0f), new XGPSInfo(), null);
            Assert.Equal(1, points.EntitesCounts);
            Assert.Equal("0.7,1.4,0", Coords(points.GetCoord(0)));
        }

        [Fact]
        public void AttributeReadsRunTheCallersQuery()
        {
            var areas = NewLayer("a", ShapeType.Polygon);
            areas.AddEntity(Square(0.5, 1.2, 0.01), null, new List<string> { "a", "7" }, 1.5, 0.04);

            // false 去掉末尾的长度/面积两列
            Assert.Equal(new[] { "0|a|7" }, Rows(areas, false));
            // A query that matches nothing: the first read already returns null.
            areas.StartReadAPPointPropertiesWithSQL("select Name from QUADATIAProp where Code = 8", false);
            Assert.Null(areas.GetNextProperties(true));
            // 整表：带 ID、带长度/面积、只有字段
            Assert.Equal("0|a|7|0.04|1.5", string.Join("|", areas.FillDataTable(true, true).Rows[0].ItemArray));
            // FillDataTable's two flags select the ID column and the length and area columns; with
            // both, the row is "0|a|7|0.04|1.5" for the values 1.5 and 0.04 passed in that order.
            Assert.Equal("0|a|7", string.Join("|", areas.FillDataTable(true, false).Rows[0].ItemArray));
            Assert.Equal("a|7", string.Join("|", areas.FillDataTable(false, false).Rows[0].ItemArray));
            // 点层不查数据库，面积/长度为 0
            var points = NewLayer("p", ShapeType.Point);
            // Both values start at 5 so the call visibly sets them to 0.
            double area = 5, length = 5;
            points.GetArea_Length(0, ref area, ref length);
            Assert.Equal(new[] { 0.0, 0.0 }, new[] { area, length });
        }

        [Fact]
        public void AttributeSearchesUpdatesAndCustomTables()
        {
            var points = NewLayer("p", ShapeType.Point);
            foreach (var v in new[] { "ab", "cab", "x" })
                points.AddEntity(new XPoint(0.5, 1.2, 0f), new XGPSInfo(), new List<string> { v, "" + v.Length });

            // SearchField(column, value) returns the id of the row whose Name equals "cab", or -1
            // when none does.
            Assert.Equal(1, points.SearchField(0, "cab"));
            Assert.Equal(-1, points.SearchField(0, "zz"));
            // The like search finds Names containing "ab", both "ab" and "cab"; with no match it
            // returns null, not an empty list.
            Assert.Equal(new List<int> { 0, 1 }, points.SearchFieldLike(0, "ab"));
            Assert.Null(points.SearchFieldLike(0, "zz"));
            // The caller's SQL runs as given: the Code values are 2, 3 and 1, so Code <> 3 keeps
            // ids 0 and 2.
            Assert.Equal(new List<int> { 0, 2 }, points.SearchCombineIndex("select id from QUADATIAProp where Code <> 3"));
            // SearchFieldValue takes the field first and the id second; field 9 does not exist and
            // gives "".
            Assert.Equal("3", points.SearchFieldValue(1, 1));
            Assert.Equal("", points.SearchFieldValue(1, 9));
            // 字段长 6 字节：过长的值被截断
            points.UpdataAnProperty(2, new List<string> { "abcdefgh", "5" });
            // The six-byte Name field keeps "abcdef" of "abcdefgh", and Code becomes 5 for id 2.
            Assert.Equal("abcdef", points.SearchFieldValue(0, 2));
            Assert.Equal(2, points.SearchField(1, "5"));

            var config = new DataTable("cfg");
            config.Columns.Add("k");
            config.Columns.Add("v", typeof(int));
            config.Rows.Add("a", 1);
            config.Rows.Add("b", 2);
            // The custom table is added together with its create statement.
            points.AddCustermizeTable(new List<DataTable> { config }, new List<string> { "CREATE TABLE cfg (k TEXT, v INTEGER)" });
            var tables = new List<DataTable>();
            var createTexts = new List<string>();
            points.GetTableExceptProTable(ref tables, ref createTexts);
            // The property table comes first with its three rows, then the custom table with two;
            // the create texts follow the same order.
            Assert.Equal(new[] { "QUADATIAProp:3", "cfg:2" }, tables.Select(t => t.TableName + ":" + t.Rows.Count));
            Assert.Equal("CREATE TABLE cfg (k TEXT, v INTEGER)", createTexts[1]);
        }

        [Fact]
        public void DrawingAViewReturnsTheEntitiesInItClippedToTheView()
        {
            var lines = NewLayer("l", ShapeType.PolyLine);
            lines.AddEntity(Line(0.5, 1.2, 0.6, 1.3), null, null, 1);
            lines.AddEntity(Line(0.55, 1.25, 0.75, 1.25), null, null, 1);
            lines.AddEntity(Line(1.0, 2.0, 1.1, 2.1), null, null, 1);
            var view = new EdgeBox(0.45, 1.15, 0.65, 1.35);
            // The view is loaded before the screen-cut reads, which then return entities in id
            // order until null.
            lines.GetCoord(view, new Rectangle(0, 0, 200, 200));

            var drawn = new List<XLine>();
            object entity;
            while ((entity = lines.GetNextEntityByScreenCut(view)) != null) drawn.Add((XLine)entity);
            Assert.Equal(new[] { 0, 1 }, drawn.Select(l => l.EntityID));
            Assert.Equal("0.5,1.2,0 0.6,1.3,2", Coords(drawn[0]));
            // 越出视图的线在边界处被截断
            Assert.Equal(0.65, drawn[1].Parts[0].Points.Max(c => c.X), 10);
            Assert.Equal(3, lines.GetThumbCoord(new Rectangle(0, 0, 200, 200)).Count);
            var bound = lines.LayerBound;
            Assert.Equal(new[] { 0.5, 1.2, 1.1, 2.1 }, new[] { bound.Xmin, bound.Ymin, bound.Xmax, bound.Ymax });

            var points = NewLayer("p", ShapeType.Point);
            points.AddEntity(new XPoint(0.5, 1.2, 0f), new XGPSInfo(), null);
            points.AddEntity(new XPoint(0.9, 1.9, 0f), new XGPSInfo(), null);
            points.GetCoord(view, new Rectangle(0, 0, 200, 200));
            // Only the point at (0.5, 1.2) lies in the view; the one at (0.9, 1.9) is skipped.
            Assert.Equal(0, ((XPoint)points.GetNextEntityByScreenCut(view)).EntityID);
            Assert.Null(points.GetNextEntityByScreenCut(view));
        }

        [Fact]
        public void SpatialQueriesFindEntitiesUnderABoxOrAPoint()
        {
            var areas = NewLayer("a", ShapeType.Polygon);
            areas.AddEntity(SquareWithHole(), null, null, 0, 0);
            areas.AddEntity(Square(0.7, 1.4, 0.05), null, null, 0, 0);

            // The box from 0.72 touches only the 0.7–0.75 square, not the holed square.
            Assert.Equal(new List<int> { 1 }, areas.GetEntityIDsFromShowBox(new EdgeBox(0.72, 1.42, 0.8, 1.5)));
            // Location search with tolerance 0 finds the area containing the point; a point in the
            // hole finds none.
            Assert.Equal(0, ((XArea)areas.SearchByLocation(new XCoord(0.51, 1.21), 0)).EntityID);
            Assert.Null(areas.SearchByLocation(new XCoord(0.53, 1.23), 0));
            // 只有完全包含在框内的面才算
            Assert.Equal(new List<int> { 1 }, areas.SearchByRect(new EdgeBox(0.55, 1.25, 0.8, 1.5), true));
            Assert.Empty(areas.SearchByRect(new EdgeBox(0.4, 1.1, 0.8, 1.5), false));
            // The snap returns the vertex at x 0.6, 0.0001 away and within the 0.001 tolerance.
            var vertex = areas.GetOneCoordInCurrent(new XCoord(0.5999, 1.2), 0.001);
            Assert.Equal(0.6, vertex.X);

            var points = NewLayer("p", ShapeType.Point);
            points.AddEntity(new XPoint(0.5, 1.2, 0f), new XGPSInfo(), null);
            points.AddEntity(new XPoint(0.6, 1.3, 0f), new XGPSInfo(), null);
            points.AddEntity(new XPoint(0.5, 1.2, 1f), new XGPSInfo(), null);
            // Points 0 and 2 share X and Y and differ only in H, and both are returned.
            Assert.Equal(new[] { 0, 2 }, points.GetTheSameCoordPoint(new XCoord(0.5, 1.2), points).Select(p => p.EntityID));
            Assert.Equal(1, ((XPoint)points.SearchByLocation(new XCoord(0.6, 1.3), 0)).EntityID);
            // The location search also records the found id as SelectedID.
            Assert.Equal(1, points.SelectedID);
            Assert.Equal(new List<int> { 0, 2 }, points.SearchByRect(new EdgeBox(0.45, 1.15, 0.55, 1.25), false));
            // 100 个点在同一处：点块分开后只留一块，之后远处的点也要进入索引
            var many = NewLayer("m", ShapeType.Point);
            // A hundred identical points followed by one far away; the far point, id 100, must
            // still be found.
            for (int i = 0; i < 100; i++) many.AddEntity(new XPoint(0.5, 1.2, 0f), new XGPSInfo(), null);
            many.AddEntity(new XPoint(0.1, 2.0, 0f), new XGPSInfo(), null);
            Assert.Equal(new[] { 100 }, many.GetTheSameCoordPoint(new XCoord(0.1, 2.0), many).Select(p => p.EntityID));

            // 竖直的线：容差内算选中，沿其延长线远处不算
            var lines = NewLayer("l", ShapeType.PolyLine);
            lines.AddEntity(Line(0.5, 1.2, 0.5, 1.3), null, null, 1);
            // 0.0005 beside the vertical line is within the 0.001 tolerance; (0.5, 1.5) lies on
            // its extension beyond the end at 1.3 and is not selected.
            Assert.Equal(0, ((XLine)lines.SearchByLocation(new XCoord(0.5005, 1.25), 0.001)).EntityID);
            Assert.Null(lines.SearchByLocation(new XCoord(0.5, 1.5), 0.001));
            // A text layer returns null from the location search.
            Assert.Null(NewLayer("t", ShapeType.Text).SearchByLocation(new XCoord(0.5, 1.2), 0.001));
        }

        [Fact]
        public void PolygonIndexKeepsEveryRecordThroughSplitsDroppedBlocksAndDeletes()
        {
            // 左下 50 个、右上 49 个小方块，第 51 个压在中线上：第 100 个使索引块分开
            var areas = NewLayer("s", ShapeType.Polygon);
            // Fifty tiny squares near (0.1, 1.1) and, after the large one, forty-nine near (0.9,
            // 1.9).
            for (int i = 0; i < 50; i++) areas.AddEntity(Square(0.1 + i * 0.001, 1.1, 0.0005), null, null, 0, 0);
            // Entity 50 spans 0.4 to 0.6 and 1.4 to 1.6, across the middle at 0.5 and 1.5.
            areas.AddEntity(Square(0.4, 1.4, 0.2), null, null, 0, 0);
            for (int i = 0; i < 49; i++) areas.AddEntity(Square(0.9 - i * 0.001, 1.9, 0.0005), null, null, 0, 0);
            var all = new EdgeBox(0, 1, 1, 2);
            // Distinct is applied because the query may return an id more than once; ids are
            // sorted before joining.
            Func<string> ids = () => string.Join(",", areas.GetEntityIDsFromShowBox(all).Distinct().OrderBy(i => i));
            string expected = string.Join(",", Enumerable.Range(0, 100));

            // 只看左下角时远处块的记录被放下，整幅查询仍要找到它们
            areas.GetCoord(new EdgeBox(0.09, 1.09, 0.16, 1.16), new Rectangle(0, 0, 200, 200));
            Assert.Equal(expected, ids());
            // The small view is read again before the next fifty squares are added.
            areas.GetCoord(new EdgeBox(0.09, 1.09, 0.16, 1.16), new Rectangle(0, 0, 200, 200));
            // 放下记录的块再满 100 个而分开时，原有的记录不丢
            for (int i = 0; i < 50; i++) areas.AddEntity(Square(0.85 - i * 0.001, 1.85, 0.0005), null, null, 0, 0);
            // Fifty more squares near (0.85, 1.85) bring the total to 150 ids, 0 to 149.
            Assert.Equal(string.Join(",", Enumerable.Range(0, 150)), ids());
            // 删掉跨中线的方块：各块删的是自己的那一条
            areas.DeleteEntity(50);
            // After deleting entity 50 every other id is still found.
            Assert.Equal(string.Join(",", Enumerable.Range(0, 150).Where(i => i != 50)), ids());
        }

        [Fact]
        public void ReadingOneEntityGivesItsGeometryBoundsAndGps()
        {
            var lines = NewLayer("l", ShapeType.PolyLine);
            var line = Line(0.5, 1.2, 0.6, 1.3);
            // A second part with its own bounds makes a two-part line.
            var second = new XPart { Points = new List<XCoord> { new XCoord(0.7, 1.2, 1), new XCoord(0.8, 1.25, 2) } };
            second.GetMBR();
            line.Parts.Add(second);
            line.GetMBR();
            // Two GPS entries; the last collected date read later is the second entry's.
            lines.AddEntity(line, new List<XGPSInfo> { new XGPSInfo(1f, 4, 1, 2f, 20240103, 1), new XGPSInfo(1f, 4, 1, 2f, 20240105, 2) }, null, 1);

            uint address = 0, length = 0;
            var box = new EdgeBox();
            // GetEntityInfo fills address, length and box by ref and returns true for an existing
            // id; those three values then read the same geometry back.
            Assert.True(lines.GetEntityInfo(0, ref address, ref length, ref box));
            Assert.Equal(Coords(line), Coords(lines.GetCoord(0, address, length, box)));
            var mbr = lines.GetEntityMBR(0);
            // The bound covers both parts: x 0.5 to 0.8, y 1.2 to 1.3.
            Assert.Equal(new[] { 0.5, 1.2, 0.8, 1.3 }, new[] { mbr.Xmin, mbr.Ymin, mbr.Xmax, mbr.Ymax });
            Assert.Equal(2, ((XLine)lines.GetCoordInCurrent(0, false)).Parts.Count);
            Assert.Equal(20240105, lines.GetEntityLastCollectedDate(0));
            Assert.Equal(2, lines.GetGPSInfor(0)[1].GPSTime);
            // An id beyond the stored entities gives null.
            Assert.Null(lines.GetCoord(5));
        }

        [Fact]
        public void CloseReleasesTheLayerFiles()
        {
            var points = NewLayer("p", ShapeType.Point);
            points.AddEntity(new XPoint(0.5, 1.2, 0f), new XGPSInfo(), null);
            // The pattern finds the layer's files in the root.
            var files = Directory.GetFiles(root, "l*p*");
            // While the layer is open, an exclusive open of its first file fails with IOException.
            Assert.Throws<IOException>(() => new FileStream(files[0], FileMode.Open, FileAccess.ReadWrite, FileShare.None));
            points.Close();
            // After Close every one of those files can be opened exclusively.
            foreach (var file in files)
                new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
        }
    }
}
