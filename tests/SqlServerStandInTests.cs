using System;
using System.Data;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Tests
{
    /// <summary>
    /// SQL Server 替代服务器（stubs/SqlServer）作为进程运行，服务一个自建的数据库“移动站监测”：
    /// gpsA 的 Info 列是逗号记录（2024-03-01 起每天一条，另有一条重复和一条无时间的），gpsB 是其中隔天的一半，
    /// station 是别的表
    /// </summary>
    public class SqlServerStandIn : IDisposable
    {
        public const string Password = "secret";
        public readonly int Port;
        readonly Process server;

        /// <param name="port">0：任一空闲端口</param>
        protected SqlServerStandIn(int port)
        {
            string dir = Path.Combine(Path.GetTempPath(), "sqlserver_" + port);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "移动站监测.db");
            using (var db = new SQLiteConnection("Data Source=" + file))
            {
                db.Open();
                new SQLiteCommand("CREATE TABLE gpsA(ID INTEGER, Info TEXT, Speed REAL); CREATE TABLE gpsB(Info TEXT); CREATE TABLE station(Name TEXT)", db).ExecuteNonQuery();
                var insert = new SQLiteCommand("INSERT INTO gpsA VALUES(@id, @info, @speed); INSERT INTO gpsB SELECT @info WHERE @id % 2 = 0", db);
                for (int i = 0; i < 60; i++)
                {
                    insert.Parameters.Clear();
                    insert.Parameters.AddWithValue("@id", i);
                    insert.Parameters.AddWithValue("@info", Record(i));
                    insert.Parameters.AddWithValue("@speed", i + 0.5);
                    insert.ExecuteNonQuery();
                }
                new SQLiteCommand("INSERT INTO gpsA SELECT * FROM gpsA WHERE ID = 0; INSERT INTO gpsA VALUES(60, '1302000000,B00,无时间,300', NULL); INSERT INTO station VALUES('甲站')", db).ExecuteNonQuery();
            }
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SqlServer.exe");
            server = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" \"" + file + "\" " + Password + " " + port) { UseShellExecute = false, RedirectStandardOutput = true });
            // 开始监听后的第一行；端口被占用时进程退出，没有这一行
            if (server.StandardOutput.ReadLine() == null)
                throw new InvalidOperationException("port " + port + " is not free");
        }

        public SqlServerStandIn() : this(0) { }

        /// <summary>
        /// 第 i 天（2024-03-01 起）的一条计时记录
        /// </summary>
        public static string Record(int i)
        {
            return "13010000" + i.ToString("00") + ",A" + i + ",某公司" + i + ",1200.5,200,1000.5,3001.5,600," + new DateTime(2024, 3, 1).AddDays(i).ToString("yyyyMMdd") + ",103000";
        }

        public SqlConnection Open(string password)
        {
            var builder = new SqlConnectionStringBuilder { DataSource = "127.0.0.1," + Port, InitialCatalog = "移动站监测", UserID = "sa", Password = password };
            var connection = new SqlConnection(builder.ConnectionString);
            connection.Open();
            return connection;
        }

        public void Dispose()
        {
            SqlConnection.ClearAllPools();
            server.Kill();
            server.WaitForExit();
        }
    }

    /// <summary>
    /// 窗体不能指定端口：经窗体的测试用 1433 上的替代服务器
    /// </summary>
    public sealed class SqlServerStandIn1433 : SqlServerStandIn
    {
        public SqlServerStandIn1433() : base(1433) { }
    }

    public class SqlServerStandInTests : IClassFixture<SqlServerStandIn>
    {
        readonly SqlServerStandIn server;

        public SqlServerStandInTests(SqlServerStandIn server)
        {
            this.server = server;
        }

        static DataTable Fill(SqlConnection connection, string sql)
        {
            var table = new DataTable();
            new SqlDataAdapter(new SqlCommand(sql, connection)).Fill(table);
            return table;
        }

        [Fact]
        public void LogsInAndListsUserTablesFromSysobjects()
        {
            using (var connection = server.Open(SqlServerStandIn.Password))
            {
                Assert.Equal("移动站监测", connection.Database);
                var names = new System.Collections.Generic.List<string>();
                using (var reader = new SqlCommand("Select name from sysobjects where xtype='u'", connection).ExecuteReader())
                    while (reader.Read())
                        names.Add(reader.GetValue(0).ToString());
                Assert.Equal(new[] { "gpsA", "gpsB", "station" }, names.OrderBy(n => n, StringComparer.Ordinal));
            }
        }

        [Fact]
        public void WrongPasswordIsRefusedWithLoginError()
        {
            var ex = Assert.Throws<SqlException>(() => server.Open("wrong"));
            Assert.Equal(18456, ex.Number);
        }

        [Fact]
        public void DistinctInfoComesBackAsOneTextColumnOverSeveralPackets()
        {
            using (var connection = server.Open(SqlServerStandIn.Password))
            {
                DataTable table = Fill(connection, "Select Distinct Info From [gpsA]");
                Assert.Equal(typeof(string), table.Columns[0].DataType);
                // 60 条计时记录（重复的一条只回一次）和一条无时间的：回复远大于一个 4096 字节的包
                Assert.Equal(61, table.Rows.Count);
                Assert.Contains(table.Rows.Cast<DataRow>(), r => (string)r[0] == SqlServerStandIn.Record(59));
            }
        }

        [Fact]
        public void DistinctStarKeepsIntegerTextAndRealColumns()
        {
            using (var connection = server.Open(SqlServerStandIn.Password))
            {
                DataTable table = Fill(connection, "Select Distinct * From [gpsA]");
                Assert.Equal(new[] { "ID", "Info", "Speed" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                Assert.Equal(new[] { typeof(long), typeof(string), typeof(double) }, table.Columns.Cast<DataColumn>().Select(c => c.DataType));
                Assert.Equal(61, table.Rows.Count);
                DataRow untimed = table.Rows.Cast<DataRow>().Single(r => (long)r["ID"] == 60);
                Assert.Equal(DBNull.Value, untimed["Speed"]);
                Assert.Equal(59.5, table.Rows.Cast<DataRow>().Single(r => (long)r["ID"] == 59)["Speed"]);
            }
        }
    }
}
