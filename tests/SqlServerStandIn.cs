using System;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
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
        readonly Process server;

        /// <summary>
        /// Protected, so each instance is created through a subclass that fixes the port.
        /// </summary>
        protected SqlServerStandIn(int port)
        {
            string dir = Path.Combine(Path.GetTempPath(), "sqlserver_" + port);
            // The folder is per port and recreated on each start, so rows from an earlier run
            // cannot pile up in the database.
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "移动站监测.db");
            using (var db = new SQLiteConnection("Data Source=" + file))
            {
                db.Open();
                new SQLiteCommand("CREATE TABLE gpsA(ID INTEGER, Info TEXT, Speed REAL); CREATE TABLE gpsB(Info TEXT); CREATE TABLE station(Name TEXT)", db).ExecuteNonQuery();
                // The second statement copies Info into gpsB only when the id is even, so the 60
                // loop rows put 30 rows into gpsB.
                var insert = new SQLiteCommand("INSERT INTO gpsA VALUES(@id, @info, @speed); INSERT INTO gpsB SELECT @info WHERE @id % 2 = 0", db);
                for (int i = 0; i < 60; i++)
                {
                    // The same command is reused, so the parameters are cleared before each row is
                    // bound again.
                    insert.Parameters.Clear();
                    insert.Parameters.AddWithValue("@id", i);
                    insert.Parameters.AddWithValue("@info", Record(i));
                    insert.Parameters.AddWithValue("@speed", i + 0.5);
                    insert.ExecuteNonQuery();
                }
                // These rows are added after the loop: a second copy of row ID 0, row 60 whose
                // Info has no date part and whose Speed is NULL, and the single station row.
                new SQLiteCommand("INSERT INTO gpsA SELECT * FROM gpsA WHERE ID = 0; INSERT INTO gpsA VALUES(60, '1302000000,B00,无时间,300', NULL); INSERT INTO station VALUES('甲站')", db).ExecuteNonQuery();
            }
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SqlServer.exe");
            server = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" \"" + file + "\" " + Password + " " + port) { UseShellExecute = false, RedirectStandardOutput = true });
            // 开始监听后的第一行；端口被占用时进程退出，没有这一行
            if (server.StandardOutput.ReadLine() == null)
                throw new InvalidOperationException("port " + port + " is not free");
        }

        /// <summary>
        /// 第 i 天（2024-03-01 起）的一条计时记录
        /// </summary>
        public static string Record(int i)
        {
            // The index is written with two digits, so every ID has the same length. For example,
            // i = 7 gives an ID ending in 07, the name A7, and the date seven days after the
            // start, in yyyyMMdd form.
            return "13010000" + i.ToString("00") + ",A" + i + ",某公司" + i + ",1200.5,200,1000.5,3001.5,600," + new DateTime(2024, 3, 1).AddDays(i).ToString("yyyyMMdd") + ",103000";
        }

        public void Dispose()
        {
            // Pooled SqlClient connections to this server are dropped here, before the process
            // goes away, so a later test's pool is not left holding them.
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
        /// <summary>
        /// Port 1433 is fixed here, so only one instance can be listening at a time.
        /// </summary>
        public SqlServerStandIn1433() : base(1433) { }
    }
}
