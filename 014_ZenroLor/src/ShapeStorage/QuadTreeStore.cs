/*
 * Keeps a flat list of quadtree leaf nodes for one vector layer and stores them in two files
 * beside the layer path: ".rtree" holds each node's block of entries and ".rtreei" holds
 * fixed-size node headers. The constructor either parses the headers back or starts with one empty
 * node. A node's entry block is read lazily through LoadEntries the first time a query, insert,
 * update or delete touches that node. Inserts go to every node whose cell (WorldExtent) meets the
 * shape, and a node that reaches 100 entries is replaced in place by up to four children.
 * ShapeIndexWriter.NextDataOffset is shared static state that the constructor and each split set
 * before new nodes are written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ShapeIndex;
using ZenroLor;
using EdgeRecords;
using Entities;

namespace ShapeStorage
{
	internal class QuadTreeStore
	{
		#region 字段
		/// <summary>
		/// Leaf nodes in header-file order when loaded; children of a split are inserted where the
		/// split node stood.
		/// </summary>
		private List<ShapeIndexWriter> nodes;
		private ShapeType shapeType;
		private VectorLayer layer;
		/// <summary>
		/// One stream is shared by treeReader and treeWriter, so every read or write depends on the
		/// position left by the last seek.
		/// </summary>
		private FileStream treeStream;
		private BinaryWriter treeWriter;
		private BinaryReader treeReader;
		/// <summary>
		/// Header file stream; its length is where the next header would be appended.
		/// </summary>
		private FileStream indexStream;
		private BinaryWriter indexWriter;
		private BinaryReader indexReader;
		#endregion

		#region 属性
		public ShapeType GetShapeType()
		{
			return shapeType;
		}

		public void SetShapeType(ShapeType type)
		{
			shapeType = type;
		}
		
		public void SetLayer(VectorLayer vectorLayer)
		{
			layer = vectorLayer;
		}
		#endregion
		
		#region 公共方法
		/// <summary>
		/// FileMode.Create is taken to mean new, empty files; any other mode is treated as opening
		/// existing files whose headers are parsed.
		/// </summary>
		public QuadTreeStore(ShapeType type, string path, FileMode mode, FileAccess access)
		{
			shapeType = type;
			bool exists = false;
			if (mode == FileMode.Create)
			{
				exists = false;
			}
			else
			{
				exists = true;
			}
			treeStream = new FileStream(path + ".rtree", mode, access);
			treeReader = new BinaryReader(treeStream);
			treeWriter = new BinaryWriter(treeStream);
			indexStream = new FileStream(path + ".rtreei", mode, access);
			indexReader = new BinaryReader(indexStream);
			indexWriter = new BinaryWriter(indexStream);
			if (exists)
			{
				LoadNodes();
			}
			else
			{
				nodes = new List<ShapeIndexWriter>();
				nodes.Add(new ShapeIndexWriter(shapeType));
			}
			// For a new file this is 0; for an opened file it is the end of the last parsed
			// header.
			ShapeIndexWriter.NextDataOffset = indexWriter.BaseStream.Length;
		}
				
		/// <summary>
		/// Both streams are closed here, so no other method can be used after this.
		/// </summary>
		public void CloseStreams()
		{
			treeStream.Flush();
			indexStream.Flush();
			treeStream.Close();
			indexStream.Close();
		}
		
		/// <summary>
		/// For polygons and polylines, a node whose cell covers the box entirely contributes all of
		/// its entries without testing their bounds; otherwise each entry's bounds are tested. A
		/// shape stored in several nodes can appear more than once in the result. For other types,
		/// every id in an overlapping node is returned without a per-point test.
		/// </summary>
		public List<int> FindEntityIds(EdgeBox box, ShapeType type)
		{
			List<int> ids = new List<int>();
			int i;
			bool contained;
			if (type == ShapeType.Polygon || type == ShapeType.PolyLine)
			{
				for (i = 0; i < nodes.Count; i++)
				{
					contained = false;
					if (!nodes[i].WorldExtent.IsBeyond(box))
					{
						if (box.IsContain(nodes[i].WorldExtent))
						{
							contained = true;
						}
						// An empty Entries list means the block is not cached yet.
						if (nodes[i].Entries.Count == 0)
						{
							nodes[i].LoadEntries(shapeType, treeReader);
						}
						foreach (IndexRecord record in nodes[i].Entries)
						{
							if (contained || !box.IsBeyond(record.Bounds))
							{
								ids.Add(record.Ordinal);
							}
						}
					}
				}
			}
			else
			{
				for (int n = 0; n < nodes.Count; n++)
				{
					if (!nodes[n].WorldExtent.IsBeyond(box))
					{
						box.IsContain(nodes[n].WorldExtent);
						if (nodes[n].Entries.Count == 0)
						{
							nodes[n].LoadEntries(ShapeType.Point, treeReader);
						}
						foreach (int id in nodes[n].Entries)
						{
							ids.Add(id);
						}
					}
				}
			}
			return ids;
		}

		/// <summary>
		/// Each entity's flags are looked up by Ordinal, so the list must be longer than the
		/// largest ordinal. Setting isHidden on a match keeps the same entity, reached through
		/// another node, from being returned twice. The flags stay set after the call, so a second
		/// call with the same list skips those entities.
		/// </summary>
		public List<IndexRecord> CollectEntries(EdgeBox box, ref List<EntityFlags> flags)
		{
			List<IndexRecord> records = new List<IndexRecord>();
			// Nodes whose cell lies farther from the box than its width have their cached entries
			// dropped, so their blocks are read again on next use.
			double width = box.Width;
			int id = 0;
			for (int i = 0; i < nodes.Count; i++)
			{
				if (!nodes[i].WorldExtent.IsBeyond(box))
				{
					// 空节点没有索引块（IndexOffset 为 -1），不读
					if (nodes[i].Entries.Count == 0 && nodes[i].EntryCount > 0)
					{
						nodes[i].LoadEntries(shapeType, treeReader);
					}
					foreach (IndexRecord record in nodes[i].Entries)
					{
						id = record.Ordinal;
						if (!flags[id].isSelected && !flags[id].isHidden && !record.Bounds.IsBeyond(box))
						{
							records.Add(record);
							flags[id].isHidden = true;
						}
					}
				}
				else if (nodes[i].WorldExtent.MessureDistance(box) > width)
				{
					nodes[i].Entries.Clear();
				}
			}
			return records;
		}

		/// <summary>
		/// Appends one offset/length pair per overlapping non-empty node, in node order; for
		/// example, BoundsOffset 1000 and DataEnd 3400 give offset 1000 and length 2400.
		/// </summary>
		public void CollectOffsets(EdgeBox box, ref List<long> offsets, ref List<int> lengths)
		{
			for (int i = 0; i < nodes.Count; i++)
			{
				if (!nodes[i].WorldExtent.IsBeyond(box) && nodes[i].EntryCount > 0)
				{
					offsets.Add((long)nodes[i].BoundsOffset);
					lengths.Add((int)(nodes[i].DataEnd - nodes[i].BoundsOffset));
				}
			}
		}

		/// <summary>
		/// Returns null when there are no nodes and an empty list when nothing matches. X and Y
		/// must each lie within 0.000001 of the coordinate; elevation is not compared.
		/// </summary>
		public List<XPoint> FindPointsAt(XCoord coord, VectorLayer vectorLayer)
		{
			if (nodes.Count == 0)
			{
				return null;
			}
			List<XPoint> found = new List<XPoint>();
			for (int i = 0; i < nodes.Count; i++)
			{
				if (nodes[i].WorldExtent.IsInBox(coord))
				{
					// The node's point records are read through the layer, starting at the node's
					// BoundsOffset.
					List<XPoint> points = vectorLayer.GetPointCoord(nodes[i].BoundsOffset, nodes[i].EntryCount);
					foreach (XPoint point in points)
					{
						if (Math.Abs(point.Coord.X - coord.X) <= 0.000001
							&& Math.Abs(point.Coord.Y - coord.Y) <= 0.000001)
						{
							found.Add(point);
						}
					}
				}
			}
			return found;
		}

		/// <summary>
		/// LoadIndex is called once per node, in list order.
		/// </summary>
		public void ExportNodes(FileStream stream)
		{
			for (int i = 0; i < nodes.Count; i++)
			{
				nodes[i].LoadIndex(treeStream, treeWriter, stream);
			}
		}

		/// <summary>
		/// A point goes to every node whose cell contains its coordinate.
		/// </summary>
		public void InsertPoint(XPoint point, BinaryWriter writer, VectorLayer vectorLayer)
		{
			if (nodes.Count == 0)
			{
				nodes.Add(new ShapeIndexWriter(ShapeType.Point));
			}
			for (int i = 0; i < nodes.Count; i++)
			{
				if (nodes[i].WorldExtent.IsInBox(point.Coord))
				{
					// A partly cached block is read in full first, so a split sees every entry.
					if (nodes[i].Entries.Count < nodes[i].EntryCount)
					{
						nodes[i].LoadEntries(ShapeType.Point, treeReader);
					}
					nodes[i].AddPoint(point, treeWriter, indexWriter, writer, vectorLayer);
					if (nodes[i].EntryCount == 100)
					{
						int countBefore = nodes.Count;
						// Rewinds the shared write position to the full node's header offset
						// before the children are created.
						ShapeIndexWriter.NextDataOffset = nodes[i].HeaderOffset;
						SplitPointNode(nodes[i], writer, vectorLayer, i);
						int countAfter = nodes.Count;
						// The split inserts k children at index i, which pushes the full node to i
						// + k, and that is the entry removed here.
						nodes.RemoveAt(i + countAfter - countBefore);
						// After the loop's i++, i points to the node after the children. For
						// example, with k = 3 and i = 5, the children occupy 5 to 7, the old node
						// at 8 is removed, and i becomes 7 and then 8, the next original node.
						i += countAfter - countBefore - 1;
					}
				}
			}
		}

		/// <summary>
		/// Each overlapping node receives its own IndexRecord object, so positions stored on one
		/// copy do not change the others.
		/// </summary>
		public void InsertEntry(IndexRecord record)
		{
			if (nodes.Count == 0)
			{
				nodes.Add(new ShapeIndexWriter(ShapeType.Polygon));
			}
			for (int i = 0; i < nodes.Count; i++)
			{
				if (!nodes[i].WorldExtent.IsBeyond(record.Bounds))
				{
					// 缓存被放下的块先读回记录，分块时才分得到全部记录
					if (nodes[i].Entries.Count < nodes[i].EntryCount)
					{
						nodes[i].LoadEntries(shapeType, treeReader);
					}
					nodes[i].AddEntry(new IndexRecord(record), treeWriter, indexWriter);
					if (nodes[i].EntryCount == 100)
					{
						int countBefore = nodes.Count;
						ShapeIndexWriter.NextDataOffset = nodes[i].HeaderOffset;
						SplitPolygonNode(nodes[i], i);
						int countAfter = nodes.Count;
						nodes.RemoveAt(i + countAfter - countBefore);
						i += countAfter - countBefore - 1;
					}
				}
			}
		}

		/// <summary>
		/// Only nodes whose cell contains the new coordinate are searched. When the entity id is
		/// found, it is updated in place and the method returns; otherwise the point is inserted as
		/// new.
		/// </summary>
		public void UpdatePoint(XPoint point, FileStream stream, VectorLayer vectorLayer)
		{
			for (int i = 0; i < nodes.Count; i++)
			{
				if (nodes[i].WorldExtent.IsInBox(point.Coord))
				{
					if (nodes[i].Entries.Count == 0)
					{
						nodes[i].LoadEntries(GetShapeType(), treeReader);
					}
					// The loop runs to EntryCount, so it relies on the block being fully cached.
					for (int j = 0; j < nodes[i].EntryCount; j++)
					{
						if ((int)nodes[i].Entries[j] == point.EntityID)
						{
							nodes[i].UpdatePoint(point, j, stream, vectorLayer, indexWriter);
							return;
						}
					}
				}
			}
			InsertPoint(point, new BinaryWriter(stream), vectorLayer);
		}

		/// <summary>
		/// Searches every node overlapping the new bounds for the same Ordinal and overwrites the
		/// stored record at its IndexPosition. The fields are written in this order: id, data
		/// offset, data length, Xmin, Ymin, Xmax, Ymax. If no node holds the ordinal, the record is
		/// inserted instead.
		/// </summary>
		public void UpdateEntry(IndexRecord record)
		{
			bool updated = false;
			for (int i = 0; i < nodes.Count; i++)
			{
				if (!nodes[i].WorldExtent.IsBeyond(record.Bounds))
				{
					if (nodes[i].Entries.Count == 0)
					{
						nodes[i].LoadEntries(shapeType, treeReader);
					}
					for (int j = 0; j < nodes[i].Entries.Count; j++)
					{
						IndexRecord existing = (IndexRecord)nodes[i].Entries[j];
						if (existing.Ordinal == record.Ordinal)
						{
							treeStream.Seek(existing.IndexPosition, SeekOrigin.Begin);
							treeWriter.Write(record.Ordinal);
							treeWriter.Write(record.DataOffset);
							treeWriter.Write(record.DataLength);
							treeWriter.Write(record.Bounds.Xmin);
							treeWriter.Write(record.Bounds.Ymin);
							treeWriter.Write(record.Bounds.Xmax);
							treeWriter.Write(record.Bounds.Ymax);
							// Keeps the file position on the cached copy, so a later update
							// overwrites the same slot.
							record.IndexPosition = existing.IndexPosition;
							nodes[i].Entries[j] = new IndexRecord(record);
							updated = true;
							break;
						}
					}
					// Runs for every overlapping node, whether or not it held the record.
					nodes[i].RefreshExtent(ShapeType.Polygon, treeReader, indexWriter);
				}
			}
			if (!updated)
			{
				InsertEntry(record);
			}
		}

		/// <summary>
		/// Scans all nodes, because a shape can be stored in several of them; at most one match is
		/// removed per node.
		/// </summary>
		public void RemoveEntry(int entityId)
		{
			for (int i = 0; i < nodes.Count; i++)
			{
				if (nodes[i].Entries.Count == 0)
				{
					nodes[i].LoadEntries(shapeType, treeReader);
				}
				for (int j = 0; j < nodes[i].Entries.Count; j++)
				{
					if (((IndexRecord)nodes[i].Entries[j]).Ordinal == entityId)
					{
						nodes[i].RemoveEntry(j, treeStream, indexStream);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Stops at the first node holding the point, since a point is placed in a single child
		/// when a node splits.
		/// </summary>
		public void DeleteEntryFromNode(int entityId, FileStream dataStream, FileStream layerStream, BinaryWriter writer)
		{
			for (int i = 0; i < nodes.Count; i++)
			{
				if (nodes[i].Entries.Count == 0)
				{
					nodes[i].LoadEntries(GetShapeType(), treeReader);
				}
				for (int j = 0; j < nodes[i].EntryCount; j++)
				{
					if ((int)nodes[i].Entries[j] == entityId)
					{
						nodes[i].RemovePointEntry(j, treeStream, indexStream, dataStream, layerStream, treeWriter);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Unions the shape extents of all nodes; with no nodes, the default EdgeBox is returned.
		/// </summary>
		public EdgeBox GetExtent()
		{
			EdgeBox extent = new EdgeBox();
			bool first = true;
			foreach (ShapeIndexWriter node in nodes)
			{
				if (first)
				{
					extent = node.ShapeExtent;
					first = false;
				}
				else
				{
					extent = extent.GetLargeMBR(node.ShapeExtent);
				}
			}
			return extent;
		}

		/// <summary>
		/// Loads the block of each node it passes and returns the first record with the ordinal, or
		/// null.
		/// </summary>
		public IndexRecord FindEntry(int entityId)
		{
			for (int i = 0; i < nodes.Count; i++)
			{
				if (nodes[i].Entries.Count == 0)
				{
					nodes[i].LoadEntries(shapeType, treeReader);
				}
				foreach (IndexRecord record in nodes[i].Entries)
				{
					if (record.Ordinal == entityId)
					{
						return record;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Point records are 24 bytes each (4-byte id, two 8-byte coordinates, 4-byte elevation),
		/// read from the caller's stream at BoundsOffset. A match in the third record of a node at
		/// 4800 yields 4800 + 48 = 4848. Returns -1 when no node holds the id.
		/// </summary>
		public long FindEntryOffset(int entityId, BinaryReader reader)
		{
			for (int i = 0; i < nodes.Count; i++)
			{
				if (nodes[i].Entries.Count == 0)
				{
					nodes[i].LoadEntries(shapeType, treeReader);
				}
				if (nodes[i].Entries.Contains(entityId))
				{
					reader.BaseStream.Seek(nodes[i].BoundsOffset, SeekOrigin.Begin);
					byte[] data = reader.ReadBytes(24 * nodes[i].EntryCount);
					for (int pos = 0; pos < data.Length; pos += 24)
					{
						int id = BitConverter.ToInt32(data, pos);
						if (id == entityId)
						{
							return nodes[i].BoundsOffset + pos;
						}
					}
				}
			}
			return -1;
		}
		#endregion

		#region 私有方法
		/// <summary>
		/// The dividing point is the centre of the shape extent clipped to the cell, not the centre
		/// of the cell. For example, a cell spanning x 0 to 100 holding shapes from 10 to 30 splits
		/// at x = 20. A record overlapping several children is copied into each of them.
		/// </summary>
		private void SplitPolygonNode(ShapeIndexWriter node, int index)
		{
			double xmax = node.ShapeExtent.Xmax > node.WorldExtent.Xmax ? node.WorldExtent.Xmax : node.ShapeExtent.Xmax;
			double ymax = node.ShapeExtent.Ymax > node.WorldExtent.Ymax ? node.WorldExtent.Ymax : node.ShapeExtent.Ymax;
			double xmin = node.ShapeExtent.Xmin < node.WorldExtent.Xmin ? node.WorldExtent.Xmin : node.ShapeExtent.Xmin;
			double ymin = node.ShapeExtent.Ymin < node.WorldExtent.Ymin ? node.WorldExtent.Ymin : node.ShapeExtent.Ymin;
			double midX = (xmax + xmin) / 2;
			double midY = (ymax + ymin) / 2;
			ShapeIndexWriter lowerRight = new ShapeIndexWriter(shapeType);
			lowerRight.WorldExtent = new EdgeBox(midX, node.WorldExtent.Ymin, node.WorldExtent.Xmax, midY);
			ShapeIndexWriter lowerLeft = new ShapeIndexWriter(shapeType);
			lowerLeft.WorldExtent = new EdgeBox(node.WorldExtent.Xmin, node.WorldExtent.Ymin, midX, midY);
			ShapeIndexWriter upperRight = new ShapeIndexWriter(shapeType);
			upperRight.WorldExtent = new EdgeBox(midX, midY, node.WorldExtent.Xmax, node.WorldExtent.Ymax);
			ShapeIndexWriter upperLeft = new ShapeIndexWriter(shapeType);
			upperLeft.WorldExtent = new EdgeBox(node.WorldExtent.Xmin, midY, midX, node.WorldExtent.Ymax);
			foreach (IndexRecord record in node.Entries)
			{
				if (!lowerRight.WorldExtent.IsBeyond(record.Bounds))
				{
					lowerRight.AddEntry(new IndexRecord(record), treeWriter, indexWriter);
				}
				if (!lowerLeft.WorldExtent.IsBeyond(record.Bounds))
				{
					lowerLeft.AddEntry(new IndexRecord(record), treeWriter, indexWriter);
				}
				if (!upperRight.WorldExtent.IsBeyond(record.Bounds))
				{
					upperRight.AddEntry(new IndexRecord(record), treeWriter, indexWriter);
				}
				if (!upperLeft.WorldExtent.IsBeyond(record.Bounds))
				{
					upperLeft.AddEntry(new IndexRecord(record), treeWriter, indexWriter);
				}
			}
			// An empty child is dropped, and its area is merged into a neighbouring child so that
			// the children still cover the parent's world extent. The area goes to the neighbour
			// with more entries; an empty neighbour passes it on in turn, and the last child gives
			// it to the opposite one when both its neighbours are empty.
			if (lowerRight.EntryCount == 0)
			{
				if (lowerLeft.EntryCount > upperRight.EntryCount)
				{
					lowerLeft.WorldExtent = lowerLeft.WorldExtent.GetLargeMBR(lowerRight.WorldExtent);
				}
				else
				{
					upperRight.WorldExtent = upperRight.WorldExtent.GetLargeMBR(lowerRight.WorldExtent);
				}
			}
			if (lowerLeft.EntryCount == 0)
			{
				if (lowerRight.EntryCount > upperLeft.EntryCount)
				{
					lowerRight.WorldExtent = lowerRight.WorldExtent.GetLargeMBR(lowerLeft.WorldExtent);
				}
				else
				{
					upperLeft.WorldExtent = upperLeft.WorldExtent.GetLargeMBR(lowerLeft.WorldExtent);
				}
			}
			if (upperRight.EntryCount == 0)
			{
				if (lowerRight.EntryCount > upperLeft.EntryCount)
				{
					lowerRight.WorldExtent = lowerRight.WorldExtent.GetLargeMBR(upperRight.WorldExtent);
				}
				else
				{
					upperLeft.WorldExtent = upperLeft.WorldExtent.GetLargeMBR(upperRight.WorldExtent);
				}
			}
			if (upperLeft.EntryCount == 0)
			{
				if (lowerLeft.EntryCount > upperRight.EntryCount)
				{
					lowerLeft.WorldExtent = lowerLeft.WorldExtent.GetLargeMBR(upperLeft.WorldExtent);
				}
				else if (upperRight.EntryCount != 0)
				{
					upperRight.WorldExtent = upperRight.WorldExtent.GetLargeMBR(upperLeft.WorldExtent);
				}
				else
				{
					lowerRight.WorldExtent = lowerRight.WorldExtent.GetLargeMBR(upperLeft.WorldExtent);
				}
			}
			// Each kept child is inserted at index, so the final order is upperLeft, upperRight,
			// lowerLeft, lowerRight, followed by the old node.
			if (lowerRight.EntryCount != 0)
			{
				nodes.Insert(index, lowerRight);
			}
			if (lowerLeft.EntryCount != 0)
			{
				nodes.Insert(index, lowerLeft);
			}
			if (upperRight.EntryCount != 0)
			{
				nodes.Insert(index, upperRight);
			}
			if (upperLeft.EntryCount != 0)
			{
				nodes.Insert(index, upperLeft);
			}
		}

		/// <summary>
		/// Uses the same clipped-centre split as SplitPolygonNode, but reads the node's 24-byte
		/// point records from the writer's stream. Each point is handed to the first child, checked
		/// in the order lowerRight, lowerLeft, upperRight, upperLeft, whose cell contains it, so a
		/// point on a shared edge goes to the earliest of these.
		/// </summary>
		private void SplitPointNode(ShapeIndexWriter node, BinaryWriter writer, VectorLayer vectorLayer, int index)
		{
			double xmax = node.ShapeExtent.Xmax > node.WorldExtent.Xmax ? node.WorldExtent.Xmax : node.ShapeExtent.Xmax;
			double ymax = node.ShapeExtent.Ymax > node.WorldExtent.Ymax ? node.WorldExtent.Ymax : node.ShapeExtent.Ymax;
			double xmin = node.ShapeExtent.Xmin < node.WorldExtent.Xmin ? node.WorldExtent.Xmin : node.ShapeExtent.Xmin;
			double ymin = node.ShapeExtent.Ymin < node.WorldExtent.Ymin ? node.WorldExtent.Ymin : node.ShapeExtent.Ymin;
			double midX = (xmax + xmin) / 2;
			double midY = (ymax + ymin) / 2;
			ShapeIndexWriter lowerRight = new ShapeIndexWriter(shapeType);
			lowerRight.WorldExtent = new EdgeBox(midX, node.WorldExtent.Ymin, node.WorldExtent.Xmax, midY);
			ShapeIndexWriter lowerLeft = new ShapeIndexWriter(shapeType);
			lowerLeft.WorldExtent = new EdgeBox(node.WorldExtent.Xmin, node.WorldExtent.Ymin, midX, midY);
			ShapeIndexWriter upperRight = new ShapeIndexWriter(shapeType);
			upperRight.WorldExtent = new EdgeBox(midX, midY, node.WorldExtent.Xmax, node.WorldExtent.Ymax);
			ShapeIndexWriter upperLeft = new ShapeIndexWriter(shapeType);
			upperLeft.WorldExtent = new EdgeBox(node.WorldExtent.Xmin, midY, midX, node.WorldExtent.Ymax);
			// The reader wraps the writer's stream, so the seek on writer.BaseStream positions
			// this read.
			BinaryReader reader = new BinaryReader(writer.BaseStream);
			writer.BaseStream.Seek(node.BoundsOffset, SeekOrigin.Begin);
			byte[] data = reader.ReadBytes(node.EntryCount * 24);
			int pos = 0;
			for (int i = 0; i < node.EntryCount; i++)
			{
				XPoint point = new XPoint();
				point.EntityID = BitConverter.ToInt32(data, pos);
				pos += 4;
				point.Coord.X = BitConverter.ToDouble(data, pos);
				pos += 8;
				point.Coord.Y = BitConverter.ToDouble(data, pos);
				pos += 8;
				point.Coord.Elevation = BitConverter.ToSingle(data, pos);
				pos += 4;
				if (lowerRight.WorldExtent.IsInBox(point.Coord))
				{
					lowerRight.AddPoint(point, treeWriter, indexWriter, writer, vectorLayer);
				}
				else if (lowerLeft.WorldExtent.IsInBox(point.Coord))
				{
					lowerLeft.AddPoint(point, treeWriter, indexWriter, writer, vectorLayer);
				}
				else if (upperRight.WorldExtent.IsInBox(point.Coord))
				{
					upperRight.AddPoint(point, treeWriter, indexWriter, writer, vectorLayer);
				}
				else if (upperLeft.WorldExtent.IsInBox(point.Coord))
				{
					upperLeft.AddPoint(point, treeWriter, indexWriter, writer, vectorLayer);
				}
			}
			if (lowerRight.EntryCount == 0)
			{
				if (lowerLeft.EntryCount > upperRight.EntryCount)
				{
					lowerLeft.WorldExtent = lowerLeft.WorldExtent.GetLargeMBR(lowerRight.WorldExtent);
				}
				else
				{
					upperRight.WorldExtent = upperRight.WorldExtent.GetLargeMBR(lowerRight.WorldExtent);
				}
			}
			if (lowerLeft.EntryCount == 0)
			{
				if (lowerRight.EntryCount > upperLeft.EntryCount)
				{
					lowerRight.WorldExtent = lowerRight.WorldExtent.GetLargeMBR(lowerLeft.WorldExtent);
				}
				else
				{
					upperLeft.WorldExtent = upperLeft.WorldExtent.GetLargeMBR(lowerLeft.WorldExtent);
				}
			}
			if (upperRight.EntryCount == 0)
			{
				if (lowerRight.EntryCount > upperLeft.EntryCount)
				{
					lowerRight.WorldExtent = lowerRight.WorldExtent.GetLargeMBR(upperRight.WorldExtent);
				}
				else
				{
					upperLeft.WorldExtent = upperLeft.WorldExtent.GetLargeMBR(upperRight.WorldExtent);
				}
			}
			if (upperLeft.EntryCount == 0)
			{
				if (lowerLeft.EntryCount > upperRight.EntryCount)
				{
					lowerLeft.WorldExtent = lowerLeft.WorldExtent.GetLargeMBR(upperLeft.WorldExtent);
				}
				else if (upperRight.EntryCount != 0)
				{
					upperRight.WorldExtent = upperRight.WorldExtent.GetLargeMBR(upperLeft.WorldExtent);
				}
				else
				{
					lowerRight.WorldExtent = lowerRight.WorldExtent.GetLargeMBR(upperLeft.WorldExtent);
				}
			}
			if (lowerRight.EntryCount != 0)
			{
				nodes.Insert(index, lowerRight);
			}
			if (lowerLeft.EntryCount != 0)
			{
				nodes.Insert(index, lowerLeft);
			}
			if (upperRight.EntryCount != 0)
			{
				nodes.Insert(index, upperRight);
			}
			if (upperLeft.EntryCount != 0)
			{
				nodes.Insert(index, upperLeft);
			}
		}

		/// <summary>
		/// Reads the whole header file and parses consecutive 78-byte headers (2 + 4 + 4 + 4 bytes,
		/// then eight doubles for the world and shape extents). HeaderOffset records where each
		/// header starts, so the second header is at 78. Entries are left empty to be loaded later.
		/// </summary>
		private void LoadNodes()
		{
			nodes = new List<ShapeIndexWriter>();
			byte[] data = indexReader.ReadBytes((int)indexStream.Length);
			int pos = 0;
			while (pos < indexStream.Length)
			{
				ShapeIndexWriter node = new ShapeIndexWriter(shapeType);
				node.HeaderOffset = pos;
				node.EntryCount = BitConverter.ToInt16(data, pos);
				pos += 2;
				node.IndexOffset = BitConverter.ToInt32(data, pos);
				pos += 4;
				node.BoundsOffset = BitConverter.ToInt32(data, pos);
				pos += 4;
				node.DataEnd = BitConverter.ToUInt32(data, pos);
				pos += 4;
				node.WorldExtent.Xmin = BitConverter.ToDouble(data, pos);
				pos += 8;
				node.WorldExtent.Ymin = BitConverter.ToDouble(data, pos);
				pos += 8;
				node.WorldExtent.Xmax = BitConverter.ToDouble(data, pos);
				pos += 8;
				node.WorldExtent.Ymax = BitConverter.ToDouble(data, pos);
				pos += 8;
				node.ShapeExtent.Xmin = BitConverter.ToDouble(data, pos);
				pos += 8;
				node.ShapeExtent.Ymin = BitConverter.ToDouble(data, pos);
				pos += 8;
				node.ShapeExtent.Xmax = BitConverter.ToDouble(data, pos);
				pos += 8;
				node.ShapeExtent.Ymax = BitConverter.ToDouble(data, pos);
				pos += 8;
				nodes.Add(node);
			}
		}

		/// <summary>
		/// Writes path + ".rtreed" with the first headerLength bytes of the source, followed, for
		/// polygons and polylines, by each entity's shape bytes copied once in node order. The
		/// written array marks copied ordinals, so a shape stored in several nodes is copied only
		/// once; each ordinal must be below entityCount. For other shape types, only the header is
		/// written.
		/// </summary>
		public void CompactFile(BinaryReader reader, string path, int headerLength, int entityCount)
		{
			FileStream compactStream = new FileStream(path + ".rtreed", FileMode.Create, FileAccess.Write);
			BinaryWriter compactWriter = new BinaryWriter(compactStream);
			reader.BaseStream.Seek(0, SeekOrigin.Begin);
			compactWriter.Write(reader.ReadBytes(headerLength));
			byte[] written = new byte[entityCount];
			long offset = 0;
			if (shapeType == ShapeType.Polygon || shapeType == ShapeType.PolyLine)
			{
				IndexRecord record = new IndexRecord();
				for (int i = 0; i < nodes.Count; i++)
				{
					if (nodes[i].Entries.Count == 0)
					{
						nodes[i].LoadEntries(shapeType, treeReader);
					}
					for (int j = 0; j < nodes[i].EntryCount; j++)
					{
						record = (IndexRecord)nodes[i].Entries[j];
						if (written[record.Ordinal] == 0)
						{
							written[record.Ordinal] = 1;
							offset = record.DataOffset;
							reader.BaseStream.Seek(offset, SeekOrigin.Begin);
							byte[] shapeData = reader.ReadBytes((int)record.DataLength);
							// Points the cached record at its new position in the compacted file.
							record.DataOffset = (uint)compactStream.Position;
							compactWriter.Write(shapeData);
							UpdateDataOffset(record.Ordinal, record.DataOffset);
						}
					}
				}
			}
			compactWriter.Flush();
			compactStream.Close();
		}

		/// <summary>
		/// Loads the entry block of every node that is not yet cached.
		/// </summary>
		private void UpdateDataOffset(int entityId, uint dataOffset)
		{
			for (int i = 0; i < nodes.Count; i++)
			{
				if (nodes[i].Entries.Count == 0)
				{
					nodes[i].LoadEntries(shapeType, treeReader);
				}
			}
		}
		#endregion
	}
}
