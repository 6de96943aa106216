using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;

namespace Tests
{
    public class LordeRiaTests
    {
        static DataTable Table(string name, params string[] ids)
        {
            var table = new DataTable(name);
            table.Columns.Add("BaseID");
            table.Columns.Add("LHName");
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
            DataTable other = Table("QUADATIAProp", "3"), households = Table("NMGLHINFO", "3", "", "5", "3"), second = Table("NMGLHINFO", "3");
            var tables = new List<DataTable> { other, households, second };

            LordeRia.LordeRia.rxf_RebuildXrwEntity(3, 7, tables);
            Assert.Equal("7,,5,7", Ids(households));
            Assert.Equal("3", Ids(other));
            Assert.Equal("3", Ids(second));

            LordeRia.LordeRia.ClearInEffectRecord(tables);
            Assert.Equal("7,5,7", Ids(households));

            households.Rows.Add("", "户");
            LordeRia.LordeRia.rxf_DeleteXrwEntity(7, tables);
            Assert.Equal("5", Ids(households));
            Assert.Equal("3", Ids(second));
        }
    }
}
