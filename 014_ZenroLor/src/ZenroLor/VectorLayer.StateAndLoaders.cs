/*
 * Holds a vector layer's state fields, its point-in-shape geometry tests and its background
 * loaders. Static helpers test a point against polygons by winding number and against polylines by
 * distance tolerance. AreaLoader and BackgroundLoader each query the spatial index for an extent,
 * drop records outside it and fill secondaryEntities or tertiaryEntities, reusing entities that
 * are already buffered. The two loaders take turns through the isAreaThreadRunning and
 * isLineThreadRunning flags. LayerLoader trims an already loaded list to entities near a bounding
 * box, and XCoord, XGPSCoord, SpatialCell and EntityFlags are the plain data carriers these use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Indexing;
using System.Drawing;
using System.Threading;
using System.IO;
using System.Runtime.CompilerServices;
using Entities;
using App.Geometry;

namespace ZenroLor
{
    /// <summary>
    /// 用于处理线区域文件的类
    /// </summary>
    public partial class VectorLayer
    {
        #region 私有变量
        public static long VERSION = 200907201113;
        private List<BufferedEntity> bufferEntries = new List<BufferedEntity>();
        private string tableName = "";
        private bool changed = true;
        private bool isOpen = true;
        private string fileName = "";
        private EdgeBox extent = default(EdgeBox);
        private uint blockSize = 65536u;
        private string indexPath = "";
        private string auxFilePath = "";
        private FileStream[] dataStreams = new FileStream[5];
        private BinaryWriter[] dataWriters = new BinaryWriter[5];
        private int entityCount = -1;
        private EdgeBox lastExtent = default(EdgeBox);
        private Rectangle lastViewport = default(Rectangle);
        private int foundEntityId = -1;
        private bool isDirty = true;
        private bool isEditable = true;
        private List<EntityFlags> entityFlags = new List<EntityFlags>();
        private List<byte> pointFlags = new List<byte>();
        /// <summary>
        /// Scale steps double from 5 to 320; levelThresholds starts with the same seven values.
        /// </summary>
        private int[] zoomLevels = new int[] { 5, 10, 20, 40, 80, 160, 320 };
        private int[] levelThresholds = new int[] { 5, 10, 20, 40, 80, 160, 320 };
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public VectorLayer()
        {
        }

        #region 内部函数
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int PtInPolygon(XCoord pt, List<XCoord> polygon)//2007-11-08增对旋转矩形的点判定算法（绕数法）
        {
            //返回 -1 表示在多边形外部
            //等于 0 表示在多边形内
            //其他 表示点落在了多边形的边界上或者顶点上
            if (polygon.Count == 0) return -1;
            int i;
            int wn = 0;
            int k1, k2;
            int k3 = 0;
            int c;
            // A vertex is classed as above (1), level with (0) or below (-1) pt, and k2 holds the
            // previous vertex's class. With pt.Y = 1, a vertex at Y 0 gives -1 and one at Y 2
            // gives 1, so the edge between them has c = 2 and counts as an upward crossing.
            k2 = polygon[0].Y > pt.Y ? 1 : (polygon[0].Y == pt.Y ? 0 : -1);
            // Only edges between consecutive list entries are walked, so the closing edge back to
            // polygon[0] is tested only when the list ends with a copy of the first vertex.
            for (i = 1; i < polygon.Count; i++)
            {
                k1 = polygon[i].Y > pt.Y ? 1 : (polygon[i].Y < pt.Y ? -1 : 0);
                c = k1 - k2;
                k2 = k1;
                k3 = SideOfLine(polygon[i - 1], polygon[i], pt);
                // A zero SideOfLine result means pt is collinear with the edge. The two range
                // checks then confirm it lies between the endpoints, and the edge's end index is
                // returned. That index is 1 or more, so it cannot be confused with 0 (inside) or
                // -1 (outside).
                if (k3 == 0)
                    if ((polygon[i - 1].X <= pt.X && pt.X <= polygon[i].X)
                        || (polygon[i - 1].X >= pt.X && pt.X >= polygon[i].X))
                        if ((polygon[i - 1].Y <= pt.Y && pt.Y <= polygon[i].Y)
                            || (polygon[i - 1].Y >= pt.Y && pt.Y >= polygon[i].Y))
                            return i;//如果点在边上则返回线段的index
                // Upward crossings count only when SideOfLine reports 1 and downward ones only
                // when it reports -1, so wn sums to the winding number; any nonzero total means
                // inside.
                if (c > 0 && k3 == 1)
                    wn = wn + c;
                if (c < 0 && k3 == -1)
                    wn = wn + c;
            }

            if (wn != 0) return 0;

            return -1;
        }

        //返回值：0 表示不在线上
        //其他 表示在线上（所在线段的index，或 1）
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int PtInPolyLine(XCoord pt, List<XCoord> polyline, double allowError)
        {
            int i;

            for (i = 1; i < polyline.Count; i++)
            {
                // A vertex inside the tolerance box returns its own index. polyline[0] is not
                // tested here and can match only through the first segment's tests.
                if (Math.Abs(polyline[i].X - pt.X) <= allowError && Math.Abs(polyline[i].Y - pt.Y) <= allowError)
                    return i;

                // Bounding-box prefilter: only segments whose box, widened by the tolerance, contains
                // pt are tested further.
                if (Math.Min(polyline[i - 1].X, polyline[i].X) - allowError <= pt.X && Math.Min(polyline[i - 1].Y, polyline[i].Y) - allowError <= pt.Y
                    && Math.Max(polyline[i - 1].X, polyline[i].X) + allowError >= pt.X && Math.Max(polyline[i - 1].Y, polyline[i].Y) + allowError >= pt.Y)
                {
                    // With zero tolerance the test is exact collinearity: the cross product of (Pi
                    // − pt) and (pt − Pi−1) must vanish, and the box prefilter has already placed
                    // pt between the endpoints. This branch returns 1 rather than the segment
                    // index.
                    if (Math.Abs(allowError - 0.0) <= 0.000000001)
                    {
                        XCoord p1 = new XCoord(polyline[i].X - pt.X, polyline[i].Y - pt.Y);
                        XCoord p2 = new XCoord(pt.X - polyline[i - 1].X, pt.Y - polyline[i - 1].Y);

                        if (Math.Abs(Math.Abs(p1.X * p2.Y - p2.X * p1.Y) - 0.0) <= 0.0000000001)
                            return 1;

                        else continue; 
                    }

                    // For a near-vertical segment whose X matches pt within tolerance, the
                    // prefilter box already bounds Y, so pt lies on it.
                    if (Math.Abs(polyline[i].X - polyline[i - 1].X) <= allowError && Math.Abs(polyline[i].X - pt.X) <= allowError)
                        return i;

                    // This is the same shortcut as the vertical case, applied to a near-horizontal
                    // segment.
                    if (Math.Abs(polyline[i].Y - polyline[i - 1].Y) <= allowError && Math.Abs(polyline[i].Y - pt.Y) <= allowError)
                        return i;

                    // The general case uses the perpendicular distance to the segment's line, and
                    // the prefilter box keeps points beyond the segment ends from matching.
                    if (DistancePointToSegment(pt, polyline[i - 1], polyline[i]) <= allowError)
                        return i;

                    if (DistancePointToSegment(pt, polyline[i - 1], polyline[i]) <= allowError)
                        return 1;
                }
            }
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double DistancePointToSegment(XCoord P, XCoord A, XCoord B)
        {
            double d = 0;
            double k = 0;
            d = DistancePointToPoint(A, B);
            // k is the cross product of (A − P) and (B − A) divided by |AB|², so |k·d| equals
            // |cross| / |AB|. That is the distance from P to the infinite line through A and B,
            // not clamped to the segment. For A(0,0), B(4,0) and P(1,3), cross = −3·4 − (−1)·0 =
            // −12, k = −0.75, d = 4 and the result is 3. If A equals B, d is 0 and the result is
            // NaN, which fails every <= comparison.
            k = ((A.Y - P.Y) * (B.X - A.X) - (A.X - P.X) * (B.Y - A.Y)) / (d * d);
            return Math.Abs(k * d);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double DistancePointToPoint(XCoord A, XCoord B)
        {
            double X = A.X - B.X;
            double Y = A.Y - B.Y;
            return Math.Sqrt(X * X + Y * Y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList NewMyType()
        {
            // The list element type follows shapeType, and any other shape type falls through to
            // an XText list.
            if (shapeType == ShapeType.Point) return new List<XPoint>();
            else if (shapeType == ShapeType.PolyLine) return new List<XLine>();
            else if (shapeType == ShapeType.Polygon) return new List<XArea>();
            return new List<XText>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList NewMyType(int capacity)
        {
            // Clears the selected and hidden flags of the first EntitesCounts entities before
            // building the list, so entityFlags must hold at least that many entries.
            for (int rowIndex = 0; rowIndex < EntitesCounts; rowIndex++)
            {
                entityFlags[rowIndex].isSelected = false;
                entityFlags[rowIndex].isHidden = false;
            } 
            if (shapeType == ShapeType.Point) return new List<XPoint>(capacity);
            else if (shapeType == ShapeType.PolyLine) return new List<XLine>(capacity);
            else if (shapeType == ShapeType.Polygon) return new List<XArea>(capacity);
            return new List<XText>(capacity);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshLayer()
        {
            isLoading = true;
            // A query runs only when nothing is loaded yet and settings.Depth is not 4. It goes
            // one level deeper over the middle of lastExtent, trimmed by a sixth on each side: X
            // from 0 to 600 becomes 100 to 500.
            if (settings.Depth != 4 && loadedEntities.Count == 0)
            {
                var viewRange = new EdgeBox
                {
                    Xmin = lastExtent.Xmin + (lastExtent.Xmax - lastExtent.Xmin) / 6,
                    Xmax = lastExtent.Xmax - (lastExtent.Xmax - lastExtent.Xmin) / 6,
                    Ymin = lastExtent.Ymin + (lastExtent.Ymax - lastExtent.Ymin) / 6,
                    Ymax = lastExtent.Ymax - (lastExtent.Ymax - lastExtent.Ymin) / 6
                };
                QueryLevel(viewRange, settings.Depth + 1, ref loadedEntities);
                isLoading = false;
            }

            // isLoading is cleared on both paths, so it never stays set once the call returns.
            isLoading = false;
        }
        #endregion

        private sealed class AreaLoader
        {
            public EdgeBox extent;
            public VectorLayer owner;
            public Rectangle clipRect;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Load()
            {
                try
                {
                    while (owner.isLineThreadRunning) Thread.Sleep(100);
                    // This flag is raised only after the line loader's flag is seen clear, polling
                    // every 100 ms. BackgroundLoader polls this flag the same way, so the two
                    // loaders take turns.
                    owner.isAreaThreadRunning = true;

                    CoordConvertParams zp = new CoordConvertParams();
                    // Zoom parameters use a factor of 0.5 here, against 2.0 in BackgroundLoader.
                    GetZoomParams(ref zp, ref extent, 0.5, clipRect);

                    // Builds one cleared flag pair per entity. FlagEntities marks them from the
                    // current secondaryEntities, and CollectEntries then receives the same list.
                    List<EntityFlags> activeEntities = new List<EntityFlags>(owner.entityCount);
                    for (int i = 0; i < owner.entityCount; i++)
                        activeEntities.Add(new EntityFlags(false, false));

                    owner.FlagEntities(ref activeEntities, ref owner.secondaryEntities);

                    List<EdgeRecords.IndexRecord> v = owner.spatialIndex.CollectEntries(extent, ref activeEntities);

                    // The result list is created on first use, sized to the number of index hits.
                    if (owner.secondaryEntities == null)
                        owner.secondaryEntities = owner.NewMyType(v.Count);

                    //移除落在查询范围之外的对象
                    for (int i = v.Count - 1; i >= 0; i--)
                        if (extent.IsBeyond(v[i].Bounds))
                            v.RemoveAt(i);

                    // Records outside the extent were removed walking backward, so RemoveAt never
                    // shifts a record that has not been visited yet. When bufferEntries holds
                    // anything, an entity already found by FindEntityIndex is added as is instead
                    // of being rebuilt by CollectShape.
                    if (owner.bufferEntries != null && owner.bufferEntries.Count != 0)
                    {
                        int ptIndex = -1;

                        foreach (EdgeRecords.IndexRecord item in v)
                        {
                            if ((ptIndex = owner.FindEntityIndex(item.Ordinal)) >= 0)
                                owner.secondaryEntities.Add(owner.GetEntityAt(ptIndex));
                            else
                                owner.CollectShape(item, extent, clipRect, ref owner.secondaryEntities);
                        }
                    }
                    else
                        foreach (EdgeRecords.IndexRecord item in v)
                            owner.CollectShape(item, extent, clipRect, ref owner.secondaryEntities);

                    // Clearing the flag here and in the catch lets a waiting BackgroundLoader
                    // proceed.
                    owner.isAreaThreadRunning = false;
                }
                catch (InvalidOperationException)
                {
                    owner.isAreaThreadRunning = false;
                }
            }
        }

        /// <summary>
        /// Works like AreaLoader but fills tertiaryEntities: it waits on isAreaThreadRunning, uses
        /// a zoom factor of 2.0 and forces a garbage collection after filling the list.
        /// </summary>
        private sealed class BackgroundLoader
        {
            public EdgeBox extent;
            public VectorLayer owner;
            public Rectangle clipRect;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Load()
            {
                try
                {
                    while (owner.isAreaThreadRunning) Thread.Sleep(100);
                    owner.isLineThreadRunning = true;

                    CoordConvertParams zp = new CoordConvertParams();
                    GetZoomParams(ref zp, ref extent, 2.0, clipRect);

                    List<EntityFlags> activeEntities = new List<EntityFlags>(owner.entityCount);
                    for (int i = 0; i < owner.entityCount; i++)
                        activeEntities.Add(new EntityFlags(false, false));

                    owner.FlagEntities(ref activeEntities, ref owner.tertiaryEntities);

                    List<EdgeRecords.IndexRecord> v = owner.spatialIndex.CollectEntries(extent, ref activeEntities);

                    if (owner.tertiaryEntities == null)
                        owner.tertiaryEntities = owner.NewMyType(v.Count);

                    for (int i = v.Count - 1; i >= 0; i--)
                        if (extent.IsBeyond(v[i].Bounds))
                            v.RemoveAt(i);

                    if (owner.bufferEntries != null && owner.bufferEntries.Count != 0)
                    {
                        int ptIndex = -1;

                        foreach (EdgeRecords.IndexRecord item in v)
                        {
                            if ((ptIndex = owner.FindEntityIndex(item.Ordinal)) >= 0)
                                owner.tertiaryEntities.Add(owner.GetEntityAt(ptIndex));
                            else
                                owner.CollectShape(item, extent, clipRect, ref owner.tertiaryEntities);
                        }
                    }
                    else {
                        foreach (EdgeRecords.IndexRecord item in v)
                            owner.CollectShape(item, extent, clipRect, ref owner.tertiaryEntities);
                    }

                    owner.isLineThreadRunning = false;
                    // The collection runs after the flag is cleared, so a waiting AreaLoader may
                    // already be running while it happens.
                    GC.Collect();
                }
                catch (InvalidOperationException) { owner.isLineThreadRunning = false; }
            }
        }

        private sealed class LayerLoader
        {
            public VectorLayer layer;
            public EdgeBox bounds;
            public IList entities;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Filter()
            {
                // isLoadThreadRunning stays raised for the duration of the pass.
                layer.isLoadThreadRunning = true;
                // Entities farther from bounds than its shorter side are removed. For bounds 100
                // by 40, min is 40, so an entity 50 away is dropped and one 30 away is kept.
                double min = Math.Min(bounds.Width, bounds.Height);

                if (layer.shapeType == ShapeType.Polygon)
                {
                    // entities is cast to the list type matching shapeType, and a list of another
                    // type throws InvalidCastException.
                    List<XArea> xyrc = (List<XArea>)entities;
                    for (int j = 0; j < entities.Count; j++)
                        if (bounds.MessureDistance(xyrc[j].MBR) > min)
                        {
                            xyrc.RemoveAt(j);
                            // Decrementing j after RemoveAt re-examines the entity that slid into
                            // slot j.
                            j--;
                        }
                }
                else if (layer.shapeType == ShapeType.PolyLine)
                {
                    List<XLine> xyrc = (List<XLine>)entities;
                    for (int j = 0; j < entities.Count; j++)
                        if (bounds.MessureDistance(xyrc[j].MBR) > min)
                        {
                            entities.RemoveAt(j);
                            j--;
                        }
                }
                else if (layer.shapeType == ShapeType.Point)
                {
                    List<XPoint> xyrc = (List<XPoint>)entities;
                    for (int j = 0; j < xyrc.Count; j++)
                        if (bounds.MessureXDistance(xyrc[j].Coord) > min)
                        {
                            // Dropped points also have their pointFlags entry cleared, which
                            // assumes EntityID is a valid index there.
                            layer.pointFlags[xyrc[j].EntityID] = 0;
                            entities.RemoveAt(j);
                            j--;
                        }
                }

                layer.isLoadThreadRunning = false;
            }
        }
    }

    /// <summary>
    /// 坐标
    /// </summary>
    public class XCoord
    {
        public double X;
        public double Y;
        public float Elevation;
        /// <summary>
        /// 高程
        /// </summary>
        public float H { get { return Elevation; } set { Elevation = value; } }
        /// <summary>
        /// Each instance gets its own 8-byte reserve, and the copy constructor leaves the copy with
        /// a new array rather than copying these bytes.
        /// </summary>
        public byte[] Reserve = new byte[8];

        [MethodImpl(MethodImplOptions.NoInlining)]
        public XCoord() { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public XCoord(XCoord newPoint)
            : this()
        {
            this.X = newPoint.X;
            this.Y = newPoint.Y;
            this.Elevation = newPoint.Elevation;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public XCoord(double x, double y) : this()
        {
            X = x;
            Y = y;
            Elevation = 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public XCoord(double x, double y, float h) : this()
        {
            X = x;
            Y = y;
            Elevation = h;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XCoord operator -(XCoord p1, XCoord p2)
        {
            // The difference vector always has Elevation 0, whatever the operands' heights.
            XCoord p = new XCoord() { X = p1.X - p2.X, Y = p1.Y - p2.Y };
            return p;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int operator *(XCoord p1, XCoord p2)
        {
            // Only the sign of the 2D cross product is returned. (1,0) * (0,1) gives sign(1·1 −
            // 0·0) = 1, the reverse order gives -1, and parallel vectors give 0.
            return Math.Sign(p1.X * p2.Y - p2.X * p1.Y);
        }

        /// <summary>
        /// 偏移
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Pan(double x, double y, float h)
        {
            // The XML comment omits h, but elevation is shifted along with X and Y.
            X += x;
            Y += y;
            Elevation += h;
        }

    }

    /// <summary>
    /// Coord与Gps的对象
    /// </summary>
    public class XGPSCoord : XCoord
    {
        public XGPSInfo gpsInfo;
        public float Azimuth;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public XGPSCoord()
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public XGPSCoord(XGPSCoord tmpCoord)
        {
            X = tmpCoord.X;
            Y = tmpCoord.Y;
            this.Elevation = tmpCoord.Elevation;
            this.Azimuth = tmpCoord.Azimuth;
            // gpsInfo is rebuilt through new XGPSInfo(...) rather than sharing the source's
            // reference.
            this.gpsInfo = new XGPSInfo(tmpCoord.gpsInfo);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public XGPSCoord(XCoord coord, XGPSInfo gps)
        {
            // This constructor does not set Azimuth, so it stays 0.
            X = coord.X;
            Y = coord.Y;
            this.Elevation = coord.Elevation;
            this.gpsInfo = new XGPSInfo(gps);
        }
    }
}

namespace Indexing
{
    class SpatialCell
    {
        public ZenroLor.EdgeBox bounds;
        public long stamp;
        public int ordinal;
        public List<ZenroLor.XPoint> points;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SpatialCell(ZenroLor.EdgeBox bounds, int capacity)
        {
            this.bounds = bounds;
            // The point list is preallocated to the given capacity, while stamp and ordinal start
            // at 0.
            points = new List<ZenroLor.XPoint>(capacity);
        }
    }
}

namespace Entities
{
    /// <summary>
    /// Holds a per-entity selection and visibility pair; the loaders create one per entity with
    /// both flags false.
    /// </summary>
    class EntityFlags
    {
        public bool isSelected;
        public bool isHidden;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public EntityFlags(bool selected, bool hidden)
        {
            isSelected = selected;
            isHidden = hidden;
        }
    }
}
