/*
 * Reads the .zmp header once when constructed, keeps the file open, and answers the flag, size and
 * extent queries from cached values. Both GetImage overloads turn a view into two index arrays
 * with NearestSampler: one source column per output column and one source row per output row, with
 * -1 outside the image. ReadWindow then seeks to each needed row and reads only the span between
 * the leftmost and rightmost used columns. The first overload works in image pixels; the second
 * maps screen pixels through the stored extent.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using QUADATIA.ImageProcess.Alogrithm;
using ZenroLor;

namespace QUADATIA.ImageProcess
{
    /// <summary>
    /// 读 .zmp（格式见 ZmpFormat）：校正标志、范围、像素大小和任一窗口的图像；只读入窗口所需的行
    /// </summary>
    public class ZMPRead : IDisposable
    {
        private FileStream m_File;
        private bool m_Mark;
        private double m_Ymin, m_Xmax, m_Ymax, m_Xmin;
        private int m_Width, m_Height;
        private long m_PixelAddress;

        /// <summary>
        /// 打开 zmp 读取，他人仍可读写它；mode（0 刚转换，1 打开或校正后）不影响读取
        /// </summary>
        public ZMPRead(string zmp, int mode)
        {
            // The sharing flags let SetFixInfo and others write the file while it is open here.
            // Header values are not reread, so a later SetFixInfo is only seen by a new instance.
            m_File = new FileStream(zmp, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
            BinaryReader br = new BinaryReader(m_File);
            m_File.Seek(ZmpFormat.FixedFlagAddress, SeekOrigin.Begin);
            m_Mark = br.ReadBoolean();
            m_File.Seek(ZmpFormat.ExtentAddress, SeekOrigin.Begin);
            m_Ymin = br.ReadDouble();
            m_Xmax = br.ReadDouble();
            m_Ymax = br.ReadDouble();
            m_Xmin = br.ReadDouble();
            m_File.Seek(ZmpFormat.SizeAddress, SeekOrigin.Begin);
            m_Width = br.ReadInt32();
            m_Height = br.ReadInt32();
            m_File.Seek(ZmpFormat.PixelAddressAddress, SeekOrigin.Begin);
            m_PixelAddress = br.ReadInt64();
        }

        /// <summary>
        /// 是否已校正
        /// </summary>
        public bool GetMark()
        {
            return m_Mark;
        }

        /// <summary>
        /// 像素大小
        /// </summary>
        public Size GetImagePixSize()
        {
            return new Size(m_Width, m_Height);
        }

        /// <summary>
        /// SetFixInfo 存的范围
        /// </summary>
        public void GetImageXYSize(ref double ymax, ref double xmax, ref double ymin, ref double xmin)
        {
            ymax = m_Ymax;
            xmax = m_Xmax;
            ymin = m_Ymin;
            xmin = m_Xmin;
        }

        /// <summary>
        /// w×h 的视图：图像像素 (left, top) 在 (0,0)，scale = 每个屏幕像素的图像像素数；图像之外透明；失败时为 null
        /// </summary>
        public Image GetImage(int w, int h, float left, float top, float scale)
        {
            try
            {
                // Output pixel i reads source floor(left + (i + 0.5) × scale): with left 100 and
                // scale 2, output columns 0 and 1 read source 101 and 103. Any exception, such as
                // a read past the end, becomes null.
                return ReadWindow(w, h, NearestSampler.Indices(w, left, scale, m_Width), NearestSampler.Indices(h, top, scale, m_Height));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 地图框（左 ymin、上 xmax、右 ymax、下 xmin）的 w×h 新图，按 VectorLayer.GetConvertParams 的等比居中放到屏幕上；
        /// 图像之外透明，由调用方释放
        /// </summary>
        public Image GetImage(int w, int h, double ymin, double xmax, double ymax, double xmin)
        {
            // Only the scale and the two offsets of the fit computed by
            // VectorLayer.GetConvertParams are used below.
            CoordConvertParams cParams = VectorLayer.GetConvertParams(new EdgeBox(xmin, ymin, xmax, ymax), new EdgeBox(0, 0, w, h));
            double s = cParams.FileToCanvasScale;
            //屏幕 sx → 地图 Y = (sx - DeltaY) / s → 图像列；屏幕 sy → 地图 X = (DeltaX - sy) / s → 图像行
            double colsPerY = m_Width / (m_Ymax - m_Ymin);
            double rowsPerX = m_Height / (m_Xmax - m_Xmin);
            // Start is the image column at screen x 0, and each screen pixel advances colsPerY / s
            // columns.
            int[] cols = NearestSampler.Indices(w, (-cParams.DeltaY / s - m_Ymin) * colsPerY, colsPerY / s, m_Width);
            // Rows grow downward while X falls, so the start row is measured from m_Xmax.
            int[] rows = NearestSampler.Indices(h, (m_Xmax - cParams.DeltaX / s) * rowsPerX, rowsPerX / s, m_Height);
            return ReadWindow(w, h, cols, rows);
        }

        /// <summary>
        /// 整幅图像等比放进 w×h（鸟瞰用），地图框不用
        /// </summary>
        public Image GetFullImage(int w, int h, double ymin, double xmax, double ymax, double xmin)
        {
            // The stored extent is passed as the frame, so the image's own bounds are fitted into
            // w×h.
            return GetImage(w, h, m_Ymin, m_Xmax, m_Ymax, m_Xmin);
        }

        /// <summary>
        /// 按列、行下标（-1 为图像外）取样成 w×h 的 32 位图；每行只读所需列的区间
        /// </summary>
        private Bitmap ReadWindow(int w, int h, int[] cols, int[] rows)
        {
            // c0..c1 is the smallest column range holding every used column; if no column falls
            // inside the image, the bitmap is returned blank as created.
            int c0 = int.MaxValue, c1 = -1;
            foreach (int c in cols)
                if (c >= 0) { c0 = Math.Min(c0, c); c1 = Math.Max(c1, c); }
            Bitmap bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            if (c1 < 0) return bmp;
            // One buffer is reused for every row; columns 40..59 need 80 bytes.
            byte[] span = new byte[(c1 - c0 + 1) * ZmpFormat.BytesPerPixel];
            int[] line = new int[w];
            // All zeros, i.e. transparent pixels, for output rows outside the image.
            int[] empty = new int[w];
            BitmapData data = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            try
            {
                int lastRow = -1;
                for (int y = 0; y < h; y++)
                {
                    // Consecutive output rows that map to the same source row reuse line without
                    // another read, which happens when zoomed in.
                    if (rows[y] >= 0 && rows[y] != lastRow)
                    {
                        ReadSpan(rows[y], c0, span);
                        for (int x = 0; x < w; x++)
                            line[x] = cols[x] < 0 ? 0 : BitConverter.ToInt32(span, (cols[x] - c0) * ZmpFormat.BytesPerPixel);
                        lastRow = rows[y];
                    }
                    // Each output row is placed through Stride in the locked bitmap.
                    Marshal.Copy(rows[y] < 0 ? empty : line, 0, new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride), w);
                }
            }
            finally
            {
                bmp.UnlockBits(data);
            }
            return bmp;
        }

        private void ReadSpan(int row, int col, byte[] span)
        {
            // The offset is computed in long: row 2, column 5 of a 100-wide image with pixels at
            // 128 gives 128 + 205 × 4 = 948.
            m_File.Seek(m_PixelAddress + ((long)row * m_Width + col) * ZmpFormat.BytesPerPixel, SeekOrigin.Begin);
            int read = 0;
            while (read < span.Length)
            {
                int n = m_File.Read(span, read, span.Length - read);
                // A short file throws EndOfStreamException, which the pixel-window GetImage turns
                // into null.
                if (n <= 0) throw new EndOfStreamException();
                read += n;
            }
        }

        /// <summary>
        /// 释放文件
        /// </summary>
        public void Dispose()
        {
            // A second call finds null and does nothing.
            if (m_File != null) m_File.Close();
            m_File = null;
        }
    }
}
