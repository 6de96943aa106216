/*
 * Maintains one block of a shape index that is spread over three streams. The block has a 78-byte
 * header in the DB stream and a run of entries in the index stream; point blocks also have a run
 * of 24-byte coordinate records in a coordinate stream. A block starts empty and grows through
 * AddEntry (44-byte polygon or line records) or AddPoint (4-byte entity IDs plus coordinates). The
 * first add reserves room for 100 entries and takes a header slot from the shared NextDataOffset
 * cursor. Every add, update and removal extends or rebuilds ShapeExtent and then rewrites the
 * header through WriteHeader. LoadEntries and LoadIndex rebuild Entries from the streams, and
 * RefreshExtent calls LoadEntries when Entries is empty.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ShapeIndex
{
    // 此文档是 VECtories DB 中寄存的矢量实体索引部分, 包含着矢量文档全部实体的信息
    class ShapeIndexWriter
    {   
        /// <summary>
        /// Matches the bytes AddEntry writes for each record: three 4-byte values plus four 8-byte
        /// doubles, so 12 + 32 = 44. RemoveEntry moves records by this size, and LoadEntries steps
        /// through the buffer by the same total.
        /// </summary>
        const byte RecordSize = 44; //单个多边形(线)索引记录所占用的字节数
        /// <summary>
        /// Static, so every writer instance shares one cursor into the DB stream. The first add on
        /// each block takes its HeaderOffset from this cursor and then moves it forward.
        /// </summary>
        public static long NextDataOffset; // 向某文档输出实体索引时, 记录当前所有已操作过的元数据的总计长度.
        public ZenroLor.EdgeBox WorldExtent; // IndexBox, 记录此文档的 MBR, 文档中的实体全部包括于此
        public ZenroLor.EdgeBox ShapeExtent; // DataBox, 记录此文档中已存储实体的 MBR, 添加新的实体后此属性会随之改变
        /// <summary>
        /// A non-generic IList, so the constructor decides the element type. RefreshExtent and
        /// RemoveEntry cast elements to IndexRecord, and RemovePointEntry casts them to int. The
        /// parameterless constructor leaves this field null.
        /// </summary>
        public System.Collections.IList Entries; // 此index对应的实体列表: 多边形/线为 IndexRecord, 点为实体ID
        /// <summary>
        /// Stored as a short, so it takes 2 bytes in the header. It can differ from Entries.Count
        /// until LoadEntries or LoadIndex fills the list.
        /// </summary>
        public short EntryCount; // 此文档中的实体总数
        public int HeaderOffset; // 此 index 块的头部在目标文档中的绝对地址
        /// <summary>
        /// -1 means no index space is reserved yet. The first AddPoint or AddEntry reserves it, and
        /// RemovePointEntry sets it back to -1 when the last point is removed.
        /// </summary>
        public int IndexOffset = -1; // 此块开始存储实体指针数据处在目标索引文档中的绝对地址
        /// <summary>
        /// Only AddPoint sets this. Polygon and line blocks keep -1, and the header stores that
        /// value.
        /// </summary>
        public int BoundsOffset = -1; // 此块开始存储实体几何数据处在目标文档中的绝对地址
        /// <summary>
        /// For polygon and line blocks this is an index-stream address just past the last 44-byte
        /// record. For point blocks it is a coordinate-stream address just past the last coordinate
        /// record.
        /// </summary>
        public uint DataEnd; // 此块中已存储数据的结束地址
        /// <summary>
        /// AddPoint sets it to true; no other method here changes it.
        /// </summary>
        public bool IsModified; // 标记此 index 对象是否经过改变

        /// <summary> 空白实体索引构造方法 (一般不会用到) </summary>
        public ShapeIndexWriter()
        {
            // Only WorldExtent is set here. Entries stays null, so it must be assigned before any
            // add or load call.
            this.WorldExtent = new ZenroLor.EdgeBox(-1.5707963267948966, -3.141592653589793, 1.5707963267948966, 3.141592653589793);
        }
        /// <summary>
        /// 按几何类型创建空白实体索引
        /// </summary>
        /// <param name="shapeType">矢量数据库文档的几何类型</param>
        public ShapeIndexWriter(ZenroLor.ShapeType shapeType)
        {
            this.WorldExtent = new ZenroLor.EdgeBox(-1.5707963267948966, -3.141592653589793, 1.5707963267948966, 3.141592653589793);
            // Polygon and line blocks keep whole records in memory, and every other shape type
            // keeps only entity IDs. The list type must match what the add, remove and refresh
            // methods cast to.
            if (shapeType == ZenroLor.ShapeType.Polygon || shapeType == ZenroLor.ShapeType.PolyLine)
            {
                this.Entries = new List<EdgeRecords.IndexRecord>();
            }
            else
            {
                this.Entries = new List<int>();
            }
        }
        /// <summary>
        /// 重新计算已存储实体的 MBR 并输出索引头
        /// </summary>
        /// <param name="shapeType">矢量数据库文档的几何类型</param>
        /// <param name="indexReader">.Index文档的BinaryReader</param>
        /// <param name="dbWriter">.DB文档的BinaryWriter</param>
        public void RefreshExtent(ZenroLor.ShapeType shapeType, BinaryReader indexReader, BinaryWriter dbWriter)
        {
            // With no entities, the extent is reset to the all-zero default box, which
            // EdgeBox.IsEmpty reports as empty.
            if (this.EntryCount == 0)
            {
                this.ShapeExtent = default(ZenroLor.EdgeBox);
            }
            else
            {
                // Entries is loaded only when the list is empty, so a list already filled by adds
                // is reused as it is.
                if (this.Entries.Count == 0)
                    this.LoadEntries(shapeType, indexReader);
            }
            // Polygon and line blocks recompute the extent from their records below. A point block
            // keeps the extent that AddPoint, UpdatePoint and RemovePointEntry maintain, since its
            // entries hold only entity IDs.
            if (shapeType == ZenroLor.ShapeType.Polygon || shapeType == ZenroLor.ShapeType.PolyLine)
            {
                this.ShapeExtent = default(ZenroLor.EdgeBox);
                bool flag = true;
                foreach (EdgeRecords.IndexRecord current in this.Entries)
                {
                    if (flag)
                    {
                        // The first record seeds the box with all six bounds, including heights,
                        // even when they are all zero. Later records whose X/Y bounds are all zero
                        // are skipped. Example: bounds (0,0,2,2) followed by (1,-1,3,1) give
                        // (0,-1,3,2).
                        this.ShapeExtent = new ZenroLor.EdgeBox(current.Bounds.Xmin, current.Bounds.Ymin, current.Bounds.Xmax, current.Bounds.Ymax, current.Bounds.Hmin, current.Bounds.Hmax);
                        flag = false;
                    }
                    else if (!current.Bounds.IsEmpty())
                    {
                        this.ShapeExtent = this.ShapeExtent.GetLargeMBR(current.Bounds);
                    }
                }
            }
            // The header is rewritten for every shape type, so a point block writes its current
            // ShapeExtent unchanged.
            this.WriteHeader(this.HeaderOffset, dbWriter);
        }
        /// <summary>
        /// 给定点索引项, 将其初始化, 构建其最初需要的内容, 输出目标索引文件
        /// </summary>
        /// <param name="point">点实体(从中可以返回EntityId)</param>
        /// <param name="indexWriter">.Index文档的BinaryWriter</param>
        /// <param name="dbWriter">.DB对象的BinaryWriter</param>
        /// <param name="coordWriter">坐标数据的BinaryWriter</param>
        /// <param name="layer">矢量数据库文档对象</param>
        public void AddPoint(ZenroLor.XPoint point, BinaryWriter indexWriter, BinaryWriter dbWriter, BinaryWriter coordWriter, ZenroLor.VectorLayer layer)
        {
            this.IsModified = true;
            if (this.IndexOffset == -1)
            {
                // The header slot is taken from the cursor before the cursor moves. Example:
                // cursor 100 with DB length 500 puts the header at 100 and moves the cursor to
                // 500. Cursor 500 with length 500 puts the header at 500 and moves the cursor to
                // 578, which leaves room for the header.
                this.HeaderOffset = (int)ShapeIndexWriter.NextDataOffset;
                // 78 is the header size written by WriteHeader: a 2-byte count, three 4-byte
                // offsets and eight 8-byte doubles.
                if (ShapeIndexWriter.NextDataOffset + 78L <= dbWriter.BaseStream.Length)
                {
                    ShapeIndexWriter.NextDataOffset = dbWriter.BaseStream.Length;
                }
                else
                {
                    ShapeIndexWriter.NextDataOffset = dbWriter.BaseStream.Length + 78L;
                }
                // Both addresses are the current stream ends, where the zero-filled space is
                // appended next.
                this.BoundsOffset = (int)coordWriter.BaseStream.Length;
                this.IndexOffset = (int)indexWriter.BaseStream.Length;
                indexWriter.BaseStream.Seek(0L, SeekOrigin.End);
                // Reserves zero-filled room for 100 IDs of 4 bytes each, then seeks back to the
                // start of that room.
                indexWriter.Write(new byte[400]);
                indexWriter.BaseStream.Seek(-400L, SeekOrigin.Current);
                coordWriter.BaseStream.Seek(0L, SeekOrigin.End);
                // Reserves room for 100 coordinate records of 24 bytes the same way, leaving
                // coordWriter at their start.
                coordWriter.Write(new byte[2400]);
                coordWriter.BaseStream.Seek(-2400L, SeekOrigin.Current);
                // The first point seeds a zero-size box at its own coordinate.
                this.ShapeExtent = new ZenroLor.EdgeBox(point.Coord.X, point.Coord.Y, point.Coord.X, point.Coord.Y);
            }
            else
            {
                // Later points continue the coordinate stream at DataEnd, the end of the previous
                // record.
                coordWriter.BaseStream.Seek(this.DataEnd, SeekOrigin.Begin);
                this.ShapeExtent = this.ShapeExtent.GetLargeMBR(point.Coord);
            }
            this.Entries.Add(point.EntityID);
            // The ID slot is computed from EntryCount, not from the writer's current position.
            // Example: the third point (EntryCount 2) goes to IndexOffset + 8.
            indexWriter.BaseStream.Seek((long)this.IndexOffset + (long)this.EntryCount * 4L, SeekOrigin.Begin);
            indexWriter.Write(point.EntityID);
            layer.WriteXRWPointCoord(point);
            // DataEnd is read from coordWriter after the layer call, so the next AddPoint seeks to
            // wherever that call left the stream.
            this.DataEnd = (uint)coordWriter.BaseStream.Position;
            // The count is raised only after the ID slot is written, because the slot address uses
            // the old count.
            this.EntryCount += 1;
            this.WriteHeader(this.HeaderOffset, dbWriter);
        }
        /// <summary>
        /// 给定 多边形 索引项, 将其初始化, 构建其最初需要的内容, 输出目标索引文件
        /// </summary>
        /// <param name="record">多边形(线)的索引记录</param>
        /// <param name="indexWriter">目标Index文档的BinaryWriter对象</param>
        /// <param name="dbWriter">目标矢量文档的BinaryWriter对象</param>
        public void AddEntry(EdgeRecords.IndexRecord record, BinaryWriter indexWriter, BinaryWriter dbWriter)
        {
            if (this.IndexOffset == -1)
            {
                this.HeaderOffset = (int)ShapeIndexWriter.NextDataOffset;
                if (ShapeIndexWriter.NextDataOffset + 78L <= dbWriter.BaseStream.Length)
                {
                    ShapeIndexWriter.NextDataOffset = dbWriter.BaseStream.Length;
                }
                else
                {
                    ShapeIndexWriter.NextDataOffset = dbWriter.BaseStream.Length + 78L;
                }
                this.IndexOffset = (int)indexWriter.BaseStream.Length;
                indexWriter.BaseStream.Seek(0L, SeekOrigin.End);
                // Reserves 4400 zero bytes, room for 100 records of 44 bytes.
                indexWriter.Write(new byte[4400]);
                indexWriter.BaseStream.Seek(-4400L, SeekOrigin.Current);
                // The first record's bounds become the extent as they are, with no IsEmpty check.
                this.ShapeExtent = record.Bounds;
            }
            else
            {
                // Later records are appended at DataEnd, directly after the previous one.
                indexWriter.BaseStream.Seek(this.DataEnd, SeekOrigin.Begin);
                this.ShapeExtent = this.ShapeExtent.GetLargeMBR(record.Bounds);
            }
            // IndexPosition is taken before the record is written, so it points at the record's
            // first byte. RemoveEntry uses it to find the bytes to overwrite.
            record.IndexPosition = (uint)indexWriter.BaseStream.Position;// 指向datablock开始的位置
            this.Entries.Add(record);
            indexWriter.Write(record.Ordinal);//NumParts
            indexWriter.Write(record.DataOffset);//NumPoints
            indexWriter.Write(record.DataLength);
            // Only the four X/Y bounds go to the index; the height range is not written.
            indexWriter.Write(record.Bounds.Xmin);
            indexWriter.Write(record.Bounds.Ymin);
            indexWriter.Write(record.Bounds.Xmax);
            indexWriter.Write(record.Bounds.Ymax);
            // DataEnd now marks the end of this record; for example, it is IndexOffset + 88 after
            // the second record.
            this.DataEnd = (uint)indexWriter.BaseStream.Position;
            this.EntryCount += 1;
            this.WriteHeader(this.HeaderOffset, dbWriter);
        }
        /// <summary>
        /// 将实体索引数据输出到目标索引文档
        /// </summary>
        /// <param name="headerOffset">该索引项所在的布局记录起始地址</param>
        /// <param name="dbWriter">目标矢量数据文档对象</param>
        public void WriteHeader(long headerOffset, BinaryWriter dbWriter)
        {
            // Layout in order: count (2 bytes); IndexOffset, BoundsOffset and DataEnd (4 bytes
            // each); then WorldExtent and ShapeExtent, each as Xmin, Ymin, Xmax, Ymax doubles.
            // Heights are not stored.
            dbWriter.BaseStream.Seek(headerOffset, SeekOrigin.Begin);
            dbWriter.Write(this.EntryCount);
            dbWriter.Write(this.IndexOffset);
            dbWriter.Write(this.BoundsOffset);
            dbWriter.Write(this.DataEnd);
            dbWriter.Write(this.WorldExtent.Xmin);
            dbWriter.Write(this.WorldExtent.Ymin);
            dbWriter.Write(this.WorldExtent.Xmax);
            dbWriter.Write(this.WorldExtent.Ymax);
            dbWriter.Write(this.ShapeExtent.Xmin);
            dbWriter.Write(this.ShapeExtent.Ymin);
            dbWriter.Write(this.ShapeExtent.Xmax);
            dbWriter.Write(this.ShapeExtent.Ymax);
            // Flush pushes any buffered header bytes into the DB stream.
            dbWriter.Flush();
            return;
        }
        /// <summary>
        /// 从坐标数据中读取实体ID列表, 并写回索引文档
        /// </summary>
        /// <param name="indexStream">indexfilestream文档</param>
        /// <param name="indexWriter">索引文档的BinaryWriter</param>
        /// <param name="coordStream">坐标数据文档</param>
        public void LoadIndex(FileStream indexStream, BinaryWriter indexWriter, FileStream coordStream)
        {
            // Each 24-byte coordinate record starts with a 4-byte entity ID, followed by the X and
            // Y values that UpdatePoint reads at +4 and +12.
            coordStream.Position = BoundsOffset;
            // EntryCount must already be correct, because it sizes the read. A short read leaves
            // zeros for the missing records.
            byte[] raw12 = new byte[EntryCount * 24];
            coordStream.Read(raw12, 0, raw12.Length);
            List<int> raw5 = new List<int>((int)EntryCount);
            // Entries is replaced, not appended to.
            Entries.Clear();
            for (int i = 0; i < EntryCount; i++)
            {
                raw5.Add(BitConverter.ToInt32(raw12, i * 24));
                Entries.Add(raw5[i]);
            }
            // IDs are rewritten back to back from IndexOffset, 4 bytes each, so the index slots
            // follow the coordinate order.
            indexWriter.BaseStream.Position = IndexOffset;
            for (int i = 0; i < raw5.Count; i++)
            {
                indexWriter.Write(raw5[i]);
            }
        }
        /// <summary>
        /// 通过索引对象删除当前索引项及实体
        /// </summary>
        /// <param name="i">待删除的实体在列表中的位置</param>
        /// <param name="indexStream">索引文档的FileStream对象</param>
        /// <param name="dbStream">矢量数据文档的FileStream对象</param>
        public void RemoveEntry(int i, FileStream indexStream, FileStream dbStream)
        {
            BinaryWriter binaryWriter = new BinaryWriter(indexStream);
            BinaryWriter binaryWriter2 = new BinaryWriter(dbStream);
            BinaryReader binaryReader = new BinaryReader(indexStream);
            // This is the number of bytes that follow the removed record, up to DataEnd. Example:
            // IndexOffset 1000 with three records gives DataEnd 1132. Removing the second record
            // (IndexPosition 1044) gives 1132 - 1044 - 44 = 44, which is the last record.
            int num = (int)((ulong)this.DataEnd - (ulong)((EdgeRecords.IndexRecord)this.Entries[i]).IndexPosition) - RecordSize;
            if (num != 0)
            {
                // The trailing records are read and written back 44 bytes earlier, closing the
                // gap. When the removed record is the last one, nothing moves.
                indexStream.Seek(((EdgeRecords.IndexRecord)this.Entries[i]).IndexPosition + RecordSize, SeekOrigin.Begin);
                byte[] buffer = binaryReader.ReadBytes(num);
                indexStream.Seek(((EdgeRecords.IndexRecord)this.Entries[i]).IndexPosition, SeekOrigin.Begin);
                binaryWriter.Write(buffer);
            }
            // The freed 44 bytes at the end stay as they are; only DataEnd moves back.
            this.DataEnd -= RecordSize;
            if (this.Entries.Count != 0)
            {
                this.Entries.RemoveAt(i);
            }
            this.EntryCount -= 1;
            ZenroLor.EdgeBox empty = default(ZenroLor.EdgeBox);
            bool flag = true;
            for (int j = 0; j < this.Entries.Count; j++)
            {
                ((EdgeRecords.IndexRecord)this.Entries[j]).IndexPosition = (uint)(this.IndexOffset + RecordSize * j);
                if (flag)
                {
                    flag = false;
                    empty = ((EdgeRecords.IndexRecord)this.Entries[j]).Bounds;
                }
                else
                {
                    empty = empty.GetLargeMBR(((EdgeRecords.IndexRecord)this.Entries[j]).Bounds);
                }
            }
            // With no records left, the extent is the all-zero default box.
            this.ShapeExtent = empty;
            this.WriteHeader(this.HeaderOffset, binaryWriter2);
        }
        /// <summary>
        /// 通过索引对象修改点实体
        /// </summary>
        /// <param name="point">用来修改的实体</param>
        /// <param name="i">在矢量数据文档中要修改的实体的位置</param>
        /// <param name="coordStream">坐标数据文档</param>
        /// <param name="layer">矢量数据库文档对象</param>
        /// <param name="dbWriter">目标矢量数据文档的BinaryWriter</param>
        public void UpdatePoint(ZenroLor.XPoint point, int i, FileStream coordStream, ZenroLor.VectorLayer layer, BinaryWriter dbWriter)
        {
            BinaryReader binaryReader = new BinaryReader(coordStream);
            new BinaryWriter(coordStream);
            // Record i starts at BoundsOffset + 24 × i; for example, i = 3 gives BoundsOffset +
            // 72.
            coordStream.Seek((long)((ulong)this.BoundsOffset + (ulong)((long)i) * 24uL), SeekOrigin.Begin);
            layer.WriteXRWPointCoord(point);
            ZenroLor.EdgeBox empty = default(ZenroLor.EdgeBox);
            coordStream.Seek(this.BoundsOffset, SeekOrigin.Begin);
            // After the write, the whole run is read back and the extent is rebuilt from scratch,
            // so a point moved inward also shrinks the box.
            byte[] array = binaryReader.ReadBytes((int)this.EntryCount * 24);
            int num = 0;
            double startX = 0.0;
            double startY = 0.0;
            for (int j = 0; j < (int)this.EntryCount; j++)
            {
                // In each 24-byte record, X is at offset 4 and Y at offset 12. The final +12 skips
                // Y and the 4 trailing bytes, reaching the next record (4 + 8 + 12 = 24).
                num += 4;
                startX = BitConverter.ToDouble(array, num);
                num += 8;
                startY = BitConverter.ToDouble(array, num);
                num += 12;
                if (j == 0)
                {
                    empty = new ZenroLor.EdgeBox(startX, startY, startX, startY);
                }
                else
                {
                    empty = empty.GetLargeMBR(new ZenroLor.XCoord(startX, startY));
                }
            }
            this.ShapeExtent = empty;
            this.WriteHeader(this.HeaderOffset, dbWriter);
        }
        /// <summary>
        /// 通过索引对象删除索引中的点实体
        /// </summary>
        public void RemovePointEntry(int i, FileStream indexStream, FileStream dbStream, FileStream coordStream, FileStream layerStream, BinaryWriter idWriter)
        {
            BinaryWriter binaryWriter = new BinaryWriter(indexStream);
            BinaryWriter binaryWriter2 = new BinaryWriter(dbStream);
            BinaryReader binaryReader = new BinaryReader(indexStream);
            BinaryReader binaryReader2 = new BinaryReader(coordStream);
            BinaryWriter binaryWriter3 = new BinaryWriter(coordStream);
            BinaryWriter binaryWriter4 = new BinaryWriter(layerStream);
            // Byte count of the IDs after entry i. Example: 5 entries with i = 1 give (5 - 1) × 4
            // - 4 = 12, the IDs of entries 2 to 4, which move 4 bytes back.
            int num = (this.Entries.Count - i) * 4 - 4;
            indexStream.Seek(this.IndexOffset + i * 4L + 4L, SeekOrigin.Begin);
            byte[] buffer = binaryReader.ReadBytes(num);
            indexStream.Seek(this.IndexOffset + i * 4L, SeekOrigin.Begin);
            binaryWriter.Write(buffer);
            // The coordinate records after i move 24 bytes back in the same way.
            num = (this.Entries.Count - i) * 24 - 24;
            coordStream.Seek((long)((ulong)this.BoundsOffset + (ulong)(i + 1) * 24uL), SeekOrigin.Begin);
            buffer = binaryReader2.ReadBytes(num);
            coordStream.Seek(this.BoundsOffset + i * 24, SeekOrigin.Begin);
            binaryWriter3.Write(buffer);
            this.DataEnd -= 24u;
            // Each later entity's new coordinate address is written into the layer stream at
            // entity ID × 5 + 9. Entry j now lives at BoundsOffset + 24 × (j - 1).
            for (int j = i + 1; j < (int)this.EntryCount; j++)
            {
                layerStream.Position = (long)((int)this.Entries[j] * 5 + 9);
                binaryWriter4.Write((uint)(this.BoundsOffset + (j - 1) * 24));
            }
            // idWriter is rewritten from slot i with the IDs that followed, read from Entries
            // before the removal below.
            idWriter.BaseStream.Seek(i * 4, SeekOrigin.Begin);
            for (int j = i + 1; j < (int)this.EntryCount; j++)
            {
                idWriter.Write((int)this.Entries[j]);
            }
            if (this.Entries.Count != 0)
            {
                this.Entries.RemoveAt(i);
            }
            this.EntryCount -= 1;
            if (this.EntryCount == 0)
            {
                // With the block empty, IndexOffset -1 makes the next AddPoint reserve fresh space
                // and take a new header slot.
                this.IndexOffset = -1;
            }
            ZenroLor.EdgeBox empty = default(ZenroLor.EdgeBox);
            coordStream.Seek(this.BoundsOffset, SeekOrigin.Begin);
            // The extent is rebuilt from the shifted coordinates using the same record layout as
            // UpdatePoint. With no entries left, it stays the all-zero default box.
            buffer = binaryReader2.ReadBytes((int)this.EntryCount * 24);
            int num2 = 0;
            double startX = 0.0;
            double startY = 0.0;
            for (int j = 0; j < (int)this.EntryCount; j++)
            {
                num2 += 4;
                startX = BitConverter.ToDouble(buffer, num2);
                num2 += 8;
                startY = BitConverter.ToDouble(buffer, num2);
                num2 += 12;
                if (j == 0)
                {
                    empty = new ZenroLor.EdgeBox(startX, startY, startX, startY);
                }
                else
                {
                    empty = empty.GetLargeMBR(new ZenroLor.XCoord(startX, startY));
                }
            }
            this.ShapeExtent = empty;
            this.WriteHeader(this.HeaderOffset, binaryWriter2);
        }
        /// <summary> 从索引文档中加载此块全部实体的索引记录 </summary>
        /// <param name="shapeType">矢量数据库文档的几何类型</param>
        /// <param name="indexReader">.Index 索引文档的BinaryReader</param>
        public void LoadEntries(ZenroLor.ShapeType shapeType, BinaryReader indexReader)
        {
            // Only the first 4400 or 400 bytes are read, so at most 100 entries are loaded.
            // Loading stops early when EntryCount is reached. A block without entries has nothing
            // to read, and an emptied point block no longer has its space (IndexOffset -1).
            if (this.EntryCount == 0) return;
            indexReader.BaseStream.Seek(this.IndexOffset, SeekOrigin.Begin);
            int num = 0;
            if (shapeType == ZenroLor.ShapeType.Polygon || shapeType == ZenroLor.ShapeType.PolyLine)
            {
                byte[] readBytes = indexReader.ReadBytes(4400);
                while (this.Entries.Count < (int)this.EntryCount && num < readBytes.Length)
                {
                    EdgeRecords.IndexRecord record = new EdgeRecords.IndexRecord();
                    // IndexPosition comes from the byte offset in the buffer, which matches
                    // RemoveEntry's IndexOffset + 44 × j.
                    record.IndexPosition = (uint)(this.IndexOffset + num);
                    record.Ordinal = BitConverter.ToInt32(readBytes, num); num += 4;
                    record.DataOffset = BitConverter.ToUInt32(readBytes, num); num += 4;
                    record.DataLength = BitConverter.ToUInt32(readBytes, num); num += 4;
                    record.Bounds.Xmin = BitConverter.ToDouble(readBytes, num); num += 8;
                    record.Bounds.Ymin = BitConverter.ToDouble(readBytes, num); num += 8;
                    record.Bounds.Xmax = BitConverter.ToDouble(readBytes, num); num += 8;
                    record.Bounds.Ymax = BitConverter.ToDouble(readBytes, num); num += 8;
                    this.Entries.Add(record);
                }
            }
            else
            {
                // Point entries are plain 4-byte IDs in index order.
                byte[] readBytes2 = indexReader.ReadBytes(400);
                while (this.Entries.Count < (int)this.EntryCount && num < readBytes2.Length)
                {
                    int value = BitConverter.ToInt32(readBytes2, num);
                    num += 4;
                    this.Entries.Add(value);
                }
            }
        }
    }
}
