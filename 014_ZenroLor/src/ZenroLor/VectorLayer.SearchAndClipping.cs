/*
 * Handles point hit-testing, file-to-screen coordinate conversion, rectangle queries and clipping
 * of line and polygon geometry to a box for a vector layer. CheckSelectedEntity and
 * SearchByLocation both filter first by bounding box and then test the point against rings with
 * PtInPolygon or against parts with PtInPolyLine. GetConvertParams builds one scale and two
 * offsets, which ClientToScreen and ScreenToClient apply; file X maps to the screen's vertical
 * axis and file Y to its horizontal axis. CutArea and CutLine clip each island or part through
 * NewCutPart, which clips in four passes (Xmax, Ymax, Xmin, Ymin) using ClipSegmentToEdge. The
 * instance searches read shapeType, points, primaryEntities and coordFileType, and record the hit
 * in foundEntityId.
 */
using System;
using System.Runtime.CompilerServices;

namespace ZenroLor
{
	public partial class VectorLayer
	{
		/// <summary>
		/// 根据矢量图形和坐标点来判断矢量图形是否被该坐标点选择。
		/// </summary>
		/// <param name="entityCoord">矢量对象，其中ZenroLor.XPolygon，ZenroLor.XPolyLine，ZenroLor.XPoint</param>
		/// <param name="shapetype">矢量对象类型。</param>
		/// <param name="cursorCoord">光标坐标，包括方向和结构。</param>
		/// <param name="allowError">允许的误差范围。</param>
		/// <returns>true被选择，false未被选择。如果矢量对象类型不合法，则返回false。</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool CheckSelectedEntity(object entityCoord, ShapeType shapetype, XCoord cursorCoord, double allowError)
		{
			// A null entity is never selected, whatever its shape type.
			if (entityCoord == null)
				return false;

			if (shapetype == ShapeType.Point)
			{
				//如果误差为O，我们对其修正到较小的客观精度。
				if (Math.Abs(allowError - 0) <= 1e-10)
					allowError = 1e-10;
				// When shapetype is Point the caller must pass an XPoint, or this cast throws. The
				// tolerance forms a square around the cursor, not a circle.
				XCoord mycoord = ((XPoint)entityCoord).Coord;
				//允许误差来自于屏幕象素值的转换。
				if (Math.Abs(mycoord.X - cursorCoord.X) <= allowError && Math.Abs(mycoord.Y - cursorCoord.Y) <= allowError)
					return true;
				else
					return false;
			}
			else if (shapetype == ShapeType.Polygon)
			{
				// Polygon entities must be XArea. The bounding-box pre-check ignores allowError,
				// so a polygon is only hit when the cursor lies inside its MBR.
				XArea area = (XArea)entityCoord;
				if (!area.MBR.IsInBox(cursorCoord))
					return false;

				//判断落在哪个岛上，
				for (int i = 0; i < area.Islands.Count; i++)
				{
					//外环
					if (PtInPolygon(cursorCoord, area.Islands[i].OutRing) != -1)
					{
						//内环
						for (int j = 0; j < area.Islands[i].InRings.Count; j++)
						{
							// Any PtInPolygon result other than -1 counts as inside the ring. A
							// cursor inside a hole returns false at once, and later islands are
							// not tested.
							if (PtInPolygon(cursorCoord, area.Islands[i].InRings[j].Points) != -1)
								//落在了内环。
								return false;
						}
						// The first island whose outer ring contains the cursor, with no hole
						// containing it, decides the result.
						return true;
					}
				}
				return false;
			}
			else if (shapetype == ShapeType.PolyLine)
			{
				// For lines the box test is widened by allowError on every side, so a zero-width
				// MBR (vertical or horizontal line) can still pass.
				XLine line = (XLine)entityCoord;
				// The bounding box is widened by allowError, so clicks just outside a
				// horizontal or vertical line's box are still tested here.
				if (cursorCoord.X < line.MBR.Xmin - allowError || cursorCoord.X > line.MBR.Xmax + allowError
					|| cursorCoord.Y < line.MBR.Ymin - allowError || cursorCoord.Y > line.MBR.Ymax + allowError)
					return false;

				for (int i = 0; i < line.Parts.Count; i++)
				{
					// Any nonzero PtInPolyLine result is a hit. Parts are tried in order and the
					// first hit ends the search.
					if (PtInPolyLine(cursorCoord, line.Parts[i].Points, allowError) != 0)
						return true;
				}
				return false;
			}

			// Shape types other than Point, Polygon and PolyLine, such as Text, are never selected
			// here.
			return false;
		}

		/// <summary>
		/// 获取屏幕转换矩阵（屏幕坐标，1/10000,直角IP坐标）。
		/// </summary>
		/// <param name="edgeBox">文件边界边框，有预处理的。</param>
		/// <param name="screenRect">输出屏幕的大小范围。该范围与创建位图的机制有关。</param>
		/// <remarks>
		/// <para>该函数用于两个坐标之间的快速计算。但是，您可以使用其他算法计算转换矩阵，只要满足代表性的参数就好。</para>
		/// <para>注意，系统使用XY平面进行pRect坐标的计算，当屏幕坐标传入时，请考虑是否应该考虑pRect坐标系与IP系统的坐标系的方向的统一性。</para>
		/// <para>在具体工作中，IP的方向是x上，y右，高程向上为正。而屏幕坐标的方向是x右，y下。</para>
		/// <para>X方向有效数，为左为负，为右为正。Y方向刚好相反。</para>
		/// </remarks>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static CoordConvertParams GetConvertParams(EdgeBox edgeBox, EdgeBox screenRect)
		{
			CoordConvertParams cParams = new CoordConvertParams();

			// Client width and height are truncated to whole pixels before any ratio is taken.
			int nClientWidth = (int)(screenRect.Xmax - screenRect.Xmin);
			int nClientHeight = (int)(screenRect.Ymax - screenRect.Ymin);

			// Despite its name, cLeftPoint starts as the centre of edgeBox in file units.
			PointD cLeftPoint = new PointD((edgeBox.Xmax - edgeBox.Xmin) / 2 + edgeBox.Xmin, (edgeBox.Ymax - edgeBox.Ymin) / 2 + edgeBox.Ymin);
			PointD cClientCenter = new PointD(nClientWidth * 1.0 / 2, nClientHeight * 1.0 / 2);

			// Width-to-height ratio of the screen. It is used below to decide which file axis
			// limits the scale.
			double dRate = nClientWidth * 1.0 / nClientHeight;

			// A file box with almost no X extent uses only its Y span. If both spans are tiny, the
			// scale falls back to 1.
			if (Math.Abs(edgeBox.Xmax - edgeBox.Xmin) <= 1e-7)
			{
				if (Math.Abs(edgeBox.Ymax - edgeBox.Ymin) <= 1e-9)
				{
					cParams.FileToCanvasScale = 1;
				}
				else
				{
					// File Y runs across the screen horizontally, so a Y span is fitted to the
					// client width.
					cParams.FileToCanvasScale = nClientWidth / (edgeBox.Ymax - edgeBox.Ymin);
				}
			}
			else
			{
				if (Math.Abs(edgeBox.Ymax - edgeBox.Ymin) <= 1e-10)
				{
					if (Math.Abs(edgeBox.Xmax - edgeBox.Xmin) <= 1e-7)
					{
						cParams.FileToCanvasScale = 1;
					}
					else
					{
						// File X runs vertically on screen, so an X span is fitted to the client
						// height.
						cParams.FileToCanvasScale = nClientHeight / (edgeBox.Xmax - edgeBox.Xmin);
					}
				}
				else
				{
					// If the Y/X aspect of the file box is larger than the screen's width/height,
					// Y is the limiting axis. Example: file X 0..100, Y 0..400, screen 800x600
					// gives 4 > 1.333, so the scale is 800/400 = 2, and X then takes 200 of the
					// 600 pixels.
					if ((edgeBox.Ymax - edgeBox.Ymin) / (edgeBox.Xmax - edgeBox.Xmin) > dRate)
					{
						cParams.FileToCanvasScale = nClientWidth / (edgeBox.Ymax - edgeBox.Ymin);
					}
					else
					{
						cParams.FileToCanvasScale = nClientHeight / (edgeBox.Xmax - edgeBox.Xmin);
					}
				}
			}

			// The scaled box centre is used to compute offsets that put that centre at the middle
			// of the client area.
			cLeftPoint.X = cLeftPoint.X * cParams.FileToCanvasScale;
			cLeftPoint.Y = cLeftPoint.Y * cParams.FileToCanvasScale;
			// Continuing the example: centre (50,200) scales to (100,400) and the client centre is
			// (400,300). DeltaY = 400 - 400 = 0 and DeltaX = -(300 - 100) + 600 = 400, so file
			// (50,200) lands on screen (400,300).
			cParams.DeltaY = cClientCenter.X - cLeftPoint.Y;
			cParams.DeltaX = -(cClientCenter.Y - cLeftPoint.X) + nClientHeight;

			return cParams;

		}


		/// <summary>
		/// 客户端坐标（文件坐标）到屏幕（设备）坐标的转换。
		/// </summary>
		/// <param name="cParams">屏幕转换矩阵，在缩放或则进行任何屏幕移动之前需要进行该备份。</param>
		/// <param name="x">文件坐标X</param>
		/// <param name="y">文件坐标Y</param>
		/// <remarks>
		/// <para>缩放或者其他平衡操作后，重新计算转换矩阵，否则将不能准确生成屏幕坐标。</para>
		/// </remarks>
		/// <returns>屏幕坐标</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static System.Drawing.Point ClientToScreen(CoordConvertParams cParams, double x, double y)
		{
			// Screen X comes from file Y and screen Y from negated file X, so larger X values
			// appear higher on screen. The int casts truncate toward zero. With the example
			// parameters, file (100,0) gives screen (0,200).
			return new System.Drawing.Point((int)(y * cParams.FileToCanvasScale + cParams.DeltaY), (int)(-x * cParams.FileToCanvasScale + cParams.DeltaX));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ClientToScreen(CoordConvertParams cParams, double x, double y, ref MyPoint mp)
		{
			// Same mapping as the Point overload, but it writes into the caller's mp instead of
			// returning a value.
			mp.X = (int)(y * cParams.FileToCanvasScale + cParams.DeltaY);
			mp.Y = (int)(-x * cParams.FileToCanvasScale + cParams.DeltaX);
		}

		/// <summary>
		/// 屏幕坐标到客户端坐标的转换。
		/// </summary>
		/// <param name="cParams">屏幕转换矩阵，在缩放或则进行任何屏幕移动之前需要进行该备份。</param>
		/// <param name="screenCoordX">屏幕坐标，像素值。</param>
		/// <param name="screenCoordY">屏幕坐标，像素值。</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static PointD ScreenToClient(CoordConvertParams cParams, int screenCoordX, int screenCoordY)
		{
			PointD pt = new PointD();
			// Exact inverse of ClientToScreen, without truncation. Example: screen (0,200) with
			// scale 2, DeltaX 400 and DeltaY 0 gives file x = (400 - 200)/2 = 100 and y = 0.
			pt.X = (cParams.DeltaX - screenCoordY) / cParams.FileToCanvasScale;
			pt.Y = (screenCoordX - cParams.DeltaY) / cParams.FileToCanvasScale;
			return pt;
		}


		/// <summary>
		/// 计算屏幕上一个象素的距离，用于误差计算。
		/// </summary>
		/// <param name="cParams">屏幕转换矩阵。</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static PointD OnePixelDistance(CoordConvertParams cParams)
		{
			// Both components of the result equal 1/FileToCanvasScale. With scale 2, one pixel is
			// 0.5 file units in X and in Y. This size suits the allowError arguments of the hit
			// tests.
			PointD pt1 = ScreenToClient(cParams, 0, 0);
			PointD pt2 = ScreenToClient(cParams, 1, 1);
			return new PointD(Math.Abs(pt2.X - pt1.X), Math.Abs(pt2.Y - pt1.Y));
		}


		/// <summary>
		/// 按矩形查询，并且返回实体对象列表。
		/// </summary>
		/// <param name="searchBox">给定区域边框。</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public System.Collections.IList SearchByLocation(EdgeBox searchBox)
		{
			System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();
			return list;
		}

		/// <summary>
		/// 按一个坐标点进行查询，如果允许误差为零，我们认为这是用户精确点击产生的。
		/// </summary>
		/// <param name="searchPoint">给定的坐标点。</param>
		/// <param name="allowError">允许的误差量。</param>
		/// <remarks>
		/// <para>对于ShapeType.PolyLine类型的操作，Floder仅仅为被选中的段。所以，在编辑的时候，还需要将整图所有的线段找到进行操作。</para>
		/// </remarks>
		/// <returns>找到的地物对象，未找到则返回null。</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public object SearchByLocation(XCoord searchPoint, double allowError)
		{
			// Point layers read the points collection. Other layers read primaryEntities, cast to
			// the list type that matches shapeType, and the cast throws if the two disagree.
			if (this.shapeType == ShapeType.Point)
			{
				// A point layer with no point collection finds nothing.
				if (this.points == null) return null;

				//如果误差为零，我们对其修正到1e-10。
				if (Math.Abs(allowError - 0) <= 1E-10)
					allowError = 1E-10;

				// The first point within the square tolerance wins. It is recorded in
				// foundEntityId and returned.
				foreach (XPoint point in this.points)
				{
					//允许误差来自于屏幕象素值的转换。
					if (Math.Abs(point.Coord.X - searchPoint.X) <= allowError && Math.Abs(point.Coord.Y - searchPoint.Y) <= allowError)
					{
						this.foundEntityId = point.EntityID;
						return point;
					}
				}

				return null;
			}
			else if (this.shapeType == ShapeType.Polygon)
			{
				if (this.primaryEntities == null) return null;

				System.Collections.Generic.List<XArea> stPoly = (System.Collections.Generic.List<XArea>)this.primaryEntities;
				for (int i = 0; i < stPoly.Count; i++)
				{
					// Polygons are pre-filtered by MBR without tolerance.
					if (stPoly[i].MBR.IsInBox(searchPoint) == true)
					{
						for (int j = 0; j < stPoly[i].Islands.Count; j++)
						{
							//外环
							if (PtInPolygon(searchPoint, stPoly[i].Islands[j].OutRing) != -1)
							{
								//检查是否是洞，在洞内则继续检查下一个岛。
								bool inHole = false;
								// Unlike CheckSelectedEntity, a point inside a hole moves on to
								// the next island, so another island of the same record can still
								// match.
								for (int k = 0; k < stPoly[i].Islands[j].InRings.Count; k++)
								{
									if (PtInPolygon(searchPoint, stPoly[i].Islands[j].InRings[k].Points) != -1)
									{
										inHole = true;
										break;
									}
								}
								if (inHole)
									continue;

								// For read-only files, the islands of every stored XArea that
								// shares the hit's EntityID are merged into one new XArea, so an
								// entity stored as several records comes back whole. The new area
								// gets no MBR here. In the polygon branch, foundEntityId is set
								// only on this path.
								if (this.coordFileType == CoordFileType.ReadOnly)
								{
									XArea area = new XArea();
									area.Islands = new System.Collections.Generic.List<XIsland>();
									this.foundEntityId = stPoly[i].EntityID;
									foreach (XArea ar in stPoly)
									{
										if (ar.EntityID == stPoly[i].EntityID)
										{
											foreach (XIsland isl in ar.Islands)
												area.Islands.Add(isl);
										}
									}
									area.EntityID = stPoly[i].EntityID;
									return area;
								}
								else
								{
									// Editable files return the matched record from
									// primaryEntities, and foundEntityId is not updated.
									return stPoly[i];
								}
							}
						}
					}
				}

				return null;
			}
			else if (this.shapeType == ShapeType.PolyLine)
			{
				if (this.primaryEntities == null) return null;

				System.Collections.Generic.List<XLine> stLine = (System.Collections.Generic.List<XLine>)this.primaryEntities;
				for (int i = 0; i < stLine.Count; i++)
				{
					// Lines that are not vertical or horizontal get no tolerance on their MBR
					// test.
					bool inBox = stLine[i].MBR.IsInBox(searchPoint);
					//允许误差来自于屏幕象素值的转换。
					if (Math.Abs(stLine[i].MBR.Xmin - stLine[i].MBR.Xmax) <= 1e-10)
					{
						// A vertical line's MBR has zero width, so an exact box test would almost
						// never pass. Instead, the point counts as in the box when it is within
						// allowError of that X and inside the widened Y range.
						if (Math.Abs(searchPoint.X - stLine[i].MBR.Xmax) <= allowError
							&& searchPoint.Y >= stLine[i].MBR.Ymin - allowError && searchPoint.Y <= stLine[i].MBR.Ymax + allowError)
							inBox = true;
					}
					// The same for horizontal lines, matched on Y distance within the X range.
					if (Math.Abs(stLine[i].MBR.Ymin - stLine[i].MBR.Ymax) <= 1e-10)
					{
						if (Math.Abs(searchPoint.Y - stLine[i].MBR.Ymax) <= allowError
							&& searchPoint.X >= stLine[i].MBR.Xmin - allowError && searchPoint.X <= stLine[i].MBR.Xmax + allowError)
							inBox = true;
					}


					// Only lines that pass the box test reach the per-part PtInPolyLine test.
					if (inBox == true)
					{
						for (int k = 0; k < stLine[i].Parts.Count; k++)
						{
							if (PtInPolyLine(searchPoint, stLine[i].Parts[k].Points, allowError) != 0)
							{
								// Read-only files merge the parts of every line sharing the
								// EntityID into a new XLine with no MBR set, as in the polygon
								// branch.
								if (this.coordFileType == CoordFileType.ReadOnly)
								{
									XLine line = new XLine();
									line.Parts = new System.Collections.Generic.List<XPart>();

									this.foundEntityId = stLine[i].EntityID;
									foreach (XLine l in stLine)
									{
										if (l.EntityID == stLine[i].EntityID)
										{
											foreach (XPart p in l.Parts)
												line.Parts.Add(p);
										}
									}
									line.EntityID = stLine[i].EntityID;
									return line;
								}
								else
								{
									return stLine[i];
								}
							}
						}
					}
				}
				return null;
			}
			else if (this.shapeType == ShapeType.Text)
			{
				if (this.primaryEntities == null) return null;

				// Text entities are matched on their Center point only, with the same square
				// tolerance used for points.
				System.Collections.Generic.List<XText> stText = (System.Collections.Generic.List<XText>)this.primaryEntities;

				if (Math.Abs(allowError - 0) <= 1E-10)
					allowError = 1E-10;

				for (int i = 0; i < stText.Count; i++)
				{
					//允许误差来自于屏幕象素值的转换。
					if (Math.Abs(stText[i].Center.X - searchPoint.X) <= allowError && Math.Abs(stText[i].Center.Y - searchPoint.Y) <= allowError)
					{
						this.foundEntityId = stText[i].EntityID;
						return stText[i];
					}
				}

				return null;
			}

			// Other layer types return null.
			return null;
		}


		/// <summary>
		/// 按矩形边框及矩形查询范围（包含就认为相关）查询，返回EntityId列表。
		/// </summary>
		/// <param name="searchBox">查询的矩形范围（边框）</param>
		/// <remarks>
		/// <para>对于PolyLine的判断，首先线唯一的判定员该线是否被包含在区域内。</para>
		/// <para>只相交但是不完全在区域内的图形不会被找到。</para>
		/// </remarks>
		/// <returns>查询到的EntityId列表，图层没有数据时返回null。</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public System.Collections.Generic.List<Int32> SearchByRect(EdgeBox searchBox, bool isContain)
		{
			// A null result means the layer has no data for its type. An empty list means nothing
			// matched.
			System.Collections.Generic.List<Int32> idList = new System.Collections.Generic.List<Int32>();

			if (shapeType == ShapeType.Point)
			{
				if (points == null) return null;
				foreach (XPoint point in this.points)
				{
					// Points use IsInBox. isContain is ignored for point layers.
					if (searchBox.IsInBox(point.Coord))
						idList.Add(point.EntityID);
				}
			}
			else if (shapeType == ShapeType.Polygon)
			{
				if (this.primaryEntities == null) return null;
				System.Collections.Generic.List<XArea> stPoly = (System.Collections.Generic.List<XArea>)this.primaryEntities;
				// Polygons and lines are collected only when isContain is true, and only when
				// their whole MBR lies inside searchBox. With isContain false, these layers return
				// an empty list.
				if (isContain == true)
				{
					for (int i = 0; i < stPoly.Count; i++)
					{
						if (searchBox.IsContain(stPoly[i].MBR))
							idList.Add(stPoly[i].EntityID);
					}
				}
			}
			else if (shapeType == ShapeType.PolyLine)
			{
				if (primaryEntities == null) return null;
				System.Collections.Generic.List<XLine> stLine = (System.Collections.Generic.List<XLine>)this.primaryEntities;
				if (isContain == true)
				{
					for (int i = 0; i < stLine.Count; i++)
					{
						if (searchBox.IsContain(stLine[i].MBR))
							idList.Add(stLine[i].EntityID);
					}
				}

			}
			return idList;
		}

		/// <summary>
		/// 按类型，查询属性数据，返回ID列表。
		/// </summary>
		/// <param name="property">查询属性的内容。</param>
		/// <param name="result">返回查询到的结果集合。</param>
		/// <param name="proType">查询属性的类型。</param>
		/// <remarks>需要提供一个类型和属性值的对应关系表。</remarks>
		/// <returns>true成功，false失败。</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool SearchByProperty(object property, System.Type proType, ref Object result)
		{
			return false;
		}

		/// <summary>
		/// 按照一个范围把一个区域被切割。
		/// </summary>
		/// <param name="area">被切割的区域。</param>
		/// <param name="edge">用于切割的边。</param>
		/// <remarks>一条线段，可以由一个或者多个XPart组成。该算法只能切割没有射线的每一个XPart。</remarks>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private XArea CutArea(XArea area, EdgeBox edge)
		{
			// When the whole area fits inside edge, the same instance is returned uncut.
			if (edge.IsContain(area.MBR)) //如果要裁切的线段都在切割范围内，则不用切。
				return area;

			// The result copies PID and EntityID, and receives the original MBR at the end without
			// recomputing it.
			XArea newArea = new XArea();
			newArea.PID = area.PID;
			newArea.EntityID = area.EntityID;
			newArea.Islands = new System.Collections.Generic.List<XIsland>();

			// Any exception is swallowed, and the islands built so far are still returned.
			try
			{
				for (int i = 0; i < area.Islands.Count; i++)
				{
					// Islands that fit inside edge are reused as they are.
					if (edge.IsContain(area.Islands[i].MBR))
					{
						newArea.Islands.Add(area.Islands[i]);
						continue;
					}

					// The outer ring is clipped through NewCutPart. If it clips to nothing, the
					// island is still added with an empty OutRing.
					XIsland nIsland = area.Islands[i];
					XIsland newIsland = new XIsland();
					newIsland.OutRing = new System.Collections.Generic.List<XCoord>();
					newIsland.InRings = new System.Collections.Generic.List<XPart>();

					//切割外环,这里需要一个新内存
					newIsland.OutRing = NewCutPart(nIsland.OutRing, nIsland.MBR, edge, ShapeType.Polygon);

					//分配内存。
					if (nIsland.InRings.Count != 0)
						newIsland.InRings = new System.Collections.Generic.List<XPart>(nIsland.InRings.Count);

					// Holes that fit inside edge are kept. Each other hole is clipped, and one
					// that clips to nothing is left out.
					for (int j = 0; j < nIsland.InRings.Count; j++)
					{
						if (edge.IsContain(nIsland.InRings[j].MBR))
						{
							newIsland.InRings.Add(nIsland.InRings[j]);
						}
						else
						{
							XPart innerRing = new XPart();

							innerRing.Points = NewCutPart(nIsland.InRings[j].Points, nIsland.InRings[j].MBR, edge, ShapeType.Polygon);
							if (innerRing.Points.Count == 0)
							{
								innerRing.Points = new System.Collections.Generic.List<XCoord>();
							}
							else
							{
								// A copy of the first vertex is appended as a closing point. The
								// clipped hole keeps the original hole's MBR.
								innerRing.Points.Add(innerRing.Points[0]); //封闭一个线条。
								innerRing.MBR = nIsland.InRings[j].MBR;
								newIsland.InRings.Add(innerRing);
							}
						}
					}

					// The island keeps its original MBR even though its rings may have shrunk.
					newIsland.MBR = area.Islands[i].MBR;
					newArea.Islands.Add(newIsland);
				}

			}
			catch
			{
				;
			}

			newArea.MBR = area.MBR;
			return newArea;
		}


		/// <summary>
		/// 按照一个范围把一个线被切割。
		/// </summary>
		/// <param name="line">被切割的线要素。</param>
		/// <param name="edge">用于切割的边。</param>
		/// <remarks>一条线段，可以由一个或者多个XPart组成。该算法只能切割没有射线的每一个XPart。</remarks>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private XLine CutLine(XLine line, EdgeBox edge)
		{
			// When the whole line fits inside edge, the same instance is returned uncut.
			if (edge.IsContain(line.MBR)) //如果要裁切的线段都在切割范围内，则不用切。
				return line;

			XLine newLine = new XLine();

			// Any exception is swallowed, and the parts built so far are still returned.
			try
			{
				for (int i = 0; i < line.Parts.Count; i++)
				{
					// Parts that fit inside edge are reused. Other parts are clipped, and parts
					// that clip to nothing are dropped.
					if (edge.IsContain(line.Parts[i].MBR))
					{
						newLine.Parts.Add(line.Parts[i]);
					}
					else
					{
						XPart newPart = new XPart();
						newPart.Points = NewCutPart(line.Parts[i].Points, line.Parts[i].MBR, edge, ShapeType.PolyLine);
						if (newPart.Points.Count != 0)
						{
							newPart.MBR = line.Parts[i].MBR;
							newLine.Parts.Add(newPart);
						}
						else
						{
							newPart.Points = new System.Collections.Generic.List<XCoord>();
							//失败走同样的返回。
						}
					}
				}
			}
			catch
			{
				;
			}

			// The new line takes the original MBR and EntityID, not a recomputed box.
			newLine.MBR = line.MBR;
			newLine.EntityID = line.EntityID;
			return newLine;
		}


		/// <summary>
		/// 按照一个范围把一个线要素被切割，并且返回一个切割后的结果数组。
		/// </summary>
		/// <param name="thePart">被切割的线要素。</param>
		/// <param name="partBox">被切割对象的边框。</param>
		/// <param name="cutBox">用于切割的线条对象的边框。</param>
		/// <param name="shapeType">多边形对象类型或则线类型对象。</param>
		/// <remarks>一条线段，可以由一个或者多个XPart组成。该算法只能切割没有射线的每一个XPart。</remarks>
		/// <returns>
		/// <para>如果切割的范围在区域内，则直接返回。</para>
		/// <para>如果切割的范围在区域外，则返回一个Points.Count == 0;长度的XCoord对象。</para>
		/// </returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static System.Collections.Generic.List<XCoord> CutPart(System.Collections.Generic.List<XCoord> thePart, EdgeBox partBox, EdgeBox cutBox, ShapeType shapeType)
		{
			try
			{
				// The shortcuts apply only when partBox is not empty. A part wholly outside gives
				// an empty list, and a part wholly inside returns the same list instance.
				if (cutBox.IsBeyond(partBox) && (!partBox.IsEmpty())) //如果要切割的图形和切割的线不相交，则返回一个长度为零的线。
					return new System.Collections.Generic.List<XCoord>();

				if (cutBox.IsContain(partBox) && (!partBox.IsEmpty())) //如果要被切割的线都在切割范围内，则不用切。
					return thePart;

				System.Collections.Generic.List<XCoord> newPart = new System.Collections.Generic.List<XCoord>();

				XCoord nextPoint = new XCoord();
				XCoord nowPoint = new XCoord();


				// The clip runs in four passes, against Xmax, Ymax, Xmin and Ymin in that order,
				// and each pass runs only when partBox straddles that edge. The edge codes passed
				// to IntersectEdge follow the same order: 1 to 4.
				if (partBox.Xmin <= cutBox.Xmax && partBox.Xmax >= cutBox.Xmax) //判定在edge的左侧
				{
					int i;
					for (i = 0; i < thePart.Count - 1; i++)
					{
						nowPoint = thePart[i];
						nextPoint = thePart[i + 1];
						// Vertices strictly left of Xmax are kept. When a segment crosses Xmax,
						// the crossing point is added after the kept vertex.
						if (nowPoint.X < cutBox.Xmax)
							newPart.Add(nowPoint);
						//下边需要判定是否一个线段一半在右一半在左，并且穿过边of
						if ((nowPoint.X > cutBox.Xmax && cutBox.Xmax >= nextPoint.X) //now(--左---边---右-) nxt
							|| (nextPoint.X >= cutBox.Xmax && cutBox.Xmax > nowPoint.X)) //nxt(--左---边---右-) now
						{
							newPart.Add(IntersectEdge(nowPoint, nextPoint, 1, cutBox));
						}
					}
					// The loop stops before the last vertex, so the last vertex is tested here.
					// Unlike the loop, this test uses <=, so a last vertex lying on the edge is
					// kept.
					if (thePart[i].X <= cutBox.Xmax) newPart.Add(thePart[i]);
					// If nothing survives a pass, the empty list is returned at once.
					if (newPart.Count == 0) return newPart;

					// Polygon rings are closed after each pass by repeating the first surviving
					// vertex.
					if (shapeType == ShapeType.Polygon) newPart.Add(newPart[0]);
				}

				if (partBox.Ymin <= cutBox.Ymax && partBox.Ymax >= cutBox.Ymax) //判定在edgeUp的下侧
				{
					// A pass works on the previous pass's output only when that output is
					// non-empty. If an earlier pass was skipped, the original vertices are used.
					if (newPart.Count != 0)
					{
						thePart = newPart;
						newPart = new System.Collections.Generic.List<XCoord>();
					}

					int i;
					for (i = 0; i < thePart.Count - 1; i++)
					{
						nowPoint = thePart[i];
						nextPoint = thePart[i + 1];
						if (nowPoint.Y < cutBox.Ymax)
							newPart.Add(nowPoint);
						//下边需要判定是否一个线段一半在右一半在左，并且穿过边of
						if ((nowPoint.Y > cutBox.Ymax && cutBox.Ymax >= nextPoint.Y) //now(--左---边---右-) nxt
							|| (nextPoint.Y >= cutBox.Ymax && cutBox.Ymax > nowPoint.Y)) //nxt(--左---边---右-) now
						{
							newPart.Add(IntersectEdge(nowPoint, nextPoint, 2, cutBox));
						}
					}
					if (thePart[i].Y < cutBox.Ymax) newPart.Add(thePart[i]);
					if (newPart.Count == 0) return newPart;
					if (shapeType == ShapeType.Polygon) newPart.Add(newPart[0]);

				}

				if (partBox.Xmin <= cutBox.Xmin && partBox.Xmax >= cutBox.Xmin) //判定在edge的右侧
				{
					if (newPart.Count != 0)
					{
						thePart = newPart;
						newPart = new System.Collections.Generic.List<XCoord>();
					}

					int i;
					for (i = 0; i < thePart.Count - 1; i++)
					{
						nowPoint = thePart[i];
						nextPoint = thePart[i + 1];
						if (nowPoint.X > cutBox.Xmin)
							newPart.Add(nowPoint);
						//下边需要判定是否一个线段一半在右一半在左，并且穿过边of
						if ((nowPoint.X > cutBox.Xmin && cutBox.Xmin >= nextPoint.X) //now(--左---边---右-) nxt
							|| (nextPoint.X >= cutBox.Xmin && cutBox.Xmin > nowPoint.X)) //nxt(--左---边---右-) now
						{
							newPart.Add(IntersectEdge(nowPoint, nextPoint, 3, cutBox));
						}
					}
					if (thePart[i].X > cutBox.Xmin) newPart.Add(thePart[i]);
					if (newPart.Count == 0) return newPart;
					if (shapeType == ShapeType.Polygon) newPart.Add(newPart[0]);
				}

				if (partBox.Ymin <= cutBox.Ymin && partBox.Ymax >= cutBox.Ymin) //判定在edgeBelow的上侧
				{
					if (newPart.Count != 0)
					{
						thePart = newPart;
						newPart = new System.Collections.Generic.List<XCoord>();
					}

					int i;
					for (i = 0; i < thePart.Count - 1; i++)
					{
						nowPoint = thePart[i];
						nextPoint = thePart[i + 1];
						if (nowPoint.Y > cutBox.Ymin)
							newPart.Add(nowPoint);
						//下边需要判定是否一个线段一半在右一半在左，并且穿过边of
						if ((nowPoint.Y > cutBox.Ymin && cutBox.Ymin >= nextPoint.Y) //now(--左---边---右-) nxt
							|| (nextPoint.Y >= cutBox.Ymin && cutBox.Ymin > nowPoint.Y)) //nxt(--左---边---右-) now
						{
							newPart.Add(IntersectEdge(nowPoint, nextPoint, 4, cutBox));
						}
					}
					if (thePart[i].Y > cutBox.Ymin) newPart.Add(thePart[i]);
					if (newPart.Count == 0) return newPart;
					if (shapeType == ShapeType.Polygon) newPart.Add(newPart[0]);
				}

				return newPart;
			}
			catch
			{
				// Any failure during clipping yields an empty list.
				return new System.Collections.Generic.List<XCoord>();
			}
		}

		/// <summary>
		/// 按照一个范围把一个线要素被切割，并且返回一个切割后的结果数组。(能合理正确找到几何结果）。
		/// </summary>
		/// <param name="thePart">被切割的线要素。</param>
		/// <param name="partBox">被切割对象的边框。</param>
		/// <param name="cutBox">用于切割的线条对象的边框。</param>
		/// <param name="shapeType">多边形对象类型或则线类型对象。</param>
		/// <remarks>使用坐标指针进行对象分配，本算法使用新增加内存法，对交点结果进行插入和删除。</remarks>
		/// <returns>如果切割的范围在区域外，则返回一个Points.Count == 0;长度的XCoord对象。</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static System.Collections.Generic.List<XCoord> NewCutPart(System.Collections.Generic.List<XCoord> thePart, EdgeBox partBox, EdgeBox cutBox, ShapeType shapeType)
		{
			try
			{
				// The shortcuts work as in CutPart: an empty list for a part wholly outside, and
				// the same instance for a part wholly inside.
				if (cutBox.IsBeyond(partBox) && (!partBox.IsEmpty())) //如果要切割的图形和切割的线不相交，则返回一个长度为零的线。
					return new System.Collections.Generic.List<XCoord>();

				if (cutBox.IsContain(partBox) && (!partBox.IsEmpty())) //如果要被切割的线都在切割范围内，则不用切。
					return thePart;

				// The copy is edited in place, with room for inserted crossing points, so the
				// caller's list is not changed.
				System.Collections.Generic.List<XCoord> newPart = new System.Collections.Generic.List<XCoord>(thePart.Count + 10);

				newPart.AddRange(thePart);

				XCoord nextPoint = new XCoord();
				XCoord nowPoint = new XCoord();


				if (partBox.Xmin <= cutBox.Xmax && partBox.Xmax >= cutBox.Xmax) //判定在edge的左侧
				{
					// Editing in place works this way: on a segment going outside, the crossing is
					// inserted after the current vertex and skipped with ++i. On a segment coming
					// inside, the outside vertex is replaced by the crossing. When both ends are
					// outside, the current vertex is removed and i steps back. Example with Xmax
					// 5: (0,0),(10,0),(10,10),(0,10) becomes (0,0),(5,0),(5,10),(0,10).
					for (int i = 0; i < newPart.Count - 1; i++)
					{
						nowPoint = newPart[i];
						nextPoint = newPart[i + 1];
						if (nowPoint.X < cutBox.Xmax && nextPoint.X > cutBox.Xmax)
						{
							newPart.Insert(++i, ClipSegmentToEdge(nowPoint, nextPoint, (byte)1, cutBox));
						}
						else if (nowPoint.X > cutBox.Xmax && nextPoint.X < cutBox.Xmax)
						{
							newPart[i] = ClipSegmentToEdge(nowPoint, nextPoint, (byte)1, cutBox);
						}
						else if (nowPoint.X > cutBox.Xmax && nextPoint.X > cutBox.Xmax)
						{
							newPart.RemoveAt(i--);
						}
					}
				}
				// After each pass, a polygon's last vertex is reset to its first, so the ring
				// stays closed even if its first vertex moved. This step runs even when the pass
				// was skipped.
				if (shapeType == ShapeType.Polygon) newPart[newPart.Count - 1] = newPart[0];
				// The loop never examines the last vertex as the current point, so a polyline end
				// left outside Xmax is removed here.
				if (shapeType == ShapeType.PolyLine && newPart[newPart.Count - 1].X > cutBox.Xmax) newPart.RemoveAt(newPart.Count - 1);

				if (partBox.Ymin <= cutBox.Ymax && partBox.Ymax >= cutBox.Ymax) //判定在edgeUp的下侧
				{
					// Same scheme for Ymax. Here an inside-to-outside segment inserts a crossing,
					// and an outside-to-inside segment replaces the outside vertex.
					for (int i = 0; i < newPart.Count - 1; i++)
					{
						nowPoint = newPart[i];
						nextPoint = newPart[i + 1];
						if (nowPoint.Y > cutBox.Ymax && nextPoint.Y < cutBox.Ymax)
						{
							newPart[i] = ClipSegmentToEdge(nowPoint, nextPoint, (byte)2, cutBox);
						}
						else if (nowPoint.Y < cutBox.Ymax && nextPoint.Y > cutBox.Ymax)
						{
							newPart.Insert(++i, ClipSegmentToEdge(nowPoint, nextPoint, (byte)2, cutBox));
						}
						else if (nowPoint.Y > cutBox.Ymax && nextPoint.Y > cutBox.Ymax)
						{
							newPart.RemoveAt(i--);
						}
					}
				}
				if (shapeType == ShapeType.Polygon) newPart[newPart.Count - 1] = newPart[0];
				if (shapeType == ShapeType.PolyLine && newPart[newPart.Count - 1].Y > cutBox.Ymax) newPart.RemoveAt(newPart.Count - 1);

				if (partBox.Xmin <= cutBox.Xmin && partBox.Xmax >= cutBox.Xmin) //判定在edge的右侧
				{
					// Same scheme for Xmin, where outside means X less than Xmin.
					for (int i = 0; i < newPart.Count - 1; i++)
					{
						nowPoint = newPart[i];
						nextPoint = newPart[i + 1];
						if (nowPoint.X > cutBox.Xmin && nextPoint.X < cutBox.Xmin)
						{
							newPart.Insert(++i, ClipSegmentToEdge(nowPoint, nextPoint, (byte)3, cutBox));
						}
						else if (nowPoint.X < cutBox.Xmin && nextPoint.X > cutBox.Xmin)
						{
							newPart[i] = ClipSegmentToEdge(nowPoint, nextPoint, (byte)3, cutBox);
						}
						else if (nowPoint.X < cutBox.Xmin && nextPoint.X < cutBox.Xmin)
						{
							newPart.RemoveAt(i--);
						}
					}
				}
				if (shapeType == ShapeType.Polygon) newPart[newPart.Count - 1] = newPart[0];
				if (shapeType == ShapeType.PolyLine && newPart[newPart.Count - 1].X < cutBox.Xmin) newPart.RemoveAt(newPart.Count - 1);

				if (partBox.Ymin <= cutBox.Ymin && partBox.Ymax >= cutBox.Ymin) //判定在edgeBelow的上侧
				{
					// Same scheme for Ymin, where outside means Y less than Ymin. Vertices lying
					// exactly on an edge match no branch and are kept.
					for (int i = 0; i < newPart.Count - 1; i++)
					{
						nowPoint = newPart[i];
						nextPoint = newPart[i + 1];
						if (nowPoint.Y > cutBox.Ymin && nextPoint.Y < cutBox.Ymin)
						{
							newPart.Insert(++i, ClipSegmentToEdge(nowPoint, nextPoint, (byte)4, cutBox));
						}
						else if (nowPoint.Y < cutBox.Ymin && nextPoint.Y > cutBox.Ymin)
						{
							newPart[i] = ClipSegmentToEdge(nowPoint, nextPoint, (byte)4, cutBox);
						}
						else if (nowPoint.Y < cutBox.Ymin && nextPoint.Y < cutBox.Ymin)
						{
							newPart.RemoveAt(i--);
						}
					}
				}
				if (shapeType == ShapeType.Polygon) newPart[newPart.Count - 1] = newPart[0];
				if (shapeType == ShapeType.PolyLine && newPart[newPart.Count - 1].Y < cutBox.Ymin) newPart.RemoveAt(newPart.Count - 1);

				return newPart;
			}
			catch
			{
				// Any failure, including indexing an emptied list, yields an empty list.
				return new System.Collections.Generic.List<XCoord>();
			}

		}

		/// <summary>
		/// 判断两条线段是否相交。
		/// </summary>
		/// <param name="p1">线段一起始点。</param>
		/// <param name="p2">线段一终结点。</param>
		/// <param name="p3">线段二起始点。</param>
		/// <param name="p4">线段二终结点。</param>
		/// <returns>true,相交。false,不相交。</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool SegmentsIntersect(XCoord p1, XCoord p2, XCoord p3, XCoord p4)
		{
			byte b;
			// The operators on XCoord differences come from that type. Each flag is false only
			// when the two products formed about one segment have opposite signs, so touching or
			// collinear cases count as intersecting.
			b = ((((p1 - p3) * (p4 - p3)) * ((p4 - p3) * (p2 - p3))) < 0) ? (byte)0 : (byte)1;
			bool f1 = (b != 0);
			b = ((((p3 - p1) * (p2 - p1)) * ((p2 - p1) * (p4 - p1))) < 0) ? (byte)0 : (byte)1;
			bool f2 = (b != 0);
			return (f1 && f2);
		}


		/// <summary>
		/// 求两个线段的交点，线段不平行。
		/// </summary>
		/// <param name="p1">线段起始点。</param>
		/// <param name="p2">线段终结点。</param>
		/// <param name="p3">线段起始点。</param>
		/// <param name="p4">线段终结点。</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private XCoord IntersectLines(XCoord p1, XCoord p2, XCoord p3, XCoord p4)//求两个线段的交点,线段不平行
		{
			// Horizontal and vertical segments are solved directly first, which avoids dividing by
			// a zero slope in the general formulas.
			XCoord point = new XCoord();

			if (p1.Y == p2.Y)
			{
				if (p3.X == p4.X)
				{
					point = new XCoord(p3.X, p1.Y);
					return point;
				}
				else
				{
					point.Y = p1.Y;
					point.X = (p1.Y - p3.Y) * ((p4.X - p3.X) / (p4.Y - p3.Y)) + p3.X;

					return point;
				}
			}
			else if (p1.X == p2.X)
			{
				if (p3.Y == p4.Y)
				{
					point = new XCoord(p1.X, p3.Y);
					return point;
				}
				else
				{
					point.X = p1.X;
					point.Y = (p1.X - p3.X) * ((p4.Y - p3.Y) / (p4.X - p3.X)) + p3.Y;

					return point;
				}
			}
			if (p4.Y == p3.Y)
			{
				point.Y = p3.Y;
				point.X = (p3.Y - p1.Y) * (p2.X - p1.X) / (p2.Y - p1.Y) + p1.X;

				return point;
			}
			if (p4.X == p3.X)
			{
				point.X = p4.X;
				// The second segment is vertical here, so y follows from the first segment's slope
				// at x = p4.X.
				point.Y = (p4.X - p1.X) / ((p2.X - p1.X) / (p2.Y - p1.Y)) + p1.Y;

				return point;
			}

			//设置线段1为A1X+B1Y+C1=0（垂直于坐标轴时为AC=0），线段2为A2X+B2Y+C2=0（垂直于坐标轴时为A2X+C2=0） 
			double A1 = 0, B1 = 0, C1 = 0;
			double A2 = 0, B2 = 0, C2 = 0;
			//变形为X=aY+b的方程： 
			//变形为Y=aX+b的方程： 
			A1 = 1 / (p2.X - p1.X);
			B1 = -1 / (p2.Y - p1.Y);
			C1 = p1.Y / (p2.Y - p1.Y) - p1.X / (p2.X - p1.X);


			A2 = 1 / (p4.X - p3.X);
			B2 = -1 / (p4.Y - p3.Y);
			C2 = (p3.Y / (p4.Y - p3.Y) - p3.X / (p4.X - p3.X));

			//构成二元一次方程组： 
			//A1X+B1Y+C1=0 (1) 
			//A2X+B2Y+C2=0 (2) 
			//x=[B1C2-B2C1]/[A1B2-A2B1] (3) 
			//y=[C1A2-C2A1]/[A1B2-A2B1] (4) 
			double d = A1 * B2 - A2 * B1; //先求出分母部分，为了避免重复计算 

			point.X = (C2 * B1 - C1 * B2) / d;
			point.Y = (A2 * C1 - A1 * C2) / d;

			return point;
		}

		/// <summary>
		/// 找到一个和边线最接近的点，该点就是新的点。
		/// </summary>
		/// <param name="p1">线头一。</param>
		/// <param name="p2">线头二。</param>
		/// <param name="edgeType">边的类型。</param>
		/// <param name="edge">边。</param>
		/// <returns>相交点。</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static XCoord IntersectEdge(XCoord p1, XCoord p2, byte edgeType, EdgeBox edge)
		{
			// Endpoints within 1e-10 of the edge are returned as they are. Otherwise the crossing
			// is found by interpolating along the segment. Example for code 1: p1 (0,0), p2 (10,4)
			// and Xmax 5 give y = 5/(10/4) + 0 = 2. An unknown edge code returns a default XCoord.
			XCoord point = new XCoord();
			if (edgeType == 1)
			{
				if (Math.Abs(p1.X - edge.Xmax) <= 1e-10)
					return p1;
				if (Math.Abs(p2.X - edge.Xmax) <= 1e-10)
					return p2;

				if (Math.Abs(p1.Y - p2.Y) <= 1e-10)
				{
					point.X = edge.Xmax;
					point.Y = p1.Y;
				}
				else
				{
					point.X = edge.Xmax;
					point.Y = (edge.Xmax - p1.X) / ((p2.X - p1.X) / (p2.Y - p1.Y)) + p1.Y;
				}
			}
			else if (edgeType == 2)
			{
				if (Math.Abs(p1.Y - edge.Ymax) <= 1e-10)
					return p1;
				if (Math.Abs(p2.Y - edge.Ymax) <= 1e-10)
					return p2;
				if (Math.Abs(p1.X - p2.X) <= 1e-10)
				{
					point.X = p1.X;
					point.Y = edge.Ymax;
				}
				else
				{
					point.X = (edge.Ymax - p1.Y) * (p2.X - p1.X) / (p2.Y - p1.Y) + p1.X;
					point.Y = edge.Ymax;
				}
			}
			else if (edgeType == 3)
			{
				if (Math.Abs(p1.X - edge.Xmin) <= 1e-10)
					return p1;
				if (Math.Abs(p2.X - edge.Xmin) <= 1e-10)
					return p2;
				//交点可能只有y改变而不用x的。还有可能在全部的端点上。
				if (Math.Abs(p1.Y - p2.Y) <= 1e-10)
				{
					point.X = edge.Xmin;
					point.Y = p1.Y;
				}
				else
				{
					point.X = edge.Xmin;
					point.Y = (edge.Xmin - p1.X) / ((p2.X - p1.X) / (p2.Y - p1.Y)) + p1.Y;
				}
			}
			else if (edgeType == 4)
			{
				if (Math.Abs(p1.Y - edge.Ymin) <= 1e-10)
					return p1;
				if (Math.Abs(p2.Y - edge.Ymin) <= 1e-10)
					return p2;
				if (Math.Abs(p1.X - p2.X) <= 1e-10)
				{
					point.X = p1.X;
					point.Y = edge.Ymin;
				}
				else
				{
					point.X = (edge.Ymin - p1.Y) * (p2.X - p1.X) / (p2.Y - p1.Y) + p1.X;
					point.Y = edge.Ymin;
				}
			}

			return point;
		}


		/// <summary>
		/// 找到无偏移误差的直线。
		/// </summary>
		/// <param name="p1">线头一。</param>
		/// <param name="p2">线头二。</param>
		/// <param name="edgeType">边的类型。</param>
		/// <param name="edge">边。</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static XCoord ClipSegmentToEdge(XCoord p1, XCoord p2, byte edgeType, EdgeBox edge)
		{
			// The endpoints are swapped so that dx is never negative. This makes the interpolated
			// point the same whichever direction the segment is given in.
			XCoord point = new XCoord();
			double dx = p2.X - p1.X;
			double dy = p2.Y - p1.Y;

			if (dx < 0) //保证p1总是在左侧的端点。
			{
				dx = -dx;
				dy = -dy;
				XCoord t = new XCoord(p2);
				p2 = new XCoord(p1);
				p1 = new XCoord(t);
			}

			if (edgeType == 1)
			{
				if (Math.Abs(p1.X - edge.Xmax) <= 1e-10) //P1,P2
					return p1;
				if (Math.Abs(p2.X - edge.Xmax) <= 1e-10)
					return p2;

				if (Math.Abs(dy) <= 1e-10) //垂直方向，y相等。
				{
					point.Y = p1.Y;
					point.X = edge.Xmax;
				}
				//简易比率
				else
				{
					// Linear interpolation along X: p1 (0,0), p2 (10,4) and Xmax 5 give y = 0 +
					// 5*4/10 = 2.
					point.X = edge.Xmax;
					point.Y = p1.Y + (point.X - p1.X) * dy / dx;
				}
			}
			else if (edgeType == 2)
			{

				if (Math.Abs(p1.Y - edge.Ymax) <= 1e-10) //P1,P2
					return p1;
				if (Math.Abs(p2.Y - edge.Ymax) <= 1e-10)
					return p2;

				if (Math.Abs(dx) <= 1e-10) //垂直方向，y相等。
				{
					point.X = p1.X;
					point.Y = edge.Ymax;
				}
				else
				{
					// Interpolation along Y: x = p1.X + (Ymax - p1.Y)*dx/dy. Callers pass only
					// segments that cross the edge, so dy is nonzero here.
					point.Y = edge.Ymax;
					point.X = p1.X + (point.Y - p1.Y) * dx / dy;
				}
			}
			else if (edgeType == 3)
			{
				if (Math.Abs(p1.X - edge.Xmin) <= 1e-10) //P1,P2 x，y相等！
					return p1;
				if (Math.Abs(p2.X - edge.Xmin) <= 1e-10)
					return p2;

				if (Math.Abs(dy) <= 1e-10)
				{

					point.Y = p1.Y;
					point.X = edge.Xmin;
				}
				else
				{
					point.X = edge.Xmin;
					point.Y = p1.Y + (point.X - p1.X) * dy / dx;
				}
			}
			else if (edgeType == 4)
			{
				if (Math.Abs(p1.Y - edge.Ymin) <= 1e-10) //P1,P2
					return p1;
				if (Math.Abs(p2.Y - edge.Ymin) <= 1e-10)
					return p2;

				if (Math.Abs(dx) <= 1e-10)
				{
					point.Y = edge.Ymin;
					point.X = p1.X;
				}
				else
				{
					point.Y = edge.Ymin;
					point.X = p1.X + (point.Y - p1.Y) * dx / dy;
				}
			}
			return point;
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int SideOfLine(XCoord p1, XCoord p2, XCoord pt)
		{
			// The sign of a1 - a2 tells which side of the line through p1 and p2 the point pt lies
			// on. Example: p1 (0,0), p2 (10,0) and pt (5,1) give a1 5 and a2 -5, so the result is
			// 1; pt (5,-1) gives -1; collinear points give 0.
			double a1 = (p2.X - pt.X) * (pt.Y - p1.Y);
			double a2 = (p2.Y - pt.Y) * (pt.X - p1.X);
			if (a1 > a2)
				return 1;
			if (a1 < a2)
				return -1;
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int SideOfLine(System.Drawing.Point p1, System.Drawing.Point p2, System.Drawing.Point pt)
		{
			// Same test and sign convention for integer screen points.
			double a1 = (p2.X - pt.X) * (pt.Y - p1.Y);
			double a2 = (p2.Y - pt.Y) * (pt.X - p1.X);
			if (a1 > a2)
				return 1;
			if (a1 < a2)
				return -1;
			return 0;
		}
	}
}
