/*
 * Tests the .zmp image path: MakeZmp writes a 40×30 BMP whose colours encode each pixel's
 * position, converts it with ImageProcess, and the tests read it back through ZMPRead by pixel
 * window or by map box, comparing single pixels against At. SetFixInfo is checked to record the
 * extent and mark without changing the file length or bytes 86-107, and regions outside the image
 * come back with alpha 0.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using QUADATIA.ImageProcess;
using Xunit;

namespace Tests
{
    /// 005 QUADATIA.ImageProcess：BMP → .zmp、校正信息、按像素窗口与地图框取图
    public class ImageProcessTests : IDisposable
    {
        readonly string root = Path.Combine(Path.GetTempPath(), "zmp" + Guid.NewGuid().ToString("N"));

        public ImageProcessTests()
        {
            Directory.CreateDirectory(root);
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        static Color At(int x, int y)
        {
            // x * 6 reaches at most 234 and y * 8 at most 232, so every channel stays within 0-255
            // and each pixel's colour is distinct.
            return Color.FromArgb(255, x * 6, y * 8, 100);
        }

        /// 40×30 的 24 位 BMP，像素 (x, y) 为 At(x, y)，经 FileImageProcess 转成 a.zmp
        string MakeZmp(out int lastPercent)
        {
            string bmpPath = Path.Combine(root, "a.bmp"), zmpPath = Path.Combine(root, "a.zmp");
            using (Bitmap bmp = new Bitmap(40, 30, PixelFormat.Format24bppRgb))
            {
                for (int y = 0; y < 30; y++)
                    for (int x = 0; x < 40; x++) bmp.SetPixel(x, y, At(x, y));
                bmp.Save(bmpPath, ImageFormat.Bmp);
            }
            ImageProcess process = new ImageProcess(bmpPath, zmpPath);
            int percent = -1;
            // Keeps only the last progress value reported, which must reach 100.
            process.ProBarValue += v => percent = v;
            Assert.True(process.FileImageProcess());
            lastPercent = percent;
            return zmpPath;
        }

        static void AssertPixel(Color expected, Image image, int x, int y)
        {
            Assert.Equal(expected.ToArgb(), ((Bitmap)image).GetPixel(x, y).ToArgb());
        }

        static void AssertClear(Image image, int x, int y)
        {
            Assert.Equal(0, ((Bitmap)image).GetPixel(x, y).A);
        }

        [Fact]
        public void ConvertedZmpIsUnfixedAndShowsByPixelWindow()
        {
            int percent;
            string zmp = MakeZmp(out percent);
            Assert.Equal(100, percent);
            // A freshly converted file has bytes 86-107 all zero.
            Assert.True(File.ReadAllBytes(zmp).Skip(86).Take(22).All(b => b == 0));
            using (ZMPRead read = new ZMPRead(zmp, 0))
            {
                Assert.False(read.GetMark());
                Assert.Equal(new Size(40, 30), read.GetImagePixSize());
                // 图像点 (5,7) 在 (0,0)，每屏幕像素 2 个图像像素，取各屏幕像素中心处的图像像素
                using (Image view = read.GetImage(10, 10, 5f, 7f, 2f))
                {
                    // Screen pixel centres map as 5 + (x + 0.5) × 2 and 7 + (y + 0.5) × 2: (0,0) →
                    // (6,8), (3,2) → (12,12), (9,9) → (24,26).
                    AssertPixel(At(6, 8), view, 0, 0);
                    AssertPixel(At(12, 12), view, 3, 2);
                    AssertPixel(At(24, 26), view, 9, 9);
                }
                // 图像之外透明
                using (Image view = read.GetImage(4, 4, 38f, -2f, 1f))
                {
                    // With origin (38, −2) at scale 1, screen (0,0) falls on image row −1.5 and
                    // (2,2) on column 40.5, both outside; (1,2) lands on (39,0).
                    AssertClear(view, 0, 0);
                    AssertPixel(At(39, 0), view, 1, 2);
                    AssertClear(view, 2, 2);
                }
            }
        }

        [Fact]
        public void SetFixInfoAfterAppendedSegmentsKeepsTheCallersSlotsAndThePixels()
        {
            int percent;
            string zmp = MakeZmp(out percent);
            // 如 FrmV2G / ImageFixForm：段追加在文件尾，位置、长度和标志写进 86-107
            byte[] slots = Enumerable.Range(1, 22).Select(i => (byte)i).ToArray();
            using (FileStream fs = new FileStream(zmp, FileMode.Open, FileAccess.ReadWrite))
            {
                fs.Seek(0, SeekOrigin.End);
                fs.Write(new byte[300], 0, 300);
                fs.Seek(86, SeekOrigin.Begin);
                fs.Write(slots, 0, slots.Length);
            }
            long length = new FileInfo(zmp).Length;
            // Arguments are given as left Y, top X, right Y, bottom X and read back as ymin, xmax,
            // ymax, xmin.
            new ImageProcess("", "").SetFixInfo(zmp, true, 100, 230, 140, 200);
            // The extent is written in place; the file length is unchanged.
            Assert.Equal(length, new FileInfo(zmp).Length);
            Assert.Equal(slots, File.ReadAllBytes(zmp).Skip(86).Take(22).ToArray());
            using (ZMPRead read = new ZMPRead(zmp, 1))
            {
                Assert.True(read.GetMark());
                double ymax = 0, xmax = 0, ymin = 0, xmin = 0;
                read.GetImageXYSize(ref ymax, ref xmax, ref ymin, ref xmin);
                Assert.Equal(new[] { 100d, 230, 140, 200 }, new[] { ymin, xmax, ymax, xmin });
                // 像素按文件头找：追加的段不挪动最后一行
                using (Image view = read.GetImage(40, 30, 0f, 0f, 1f))
                    AssertPixel(At(39, 29), view, 39, 29);
            }
        }

        [Fact]
        public void MapBoxWindowPlacesTheImageByItsExtentAndLeavesTheRestTransparent()
        {
            int percent;
            string zmp = MakeZmp(out percent);
            // 每个地图单位一个像素：左 Y=100、上 X=230、右 Y=140、下 X=200
            new ImageProcess("", "").SetFixInfo(zmp, true, 100, 230, 140, 200);
            using (ZMPRead read = new ZMPRead(zmp, 0))
            {
                // 框比屏幕宽：按 VectorLayer.GetConvertParams 等比居中，图像占第 20-59 列
                using (Image view = read.GetImage(80, 30, 80d, 230d, 160d, 200d))
                {
                    AssertClear(view, 19, 5);
                    AssertPixel(At(0, 5), view, 20, 5);
                    AssertPixel(At(39, 29), view, 59, 29);
                    AssertClear(view, 60, 29);
                }
                // 局部框：Y 110-120、X 215-225 → 图像列 10-19、行 5-14
                using (Image view = read.GetImage(10, 10, 110d, 225d, 120d, 215d))
                    AssertPixel(At(13, 8), view, 3, 3);
                // The whole 40×30 image scaled into 20×15, so the last screen pixel (19,14) shows
                // image pixel (39,29).
                using (Image full = read.GetFullImage(20, 15, 0, 0, 0, 0))
                    AssertPixel(At(39, 29), full, 19, 14);
            }
        }
    }
}
