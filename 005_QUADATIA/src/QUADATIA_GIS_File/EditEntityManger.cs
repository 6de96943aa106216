/*
 * Handles interactive editing of the single layer in editingVL. When adding, AddCoord collects
 * vertices into paired map and screen lists, and FinishedAddEntityCoord turns them into a line or
 * a closed ring, measures it, buffers it and raises AddEntityFinished. When editing,
 * SelectEditEntity copies the entity under the cursor and splits it into per-part coordinate
 * lists. SnapEditEntity and SelectVertex then mark vertices, the caller sets the moving flags and
 * EditPrimaryCoord/EditLastCoord, and FinishedEditEntityCoord applies the offset to a new copy and
 * buffers it. The screen points must be recomputed after each view change before the XOR drawing
 * methods use them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using QUADATIA.CoordLib;
using QUADATIA.GIS;
using ZenroLor;

namespace QUADATIA_GIS_File
{
    /// <summary>
    /// 地图窗口的编辑：加点线面、选中实体、移动顶点或整个实体、删除，结果交图层的编辑缓冲
    /// （BufferAddCoord / BufferUpdateCoord，保存时 SaveBufferCoord）。坐标为图层的地图坐标
    /// </summary>
    public class EditEntityManger
    {
        public delegate void EditPropertiesHandle(VectorLayer vl, int entityID);
        public delegate void AddEntityFinishedHandle(VectorLayer vl, int entityID);
        /// <summary>选中了要编辑属性的实体</summary>
        public event EditPropertiesHandle EditProperties;
        /// <summary>新实体已存入图层</summary>
        public event AddEntityFinishedHandle AddEntityFinished;

        /// <summary>光标是否落在编辑中的实体上</summary>
        public class EditEntityCaptureInfo
        {
            public bool bCaptureEditingEntity;
        }

        /// <summary>编辑中的图层，null 为无</summary>
        public VectorLayer editingVL;
        /// <summary>正在采集新线、面的顶点</summary>
        public bool bAddingCoord;
        /// <summary>显示编辑实体的顶点</summary>
        public bool bNeedShowEditVertex;
        /// <summary>正在拖动顶点、整个实体</summary>
        public bool bMovingVertex, bMovingEditingEntity;
        /// <summary>
        /// One instance for the manager's lifetime; only its flag is rewritten, so callers may hold
        /// a reference to it.
        /// </summary>
        public EditEntityCaptureInfo editEntityCaptureInfo = new EditEntityCaptureInfo();
        /// <summary>编辑实体各部分（线段、环）的屏幕点，无编辑实体时为 null</summary>
        public List<Point[]> liEditingEntityScreenInfos;
        /// <summary>拖动的起点与当前点（地图坐标）</summary>
        public PointD EditPrimaryCoord, EditLastCoord;

        //采集中的顶点（地图、屏幕）
        private List<XCoord> m_AddingCoords = new List<XCoord>();
        /// <summary>
        /// Index-aligned with m_AddingCoords: every add, remove and clear touches both lists, and
        /// ReCalculateAddingScreenCoord relies on equal counts.
        /// </summary>
        private List<Point> m_AddingScreen = new List<Point>();
        //编辑实体（副本）、其编号、各部分的坐标表（面的环首尾相同）
        private object m_EditEntity;
        /// <summary>
        /// -1 together with a null m_EditEntity means no entity is being edited; both are set in
        /// SelectEditEntity and reset in ClearEditEntity.
        /// </summary>
        private int m_EditEntityID = -1;
        /// <summary>
        /// Built from m_EditEntity by MyConvertion.Parts. Snap indices {part, index} address these
        /// lists and liEditingEntityScreenInfos alike.
        /// </summary>
        private List<List<XCoord>> m_EditParts;
        /// <summary>
        /// The last view parameters seen by SelectEditEntity or ReLoadSelectedEditEntity.
        /// SnapEditEntity uses them to turn pixels into map units, and FinishedEditEntityCoord uses
        /// them to rebuild the screen points.
        /// </summary>
        private CoordConvertParams m_CParams;
        //捕捉容差（像素）
        private int m_SnapSense = 6;
        //捕捉到的顶点与选中的顶点：{部分, 序号}
        private int[] m_SnapVertex;
        private List<int[]> m_SelectedVertexes = new List<int[]>();
        /// <summary>
        /// Shared by DrawXorEditEntity for every part, between one StartDrawManyEntity and
        /// FinishedDrawManyEntity pair.
        /// </summary>
        private GDI32.GDI32 m_Gdi32 = new GDI32.GDI32();

        /// <summary>已采集的顶点数</summary>
        public int AddingCoordCounts
        {
            get { return m_AddingCoords.Count; }
        }

        /// <summary>有选中要编辑坐标的实体</summary>
        public bool bHaveEditEntity
        {
            get { return liEditingEntityScreenInfos != null; }
        }

        /// <summary>光标捕捉到编辑实体的顶点</summary>
        public bool bSnapVertex
        {
            get { return m_SnapVertex != null; }
        }

        /// <summary>编辑实体外接矩形的中心</summary>
        public PointD EditMBRCenter
        {
            get
            {
                EdgeBox box = new EdgeBox();
                // The box is seeded from the first coordinate, so the default EdgeBox values never
                // enter the min/max. Example: vertices (0,0), (4,2) and (1,5) give (0..4, 0..5)
                // and a centre of (2, 2.5). With no edit entity, the centre of a default EdgeBox
                // is returned.
                bool first = true;
                foreach (List<XCoord> part in m_EditParts ?? new List<List<XCoord>>())
                    foreach (XCoord c in part)
                    {
                        if (first) box = new EdgeBox(c.X, c.Y, c.X, c.Y);
                        box.Xmin = Math.Min(box.Xmin, c.X); box.Xmax = Math.Max(box.Xmax, c.X);
                        box.Ymin = Math.Min(box.Ymin, c.Y); box.Ymax = Math.Max(box.Ymax, c.Y);
                        first = false;
                    }
                return new PointD((box.Xmin + box.Xmax) / 2, (box.Ymin + box.Ymax) / 2);
            }
        }

        #region 加实体
        /// <summary>
        /// 加一个顶点并画进 g（与上一顶点的连线）。点图层上即存为一个点实体
        /// </summary>
        public void AddCoord(XCoord client, Point screen, Graphics g)
        {
            if (editingVL == null) return;
            // On a point layer each click is a complete entity: it is buffered at once with zero
            // area and length, and the vertex lists stay empty.
            if (editingVL.ShapeType == ShapeType.Point)
            {
                XPoint point = new XPoint(client.X, client.Y, client.Elevation);
                editingVL.BufferAddCoord(point, editingVL.CreateEmptyFieldValues(), 0, 0);
                if (AddEntityFinished != null) AddEntityFinished(editingVL, point.EntityID);
                return;
            }
            //双击的第二次按下落在同一点：不重复
            if (m_AddingScreen.Count > 0 && m_AddingScreen[m_AddingScreen.Count - 1] == screen) return;
            // The map and screen lists grow together; DrawAddingCoords redraws the whole polyline
            // so far.
            m_AddingCoords.Add(new XCoord(client));
            m_AddingScreen.Add(screen);
            DrawAddingCoords(g);
        }

        /// <summary>
        /// 用已采集的顶点建线或面（环闭合），按平面坐标算长度、面积，交图层的编辑缓冲，引发 AddEntityFinished
        /// </summary>
        public void FinishedAddEntityCoord(QUADATIADatumPar datumPar, QUADATIATempPar tempPar)
        {
            // Only zero vertices stop here, so a line or ring built from one or two clicks is
            // still buffered.
            if (editingVL == null || m_AddingCoords.Count == 0) return;
            object entity;
            if (editingVL.ShapeType == ShapeType.Polygon)
            {
                XIsland island = new XIsland();
                island.OutRing.AddRange(m_AddingCoords);
                // Closes the ring by appending a copy of the first vertex. For example, clicks A,
                // B, C give the ring A, B, C, A with 4 coordinates. VertexCount and the XOR
                // drawing depend on this trailing duplicate.
                island.OutRing.Add(new XCoord(m_AddingCoords[0]));
                // Each MBR is computed after its contents are filled, and the container's MBR is
                // computed after the rings or parts it spans.
                island.GetMBR();
                XArea area = new XArea();
                area.Islands.Add(island);
                area.GetMBR();
                entity = area;
            }
            else
            {
                XPart part = new XPart();
                part.Points.AddRange(m_AddingCoords);
                part.GetMBR();
                XLine line = new XLine();
                line.Parts.Add(part);
                line.GetMBR();
                entity = line;
            }
            double areaValue, length;
            // Area and length come from the layer's datum and projection parameters and are stored
            // in the buffer with the entity.
            MyConvertion.Measure(datumPar, tempPar, entity, out areaValue, out length);
            editingVL.BufferAddCoord(entity, editingVL.CreateEmptyFieldValues(), areaValue, length);
            // Cleared before the event, so a handler already sees AddingCoordCounts as 0.
            CancelAllCoord();
            if (AddEntityFinished != null)
                AddEntityFinished(editingVL, entity is XArea ? ((XArea)entity).EntityID : ((XLine)entity).EntityID);
        }

        /// <summary>去掉最后一个已采集的顶点</summary>
        public void CancelOneCoord()
        {
            if (m_AddingCoords.Count == 0) return;
            m_AddingCoords.RemoveAt(m_AddingCoords.Count - 1);
            m_AddingScreen.RemoveAt(m_AddingScreen.Count - 1);
        }

        /// <summary>去掉全部已采集的顶点</summary>
        public void CancelAllCoord()
        {
            m_AddingCoords.Clear();
            m_AddingScreen.Clear();
        }

        /// <summary>视图改变后重算已采集顶点的屏幕位置并画进 g</summary>
        public void ReCalculateAddingScreenCoord(CoordConvertParams cParams, Graphics g)
        {
            for (int i = 0; i < m_AddingCoords.Count; i++)
                m_AddingScreen[i] = VectorLayer.ClientToScreen(cParams, m_AddingCoords[i].X, m_AddingCoords[i].Y);
            DrawAddingCoords(g);
        }

        private void DrawAddingCoords(Graphics g)
        {
            using (Pen pen = new Pen(Color.Red, 2))
            {
                // DrawLines needs at least two points, so a single collected vertex is shown only
                // by its 6×6 square centred on it.
                if (m_AddingScreen.Count > 1) g.DrawLines(pen, m_AddingScreen.ToArray());
                foreach (Point p in m_AddingScreen)
                    g.DrawRectangle(Pens.Red, p.X - 3, p.Y - 3, 6, 6);
            }
        }
        #endregion

        #region 编辑实体
        /// <summary>
        /// 点击 click：编辑坐标时其下的实体成为编辑实体（没有则无编辑实体），编辑属性时引发 EditProperties。
        /// 容差为 selectSense 个像素，也是以后捕捉顶点的容差
        /// </summary>
        public void SelectEditEntity(XCoord click, CoordConvertParams cParams, int selectSense, bool bEditProperty)
        {
            if (editingVL == null) return;
            // The view and the pixel sense are kept here, so later SnapEditEntity calls use the
            // same tolerance as this selection.
            m_CParams = cParams;
            m_SnapSense = selectSense;
            // The search radius in map units is the pixel sense times the map width of one pixel.
            // For example, 6 pixels at 0.5 map units per pixel gives 3.
            object found = editingVL.SearchByLocation(click, selectSense * VectorLayer.OnePixelDistance(cParams).X);
            // Any other result, including null, gives -1, which means nothing was hit.
            int id = found is XPoint ? ((XPoint)found).EntityID : found is XLine ? ((XLine)found).EntityID :
                found is XArea ? ((XArea)found).EntityID : -1;
            if (bEditProperty)
            {
                // Property mode only raises the event; the current coordinate-edit entity is left
                // as it was.
                if (id >= 0 && EditProperties != null) EditProperties(editingVL, id);
                return;
            }
            // Cleared before the hit test is checked, so clicking empty space drops the previous
            // edit entity.
            ClearEditEntity();
            if (id < 0) return;
            //整个实体（查到的可能只是视图内的一段），取副本以免移动前改了图层内存中的实体
            m_EditEntity = MyConvertion.Copy(editingVL.GetCoord(id) ?? found);
            m_EditEntityID = id;
            m_EditParts = MyConvertion.Parts(m_EditEntity);
            // ReLoadSelectedEditEntity does not read its box or rectangle arguments, so empty
            // values are enough.
            ReLoadSelectedEditEntity(cParams, new EdgeBox(), Rectangle.Empty);
        }

        /// <summary>视图改变后重算编辑实体的屏幕点</summary>
        public void ReLoadSelectedEditEntity(CoordConvertParams cParams, EdgeBox showBox, Rectangle client)
        {
            m_CParams = cParams;
            if (m_EditParts == null)
            {
                liEditingEntityScreenInfos = null;
                return;
            }
            // One Point[] per part, in the same order as m_EditParts.
            liEditingEntityScreenInfos = new List<Point[]>();
            foreach (List<XCoord> part in m_EditParts)
                liEditingEntityScreenInfos.Add(part.ConvertAll(c => VectorLayer.ClientToScreen(cParams, c.X, c.Y)).ToArray());
        }

        /// <summary>
        /// 光标 cursor 与编辑实体：容差内的顶点为 bSnapVertex，否则落在实体上为 bCaptureEditingEntity
        /// </summary>
        public void SnapEditEntity(XCoord cursor)
        {
            m_SnapVertex = null;
            editEntityCaptureInfo.bCaptureEditingEntity = false;
            if (m_EditParts == null) return;
            // The test is a square of half-width tolerance around the cursor, not a circle.
            double tolerance = m_SnapSense * VectorLayer.OnePixelDistance(m_CParams).X;
            // The first match wins, searching part by part and then vertex by vertex. VertexCount
            // leaves out a ring's closing duplicate, so a ring's first vertex always snaps as
            // index 0.
            for (int p = 0; p < m_EditParts.Count && m_SnapVertex == null; p++)
                for (int i = 0; i < VertexCount(p); i++)
                    if (Math.Abs(m_EditParts[p][i].X - cursor.X) <= tolerance && Math.Abs(m_EditParts[p][i].Y - cursor.Y) <= tolerance)
                    {
                        m_SnapVertex = new int[] { p, i };
                        break;
                    }
            if (m_SnapVertex == null)
                editEntityCaptureInfo.bCaptureEditingEntity = VectorLayer.CheckSelectedEntity(m_EditEntity, editingVL.ShapeType, cursor, tolerance);
        }

        /// <summary>捕捉到的顶点成为要移动的顶点（add 为 false 时替换已选的），开始移动顶点</summary>
        public void SelectVertex(bool add)
        {
            // The old selection is cleared even when nothing is snapped, so a replacing click away
            // from the vertices empties it.
            if (!add) m_SelectedVertexes.Clear();
            if (m_SnapVertex == null) return;
            m_SelectedVertexes.Add(m_SnapVertex);
            bMovingVertex = true;
        }

        /// <summary>
        /// 把选中的顶点或整个实体移动 EditLastCoord − EditPrimaryCoord，重算长度、面积，交图层的编辑缓冲
        /// </summary>
        public void FinishedEditEntityCoord(QUADATIADatumPar datumPar, QUADATIATempPar tempPar)
        {
            // The caller must set a moving flag and both drag coordinates first. Otherwise only
            // the flags and the selection are reset.
            if (m_EditEntity != null && (bMovingVertex || bMovingEditingEntity))
            {
                // Example: primary (10, 20) and last (13, 18) give dx = 3 and dy = -2.
                double dx = EditLastCoord.X - EditPrimaryCoord.X, dy = EditLastCoord.Y - EditPrimaryCoord.Y;
                // The offset is applied to a copy, so m_EditEntity keeps its coordinates until the
                // result has been buffered.
                object moved = MyConvertion.Copy(m_EditEntity);
                List<List<XCoord>> parts = MyConvertion.Parts(moved);
                if (bMovingVertex)
                {
                    foreach (int[] v in m_SelectedVertexes)
                    {
                        List<XCoord> part = parts[v[0]];
                        part[v[1]].X += dx;
                        part[v[1]].Y += dy;
                        //面的环：首点即末点
                        if (moved is XArea && v[1] == 0)
                        {
                            // A ring's closing coordinate is never offered for selection. Moving
                            // index 0 therefore copies its new position onto the last coordinate
                            // to keep the ring closed.
                            part[part.Count - 1].X = part[0].X;
                            part[part.Count - 1].Y = part[0].Y;
                        }
                    }
                }
                else
                    foreach (List<XCoord> part in parts)
                        foreach (XCoord c in part) { c.X += dx; c.Y += dy; }
                // Moved coordinates make every stored MBR out of date, so they are recomputed
                // before measuring and buffering.
                UpdateMBR(moved);
                double area, length;
                MyConvertion.Measure(datumPar, tempPar, moved, out area, out length);
                editingVL.BufferUpdateCoord(moved, m_EditEntityID, area, length);
                // The edit state is rebuilt from the moved entity, so the next drag starts from
                // the updated coordinates and screen points.
                m_EditEntity = MyConvertion.Copy(moved);
                m_EditParts = MyConvertion.Parts(m_EditEntity);
                ReLoadSelectedEditEntity(m_CParams, new EdgeBox(), Rectangle.Empty);
            }
            // Reset on every call, including when nothing was moved.
            bMovingVertex = bMovingEditingEntity = false;
            m_SelectedVertexes.Clear();
        }

        /// <summary>删除编辑实体</summary>
        public void RemoveEntityCoord()
        {
            if (editingVL == null || m_EditEntity == null) return;
            // The entity is deleted by the stored ID, and the local edit state is cleared
            // afterwards.
            editingVL.DeleteEntity(m_EditEntityID);
            ClearEditEntity();
        }

        /// <summary>清除顶点、编辑实体与标志</summary>
        public void ClearAllEditInfo()
        {
            CancelAllCoord();
            ClearEditEntity();
            bAddingCoord = false;
        }

        private void ClearEditEntity()
        {
            m_EditEntity = null;
            m_EditEntityID = -1;
            m_EditParts = null;
            liEditingEntityScreenInfos = null;
            m_SnapVertex = null;
            m_SelectedVertexes.Clear();
            bMovingVertex = bMovingEditingEntity = false;
            editEntityCaptureInfo.bCaptureEditingEntity = false;
        }

        //不算面的环的末点（同首点）
        private int VertexCount(int part)
        {
            // Example: a ring stored as A, B, C, D, A has 5 coordinates but 4 vertices, while a
            // 5-point line has 5.
            return m_EditParts[part].Count - (m_EditEntity is XArea ? 1 : 0);
        }
        #endregion

        #region 异或画
        /// <summary>
        /// 编辑实体的轮廓偏移 (dx, dy) 像素画在 g 上（bNeedShowEditVertex 时带顶点方块）；
        /// g 为画布的窗口时异或画，同一偏移画两次即擦去
        /// </summary>
        public void DrawXorEditEntity(Graphics g, int dx, int dy, bool bDrawVertex, Color color, int width, DashStyle style)
        {
            if (liEditingEntityScreenInfos == null) return;
            m_Gdi32.PenColor = color;
            m_Gdi32.PenWidth = width;
            m_Gdi32.PenDashStyle = style;
            // Every part is drawn between this StartDrawManyEntity and the matching
            // FinishedDrawManyEntity.
            m_Gdi32.StartDrawManyEntity(g);
            foreach (Point[] part in liEditingEntityScreenInfos)
            {
                // A single-point part has no segments, so it is drawn as a filled square instead.
                if (part.Length == 1)
                    m_Gdi32.FillPointBigRect(Offset(part[0], dx, dy));
                // Consecutive segments only; a ring is still drawn closed because its last point
                // repeats the first.
                for (int i = 0; i + 1 < part.Length; i++)
                    m_Gdi32.DrawLine(Offset(part[i], dx, dy), Offset(part[i + 1], dx, dy));
            }
            if (bDrawVertex && bNeedShowEditVertex)
                for (int p = 0; p < liEditingEntityScreenInfos.Count; p++)
                    for (int i = 0; i < VertexCount(p) && liEditingEntityScreenInfos[p].Length > 1; i++)
                        m_Gdi32.FillPointBigRect(Offset(liEditingEntityScreenInfos[p][i], dx, dy));
            m_Gdi32.FinishedDrawManyEntity(g);
        }

        /// <summary>
        /// 移动中的顶点：从相邻顶点到该顶点偏移 (dx, dy) 处的橡皮线（点实体为方块），经 gdi 异或画
        /// </summary>
        public void DrawXorMovingVertexLine(GDI32.GDI32 gdi, int dx, int dy)
        {
            if (liEditingEntityScreenInfos == null) return;
            foreach (int[] v in m_SelectedVertexes)
            {
                Point[] part = liEditingEntityScreenInfos[v[0]];
                Point moved = Offset(part[v[1]], dx, dy);
                // n excludes a ring's closing duplicate, so part[n - 1] is the last distinct
                // vertex.
                int n = VertexCount(v[0]);
                if (part.Length == 1)
                    gdi.FillPointBigRect(moved);
                //相邻顶点：面的环首尾相接
                if (v[1] > 0) gdi.DrawLine(part[v[1] - 1], moved);
                else if (m_EditEntity is XArea) gdi.DrawLine(part[n - 1], moved);
                if (v[1] + 1 < n) gdi.DrawLine(part[v[1] + 1], moved);
                else if (m_EditEntity is XArea && n > 1) gdi.DrawLine(part[0], moved);
            }
        }

        private static Point Offset(Point p, int dx, int dy)
        {
            return new Point(p.X + dx, p.Y + dy);
        }
        #endregion

        #region 外接矩形
        private static void UpdateMBR(object entity)
        {
            // Part and ring MBRs are refreshed before the container that spans them.
            if (entity is XLine)
            {
                foreach (XPart part in ((XLine)entity).Parts) part.GetMBR();
                ((XLine)entity).GetMBR();
            }
            else if (entity is XArea)
            {
                foreach (XIsland island in ((XArea)entity).Islands)
                {
                    foreach (XPart ring in island.InRings) ring.GetMBR();
                    island.GetMBR();
                }
                ((XArea)entity).GetMBR();
            }
        }
        #endregion
    }
}
