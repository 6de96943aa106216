/*
 * Writes area entities into an Excel card workbook through XExcelEntityCard. For each area it
 * renders a temporary JPEG of the outer rings, adds the card with the property row at the same
 * index, and deletes the image. progress is reported after every card. props must be index-aligned
 * with areas, and any exception, including a missing file or mismatched lists, ends the export
 * with false.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using QUADATIA.ExcelIO;
using ZenroLor;

namespace QUADATIA_GIS_File
{
    /// <summary>
    /// 经 QUADATIA.ExcelIO 导出 Excel
    /// </summary>
    public class ExcelIO
    {
        /// <summary>进度（0..100）与提示</summary>
        public delegate void UpdateStatedHandle(int state, string text);
        public event UpdateStatedHandle UpdateStated;

        /// <summary>
        /// 每个地块一张名片（属性与地块图），写到 savePath；任何异常返回 false
        /// </summary>
        public bool ExportySomeEntityCard(string savePath, List<XArea> areas, List<string[]> props)
        {
            try
            {
                XExcelEntityCard card = new XExcelEntityCard();
                //程序所在文件夹（程序中即 Application.StartupPath），其下 CustomerFiles 中有名片模板
                card.AppPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
                card.CreateXExcel(savePath);
                for (int i = 0; i < areas.Count; i++)
                {
                    // Every area reuses the same path, savePath plus ".jpg", so each image is
                    // deleted before the next one is rendered.
                    string jpg = GetCoordImg(areas[i], savePath + ".jpg", 245, 145);
                    card.AddEntity(props[i], areas[i], jpg);
                    File.Delete(jpg);
                    // Example: with 4 areas, finishing the second reports 2 × 100 / 4 = 50.
                    if (UpdateStated != null) UpdateStated((i + 1) * 100 / areas.Count, "已导出地块名片:" + (i + 1));
                }
                card.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        //地块外环图（浅绿填充、黑边），充满 width×height
        private static string GetCoordImg(XArea theArea, string path, int width, int height)
        {
            CoordConvertParams cParams = new CoordConvertParams();
            EdgeBox mbr = theArea.MBR;
            // Fits the area's MBR into the width×height canvas; cParams and mbr are passed by
            // reference and come back set for that fit.
            VectorLayer.GetFullCanvasCParams(ref cParams, ref mbr, new Rectangle(0, 0, width, height));
            using (Bitmap img = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(img))
                {
                    g.Clear(Color.White);
                    foreach (XIsland island in theArea.Islands)
                    {
                        Point[] pts = new Point[island.OutRing.Count];
                        for (int i = 0; i < pts.Length; i++)
                            pts[i] = VectorLayer.ClientToScreen(cParams, island.OutRing[i].X, island.OutRing[i].Y);
                        // Only outer rings are drawn, so inner rings do not appear as holes in the
                        // picture.
                        g.FillPolygon(Brushes.LightGreen, pts);
                        g.DrawPolygon(Pens.Black, pts);
                    }
                }
                img.Save(path, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            return path;
        }
    }
}
