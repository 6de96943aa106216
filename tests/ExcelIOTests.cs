/*
 * Exercises the Excel exporters end to end: each test writes a workbook through XExcelEntityCard
 * or XExcelPropertiesList, reads the saved .xls back with NPOI's HSSFWorkbook and checks sheet
 * names and cell text by 1-based row and column. After each export, AssertEnded checks that the
 * process recorded by the exporter has gone, including when Close throws.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using QUADATIA.ExcelIO;
using Xunit;
using ZenroLor;

namespace Tests
{
    public class ExcelIOTests
    {
        /// <summary>
        /// Deletes a directory left by an earlier run, so each test starts empty.
        /// </summary>
        static string NewDir(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "excelio_" + name);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            return dir;
        }

        static IWorkbook Read(string path)
        {
            // The bytes are read first, so the workbook never holds the file open.
            return new HSSFWorkbook(new MemoryStream(File.ReadAllBytes(path)));
        }

        static string Cell(ISheet sheet, int row, int col)
        {
            // Row and column are 1-based, as in Excel; a missing row or cell fails with a
            // NullReferenceException.
            return sheet.GetRow(row - 1).GetCell(col - 1).StringCellValue;
        }

        /// <summary>
        /// 代码的结束调用之后，Excel 的进程已不在
        /// </summary>
        static void AssertEnded(IntPtr hwnd)
        {
            Assert.NotEqual(IntPtr.Zero, hwnd);
            // 被结束的进程要稍后才被回收
            for (int i = 0; i < 100 && Process.GetProcesses().Any(p => p.Id == hwnd.ToInt32()); i++)
                System.Threading.Thread.Sleep(20);
            Assert.DoesNotContain(Process.GetProcesses(), p => p.Id == hwnd.ToInt32());
        }

        [Fact]
        public void EntityCardsAreTemplateCopiesNamedByCodeWithPictureAndCoordinates()
        {
            string dir = NewDir("cards");
            // 地块层由 ZenroLor 自己的写入代码生成：25 个属性字段，两块同一计算机代码
            var names = new List<string>();
            var types = new List<FieldType>();
            var lens = new List<int>();
            // Twenty-five text fields F0-F24, each 50 long.
            for (int i = 0; i < 25; i++) { names.Add("F" + i); types.Add(FieldType.Text); lens.Add(50); }
            var layer = new VectorLayer();
            layer.CreateFile(Path.Combine(dir, "parcel.shp"), ShapeType.Polygon, CoordFileType.ReadWrite, new EdgeBox(0.4, 1.8, 0.6, 2.0), names, types, lens);
            for (int k = 0; k < 2; k++)
            {
                var island = new XIsland();
                // Four points with the first repeated; the second entity is the same shape moved
                // by 1 in X (k = 1).
                foreach (double[] c in new[] { new[] { 0.5, 1.9 }, new[] { 0.5001, 1.9 }, new[] { 0.5001, 1.9001 }, new[] { 0.5, 1.9 } })
                    island.OutRing.Add(new XCoord(c[0] + k, c[1]));
                var area = new XArea();
                area.Islands.Add(island);
                var values = new List<string>();
                // Field 0 is the same code for both entities, which forces the second card's sheet
                // name to get the _1 suffix.
                for (int i = 0; i < 25; i++) values.Add(i == 0 ? "130901" : "v" + k + "_" + i);
                layer.AddEntity(area, new List<XGPSInfo>(), values, 100.0, 40.0);
            }
            layer.StartReadAPPointPropertiesWithSQL("select * from QUADATIAProp order by ID", false);
            var records = new List<string[]>();
            string[] row;
            while ((row = layer.GetNextProperties(false)) != null)
                records.Add(new List<string>(row).GetRange(1, row.Length - 1).ToArray());
            string picture = Path.Combine(dir, "shape.jpg");
            // A blank 40×30 JPEG; only the first card gets a picture, so the workbook holds
            // exactly one.
            using (var bmp = new Bitmap(40, 30)) bmp.Save(picture, ImageFormat.Jpeg);

            // The template is looked for under AppPath; the trailing '/' is trimmed from the base
            // directory.
            var card = new XExcelEntityCard { AppPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') };
            string output = Path.Combine(dir, "cards.xls");
            card.CreateXExcel(output);
            card.AddEntity(records[0], (XArea)layer.GetCoord(0), picture);
            card.AddEntity(records[1], (XArea)layer.GetCoord(1), "");
            card.Close();

            IWorkbook book = Read(output);
            Assert.Equal(2, book.NumberOfSheets);
            ISheet first = book.GetSheetAt(0), second = book.GetSheetAt(1);
            Assert.Equal("130901", first.SheetName);
            Assert.Equal("130901_1", second.SheetName);
            Assert.Equal("130901", Cell(first, 6, 2));
            Assert.Equal("v0_2", Cell(first, 6, 4));
            Assert.Equal("v0_24", Cell(first, 18, 6));
            Assert.Equal("v1_12", Cell(second, 12, 2));
            // Coordinates are written with five decimals, comma-separated, with a line break after
            // every three points.
            Assert.StartsWith("(0.50000,1.90000),(0.50010,1.90000),(0.50010,1.90010),\r\n", Cell(first, 21, 4));
            Assert.Single(book.GetAllPictures());
            // An empty picture path leaves the placeholder text in the picture cell.
            Assert.Equal("<坐标未采集>", Cell(second, 21, 1));
            Assert.False(File.Exists(Path.Combine(card.AppPath, "ExcelTmp.xls")));
            AssertEnded(card.NewExcelProcessHandle);

            // 没有模板时逐格写表：同一代码的第二块也加后缀
            var slow = new XExcelEntityCard { AppPath = dir };
            string slowOutput = Path.Combine(dir, "slow.xls");
            // Run answers every message box with false and returns its texts; this AppPath has no
            // template, so the one warning is shown.
            Assert.Equal(new[] { "模板文件丢失,导出表格时间将比较缓慢!修改程序或联系软件开发商可解决此问题!" }, QUADATIAFormsTests.Run(f => false, () => slow.CreateXExcel(slowOutput)));
            slow.AddEntity(records[0], (XArea)layer.GetCoord(0), "");
            slow.AddEntity(records[1], (XArea)layer.GetCoord(1), "");
            slow.Close();
            book = Read(slowOutput);
            // Sorted, since only the names, not the sheet order, are checked in this path.
            Assert.Equal(new[] { "130901", "130901_1" }, Enumerable.Range(0, book.NumberOfSheets).Select(book.GetSheetName).OrderBy(n => n));
            AssertEnded(slow.NewExcelProcessHandle);
        }

        [Fact]
        public void SqlServerReportPutsNewestSheetFirstDropsFieldOneAndTheDefaultSheet()
        {
            string output = Path.Combine(NewDir("sqlserver"), "report.xls");
            var list = new XExcelPropertiesList();
            list.CreateSQLServerXExcel(output);
            list.CreateNewSheet("沧州");
            // Nine values; the second one is expected not to appear in the sheet.
            list.AddSQLServerEntity(new[] { "0001", "地块", "甲公司", "120.5", "20", "100.5", "301.5", "0", "2012-05-01" });
            list.CreateNewSheet("青县");
            list.AddSQLServerEntity(new[] { "0002", "地块", "乙公司", "80", "0", "80", "240", "0", "2012-05-02" });
            list.CloseSQLServer();

            IWorkbook book = Read(output);
            Assert.Equal(2, book.NumberOfSheets);
            // The sheet created last comes first, and the default sheet is no longer there (two
            // sheets in all).
            Assert.Equal("青县", book.GetSheetName(0));
            ISheet sheet = book.GetSheet("沧州");
            Assert.Equal("计算机代码", Cell(sheet, 1, 1));
            Assert.Equal("上传日期", Cell(sheet, 1, 8));
            // Row 2 holds values 0 and 2-8, so field 1 is skipped while the other columns shift
            // left.
            Assert.Equal("0001|甲公司|120.5|20|100.5|301.5|0|2012-05-01",
                string.Join("|", new[] { 1, 2, 3, 4, 5, 6, 7, 8 }.Select(c => Cell(sheet, 2, c))));
            AssertEnded(list.NewExcelProcessHandle);
        }

        [Fact]
        public void TaxListReordersTheColumnsPadsCodesAndRoundsAreas()
        {
            string output = Path.Combine(NewDir("taxlist"), "list.xls");
            var values = new string[26];
            // p0…p25 let each output column be traced to its input index; the numeric overrides
            // test padding and rounding.
            for (int i = 0; i < 26; i++) values[i] = "p" + i;
            values[2] = "12.5";
            values[3] = "2";
            values[4] = "10.456";
            values[12] = "7";
            values[14] = "42";
            var list = new XExcelPropertiesList();
            list.CreateXExcel(output);
            list.AddEntity(values);
            list.Close();

            ISheet sheet = Read(output).GetSheetAt(0);
            Assert.Equal("JSJDM", Cell(sheet, 1, 1));
            Assert.Equal("NCRQZRY", Cell(sheet, 1, 26));
            // Column order traced: 0, 1, 12 padded to three digits ("007"), 13, 14 padded to six
            // ("000042"), 15-17, 11, then 2, 3 and 4 with two decimals (12.50, 2.00, 10.456 →
            // 10.46), then 18.
            Assert.Equal("p0|p1|007|p13|000042|p15|p16|p17|p11|12.50|2.00|10.46|p18",
                string.Join("|", new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 }.Select(c => Cell(sheet, 2, c))));
            Assert.Equal("p25", Cell(sheet, 2, 26));

            // 存不下（文件夹不存在）时 Close 报错，Excel 仍退出
            var failing = new XExcelPropertiesList();
            failing.CreateXExcel(Path.Combine(Path.GetDirectoryName(output), "missing", "list.xls"));
            // The private Excel instance is read before Close, because its handle is needed to
            // check the process afterwards.
            var excel = (Microsoft.Office.Interop.Excel.Application)typeof(XExcelPropertiesList).GetField("myExcel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(failing);
            IntPtr hwnd = new IntPtr(excel.Hwnd);
            Assert.Throws<DirectoryNotFoundException>(() => failing.Close());
            AssertEnded(hwnd);
        }
    }
}
