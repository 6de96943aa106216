/*
 * Reads shape records of a vector layer from an index stream and a data stream, and picks which
 * records to read for a view box. A query runs from QueryLevel, which loads the index for one
 * depth, to CollectCandidates, which maps the view box onto that depth's grid cells and marks the
 * ids found there. ReadRunShapes then groups the marked ids' data offsets into runs, reads each
 * run in blocks and hands each record to ReadPoint, ReadPolygon or ReadPolyline. These decoders
 * advance a shared byte offset through the buffer and append geometry to the caller's list. Other
 * methods pick a depth from the screen scale, load bounding boxes from the SQLite side file and
 * copy tables in and out of it, sharing the layer's connection and command fields.
 */
using System;
using System.Collections;
using System.Threading;
using System.Collections.Generic;
using System.IO;
using System.Data.SQLite;
using System.Data;
using System.Drawing;
using System.Runtime.CompilerServices;
using IndexData;
using Triples;

namespace ZenroLor
{
    public partial class VectorLayer
    {
        /// <summary>
        /// Finds one record through the index stream: the 4-byte value at byte 100 is a base, and
        /// the 4-byte entry for ID sits at base + ID * 4. For example, base 108 and ID 3 give the
        /// entry at byte 120. That entry is the record's byte offset in the data stream.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private object ReadRecord(int ID)
        {
            indexStream.Seek(100, SeekOrigin.Begin);
            UInt32 Offset = indexReader.ReadUInt32();
            indexStream.Seek((ID * 4) + Offset, SeekOrigin.Begin);
            UInt32 uiOffset = indexReader.ReadUInt32();
            dataStream.Seek((long)uiOffset, SeekOrigin.Begin);
            byte[] btShape = new byte[1];
            int iOffset = 0;
            IList ShapeResult = NewMyType();
            // Non-point records start with a 4-byte length that counts itself, so length - 4 body
            // bytes follow. Points have no length field and a fixed 24-byte body.
            if (shapeType != ShapeType.Point)
            {
                UInt32 uiLength = dataReader.ReadUInt32();
                // The first test keeps uiLength - 4 from wrapping below zero as an unsigned value.
                // The second rejects bodies longer than the bytes left in the data stream.
                if (uiLength < 4 || uiLength - 4 > dataReader.BaseStream.Length - dataReader.BaseStream.Position)
                    throw new InvalidDataException("Shape record length is outside the data file.");
                // Polygons and polylines are tested against the whole layer extent, so a record
                // whose box lies beyond it decodes to nothing.
                btShape = dataReader.ReadBytes((int)uiLength - 4);
                if (shapeType == ShapeType.PolyLine)
                {
                    ReadPolyline(btShape, ID, ref iOffset, extent, ref ShapeResult);
                }
                else if (shapeType == ShapeType.Polygon)
                {
                    ReadPolygon(btShape, ID, ref iOffset, extent, ref ShapeResult);
                }
            }
            else
            {
                // 24 bytes matches the layout ReadPoint consumes: a 4-byte id, two 8-byte doubles
                // and a 4-byte float.
                btShape = dataReader.ReadBytes(24);
                ReadPoint(btShape, ref iOffset, ref ShapeResult);
            }
            // The result is null when the decoder added nothing, either because the box test
            // failed or because the shape type is not point, polyline or polygon.
            if (ShapeResult == null || ShapeResult.Count == 0) return null;
            return ShapeResult[0];
        }
        /// <summary>
        /// Each call starts a new thread running RefreshLayer and stores it in loadThread,
        /// replacing any earlier reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartWorker()
        {
            loadThread = new Thread(new ThreadStart(RefreshLayer));
            loadThread.Start();
        }
        /// <summary>
        /// Marks the entity ids whose grid cells overlap pEdges. Already-held polygons are
        /// reconciled against these marks, and the ids still marked are read through ReadRunShapes
        /// into pShps.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CollectCandidates(LayerSettings node, ref IList pShps, EdgeBox pEdges, int filterLevel)
        {
            List<int> ls = new List<int>();
            List<int> lst = new List<int>();
            // Depth 0 has a single cell, numbered 0, that covers the whole extent.
            if (node.Depth == 0)
            {
                ls.Add(0);
            }
            else
            {
                // At depth d the extent is split into 2^d columns and 2^d rows. Their cell sizes
                // are stored in the shared boundsPadX and boundsPadY fields.
                ushort mmi = Convert.ToUInt16(Math.Pow(2, node.Depth));
                ushort smi = mmi;
                boundsPadX = (extent.Xmax - extent.Xmin) / mmi;
                boundsPadY = (extent.Ymax - extent.Ymin) / smi;
                int pos = 0x0, pos1 = 0x0, pos2 = 0x0, pos3 = 0x0;
                // The lower edges are floored by the int cast and the upper edges are rounded up,
                // so partly covered cells are included. For example, extent X 0..100 at depth 2
                // gives 25-wide columns, and view X 30..60 gives pos 1 and pos2 = ceil(2.4) = 3,
                // so columns 1 and 2.
                pos = (int)((pEdges.Xmin - extent.Xmin) / boundsPadX);
                pos1 = (int)((pEdges.Ymin - extent.Ymin) / boundsPadY);
                pos2 = (int)Math.Ceiling(((pEdges.Xmax - extent.Xmin) / boundsPadX));
                pos3 = (int)Math.Ceiling(((pEdges.Ymax - extent.Ymin) / boundsPadY));
                // Clamping keeps the ranges inside 0..2^d. If the view lies wholly outside the
                // extent, a lower bound can pass its upper bound, and the loops then add no cells.
                pos = pos >= 0 ? pos : 0;
                pos1 = pos1 >= 0 ? pos1 : 0;
                pos2 = pos2 <= mmi ? pos2 : mmi;
                pos3 = pos3 <= smi ? pos3 : smi;
                for (int i = pos; i < pos2; i++)
                {
                    for (int j = pos1; j < pos3; j++)
                    {
                        // The +1 and -1 cancel, so cells are numbered column-major as i * rows +
                        // j. At depth 2, column 1 and row 2 give cell 6.
                        int tpos = j + 1 + i * (int)smi - 0x1;
                        ls.Add(tpos);
                    }
                }
            }
            // There is one flag byte per entry in node.Offsets, so every id stored in
            // CellEntityIds must be below Offsets.Count.
            byte[] bIDs = new byte[node.Offsets.Count];              //用于获取显示数组 切记
            for (int k = 0; k < ls.Count; k++)
            {
                // The slot returned by GetImplicitIndex is the index into CellEntityIds. A cell's
                // entities are marked even when several cells list the same id.
                int num = GetImplicitIndex(node.Depth, ls[k]);
                int[] ary = node.CellEntityIds[num];
                for (int i = 0; i < ary.Length; i++)
                    bIDs[ary[i]] = 0x1;
            }
            // pShps is cast to List<XArea> here, so in polygon layers it must hold that list type.
            // A held shape whose id is marked is unmarked so it is not read again. An unmarked one
            // is dropped only if it lies far from the view.
            if (!(pShps == null) && shapeType == ShapeType.Polygon)     // 只有面状要素才有效
            {
                List<XArea> pShpsl = (List<XArea>)pShps;
                for (int i = 0; i < pShpsl.Count; i++)
                {
                    if (bIDs[pShpsl[i].PID] == 0x0)
                    {
                        PointD pt = GetBoxGap(pShpsl[i].MBR, pEdges);
                        // A shape is removed only when both gaps reach the view's size. For a view
                        // 100 wide and 50 tall, a gap of (120, 60) removes it, and a gap of (120,
                        // 10) keeps it.
                        if (pt.Y >= pEdges.Ymax - pEdges.Ymin && pt.X >= pEdges.Xmax - pEdges.Xmin)
                        {
                            pShpsl.RemoveAt(i);
                            // Stepping back makes the element shifted into slot i get checked too.
                            i--;
                        }
                    }
                    else
                    {
                        bIDs[pShpsl[i].PID] = 0x0;
                    }
                }
            }
            // Ids are gathered in ascending order. GroupAddressRuns and ReadRunShapes depend on
            // this, because they walk consecutive records by incrementing the id.
            for (int i = 0; i < bIDs.Length; i++)
            {
                if (bIDs[i] == 1)
                {
                    lst.Add(i);
                }
            }
            // With nothing left to read, pShps keeps only the reconciled shapes already held.
            if (lst.Count == 0x0) return;
            ReadRunShapes(lst, pEdges, ref pShps, node);
        }
        /// <summary>
        /// Builds a LayerSettings for the requested depth and fills it through ReadLayerIndex,
        /// which must set Offsets, CellEntityIds and DataLength before CollectCandidates uses them.
        /// The depth is stored as a byte.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void QueryLevel(EdgeBox pedge, int filterlevel, ref IList pShps)
        {
            LayerSettings node = new LayerSettings();
            node.Depth = (byte)filterlevel;
            ReadLayerIndex(ref node);
            CollectCandidates(node, ref pShps, pedge, filterlevel - 0x1);
        }
        /// <summary>
        /// Splits the sorted ids into runs that can be read with one seek. A run ends when an id's
        /// data offset lies more than blockSize past the run's first offset, not past the previous
        /// record. showIDs must not be empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<AddressRun> GroupAddressRuns(List<int> showIDs, List<uint> address)
        {
            List<AddressRun> blocks = new List<AddressRun>();
            int pos = (int)address[showIDs[0]];
            int left = showIDs[0];
            int i = 1;          //不从0开始，因为之前添加了一次0
            for (; i < showIDs.Count; i++)
            {
                // With blockSize 4096 and offsets 0, 3000 and 5000 for ids 2, 5 and 9, the offset
                // 3000 stays in the run. 5000 exceeds it, so run (0, 2, 5) is closed and a new run
                // starts at 5000 with id 9.
                if (address[showIDs[i]] - pos > blockSize)
                {
                    blocks.Add(new AddressRun(pos, left, showIDs[i - 0x1]));
                    left = showIDs[i];                                                 // 新的part中最左边的id
                    pos = (int)address[showIDs[i]];                                    // 新的part的偏移量
                }
            }
            // After the loop, i equals showIDs.Count, so this closes the last open run with the
            // last id.
            blocks.Add(new AddressRun(pos, left, showIDs[i - 0x1]));
            return blocks;
        }
        /// <summary>
        /// Reads each run from its offset in one buffer of at most blockSize bytes and walks its
        /// records from the run's first id. Polygon and polyline records in the run are decoded if
        /// their box meets showBox, whether or not they were marked. Point records are decoded only
        /// when marked in bIDs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadRunShapes(List<int> showIDs, EdgeBox showBox, ref IList pShps, LayerSettings levelSettings)
        {
            List<AddressRun> blocks = GroupAddressRuns(showIDs, levelSettings.Offsets);
            IList pShps1 = NewMyType();
            byte[] btShape = new byte[1];
            try
            {
                btShape = new byte[1];
                byte[] bIDs = new byte[levelSettings.Offsets.Count];
                int blockpos = 0;                                                   // 当前part的偏移量
                for (int i = 0; i < showIDs.Count; i++) bIDs[showIDs[i]] = 1;
                int showidpos = showIDs[0];
                // bodypos is the byte budget still allowed to be read. It starts at the level's
                // DataLength and is recomputed from the stream position relative to the first
                // run's offset.
                int bodypos = levelSettings.DataLength;
                int prvpos = blocks[0].Offset;
                bool full = false;
                // The outer loop ends when every run is handled or when full is set after enough
                // shapes are decoded.
                for (int i = 0; i < blocks.Count && !full; i++)
                {
                    int v = 0;
                    blockpos = blocks[i].Offset;
                    showidpos = blocks[i].FirstId;
                    dataStream.Seek(blockpos, SeekOrigin.Begin);
                    if (bodypos > blockSize)                           // .shp文件中body的MaxLength(测试) 合理选择的情况不会触发该if
                    {
                        btShape = dataReader.ReadBytes((int)blockSize);
                        bodypos = bodypos - (int)blockSize;
                    }
                    else
                    {
                        btShape = dataReader.ReadBytes(bodypos);
                        bodypos = 0x0;
                    }
                    // More than 4 bytes must remain for a record's length field to be read from
                    // the buffer.
                    while ((btShape.Length - v) > 0x4)
                    {
                        // Once the id passes the run's last id, the rest of the buffer belongs to
                        // records outside this run.
                        if (showidpos > blocks[i].LastId) break;           // 切换到下一个part中
                        if ((shapeType == ShapeType.Polygon || shapeType == ShapeType.PolyLine))
                        {
                            UInt32 uiLength1 = BitConverter.ToUInt32(btShape, v);
                            // A record that runs past the end of the buffer is read again straight
                            // from the stream after its 4-byte length. The check above first keeps
                            // that read inside the file. After decoding it, the loop moves to the
                            // next run.
                            if ((btShape.Length - v) < uiLength1)
                            {
                                if (uiLength1 > dataReader.BaseStream.Length - ((long)v + blockpos + 4))
                                    throw new InvalidDataException("Shape record length is outside the data file.");
                                dataStream.Seek(v + blockpos + 4, SeekOrigin.Begin);           // 前4个字节为Structure Lenth
                                dataReader.ReadBytes((int)uiLength1);
                                dataReader.BaseStream.Seek(v + blockpos + 4, SeekOrigin.Begin);
                                btShape = dataReader.ReadBytes((int)uiLength1);
                                v = 0;
                                if (shapeType == ShapeType.Polygon)
                                {
                                    ReadPolygon(btShape, showidpos, ref v, showBox, ref pShps1);      // 面状元素
                                }
                                else if (shapeType == ShapeType.PolyLine)
                                {
                                    ReadPolyline(btShape, showidpos, ref v, showBox, ref pShps1);     // 线状元素
                                }
                                bodypos = (int)(levelSettings.DataLength - (dataStream.Position - prvpos));
                                break;
                            }
                            // lastpos keeps the record start so a record outside the view can be
                            // skipped by jumping lastpos + uiLength1 bytes.
                            int lastpos = v;
                            v = v + 4;
                            // The id is advanced before decoding, so the decoder is passed
                            // showidpos - 1, the id of the record being read.
                            showidpos++;
                            if (shapeType == ShapeType.Polygon)
                            {
                                bool bl = ReadPolygon(btShape, showidpos - 0x1, ref v, showBox, ref pShps1); // 面状元素
                                if (!bl) { v = lastpos + (int)uiLength1; continue; }                      // 新geo不在显示区中 则不作其他处理
                            }
                            else if (shapeType == ShapeType.PolyLine)
                            {
                                bool bl = ReadPolyline(btShape, showidpos - 0x1, ref v, showBox, ref pShps1); // 线状元素
                                if (!bl) { v = lastpos + (int)uiLength1; continue; }
                            }
                        } 
                        else if (shapeType == ShapeType.Point)                                    // 点状
                        {
                            if (bIDs[showidpos] == 0x0) { v = v + 24; showidpos++; continue; }     // 显示位置位为0 跳过
                            ReadPoint(btShape, ref v, ref pShps1);                                 // 点
                            showidpos++;
                        }
                        // Reading stops once the number of decoded shapes equals the number of
                        // requested ids.
                        if (pShps1.Count == showIDs.Count) { full = true; break; }
                        bodypos = (int)(levelSettings.DataLength - (dataStream.Position - prvpos));
                    }
                }
                // Shapes are first gathered in pShps1 and only then appended to the caller's list.
                foreach (var geo in pShps1) pShps.Add(geo);
            }
            catch (Exception)
            {
                // On any exception, the shapes decoded so far are still appended and the exception
                // is not rethrown. A bad record therefore shortens the result instead of failing
                // the query.
                if (pShps1 != null)
                {
                    foreach (var geo in pShps1) pShps.Add(geo);
                }
            }
        }
        /// <summary>
        /// Decodes a 24-byte point record at offset and moves offset past it. There is no view
        /// test, so it always adds the point and returns true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ReadPoint(byte[] buffer, ref int offset, ref IList pShps)
        {
            XPoint pPot = new XPoint();
            pPot.EntityID = BitConverter.ToInt32(buffer, offset);
            offset = offset + 0x4; 
            double xCoord = BitConverter.ToDouble(buffer, offset);
            offset = offset + 0x8;
            double yCoord = BitConverter.ToDouble(buffer, offset);
            offset = offset + 0x8;
            float height = BitConverter.ToSingle(buffer, offset);
            offset = offset + 0x4;
            pPot.Coord = new XCoord(xCoord, yCoord, height);
            pShps.Add(pPot);
            return true;
        }
        /// <summary>
        /// Decodes one polygon as a single island: an outer ring, then inner rings from the parts.
        /// Layout: a 4-byte id, a 32-byte box, an Int16 point count with points, then an Int16 part
        /// count. Each part has its own box, count and points. It returns false without adding
        /// anything when the box lies beyond pEdges. In that case offset has moved only 36 bytes
        /// into the record.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ReadPolygon(byte[] buffer, int pid, ref int offset, EdgeBox pEdges, ref IList pShps)
        {
            int EntityID = BitConverter.ToInt32(buffer, offset);
            offset = offset + 0x4;
            XArea Are = new XArea();
            Are.Islands = new List<XIsland>();
            Are.EntityID = EntityID;
            Are.PID = pid;
            XIsland XIs = new XIsland();
            //创建图斑   
            Are.MBR.Xmin = BitConverter.ToDouble(buffer, offset);
            offset = offset + 0x8;
            Are.MBR.Ymin = BitConverter.ToDouble(buffer, offset);
            offset = offset + 0x8;
            Are.MBR.Xmax = BitConverter.ToDouble(buffer, offset);
            offset = offset + 0x8;
            Are.MBR.Ymax = BitConverter.ToDouble(buffer, offset);
            offset = offset + 0x8;
            if (pEdges.IsBeyond(Are.MBR)) return false;
            // Compressed coordinates are deltas from the box centre. A box with X from 10 to 20
            // gives centre 15, and a stored Int16 of 5000 then decodes to 15 + 5000 / 1e10.
            double xOffset = (Are.MBR.Xmax + Are.MBR.Xmin) / 2;
            double yOffset = (Are.MBR.Ymax + Are.MBR.Ymin) / 2;
            byte ss = 0x0;
            int Xnb = 0x0;
            int Ynb = 0x0;
            XIs.MBR = Are.MBR;
            // A negative count read from this Int16 leaves the loop empty.
            Int16 iNumPoints = BitConverter.ToInt16(buffer, offset);
            offset = offset + 0x2;
            //点的处理   
            for (int i = 0; i < iNumPoints; i++)
            {
                XCoord pCoord = new XCoord(); 
                ss = buffer[offset];
                offset = offset + 0x1;
                // Bits 3-4 of the flag byte choose the X width and bits 1-2 the Y width. For
                // example, 0x0A gives Xnb 1 and Ynb 1, so both are Int32 deltas. A code of 0 means
                // an Int16 delta, and codes 2 and 3 mean an absolute double with no centre added.
                Xnb = (ss & 0x18) >> 0x3;
                Ynb = (ss & 0x6) >> 0x1;
                if (Xnb == 0x0)
                {
                    pCoord.X = BitConverter.ToInt16(buffer, offset) / 1e10 + xOffset;
                    offset = offset + 0x2;
                }
                else if (Xnb == 0x1)
                {
                    pCoord.X = BitConverter.ToInt32(buffer, offset) / 1e10 + xOffset;
                    offset = offset + 0x4;
                }
                else
                {
                    pCoord.X = BitConverter.ToDouble(buffer, offset);
                    offset = offset + 0x8;
                }
                if (Ynb == 0x0)
                {
                    pCoord.Y = BitConverter.ToInt16(buffer, offset) / 1e10 + yOffset;
                    offset = offset + 0x2;
                }
                else if (Ynb == 0x1)
                {
                    pCoord.Y = BitConverter.ToInt32(buffer, offset) / 1e10 + yOffset;
                    offset = offset + 0x4;
                }
                else
                {
                    pCoord.Y = BitConverter.ToDouble(buffer, offset);
                    offset = offset + 0x8;
                }
                XIs.OutRing.Add(pCoord);
            }
            Int16 iNumParts = BitConverter.ToInt16(buffer, offset);
            offset = offset + 0x2;
            for (int i = 0; i < iNumParts; i++)
            {
                XPart Prt = new XPart();
                Prt.MBR.Xmin = BitConverter.ToDouble(buffer, offset);
                offset = offset + 0x8;
                Prt.MBR.Ymin = BitConverter.ToDouble(buffer, offset);
                offset = offset + 0x8;
                Prt.MBR.Xmax = BitConverter.ToDouble(buffer, offset);
                offset = offset + 0x8;
                Prt.MBR.Ymax = BitConverter.ToDouble(buffer, offset);
                offset = offset + 0x8;
                // Each inner ring uses its own part box centre as the delta reference, not the
                // polygon's.
                xOffset = (Prt.MBR.Xmax + Prt.MBR.Xmin) / 2;
                yOffset = (Prt.MBR.Ymax + Prt.MBR.Ymin) / 2;
                iNumPoints = BitConverter.ToInt16(buffer, offset);
                offset = offset + 0x2;
                //点的处理   
                for (int j = 0; j < iNumPoints; j++)
                {
                    XCoord pCoord = new XCoord();
                    ss = buffer[offset];
                    offset = offset + 0x1;
                    Xnb = (ss & 0x18) >> 0x3;
                    Ynb = (ss & 0x6) >> 0x1;
                    if (Xnb == 0x0)
                    {
                        pCoord.X = BitConverter.ToInt16(buffer, offset) / 1e10 + xOffset;
                        offset = offset + 0x2;
                    }
                    else if (Xnb == 0x1)
                    {
                        pCoord.X = BitConverter.ToInt32(buffer, offset) / 1e10 + xOffset;
                        offset = offset + 0x4;
                    }
                    else
                    {
                        pCoord.X = BitConverter.ToDouble(buffer, offset);
                        offset = offset + 0x8;
                    }
                    if (Ynb == 0x0)
                    {
                        pCoord.Y = BitConverter.ToInt16(buffer, offset) / 1e10 + yOffset;
                        offset = offset + 0x2;
                    }
                    else if (Ynb == 0x1)
                    {
                        pCoord.Y = BitConverter.ToInt32(buffer, offset) / 1e10 + yOffset;
                        offset = offset + 0x4;
                    }
                    else
                    {
                        pCoord.Y = BitConverter.ToDouble(buffer, offset);
                        offset = offset + 0x8;
                    }
                    Prt.Points.Add(pCoord);
                }
                // Parts become the island's inner rings. The polygon's own points form the outer
                // ring.
                XIs.InRings.Add(Prt);
            }
            Are.Islands.Add(XIs);
            pShps.Add(Are);
            return true;
        }
        /// <summary>
        /// Reads one flag byte and then a delta. 0xFF means a zero delta, 6-254 an Int16 scaled by
        /// 1e-11, 2-5 an Int32 scaled by 1e-11, and 0-1 a raw double. Every case adds xOffset, and
        /// the sum becomes the new xOffset, so successive calls form a running chain. For example,
        /// with xOffset 100, flag 6 and stored 2000, the result is 100.00000002, which is also the
        /// next reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadDoubleDelta(byte[] buffer, ref int offset, ref double retDouble, ref double xOffset)
        {
            byte SB = buffer[offset++];
            // 0xFF is tested first because it would otherwise fall into the Int16 branch.
            if (SB == 0xff) retDouble = 0.0;
            else if (SB >= 0x6)
            {
                retDouble = BitConverter.ToInt16(buffer, offset);
                offset += 0x2;
                retDouble /= 1e11;
            }
            else if (SB >= 0x2)
            {
                retDouble = BitConverter.ToInt32(buffer, offset);
                offset += 0x4;
                retDouble /= 1e11;
            }
            else
            {
                retDouble = BitConverter.ToDouble(buffer, offset);
                offset += 0x8;
            }
            retDouble = retDouble + xOffset;
            xOffset = retDouble;
        }

        /// <summary>
        /// Works like ReadDoubleDelta but with other flag codes. 0 means a zero delta, 1 an Int16,
        /// 2 an Int32, and any other value a double narrowed to float. The result is accumulated
        /// into xOffset.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadSingleDelta(byte[] buffer, ref int offset, ref float retFloat, ref float xOffset)
        {
            byte SB = buffer[offset++];
            if (SB == 0x0) retFloat = 0.0f;
            else if (SB == 0x1)
            {
                retFloat = BitConverter.ToInt16(buffer, offset);
                offset += 0x2;
                retFloat /= 1e11f;
            }
            else if (SB == 0x2)
            {
                retFloat = BitConverter.ToInt32(buffer, offset);
                offset += 0x4;
                retFloat /= 1e11f;
            }
            else
            {
                retFloat = (float)BitConverter.ToDouble(buffer, offset);
                offset += 0x8;
            }
            retFloat = retFloat + xOffset;
            xOffset = retFloat;
        }

        /// <summary>
        /// Decodes one polyline as a single part, using the same per-point flag byte and
        /// centre-delta scheme as ReadPolygon. Here the point count is an unsigned 16-bit value, 0
        /// to 65535. It returns false and adds nothing when the box lies beyond pEdges.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ReadPolyline(byte[] buffer, int pid, ref int offset, EdgeBox pEdges, ref IList pShps)
        {
            int EntityID = BitConverter.ToInt32(buffer, offset);
            offset = offset + 0x4;
            XLine Lne = new XLine();
            Lne.Parts = new List<XPart>();
            Lne.EntityID = EntityID;
            Lne.PID = pid;
            int Xnb = 0x0;
            int Ynb = 0x0;
            double xOffset = 0;                                  // 压缩解析Start
            double yOffset = 0;
            byte ss = 0x0;
            XPart Prt = new XPart();
            Lne.MBR.Xmin = BitConverter.ToDouble(buffer, offset);
            offset = offset + 0x8;
            Lne.MBR.Ymin = BitConverter.ToDouble(buffer, offset);
            offset = offset + 0x8;
            Lne.MBR.Xmax = BitConverter.ToDouble(buffer, offset);
            offset = offset + 0x8;
            Lne.MBR.Ymax = BitConverter.ToDouble(buffer, offset);
            offset = offset + 0x8;
            if (pEdges.IsBeyond(Lne.MBR)) return false;
            xOffset = (Lne.MBR.Xmax + Lne.MBR.Xmin) / 2;
            yOffset = (Lne.MBR.Ymax + Lne.MBR.Ymin) / 2;              // 压缩解析End
            Prt.MBR = Lne.MBR;
            Int32 iNumPoints = BitConverter.ToUInt16(buffer, offset);
            offset = offset + 0x2;
            //点的处理   
            for (int i = 0; i < iNumPoints; i++)
            {
                ss = buffer[offset];
                offset = offset + 0x1;
                Xnb = (ss & 0x18) >> 0x3;
                Ynb = (ss & 0x6) >> 0x1;
                XCoord temp = new XCoord();
                if (Xnb == 0x0)
                {
                    temp.X = BitConverter.ToInt16(buffer, offset) / 1e10 + xOffset;
                    offset = offset + 0x2;
                }
                else if (Xnb == 0x1)
                {
                    temp.X = BitConverter.ToInt32(buffer, offset) / 1e10 + xOffset;
                    offset = offset + 0x4;
                }
                else
                {
                    temp.X = BitConverter.ToDouble(buffer, offset);
                    offset = offset + 0x8;
                }
                if (Ynb == 0x0)
                {
                    temp.Y = BitConverter.ToInt16(buffer, offset) / 1e10 + yOffset;
                    offset = offset + 0x2;
                }
                else if (Ynb == 0x1)
                {
                    temp.Y = BitConverter.ToInt32(buffer, offset) / 1e10 + yOffset;
                    offset = offset + 0x4;
                }
                else
                {
                    temp.Y = BitConverter.ToDouble(buffer, offset);
                    offset = offset + 0x8;
                }
                Prt.Points.Add(temp);
            }
            Lne.Parts.Add(Prt);
            Lne.MBR = Prt.MBR;
            pShps.Add(Lne);
            return true;
        }
        /// <summary>
        /// Reads the same 24-byte layout as ReadPoint but sets the coordinate fields one by one.
        /// pEdges is not consulted, and the method always returns true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ReadMeasuredPoint(byte[] buffer, ref int offset, EdgeBox pEdges, ref IList pShps)
        {
            XPoint pPot = new XPoint();
            pPot.EntityID = BitConverter.ToInt32(buffer, offset);
            offset = offset + 0x4;
            pPot.Coord.X = BitConverter.ToDouble(buffer, offset);
            offset = offset + 0x8;
            pPot.Coord.Y = BitConverter.ToDouble(buffer, offset);
            offset = offset + 0x8;
            pPot.Coord.Elevation = BitConverter.ToSingle(buffer, offset);
            offset = offset + 0x4;
            pShps.Add(pPot);
            return true;
        }
        /// <summary>
        /// Chooses a level from 0 to 4 from how many view-pixel spans fit across the layer extent.
        /// The axis depends on whether the view is taller relative to its width than the screen is.
        /// The ratio bands are: above 4000 gives 4, above 2500 gives 3, above 1000 gives 2, above
        /// 300 gives 1, and otherwise 0. For example, an extent 1000 units wide at 1 unit per pixel
        /// gives a ratio of 1000 and level 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        byte ComputeDetailLevel(EdgeBox edge, Rectangle screensize)
        {
            double proct = screensize.Width * 1.0 / screensize.Height;           // 显示区 矩形屏幕框 宽高比
            double x_Span = 0, y_Span = 0;
            if ((edge.Ymax - edge.Ymin) / (edge.Xmax - edge.Xmin) > proct)
            {
                x_Span = (edge.Ymax - edge.Ymin) / screensize.Width;             // 一个像元代表实际多少单位
                y_Span = extent.Xmax - extent.Xmin;                             // 实体文件本身所有实体所占有地理区域MBR值
            }
            else
            {
                x_Span = (edge.Xmax - edge.Xmin) / screensize.Height;
                y_Span = extent.Ymax - extent.Ymin;
            }
            if (y_Span / x_Span > 4000) return 0x4;                            // 最大限度
            if (y_Span / x_Span > 2500 && y_Span / x_Span <= 4000) return 0x3;
            if (y_Span / x_Span > 1000 && y_Span / x_Span <= 2500) return 0x2;
            if (y_Span / x_Span > 300 && y_Span / x_Span <= 1000) return 0x1;
            if (y_Span / x_Span <= 300) return 0x0;                          
            // This is reached only when the ratio is NaN, because every comparison above is then
            // false.
            return 0x0;
        }
        ///<summary>
        ///取得已有表除项目Table外的所有表
        ///<summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetTableExceptProTable(ref List<DataTable> liTables, ref List<string> liCraetText)
        {
            // When the connection is closed or broken, it is reopened and command is replaced by a
            // new unbound command, which the next check binds to the connection.
            if (connection.State == ConnectionState.Broken || connection.State == ConnectionState.Closed)
            {
                this.connection.Open();
                command = new SQLiteCommand();
            }
            if (command.Connection == null)
                command.Connection = connection;
            command.CommandText = @"SELECT name FROM sqlite_master where type='table' ";
            reader = command.ExecuteReader();
            string strTable = "";
            liTables = new List<DataTable>();
            liCraetText = new List<string>();
            List<string> lisqlTables = new List<string>();
            while (reader.Read())
            {
                strTable = reader.GetValue(0).ToString();
                // The comparison is exact and case-sensitive, so only a table named exactly
                // "project" is left out.
                if (strTable != "project")
                    lisqlTables.Add(strTable);
            }
            reader.Close();
            #region 复制拉伸配置表
            if (lisqlTables.Count != 0)
            {
                foreach (string strValue in lisqlTables)
                {
                    // The name is wrapped in brackets with any "]" doubled, so a name containing
                    // brackets still reads as one identifier. The whole table is loaded into a
                    // DataTable of the same name.
                    SQLiteDataAdapter sda = new SQLiteDataAdapter("select * from [" + strValue.Replace("]", "]]") + "]", this.connection);
                    DataTable dt = new DataTable();
                    dt.TableName = strValue;
                    sda.Fill(dt);
                    sda.Dispose();
                    liTables.Add(dt);
                    // The CREATE statement is fetched with a bound parameter. Each entry of
                    // liCraetText pairs by index with the entry of liTables at the same position,
                    // as AddCustermizeTable expects.
                    string strCreateTa = "SELECT sql FROM sqlite_master where type='table' and name = @name";
                    command.CommandText = strCreateTa;
                    command.Parameters.Clear();
                    command.Parameters.AddWithValue("@name", strValue);
                    reader = command.ExecuteReader();
                    reader.Read();
                    string strCreateTable = reader.GetValue(0).ToString();
                    reader.Close();
                    command.Parameters.Clear();
                    liCraetText.Add(strCreateTable);
                }
            }
            #endregion
        }
        ///<summary>
        ///添加定制表到数据中
        ///<summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddCustermizeTable(List<DataTable> liDTs, List<string> liCreateText)
        {
            // For each table, runs its CREATE text and then inserts every row, committing table by
            // table. liCreateText must have an entry at each index of liDTs. Values are bound by
            // position: three columns give "INSERT INTO [t] VALUES(@p0,@p1,@p2);".
            if (connection.State == ConnectionState.Broken || connection.State == ConnectionState.Closed)
            {
                this.connection.Open();
                command = new SQLiteCommand();
            }
            if (command.Connection == null)
                command.Connection = connection;
            #region 添加拉伸配置表
            string stringSQLCommand = "";
            for (int i = 0; i < liDTs.Count; i++)
            {
                transaction = connection.BeginTransaction();
                command.CommandText = liCreateText[i];
                command.ExecuteNonQuery();
                for (int j = 0; j < liDTs[i].Rows.Count; j++)
                {
                    stringSQLCommand = "";
                    stringSQLCommand = "INSERT INTO [" + liDTs[i].TableName.Replace("]", "]]") + "] VALUES(@p0";
                    // Parameters are cleared per row because the same command object is reused for
                    // every insert.
                    command.Parameters.Clear();
                    command.Parameters.AddWithValue("@p0", liDTs[i].Rows[j][0]);
                    for (int cj = 1; cj < liDTs[i].Columns.Count; cj++)
                    {
                        stringSQLCommand = stringSQLCommand + ",@p" + cj;
                        command.Parameters.AddWithValue("@p" + cj, liDTs[i].Rows[j][cj]);
                    }
                    stringSQLCommand = stringSQLCommand + ");";
                    command.CommandText = stringSQLCommand;
                    command.ExecuteNonQuery();
                }
                command.Parameters.Clear();
                transaction.Commit();
            }
            // The connection is closed after all tables, so later calls reopen it through their
            // state checks.
            connection.Close();
            #endregion
        }
        /// <summary>
        /// Opens the side database if needed and replaces edgeBoxes with every box in idIndex, in
        /// row order. The connection string is built from auxFilePath plus ".sfp" and uses pooling.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadEdgeBoxes()
        {
            edgeBoxes = new List<EdgeBox>(0x5);
            if (command == null)
                command = new SQLiteCommand();
            if (connection == null)            //若存在连接池的情况下还重新连接则会引发两次访问统一数据库的异常（数据库已经部分连接）
            {
                connection = new SQLiteConnection();
                connection.ConnectionString = @"data source=" + auxFilePath + ".sfp" + @";pooling=true;max pool size=32767;Synchronous=Off;busy_timeout=5000";           // 保持connection对象不为null 这样在close后 open的消耗会降到最低(所以尽量避免db的重复打开建立connection)
                connection.Open();
            }
            if (connection.State == ConnectionState.Broken || connection.State == ConnectionState.Closed)
                connection.Open();
            if (command.Connection != connection)
                command.Connection = connection;
            string QueryString = "SELECT xmin,ymin,xmax,ymax FROM idIndex";
            command.CommandText = QueryString;
            SQLiteDataReader msql = command.ExecuteReader();
            while (msql.Read())
            {
                EdgeBox edge = new EdgeBox();
                // The (double) unboxing casts need each column value to come back as a double. Any
                // other stored type throws InvalidCastException.
                edge.Xmin = (double)msql.GetValue(0x0);
                edge.Ymin = (double)msql.GetValue(0x1);
                edge.Xmax = (double)msql.GetValue(0x2);
                edge.Ymax = (double)msql.GetValue(0x3);
                edgeBoxes.Add(edge);
            }
            msql.Close();
            connection.Clone();
        }
        /// <summary>
        /// Maps a field type to the name stored for it. Any type not listed here becomes "blob".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string FieldTypeName(FieldType type)
        {
            if (type == FieldType.Date) return "date";
            if (type == FieldType.Double) return "double";
            if (type == FieldType.Integer) return "int";
            if (type == FieldType.Menu) return "menu";
            if (type == FieldType.Text) return "text";
            if (type == FieldType.Time) return "time";
            else return "blob";
        }
        /// <summary>
        /// Reverses FieldTypeName. Unknown names, including "blob", become Text, so a type written
        /// as "blob" is read back as Text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private FieldType ParseFieldType(string type)
        {
            if (type == "date") return FieldType.Date;
            if (type == "double") return FieldType.Double;
            if (type == "int") return FieldType.Integer;
            if (type == "menu") return FieldType.Menu;
            if (type == "text") return FieldType.Text;
            if (type == "time") return FieldType.Time;
            else return FieldType.Text;
        }
    }
}
