/*
 * Keeps a fixed-size pool of preallocated integer points that callers use in place of a growable
 * array. The constructor or the Capacity setter fills BufferPoints with fresh MyPoint objects, and
 * callers write coordinates into those slots and set startIndex and length. CopytToPointArray then
 * copies the used range into System.Drawing.Point values. Resizing discards every stored point.
 */
using System;
using System.Runtime.CompilerServices;

namespace ZenroLor
{
    /// <summary>
    /// 缓冲矢量数据的容器（代替动态数组）
    /// </summary>
    public class BufferMyPoints
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BufferMyPoints(int capacity)
        {
            if (capacity < 1)
                throw new Exception("存储空间必须大于等于1");
            Resize(capacity);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Resize(int newCapacity)
        {
            // Allocates a new array and gives every slot its own MyPoint, so no slot is ever null;
            // earlier contents are not carried over.
            this.BufferPoints = new MyPoint[newCapacity];
            for (int i = 0; i < newCapacity; i++)
                this.BufferPoints[i] = new MyPoint();
        }

        public int Capacity
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return BufferPoints.Length; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (value < 1)
                    throw new Exception("存储空间必须大于等于1");
                // Setting Capacity rebuilds the pool even when the value equals the current
                // length, so all buffered coordinates are lost.
                Resize(value);
            }
        }
        /// <summary>
        /// 拷贝为Drawing包中的Point对象
        /// </summary>
        /// <param name="pts"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopytToPointArray(System.Drawing.Point[] pts)
        {
            // Slots startIndex through length - 1 land at pts[0] onward, so length acts as an end
            // index rather than a count: startIndex 2 and length 5 copies slots 2, 3 and 4 into
            // pts[0], pts[1] and pts[2].
            if (pts.Length < length)
                throw new Exception("待拷贝的对象数组长度不匹配!");
            for (int i = startIndex; i < length; i++)
            {
                pts[i - startIndex].X = BufferPoints[i].X;
                pts[i - startIndex].Y = BufferPoints[i].Y;
            }
        }

        /// <summary>
        /// Together with length this marks the used range [startIndex, length) that
        /// CopytToPointArray reads.
        /// </summary>
        public int startIndex;
        /// <summary>
        /// 缓冲数据点
        /// </summary>
        public MyPoint[] BufferPoints = new MyPoint[4];
        /// <summary>
        /// 缓冲数据点的长度
        /// </summary>
        public int length;
    }

    /// <summary>
    /// double的点对象(用于矢量缓冲)
    /// </summary>
    public class MyPoint
    {
        public int X;
        public int Y;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(MyPoint otherPoint)
        {
            // X and Y are ints, so each difference is a whole number and both tolerance tests pass
            // only when the coordinates are exactly equal.
            if (Math.Abs(this.X - otherPoint.X) <= 0.0000001 && Math.Abs(this.Y - otherPoint.Y) <= 0.0000000001) return true;
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopyTo(ref MyPoint op)
        {
            // Writes into the object op already refers to rather than replacing it, so op must not
            // be null.
            op.X = this.X;
            op.Y = this.Y;
        }
    }
}
