/*
 * Defines an axis-aligned box over X and Y with an optional height range, passed by value. Its
 * members test two boxes or a box and a point for containment, separation, overlap and inclusion.
 * They also merge boxes into their union, measure gaps and shift the box in place. The index
 * writer grows and rebuilds its extents with GetLargeMBR. An all-zero box, which is also
 * default(EdgeBox), is what IsEmpty reports as empty.
 */
using System;

namespace ZenroLor
{
	/// <summary>MBR结构及方法</summary>
	public struct EdgeBox
	{
		public double Xmin;
		public double Ymin;
		public double Xmax;
		public double Ymax;
		/// <summary>
		/// Height range. Only the six-argument constructor and GetLargeMBR(EdgeBox) carry real
		/// values; the four-argument constructor sets both to zero.
		/// </summary>
		public float Hmin;
		public float Hmax;

		/// <summary>
		/// NoInlining stops the JIT from inlining a member; results do not change.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public EdgeBox(double xmin, double ymin, double xmax, double ymax, float hmin, float hmax)
		{
			this.Xmin = xmin;
			this.Ymin = ymin;
			this.Xmax = xmax;
			this.Ymax = ymax;

			this.Hmin = hmin;
			this.Hmax = hmax;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public EdgeBox(double xmin, double ymin, double xmax, double ymax)
		{
			this.Xmin = xmin;
			this.Ymin = ymin;
			this.Xmax = xmax;
			this.Ymax = ymax;
			this.Hmax = 0;
			this.Hmin = 0;
		}
		public double Area
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get
			{
				// Example: box (0,0,2,3) gives (2 - 0) × (3 - 0) = 6.
				return (Xmax - Xmin) * (Ymax - Ymin);
			}
		}
		public double Width
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get
			{
				// Width is the Y span and Height is the X span. Box (0,0,2,3) has Width 3 and
				// Height 2.
				return Ymax - Ymin;
			}
		}
		public double Height
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get
			{
				return Xmax - Xmin;
			}
		}
		public double CenterX
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get
			{
				return (Xmin + Xmax) / 2.0;
			}
		}
		public double CenterY
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get
			{
				return (Ymin + Ymax) / 2.0;
			}
		}
		/// <summary>
		/// 当前范围内是否是超过指定范围
		/// </summary>
		/// <param name="newEdge">指定的源范围</param>
		/// <returns>True为超过指定的范围 False为没有超过</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool IsOverFlow(EdgeBox newEdge)
		{
			// Returns true when any edge of this box lies outside newEdge. Edges that only touch
			// count as inside, so equal boxes give false.
			if (this.Xmin < newEdge.Xmin || this.Xmax > newEdge.Xmax || this.Ymin < newEdge.Ymin || this.Ymax > newEdge.Ymax)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 当前范围是否完全位于指定范围之外
		/// </summary>
		/// <param name="newEdge">指定的范围</param>
		/// <returns>True为在指定的范围之外 False为与之相交</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool IsBeyond(EdgeBox newEdge)
		{
			// Uses strict comparisons, so boxes that only share an edge count as intersecting and
			// give false.
			if (this.Xmax < newEdge.Xmin || this.Xmin > newEdge.Xmax || this.Ymin > newEdge.Ymax || this.Ymax < newEdge.Ymin)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// 当前范围是否包含指定的范围
		/// </summary>
		/// <param name="newEdge">指定包含的范围</param>
		/// <returns>True为包含指定的范围 False为不包含</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool IsContain(EdgeBox newEdge)
		{
			// Uses >= on every side, so equal boxes contain each other.
			if (newEdge.Xmin - this.Xmin >= 0 && this.Xmax - newEdge.Xmax >= 0 && newEdge.Ymin - this.Ymin >= 0 && this.Ymax - newEdge.Ymax >= 0)
			{
				return true;
			}
			return false;

		}
		/// <summary>
		/// 当前范围是否基本相交
		/// </summary>
		/// <param name="newEdge">要判断的范围</param>
		/// <returns>True--基本重合，False--不相交</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool IsXor(EdgeBox newEdge)
		{
			// 判断是否相交用新老两个范围值来计算相交范围
			double newArea = (this.Xmax - this.Xmin) * (this.Ymax - this.Ymin);
			// Overlap is judged by comparing the sum of both areas with the area of their combined
			// bounding box.
			double tempArea = (newEdge.Xmax - newEdge.Xmin) * (newEdge.Ymax - newEdge.Ymin);


			//定义最终计算出来的合并范围值
			double xorArea = (Math.Max(this.Xmax, newEdge.Xmax) - Math.Min(this.Xmin, newEdge.Xmin)) * (Math.Max(this.Ymax, newEdge.Ymax) - Math.Min(this.Ymin, newEdge.Ymin));
			// Example: (0,0,2,2) and (1,0,3,2) give 4 + 4 = 8 > 3 × 2 = 6, so true. (0,0,1,1) and
			// (2,0,3,1) give 1 + 1 = 2, which is not above 3 × 1 = 3, so false.
			if ((newArea + tempArea) > xorArea)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 此方法判断指定的点是否在当前的MBR范围之中
		/// </summary>
		/// <param name="point">指定点</param>
		/// <returns>True--点在MBR范围之中，False--不是</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool IsInBox(XCoord point)
		{
			// Borders are inclusive, so a point on an edge is inside.
			if (point.X >= this.Xmin && point.X <= this.Xmax && point.Y >= this.Ymin && point.Y <= this.Ymax)
			{
				return true;
			}
			return false;

		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool IsInBox(PointD point)
		{
			// Same inclusive test for a PointD.
			if (point.X >= this.Xmin && point.X <= this.Xmax && point.Y >= this.Ymin && point.Y <= this.Ymax)
			{
				return true;
			}
			return false;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool IsInBox(System.Drawing.Point point)
		{
			// Same test for System.Drawing.Point, whose integer coordinates are compared against
			// the double bounds.
			if (point.X >= this.Xmin && point.X <= this.Xmax && point.Y >= this.Ymin && point.Y <= this.Ymax)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// 此方法是判断两个范围是否相等
		/// </summary>
		/// <param name="dctBox">源范围</param>
		/// <returns>True--两个相等，False--不相等</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool Equals(EdgeBox dctBox)
		{
			// Each X/Y bound may differ by up to 1e-10; heights are ignored.
			if ((Math.Abs(this.Xmin - dctBox.Xmin) <= 0.0000000001) && (Math.Abs(this.Ymin - dctBox.Ymin) <= 0.0000000001) && (Math.Abs(this.Xmax - dctBox.Xmax) <= 0.0000000001) && (Math.Abs(this.Ymax - dctBox.Ymax) <= 0.0000000001))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 此方法判断当前的范围是否是空
		/// </summary>
		/// <returns>True--空的，False--非空的</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool IsEmpty()
		{
			// True when all four X/Y bounds are within 1e-10 of zero, which includes
			// default(EdgeBox). Heights are not checked.
			if (Math.Abs(this.Xmax - 0.0) <= 0.0000000001 && Math.Abs(this.Xmin - 0.0) <= 0.0000000001 && Math.Abs(this.Ymax - 0.0) <= 0.0000000001 && Math.Abs(this.Ymin - 0.0) <= 0.0000000001)
			{
				return true;
			}
			return false;
		}


		/// <summary>
		/// 此方法是得到与另一范围合并后的MBR范围
		/// </summary>
		/// <param name="otherMBR">另一个范围</param>
		/// <returns>合并后的MBR范围</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public EdgeBox GetLargeMBR(EdgeBox otherMBR)
		{
			// Returns a new union box and leaves this box unchanged.
			EdgeBox mbr = new EdgeBox();
			mbr.Xmin = Math.Min(this.Xmin, otherMBR.Xmin);
			mbr.Ymin = Math.Min(this.Ymin, otherMBR.Ymin);
			mbr.Xmax = Math.Max(this.Xmax, otherMBR.Xmax);
			mbr.Ymax = Math.Max(this.Ymax, otherMBR.Ymax);
			mbr.Hmin = Math.Min(this.Hmin, otherMBR.Hmin);
			mbr.Hmax = Math.Max(this.Hmax, otherMBR.Hmax);
			return mbr;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public EdgeBox GetLargeMBR(XCoord newCoord)
		{
			// Starts from the default box, so the result's height range is zero whatever this box
			// held.
			EdgeBox mbr = new EdgeBox();
			mbr.Xmin = Math.Min(this.Xmin, newCoord.X);
			mbr.Ymin = Math.Min(this.Ymin, newCoord.Y);
			mbr.Xmax = Math.Max(this.Xmax, newCoord.X);
			mbr.Ymax = Math.Max(this.Ymax, newCoord.Y);
			return mbr;
		}


		/// <summary>
		/// 计算两个矩形中离得比较近的距离
		/// </summary>
		/// <param name="otherMBR">另一个矩形</param>
		/// <returns>如果相交则距离小于0，否则大于0</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public double MessureDistance(EdgeBox otherMBR)
		{
			// Each axis gap is positive when the boxes are separated along that axis and zero or
			// negative when they overlap. The larger of the two gaps is returned. Example: boxes
			// (0,0,1,1) and (3,0,4,1) give disX = 2 and disY = -1, so the result is 2.
			double disX = 0;
			double disY = 0;

			// 计算y轴之间的距离
			if (otherMBR.Ymin > this.Ymax)
			{
				disY = otherMBR.Ymin - this.Ymax;
			}
			else
			{
				disY = this.Ymin - otherMBR.Ymax;
			}

			// 计算x轴之间的距离
			if (otherMBR.Xmin > this.Xmax)
			{
				disX = otherMBR.Xmin - this.Xmax;
			}
			else
			{
				disX = this.Xmin - otherMBR.Xmax;
			}

			// Negative values from both axes mean overlap on both axes.
			return Math.Max(disX, disY);
		}
		/// <summary>
		/// 返回指定的坐标点到当前MBR中X方向边界的距离
		/// </summary>
		/// <param name="theCoord">指定的坐标点</param>
		/// <returns>点在Xmin左侧时返回到Xmin的距离，否则返回到Xmax的距离</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public double MessureXDistance(XCoord theCoord)
		{
			// A point inside the box or to its right is measured to Xmax. Example: box X from 0 to
			// 10 and x = 4 gives 6.
			if (theCoord.X < this.Xmin)
			{
				return Math.Abs(this.Xmin - theCoord.X);
			}
			else
			{
				return Math.Abs(this.Xmax - theCoord.X);
			}
		}

		/// <summary>
		/// 返回指定的坐标点到当前MBR中Y方向边界的距离
		/// </summary>
		/// <param name="theCoord">指定的坐标点</param>
		/// <returns>点在Ymin下侧时返回到Ymin的距离，否则返回到Ymax的距离</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public double MessureYDistance(XCoord theCoord)
		{
			// Same rule on Y: a point inside or above is measured to Ymax.
			if (theCoord.Y < this.Ymin)
			{
				return Math.Abs(this.Ymin - theCoord.Y);
			}
			else
			{
				return Math.Abs(this.Ymax - theCoord.Y);
			}
		}
		/// <summary>
		/// 平移当前矩形
		/// </summary>
		/// <param name="xPan">x轴偏离量</param>
		/// <param name="yPan">y轴偏离量</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Pan(double xPan, double yPan)
		{
			// Changes this value in place. Calling it on a copy, such as a struct returned by a
			// property, changes only that copy.
			this.Xmin += xPan;
			this.Ymin += yPan;
			this.Xmax += xPan;
			this.Ymax += yPan;
		}
	}
}
