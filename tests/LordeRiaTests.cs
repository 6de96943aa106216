/*
 * Tests that household rows follow entity renumbering and deletion, and that exporting a polygon
 * layer with no records shows one message, writes the survey sheet and writes no .doc files. Table
 * builds a table with BaseID and LHName columns and one row per id, and Ids joins the first column
 * so an assertion checks both the order and the content of the rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;
using ZenroLor;

namespace Tests
{
    public class LordeRiaTests
    {
        static DataTable Table(string name, params string[] ids)
        {
            var table = new DataTable(name);
            table.Columns.Add("BaseID");
            table.Columns.Add("LHName");
            // An empty id gives a row with an empty BaseID, which the clearing step later removes.
            foreach (string id in ids) table.Rows.Add(id, "户" + id);
            return table;
        }

        static string Ids(DataTable table)
        {
            return string.Join(",", table.Rows.Cast<DataRow>().Select(r => r[0].ToString()));
        }

        [Fact]
        public void HouseholdRowsFollowRenumberedAndDeletedEntitiesInTheFirstNmglhinfoTableOnly()
        {
            // households is the first table named NMGLHINFO in the list, and second has the same
            // name but comes later; the assertions on other and second show that only households
            // is changed.
            DataTable other = Table("QUADATIAProp", "3"), households = Table("NMGLHINFO", "3", "", "5", "3"), second = Table("NMGLHINFO", "3");
            var tables = new List<DataTable> { other, households, second };

            LordeRia.LordeRia.rxf_RebuildXrwEntity(3, 7, tables);
            Assert.Equal("7,,5,7", Ids(households));
            Assert.Equal("3", Ids(other));
            Assert.Equal("3", Ids(second));

            // After 3 is renumbered to 7, this call drops the row with the empty BaseID, so
            // "7,,5,7" becomes "7,5,7".
            LordeRia.LordeRia.ClearInEffectRecord(tables);
            Assert.Equal("7,5,7", Ids(households));

            // An empty row is added before the delete; the result "5" shows that both rows with 7
            // and the empty row are gone.
            households.Rows.Add("", "户");
            LordeRia.LordeRia.rxf_DeleteXrwEntity(7, tables);
            Assert.Equal("5", Ids(households));
            Assert.Equal("3", Ids(second));
        }

        [Fact]
        public void ExportOfALayerWithoutRecordsWritesTheSheetsAndNoDocuments()
        {
            string dir = CoordLibTests.TempDir();
            var area = new VectorLayer();
            area.CreateFile(Path.Combine(dir, "dt.shp"), ShapeType.Polygon, CoordFileType.ReadWrite, new EdgeBox(), null, null, null);
            var nmgLQ = new LordeRia.LordeRia { AppPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') };
            // The form callback returns false, so only message boxes are handled; their text is
            // collected and each box is closed.
            var messages = QUADATIAFormsTests.Run(f => false, () => nmgLQ.CreateXExcel(Path.Combine(dir, "out.doc"), null, null, area));
            Assert.Equal(new[] { "该项目里不包含联户信息,程序已取消联户信息分户表格的导出" }, messages);
            Assert.True(File.Exists(Path.Combine(dir, "out_林权登记现场勘验表.xls")));
            Assert.Empty(Directory.GetFiles(dir, "*.doc"));
        }
    }
}
