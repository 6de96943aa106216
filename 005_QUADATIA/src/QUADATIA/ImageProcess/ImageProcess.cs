/*
 * Converts a BMP into a .zmp file and later rewrites its fix flag and extent in place.
 * FileImageProcess writes a zeroed 128-byte header and fills in the flag, pixel extent, size and
 * pixel offset. It then copies the bitmap's rows as 32-bit pixels in strips and raises progress
 * after each strip. SetFixInfo opens an existing file and overwrites only the flag and the four
 * extent doubles. It uses its zmp argument rather than the constructor's paths, so it works on any
 * .zmp.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace QUADATIA.ImageProcess
{
    /// <summary>
    /// 把 BMP 转成 .zmp（格式见 ZmpFormat），并写入校正标志和范围
    /// </summary>
    public class ImageProcess
    {
        /// <summary>
        /// 进度（0..100）
        /// </summary>
        public delegate void ProgressValue(int percent);

        /// <summary>
        /// 转换进度，在转换所在的线程上发出
        /// </summary>
        public event ProgressValue ProBarValue;

        private string m_SrcBmp;
        private string m_DstZmp;

        /// <summary>
        /// srcBmp 与 dstZmp 必须是不同的文件；只调用 SetFixInfo 时可传 ("", "")
        /// </summary>
        public ImageProcess(string srcBmp, string dstZmp)
        {
            m_SrcBmp = srcBmp;
            m_DstZmp = dstZmp;
        }

        /// <summary>
        /// BMP → 新的 .zmp（已有的同名文件被覆盖）：未校正，范围为像素 (0, 0, 宽, 高)，86-107 各槽为 0
        /// </summary>
        /// <returns>源文件不存在或与目标相同时为 false</returns>
        public bool FileImageProcess()
        {
            // Full paths make "a.bmp" and ".\a.bmp" count as the same file.
            if (!File.Exists(m_SrcBmp) || Path.GetFullPath(m_SrcBmp) == Path.GetFullPath(m_DstZmp))
                return false;
            using (Bitmap bmp = new Bitmap(m_SrcBmp))
            using (FileStream fs = new FileStream(m_DstZmp, FileMode.Create, FileAccess.Write))
            {
                int width = bmp.Width, height = bmp.Height;
                BinaryWriter bw = new BinaryWriter(fs);
                // Zero-fills the whole header first, so every slot not written below, including
                // 86-107, reads as 0.
                bw.Write(new byte[ZmpFormat.HeaderLength]);
                fs.Seek(ZmpFormat.FixedFlagAddress, SeekOrigin.Begin);
                bw.Write(false);
                fs.Seek(ZmpFormat.ExtentAddress, SeekOrigin.Begin);
                // The unfixed extent is the pixel box: for a 640×480 image, Ymin 0, Xmax 0, Ymax
                // 640, Xmin 480.
                bw.Write(0d); bw.Write(0d); bw.Write((double)width); bw.Write((double)height);
                fs.Seek(ZmpFormat.SizeAddress, SeekOrigin.Begin);
                bw.Write(width);
                bw.Write(height);
                fs.Seek(ZmpFormat.PixelAddressAddress, SeekOrigin.Begin);
                // Pixels start right after the header; readers locate them through this stored
                // offset.
                bw.Write((long)ZmpFormat.HeaderLength);
                fs.Seek(ZmpFormat.HeaderLength, SeekOrigin.Begin);

                //按条带逐行拷贝，每条约 4MB
                int rowBytes = width * ZmpFormat.BytesPerPixel;
                // Rows per strip keep each LockBits call near 4 MB: a 2000-pixel row is 8000
                // bytes, giving 524 rows. A row wider than 4 MB still gets one row.
                int stripRows = Math.Max(1, (4 << 20) / rowBytes);
                byte[] row = new byte[rowBytes];
                int lastPercent = -1;
                for (int top = 0; top < height; top += stripRows)
                {
                    int rows = Math.Min(stripRows, height - top);
                    // Locking as Format32bppArgb has GDI+ convert any source format to B,G,R,A
                    // bytes.
                    BitmapData data = bmp.LockBits(new Rectangle(0, top, width, rows), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                    try
                    {
                        for (int y = 0; y < rows; y++)
                        {
                            // Each row is addressed through Stride, with the offset computed in 64
                            // bits.
                            Marshal.Copy(new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride), row, 0, rowBytes);
                            fs.Write(row, 0, rowBytes);
                        }
                    }
                    finally
                    {
                        bmp.UnlockBits(data);
                    }
                    // Computed in long so large heights do not overflow: after 524 of 1000 rows it
                    // is 52. Repeated values are not raised, and the last strip always gives 100.
                    int percent = (int)((top + rows) * 100L / height);
                    if (percent != lastPercent && ProBarValue != null) ProBarValue(percent);
                    lastPercent = percent;
                }
            }
            return true;
        }

        /// <summary>
        /// 在原处写入校正标志和像素 (0,0)…(宽,高) 的范围（左 ymin、上 xmax、右 ymax、下 xmin），不截断文件，不动 86-107
        /// </summary>
        public void SetFixInfo(string zmp, bool isFixed, double ymin, double xmax, double ymax, double xmin)
        {
            // Opens for writing without truncating, and lets others such as an open ZMPRead keep
            // the file open.
            using (FileStream fs = new FileStream(zmp, FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
            {
                BinaryWriter bw = new BinaryWriter(fs);
                fs.Seek(ZmpFormat.FixedFlagAddress, SeekOrigin.Begin);
                bw.Write(isFixed);
                // Argument order follows the extent slots: ymin, xmax, ymax, xmin at offsets 8,
                // 16, 24 and 32.
                fs.Seek(ZmpFormat.ExtentAddress, SeekOrigin.Begin);
                bw.Write(ymin);
                bw.Write(xmax);
                bw.Write(ymax);
                bw.Write(xmin);
                bw.Flush();
            }
        }
    }
}
