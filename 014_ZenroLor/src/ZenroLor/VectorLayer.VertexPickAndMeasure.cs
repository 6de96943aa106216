/*
 * Handles vertex picking, range picking, length and area measurement, and view arithmetic for a
 * vector layer, plus a few record and field helpers. A single-vertex pick builds a box around the
 * cursor from ten times the OnePixelDistance offsets. It walks the entity's coordinates in storage
 * order and pairs the first hit with the GPS entry at the same running index. Range picks cut the
 * repeated closing point from each ring and wrap past the ring's end by appending a second copy of
 * the points. View methods rewrite a caller-owned EdgeBox and rebuild CoordConvertParams through
 * GetConvertParams.
 */
namespace ZenroLor {
	using System;
	using System.Diagnostics;
	using System.Runtime.CompilerServices;
	using System.Windows.Forms;
	using System.IO;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Data.SQLite;
	using App.Geometry;
	using ShapeStorage;

	public partial class VectorLayer {
		/// <summary>
		/// Reads index record numIndex and reports whether its box meets edgeWin. theEdgeBox is
		/// filled whenever the first byte is not 1. uiStart and uiRecLen are written only when the
		/// method returns true, so callers must not use them after a false result.
		/// </summary>
		private bool TryReadEntry(int numIndex, EdgeBox edgeWin, ref uint uiStart, ref uint uiRecLen, ref EdgeBox theEdgeBox)
		{
			//读取SHX中的一条记录
			this.indexReader.BaseStream.Seek(45 * numIndex + 4, SeekOrigin.Begin);
			// Records are 45 bytes each and sit after a 4-byte prefix, so record 2 starts at byte
			// 94. Bytes 5 to 36 hold four doubles for the box, and bytes 37 and 41 hold two UInt32
			// values.
			byte[] head_Rec = indexReader.ReadBytes(45);

			// A record whose first byte is 1 is rejected before any output is touched.
			if ((head_Rec[0] == 1)) return false;

			double boundLeft = System.BitConverter.ToDouble(head_Rec, 5);
			double boundBottom = System.BitConverter.ToDouble(head_Rec, 13);
			double boundRight = System.BitConverter.ToDouble(head_Rec, 21);
			double boundTop = System.BitConverter.ToDouble(head_Rec, 29);
			theEdgeBox.Xmin = boundLeft;
			theEdgeBox.Ymin = boundBottom;
			theEdgeBox.Xmax = boundRight;
			theEdgeBox.Ymax = boundTop;

			// The record counts as a match unless edgeWin reports the box as entirely beyond it.
			bool bRet = (!edgeWin.IsBeyond(theEdgeBox));
			if (bRet == true) {
				uiStart = System.BitConverter.ToUInt32(head_Rec, 37);
				uiRecLen = System.BitConverter.ToUInt32(head_Rec, 41);
			}

			return bRet;
		}

		/// <summary>
		/// 创建一个记录的默认值列表
		/// </summary>
		/// <returns>属性默认值列表</returns>
		public List<string> CreateEmptyFieldValues()
		{
			// Builds one value per entry of fieldTypes, in the same order. Double and Integer
			// fields get "0" and every other type gets "", so three fields typed Integer, Text and
			// Double yield "0", "" and "0".
			List<string> liRet = new List<string>();
			for (int i = 0; i < fieldTypes.Count; i++) {
				if (fieldTypes[i] == FieldType.Double || fieldTypes[i] == FieldType.Integer) {
					liRet.Add("0");
				}
				else {
					liRet.Add("");
				}
			}
			return liRet;
		}

		#region 编辑坐标

		/// <summary>
		/// 保存缓冲的坐标，保存到内存和文件
		/// </summary>
		public void SaveBufferCoord()
		{
			// Point entries are saved with empty satellite info. Line and polygon entries pass
			// null satellite lists, and the polygon also passes its stored area and length.
			if (this.bufferEntries == null || this.bufferEntries.Count == 0) {
				return;
			}
			// Each entry is cast according to the layer's shapeType, so every buffered entity must
			// match the layer's geometry type or the cast throws.
			foreach (BufferedEntity entry in bufferEntries) {
				if (shapeType == ZenroLor.ShapeType.Point) {
					XPoint vPoint = (XPoint)entry.Entity;
					UpdateEntityCoord(ref vPoint, default(XGPSInfo));
				}
				else if (shapeType == ZenroLor.ShapeType.Polygon) {
					XArea vArea = (XArea)entry.Entity;
					UpdateEntityCoord(ref vArea, (List<XGPSInfo>)null, entry.Area, entry.Length);
				}
				else if (shapeType == ZenroLor.ShapeType.PolyLine) {
					XLine vLine = (XLine)entry.Entity;
					UpdateEntityCoord(ref vLine, (List<XGPSInfo>)null, entry.Length);
				}
			}
		}

		#endregion

		/// <summary>
		/// 取得某坐标的相同坐标列表
		/// </summary>
		/// <param name="tCoord">某坐标</param>
		/// <param name="theVL">所有要素</param>
		/// <returns>与某坐标相同的要素列表</returns>
		public List<XPoint> GetTheSameCoordPoint(XCoord tCoord, VectorLayer theVL)
		{
			// Returns null unless theVL is a read-write point layer. The lookup goes through this
			// layer's spatialIndex, with theVL passed along.
			if (theVL.ShapeType == ZenroLor.ShapeType.Point && theVL.LayerType == CoordFileType.ReadWrite) {
				return spatialIndex.FindPointsAt(tCoord, theVL);
			}

			return null;
		}

		/// <summary>
		/// 从多边形中由绘制顺序取得坐标
		/// </summary>
		/// <param name="cursorPos">绘制的坐标</param>
		/// <param name="theArea">多边形要素</param>
		/// <param name="cParams">坐标转换参数</param>
		/// <param name="gpsInfos">gpsinfo信息</param>
		/// <returns>得到的某坐标点</returns>
		public static XGPSCoord GetCoordFromPolygonBySelectOrder(ref XArea theArea, XCoord cursorPos, CoordConvertParams cParams, ref List<XGPSInfo> gpsInfos)
		{
			// The search box extends ten times the OnePixelDistance offsets on each side of the
			// cursor. The first vertex found inside it wins, even if another vertex lies closer.
			PointD thePd = OnePixelDistance(cParams);
			thePd.X *= 10;
			thePd.Y *= 10;

			EdgeBox ebox = new EdgeBox(cursorPos.X - thePd.X, cursorPos.Y - thePd.Y, cursorPos.X + thePd.X, cursorPos.Y + thePd.Y);

			// Counts every coordinate visited across outer and inner rings, including each ring's
			// closing point. The count is used as the position in gpsInfos.
			int coordIndex = 0;
			foreach (XIsland island in theArea.Islands) {
				foreach (XCoord c in island.OutRing) {
					if (ebox.IsInBox(c)) {
						// An empty or null GPS list still yields the coordinate, paired with a
						// default XGPSInfo.
						if (gpsInfos != null && gpsInfos.Count != 0) {
							return new XGPSCoord(c, gpsInfos[coordIndex]);
						}
						return new XGPSCoord(c, default(XGPSInfo));
					}
					coordIndex++;
				}
				foreach (XPart part in island.InRings) {
					foreach (XCoord c in part.Points) {
						if (ebox.IsInBox(c)) {
							if (gpsInfos != null && gpsInfos.Count != 0) {
								return new XGPSCoord(c, gpsInfos[coordIndex]);
							}
							else {
								return new XGPSCoord(c, default(XGPSInfo));
							}
						}
						coordIndex++;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// 从线要素中由绘制顺序取得坐标
		/// </summary>
		/// <param name="cursorPos">绘制的坐标</param>
		/// <param name="theLine">线要素</param>
		/// <param name="cParams">坐标转换参数</param>
		/// <param name="gpsInfos">gpsinfo信息</param>
		/// <returns>得到的某坐标点</returns>
		public static XGPSCoord GetCoordFromPolylineBySelectOrder(ref XLine theLine, XCoord cursorPos, CoordConvertParams cParams, ref List<XGPSInfo> gpsInfos)
		{
			PointD thePd = OnePixelDistance(cParams);
			thePd.X *= 10;
			thePd.Y *= 10;

			EdgeBox ebox = new EdgeBox(cursorPos.X - thePd.X, cursorPos.Y - thePd.Y, cursorPos.X + thePd.X, cursorPos.Y + thePd.Y);
			int coordindex = 0;
			foreach (XPart part in theLine.Parts) {
				foreach (XCoord c in part.Points) {
					if (ebox.IsInBox(c)) {
						// gpsInfos must not be null here. GetCoordFromEntityBySelectOrder replaces
						// a null list with an empty one before calling.
						if (gpsInfos.Count != 0) {
							return new XGPSCoord(c, gpsInfos[coordindex]);
						}
						return new XGPSCoord(c, default(XGPSInfo));
					}
					coordindex++;
				}
			}
			return null;
		}

		/// <summary>
		/// 从点要素中由绘制顺序取得坐标
		/// </summary>
		/// <param name="thePoint">点要素</param>
		/// <param name="cursorPos">绘制的坐标</param>
		/// <param name="cParams">坐标转换参数</param>
		/// <param name="gpsInfo">gpsinfo信息</param>
		/// <returns>取得的某坐标点</returns>
		public static XGPSCoord GetCoordFromPointBySelectOrder(ref XPoint thePoint, XCoord cursorPos, CoordConvertParams cParams, XGPSInfo gpsInfo)
		{
			// Uses the same ten-offset tolerance as the line and polygon picks, but tests only the
			// single point coordinate.
			PointD thePd = OnePixelDistance(cParams);
			thePd.X *= 10;
			thePd.Y *= 10;

			EdgeBox ebox = new EdgeBox(cursorPos.X - thePd.X, cursorPos.Y - thePd.Y, cursorPos.X + thePd.X, cursorPos.Y + thePd.Y);

			if (ebox.IsInBox(thePoint.Coord))
				return new XGPSCoord(thePoint.Coord, gpsInfo);

			return null;
		}

		/// <summary>
		/// 取得某要素一个坐标点
		/// </summary>
		/// <param name="theVL">所有要素所在的图层</param>
		/// <param name="entityID">要素的位置索引</param>
		/// <param name="cursorPos">此要素的坐标</param>
		/// <param name="cParams">坐标转换参数</param>
		/// <returns>得到的坐标</returns>
		public static XGPSCoord GetCoordFromEntityBySelectOrder(ref VectorLayer theVL, int entityID, XCoord cursorPos, CoordConvertParams cParams)
		{
			// A null coordinate object for entityID returns null before any GPS lookup.
			Object obj = theVL.GetCoord(entityID);
			if (obj == null)
				return null;
			List<XGPSInfo> gpsInfos = new List<XGPSInfo>();
			if (theVL.ShapeType == ZenroLor.ShapeType.Point) {
				XPoint thePoint = (XPoint)obj;
				//读取保存于dat内部的gps信息
				gpsInfos = theVL.GetGPSInfor(thePoint.EntityID);
				if (gpsInfos == null || gpsInfos.Count == 0) {
					return GetCoordFromPointBySelectOrder(ref thePoint, cursorPos, cParams, default(XGPSInfo));
				}
				else {
					return GetCoordFromPointBySelectOrder(ref thePoint, cursorPos, cParams, gpsInfos[0]);
				}
			}
			else if (theVL.ShapeType == ZenroLor.ShapeType.PolyLine) {
				XLine theLine = (XLine)obj;
				//读取保存于dat内部的gps信息
				gpsInfos = theVL.GetGPSInfor(theLine.EntityID);
				if (gpsInfos == null)
					gpsInfos = new List<XGPSInfo>();
				return GetCoordFromPolylineBySelectOrder(ref theLine, cursorPos, cParams, ref gpsInfos);
			}
			else {
				// Any shape type other than Point or PolyLine is handled as a polygon, so the
				// object must be an XArea.
				XArea theArea = (XArea)obj;
				//读取保存于dat内部的gps信息
				gpsInfos = theVL.GetGPSInfor(theArea.EntityID);
				if (gpsInfos == null)
					gpsInfos = new List<XGPSInfo>();
				return GetCoordFromPolygonBySelectOrder(ref theArea, cursorPos, cParams, ref gpsInfos);
			}
		}

		#region 根据坐标取得要素的集合
		/// <summary>
		/// 根据线要素中某坐标集合类型
		/// </summary>
		/// <param name="theVL">线图层</param>
		/// <param name="entityID">要素索引</param>
		/// <param name="coordStart">限制坐标</param>
		/// <param name="coordEnd">限制坐标</param>
		/// <param name="coordDir">拉伸坐标</param>
		/// <param name="currentCParams">坐标转换参数</param>
		/// <returns>符合限制条件的所取得的坐标集合</returns>
		public static List<XGPSCoord> GetCoordsFromEntityBySelectOrder(ref VectorLayer theVL, int entityID, XCoord coordStart, XCoord coordEnd, XCoord coordDir, CoordConvertParams currentCParams)
		{
			// Dispatches a range pick by layer geometry. Polygons use the direction coordinate to
			// choose which way round the ring to go, polylines ignore it, and point layers get
			// null.
			Object obj = theVL.GetCoord(entityID);
			if (obj == null) {
				return null;
			}
			// The GPS list is looked up by entityID and may be null. Both range helpers accept a
			// null list.
			List<XGPSInfo> gpsInfos = theVL.GetGPSInfor(entityID);
			if (theVL.ShapeType == ZenroLor.ShapeType.Polygon) {
				XArea theArea = (XArea)obj;
				return GetCoordsFromPolygonBySelectOrder(ref theArea, ref coordStart, ref coordDir, ref coordEnd, ref gpsInfos, currentCParams);
			}
			else if (theVL.ShapeType == ZenroLor.ShapeType.PolyLine) {
				XLine theLine = (XLine)obj;
				return GetCoordsFormPolylineBySelectOrder(ref theLine, ref coordStart, ref coordEnd, ref gpsInfos, currentCParams);
			}
			else {
				return null;
			}
		}

		/// <summary>
		/// 取得多边形多个符合限制条件的坐标
		/// </summary>
		/// <param name="theArea">多边形</param>
		/// <param name="coordStart">限制的第一个坐标</param>
		/// <param name="coordDir">旁边的坐标</param>
		/// <param name="coordEnd">限制的最后一个坐标</param>
		/// <param name="gps">需要取得的gps信息</param>
		/// <param name="currentCParams">坐标转换参数</param>
		/// <returns>符合条件的多个坐标</returns>
		public static List<XGPSCoord> GetCoordsFromPolygonBySelectOrder(ref XArea theArea, ref XCoord coordStart, ref XCoord coordDir, ref XCoord coordEnd, ref List<XGPSInfo> gps, CoordConvertParams currentCParams)
		{
			if (theArea == null) {
				return null;
			}
			// Holds the offset into gps where the current ring's entries begin. Each ring consumes
			// Count − 1 entries, because its closing point has no entry of its own.
			int gpsIndex = 0;
			// The range pick uses the raw OnePixelDistance offsets as its tolerance, without the
			// tenfold scaling of the single-vertex pick.
			PointD pointD = OnePixelDistance(currentCParams);
			List<XGPSCoord> coords = new List<XGPSCoord>();
			try {
				foreach (XIsland island in theArea.Islands) {
					if (gps != null && gps.Count > 0) {
						// For an outer ring of 5 points (4 distinct plus the closing repeat)
						// starting at gpsIndex 0, this takes entries 0 to 3. The next ring then
						// starts at offset 4.
						coords = GetRingCoordsByPick(ref island.OutRing, ref coordStart, ref coordDir, ref coordEnd, pointD, gps.GetRange(gpsIndex, island.OutRing.Count - 1));
					}
					else {
						coords = GetRingCoordsByPick(ref island.OutRing, ref coordStart, ref coordDir, ref coordEnd, pointD, null);
					}
					// The first ring that yields a non-null range ends the search. Later islands
					// and holes are not examined.
					if (coords != null) {
						return coords;
					}
					gpsIndex = gpsIndex + island.OutRing.Count - 1;
					if (island.InRings == null)
						continue;
					foreach (XPart part in island.InRings) {
						if (gps != null && gps.Count > 0) {
							coords = GetRingCoordsByPick(ref part.Points, ref coordStart, ref coordDir, ref coordEnd, pointD, gps.GetRange(gpsIndex, part.Points.Count - 1));
						}
						else {
							coords = GetRingCoordsByPick(ref part.Points, ref coordStart, ref coordDir, ref coordEnd, pointD, null);
						}
						if (coords != null) {
							return coords;
						}
						gpsIndex = gpsIndex + part.Points.Count - 1;
					}
				}
				return null;
			}
			catch (Exception e) {
				// Any failure is rethrown as a plain Exception whose message holds gpsIndex, the
				// GPS count and the stack trace. The original exception type is lost.
				throw new Exception(gpsIndex + "  " + gps.Count + "  " + e.StackTrace);
			}
		}

		/// <summary>
		/// Picks a run of vertices on one closed ring. points must repeat its first coordinate at
		/// the end, and theGPS, when given, must hold one entry per distinct vertex. It returns
		/// null only when coordDir is given and the start or end vertex is not found on this ring.
		/// Otherwise it returns a list, and an unfound start or end falls back to index 0.
		/// </summary>
		private static List<XGPSCoord> GetRingCoordsByPick(ref List<XCoord> points, ref XCoord coordStart, ref XCoord coordDir, ref XCoord coordEnd, PointD limitedDataWidth, List<XGPSInfo> theGPS)
		{
			//数组composePoints存储当前的island的所有点坐标，第一个和最后一个点重复
			List<XCoord> composePoints = new List<XCoord>(points.Count); //island绘制的点，第一个和最后一个坐标相同
			composePoints.AddRange(points);
			// After this, indices 0 to n−1 address each distinct vertex once, which the
			// wrap-around arithmetic below relies on.
			composePoints.RemoveAt(points.Count - 1);//消除island重复的最后一个点
			//finenGPSinfo 保存日期和偶然误差
			List<XGPSInfo> finenGPSinfo = null;//保存GPS信息的数组
			if (theGPS != null) {
				finenGPSinfo = new List<XGPSInfo>(theGPS.Count);
				finenGPSinfo.AddRange(theGPS);
			}
			int startIndex = 0;
			int endIndex = 0;
			bool foundStart = false;
			bool foundDir = false;
			bool foundEnd = false;
			// Records the order in which the start (1), direction (2) and end (3) boxes are first
			// hit during the forward scan. Each value is added at most once.
			List<byte> areaOrder = new List<byte>(3);
			EdgeBox boxStart = new EdgeBox(coordStart.X - limitedDataWidth.X, coordStart.Y - limitedDataWidth.Y, coordStart.X + limitedDataWidth.X, coordStart.Y + limitedDataWidth.Y);
			EdgeBox boxDir = new EdgeBox(0, 0, 0, 0);
			if (coordDir != null) {
				boxDir = new EdgeBox(coordDir.X - limitedDataWidth.X, coordDir.Y - limitedDataWidth.Y, coordDir.X + limitedDataWidth.X, coordDir.Y + limitedDataWidth.Y);
			}
			EdgeBox boxEnd = new EdgeBox(0, 0, 0, 0);
			if (coordEnd != null) {
				boxEnd = new EdgeBox(coordEnd.X - limitedDataWidth.X, coordEnd.Y - limitedDataWidth.Y, coordEnd.X + limitedDataWidth.X, coordEnd.Y + limitedDataWidth.Y);
			}
			//取得符合限制项的范围内的坐标的索引号
			for (int coordIndex = 0; coordIndex < composePoints.Count; coordIndex++) {
				if (foundStart == false && boxStart.IsInBox(composePoints[coordIndex])) {
					startIndex = coordIndex;
					areaOrder.Add(1);
					foundStart = true;
				}
				if (coordDir != null && foundDir == false && boxDir.IsInBox(composePoints[coordIndex])) {
					areaOrder.Add(2);
					foundDir = true;
				}
				if (foundEnd == false && boxEnd.IsInBox(composePoints[coordIndex])) {
					endIndex = coordIndex;
					areaOrder.Add(3);
					foundEnd = true;
				}
			}

			//取得isLand的从起始坐标到结束坐标之间的所有坐标
			if (coordDir == null) {
				//没有提供中间坐标，只由起始坐标和结束坐标取得一个坐标集合
				List<XGPSCoord> retcoords = new List<XGPSCoord>();
				if (coordEnd == null) {
					// With no end coordinate the result is the single start vertex, or index 0 if
					// the start box matched nothing.
					if (finenGPSinfo == null || finenGPSinfo.Count == 0)
						retcoords.Add(new XGPSCoord(composePoints[startIndex], default(XGPSInfo)));
					else
						retcoords.Add(new XGPSCoord(composePoints[startIndex], finenGPSinfo[startIndex]));
				}
				else {
					// Neighbouring vertices return just the two of them. A difference of n−1
					// covers the pair that meets across the ring's seam: with n = 5, indices 0 and
					// 4 return two coordinates.
					if ((Math.Abs(endIndex - startIndex) == 1 || Math.Abs(endIndex - startIndex) == composePoints.Count - 1)) {
						if (finenGPSinfo != null && finenGPSinfo.Count != 0) {
							retcoords.Add(new XGPSCoord(composePoints[startIndex], finenGPSinfo[startIndex]));
							retcoords.Add(new XGPSCoord(composePoints[endIndex], finenGPSinfo[endIndex]));
						}
						else {
							retcoords.Add(new XGPSCoord(composePoints[startIndex], default(XGPSInfo)));
							retcoords.Add(new XGPSCoord(composePoints[endIndex], default(XGPSInfo)));
						}
					}
					else {
						// The forward walk crosses the seam. With n = 6, start 4 and end 1,
						// endIndex becomes 7, the doubled list is read at 4, 5, 6 and 7, and the
						// result is vertices 4, 5, 0 and 1.
						if (startIndex > endIndex) {
							endIndex = endIndex + composePoints.Count;//Island的第一个和最后一个点相连的地方
							composePoints.Capacity = composePoints.Count * 2;
							composePoints.AddRange(composePoints);
							if (finenGPSinfo != null) {
								finenGPSinfo.Capacity = finenGPSinfo.Count * 2;
								finenGPSinfo.AddRange(finenGPSinfo);
							}
							List<XGPSCoord> tmpList = new List<XGPSCoord>(endIndex - startIndex);

							for (int i = startIndex; i <= endIndex; i++) {
								XGPSCoord gpsCoord = new XGPSCoord();
								gpsCoord.X = composePoints[i].X;
								gpsCoord.Y = composePoints[i].Y;
								gpsCoord.H = composePoints[i].H;
								if (finenGPSinfo != null)
									gpsCoord.gpsInfo = finenGPSinfo[i];
								tmpList.Add(gpsCoord);
							}
							return tmpList;
						}
						else {
							for (int i = startIndex; i <= endIndex; i++) {
								if (finenGPSinfo != null && finenGPSinfo.Count != 0) {
									retcoords.Add(new XGPSCoord(composePoints[i], finenGPSinfo[i]));
								}
								else {
									retcoords.Add(new XGPSCoord(composePoints[i], default(XGPSInfo)));
								}
							}
						}

					}
				}
				return retcoords;
			}
			else {
				//areaOrder按遍历顺序记录起始(1)、中间(2)和结束(3)坐标，三者必须都存在
				if (foundDir == false) {
					areaOrder.Add(2);
				}
				// Fewer than three markers means the start or end box was not hit on this ring, so
				// the caller moves on to the next ring.
				if (areaOrder.Count != 3) {
					return null;
				}
				string strSelPtOrder = "" + areaOrder[0] + areaOrder[1] + areaOrder[2];
				bool hasMid = false;
				// The orders 123, 231 and 312 are the cyclic rotations in which the direction
				// vertex lies after the start when walking forward. In these cases the result runs
				// forward from start to end.
				if (strSelPtOrder == "123" || strSelPtOrder == "231" || strSelPtOrder == "312") {
					hasMid = true;
				}

				if (hasMid) {//若有中间点
					if (strSelPtOrder == "123") {
						List<XGPSCoord> tmpList = new List<XGPSCoord>(endIndex - startIndex);
						for (int i = startIndex; i <= endIndex; i++) {
							XGPSCoord gpsCoord = new XGPSCoord();
							gpsCoord.X = composePoints[i].X;
							gpsCoord.Y = composePoints[i].Y;
							gpsCoord.H = composePoints[i].H;
							if (finenGPSinfo != null)
								gpsCoord.gpsInfo = finenGPSinfo[i];
							tmpList.Add(gpsCoord);
						}
						return tmpList;

					}
					else {
						// Orders 231 and 312 both mean the end was met before the start in the
						// scan, so the forward walk continues past the seam into the second copy.
						endIndex = endIndex + composePoints.Count;//Island的第一个和最后一个点相连的地方
						composePoints.Capacity = composePoints.Count * 2;
						composePoints.AddRange(composePoints);//重复island的一组点
						if (finenGPSinfo != null) {
							finenGPSinfo.Capacity = finenGPSinfo.Count * 2;
							finenGPSinfo.AddRange(finenGPSinfo);
						}
						List<XGPSCoord> tmpList = new List<XGPSCoord>(endIndex - startIndex);
						for (int i = startIndex; i <= endIndex; i++) {
							XGPSCoord gpsCoord = new XGPSCoord();
							gpsCoord.X = composePoints[i].X;
							gpsCoord.Y = composePoints[i].Y;
							gpsCoord.H = composePoints[i].H;
							if (finenGPSinfo != null)
								gpsCoord.gpsInfo = finenGPSinfo[i];
							tmpList.Add(gpsCoord);
						}
						return tmpList;
					}
				}
				else {
					// Orders 132, 213 and 321 walk backwards. When the start index is already
					// larger, a plain descending loop from start to end is enough.
					if (startIndex > endIndex) {
						List<XGPSCoord> tmpList = new List<XGPSCoord>(startIndex - endIndex);
						for (int i = startIndex; i >= endIndex; i--) {
							XGPSCoord gpsCoord = new XGPSCoord();
							gpsCoord.X = composePoints[i].X;
							gpsCoord.Y = composePoints[i].Y;
							gpsCoord.H = composePoints[i].H;

							if (finenGPSinfo != null)
								gpsCoord.gpsInfo = finenGPSinfo[i];
							tmpList.Add(gpsCoord);
						}
						return tmpList;
					}
					else {
						// The start is moved into the second copy so the descending walk can cross
						// the seam. With n = 6, start 1 and end 4, startIndex becomes 7, and the
						// result is vertices 1, 0, 5 and 4.
						startIndex = startIndex + composePoints.Count;//Island的第一个和最后一个点相连的地方
						composePoints.Capacity = composePoints.Count * 2;
						composePoints.AddRange(composePoints);//重复island的一组点
						if (finenGPSinfo != null) {
							finenGPSinfo.Capacity = finenGPSinfo.Count * 2;
							finenGPSinfo.AddRange(finenGPSinfo);
						}
						List<XGPSCoord> tmpList = new List<XGPSCoord>(startIndex - endIndex);
						for (int i = startIndex; i >= endIndex; i--) {
							XGPSCoord gpsCoord = new XGPSCoord();
							gpsCoord.X = composePoints[i].X;
							gpsCoord.Y = composePoints[i].Y;
							gpsCoord.H = composePoints[i].H;
							if (finenGPSinfo != null)
								gpsCoord.gpsInfo = finenGPSinfo[i];
							tmpList.Add(gpsCoord);
						}
						return tmpList;
					}

				}
			}
		}

		/// <summary>
		/// 取得线要素中多个符合限制条件的坐标
		/// </summary>
		/// <param name="theLine">线要素</param>
		/// <param name="coordStart">限制的第一个坐标</param>
		/// <param name="coordEnd">限制的最后一个坐标</param>
		/// <param name="gps">需要取得的gps信息</param>
		/// <param name="currentCParams">坐标转换参数</param>
		/// <returns>符合条件的多个坐标</returns>
		public static List<XGPSCoord> GetCoordsFormPolylineBySelectOrder(ref XLine theLine, ref XCoord coordStart, ref XCoord coordEnd, ref List<XGPSInfo> gps, CoordConvertParams currentCParams)
		{
			if (theLine == null) {
				return null;
			}
			int gpsIndex = 0;
			PointD pointD = OnePixelDistance(currentCParams);
			List<XGPSCoord> coords = new List<XGPSCoord>();
			foreach (XPart part in theLine.Parts) {
				if (gps != null && gps.Count > 0) {
					// Lines are open, so each part consumes exactly Count GPS entries, with no
					// closing-point adjustment as in polygons.
					coords = GetPolylineCoordsBetween(ref part.Points, ref coordStart, ref coordEnd, pointD, gps.GetRange(gpsIndex, part.Points.Count));
				}
				else {
					coords = GetPolylineCoordsBetween(ref part.Points, ref coordStart, ref coordEnd, pointD, null);
				}
				if (coords != null) {
					return coords;
				}
				gpsIndex = gpsIndex + part.Points.Count;
			}
			return null;
		}

		/// <summary>
		/// Returns the vertices between the first match in the start box and the first match in the
		/// end box, in the order from start to end. coordStart and coordEnd must be non-null. gps,
		/// when given, must be indexed like composePoints. The result is null if either box is
		/// never hit.
		/// </summary>
		private static List<XGPSCoord> GetPolylineCoordsBetween(ref List<XCoord> composePoints, ref XCoord coordStart, ref XCoord coordEnd, PointD limitedDataWidth, List<XGPSInfo> gps)
		{
			int startIndex = 0;
			int endIndex = 0;
			int index = 0;
			bool foundStart = false;
			bool foundEnd = false;
			bool reverse = false;
			EdgeBox boxStart = new EdgeBox(coordStart.X - limitedDataWidth.X, coordStart.Y - limitedDataWidth.Y, coordStart.X + limitedDataWidth.X, coordStart.Y + limitedDataWidth.Y);
			EdgeBox boxEnd = new EdgeBox(coordEnd.X - limitedDataWidth.X, coordEnd.Y - limitedDataWidth.Y, coordEnd.X + limitedDataWidth.X, coordEnd.Y + limitedDataWidth.Y);
			// The scan stops once both boxes are matched. reverse records whether the end box was
			// hit first. If a single vertex lies in both boxes, reverse stays false and the result
			// is that one vertex.
			for (int i = 0; i < composePoints.Count; i++) {
				if (foundStart == false && boxStart.IsInBox(composePoints[i])) {
					startIndex = i;
					foundStart = true;
					if (foundEnd) {
						break;
					}
					reverse = false;
				}
				if (foundEnd == false && boxEnd.IsInBox(composePoints[i])) {
					endIndex = i;
					foundEnd = true;
					if (foundStart) {
						break;
					}
					reverse = true;
				}
			}
			if (!foundStart || !foundEnd) {
				return null;
			}
			// For start 2 and end 5 the result is vertices 2, 3, 4 and 5. For start 5 and end 2
			// the reverse branch gives 5, 4, 3 and 2.
			if (!reverse) {
				List<XGPSCoord> tmpList = new List<XGPSCoord>(endIndex - startIndex);
				for (index = startIndex; index <= endIndex; index++) {
					XGPSCoord gpsCoord = new XGPSCoord();
					gpsCoord.X = composePoints[index].X;
					gpsCoord.Y = composePoints[index].Y;
					gpsCoord.H = composePoints[index].H;
					if (gps != null)
						gpsCoord.gpsInfo = gps[index];
					tmpList.Add(gpsCoord);
				}
				return tmpList;
			}
			else {
				List<XGPSCoord> tmpList1 = new List<XGPSCoord>(startIndex - endIndex);
				for (index = startIndex; index >= endIndex; index--) {
					XGPSCoord gpsCoord = new XGPSCoord();
					gpsCoord.X = composePoints[index].X;
					gpsCoord.Y = composePoints[index].Y;
					gpsCoord.H = composePoints[index].H;
					if (gps != null)
						gpsCoord.gpsInfo = gps[index];
					tmpList1.Add(gpsCoord);
				}
				return tmpList1;
			}
		}

		#endregion

		#region 根据时间获取获取要素的坐标集合

		/// <summary>
		/// 获取要素中最后采集日期
		/// </summary>
		/// <param name="entityID">要素索引</param>
		/// <returns>点要素采集的时间点；线、面采集的条件下，每个顶点采集的时间点均可能不同，则返回创建时间最近日期</returns>
		public int GetEntityLastCollectedDate(int entityID)
		{
			// Returns 0 when the entity has no GPS entries or the layer is of another shape type.
			// Points use their first entry, while lines and polygons use the largest GPSData over
			// all vertices.
			int dateLast = 0;
			List<XGPSInfo> gpsInfos = GetGPSInfor(entityID);
			if (gpsInfos == null || gpsInfos.Count == 0) { return 0; }

			if (this.shapeType == ZenroLor.ShapeType.Point)
				return gpsInfos[0].GPSData;
			//面要素或线要素的情形
			else if (this.shapeType == ZenroLor.ShapeType.Polygon ||
					this.shapeType == ZenroLor.ShapeType.PolyLine) {
				dateLast = gpsInfos[0].GPSData;
				foreach (XGPSInfo tmp in gpsInfos) {
					if (dateLast < tmp.GPSData) {
						dateLast = tmp.GPSData;
					}
				}
			}
			return dateLast;
		}

		#endregion

		/// <summary>
		/// 取得某面要素的面积
		/// </summary>
		/// <param name="theArea">area要素</param>
		/// <param name="beZone">bool型,是否为投影坐标</param>
		/// <param name="zone">投影分带</param>
		/// <param name="prjModel">投影模式</param>
		/// <returns>返回计算出的面积值</returns>
		public static double GetAreaArea(ref XArea theArea, bool beZone, int zone, int prjModel)
		{
			// Outer rings add their absolute area and inner rings subtract theirs, so ring
			// orientation does not matter. An island of 100 with a hole of 20 contributes 80.
			double dRing = 0;
			foreach (XIsland island in theArea.Islands) {
				dRing = dRing + Math.Abs(GetRingArea(ref island.OutRing, beZone, zone, prjModel));
				foreach (XPart part in island.InRings) {
					dRing = dRing - Math.Abs(GetRingArea(ref part.Points, beZone, zone, prjModel));
				}
			}
			return dRing;
		}

		/// <summary>
		/// 计算线要素的长度
		/// </summary>
		/// <param name="theLine">线要素</param>
		/// <param name="beZone">bool型,判断是否为投影坐标</param>
		/// <param name="zone">投影分带</param>
		/// <param name="prjModel">投影模式，小于2时扣除带号</param>
		/// <returns>返回计算出的线要素长度值</returns>
		public static double GetLineLength(ref XLine theLine, bool beZone, int zone, int prjModel)
		{
			double dRet = 0;
			foreach (XPart part in theLine.Parts) {
				dRet = dRet + GetLength(ref part.Points, beZone, zone, prjModel);
			}
			return dRet;
		}

		/// <summary>
		/// 取得封闭环的面积
		/// </summary>
		/// <param name="liPts">列表坐标</param>
		/// <param name="beZone">判断是否为投影坐标</param>
		/// <param name="zone">投影分带</param>
		/// <param name="prjModel">投影模式</param>
		/// <returns>计算出的面积值</returns>
		public static double GetRingArea(ref List<XCoord> liPts, bool beZone, int zone, int prjModel)
		{
			// Applies the trapezoid sum ½·Σ(xᵢ₊₁ − xᵢ)(yᵢ₊₁ + yᵢ) over consecutive pairs without
			// wrapping, so the ring must repeat its first point at the end. The result is signed.
			// The counter-clockwise unit square (0,0), (1,0), (1,1), (0,1), (0,0) gives terms 0,
			// 0, −2 and 0, so the area is −1.
			double dRing = 0;
			// For a closed ring, subtracting the same zoneY from every Y cancels out of the sum.
			// The offset only keeps the multiplied Y values small.
			int zoneY = zone * 1000000;
			for (int i = 0; i < liPts.Count - 1; i++) {
				if ((beZone && prjModel < 2))//投影坐标并且地理坐标
				{
					dRing = dRing + (liPts[i + 1].X - liPts[i].X) * ((liPts[i + 1].Y - zoneY) + (liPts[i].Y - zoneY));
				}
				else {
					dRing = dRing + (liPts[i + 1].X - liPts[i].X) * (liPts[i + 1].Y + liPts[i].Y);
				}
			}
			dRing = dRing * 0.5;
			return dRing;
		}

		/// <summary>
		/// 计算面要素的周长
		/// </summary>
		/// <param name="theArea">area要素</param>
		/// <param name="beZone">判断是否为投影坐标</param>
		/// <param name="zone">投影分带</param>
		/// <param name="prjModel">投影模式</param>
		/// <returns>返回计算出的长度</returns>
		public static double GetAreaLength(ref XArea theArea, bool beZone, int zone, int prjModel)
		{
			double dRing = 0;
			foreach (XIsland island in theArea.Islands) {
				dRing = dRing + GetLength(ref island.OutRing, beZone, zone, prjModel);
				// Holes add their boundary length to the perimeter rather than subtracting it.
				foreach (XPart part in island.InRings) {
					dRing = dRing + GetLength(ref part.Points, beZone, zone, prjModel);
				}
			}
			return dRing;
		}

		/// <summary>
		/// 取得坐标序列的长度
		/// </summary>
		/// <param name="liPts">列表坐标</param>
		/// <param name="beZone">判断是否为投影坐标</param>
		/// <param name="zone">投影分带</param>
		/// <param name="prjModel">投影模式</param>
		/// <returns>返回计算出的长度</returns>
		public static double GetLength(ref List<XCoord> liPts, bool beZone, int zone, int prjModel)
		{
			double dRet = 0;
			double dX = 0;
			double dY = 0;
			int zoneY = zone * 1000000;
			// Sums straight segment lengths between consecutive points, and lists with fewer than
			// two points give 0. For (0,0), (3,4), (3,10) the segments are 5 and 6, giving 11.
			for (int i = 0; i < liPts.Count - 1; i++) {
				dX = liPts[i + 1].X - liPts[i].X;
				if (beZone && prjModel < 2)//投影坐标并且地理坐标
				{
					dY = liPts[i + 1].Y - zoneY - (liPts[i].Y - zoneY);
				}
				else {
					dY = liPts[i + 1].Y - liPts[i].Y;
				}

				dRet = dRet + Math.Sqrt(dX * dX + dY * dY);
			}
			return dRet;
		}

		#region 根据父控件大小及原图的边界，计算出坐标转换参数
		/// <summary>
		/// 显示模式：FillOut
		/// 
		/// 修改边界，使边界合乎屏幕的宽高比(以屏幕宽高比为参照，向edgeBox中一扩一缩)
		/// 并据此边界，重算坐标转换参数（cParams)
		/// </summary>
		/// <param name="cParams">坐标转换参数</param>
		/// <param name="bounds">确定的边界</param>
		/// <param name="screenBound">屏幕大小</param>
		public static void GetFullCanvasCParams(ref CoordConvertParams cParams, ref EdgeBox bounds, System.Drawing.Rectangle screenBound)
		{
			// The bounds are widened around their centre until the Y extent divided by the X
			// extent equals screen width over height. Screen height and the X extent must be
			// non-zero.
			double screenWHRation = screenBound.Width * 1.0 / screenBound.Height;
			// Both branches only enlarge the box. With an 800×400 screen (ratio 2), X 0..100 and Y
			// 0..300 give a ratio of 3, so the X extent grows to 150 and becomes −25..125.
			if ((bounds.Ymax - bounds.Ymin) / (bounds.Xmax - bounds.Xmin) >= screenWHRation)
			{
				//the bounds shouldn't be wider
				double nBoundWidth = (bounds.Ymax - bounds.Ymin) / screenWHRation;
				bounds.Xmin = bounds.Xmin - (nBoundWidth - (bounds.Xmax - bounds.Xmin)) / 2;
				bounds.Xmax = bounds.Xmin + nBoundWidth;
			}
			else
			{
				//the bounds shouldn't be higher
				double nBoundHeight = (bounds.Xmax - bounds.Xmin) * screenWHRation ;
				bounds.Ymin = bounds.Ymin - (nBoundHeight - (bounds.Ymax - bounds.Ymin)) / 2;
				bounds.Ymax = bounds.Ymin + nBoundHeight;
			}

			cParams = GetConvertParams(bounds,
			  new EdgeBox(0, 0, screenBound.Width, screenBound.Height));
		}

		#endregion

		#region 地图缩放逻辑
		/// <summary>
		/// 根据缩放比例，计算坐标转换参数
		/// </summary>
		/// <param name="cParams">坐标转换参数</param>
		/// <param name="currentEdgeBox">当前的坐标边界范围</param>
		/// <param name="scale">缩放比例</param>
		/// <param name="screenBound">地图控件大小</param>
		public static void GetZoomParams(ref CoordConvertParams cParams, ref EdgeBox currentEdgeBox, double scale, System.Drawing.Rectangle screenBound)
		{
			double dx = 0;
			double dy = 0;

			// Scales the box about its centre, moving each edge by |scale − 1|/2 of a side. With
			// scale 0.5, Width 100 and Height 60, dx is 25 and dy is 15. The X edges then move in
			// by 15 and the Y edges by 25.
			if ((scale - 1) < 0)
			{
				dx = currentEdgeBox.Width * scale;
				dy = currentEdgeBox.Height * scale;
				dx = (currentEdgeBox.Width - dx) / 2;
				dy = (currentEdgeBox.Height - dy) / 2;

				currentEdgeBox.Xmin = currentEdgeBox.Xmin + dy;
				currentEdgeBox.Ymin = currentEdgeBox.Ymin + dx;
				currentEdgeBox.Xmax = currentEdgeBox.Xmax - dy;
				currentEdgeBox.Ymax = currentEdgeBox.Ymax - dx;
			}
			else
			{
				dx = currentEdgeBox.Width * scale;
				dy = currentEdgeBox.Height * scale;
				dx = (dx - currentEdgeBox.Width) / 2;
				dy = (dy - currentEdgeBox.Height) / 2;

				currentEdgeBox.Xmin = currentEdgeBox.Xmin - dy;
				currentEdgeBox.Ymin = currentEdgeBox.Ymin - dx;
				currentEdgeBox.Xmax = currentEdgeBox.Xmax + dy;
				currentEdgeBox.Ymax = currentEdgeBox.Ymax + dx;
			}
			cParams = GetConvertParams(currentEdgeBox,
							new EdgeBox(0, 0, screenBound.Width, screenBound.Height));
		}
		/// <summary>
		/// 地图平移
		/// </summary>
		/// <param name="cParams">坐标转换参数</param>
		/// <param name="currentEdgeBox">当前的坐标边界范围</param>
		/// <param name="xPan">横轴的平移量</param>
		/// <param name="yPan">纵轴的平移量</param>
		/// <param name="screenBound">地图控件大小</param>
		public static void GetPanParams(ref CoordConvertParams cParams, ref EdgeBox currentEdgeBox, int xPan, int yPan, System.Drawing.Rectangle screenBound)
		{
			// The map distance of one screen pixel on each axis is measured from the unchanged
			// cParams, before the offsets below are altered.
			PointD orgPt = ScreenToClient(cParams, 0, 0);
			PointD endPt = ScreenToClient(cParams, 1, 1);
			double clientX = endPt.X - orgPt.X;
			double clientY = endPt.Y - orgPt.Y;

			// xPan is added to DeltaY and yPan to DeltaX. The box moves the opposite way by pan
			// times the per-pixel distance, so a yPan of 3 with a clientX of 0.5 lowers both X
			// bounds by 1.5.
			cParams.DeltaY = cParams.DeltaY + xPan;
			cParams.DeltaX = cParams.DeltaX + yPan;

			currentEdgeBox.Xmin = currentEdgeBox.Xmin - clientX * yPan;
			currentEdgeBox.Ymin = currentEdgeBox.Ymin - clientY * xPan;
			currentEdgeBox.Xmax = currentEdgeBox.Xmax - clientX * yPan;
			currentEdgeBox.Ymax = currentEdgeBox.Ymax - clientY * xPan;
		}

		#region T数据类型 转换为 DBTYPE_字符串
		private string GetFieldTypeName(FieldType fldType)
		{
			// Integer maps to INTEGER, Double maps to DOUBLE, and every other field type, listed
			// or not, maps to TEXT.
			if (fldType == FieldType.Integer) { return "INTEGER"; }
			else if (fldType == FieldType.Double) { return "DOUBLE"; }
			else if (fldType == FieldType.Menu || fldType == FieldType.Text || fldType == FieldType.File || fldType == FieldType.Date || fldType == FieldType.Time || fldType == FieldType.BlueTooth)
			{
				return "TEXT";
			}
			else
			{
				return "TEXT";
			}
		}

		#endregion

		#region 计算两边框之间的距离

		/// <summary>
		/// 计算两边框之间的距离
		/// </summary>
		/// <param name="origBound">参数1</param>
		/// <param name="targetBound">参数2</param>
		/// <returns>其中两边框之间的距离</returns>
		private PointD GetBoxGap(EdgeBox origBound, EdgeBox targetBound)
		{
			// Gives the separation between the two boxes on each axis. A value is negative when
			// the boxes overlap on that axis: X ranges 0..10 and 15..20 give 5, while 0..10 and
			// 5..20 give −5.
			PointD ptDistance = new PointD();

			// Y uses targetBound.Ymin − origBound.Ymax when orig lies wholly below target, and
			// origBound.Ymin − targetBound.Ymax otherwise.
			if (origBound.Ymax <= targetBound.Ymin)
				ptDistance.Y = targetBound.Ymin - origBound.Ymax;
			else
				ptDistance.Y = origBound.Ymin - targetBound.Ymax;

			if (origBound.Xmin >= targetBound.Xmax)
				ptDistance.X = origBound.Xmin - targetBound.Xmax;
			else
				ptDistance.X = targetBound.Xmin - origBound.Xmax;

			return ptDistance;
		}

		#endregion
		#endregion

		private GeoShape GetGeoShapeFromCode(byte bShpType)
		{
			// Codes 1 to 5 map to the five GeoShape kinds in the order shown, and any other byte
			// gives GeoShape.None.
			switch (bShpType) {
				case 1:
					return GeoShape.PolyLine;
				case 2:
					return GeoShape.Arc;
				case 3:
					return GeoShape.Ellipse;
				case 4:
					return GeoShape.Rectangle;
				case 5:
					return GeoShape.Polygon;
				default:
					return GeoShape.None;
			}
		}

	}//end of class
}
