/*
 * Appends, rewrites and deletes point, line and area entities across three streams. Coordinates go
 * into the data stream through coordWriter, GPS records into the GPS stream, and index records
 * into the index stream after an 8-byte header that holds the entity count at offset 0 and the
 * deleted count at offset 4. Each add takes the current entityCount as its id, writes the
 * coordinates, appends an index record that points at them, and registers the bounds with
 * spatialIndex and the layer extent. Line and area coordinates are rounded, stored as deltas from
 * each part's centre, and each vertex is tagged with a level taken from the zoomLevels thresholds.
 * Updates append new data and overwrite the index slot in place; deletes clear the slot's active
 * byte, and both refresh the in-memory entity lists and the extent header.
 */
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using System;
using ShapeStorage;
using Measurements;

namespace ZenroLor
{
    public partial class VectorLayer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteXRWPointCoord(XPoint newPoint)
        {
            // Records where this point's record starts before it is written; AddEntity and the
            // point update later copy lastCoordOffset into the point's index slot.
            lastCoordOffset = (uint)coordWriter.BaseStream.Position;
            // The write order here (id, X, Y, elevation) must match the offsets GetPointCoord
            // reads back.
            coordWriter.Write(newPoint.EntityID);
            coordWriter.Write(newPoint.Coord.X);
            coordWriter.Write(newPoint.Coord.Y);
            coordWriter.Write(newPoint.Coord.Elevation);
        }

        /// <summary>
        /// Reads counts consecutive point records from address in one block read, then decodes each
        /// one from a 24-byte stride: a 4-byte id, an 8-byte X, an 8-byte Y and a 4-byte elevation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<XPoint> GetPointCoord(long address, int counts)
        {
            List<XPoint> result = new List<XPoint>(counts);
            dataStream.Position = address;
            // Example: counts 3 reads 72 bytes; the third record's id starts at byte 48 and its Y
            // at byte 60.
            byte[] buffer = dataReader.ReadBytes(counts * 24);
            int num = 0;
            for (int i = 0; i < counts; i++)
            {
                XPoint currPoint = new XPoint();
                currPoint.EntityID = BitConverter.ToInt32(buffer, num);
                num += 4;
                currPoint.Coord.X = BitConverter.ToDouble(buffer, num);
                num += 8;
                currPoint.Coord.Y = BitConverter.ToDouble(buffer, num);
                num += 8;
                currPoint.Coord.Elevation = BitConverter.ToSingle(buffer, num);
                num += 4;
                result.Add(currPoint);
            }
            return result;
        }

        /// <summary>
        /// Adds a point entity with the current entityCount as its id. The point goes into the
        /// in-memory list only outside import mode, and its index slot is a 5-byte record (an
        /// active byte plus a coordinate offset) appended after the header.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddEntity(XPoint savePoint, XGPSInfo gpsInfo, List<string> liProperties)
        {
            changed = true;
            // An entityCount of -1 marks a layer that has no count yet, so the first entity gets
            // id 0.
            if (entityCount == -1)
            {
                entityCount = 0;
            }

            savePoint.EntityID = entityCount;
            _ = dataStream.Length;
            if (!savePoint.IsEmpty)
            {
                if (!bImportFile)
                {
                    points.Add(savePoint);
                    pointFlags.Add(1);
                }
                ExpandExtent(new EdgeBox(savePoint.Coord.X, savePoint.Coord.Y, savePoint.Coord.X,
                    savePoint.Coord.Y));
                // Rewrites the entity count at index offset 0, then returns to the end so the new
                // slot is appended; slot n sits at 8 + n*5, which is where DeleteEntity and the
                // point update seek.
                indexStream.Seek(0L, System.IO.SeekOrigin.Begin);
                indexWriter.Write(entityCount);
                indexStream.Seek(0L, System.IO.SeekOrigin.End);
                // lastCoordOffset is read after InsertPoint, so the slot records whatever offset
                // it holds once the spatial index has stored the point.
                spatialIndex.InsertPoint(savePoint, coordWriter, this);
                indexWriter.Write((byte)1);
                indexWriter.Write(lastCoordOffset);
            }
            else
            {
                // An empty point still gets an active slot, with coordinate offset 0, so that slot
                // positions keep matching ids.
                indexStream.Seek(0L, System.IO.SeekOrigin.Begin);
                indexWriter.Write(entityCount);
                indexStream.Seek(0L, System.IO.SeekOrigin.End);
                indexWriter.Write((byte)1);
                indexWriter.Write(0);
            }
            WriteGpsRecord(gpsInfo);
            // The attributes are stored under the same id, with area and length both 0.
            InsertEntity(savePoint.EntityID, liProperties, 0.0, 0.0);
            coordWriter.Flush();
            indexWriter.Flush();
            entityCount++;
        }

        /// <summary>
        /// Adds a line entity. Its index record is appended with a 53-byte stride at 8 + id*53 and
        /// holds an active byte, the id, the data offset and length, the rounded bounds and the GPS
        /// byte range.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddEntity(XLine saveLine, List<XGPSInfo> liGPSInfo, List<string> liProperties, double length)
        {
            // An empty MBR is computed first because both ExpandExtent below and the pixel
            // distances in WritePartCoords read line.MBR.
            if (saveLine.MBR.IsEmpty())
            {
                saveLine.GetMBR();
            }

            changed = true;
            if (entityCount == -1)
            {
                entityCount = 0;
            }

            saveLine.EntityID = entityCount;
            // In import mode nothing is cached in memory; otherwise the line is appended to
            // primaryEntities together with a flag entry created with both values false.
            if (!bImportFile)
            {
                if (primaryEntities == null)
                {
                    primaryEntities = NewMyType();
                }

                entityFlags.Add(new Entities.EntityFlags(false, false));
                primaryEntities.Add(saveLine);
            }

            _ = indexStream.Length;
            if (!saveLine.MBR.IsEmpty())
            {
                // The extent grows from the unrounded MBR here, while the spatial index later gets
                // the bounds of the rounded parts.
                ExpandExtent(saveLine.MBR);
            }

            // num and num2 bracket the GPS bytes written for this entity; with no GPS info the two
            // are equal, which gives an empty range.
            uint num = (uint)gpsStream.Position;
            uint num2 = 0u;
            if (liGPSInfo != null && liGPSInfo.Count > 0)
            {
                WriteGpsRecords(liGPSInfo);
            }

            num2 = (uint)gpsStream.Position;
            InsertEntity(saveLine.EntityID, liProperties, 0.0, length);
            // The coordinate block starts at the current data length, and its length is the writer
            // position after writing minus that start, so coordWriter must write into dataStream.
            uint num3 = (uint)dataStream.Length;
            dataStream.Seek(0L, System.IO.SeekOrigin.End);
            EdgeBox edgeBox = WritePartCoords(ref saveLine);
            uint num4 = (uint)coordWriter.BaseStream.Position - num3;
            EdgeRecords.IndexRecord record = new EdgeRecords.IndexRecord();
            record.Ordinal = saveLine.EntityID;
            record.DataOffset = num3;
            record.DataLength = num4;
            record.Bounds = edgeBox;
            // Header rewrite: the entity count goes to offset 0 and the deleted count to offset 4,
            // then the stream returns to the end to append the record.
            indexStream.Seek(0L, System.IO.SeekOrigin.Begin);
            indexWriter.Write(entityCount);
            indexWriter.Write(deletedCount);
            indexStream.Seek(0L, System.IO.SeekOrigin.End);
            indexWriter.Write((byte)1);
            indexWriter.Write(record.Ordinal);
            indexWriter.Write(record.DataOffset);
            indexWriter.Write(record.DataLength);
            indexWriter.Write(record.Bounds.Xmin);
            indexWriter.Write(record.Bounds.Ymin);
            indexWriter.Write(record.Bounds.Xmax);
            indexWriter.Write(record.Bounds.Ymax);
            indexWriter.Write(num);
            indexWriter.Write(num2);
            // An entity with empty bounds still gets an index record but is not entered into the
            // spatial index.
            if (!record.Bounds.IsEmpty())
            {
                spatialIndex.InsertEntry(record);
            }

            coordWriter.Flush();
            indexWriter.Flush();
            entityCount++;
        }

        /// <summary>
        /// Writes a line's coordinates as a part count, then for each rounded part its MBR (only
        /// when there are several parts), its point count and its vertices. Returns the union of
        /// the rounded part MBRs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private EdgeBox WritePartCoords(ref XLine line)
        {
            EdgeBox result = default(EdgeBox);
            bool flag = true;
            CoordConvertParams coordConvertParams = default(CoordConvertParams);
            PointD[] array = new PointD[zoomLevels.Length];

            // Part and point counts are stored as 16-bit values.
            coordWriter.Write((short)line.Parts.Count);
            foreach (XPart item2 in line.Parts)
            {
                XPart xPart = RoundPart(item2);
                // The one-pixel ground distances for each zoom level come from the whole line's
                // MBR, so every part of a line is graded against the same thresholds.
                for (int i = 0; i < array.Length; i++)
                {
                    coordConvertParams =
                        GetConvertParams(line.MBR, new EdgeBox(0.0, 0.0, zoomLevels[i], zoomLevels[i]));
                    array[i] = OnePixelDistance(coordConvertParams);
                }

                // The first part seeds the union, so the default EdgeBox is never merged in.
                if (flag)
                {
                    flag = false;
                    result = xPart.MBR;
                }
                else
                {
                    result = result.GetLargeMBR(xPart.MBR);
                }
                if (line.Parts.Count > 1)
                {
                    coordWriter.Write(xPart.MBR.Xmin);
                    coordWriter.Write(xPart.MBR.Ymin);
                    coordWriter.Write(xPart.MBR.Xmax);
                    coordWriter.Write(xPart.MBR.Ymax);
                }
                coordWriter.Write((short)xPart.Points.Count);
                // Vertices are stored relative to the centre of the rounded part's MBR.
                WriteCoordSequence(xPart.Points, array, (xPart.MBR.Xmax + xPart.MBR.Xmin) / 2.0,
                    (xPart.MBR.Ymax + xPart.MBR.Ymin) / 2.0);
            }
            return result;
        }

        /// <summary>
        /// Copies a part with X and Y rounded to 10 decimal places, which matches the 1E+10 scale
        /// WriteCoord applies to deltas, keeps elevation unchanged, and recomputes the MBR from the
        /// rounded points.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XPart RoundPart(XPart part)
        {
            XPart xPart = new XPart();
            xPart.Points = new List<XCoord>(part.Points.Count);
            foreach (XCoord point in part.Points)
            {
                XCoord xCoord = new XCoord();
                xCoord.X = Math.Round(point.X, 10);
                xCoord.Y = Math.Round(point.Y, 10);
                xCoord.Elevation = point.Elevation;
                xPart.Points.Add(xCoord);
            }
            xPart.GetMBR();
            return xPart;
        }

        /// <summary>
        /// Rounds an island the same way: the outer ring and each inner ring get X and Y rounded to
        /// 10 places, then each inner ring's MBR and finally the island's MBR are recomputed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XIsland RoundIsland(XIsland islandValue)
        {
            XIsland xIsland = new XIsland();
            foreach (XCoord outRing in islandValue.OutRing)
            {
                XCoord xCoord = new XCoord();
                xCoord.X = Math.Round(outRing.X, 10);
                xCoord.Y = Math.Round(outRing.Y, 10);
                xCoord.Elevation = outRing.Elevation;
                xIsland.OutRing.Add(xCoord);
            }

            foreach (XPart inRing in islandValue.InRings)
            {
                XPart xPart = new XPart();
                foreach (XCoord point in inRing.Points)
                {
                    XCoord xCoord2 = new XCoord();
                    xCoord2.X = Math.Round(point.X, 10);
                    xCoord2.Y = Math.Round(point.Y, 10);
                    xCoord2.Elevation = point.Elevation;
                    xPart.Points.Add(xCoord2);
                }
                xPart.GetMBR();
                xIsland.InRings.Add(xPart);
            }
            xIsland.GetMBR();
            return xIsland;
        }


        /// <summary>
        /// Assigns each vertex a level, which is the lowest zoom index whose one-pixel distance it
        /// reaches measured from the last vertex that was marked, then writes every vertex with its
        /// level.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteCoordSequence(List<XCoord> liCoords, PointD[] onePixelDis, double centerX, double centerY)
        {
            List<RingVertex> list = new List<RingVertex>(liCoords.Count);
            foreach (XCoord liCoord in liCoords)
            {
                // Every vertex starts at the highest level index, onePixelDis.Length - 1.
                list.Add(new RingVertex(liCoord.X, liCoord.Y, liCoord.Elevation, (byte)(onePixelDis.Length - 1)));
            }
            // liCoords must hold at least one vertex, since the first one is read here. The anchor
            // is not reset between levels, so each pass starts from the last vertex the previous
            // pass marked.
            RingVertex pointBlock = list[0];
            // Levels run from the second highest down to 0, so a lower index overwrites a higher
            // one.
            for (int num = onePixelDis.Length - 2; num >= 0; num--)
            {
                for (int i = 1; i < list.Count; i++)
                {
                    // A vertex stands out when it is at least one pixel away on either axis.
                    // Example with three levels, threshold 5 at index 1 and 20 at index 0, X
                    // values 0, 3, 10, 30 and equal Y: pass 1 marks 10 and 30 as level 1; pass 0,
                    // anchored at 30, marks 3 and 30 as level 0; after the end fixes the levels
                    // are 0, 0, 1, 0.
                    if (!(Math.Abs(list[i].Easting - pointBlock.Easting) < onePixelDis[num].X) ||
                        !(Math.Abs(list[i].Northing - pointBlock.Northing) < onePixelDis[num].Y))
                    {
                        list[i].Quality = (byte)num;
                        pointBlock = list[i];
                    }
                }
            }
            // The first and last vertices always get level 0.
            list[0].Quality = 0;
            list[list.Count - 1].Quality = 0;
            foreach (RingVertex item in list)
            {
                WriteCoord(item, centerX, centerY);
            }
            list.Clear();
        }

        /// <summary>
        /// Writes one vertex as a flag byte followed by X, Y and height. The flag holds the level
        /// in bits 5–7 and a width code for each axis, chosen from LeadingZeroCount of that axis's
        /// delta from the centre.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteCoord(RingVertex vertex, double centerX, double centerY)
        {
            byte b = 0;
            // Only levels 0–7 fit in the three top bits.
            b = (byte)(vertex.Quality << 5);
            deltaX = vertex.Easting - centerX;
            deltaY = vertex.Northing - centerY;
            formatVersion = (byte)LeadingZeroCount(deltaX);
            formatFlags = (byte)LeadingZeroCount(deltaY);
            // X code: a count above 6 adds nothing (16-bit value), 2–6 adds 8 (32-bit value), and
            // anything lower adds 16 (full double).
            if (formatVersion > 6)
            {
                b = b;
            }
            else if (formatVersion > 1)
            {
                b = (byte)(b + 8);
            }
            else
            {
                b = (byte)(b + 16);
            }
            // The Y code follows the same rule with 2 and 4. Example: level 2, X count 3 and Y
            // count 0 give 64 + 8 + 4 = 76.
            if (formatFlags > 6)
            {
                b = b;
            }
            else if (formatFlags > 1)
            {
                b = (byte)(b + 2);
            }
            else
            {
                b = (byte)(b + 4);
            }
            coordWriter.Write(b);
            // Deltas are scaled by 1E+10 before the integer casts, so they count steps of 1E-10.
            deltaX *= 1E+10;
            deltaY *= 1E+10;
            if (formatVersion > 6)
            {
                coordWriter.Write((short)deltaX);
            }
            else if (formatVersion > 1)
            {
                coordWriter.Write((int)deltaX);
            }
            else
            {
                // The widest form stores the absolute easting, not the delta.
                coordWriter.Write(vertex.Easting);
            }
            if (formatFlags > 6)
            {
                coordWriter.Write((short)deltaY);
            }
            else if (formatFlags > 1)
            {
                coordWriter.Write((int)deltaY);
            }
            else
            {
                coordWriter.Write(vertex.Northing);
            }
            // Height follows both coordinates in every case.
            coordWriter.Write(vertex.Height);
        }

        /// <summary>
        /// Adds an area entity the same way as a line, passing both area and length to
        /// InsertEntity. The header rewrite here updates only the entity count, and the extent
        /// grows from the written bounds after the coordinates are in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddEntity(XArea saveArea, List<XGPSInfo> liGPSInfo, List<string> liProperties, double area,
            double length)
        {
            if (saveArea.MBR.IsEmpty())
            {
                saveArea.GetMBR();
            }

            changed = true;
            if (entityCount == -1)
            {
                entityCount = 0;
            }

            saveArea.EntityID = entityCount;
            if (!bImportFile)
            {
                if (primaryEntities == null)
                {
                    primaryEntities = NewMyType();
                }

                entityFlags.Add(new Entities.EntityFlags(false, false));
                primaryEntities.Add(saveArea);
            }

            _ = indexStream.Length;
            uint num = (uint)gpsStream.Position;
            uint num2 = 0u;
            if (liGPSInfo != null && liGPSInfo.Count > 0)
            {
                WriteGpsRecords(liGPSInfo);
            }

            num2 = (uint)gpsStream.Position;
            InsertEntity(saveArea.EntityID, liProperties, area, length);
            uint num3 = (uint)dataStream.Length;
            dataStream.Seek(0L, System.IO.SeekOrigin.End);
            EdgeBox edgeBox = default(EdgeBox);
            edgeBox = WriteAreaCoords(ref saveArea);
            uint num4 = (uint)coordWriter.BaseStream.Position - num3;
            EdgeRecords.IndexRecord record = new EdgeRecords.IndexRecord();
            record.Ordinal = saveArea.EntityID;
            record.DataOffset = num3;
            record.DataLength = num4;
            record.Bounds = edgeBox;
            indexStream.Seek(0L, System.IO.SeekOrigin.Begin);
            indexWriter.Write(entityCount);
            indexStream.Seek(0L, System.IO.SeekOrigin.End);
            indexWriter.Write((byte)1);
            indexWriter.Write(record.Ordinal);
            indexWriter.Write(record.DataOffset);
            indexWriter.Write(record.DataLength);
            indexWriter.Write(record.Bounds.Xmin);
            indexWriter.Write(record.Bounds.Ymin);
            indexWriter.Write(record.Bounds.Xmax);
            indexWriter.Write(record.Bounds.Ymax);
            indexWriter.Write(num);
            indexWriter.Write(num2);
            // Only non-empty bounds are indexed and widen the extent.
            if (!record.Bounds.IsEmpty())
            {
                spatialIndex.InsertEntry(record);
                ExpandExtent(record.Bounds);
            }
            coordWriter.Flush();
            indexWriter.Flush();
            entityCount++;
        }

        /// <summary>
        /// Writes an area as an island count, then for each rounded island its MBR (only when there
        /// are several islands), the outer ring's count and vertices, the inner-ring count, and
        /// each inner ring's MBR, count and vertices. Returns the union of the island MBRs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private EdgeBox WriteAreaCoords(ref XArea area)
        {
            bool flag = true;
            EdgeBox result = default(EdgeBox);
            CoordConvertParams coordConvertParams = default(CoordConvertParams);
            PointD[] array = new PointD[zoomLevels.Length];
            coordWriter.Write((short)area.Islands.Count);
            foreach (XIsland island in area.Islands)
            {
                XIsland xIsland = RoundIsland(island);
                // Unlike lines, the thresholds come from each island's own rounded MBR and are
                // shared by that island's inner rings.
                for (int i = 0; i < array.Length; i++)
                {
                    coordConvertParams = GetConvertParams(xIsland.MBR,
                        new EdgeBox(0.0, 0.0, zoomLevels[i], zoomLevels[i]));
                    array[i] = OnePixelDistance(coordConvertParams);
                }

                if (flag)
                {
                    flag = false;
                    result = xIsland.MBR;
                }
                else
                {
                    result = result.GetLargeMBR(xIsland.MBR);
                }
                if (area.Islands.Count > 1)
                {
                    coordWriter.Write(xIsland.MBR.Xmin);
                    coordWriter.Write(xIsland.MBR.Ymin);
                    coordWriter.Write(xIsland.MBR.Xmax);
                    coordWriter.Write(xIsland.MBR.Ymax);
                }
                coordWriter.Write((short)xIsland.OutRing.Count);
                WriteCoordSequence(xIsland.OutRing, array, (xIsland.MBR.Xmax + xIsland.MBR.Xmin) / 2.0,
                    (xIsland.MBR.Ymax + xIsland.MBR.Ymin) / 2.0);
                coordWriter.Write((short)xIsland.InRings.Count);
                foreach (XPart inRing in xIsland.InRings)
                {
                    // Inner-ring MBRs are written whatever the ring count, unlike island MBRs.
                    coordWriter.Write(inRing.MBR.Xmin);
                    coordWriter.Write(inRing.MBR.Ymin);
                    coordWriter.Write(inRing.MBR.Xmax);
                    coordWriter.Write(inRing.MBR.Ymax);
                    coordWriter.Write((short)inRing.Points.Count);
                    WriteCoordSequence(inRing.Points, array, (inRing.MBR.Xmax + inRing.MBR.Xmin) / 2.0,
                        (inRing.MBR.Ymax + inRing.MBR.Ymin) / 2.0);
                }
            }
            return result;
        }

        /// <summary>
        /// Grows extent to cover edgeBox, taking edgeBox whole when extent is empty. Unless
        /// deferHeader is set, the extent is rewritten into the data stream header at offset 4
        /// right away.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpandExtent(EdgeBox edgeBox)
        {
            if (extent.IsEmpty())
            {
                extent = edgeBox;
            }
            else
            {
                extent.Xmin = Math.Min(extent.Xmin, edgeBox.Xmin);
                extent.Xmax = Math.Max(extent.Xmax, edgeBox.Xmax);
                extent.Ymax = Math.Max(extent.Ymax, edgeBox.Ymax);
                extent.Ymin = Math.Min(extent.Ymin, edgeBox.Ymin);
            }
            if (!deferHeader)
            {
                uint position = (uint)dataStream.Length;
                coordWriter.BaseStream.Seek(4L, System.IO.SeekOrigin.Begin);
                coordWriter.Write(extent.Xmin);
                coordWriter.Write(extent.Ymin);
                coordWriter.Write(extent.Xmax);
                coordWriter.Write(extent.Ymax);
                // Returns to the end of the data stream so that later writes append.
                coordWriter.BaseStream.Seek(position, System.IO.SeekOrigin.Begin);
            }
        }

        /// <summary>
        /// Performs the same header rewrite without the deferHeader check; it runs after the extent
        /// is recomputed from the spatial index.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteExtentHeader()
        {
            uint position = (uint)dataStream.Length;
            coordWriter.BaseStream.Seek(4L, System.IO.SeekOrigin.Begin);
            coordWriter.Write(extent.Xmin);
            coordWriter.Write(extent.Ymin);
            coordWriter.Write(extent.Xmax);
            coordWriter.Write(extent.Ymax);
            coordWriter.BaseStream.Seek(position, System.IO.SeekOrigin.Begin);
        }
        /// <summary>
        /// Marks an entity deleted without removing its bytes: the index slot's active byte becomes
        /// 0 and deletedCount grows, while entityCount and every other id stay as they are.
        /// Read-only layers are left untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteEntity(int entityID)
        {
            if (coordFileType == CoordFileType.ReadOnly)
            {
                return;
            }

            changed = true;
            deletedCount++;
            // 缓冲中此实体未保存的坐标修改作废：保存时再写它会把删除的实体写回（点层则出错）
            bufferEntries.RemoveAll(entry => entry.Index == entityID);
            // The deleted count sits at index offset 4, after the entity count.
            indexStream.Seek(4L, System.IO.SeekOrigin.Begin);
            indexWriter.Write(deletedCount);
            // Line and area slots are 53 bytes and point slots are 5 bytes, both after the 8-byte
            // header; for example, id 3 in a polygon layer has its active byte at 8 + 3*53 = 167.
            if (shapeType == ShapeType.Polygon || shapeType == ShapeType.PolyLine)
            {
                indexStream.Seek(entityID * 53 + 8, System.IO.SeekOrigin.Begin);
                indexWriter.Write((byte)0);
            }
            else
            {
                indexStream.Seek(entityID * 5 + 8, System.IO.SeekOrigin.Begin);
                indexWriter.Write((byte)0);
            }
            if (shapeType == ShapeType.Polygon || shapeType == ShapeType.PolyLine)
            {
                spatialIndex.RemoveEntry(entityID);
            }
            else
            {
                spatialIndex.DeleteEntryFromNode(entityID, dataStream, indexStream, indexWriter);
            }
            // Each cached list drops at most the first entry with this id.
            if (shapeType == ShapeType.Polygon)
            {
                if (primaryEntities != null)
                {
                    for (int i = 0; i < primaryEntities.Count; i++)
                    {
                        if (((XArea)primaryEntities[i]).EntityID == entityID)
                        {
                            primaryEntities.RemoveAt(i);
                            break;
                        }
                    }
                }
                if (secondaryEntities != null)
                {
                    for (int j = 0; j < secondaryEntities.Count; j++)
                    {
                        if (((XArea)secondaryEntities[j]).EntityID == entityID)
                        {
                            secondaryEntities.RemoveAt(j);
                            break;
                        }
                    }
                }
                if (tertiaryEntities != null)
                {
                    for (int k = 0; k < tertiaryEntities.Count; k++)
                    {
                        if (((XArea)tertiaryEntities[k]).EntityID == entityID)
                        {
                            tertiaryEntities.RemoveAt(k);
                            break;
                        }
                    }
                }
            }
            else if (shapeType == ShapeType.PolyLine)
            {
                if (primaryEntities != null)
                {
                    for (int l = 0; l < primaryEntities.Count; l++)
                    {
                        if (((XLine)primaryEntities[l]).EntityID == entityID)
                        {
                            primaryEntities.RemoveAt(l);
                            break;
                        }
                    }
                }
                if (secondaryEntities != null)
                {
                    for (int m = 0; m < secondaryEntities.Count; m++)
                    {
                        if (((XLine)secondaryEntities[m]).EntityID == entityID)
                        {
                            secondaryEntities.RemoveAt(m);
                            break;
                        }
                    }
                }
                if (tertiaryEntities != null)
                {
                    for (int n = 0; n < tertiaryEntities.Count; n++)
                    {
                        if (((XLine)tertiaryEntities[n]).EntityID == entityID)
                        {
                            tertiaryEntities.RemoveAt(n);
                            break;
                        }
                    }
                }
            }
            else if (shapeType == ShapeType.Point && points != null)
            {
                for (int num = 0; num < points.Count; num++)
                {
                    if (points[num].EntityID == entityID)
                    {
                        points.RemoveAt(num);
                        break;
                    }
                }
            }
            // The extent is rebuilt from what remains in the spatial index, so it can shrink, and
            // it is then rewritten to the header.
            extent = spatialIndex.GetExtent();
            WriteExtentHeader();
            DeleteEntity2(entityID);
        }

        /// <summary>
        /// Replaces an area's geometry by appending a new coordinate block and GPS range at the
        /// ends of their streams, then overwriting the index slot at 8 + id*53 to point at them;
        /// the old bytes stay in the streams.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateEntityCoord(ref XArea newArea, List<XGPSInfo> liGPSinfo, double area, double length)
        {
            changed = true;
            dataStream.Seek(0L, System.IO.SeekOrigin.End);
            uint position = (uint)dataStream.Length;
            EdgeBox edgeBox = default(EdgeBox);
            if (newArea.MBR.IsEmpty())
            {
                newArea.GetMBR();
            }

            edgeBox = WriteAreaCoords(ref newArea);
            // The caller's area takes the union of the rounded island MBRs.
            newArea.MBR = edgeBox;
            gpsStream.Seek(0L, System.IO.SeekOrigin.End);
            uint num = (uint)gpsStream.Position;
            WriteGpsRecords(liGPSinfo);
            uint num2 = (uint)gpsStream.Position;
            uint num3 = (uint)coordWriter.BaseStream.Position - position;
            EdgeRecords.IndexRecord record = new EdgeRecords.IndexRecord();
            record.Ordinal = newArea.EntityID;
            record.DataOffset = position;
            record.DataLength = num3;
            record.Bounds = edgeBox;
            indexStream.Seek(newArea.EntityID * 53 + 8, System.IO.SeekOrigin.Begin);
            indexWriter.Write((byte)1);
            indexWriter.Write(record.Ordinal);
            indexWriter.Write(record.DataOffset);
            indexWriter.Write(record.DataLength);
            indexWriter.Write(record.Bounds.Xmin);
            indexWriter.Write(record.Bounds.Ymin);
            indexWriter.Write(record.Bounds.Xmax);
            indexWriter.Write(record.Bounds.Ymax);
            indexWriter.Write(num);
            indexWriter.Write(num2);
            // spatialIndex gets the new record before the extent is recomputed from it.
            spatialIndex.UpdateEntry(record);
            UpdateGeometry(newArea.EntityID, area, length);
            extent = spatialIndex.GetExtent();
            WriteExtentHeader();
            bool flag = false;
            // The cached lists are updated only on polygon layers, and only primaryEntities
            // records whether a match was found.
            if (shapeType == ShapeType.Polygon)
            {
                if (primaryEntities != null)
                {
                    for (int i = 0; i < primaryEntities.Count; i++)
                    {
                        if (((XArea)primaryEntities[i]).EntityID == newArea.EntityID)
                        {
                            primaryEntities[i] = newArea;
                            flag = true;
                            break;
                        }
                    }
                }
                if (secondaryEntities != null)
                {
                    for (int j = 0; j < secondaryEntities.Count; j++)
                    {
                        if (((XArea)secondaryEntities[j]).EntityID == newArea.EntityID)
                        {
                            secondaryEntities[j] = newArea;
                            break;
                        }
                    }
                }
                if (tertiaryEntities != null)
                {
                    for (int k = 0; k < tertiaryEntities.Count; k++)
                    {
                        if (((XArea)tertiaryEntities[k]).EntityID == newArea.EntityID)
                        {
                            tertiaryEntities[k] = newArea;
                            break;
                        }
                    }
                }
                // If no list held the entity, it is added to primaryEntities when that list
                // exists.
                if (!flag && primaryEntities != null)
                {
                    primaryEntities.Add(newArea);
                }
            }
        }

        /// <summary>
        /// The line version of the area update follows the same append-and-overwrite steps with
        /// only a length, and it searches the cached lists without checking shapeType.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateEntityCoord(ref XLine newLine, List<XGPSInfo> liGPSinfo, double length)
        {
            changed = true;
            dataStream.Seek(0L, System.IO.SeekOrigin.End);
            uint position = (uint)dataStream.Length;
            EdgeBox edgeBox = default(EdgeBox);
            if (newLine.MBR.IsEmpty())
            {
                newLine.GetMBR();
            }

            edgeBox = WritePartCoords(ref newLine);
            newLine.MBR = edgeBox;
            gpsStream.Seek(0L, System.IO.SeekOrigin.End);
            uint num = (uint)gpsStream.Position;
            WriteGpsRecords(liGPSinfo);
            uint num2 = (uint)gpsStream.Position;
            uint num3 = (uint)coordWriter.BaseStream.Position - position;
            EdgeRecords.IndexRecord record = new EdgeRecords.IndexRecord();
            record.Ordinal = newLine.EntityID;
            record.DataOffset = position;
            record.DataLength = num3;
            record.Bounds = edgeBox;
            indexStream.Seek(newLine.EntityID * 53 + 8, System.IO.SeekOrigin.Begin);
            indexWriter.Write((byte)1);
            indexWriter.Write(record.Ordinal);
            indexWriter.Write(record.DataOffset);
            indexWriter.Write(record.DataLength);
            indexWriter.Write(record.Bounds.Xmin);
            indexWriter.Write(record.Bounds.Ymin);
            indexWriter.Write(record.Bounds.Xmax);
            indexWriter.Write(record.Bounds.Ymax);
            indexWriter.Write(num);
            indexWriter.Write(num2);
            spatialIndex.UpdateEntry(record);
            UpdateGeometry(newLine.EntityID, 0.0, length);
            extent = spatialIndex.GetExtent();
            WriteExtentHeader();
            bool flag = false;
            if (primaryEntities != null)
            {
                for (int i = 0; i < primaryEntities.Count; i++)
                {
                    if (((XLine)primaryEntities[i]).EntityID == newLine.EntityID)
                    {
                        primaryEntities[i] = newLine;
                        flag = true;
                        break;
                    }
                }
            }
            if (secondaryEntities != null)
            {
                for (int j = 0; j < secondaryEntities.Count; j++)
                {
                    if (((XLine)secondaryEntities[j]).EntityID == newLine.EntityID)
                    {
                        secondaryEntities[j] = newLine;
                        break;
                    }
                }
            }
            if (tertiaryEntities != null)
            {
                for (int k = 0; k < tertiaryEntities.Count; k++)
                {
                    if (((XLine)tertiaryEntities[k]).EntityID == newLine.EntityID)
                    {
                        tertiaryEntities[k] = newLine;
                        break;
                    }
                }
            }
            if (!flag && primaryEntities != null)
            {
                primaryEntities.Add(newLine);
            }
        }

        /// <summary>
        /// Updates a point in place. Its GPS record is overwritten in a fixed 18-byte slot at
        /// id*18, the spatial index updates the point, and the 5-byte index slot at 8 + id*5 is
        /// rewritten as active with lastCoordOffset as it stands after UpdatePoint.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateEntityCoord(ref XPoint newPoint, XGPSInfo gpsInfo)
        {
            changed = true;
            gpsStream.Seek(newPoint.EntityID * 18, System.IO.SeekOrigin.Begin);
            gpsWriter.Write(gpsInfo.AntannaHeight);
            gpsWriter.Write(gpsInfo.GPSData);
            gpsWriter.Write(gpsInfo.GPSTime);
            gpsWriter.Write(gpsInfo.HDOP);
            gpsWriter.Write(gpsInfo.RecordType);
            gpsWriter.Write(gpsInfo.SolType);
            spatialIndex.UpdatePoint(newPoint, dataStream, this);
            extent = spatialIndex.GetExtent();
            WriteExtentHeader();
            indexStream.Position = newPoint.EntityID * 5 + 8;
            indexWriter.Write((byte)1);
            indexWriter.Write(lastCoordOffset);
            bool flag = false;
            if (points != null)
            {
                for (int i = 0; i < points.Count; i++)
                {
                    if (points[i].EntityID == newPoint.EntityID)
                    {
                        points[i] = newPoint;
                        flag = true;
                        break;
                    }
                }
            }
            // A point that is missing from a non-null cache is appended to it.
            if (!flag && points != null)
            {
                points.Add(newPoint);
            }
        }

        /// <summary>
        /// Sets isSelected on the flag at each entity's id, casting entities according to the
        /// layer's shape type. flags needs an entry for every id in entities, and a null list or
        /// any other shape type changes nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FlagEntities(ref List<Entities.EntityFlags> flags, ref IList entities)
        {
            if (entities == null)
            {
                return;
            }

            if (shapeType == ShapeType.Polygon)
            {
                {
                    foreach (XArea item in entities)
                    {
                        flags[item.EntityID].isSelected = true;
                    }

                    return;
                }
            }
            if (shapeType == ShapeType.PolyLine)
            {
                {
                    foreach (XLine item2 in entities)
                    {
                        flags[item2.EntityID].isSelected = true;
                    }

                    return;
                }
            }
            if (shapeType == ShapeType.Point)
            {
                {
                    foreach (XPoint item3 in entities)
                    {
                        flags[item3.EntityID].isSelected = true;
                    }

                    return;
                }
            }
        }
    }
}
