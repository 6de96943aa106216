/*
 * Reads entity geometry back from a layer and builds a multi-level coordinate store for new
 * entities. The GetNextEntity methods and GetNextExistEntityCoord walk their data through one
 * shared cursor, exitCoordIndex, returning one entity per call and resetting the cursor to 0 when
 * they run out. The GetCoord overloads pick ReadRecord or ReadShape by coordFileType. For
 * building, OpenStorage must run first: it creates the main file, five per-level data files, an
 * index file and per-level grid tables. Each XBR_AddEntity call then writes the entity's geometry
 * once per level, records where each record starts and which grid cells it touches, and stores its
 * attributes through InsertEntity.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.IO;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.Data;
using System.Data.SQLite;

namespace ZenroLor
{
    public partial class VectorLayer
    {
        /// <summary>
        /// Returns the next in-memory entity in view and advances exitCoordIndex past it, so
        /// repeated calls walk the collection. Points are tested against showBox. Lines and areas
        /// are skipped when their MBR lies beyond lastExtent, and otherwise returned clipped to
        /// showBox. When nothing is left, the cursor resets to 0 and null is returned, so callers
        /// loop until they get null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetNextEntityByScreenCut(EdgeBox showBox)
        {
            // A background index load that is still running is aborted and its flag cleared before
            // the collections are walked.
            if (isLoadThreadRunning)
            {
                indexThread.Abort();
                isLoadThreadRunning = false;
            }
            switch (shapeType)
            {
                case ShapeType.Point:
                    {
                        // The do-while reads an element before it tests the cursor, so this guard
                        // keeps an empty list, or a cursor already at the end, from indexing out
                        // of range.
                        if (exitCoordIndex < points.Count)
                        {
                            XPoint point;
                            do
                            {
                                List<XPoint> list = points;
                                // The cursor is moved past the element before the element is
                                // tested, so the next call resumes after it. For example, a cursor
                                // of 3 reads points[3] and leaves the cursor at 4.
                                int num = exitCoordIndex;
                                exitCoordIndex = num + 1;
                                point = list[num];
                                if (showBox.IsInBox(point.Coord))
                                {
                                    return point;
                                }
                            }
                            while (exitCoordIndex != points.Count);
                        }
                        break;
                    }
                case ShapeType.PolyLine:
                    {
                        while (exitCoordIndex < primaryEntities.Count)
                        {
                            IList entities = primaryEntities;
                            int index = exitCoordIndex;
                            exitCoordIndex = index + 1;
                            XLine line = (XLine)entities[index];
                            // Only the MBR is compared with lastExtent here. The clipping itself
                            // is done by CutLine against showBox.
                            if (lastExtent.IsBeyond(line.MBR))
                            {
                                if (exitCoordIndex == primaryEntities.Count)
                                {
                                    break;
                                }
                                continue;
                            }
                            return CutLine(line, showBox);
                        }
                        break;
                    }
                case ShapeType.Polygon:
                    {
                        while (exitCoordIndex < primaryEntities.Count)
                        {
                            IList entities = primaryEntities;
                            int index = exitCoordIndex;
                            exitCoordIndex = index + 1;
                            XArea area = (XArea)entities[index];
                            if (lastExtent.IsBeyond(area.MBR))
                            {
                                if (exitCoordIndex == primaryEntities.Count)
                                {
                                    break;
                                }
                                continue;
                            }
                            return CutArea(area, showBox);
                        }
                        break;
                    }
            }
            // Reached once no entity is left to return. Resetting the cursor makes the next call
            // start again from the first entity.
            exitCoordIndex = 0;
            return null;
        }

        /// <summary>
        /// Uses the same cursor protocol as GetNextEntityByScreenCut, but returns entities
        /// unclipped and tests points against lastExtent rather than showBox. When the end is
        /// reached, it resets the cursor and calls StartLoad with showBox, then returns null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetNextEntityByNoScreenCut(EdgeBox showBox)
        {
            if (isLoadThreadRunning)
            {
                indexThread.Abort();
                isLoadThreadRunning = false;
            }
            if (exitCoordIndex < primaryEntities.Count)
            {
                switch (shapeType)
                {
                    case ShapeType.Point:
                        {
                            XPoint point;
                            do
                            {
                                List<XPoint> list = points;
                                int num = exitCoordIndex;
                                exitCoordIndex = num + 1;
                                point = list[num];
                                if (lastExtent.IsInBox(point.Coord))
                                {
                                    return point;
                                }
                            }
                            while (exitCoordIndex != points.Count);
                            break;
                        }
                    case ShapeType.PolyLine:
                        {
                            do
                            {
                                IList entities = primaryEntities;
                                int index = exitCoordIndex;
                                exitCoordIndex = index + 1;
                                XLine line = (XLine)entities[index];
                                if (!lastExtent.IsBeyond(line.MBR))
                                {
                                    return line;
                                }
                            }
                            while (exitCoordIndex != primaryEntities.Count);
                            break;
                        }
                    case ShapeType.Polygon:
                        {
                            do
                            {
                                IList entities = primaryEntities;
                                int index = exitCoordIndex;
                                exitCoordIndex = index + 1;
                                XArea area = (XArea)entities[index];
                                if (!lastExtent.IsBeyond(area.MBR))
                                {
                                    return area;
                                }
                            }
                            while (exitCoordIndex != primaryEntities.Count);
                            break;
                        }
                }
            }
            exitCoordIndex = 0;
            // Polygons and polylines share primaryEntities, while point layers keep their entities
            // in points, so StartLoad is given the collection that matches shapeType.
            if ((shapeType == ShapeType.Polygon) || (shapeType == ShapeType.PolyLine))
            {
                StartLoad(showBox, primaryEntities);
            }
            else
            {
                StartLoad(showBox, points);
            }
            return null;
        }

        /// <summary>
        /// Returns null while the layer is closed. ReadOnly coordinate files are read with
        /// ReadRecord and ReadWrite files with ReadShape. For any other coordFileType the result is
        /// a plain new object() rather than null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetCoord(int entityID)
        {
            if (!isOpen)
            {
                return null;
            }
            object obj2 = new object();
            if (coordFileType == CoordFileType.ReadOnly)
            {
                return ReadRecord(entityID);
            }
            if (coordFileType == CoordFileType.ReadWrite)
            {
                obj2 = ReadShape(entityID);
            }
            return obj2;
        }

        /// <summary>
        /// Follows the same dispatch as the single-argument overload: null when closed, ReadRecord
        /// for ReadOnly, ReadShape for ReadWrite, and a plain object otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetCoord(int entityID, EdgeBox showBox)
        {
            if (!isOpen)
            {
                return null;
            }
            object obj2 = new object();
            if (coordFileType == CoordFileType.ReadOnly)
            {
                return ReadRecord(entityID);
            }
            if (coordFileType != CoordFileType.ReadWrite)
            {
                return obj2;
            }
            return ReadShape(entityID);
        }

        /// <summary>
        /// Only the ReadWrite path uses the view. ReadShapeAtScale receives showBox and screenRect,
        /// while ReadOnly files still go through ReadRecord unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetCoord(int entityID, EdgeBox showBox, Rectangle screenRect)
        {
            if (!isOpen)
            {
                return null;
            }
            object obj2 = new object();
            if (coordFileType == CoordFileType.ReadOnly)
            {
                return ReadRecord(entityID);
            }
            if (coordFileType != CoordFileType.ReadWrite)
            {
                return obj2;
            }
            return ReadShapeAtScale(entityID, showBox, screenRect);
        }

        /// <summary>
        /// Steps through entity IDs from exitCoordIndex up to entityCount and skips every ID whose
        /// read comes back null. The first non-null result is left in entityCoord. When the IDs run
        /// out, the cursor resets to 0 and entityCoord becomes null. This method shares
        /// exitCoordIndex with the GetNextEntity methods, so interleaving calls to them moves the
        /// same position.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetNextExistEntityCoord(ref object entityCoord)
        {
            while (exitCoordIndex < entityCount)
            {
                if (coordFileType == CoordFileType.ReadWrite)
                {
                    entityCoord = ReadShape(exitCoordIndex++);
                }
                else
                {
                    entityCoord = ReadRecord(exitCoordIndex++);
                }
                if (entityCoord != null)
                {
                    return;
                }
            }
            exitCoordIndex = 0;
            entityCoord = null;
        }

        /// <summary>
        /// Searches the loaded collection linearly for the first entity with this EntityID. When
        /// needScreenCut is set, a point outside lastExtent yields null, and lines and areas are
        /// clipped against lastExtent. primaryEntities is cast to List&lt;XArea&gt; or
        /// List&lt;XLine&gt;, so it must have that concrete type for the cast to succeed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetCoordInCurrent(int entityID, bool needScreenCut)
        {
            if (!isOpen)
            {
                return null;
            }
            if (shapeType == ShapeType.Point)
            {
                if (points == null)
                {
                    return null;
                }
                foreach (XPoint point in points)
                {
                    if (point.EntityID != entityID)
                    {
                        continue;
                    }
                    if (needScreenCut)
                    {
                        if (lastExtent.IsInBox(point.Coord))
                        {
                            return point;
                        }
                        // A matching point that lies outside the extent ends the search with null,
                        // and later entities with the same ID are not examined.
                        return null;
                    }
                    return point;
                }
            }
            // A point layer that found no match falls through these later checks, none of which
            // match its shapeType, and ends at null.
            if (shapeType == ShapeType.Polygon)
            {
                if (primaryEntities == null)
                {
                    return null;
                }
                foreach (XArea area in (List<XArea>)primaryEntities)
                {
                    if (area.EntityID != entityID)
                    {
                        continue;
                    }
                    if (needScreenCut)
                    {
                        return CutArea(area, lastExtent);
                    }
                    return area;
                }
            }
            if (shapeType == ShapeType.PolyLine)
            {
                if (primaryEntities == null)
                {
                    return null;
                }
                foreach (XLine line in (List<XLine>)primaryEntities)
                {
                    if (line.EntityID != entityID)
                    {
                        continue;
                    }
                    if (needScreenCut)
                    {
                        return CutLine(line, lastExtent);
                    }
                    return line;
                }
            }
            return null;
        }

        /// <summary>
        /// Snaps to an existing vertex: the first stored coordinate whose X and Y each lie within
        /// allowError of tCoord wins, so the window is a square. For example, with tCoord (10,10)
        /// and allowError 0.5, a vertex at (10.4,9.7) matches and one at (10.6,10) does not. For
        /// lines and areas, vertices are compared only when the entity's MBR contains tCoord, and
        /// then only within rings or parts whose own MBR contains it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XCoord GetOneCoordInCurrent(XCoord tCoord, double allowError)
        {
            if (shapeType == ShapeType.Point)
            {
                if (points == null)
                {
                    return null;
                }
                foreach (XPoint point in points)
                {
                    if ((Math.Abs((double) (tCoord.X - point.Coord.X)) <= allowError) && (Math.Abs((double) (tCoord.Y - point.Coord.Y)) <= allowError))
                    {
                        return point.Coord;
                    }
                }
            }
            if (shapeType == ShapeType.Polygon)
            {
                if (primaryEntities == null)
                {
                    return null;
                }
                foreach (XArea area in (List<XArea>)primaryEntities)
                {
                    if (!area.MBR.IsInBox(tCoord))
                    {
                        continue;
                    }
                    foreach (XIsland island in area.Islands)
                    {
                        if (island.MBR.IsInBox(tCoord))
                        {
                            foreach (XCoord coord2 in island.OutRing)
                            {
                                if ((Math.Abs((double) (tCoord.X - coord2.X)) <= allowError) && (Math.Abs((double) (tCoord.Y - coord2.Y)) <= allowError))
                                {
                                    return coord2;
                                }
                            }
                        }
                        // This loop sits outside the island MBR test, so inner rings are examined
                        // even when the island's box misses tCoord. Each inner ring is still gated
                        // by its own MBR.
                        foreach (XPart part in island.InRings)
                        {
                            if (part.MBR.IsInBox(tCoord))
                            {
                                foreach (XCoord coord3 in part.Points)
                                {
                                    if ((Math.Abs((double) (tCoord.X - coord3.X)) <= allowError) && (Math.Abs((double) (tCoord.Y - coord3.Y)) <= allowError))
                                    {
                                        return coord3;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (shapeType == ShapeType.PolyLine)
            {
                if (primaryEntities == null)
                {
                    return null;
                }
                foreach (XLine line in (List<XLine>)primaryEntities)
                {
                    if (!line.MBR.IsInBox(tCoord))
                    {
                        continue;
                    }
                    foreach (XPart part2 in line.Parts)
                    {
                        if (part2.MBR.IsInBox(tCoord))
                        {
                            foreach (XCoord coord5 in part2.Points)
                            {
                                if ((Math.Abs((double) (tCoord.X - coord5.X)) <= allowError) && (Math.Abs((double) (tCoord.Y - coord5.Y)) <= allowError))
                                {
                                    return coord5;
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Reads one entity straight from a known file address and byte length, choosing the reader
        /// by shapeType. An unrecognised shape type returns null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetCoord(int entityID, uint address, uint len, EdgeBox entityBox)
        {
            if (shapeType == ShapeType.Point)
            {
                return ReadPoint(entityID, address, len);
            }
            if (shapeType == ShapeType.PolyLine)
            {
                return ReadLine(entityID, address, len, entityBox, 6);
            }
            if (shapeType == ShapeType.Polygon)
            {
                return ReadArea(entityID, address, len, entityBox, 6);
            }
            return null;
        }

        /// <summary>
        /// Only ReadWrite layers report a location. The address, length and MBR are filled by
        /// TryReadShapeLocation and its result is returned. A closed or ReadOnly layer returns
        /// false and leaves the ref arguments untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetEntityInfo(int entityID, ref uint entityAddress, ref uint entityLen, ref EdgeBox mbr)
        {
            if (!isOpen)
            {
                return false;
            }
            if (coordFileType == CoordFileType.ReadWrite)
            {
                return TryReadShapeLocation(entityID, ref entityAddress, ref entityLen, ref mbr);
            }
            return false;
        }

        /// <summary>
        /// The three worker threads are aborted inside their own catch-all, so a failure there does
        /// not stop the streams from closing. The outer catch-all means an exception from any one
        /// Close skips every Close after it, silently.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Close()
        {
            try
            {
                try
                {
                    loadThread.Abort();
                    areaThread.Abort();
                    lineThread.Abort();
                }
                catch
                {
                }
                // BinaryWriter.Close also closes its underlying stream. dataStream is therefore
                // usually closed here already, and the later calls on it and its reader are
                // repeats, which streams accept.
                if (coordWriter != null)
                {
                    coordWriter.Close();
                }
                if (dataReader != null)
                {
                    dataReader.Close();
                }
                if (dataStream != null)
                {
                    dataStream.Close();
                }
                if (indexReader != null)
                {
                    indexReader.Close();
                }
                if (indexWriter != null)
                {
                    indexWriter.Close();
                }
                if (indexStream != null)
                {
                    indexStream.Close();
                }
                if (gpsReader != null)
                {
                    gpsReader.Close();
                }
                if (gpsWriter != null)
                {
                    gpsWriter.Close();
                }
                if (gpsStream != null)
                {
                    gpsStream.Close();
                }
                if (spatialIndex != null)
                {
                    spatialIndex.CloseStreams();
                }
                // The command is disposed only when the connection was still open.
                if ((connection != null) && (connection.State == ConnectionState.Open))
                {
                    connection.Close();
                    command.Dispose();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes field information only for ReadOnly coordinate files, and any exception it raises
        /// is swallowed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Flush()
        {
            try
            {
                if (coordFileType == CoordFileType.ReadOnly)
                {
                    WriteFieldInformation();
                }
            }
            catch
            {
            }
        }

        #region 构建文件

        /// <summary>
        /// Creates a new build: it truncates the main file and writes a four-byte header, three
        /// fixed bytes followed by the layer type. It then opens five per-level data files and one
        /// index file, sets up per-level grids of 16x16, 8x8, 4x4, 2x2 and 1x1 cells, makes sure
        /// the SQLite connection is open and runs one setup statement. XBR_AddEntity relies on all
        /// of this state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenStorage(string fileName, ShapeType layerType, EdgeBox box)
        {
            offsetLists = new List<List<uint>>();
            partIndexLists = new List<List<int>[]>();
            offsetBlocks = new List<List<uint>>();
            dataStream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite);
            // The reader and the writer wrap the same stream, so they share one position.
            dataReader = new BinaryReader(dataStream, Encoding.Default);
            coordWriter = new BinaryWriter(dataStream, Encoding.Default);
            extent = box;
            indexMap = new int[5];
            dataStream.WriteByte(0x58);
            dataStream.WriteByte(0x42);
            dataStream.WriteByte(0x52);
            dataStream.WriteByte((byte) layerType);
            for (int i = 0; i < 5; i++)
            {
                // Remove drops the last three characters of fileName, so "roads.abc" becomes
                // "roads." before a fixed suffix and the level number 0 to 4 are appended.
                dataStreams[i] = new FileStream(fileName.Remove(fileName.Length - 3, 3) + Localization.ProcessMemoryHelper.DecryptString(0x30) + i, FileMode.Create, FileAccess.ReadWrite);
                dataWriters[i] = new BinaryWriter(dataStreams[i], Encoding.Default);
            }
            indexStream = new FileStream(fileName.Remove(fileName.Length - 3, 3) + Localization.ProcessMemoryHelper.DecryptString(0x3a), FileMode.Create, FileAccess.Write);
            indexWriter = new BinaryWriter(indexStream);
            // Traced loop: the grid is 16x16, so capacity is 256. Then num2 and num3 become 8,
            // giving 64, then 4 gives 16, then 2 gives 4, and 1 gives 1. Level 0 gets the finest
            // grid. Each partIndexLists array has one slot per cell, and a slot stays null until a
            // record lands in that cell.
            int num2 = 0x10;
            int num3 = 0x10;
            for (int j = 4; j >= 0; j--)
            {
                offsetLists.Add(new List<uint>(num2 * num3));
                partIndexLists.Add(new List<int>[num2 * num3]);
                num2 = num3 = num3 / 2;
            }
            rawBlocks = new List<byte[]>();
            rawBlocks.Add(new byte[0x100]);
            rawBlocks.Add(new byte[0x100]);
            rawBlocks.Add(new byte[0x100]);
            rawBlocks.Add(new byte[0x100]);
            // Level 0's box is the layer extent. Boxes 1 to 4 start empty, and XBR_AddEntity grows
            // them to the union of the converted entity MBRs.
            edgeBoxes = new List<EdgeBox>(5);
            edgeBoxes.Add(extent);
            edgeBoxes.Add(new EdgeBox());
            edgeBoxes.Add(new EdgeBox());
            edgeBoxes.Add(new EdgeBox());
            edgeBoxes.Add(new EdgeBox());
            // A broken or closed connection is reopened with a fresh command. The check below then
            // attaches the connection to a command that has none.
            if ((connection.State == ConnectionState.Broken) || (connection.State == ConnectionState.Closed))
            {
                connection.Open();
                command = new SQLiteCommand();
            }
            if (command.Connection == null)
            {
                command.Connection = connection;
            }
            string sqlFmt = "";
            sqlFmt = sqlFmt + Localization.ProcessMemoryHelper.DecryptString(0x44);
            command.CommandText = sqlFmt;
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Gives the area EntityID = entityCount and writes each of its islands at five levels.
        /// Level 0 keeps the original geometry. Levels 1 to 4 are projected into squares of 1500,
        /// 800, 250 and 100 units by GetConvertParams and ConvertArea, which snaps them to whole
        /// screen points. The grid size halves at each level, from 16 to 1. Attributes are stored
        /// last, and entityCount then advances.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void XBR_AddEntity(XArea newArea, List<string> liProperties, double area, double length)
        {
            int width = 0x10;
            int height = 0x10;
            EdgeBox[] boxArray = new EdgeBox[] { extent, new EdgeBox(0.0, 0.0, 1500.0, 1500.0), new EdgeBox(0.0, 0.0, 800.0, 800.0), new EdgeBox(0.0, 0.0, 250.0, 250.0), new EdgeBox(0.0, 0.0, 100.0, 100.0) };
            newArea.EntityID = entityCount;
            for (int i = 0; i < 5; i++)
            {
                BinaryWriter writer = dataWriters[i];
                if (newArea.MBR.IsEmpty())
                {
                    newArea.GetMBR();
                }
                // The cell size is the extent span divided by this level's cell count. For an
                // extent with Xmin 0 and Xmax 1600, the X cell size is 100 at level 0, 200 at
                // level 1, and so on up to 1600 at level 4.
                boundsPadX = (extent.Xmax - extent.Xmin) / ((double) width);
                boundsPadY = (extent.Ymax - extent.Ymin) / ((double) height);
                XArea scaled = new XArea();
                if (i == 0)
                {
                    scaled = newArea;
                }
                else
                {
                    convertSettings = GetConvertParams(extent, boxArray[i]);
                    scaled = ConvertArea(newArea, convertSettings);
                    if (!scaled.MBR.IsEmpty())
                    {
                        // Widens the level's bounding box to cover the converted MBR. For example,
                        // a box of (0,0,100,100) combined with an MBR of (50,-10,120,80) becomes
                        // (0,-10,120,100). The box is copied into a local, widened, and stored
                        // back into the list.
                        if (edgeBoxes[i].IsEmpty())
                        {
                            edgeBoxes[i] = scaled.MBR;
                        }
                        else
                        {
                            EdgeBox box = edgeBoxes[i];
                            box.Xmin = Math.Min(box.Xmin, scaled.MBR.Xmin);
                            box.Ymin = Math.Min(box.Ymin, scaled.MBR.Ymin);
                            box.Xmax = Math.Max(box.Xmax, scaled.MBR.Xmax);
                            box.Ymax = Math.Max(box.Ymax, scaled.MBR.Ymax);
                            edgeBoxes[i] = box;
                        }
                    }
                }
                // If conversion left no geometry at this level, nothing is indexed or written for
                // it, and indexMap and offsetLists do not advance.
                if (!scaled.MBR.IsEmpty())
                {
                    foreach (XIsland island in scaled.Islands)
                    {
                        // indexMap[i] counts written records per level, so a cell's list holds
                        // record ordinals that line up with offsetLists[i].
                        IndexEntity(i, island.MBR, height, indexMap[i], boundsPadX, boundsPadY);
                        indexMap[i]++;
                        // IndexEntity has already recorded the stream position, so the offset
                        // stored for this ordinal is the byte where this island's record begins.
                        WriteIsland(RoundIsland(island), writer);
                    }
                }
                width /= 2;
                height /= 2;
            }
            // Runs after all five levels are written. The EntityID passed here is the same
            // entityCount that WriteIsland stored in each record.
            InsertEntity(newArea.EntityID, liProperties, area, length);
            entityCount++;
        }

        /// <summary>
        /// Keeps every step-th outer-ring vertex starting at index 0, then appends the first vertex
        /// again to close the ring. Inner rings are dropped. For example, 10 vertices with step 3
        /// keep indexes 0, 3, 6 and 9 plus a closing 0, which is 5 points. An empty ring throws on
        /// OutRing[0], and step must be positive for the loop to end.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XIsland SimplifyIsland(XIsland source, int step)
        {
            XIsland island = new XIsland();
            island.OutRing = new List<XCoord>();
            island.InRings = new List<XPart>();
            for (int i = 0; i < source.OutRing.Count; i += step)
            {
                island.OutRing.Add(source.OutRing[i]);
            }
            island.OutRing.Add(source.OutRing[0]);
            return island;
        }

        /// <summary>
        /// The record layout is: a uint length placeholder, the current entityCount, and the MBR as
        /// four doubles. Next come a short outer-ring count and the outer coordinates, encoded
        /// relative to the island's MBR centre. Then comes a short inner-ring count, and for each
        /// inner ring its MBR, a short point count and its points, encoded relative to that ring's
        /// own centre. Counts are cast to short, so they hold at most 32767 points.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteIsland(XIsland island, BinaryWriter writer)
        {
            uint position = (uint) writer.BaseStream.Position;
            writer.Write((uint) 0);
            writer.Write(entityCount);
            writer.Write(island.MBR.Xmin);
            writer.Write(island.MBR.Ymin);
            writer.Write(island.MBR.Xmax);
            writer.Write(island.MBR.Ymax);
            double x = (island.MBR.Xmax + island.MBR.Xmin) / 2.0;
            double y = (island.MBR.Ymax + island.MBR.Ymin) / 2.0;
            writer.Write((short) island.OutRing.Count);
            foreach (XCoord coord in island.OutRing)
            {
                WriteCoord(writer, coord, ref x, ref y);
            }
            writer.Write((short) island.InRings.Count);
            foreach (XPart part in island.InRings)
            {
                writer.Write(part.MBR.Xmin);
                writer.Write(part.MBR.Ymin);
                writer.Write(part.MBR.Xmax);
                writer.Write(part.MBR.Ymax);
                x = (part.MBR.Xmax + part.MBR.Xmin) / 2.0;
                y = (part.MBR.Ymax + part.MBR.Ymin) / 2.0;
                writer.Write((short) part.Points.Count);
                foreach (XCoord coord2 in part.Points)
                {
                    WriteCoord(writer, coord2, ref x, ref y);
                }
            }
            // Every write appends at the end, so end minus start is the record size, including the
            // 4-byte length field. For example, a record starting at 100 and ending at 260 has
            // size 160. The writer seeks back 160 to offset 100, overwrites the placeholder, and
            // then returns to the end for the next record.
            uint num2 = (uint) (writer.BaseStream.Length - position);
            writer.BaseStream.Seek(-((long) num2), SeekOrigin.Current);
            writer.Write(num2);
            writer.BaseStream.Seek(0L, SeekOrigin.End);
        }

        /// <summary>
        /// Each vertex is written as one flag byte followed by X and Y, each as an offset from the
        /// given centre. An axis whose LeadingZeroCount is 0 or 1 stores the raw coordinate as a
        /// double, using flag 0x10 for X and 4 for Y. A count of 2 to 6 stores the offset times
        /// 1e10 as an int, with flag 8 or 2. A larger count stores it as a short, with no flag bit.
        /// The flags add up, so a double X with an int Y gives 0x12.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteCoord(BinaryWriter writer, XCoord coord, ref double centerX, ref double centerY)
        {
            byte flags = 0;
            deltaX = coord.X - centerX;
            deltaY = coord.Y - centerY;
            formatVersion = (byte) LeadingZeroCount(deltaX);
            formatFlags = (byte) LeadingZeroCount(deltaY);
            // Offset magnitudes above 1 report a count of 0 and are stored as raw doubles. A count
            // of at least 2 implies an offset below 0.01, so the scaled value stays under 1e8 and
            // fits an int. A count above 6 implies an offset below 1e-7, so it scales to under
            // 1000 and fits a short.
            if (formatVersion <= 6)
            {
                if (formatVersion <= 1)
                {
                    flags = (byte) (flags + 0x10);
                }
                else
                {
                    flags = (byte) (flags + 8);
                }
            }
            if (formatFlags <= 6)
            {
                if (formatFlags <= 1)
                {
                    flags = (byte) (flags + 4);
                }
                else
                {
                    flags = (byte) (flags + 2);
                }
            }
            writer.Write(flags);
            // As an example, if LeadingZeroCount reports 3 for an offset of 0.00012, the int form
            // stores 1,200,000.
            deltaX *= 10000000000.0;
            deltaY *= 10000000000.0;
            if (formatVersion <= 6)
            {
                if (formatVersion <= 1)
                {
                    writer.Write(coord.X);
                }
                else
                {
                    writer.Write((int) deltaX);
                }
            }
            else
            {
                writer.Write((short) deltaX);
            }
            if (formatFlags <= 6)
            {
                if (formatFlags <= 1)
                {
                    writer.Write(coord.Y);
                }
                else
                {
                    writer.Write((int) deltaY);
                }
            }
            else
            {
                writer.Write((short) deltaY);
            }
        }

        /// <summary>
        /// Counts the zeros that follow the decimal point in the formatted value, up to the first
        /// non-zero digit. It returns 0 for a magnitude above 1, for text with no '.', and for a
        /// fraction made only of zeros. WriteCoord therefore stores such values as full doubles.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int LeadingZeroCount(double value)
        {
            if (Math.Abs(value) > 1.0)
            {
                return 0;
            }
            string str = value.ToString(Localization.ProcessMemoryHelper.DecryptString(0xfc));
            int index = str.IndexOf('.');
            if (index < 0)
            {
                return 0;
            }
            str = str.Substring(index + 1);
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] != '0')
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// Compares the default string forms of the two values character by character and parses
        /// the text they share up to the first difference. For example, 123.45 and 123.78 share
        /// "123.", which parses to 123. The result is 0.0 when the first string is fully matched. A
        /// mismatch at the first character leaves nothing to parse, and a shorter second string
        /// runs past its end.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double CommonPrefixValue(double first, double second)
        {
            string str = first.ToString();
            string str2 = second.ToString();
            string s = "";
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] != str2[i])
                {
                    return double.Parse(s);
                }
                s = s + str[i];
            }
            return 0.0;
        }

        /// <summary>
        /// Projects each ring to integer screen points with ClientToScreen, drops consecutive
        /// repeats, removes collinear points, closes the ring and maps it back with ScreenToClient.
        /// The result follows the screen pixel grid for this level's settings. Islands and inner
        /// rings left with too few points are omitted rather than written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XArea ConvertArea(XArea source, CoordConvertParams settings)
        {
            XArea area = new XArea();
            foreach (XIsland island in source.Islands)
            {
                XIsland island2 = new XIsland();
                Point empty = Point.Empty;
                List<Point> item = new List<Point>();
                foreach (XCoord coord in island.OutRing)
                {
                    Point point2 = ClientToScreen(settings, coord.X, coord.Y);
                    if (empty.IsEmpty)
                    {
                        empty = point2;
                    }
                    else
                    {
                        if (point2.Equals(empty))
                        {
                            continue;
                        }
                        empty = point2;
                    }
                    item.Add(point2);
                }
                // An outer ring needs more than three points after repeats are removed. Otherwise
                // the whole island, inner rings included, is skipped at this level.
                if (item.Count <= 3)
                {
                    continue;
                }
                List<Point> liPoints = RemoveCollinearPoints(item);
                if (liPoints.Count < 2)
                {
                    continue;
                }
                // The ring is closed by repeating its first point. RemoveCollinearPoints never
                // keeps the input's last point, so this is the only closing vertex.
                liPoints.Add(liPoints[0]);
                foreach (Point point3 in liPoints)
                {
                    PointD ptd = ScreenToClient(settings, point3.X, point3.Y);
                    island2.OutRing.Add(new XCoord(ptd.X, ptd.Y));
                }
                foreach (XPart part in island.InRings)
                {
                    XPart ring = new XPart();
                    ring.Points = new List<XCoord>();
                    empty = Point.Empty;
                    item = new List<Point>();
                    foreach (XCoord coord3 in part.Points)
                    {
                        Point point4 = ClientToScreen(settings, coord3.X, coord3.Y);
                        if (empty.IsEmpty)
                        {
                            empty = point4;
                        }
                        else
                        {
                            if (point4.Equals(empty))
                            {
                                continue;
                            }
                            empty = point4;
                        }
                        item.Add(point4);
                    }
                    if (item.Count <= 2)
                    {
                        continue;
                    }
                    liPoints = RemoveCollinearPoints(item);
                    // The closing point is added before the count test. A ring reduced to two
                    // points therefore becomes three and is kept.
                    liPoints.Add(liPoints[0]);
                    if (liPoints.Count <= 2)
                    {
                        continue;
                    }
                    foreach (Point point5 in liPoints)
                    {
                        PointD ptd2 = ScreenToClient(settings, point5.X, point5.Y);
                        ring.Points.Add(new XCoord(ptd2.X, ptd2.Y));
                    }
                    ring.GetMBR();
                    island2.InRings.Add(ring);
                }
                island2.GetMBR();
                area.Islands.Add(island2);
            }
            area.EntityID = source.EntityID;
            area.GetMBR();
            return area;
        }

        /// <summary>
        /// Keeps the first point, then each interior point for which SideOfLine of the last kept
        /// point, the next point and the current point is non-zero. The input's last point is never
        /// added. For example, if SideOfLine is 0 for points on the line, the input
        /// (0,0),(1,0),(2,0),(2,2) keeps (0,0) and (2,0): (1,0) is dropped and (2,2) is never
        /// considered.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Point> RemoveCollinearPoints(List<Point> liPoints)
        {
            List<Point> list = new List<Point>();
            list.Add(liPoints[0]);
            Point point = liPoints[0];
            for (int i = 1; i < (liPoints.Count - 1); i++)
            {
                Point point2 = liPoints[i];
                Point point3 = liPoints[i + 1];
                if (SideOfLine(point, point3, point2) != 0)
                {
                    list.Add(point2);
                    point = point2;
                }
            }
            return list;
        }

        /// <summary>
        /// Stores the data stream's current position as this record's start offset, then adds
        /// entityIndex to every grid cell that the box overlaps. The position of the ordinal in
        /// offsetLists matches the number used in the cell lists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<int> IndexEntity(int level, EdgeBox box, int gridSize, int entityIndex, double cellWidth, double cellHeight)
        {
            offsetLists[level].Add((uint) dataStreams[level].Position);
            List<int> list = GetCellIndexes(box, gridSize, cellWidth, cellHeight);
            foreach (int num in list)
            {
                if (partIndexLists[level][num] == null)
                {
                    partIndexLists[level][num] = new List<int>();
                }
                partIndexLists[level][num].Add(entityIndex);
            }
            return list;
        }

        /// <summary>
        /// Covers columns from floor(Xmin) up to but excluding ceil(Xmax), and rows likewise, in
        /// cell units measured from the extent's origin and clamped to 0 and gridSize. For example,
        /// with cells of 100 on a 16 grid, a box spanning x 150 to 320 and y 90 to 110 covers
        /// columns 1 to 3 and rows 0 to 1, which are cells 16, 17, 32, 33, 48 and 49. A box lying
        /// outside the extent produces an empty list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<int> GetCellIndexes(EdgeBox box, int gridSize, double cellWidth, double cellHeight)
        {
            int begin = 0;
            int num2 = 0;
            int num3 = 0;
            int num4 = 0;
            begin = (int) Math.Floor((double) ((box.Xmin - extent.Xmin) / cellWidth));
            num2 = (int) Math.Floor((double) ((box.Ymin - extent.Ymin) / cellHeight));
            num3 = (int) Math.Ceiling((double) ((box.Xmax - extent.Xmin) / cellWidth));
            num4 = (int) Math.Ceiling((double) ((box.Ymax - extent.Ymin) / cellHeight));
            begin = (begin > 0) ? begin : 0;
            num2 = (num2 > 0) ? num2 : 0;
            num3 = (num3 > gridSize) ? gridSize : num3;
            num4 = (num4 > gridSize) ? gridSize : num4;
            List<int> list = new List<int>();
            for (int i = begin; i < num3; i++)
            {
                for (int j = num2; j < num4; j++)
                {
                    // The +1 and -1 cancel, so the index is i*gridSize + j: each column owns a
                    // block of gridSize consecutive cells.
                    int item = ((j + 1) + (i * gridSize)) - 1;
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// Follows the same five-level scheme as the area overload, but writes each part of the
        /// line with WriteXPart. It throws if OpenStorage has not created the data stream. EntityID
        /// is assigned after the levels are written, and InsertEntity receives an area of 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void XBR_AddEntity(XLine newLine, List<string> liProperties, double length)
        {
            if (dataStream == null)
            {
                throw new Exception(Localization.ProcessMemoryHelper.DecryptString(0x106));
            }
            int width = 0x10;
            int height = 0x10;
            EdgeBox[] boxArray = new EdgeBox[] { extent, new EdgeBox(0.0, 0.0, 1500.0, 1500.0), new EdgeBox(0.0, 0.0, 800.0, 800.0), new EdgeBox(0.0, 0.0, 250.0, 250.0), new EdgeBox(0.0, 0.0, 100.0, 100.0) };
            for (int i = 0; i < 5; i++)
            {
                BinaryWriter writer = dataWriters[i];
                if (newLine.MBR.IsEmpty())
                {
                    newLine.GetMBR();
                }
                boundsPadX = (extent.Xmax - extent.Xmin) / ((double) width);
                boundsPadY = (extent.Ymax - extent.Ymin) / ((double) height);
                XLine line = new XLine();
                if (i == 0)
                {
                    line = newLine;
                }
                else
                {
                    convertSettings = GetConvertParams(extent, boxArray[i]);
                    line = ProduceXLine(newLine, convertSettings);
                    if (!line.MBR.IsEmpty())
                    {
                        if (edgeBoxes[i].IsEmpty())
                        {
                            edgeBoxes[i] = line.MBR;
                        }
                        else
                        {
                            EdgeBox box = edgeBoxes[i];
                            box.Xmin = Math.Min(box.Xmin, line.MBR.Xmin);
                            box.Ymin = Math.Min(box.Ymin, line.MBR.Ymin);
                            box.Xmax = Math.Max(box.Xmax, line.MBR.Xmax);
                            box.Ymax = Math.Max(box.Ymax, line.MBR.Ymax);
                            edgeBoxes[i] = box;
                        }
                    }
                }
                // A line whose converted MBR is empty writes no parts at this level, so neither
                // this level's offsets nor its ordinal counter move.
                if (!line.MBR.IsEmpty())
                {
                    foreach (XPart part in line.Parts)
                    {
                        IndexEntity(i, part.MBR, height, indexMap[i], boundsPadX, boundsPadY);
                        indexMap[i]++;
                        WriteXPart(writer, part);
                    }
                }
                width /= 2;
                height /= 2;
            }
            newLine.EntityID = entityCount;
            InsertEntity(newLine.EntityID, liProperties, 0.0, length);
            entityCount++;
        }

        /// <summary>
        /// Keeps every step-th point starting at index 0, and unlike SimplifyIsland it does not
        /// re-append an end point. The last point survives only when Count-1 is a multiple of step.
        /// For example, with step 3, 7 points keep 0, 3 and 6, while 8 points keep 0, 3 and 6 and
        /// drop index 7.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XPart SimplifyPart(XPart source, int step)
        {
            XPart part = new XPart();
            for (int i = 0; i < source.Points.Count; i += step)
            {
                part.Points.Add(source.Points[i]);
            }
            return part;
        }
        #endregion
    }
}
