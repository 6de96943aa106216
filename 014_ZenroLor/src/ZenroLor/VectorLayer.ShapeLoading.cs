/*
 * Loads this layer's points, polylines and polygons from a fixed-size index record stream and a
 * data stream, decoding compressed coordinates at a detail level chosen from each shape's size on
 * screen. RefreshView drives the view cache. It stops background threads, swaps the primary,
 * secondary and tertiary entity lists on small zoom steps, and fills primary through CollectShape,
 * ReadArea and ReadLine. It then starts the area and line loader threads. ReadShape and
 * ReadShapeAtScale fetch one entity by ID, repairing bad index records from the spatial index and
 * returning a buffered object when the record's status is 2. GPS records come from a separate
 * stream and entity IDs from a SQLite auxiliary file; every stream is positioned with an explicit
 * seek before it is read, because the readers share positions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Data.SQLite;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.CompilerServices;


namespace ZenroLor
{
    /// <summary>
    /// 矢量图层管理类
    /// </summary>
    public partial class VectorLayer
    {
        #region 公共数据

        #region 索引相关(ReadOnly)
        /// <summary>
        /// 根据当前显示范围刷新缓存的实体
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshView(EdgeBox box, System.Drawing.Rectangle rect)
        {
            // Rebuilds the cached entities for a new map box and screen rectangle. Running area,
            // line and index threads are aborted first, and their flags cleared, so no earlier
            // load keeps running while the caches below are replaced or swapped.
            if (this.isAreaThreadRunning)
            {
                this.areaThread.Abort();
                this.isAreaThreadRunning = false;
            }
            if (this.isLineThreadRunning)
            {
                this.lineThread.Abort();
                this.isLineThreadRunning = false;
            }
            if (this.isLoadThreadRunning)
            {
                this.indexThread.Abort();
                this.isLoadThreadRunning = false;
            }
            // Polygons and polylines use the three-level entity cache; any other shape type falls
            // to the point branch, which keeps a single growing list.
            if (this.shapeType == ZenroLor.ShapeType.Polygon || this.shapeType == ZenroLor.ShapeType.PolyLine)
            {
                // When the layer extent IsBeyond the requested box, the cache is emptied and the
                // method returns early, so lastViewport keeps its old value and no loader starts.
                if (this.extent.IsBeyond(box))
                {
                    this.lastExtent = box;
                    this.primaryEntities = NewMyType();
                    return;
                }
                // Selection and hidden marks are cleared on every entity before FlagEntities and
                // CollectEntries set them again for the new view.
                for (int i = 0; i < this.entityCount; i++)
                {
                    this.entityFlags[i].isSelected = false;
                    this.entityFlags[i].isHidden = false;
                }
                bool needAreaLoad = false;
                bool needLineLoad = false;
                bool zoomIn = false;
                // Cache reuse is only tried when the screen rectangle is unchanged. Then areaDiff
                // is positive for a zoom in and negative for a zoom out; e.g. last area 400 and
                // new area 100 give areaDiff 300 and areaRatio 4.
                if (this.lastViewport.Equals(rect))
                {
                    double areaDiff = this.lastExtent.Area - box.Area;
                    double areaRatio = this.lastExtent.Area / box.Area;
                    // An area change within 1E-11 counts as a pan or a redraw at the same scale,
                    // so the primary cache is kept and only re-flagged, and no loader is started.
                    if (System.Math.Abs(areaDiff) <= 1E-11)
                    {
                        FlagEntities(ref this.entityFlags, ref this.primaryEntities);
                    }
                    else if (areaDiff > 0)
                    {
                        // Zooming in: secondary becomes the new primary and the old primary moves
                        // to tertiary, so zooming back out can reuse it.
                        zoomIn = true;
                        // A factor of about four (one zoom step in each direction) allows the
                        // swap; with the numbers above, ratio 4 swaps, while a new area of 50
                        // gives ratio 8 and drops all three caches.
                        if (areaRatio <= 4.1)
                        {
                            CopyShapes(ref this.tertiaryEntities, this.primaryEntities);
                            CopyShapes(ref this.primaryEntities, this.secondaryEntities);
                            this.secondaryEntities = NewMyType();
                            FlagEntities(ref this.entityFlags, ref this.primaryEntities);
                            needLineLoad = false;
                        }
                        else
                        {
                            // Too large a zoom jump leaves no reusable level, so everything is
                            // cleared and the line loader must also run.
                            this.secondaryEntities = NewMyType();
                            this.tertiaryEntities = NewMyType();
                            this.primaryEntities = NewMyType();
                            needLineLoad = true;
                        }
                        needAreaLoad = true;
                    }
                    else
                    {
                        zoomIn = false;
                        // Zooming out mirrors the zoom-in case. With last area 100 and new area
                        // 400 the factor is 4, so tertiary becomes primary, the old primary moves
                        // to secondary, and the area loader is not needed.
                        if (box.Area / this.lastExtent.Area <= 4.1)
                        {
                            CopyShapes(ref this.secondaryEntities, this.primaryEntities);
                            CopyShapes(ref this.primaryEntities, this.tertiaryEntities);
                            FlagEntities(ref this.entityFlags, ref this.primaryEntities);
                            this.tertiaryEntities = NewMyType();
                            needAreaLoad = false;
                        }
                        else
                        {
                            // A zoom-out larger than the factor clears all three caches, and the
                            // area loader must also run.
                            this.tertiaryEntities = NewMyType();
                            this.primaryEntities = NewMyType();
                            this.secondaryEntities = NewMyType();
                            needAreaLoad = true;
                        }
                        needLineLoad = true;
                    }
                }
                else
                {
                    // A changed screen rectangle makes the cached shapes unusable. Because zoomIn,
                    // needAreaLoad and needLineLoad stay false here, no loader thread is started
                    // on this path.
                    this.primaryEntities = NewMyType();
                }
                // The spatial index returns the records inside the box and updates entityFlags
                // through the ref argument; the null check that follows guards the cases where
                // primary was not replaced above.
                List<EdgeRecords.IndexRecord> records = this.spatialIndex.CollectEntries(box, ref this.entityFlags);
                if (this.primaryEntities == null) this.primaryEntities = NewMyType();
                // When buffered entities exist, a record whose Ordinal is found by FindEntityIndex
                // is taken from the buffer instead of being read and decoded from the data stream.
                if (this.bufferEntries != null && this.bufferEntries.Count != 0)
                {
                    int index = -1;
                    foreach (EdgeRecords.IndexRecord record in records)
                    {
                        if ((index = FindEntityIndex(record.Ordinal)) >= 0) this.primaryEntities.Add(GetEntityAt(index));
                        else CollectShape(record, box, rect, ref this.primaryEntities);
                    }
                }
                else
                {
                    foreach (EdgeRecords.IndexRecord record in records) CollectShape(record, box, rect, ref this.primaryEntities);
                }
                // The loader started first depends on the zoom direction: area then line when
                // zooming in, line then area otherwise.
                if (zoomIn)
                {
                    if (needAreaLoad) StartAreaLoad(box, rect);
                    if (needLineLoad) StartLineLoad(box, rect);
                }
                else
                {
                    if (needLineLoad) StartLineLoad(box, rect);
                    if (needAreaLoad) StartAreaLoad(box, rect);
                }
            }
            else
            {
                // Points are never evicted. Each cached point's ID is marked 1 in pointFlags, so
                // ReadPoints skips it and only points new to this box are appended. pointFlags
                // must have a slot for every entity ID found in the data blocks.
                if (this.points == null) this.points = new List<XPoint>();
                List<long> offsets = new List<long>();
                List<int> lengths = new List<int>();
                this.spatialIndex.CollectOffsets(box, ref offsets, ref lengths);
                for (int i = 0; i < this.points.Count; i++) this.pointFlags[this.points[i].EntityID] = (byte)1;
                for (int i = 0; i < offsets.Count; i++) ReadPoints(offsets[i], lengths[i], ref this.points, ref this.pointFlags);
            }
            // These two values are what the next call compares against to detect pans and zoom
            // steps.
            this.lastExtent = box;
            this.lastViewport = rect;
        }

        /// <summary>
        /// Runs an AreaLoader on a new thread for the given view. The box is copied into a new
        /// EdgeBox for the loader, and the thread is kept in areaThread so RefreshView can abort
        /// it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartAreaLoad(EdgeBox box, System.Drawing.Rectangle rect)
        {
            AreaLoader loader = new AreaLoader();
            loader.clipRect = rect;
            loader.owner = this;
            loader.extent = new EdgeBox(box.Xmin, box.Ymin, box.Xmax, box.Ymax);
            this.areaThread = new Thread(new ThreadStart(loader.Load));
            this.areaThread.Start();
        }

        /// <summary>
        /// Same as StartAreaLoad, but runs a BackgroundLoader and stores its thread in lineThread.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartLineLoad(EdgeBox box, System.Drawing.Rectangle rect)
        {
            BackgroundLoader loader = new BackgroundLoader();
            loader.clipRect = rect;
            loader.owner = this;
            loader.extent = new EdgeBox(box.Xmin, box.Ymin, box.Xmax, box.Ymax);
            this.lineThread = new Thread(new ThreadStart(loader.Load));
            this.lineThread.Start();
        }

        /// <summary>
        /// Replaces target with a new list from NewMyType and appends source's elements in order,
        /// so the lists share entity objects but not list storage. A null source leaves target as a
        /// new empty list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CopyShapes(ref System.Collections.IList target, System.Collections.IList source)
        {
            target = NewMyType();
            if (source == null) return;
            for (int i = 0; i < source.Count; i++) target.Add(source[i]);
        }

        /// <summary>
        /// Returns the integer values in the first column of the query's result rows, read from the
        /// auxiliary SQLite file. The connection is opened on demand and closed again before
        /// returning.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<int> GetExistEntityIDList()
        {
            if (this.connection == null)
            {
                this.connection = new SQLiteConnection();
                // The connection string is assembled around auxFilePath, so the SQLite file path
                // comes from the layer.
                this.connection.ConnectionString = Localization.ProcessMemoryHelper.DecryptString(3582) + this.auxFilePath + Localization.ProcessMemoryHelper.DecryptString(3610);
                this.connection.Open();
            }
            // A connection that already exists but is broken or closed (as it is after every
            // earlier call, which closes it) is reopened before use.
            if (this.connection.State == System.Data.ConnectionState.Broken || this.connection.State == System.Data.ConnectionState.Closed) this.connection.Open();
            // The shared command object is rebound whenever the connection has been recreated.
            if (this.command.Connection != this.connection) this.command.Connection = this.connection;
            string sql = Localization.ProcessMemoryHelper.DecryptString(3622);
            this.command.CommandText = sql;
            this.reader = this.command.ExecuteReader();
            // The capacity starts at entityCount, and TrimExcess later releases whatever the query
            // did not fill. Each value is parsed through its string form, so a non-integer value
            // throws.
            List<int> result = new List<int>(this.entityCount);
            while (this.reader.Read()) result.Add(int.Parse(this.reader.GetValue(0).ToString()));
            this.reader.Close();
            this.connection.Close();
            result.TrimExcess();
            return result;
        }

        /// <summary>
        /// 根据父ID获取一个实体（点、线或面）
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private object ReadShape(int entityID)
        {
            // Reads one entity at full stored detail. Status 0 yields null. Status 2 returns the
            // buffered object if it exists, otherwise it is reset to 1 and the entity is read from
            // disk. All exceptions are caught and yield null.
            try
            {
                byte status = 1;
                if (this.shapeType == ZenroLor.ShapeType.Point)//如果是点
                {
                    // Point index records are 5 bytes (status byte plus UInt32 data offset) after
                    // an 8-byte header, so entity 3 starts at 3*5+8 = 23.
                    this.indexStream.Seek(entityID * 5 + 8, System.IO.SeekOrigin.Begin);
                    status = this.indexReader.ReadByte();
                    if (status == 0) return null;
                    else if (status == 2)
                    {
                        // When no buffered copy exists, the stream is stepped back over the status
                        // byte just read and 1 is written in its place. The stream then ends up
                        // just past the status byte again, ready for the offset.
                        if (this.bufferEntries == null || this.bufferEntries.Count == 0 || FindEntityIndex(entityID) < 0)
                        {
                            this.indexStream.Position -= 1;
                            this.indexWriter.Write((byte)1);
                        }
                        else
                        {
                            return GetEntityObject(entityID);
                        }
                    }
                    // An offset of zero, or one past the end of the data stream, is replaced by a
                    // lookup in the spatial index. If that lookup also fails, the record's status
                    // is set to 0, so later reads return null at once.
                    long offset = this.indexReader.ReadUInt32();
                    if (offset <= 0 || offset > this.dataStream.Length) { offset = this.spatialIndex.FindEntryOffset(entityID, this.dataReader); if (offset <= 0) { this.indexStream.Seek(entityID * 5 + 8, System.IO.SeekOrigin.Begin); this.indexWriter.Write((byte)0); return null; } }//确认点的偏移量
                    // Each point in the data stream is 24 bytes: Int32 entity ID, X and Y doubles,
                    // then a Single elevation. The 4 ID bytes are skipped here.
                    this.dataStream.Seek(offset + 4, System.IO.SeekOrigin.Begin);
                    XPoint xp = new XPoint();
                    xp.EntityID = entityID;
                    xp.Coord.X = this.dataReader.ReadDouble();
                    xp.Coord.Y = this.dataReader.ReadDouble();
                    xp.Coord.Elevation = this.dataReader.ReadSingle();
                    return xp;
                }
                else if (this.shapeType == ZenroLor.ShapeType.PolyLine || this.shapeType == ZenroLor.ShapeType.Polygon)
                {
                    // Line and polygon index records are 53 bytes after the 8-byte header. They
                    // hold a status byte, Int32 ID, UInt32 data offset, UInt32 data length and
                    // four bound doubles (45 bytes), then two UInt32 GPS offsets. Entity 2 starts
                    // at 2*53+8 = 114.
                    this.indexStream.Seek(entityID * 53 + 8, System.IO.SeekOrigin.Begin);
                    status = this.indexReader.ReadByte();
                    if (status == 0) return null;
                    else if (status == 2)
                    {
                        if (this.bufferEntries == null || this.bufferEntries.Count == 0 || FindEntityIndex(entityID) < 0)
                        {
                            this.indexStream.Position -= 1;
                            this.indexWriter.Write((byte)1);
                        }
                        else return GetEntityObject(entityID);
                    }
                    // The ID stored in the record replaces the one passed in, and the object is
                    // built with the stored ID.
                    entityID = this.indexReader.ReadInt32();
                    uint dataOffset = this.indexReader.ReadUInt32();
                    uint dataLength = this.indexReader.ReadUInt32();
                    EdgeBox box = new EdgeBox();
                    // Fewer than 6 bytes cannot hold a shape (the part count alone takes 2). The
                    // location is then taken from the spatial index entry, and the bounds stay
                    // default if no entry exists.
                    if (dataLength < 6)
                    {
                        EdgeRecords.IndexRecord tempIndex = this.spatialIndex.FindEntry(entityID);
                        if (tempIndex != null)
                        {
                            dataOffset = tempIndex.DataOffset;
                            dataLength = tempIndex.DataLength;
                            box = tempIndex.Bounds;
                            // Seeks back over the offset and length just read and overwrites them,
                            // plus the bounds, so the index record is repaired for later reads.
                            this.indexStream.Seek(-8, System.IO.SeekOrigin.Current);
                            this.indexWriter.Write(tempIndex.DataOffset);
                            this.indexWriter.Write(tempIndex.DataLength);
                            this.indexWriter.Write(tempIndex.Bounds.Xmin);
                            this.indexWriter.Write(tempIndex.Bounds.Ymin);
                            this.indexWriter.Write(tempIndex.Bounds.Xmax);
                            this.indexWriter.Write(tempIndex.Bounds.Ymax);
                        }
                    }
                    else
                    {
                        box.Xmin = this.indexReader.ReadDouble();
                        box.Ymin = this.indexReader.ReadDouble();
                        box.Xmax = this.indexReader.ReadDouble();
                        box.Ymax = this.indexReader.ReadDouble();
                    }
                    if (this.shapeType == ZenroLor.ShapeType.PolyLine)
                    {
                        // Detail level 6 keeps every point whose 3-bit level is 0 to 6 and skips
                        // only level 7. A line that decodes to no parts, including the empty line
                        // ReadLine returns on error, is reported as null.
                        XLine line = this.ReadLine(entityID, dataOffset, dataLength, box, 6);
                        if (line.Parts.Count == 0) return null;
                        return line;
                    }
                    else
                    {
                        XArea line = this.ReadArea(entityID, dataOffset, dataLength, box, 6);
                        // An area with no islands still gets the index bounds as its MBR.
                        if (line.Islands.Count == 0) line.MBR = box;
                        return line;
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// 根据父ID获取一个实体（点、线或面）
        /// viewBox和screenRect是窗口的范围。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private object ReadShapeAtScale(int entityID, EdgeBox viewBox, System.Drawing.Rectangle screenRect)
        {
            // Points have no scaled form, so they are read in full. Lines and polygons use the
            // same status and index-repair steps as ReadShape, but there is no catch here, so
            // stream errors reach the caller.
            if (this.shapeType == ZenroLor.ShapeType.Point) return ReadShape(entityID);
            if (this.shapeType == ZenroLor.ShapeType.PolyLine || this.shapeType == ZenroLor.ShapeType.Polygon)
            {
                this.indexStream.Seek(entityID * 53 + 8, System.IO.SeekOrigin.Begin);
                byte status = this.indexReader.ReadByte();
                if (status == 0) return null;
                else if (status == 2) if (this.bufferEntries == null || this.bufferEntries.Count == 0 || FindEntityIndex(entityID) < 0)
                    {
                        this.indexStream.Position -= 1;
                        this.indexWriter.Write((byte)1);
                    }
                    else return GetEntityObject(entityID);
                // The else above pairs with the inner buffer check, so status 2 either returns the
                // buffered object or is reset to 1, as in ReadShape.
                entityID = this.indexReader.ReadInt32();
                uint dataOffset = this.indexReader.ReadUInt32();
                uint dataLength = this.indexReader.ReadUInt32();
                EdgeBox box = new EdgeBox();
                if (dataLength < 6)
                {
                    EdgeRecords.IndexRecord tempIndex = this.spatialIndex.FindEntry(entityID);
                    if (tempIndex != null)
                    {
                        dataOffset = tempIndex.DataOffset;
                        dataLength = tempIndex.DataLength;
                        box = tempIndex.Bounds;
                        this.indexStream.Seek(-8, System.IO.SeekOrigin.Current);
                        this.indexWriter.Write(tempIndex.DataOffset);
                        this.indexWriter.Write(tempIndex.DataLength);
                        this.indexWriter.Write(tempIndex.Bounds.Xmin);
                        this.indexWriter.Write(tempIndex.Bounds.Ymin);
                        this.indexWriter.Write(tempIndex.Bounds.Xmax);
                        this.indexWriter.Write(tempIndex.Bounds.Ymax);
                    }
                }
                else
                {
                    box.Xmin = this.indexReader.ReadDouble();
                    box.Ymin = this.indexReader.ReadDouble();
                    box.Xmax = this.indexReader.ReadDouble();
                    box.Ymax = this.indexReader.ReadDouble();
                }
                // These are the shape's bounds converted to pixels. A 10-unit-wide box in a
                // 2000-unit view drawn 800 pixels wide is 10*800/2000 = 4 pixels.
                double width = box.Width * screenRect.Width / viewBox.Width;
                double height = box.Height * screenRect.Height / viewBox.Height;
                if (this.shapeType == ZenroLor.ShapeType.Polygon)
                {
                    // A shape at most 4 by 4 pixels is returned as a light object built from its
                    // bounds alone, and the data stream is never read.
                    if (width <= 4 && height <= 4) return new XArea(entityID, box, 4);
                    // The smaller pixel dimension, truncated, picks the detail level passed to the
                    // decoder.
                    int DetailQualityClass = this.GetDetailLevel((int)System.Math.Min(width, height));
                    return this.ReadArea(entityID, dataOffset, dataLength, box, DetailQualityClass);
                }
                else if (this.shapeType == ZenroLor.ShapeType.PolyLine)
                {
                    if (width <= 4 && height <= 4) return new XLine(entityID,box , true);
                    int DetailQualityClass = this.GetDetailLevel((int)System.Math.Min(width, height));
                    return this.ReadLine(entityID, dataOffset, dataLength, box, DetailQualityClass);
                }
            }
            return null;
        }
        /// <summary>
        /// Looks up where an entity's data lies without decoding it, and returns false when it is
        /// missing. For lines and polygons the status must be non-zero. Status 2 is not treated
        /// specially, and no repair is made.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool TryReadShapeLocation(int entityID, ref uint dataOffset, ref uint dataLength, ref EdgeBox box)
        {
            if (this.shapeType == ZenroLor.ShapeType.PolyLine || this.shapeType == ZenroLor.ShapeType.Polygon)
            {
                this.indexStream.Seek(entityID * 53 + 8, System.IO.SeekOrigin.Begin);
                byte status = this.indexReader.ReadByte();
                if (status == 0) return false;
                // The stored ID is read only to move past it to the offset field.
                this.indexReader.ReadInt32();
                dataOffset = this.indexReader.ReadUInt32();
                dataLength = this.indexReader.ReadUInt32();
                box.Xmin = this.indexReader.ReadDouble();
                box.Ymin = this.indexReader.ReadDouble();
                box.Xmax = this.indexReader.ReadDouble();
                box.Ymax = this.indexReader.ReadDouble();
                return true;
            }
            else
            {
                // Points are found through the spatial index. A result of -1 means not found, and
                // other negative values are not checked.
                long offset = this.spatialIndex.FindEntryOffset(entityID, this.dataReader);
                if (offset == -1) return false;
                dataOffset = (uint)offset;
                // 24 bytes is one point record (4 + 8 + 8 + 4), the length ReadPoint decodes.
                dataLength = 24;
                return true;
            }
        }

        /// <summary>
        /// Returns the GPS records for one entity from the GPS stream, or an empty list when the
        /// coordinate file is read-only. The stream's position is restored afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<XGPSInfo> GetGPSInfor(int entityID)
        {
            if (this.coordFileType == CoordFileType.ReadOnly) return new List<XGPSInfo>();
            List<XGPSInfo> result = new List<XGPSInfo>();
            int start = 0;
            int end = 0;
            if (this.shapeType == ShapeType.Polygon || this.shapeType == ShapeType.PolyLine)
            {
                // The GPS start and end offsets sit after the first 45 bytes of the 53-byte
                // line/polygon index record.
                this.indexStream.Seek(entityID * 53 + 45 + 8, SeekOrigin.Begin);
                start = (int)this.indexReader.ReadUInt32();
                end = (int)this.indexReader.ReadUInt32();
                // An empty span returns null, not an empty list, so callers must handle both.
                if (start == end) return null;
            }
            else
            {
                // A point owns exactly one 18-byte GPS record at a fixed slot, so entity 2 covers
                // bytes 36 to 54.
                start = entityID * (4 + 4 + 4 + 4 + 1 + 1);
                end = start + 4 + 4 + 4 + 4 + 1 + 1; 
            }
            // The current position is saved because other code shares gpsStream; the seek at the
            // end puts it back.
            long stored = this.gpsStream.Position;
            this.gpsStream.Seek(start, SeekOrigin.Begin);
            byte[] bytes = this.gpsReader.ReadBytes(end - start);
            int p = 0;
            XGPSInfo temp = new XGPSInfo();
            // Each record is 18 bytes: antenna height (Single), GPSData and GPSTime (Int32), HDOP
            // (Single), then record type and solution type bytes. The span must be a whole number
            // of records.
            for (; p < bytes.Length; )
            {
                temp = new XGPSInfo();
                temp.AntannaHeight = BitConverter.ToSingle(bytes, p);
                p += 4;
                temp.GPSData = BitConverter.ToInt32(bytes, p);
                p += 4;
                temp.GPSTime = BitConverter.ToInt32(bytes, p);
                p += 4;
                temp.HDOP = BitConverter.ToSingle(bytes, p);
                p += 4;
                temp.RecordType = bytes[p];
                p += 1;
                temp.SolType = bytes[p];
                p += 1;
                result.Add(temp);
            }
            this.gpsStream.Seek(stored, SeekOrigin.Begin);
            return result;
        }
        /// <summary>
        /// 辅助方法
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetDetailLevel(int maxmin)
        {
            // Returns the index of the first threshold greater than the given pixel size, or the
            // last index when none is. With thresholds {8, 16, 32}, a size of 10 gives 1 and a
            // size of 40 gives 2.
            for(int i=0;i<this.levelThresholds.Length;i++)if(maxmin<levelThresholds[i])return i;
            return this.levelThresholds.Length-1;
        }

        /// <summary>
        /// Adds one indexed shape to shapes at a detail level based on its size on screen. Points
        /// are never added here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CollectShape(EdgeRecords.IndexRecord record, EdgeBox box, System.Drawing.Rectangle rect, ref IList shapes)
        {
            double width = record.Bounds.Width * rect.Width / box.Width;
            double height = record.Bounds.Height * rect.Height / box.Height;
            if (this.shapeType == ZenroLor.ShapeType.Polygon)//计算缩放比，按图层索引类型分别处理，
            {
                // A shape under one pixel in both directions is skipped entirely. Up to 4 pixels
                // it is added as a bounds-only placeholder with level 4, without reading the data
                // stream.
                if (width < 1 && height < 1) return;
                if (width <= 4 && height <= 4)
                {
                    shapes.Add(new XArea(record.Ordinal, record.Bounds, 4));
                    return;
                }
                int level = GetDetailLevel((int)System.Math.Min(width, height));
                shapes.Add(ReadArea(record.Ordinal, record.DataOffset, record.DataLength, record.Bounds, level));
            }
            else if (this.shapeType == ZenroLor.ShapeType.PolyLine && !box.IsBeyond(record.Bounds))
            {
                // Polylines are also dropped when the view box IsBeyond the record's bounds. The
                // polygon branch has no such test.
                if (width < 1 && height < 1) return;
                if (width <= 4 && height <= 4)
                {
                    shapes.Add(new XLine(record.Ordinal, record.Bounds, true));
                    return;
                }
                int level = GetDetailLevel((int)System.Math.Min(width, height));
                shapes.Add(ReadLine(record.Ordinal, record.DataOffset, record.DataLength, record.Bounds, level));
            }
        }
        
        /// <summary>
        /// Decodes a block of consecutive 24-byte point records and appends every point whose flag
        /// is not 1. A flagged ID skips the whole record, e.g. from p = 48 straight to 72.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadPoints(long offset, int totalLength, ref List<XPoint> points, ref List<byte> flag)
        {
            this.dataStream.Seek(offset, SeekOrigin.Begin);
            byte[] buffer = this.dataReader.ReadBytes(totalLength);
            int p = 0;
            int entityID = 0;
            while (p < buffer.Length)
            {
                entityID = System.BitConverter.ToInt32(buffer, p);
                // The ID read here indexes flag directly, so every ID in the block must be below
                // flag.Count.
                if (flag[entityID] == 1) { p += 4 + 8 + 8 + 4; continue; }
                p += 4;
                XPoint currentp = new XPoint();
                currentp.EntityID = entityID;
                currentp.Coord.X = System.BitConverter.ToDouble(buffer, p);
                p += 8;
                currentp.Coord.Y = System.BitConverter.ToDouble(buffer, p);
                p += 8;
                currentp.Coord.Elevation = System.BitConverter.ToSingle(buffer, p);
                p += 4;
                points.Add(currentp);
            }
            return;
        }

        /// <summary>
        /// Starts LayerLoader.Filter on indexThread for the given bounds and entities. A null
        /// entity list starts no thread and leaves indexThread unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartLoad(EdgeBox bounds, System.Collections.IList entities)
        {
            LayerLoader loader = new LayerLoader();
            loader.bounds = bounds;
            loader.entities = entities;
            loader.layer = this;
            // The null check happens after the loader is filled in, so a null list just discards
            // the loader.
            if (loader.entities == null)
                return;
            this.indexThread = new Thread(loader.Filter);
            this.indexThread.Start();
        }
        /// <summary>
        /// 根据读取的数据构建一个Area对象
        ///辅助方法
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XArea ReadArea(int entityID, uint pointPosition, uint totalBytes, EdgeBox rect, int DetailQualityClass)
        {
            // Decodes one polygon from its data bytes, keeping only points whose level is within
            // DetailQualityClass. Any decoding error yields an empty XArea instead of throwing.
            try
            {
                // Seeking from the current position by the difference is the same as seeking to
                // pointPosition from the start.
                this.dataStream.Seek(pointPosition - this.dataStream.Position, System.IO.SeekOrigin.Current);//坐标型索引，表示点索引的偏移量。
                byte[] buffer = this.dataReader.ReadBytes((int)totalBytes);
                int p = 0;
                int offsetType = 0;
                int dataType = 0;
                double centerX = 0;
                double centerY = 0;
                XArea line = new XArea();
                // PID records which detail level the polygon was decoded at.
                line.PID = DetailQualityClass;
                line.MBR = rect;
                line.EntityID = entityID;
                //标准数据格式开始:[岛数]{[岛最小外接矩形]岛[岛数据长度]岛[外环点数][外环数据][环数](环最小外接矩形[环点数][环数据])...}
                Int16 subCount = System.BitConverter.ToInt16(buffer, p); p += 2;//岛数
                for (int j = 0; j < subCount; j++)
                {
                    XIsland sub = new XIsland();
                    // Island bounds are stored only when there is more than one island. A single
                    // island uses the entity bounds passed in as rect.
                    if (subCount > 1)
                    {
                        sub.MBR.Xmin = System.BitConverter.ToDouble(buffer, p); p += 8;
                        sub.MBR.Ymin = System.BitConverter.ToDouble(buffer, p); p += 8;
                        sub.MBR.Xmax = System.BitConverter.ToDouble(buffer, p); p += 8;
                        sub.MBR.Ymax = System.BitConverter.ToDouble(buffer, p); p += 8;
                    }
                    else
                    {
                        sub.MBR = rect;
                    }
                    // Compressed coordinates are stored as offsets from the centre of the
                    // enclosing island or ring bounds.
                    centerX = (sub.MBR.Xmax + sub.MBR.Xmin) / 2.0d;
                    centerY = (sub.MBR.Ymax + sub.MBR.Ymin) / 2.0d;
                    Int16 length = System.BitConverter.ToInt16(buffer, p);
                    p += 2;//外环点数量
                    sub.OutRing = new List<XCoord>(length);
                    Byte compressType = 0; //压缩类型

                    for (int k = 0; k < length; k++)
                    {
                        //压缩类型:LOD>>5:05, offsetType >>3 :03 , dataType>>1 :01 ,  总压缩类型
                        compressType = buffer[p++];//5bit:用于计LOD, 3bit:用于计算坐标偏移量, 1bit:用于确定数据类型
                        // The flag byte holds the level in bits 5 to 7, the X encoding in bits 3
                        // and 4, and the Y encoding in bits 1 and 2. For 0x4A this gives level 2,
                        // X type 1 and Y type 1.
                        offsetType = (compressType & 0x18) >> 3;
                        dataType = (compressType & 0x06) >> 1;

                        // A skipped point still has to be stepped over: 2<<type gives 2, 4 or 8
                        // bytes per coordinate, plus 4 for elevation. For 0x4A at level 1, that is
                        // 4 + 4 + 4 = 12 bytes.
                        if (compressType >> 5 > DetailQualityClass) { p += (2 << offsetType) + (2 << dataType) + 4; continue; }//不符合显示要求，跳过
                        XCoord point = new XCoord();
                        // Types 0 and 1 are Int16 or Int32 offsets scaled by 1e-10 and added to
                        // the centre, so 5000 adds 5e-7. Any other type is an absolute double.
                        if (offsetType == 0)
                        {
                            point.X = System.BitConverter.ToInt16(buffer, p) / 10000000000d + centerX;
                            p += 2;
                        }
                        else if (offsetType == 1)
                        {
                            point.X = System.BitConverter.ToInt32(buffer, p) / 10000000000d + centerX;
                            p += 4;
                        }
                        else
                        {
                            point.X = System.BitConverter.ToDouble(buffer, p);
                            p += 8;
                        }
                        if (dataType == 0)
                        {
                            point.Y = System.BitConverter.ToInt16(buffer, p) / 10000000000d + centerY;
                            p += 2;
                        }
                        else if (dataType == 1)
                        {
                            point.Y = System.BitConverter.ToInt32(buffer, p) / 10000000000d + centerY;
                            p += 4;
                        }
                        else
                        {
                            point.Y = System.BitConverter.ToDouble(buffer, p);
                            p += 8;
                        }
                        // Elevation is added to the new coordinate's initial value.
                        point.Elevation += System.BitConverter.ToSingle(buffer, p);
                        p += 4;
                        sub.OutRing.Add(point);
                    }
                    sub.OutRing.TrimExcess();
                    Int16 length2 = System.BitConverter.ToInt16(buffer, p);
                    p += 2;//岛内环点数
                    // Every inner ring carries its own bounds, unlike islands, and its points are
                    // centred on those bounds.
                    for (int k = 0; k < length2; k++)
                    {
                        XPart part = new XPart();
                        part.MBR.Xmin = System.BitConverter.ToDouble(buffer, p); p += 8;
                        part.MBR.Ymin = System.BitConverter.ToDouble(buffer, p); p += 8;
                        part.MBR.Xmax = System.BitConverter.ToDouble(buffer, p); p += 8;
                        part.MBR.Ymax = System.BitConverter.ToDouble(buffer, p); p += 8;

                        centerX = (part.MBR.Xmax + part.MBR.Xmin) / 2.0d;
                        centerY = (part.MBR.Ymax + part.MBR.Ymin) / 2.0d;

                        length = System.BitConverter.ToInt16(buffer, p);
                        p += 2;//环点数量
                        part.Points = new List<XCoord>(length);
                        for (int n = 0; n < length; n++)
                        {
                            compressType = buffer[p++];//压缩类型

                            offsetType = (compressType & 0x18) >> 3;
                            dataType = (compressType & 0x06) >> 1;

                            if (compressType >> 5 > DetailQualityClass) { p += (2 << offsetType) + (2 << dataType) + 4; continue; }//不符合显示要求，跳过
                            XCoord point = new XCoord();
                            if (offsetType == 0)
                            {
                                point.X = System.BitConverter.ToInt16(buffer, p) / 10000000000d + centerX;
                                p += 2;
                            }
                            else if (offsetType == 1)
                            {
                                point.X = System.BitConverter.ToInt32(buffer, p) / 10000000000d + centerX;
                                p += 4;
                            }
                            else
                            {
                                point.X = System.BitConverter.ToDouble(buffer, p);
                                p += 8;
                            }
                            if (dataType == 0)
                            {
                                point.Y = System.BitConverter.ToInt16(buffer, p) / 10000000000d + centerY;
                                p += 2;
                            }
                            else if (dataType == 1)
                            {
                                point.Y = System.BitConverter.ToInt32(buffer, p) / 10000000000d + centerY;
                                p += 4;
                            }
                            else
                            {
                                point.Y = System.BitConverter.ToDouble(buffer, p);
                                p += 8;
                            }
                            point.Elevation += System.BitConverter.ToSingle(buffer, p);
                            p += 4;
                            part.Points.Add(point);
                        }
                        part.Points.TrimExcess();
                        sub.InRings.Add(part);
                    }
                    line.Islands.Add(sub);
                }
                // Missing bounds are computed from the decoded points.
                if (line.MBR.IsEmpty()) line.GetMBR();
                return line;
            }
            catch
            {
            }
            // Reached only after an exception. The empty XArea has no islands, which ReadShape
            // uses to fall back to the index bounds.
            return new XArea();

        }


        /// <summary>
        /// Decodes one polyline the same way ReadArea decodes an outer ring, one ring per part.
        /// Part bounds are stored only for multi-part lines, and any error yields an empty XLine.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XLine ReadLine(int entityID, uint pointPosition, uint totalBytes, EdgeBox rect, int DetailQualityClass)
        {
            try
            {
                this.dataStream.Seek(pointPosition - this.dataStream.Position, System.IO.SeekOrigin.Current);
                byte[] buffer = this.dataReader.ReadBytes((int)totalBytes);
                int p = 0;
                int offsetType = 0;
                int dataType = 0;
                double centerX = 0;
                double centerY = 0;
                XLine line = new XLine();
                line.MBR=rect;
                line.EntityID = entityID;
                // The part count is read first; each part then holds its bounds (only when there
                // are several parts), an Int16 point count and the compressed points.
                Int16 subCount = System.BitConverter.ToInt16(buffer, p); p += 2;//环数
                for (int j = 0; j < subCount; j++)
                {
                    XPart sub = new XPart();
                    if (subCount > 1)
                    {
                        sub.MBR.Xmin = System.BitConverter.ToDouble(buffer, p); p += 8;
                        sub.MBR.Ymin = System.BitConverter.ToDouble(buffer, p); p += 8;
                        sub.MBR.Xmax = System.BitConverter.ToDouble(buffer, p); p += 8;
                        sub.MBR.Ymax = System.BitConverter.ToDouble(buffer, p); p += 8;
                    }
                    else
                    {
                        sub.MBR = rect;
                    }
                    centerX = (sub.MBR.Xmax + sub.MBR.Xmin) / 2.0d;
                    centerY = (sub.MBR.Ymax + sub.MBR.Ymin) / 2.0d;

                    Int16 length = System.BitConverter.ToInt16(buffer, p);
                    p += 2;
                    sub.Points = new List<XCoord>(length);
                    byte compressType = 0;
                    for (int k = 0; k < length; k++)
                    {
                        compressType = buffer[p++];//压缩类型

                        offsetType = (compressType & 0x18) >> 3;
                        dataType = (compressType & 0x06) >> 1;

                        // Points above the requested level are stepped over using the same size
                        // rule as ReadArea, so parsing stays aligned.
                        if (compressType >> 5 > DetailQualityClass) { p += (2 << offsetType) + (2 << dataType) + 4; continue; }//不符合显示要求，跳过
                        XCoord point = new XCoord();
                        if (offsetType == 0)
                        {
                            point.X = System.BitConverter.ToInt16(buffer, p) / 10000000000d + centerX;
                            p += 2;
                        }
                        else if (offsetType == 1)
                        {
                            point.X = System.BitConverter.ToInt32(buffer, p) / 10000000000d + centerX;
                            p += 4;
                        }
                        else
                        {
                            point.X = System.BitConverter.ToDouble(buffer, p);
                            p += 8;
                        }
                        if (dataType == 0)
                        {
                            point.Y = System.BitConverter.ToInt16(buffer, p) / 10000000000d + centerY;
                            p += 2;
                        }
                        else if (dataType == 1)
                        {
                            point.Y = System.BitConverter.ToInt32(buffer, p) / 10000000000d + centerY;
                            p += 4;
                        }
                        else
                        {
                            point.Y = System.BitConverter.ToDouble(buffer, p);
                            p += 8;
                        }

                        point.Elevation += System.BitConverter.ToSingle(buffer, p);
                        p += 4;
                        sub.Points.Add(point);
                    }
                    sub.Points.TrimExcess();
                    line.Parts.Add(sub);
                }
                // When the bounds passed in are empty, they are computed from the decoded points.
                if (line.MBR.IsEmpty()) line.GetMBR();
                return line;
            }
            catch
            {
            }
            // An XLine with no parts signals failure, and ReadShape turns that into null.
            return new XLine();
        }


        /// <summary>
        /// 根据读取的数据构建一个点对象
        /// 辅助方法
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XPoint ReadPoint(int entityID, uint pointPosition, uint totalBytes)
        {
            // Decodes one 24-byte point record at pointPosition: ID at byte 0, X at 4, Y at 12 and
            // elevation at 20. The ID comes from the data, not from the caller.
            this.dataStream.Seek(pointPosition - this.dataStream.Position, SeekOrigin.Current);
            byte[] buffer = this.dataReader.ReadBytes((int)totalBytes);
            XPoint xp = new XPoint();
            xp.EntityID = System.BitConverter.ToInt32(buffer, 0);
            xp.Coord.X = System.BitConverter.ToDouble(buffer, 4);
            xp.Coord.Y = System.BitConverter.ToDouble(buffer, 12);
            xp.Coord.Elevation = System.BitConverter.ToSingle(buffer, 20);
            return xp;
        }
        #endregion
        #endregion
    }
}
