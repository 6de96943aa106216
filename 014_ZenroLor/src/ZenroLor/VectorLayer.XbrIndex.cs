/*
 * Builds and reads a five-level grid index for a vector layer's coordinate file. XBR_AddEntity
 * appends each point to per-level temporary data streams, using cell grids of 16, 8, 4, 2 and 1
 * cells a side and recording in which cell each record lies. WriteFieldInformation finishes a
 * build: it writes the field header, stores per-level bounding boxes in SQLite and reserves an
 * index header. It then reorders each level through MergeFile and the two lookup tables, copies
 * the levels into the coordinate file, and writes offsets and per-cell lists through WriteIndex
 * and WriteSecondaryIndex. On the reading side, OpenReadOnlyFile parses the headers,
 * ReadLayerIndex loads one level from the index header, and UpdateViewExtent picks a level and
 * rotates three entity collections before loading starts.
 */
namespace ZenroLor
{
	using System;
	using System.Collections.Generic;
	using System.Data.SQLite;
	using System.IO;
	using System.Text;
	using System.Drawing;
	using System.Drawing.Imaging;
	public partial class VectorLayer
	{
		#region 基础数据存储操作
		/// <summary>
		/// Writes one part record: a uint total length, entity id, four MBR doubles, a ushort point
		/// count (so at most 65535 points) and the coordinates. The length is counted from the
		/// stream's Length, so the writer must be at the end of the stream on entry.
		/// </summary>
		private void WriteXPart(BinaryWriter partWriter, XPart xPart)
		{
			// Start of the record; the length slot written next is patched once the record size is
			// known.
			uint startPosition = (uint)partWriter.BaseStream.Position;
			partWriter.Write(0u); //长度占位，写完后回填
			partWriter.Write(this.entityCount);
			partWriter.Write(xPart.MBR.Xmin);
			partWriter.Write(xPart.MBR.Ymin);
			partWriter.Write(xPart.MBR.Xmax);
			partWriter.Write(xPart.MBR.Ymax);
			// The MBR centre is passed by reference to WriteCoord for every point, so each call
			// can read and update it.
			double centerX = (xPart.MBR.Xmax + xPart.MBR.Xmin) / 2d;
			double centerY = (xPart.MBR.Ymax + xPart.MBR.Ymin) / 2d;
			partWriter.Write((ushort)xPart.Points.Count);
			foreach (XCoord item in xPart.Points)
				this.WriteCoord(partWriter, item, ref centerX, ref centerY);
			// Includes the 4-byte length slot itself, which is why MergeFile copies length minus 4
			// bytes after reading it.
			uint partLength = (uint)partWriter.BaseStream.Length - startPosition;
			// The stream is at its end, so stepping back partLength bytes lands on the
			// placeholder.
			partWriter.BaseStream.Seek(-(long)partLength, SeekOrigin.Current);
			partWriter.Write(partLength);
			// Returns to the end so the next record is appended.
			partWriter.BaseStream.Seek(0, SeekOrigin.End);
		}
		/// <summary>
		/// Adds one point to every level whose density limit allows it, then stores its attributes.
		/// Level 0 keeps every point; levels 1 to 4 drop a point when its fine cell already holds
		/// three.
		/// </summary>
		public void XBR_AddEntity(XPoint newPoint, List<string> liProperties)
		{
			if (this.dataStream == null)
				throw new Exception(Localization.ProcessMemoryHelper.DecryptString(332));
			double extentWidth = this.extent.Xmax - this.extent.Xmin;
			double extentHeight = this.extent.Ymax - this.extent.Ymin;
			// Level 0 uses a 16 x 16 grid, and each later level halves the side: 16, 8, 4, 2, 1.
			int columnCount = 16;
			int rowCount = columnCount;
			// Lazily builds four density grids of byte counters, one per level 1 to 4, with sides
			// 160, 80, 40 and 20.
			if (this.byteBlocks == null)
			{
				this.byteBlocks = new List<byte>[4];
				int gridSize = columnCount * 10;
				for (int i = 0; i < 4; i++)
				{
					this.byteBlocks[i] = new List<byte>();
					for (int j = 0; j < gridSize * gridSize; j++)
						this.byteBlocks[i].Add(0);
					gridSize /= 2;
				}
			}
			for (int layer = 0; layer < 5; layer++)
			{
				BinaryWriter layerWriter = this.dataWriters[layer];
				double cellWidth = extentWidth / columnCount;
				double cellHeight = extentHeight / rowCount;
				// Example: with extent width 1600 and 16 columns, cellWidth is 100, so X = Xmin +
				// 350 gives column 3.
				int column = (int)((newPoint.Coord.X - this.extent.Xmin) / cellWidth);
				int row = (int)((newPoint.Coord.Y - this.extent.Ymin) / cellHeight);
				// A point exactly on Xmax or Ymax would fall one past the last cell; it is clamped
				// into the last row or column.
				column = column >= columnCount ? columnCount - 1 : column;
				row = row >= rowCount ? rowCount - 1 : row;
				// Cells are numbered column-major: column 3, row 5 on the 16-row grid gives 5 + 3
				// * 16 = 53.
				int cellIndex = row + column * rowCount;
				if (layer != 0)
				{
					//细分网格内点数过多时，该层不再记录此点
					int fineRowCount = rowCount * 10;
					// The fine grid splits each cell ten ways per axis, so an 8-row level is
					// tracked on an 80-row fine grid.
					int fineColumn = (int)((newPoint.Coord.X - this.extent.Xmin) / (cellWidth / 10d));
					int fineRow = (int)((newPoint.Coord.Y - this.extent.Ymin) / (cellHeight / 10d));
					int fineIndex = fineRow + fineColumn * fineRowCount;
					if (this.byteBlocks[layer - 1][fineIndex] >= 3)
					{
						// The grid must still halve when the level is skipped, or the next level
						// would use the wrong cell size.
						columnCount = rowCount = rowCount / 2;
						continue;
					}
					this.byteBlocks[layer - 1][fineIndex]++;
				}
				// Records where this level's copy starts in its temporary stream; MergeFile later
				// seeks to it.
				this.offsetLists[layer].Add((uint)this.dataStreams[layer].Position);
				if (this.partIndexLists[layer][cellIndex] == null)
					this.partIndexLists[layer][cellIndex] = new List<int>();
				// indexMap gives the point its sequential number within this level, which is what
				// the cell lists and MergeFile use, not the entity id.
				this.partIndexLists[layer][cellIndex].Add(this.indexMap[layer]);
				if (layer != 0)
				{
					EdgeBox layerBox = this.edgeBoxes[layer];
					// The first entity seeds the box with its own coordinates, so the box never
					// starts from a default value.
					if (this.entityCount == 0)
					{
						layerBox.Xmin = layerBox.Xmax = newPoint.Coord.X;
						layerBox.Ymin = layerBox.Ymax = newPoint.Coord.Y;
					}
					else
					{
						layerBox.Xmin = Math.Min(layerBox.Xmin, newPoint.Coord.X);
						layerBox.Ymin = Math.Min(layerBox.Ymin, newPoint.Coord.Y);
						layerBox.Xmax = Math.Max(layerBox.Xmax, newPoint.Coord.X);
						layerBox.Ymax = Math.Max(layerBox.Ymax, newPoint.Coord.Y);
					}
					// Written back because the box is read into a local copy above.
					this.edgeBoxes[layer] = layerBox;
				}
				// Each point record is an int id plus three doubles, 28 bytes, matching the fixed
				// copy size in MergeFile.
				layerWriter.Write(this.entityCount);
				layerWriter.Write(newPoint.Coord.X);
				layerWriter.Write(newPoint.Coord.Y);
				layerWriter.Write(newPoint.Coord.Elevation);
				this.indexMap[layer]++;
				columnCount = rowCount = rowCount / 2;
			}
			// The entity id is the running count, so ids run 0, 1, 2 in insertion order.
			newPoint.EntityID = this.entityCount;
			this.InsertEntity(newPoint.EntityID, liProperties, 0d, 0d);
			this.entityCount++;
		}
		/// <summary>
		/// Completes a build. The order is fixed: field header, bounding boxes, reserved index
		/// header, merge of levels 4 down to 0, copy into the coordinate file, then offset and cell
		/// indexes. The temporary level files are deleted along the way.
		/// </summary>
		private void WriteFieldInformation()
		{
			this.coordWriter.Write(this.entityCount);
			this.coordWriter.Write(this.fieldNames.Count);
			for (int i = 0; i < this.fieldNames.Count; i++)
			{
				String tempFieldName = this.fieldNames[i];
				// Pads with spaces until the name takes 50 bytes in Encoding.Default, so
				// multi-byte characters count by their byte size, not their char count.
				while (Encoding.Default.GetByteCount(tempFieldName) < 50)
				{
					tempFieldName = tempFieldName + ' ';
				} //保证字段名是固定长度的，其实默认不到50位的字段名存储已经用空格填充了
				this.coordWriter.Write(tempFieldName.ToCharArray()); //写入50字节的字段名
				this.coordWriter.Write(this.fieldLengths[i]); //写入定长长度
				this.coordWriter.Write((byte)this.fieldTypes[i]); //写入类型
			}
            // Reopens the connection when it is broken or closed and creates a fresh command,
            // which is then bound to the connection below.
            if(this.connection.State==System.Data.ConnectionState.Broken|| this.connection.State == System.Data.ConnectionState.Closed)
            {
                this.connection.Open();
                this.command = new SQLiteCommand();
            }
            if(this.command.Connection==null)
                this.command.Connection = this.connection;
			int z_valueIndex = 0;
			// Reverses the list in place, so the box of the last level in the list is stored with
			// zValue 0.
			this.edgeBoxes.Reverse();
			foreach (EdgeBox item in this.edgeBoxes)
			{
				String sqlEngine = "";
				sqlEngine += "insert into quaternary_divide values(@zValue";
				sqlEngine += ",@xmin";
				sqlEngine += ",@ymin";
				sqlEngine += ",@xmax";
				sqlEngine += ",@ymax)";
				this.command.CommandText = sqlEngine;
				this.command.Parameters.Clear();
				this.command.Parameters.AddWithValue("@zValue", z_valueIndex);
				this.command.Parameters.AddWithValue("@xmin", item.Xmin);
				this.command.Parameters.AddWithValue("@ymin", item.Ymin);
				this.command.Parameters.AddWithValue("@xmax", item.Xmax);
				this.command.Parameters.AddWithValue("@ymax", item.Ymax);
				this.command.ExecuteNonQuery();
				z_valueIndex++;
			}
			// Reserves 27 zero ints (108 bytes) for the index header: 5 × 12 bytes of primary
			// slots (offset, length, data length), 5 × 8 bytes of cell-list slots, and 8 bytes for
			// the entity offset table at byte 100.
			this.indexWriter.Write(0);
			this.indexWriter.Write(0);
			this.indexWriter.Write(0);
			this.indexWriter.Write(0);
			this.indexWriter.Write(0);
			this.indexWriter.Write(0);
			this.indexWriter.Write(0);
			this.indexWriter.Write(0);
			this.indexWriter.Write(0);
			this.indexWriter.Write(0);
			this.indexWriter.Write(0);
			this.indexWriter.Write(0);
			this.indexWriter.Write(0);
			this.indexWriter.Write(0);
			this.indexWriter.Write(0);
			this.indexWriter.Write(0);
			this.indexWriter.Write(0);
			this.indexWriter.Write(0);
			this.indexWriter.Write(0);
			this.indexWriter.Write(0);
			this.indexWriter.Write(0);
			this.indexWriter.Write(0);
			this.indexWriter.Write(0);
			this.indexWriter.Write(0);
			this.indexWriter.Write(0);
			this.indexWriter.Write(0);
			this.indexWriter.Write(0);
			// MergeFile returns the level-0 offsets in original entity order, with each entry
			// moved to the record's new position; only that result is kept.
			List<UInt32> primaryLayers = this.offsetLists[0];
			for (int i = 4; i >= 0; i--)
			{
				if (i == 0)
				{
					primaryLayers = this.MergeFile(this.dataStreams[i], i, this.partIndexLists[i]);
				}
				else
				{
					this.MergeFile(this.dataStreams[i], i, this.partIndexLists[i]);
				}
			}
			for (int i = 4; i >= 0; i--)
			{
				// Slot for level i starts at 12 * (4 - i), so level 4 uses bytes 0–11 and level 0
				// uses bytes 48–59; +8 is its data-length field.
				this.indexStream.Seek(12 * (4 - i) + 8, SeekOrigin.Begin);
				this.indexWriter.Write((uint)this.dataStreams[i].Length);
				// Each level's data lands after the previous one in the coordinate file; this
				// position turns the level's relative offsets into absolute ones.
				uint offset = (uint)this.coordWriter.BaseStream.Position;
				this.dataStreams[i].Seek(0, SeekOrigin.Begin);
				BinaryReader addressStreamReader = new BinaryReader(this.dataStreams[i]);
				uint maxReadLength = 0;
				while ((maxReadLength = (uint)(addressStreamReader.BaseStream.Length - addressStreamReader.BaseStream.Position)) > 0)
				{
					// Copies in chunks of at most 102400 bytes, so a large level file is never
					// read in one piece.
					if(maxReadLength >= 102400)
						this.coordWriter.Write(addressStreamReader.ReadBytes(102400));
					else
						this.coordWriter.Write(addressStreamReader.ReadBytes((int)maxReadLength));
				}
				for (int i2 = 0; i2 < this.offsetLists[i].Count; i2++)
					this.offsetLists[i][i2] += offset;
				// The entity-ordered list is a separate list object from offsetLists[0] after the
				// merge, so it must be shifted as well.
				if (i == 0)
				{
					for (int i2 = 0; i2 < primaryLayers.Count; i2++)
						primaryLayers[i2] += offset;
				}
				string dynamicTempFileName = this.dataStreams[i].Name;
				this.dataWriters[i].Close();
				addressStreamReader.Close();
				this.dataStreams[i].Close();
				// The merged level file is temporary and is removed once copied.
				File.Delete(dynamicTempFileName);
			}
			this.coordWriter.Flush();
			this.WriteIndex(primaryLayers);
			this.WriteSecondaryIndex();
			this.indexWriter.Flush();
			this.indexMap = null;
			this.rawBlocks = null;
			GC.Collect(); //主动调用垃圾回收，大数据量的情况下可能导致内存溢出
		}
		/// <summary>
		/// Rewrites one level's temporary file in the visiting order given by GetDataIndex and
		/// renumbers records to match. It rebuilds the cell lists with the new numbers under cell
		/// positions from GetImplicitIndex. It replaces the level's offsets, cell lists and data
		/// stream with the merged ones.
		/// </summary>
		private List<uint> MergeFile(FileStream currentLayerTemStream, int layerIndex, List<int>[] secondaryAddress)
		{
			BinaryReader primaryLayerReader = new BinaryReader(currentLayerTemStream);
			FileStream newLayerTemStream = new FileStream(currentLayerTemStream.Name + ".temp", FileMode.Create, FileAccess.Write);
			BinaryWriter newLayerWriter = new BinaryWriter(newLayerTemStream, Encoding.Default);
			List<int>[] newSecondaryAddress = new List<int>[secondaryAddress.Length];
			for (int i = 0; i < newSecondaryAddress.Length; i++) newSecondaryAddress[i] = new List<int>();
			List<uint> newPrimaryLayer = new List<uint>();
			// Captured before offsetLists[0] is replaced below, so for level 0 the caller receives
			// offsets indexed by original entity number.
			List<uint> primaryLastLayerArray = this.offsetLists[0];
			// Marks records already copied; a record listed in several cells is copied only once,
			// at its first visit.
			byte[] isReadArr = new byte[this.offsetLists[layerIndex].Count];
			int realIndex = 0;
			for (int i = 0; i < secondaryAddress.Length; i++)
			{
				int dataIndex = GetDataIndex(layerIndex, i);
				if (secondaryAddress[dataIndex] != null)
				{
					for (int j = 0; j < secondaryAddress[dataIndex].Count; j++)
					{ //从数据索引中读取实体的数据，注意这里的数据索引采用顺序整数，而非Z要求的形式
						int primaryIndex = secondaryAddress[dataIndex][j];
						if (isReadArr[primaryIndex] == 0)
						{
							// Gives the record its new number under every cell that lists it, not
							// only the one being visited; the search runs over all cells for each
							// record.
							ChangesSecondaryIndex(secondaryAddress, ref newSecondaryAddress, 4 - layerIndex, realIndex, primaryIndex);
							realIndex++;
							primaryLayerReader.BaseStream.Seek(this.offsetLists[layerIndex][primaryIndex], SeekOrigin.Begin);
							newPrimaryLayer.Add((UInt32)newLayerWriter.BaseStream.Position);
							if (layerIndex == 0)
							{
								primaryLastLayerArray[primaryIndex] = (UInt32)newLayerWriter.BaseStream.Position;
							}
							// Non-point records start with their total length, as written by
							// WriteXPart.
							if (this.shapeType != ShapeType.Point)
							{ //先读4个字节，这四字节是字节长度，然后写上长度及其余字节
								UInt32 currrentLength = primaryLayerReader.ReadUInt32();
								newLayerWriter.Write(currrentLength);
								newLayerWriter.Write(primaryLayerReader.ReadBytes((int)currrentLength - 4));
							}
							else
							{
								newLayerWriter.Write(primaryLayerReader.ReadBytes(28)); //点就直接写上去
							}
							isReadArr[primaryIndex] = 1; //表示当前的数据已经读取过了
						}
					}
				}
			}
			// From here the level's offsets and cell lists refer to the new record order.
			this.offsetLists[layerIndex] = newPrimaryLayer;
			this.partIndexLists[layerIndex] = newSecondaryAddress;
			primaryLayerReader.Close();
			currentLayerTemStream.Close();
			File.Delete(currentLayerTemStream.Name);
			newLayerWriter.Close();
			newLayerTemStream.Close();
			// The merged file replaces the original, which was deleted above, and is reopened for
			// the copy step in WriteFieldInformation.
			this.dataStreams[layerIndex] = new FileStream(newLayerTemStream.Name, FileMode.Open, FileAccess.ReadWrite);
			this.dataWriters[layerIndex] = new BinaryWriter(this.dataStreams[layerIndex], Encoding.Default);
			return primaryLastLayerArray;
		}
		/// <summary>
		/// For each cell whose list contains primaryIndex, adds targetIndex to the new list at the
		/// position GetImplicitIndex gives for that cell. initIndex counts levels from the
		/// single-cell end.
		/// </summary>
		private void ChangesSecondaryIndex(List<int>[] midLayer, ref List<int>[] latLayer, int initIndex, int targetIndex, int primaryIndex)
		{
			for (int i = 0; i < midLayer.Length; i++)
			{
				if (midLayer[i] != null && midLayer[i].Contains(primaryIndex))
				{
					int tempIndex = GetImplicitIndex(initIndex, i);
					latLayer[tempIndex].Add(targetIndex);
				}
			}
		}
		/// <summary>
		/// Gives the cell to visit at step mortonIndex of a level; the tables hold 4, 16, 64 or 256
		/// entries, one per cell, and level 4 has the single cell 0.
		/// </summary>
		private int GetDataIndex(int layerIndex, int mortonIndex)
		{
			if (layerIndex == 4)
			{
				return 0;
			}
			if (layerIndex == 3)
			{
				byte[] tempArr2 = { 0, 1, 3, 2 };
				return tempArr2[mortonIndex];
			}
			if (layerIndex == 2)
			{
				byte[] tempArr2 = { 0, 1, 5, 4, 8, 12, 13, 9, 10, 14, 15, 11, 7, 6, 2, 3 };
				return tempArr2[mortonIndex];
			}
			if (layerIndex == 1)
			{
				byte[] tempArr2 = { 0, 1, 9, 8, 16, 24, 25, 17, 18, 26, 27, 19, 11, 10, 2, 3, 4, 12, 13, 5, 6, 7, 15, 14, 22, 23, 31, 30, 29, 21, 20, 28, 36, 44, 45, 37, 38, 39, 47, 46, 54, 55, 63, 62, 61, 53, 52, 60, 59, 58, 50, 51, 43, 35, 34, 42, 41, 33, 32, 40, 48, 49, 57, 56 };
				return tempArr2[mortonIndex];
			}
			byte[] tempArr = { 0, 1, 17, 16, 32, 48, 49, 33, 34, 50, 51, 35, 19, 18, 2, 3, 4, 20, 21, 5, 6, 7, 23, 22, 38, 39, 55, 54, 53, 37, 36, 52, 68, 84, 85, 69, 70, 71, 87, 86, 102, 103, 119, 118, 117, 101, 100, 116, 115, 114, 98, 99, 83, 67, 66, 82, 81, 65, 64, 80, 96, 97, 113, 112, 128, 144, 145, 129, 130, 131, 147, 146, 162, 163, 179, 178, 177, 161, 160, 176, 192, 193, 209, 208, 224, 240, 241, 225, 226, 242, 243, 227, 211, 210, 194, 195, 196, 197, 213, 212, 228, 244, 245, 229, 230, 246, 247, 231, 215, 214, 198, 199, 183, 167, 166, 182, 181, 180, 164, 165, 149, 148, 132, 133, 134, 150, 151, 135, 136, 152, 153, 137, 138, 139, 155, 154, 170, 171, 187, 186, 185, 169, 168, 184, 200, 201, 217, 216, 232, 248, 249, 233, 234, 250, 251, 235, 219, 218, 202, 203, 204, 205, 221, 220, 236, 252, 253, 237, 238, 254, 255, 239, 223, 222, 206, 207, 191, 175, 174, 190, 189, 188, 172, 173, 157, 156, 140, 141, 142, 158, 159, 143, 127, 126, 110, 111, 95, 79, 78, 94, 93, 77, 76, 92, 108, 109, 125, 124, 123, 107, 106, 122, 121, 120, 104, 105, 89, 88, 72, 73, 74, 90, 91, 75, 59, 43, 42, 58, 57, 56, 40, 41, 25, 24, 8, 9, 10, 26, 27, 11, 12, 13, 29, 28, 44, 60, 61, 45, 46, 62, 63, 47, 31, 30, 14, 15 };
			return tempArr[mortonIndex];
		}
		/// <summary>
		/// Maps a cell to its position in the rebuilt cell list. Here level 0 is the single-cell
		/// level and level 4 has 256 entries, the reverse of GetDataIndex's numbering.
		/// </summary>
		private int GetImplicitIndex(int layerIndex, int mortonIndex)
		{
			if (layerIndex == 0)
			{
				return 0;
			}
			if (layerIndex == 1)
			{
				byte[] tempArr2 = { 0, 1, 3, 2 };
				return tempArr2[mortonIndex];
			}
			if (layerIndex == 2)
			{
				byte[] tempArr2 = { 0, 1, 14, 15, 3, 2, 13, 12, 4, 7, 8, 11, 5, 6, 9, 10 };
				return tempArr2[mortonIndex];
			}
			if (layerIndex == 3)
			{
				byte[] tempArr2 = { 0, 1, 14, 15, 16, 19, 20, 21, 3, 2, 13, 12, 17, 18, 23, 22, 4, 7, 8, 11, 30, 29, 24, 25, 5, 6, 9, 10, 31, 28, 27, 26, 58, 57, 54, 53, 32, 35, 36, 37, 59, 56, 55, 52, 33, 34, 39, 38, 60, 61, 50, 51, 46, 45, 40, 41, 63, 62, 49, 48, 47, 44, 43, 42 };
				return tempArr2[mortonIndex];
			}
			byte[] tempArr = { 0, 1, 14, 15, 16, 19, 20, 21, 234, 235, 236, 239, 240, 241, 254, 255, 3, 2, 13, 12, 17, 18, 23, 22, 233, 232, 237, 238, 243, 242, 253, 252, 4, 7, 8, 11, 30, 29, 24, 25, 230, 231, 226, 225, 244, 247, 248, 251, 5, 6, 9, 10, 31, 28, 27, 26, 229, 228, 227, 224, 245, 246, 249, 250, 58, 57, 54, 53, 32, 35, 36, 37, 218, 219, 220, 223, 202, 201, 198, 197, 59, 56, 55, 52, 33, 34, 39, 38, 217, 216, 221, 222, 203, 200, 199, 196, 60, 61, 50, 51, 46, 45, 40, 41, 214, 215, 210, 209, 204, 205, 194, 195, 63, 62, 49, 48, 47, 44, 43, 42, 213, 212, 211, 208, 207, 206, 193, 192, 64, 67, 68, 69, 122, 123, 124, 127, 128, 131, 132, 133, 186, 187, 188, 191, 65, 66, 71, 70, 121, 120, 125, 126, 129, 130, 135, 134, 185, 184, 189, 190, 78, 77, 72, 73, 118, 119, 114, 113, 142, 141, 136, 137, 182, 183, 178, 177, 79, 76, 75, 74, 117, 116, 115, 112, 143, 140, 139, 138, 181, 180, 179, 176, 80, 81, 94, 95, 96, 97, 110, 111, 144, 145, 158, 159, 160, 161, 174, 175, 83, 82, 93, 92, 99, 98, 109, 108, 147, 146, 157, 156, 163, 162, 173, 172, 84, 87, 88, 91, 100, 103, 104, 107, 148, 151, 152, 155, 164, 167, 168, 171, 85, 86, 89, 90, 101, 102, 105, 106, 149, 150, 153, 154, 165, 166, 169, 170 };
			return tempArr[mortonIndex];
		}
		/// <summary>
		/// Appends each level's offset list, from level 4 down, as a count followed by uint
		/// offsets. It fills that level's header slot with block offset and length, then appends
		/// the entity-ordered offsets and records them at byte 100.
		/// </summary>
		private void WriteIndex(List<UInt32> primaryAddress)
		{
			this.indexStream.Seek(0, SeekOrigin.End);
			UInt32 currentLength = (UInt32)this.indexStream.Length;
			int currentLayerCount = this.offsetLists.Count;
			//首先写入主索引信息
			for (int i = currentLayerCount - 1; i >= 0; i--)
			{
				this.indexWriter.Write(this.offsetLists[i].Count);
				for (int j = 0; j < this.offsetLists[i].Count; j++)
				{
					UInt32 layerAdress = this.offsetLists[i][j];
					this.indexWriter.Write(layerAdress);
				}
				// With five levels, level i's slot starts at 12 * (4 - i), matching the
				// data-length field filled in WriteFieldInformation.
				this.indexStream.Seek(12 * (currentLayerCount - 1 - i), SeekOrigin.Begin);
				//offset是倒数第i层数据存储的位置
				//长度是倒数第i层数据存储长度
				this.indexWriter.Write(currentLength);
				this.indexWriter.Write((uint)this.indexStream.Length - currentLength);
				this.indexStream.Seek(0, SeekOrigin.End);
				currentLength = (UInt32)this.indexStream.Length;
			}
			// Clears the offset lists; the entity-ordered list written next is a separate list.
			this.offsetLists.Clear();
			long position = this.indexStream.Position;
			// Written without a count; readers derive it from the length stored at byte 100
			// divided by 4.
			foreach (UInt32 item in primaryAddress)
			{
				this.indexWriter.Write(item);
			}
			this.indexStream.Seek(4 * 5 * 5, SeekOrigin.Begin);
			this.indexWriter.Write((uint)position);
			this.indexWriter.Write((uint)(this.indexStream.Length - position));
			this.indexStream.Seek(0, SeekOrigin.End);
		}
		/// <summary>
		/// Appends each level's cell lists as a cell count, then for each cell its entry count and
		/// entries, writing empty cells as zero entries. It records offset and length per level in
		/// the 8-byte slots starting at byte 60.
		/// </summary>
		private void WriteSecondaryIndex()
		{
			int currentLayerCount = this.partIndexLists.Count;
			for (int i = currentLayerCount - 1; i >= 0; i--)
			{
				UInt32 currentLength = (UInt32)this.indexStream.Position;
                List<int>[] currentLayer = this.partIndexLists[i];
				this.indexWriter.Write(currentLayer.Length);
				for (int j = 0; j < currentLayer.Length; j++)
				{
					if (currentLayer[j] == null) currentLayer[j] = new List<int>();
					int secondaryCount = currentLayer[j].Count;
					this.indexWriter.Write(secondaryCount);
					for (int k = 0; k < secondaryCount; k++)
						this.indexWriter.Write(currentLayer[j][k]);
				}
				// With five levels this is 60 + 8 * (4 - i), the same slot ReadLayerIndex reads as
				// 60 + Depth * 8.
				this.indexStream.Seek(12 * currentLayerCount + 2 * (currentLayerCount - 1 - i) * 4, SeekOrigin.Begin);
				//offset是倒数第i层数据存储的位置
				//长度是倒数第i层数据存储长度
				this.indexWriter.Write(currentLength);
				this.indexWriter.Write((uint)(this.indexStream.Length - (long)currentLength));
				this.indexStream.Seek(0, SeekOrigin.End);
			}
			this.partIndexLists.Clear();
		}
		/// <summary>
		/// Simplifies a line for display: converts each part to screen pixels, drops repeats of the
		/// previous pixel, removes collinear points and converts back. Parts left with fewer than
		/// two points are dropped.
		/// </summary>
		private XLine ProduceXLine(XLine xLine, CoordConvertParams zConvert)
		{
			XLine newXLine = new XLine();
			foreach (XPart item in xLine.Parts)
			{
				XPart tempXPart = new XPart();
				Point lastPointOfScreen = new Point();
				List<Point> listPointTemp = new List<Point>();
				foreach (XCoord item2 in item.Points)
				{
					Point pointTemp = ClientToScreen(zConvert, item2.X, item2.Y);
					// Point.IsEmpty is true for pixel (0, 0) as well as the unset start value, so
					// a kept pixel at the origin is not compared against the next one.
					if (lastPointOfScreen.IsEmpty)
						lastPointOfScreen = pointTemp;
					else
					{
						if (pointTemp.Equals(lastPointOfScreen))
							continue;//与上一个屏幕点重合则跳过
						lastPointOfScreen = pointTemp;
					}
					listPointTemp.Add(pointTemp);
				}
				if (listPointTemp.Count >= 2)
				{
					List<Point> listPointOfBor = RemoveCollinearPoints(listPointTemp);
					if (listPointOfBor.Count >= 2)
					{
						foreach (Point item2 in listPointOfBor)
						{
							PointD clientPoint = ScreenToClient(zConvert, item2.X, item2.Y);
							tempXPart.Points.Add(new XCoord(clientPoint.X, clientPoint.Y));
						}
						tempXPart.GetMBR();
						newXLine.Parts.Add(tempXPart);
					}
				}
			}
			newXLine.EntityID = xLine.EntityID;
			newXLine.GetMBR();
			return newXLine;
		}
		/// <summary>
		/// Opens a built layer for reading: derives the index file name by replacing the last three
		/// characters of the path and throws if that file is missing. It then parses the 12-byte
		/// header and field definitions and loads the bounding boxes.
		/// </summary>
		private void OpenReadOnlyFile(string fileName)
		{
			string indexFileName = fileName.Remove(fileName.Length - 3, 3) + Localization.ProcessMemoryHelper.DecryptString(510);
			if (!File.Exists(indexFileName))
				throw new Exception(Localization.ProcessMemoryHelper.DecryptString(520));
			this.coordFileType = CoordFileType.ReadOnly;
			// Starting depth; UpdateViewExtent compares the first computed depth against 255.
			this.settings.Depth = 255;
			this.dataStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
			this.dataReader = new BinaryReader(this.dataStream, Encoding.Default);
			this.fileName = Path.GetFileNameWithoutExtension(fileName);
			byte[] header = this.dataReader.ReadBytes(12);
			// Byte 3 selects the shape; any other value leaves shapeType unchanged.
			if (header[3] == 1)
				this.shapeType = ShapeType.Point;
			else if (header[3] == 2)
				this.shapeType = ShapeType.PolyLine;
			else if (header[3] == 3)
				this.shapeType = ShapeType.Polygon;
			this.entityCount = BitConverter.ToInt32(header, 4);
			int fieldCount = BitConverter.ToInt32(header, 8);
			string fieldName = "";
			byte fieldType = 0;
			for (int i = 0; i < fieldCount; i++)
			{
				fieldName = "";
				// Reads chars until they take 50 bytes in Encoding.Default, matching the padding
				// in WriteFieldInformation.
				while (Encoding.Default.GetByteCount(fieldName) < 50)
					fieldName = fieldName + this.dataReader.ReadChar();
				this.fieldNames.Add(fieldName.Trim(' '));
				this.fieldLengths.Add(this.dataReader.ReadInt32());
				fieldType = this.dataReader.ReadByte();
				// Types outside 1 to 8 are skipped, so fieldTypes can have fewer entries than
				// fieldNames.
				if (fieldType >= 1 && fieldType <= 8)
					this.fieldTypes.Add((FieldType)fieldType);
			}
			this.LoadEdgeBoxes();
			this.extent = this.edgeBoxes[0];
			this.indexStream = new FileStream(indexFileName, FileMode.Open, FileAccess.Read);
			this.indexReader = new BinaryReader(this.indexStream, Encoding.Default);
		}
		/// <summary>
		/// Loads the offsets and cell lists for state.Depth from the 100-byte index header.
		/// Example: Depth 2 reads its primary slot at bytes 24–35 and its cell-list slot at bytes
		/// 76–83. Any offset, length or count that runs past the file or buffer throws
		/// InvalidDataException.
		/// </summary>
		private void ReadLayerIndex(ref IndexData.LayerSettings state)
		{
			this.indexReader.BaseStream.Seek(0, SeekOrigin.Begin);
			byte[] buffer = this.indexReader.ReadBytes(100);
			int headerOffset = 12 * state.Depth;
			int position = 0;
			uint primaryOffset = BitConverter.ToUInt32(buffer, headerOffset);
			uint primaryLength = BitConverter.ToUInt32(buffer, headerOffset + 4);
			state.DataLength = (int)BitConverter.ToUInt32(buffer, headerOffset + 8);
			uint secondaryOffset = BitConverter.ToUInt32(buffer, 60 + state.Depth * 8);
			uint secondaryLength = BitConverter.ToUInt32(buffer, 60 + state.Depth * 8 + 4);
			//读取该层主索引
			if (primaryOffset > this.indexStream.Length || primaryLength > this.indexStream.Length - primaryOffset)
				throw new InvalidDataException();
			this.indexStream.Seek(primaryOffset, SeekOrigin.Begin);
			buffer = this.indexReader.ReadBytes((int)primaryLength);
			int primaryCount = BitConverter.ToInt32(buffer, position);
			position += 4;
			// Each offset takes 4 bytes, so the count may not exceed the remaining bytes divided
			// by 4.
			if (primaryCount < 0 || primaryCount > (buffer.Length - position) / 4)
				throw new InvalidDataException();
			state.Offsets = new List<uint>();
			for (int i = 0; i < primaryCount; i++)
			{
				state.Offsets.Add(BitConverter.ToUInt32(buffer, position));
				position += 4;
			}
			//读取该层二级索引
			if (secondaryOffset > this.indexStream.Length || secondaryLength > this.indexStream.Length - secondaryOffset)
				throw new InvalidDataException();
			this.indexStream.Seek(secondaryOffset, SeekOrigin.Begin);
			buffer = this.indexReader.ReadBytes((int)secondaryLength);
			state.CellEntityIds = new List<int[]>();
			position = 0;
			int cellCount = BitConverter.ToInt32(buffer, position);
			position += 4;
			if (cellCount < 0 || cellCount > (buffer.Length - position) / 4)
				throw new InvalidDataException();
			for (int i = 0; i < cellCount; i++)
			{
				int entityCount = BitConverter.ToInt32(buffer, position);
				position += 4;
				// Checked per cell, so a corrupt count can't read past the buffer.
				if (entityCount < 0 || entityCount > (buffer.Length - position) / 4)
					throw new InvalidDataException();
				state.CellEntityIds.Add(new int[entityCount]);
				for (int j = 0; j < entityCount; j++)
				{
					state.CellEntityIds[i][j] = BitConverter.ToInt32(buffer, position);
					position += 4;
				}
			}
		}
		/// <summary>
		/// Brings loaded entities in line with a new view. It returns early when the view is
		/// outside the layer, unchanged with entities loaded, or inside the last view at the same
		/// depth. Otherwise it stops any running load, picks a depth and gathers candidates.
		/// </summary>
		private void UpdateViewExtent(EdgeBox viewExtent, Rectangle screenRect)
		{
			if (viewExtent.IsBeyond(this.extent))
			{
				this.lastExtent = viewExtent;
				return;
			}
			if (this.lastExtent.Equals(viewExtent) && this.primaryEntities != null)
			{
				this.lastExtent = viewExtent;
				return;
			}
			try
			{
				// Any exception from stopping the loading thread is ignored so the update goes on.
				if (this.isLoading)
					this.loadThread.Abort();
			}
			catch
			{
			}
			byte lastLevel = this.settings.Depth;
			this.settings.Depth = this.ComputeDetailLevel(viewExtent, screenRect);
			if (lastLevel != this.settings.Depth)
			{
				// The three collections act as a window over neighbouring depths: a step of one
				// shifts them, a step of two reuses the one that matches, and other jumps clear
				// all three.
				if (this.settings.Depth - lastLevel == 1)
				{
					if (this.isLoading)
						this.loadThread.Abort();
					this.entityCache = this.primaryEntities;
					this.primaryEntities = this.loadedEntities;
					this.loadedEntities = this.NewMyType();
				}
				else if (lastLevel - this.settings.Depth == 1)
				{
					this.loadedEntities = this.primaryEntities;
					this.primaryEntities = this.entityCache;
					this.entityCache = this.NewMyType();
				}
				else if (this.settings.Depth - lastLevel == 2)
				{
					this.primaryEntities = this.NewMyType();
					this.entityCache = this.loadedEntities;
					this.loadedEntities = this.NewMyType();
				}
				else if (lastLevel - this.settings.Depth == 2)
				{
					this.primaryEntities = this.NewMyType();
					this.loadedEntities = this.entityCache;
					this.entityCache = this.NewMyType();
				}
				else
				{
					this.primaryEntities = this.NewMyType();
					this.entityCache = this.NewMyType();
					this.loadedEntities = this.NewMyType();
				}
				// A new depth needs that level's offsets and cell lists before candidates can be
				// collected.
				this.ReadLayerIndex(ref this.settings);
			}
			else if (this.lastExtent.IsContain(viewExtent))
			{
				this.lastExtent = viewExtent;
				return;
			}
			// Receives the previous depth so collection can take the level change into account.
			this.CollectCandidates(this.settings, ref this.primaryEntities, viewExtent, lastLevel);
			this.lastExtent = viewExtent;
			GC.Collect();
			if (this.shapeType == ShapeType.Point)
				this.points = (List<XPoint>)this.primaryEntities;
			this.StartWorker();
		}
		#endregion
	}
}
