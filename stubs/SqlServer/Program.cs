// 替代件：Microsoft SQL Server（ConnectSQLServerForm 用 System.Data.SqlClient 连接的远程数据库）。
// 只说 TDS 7.4 中 Mono 的 SqlConnection 用到的部分：预登录（回答“不支持加密”，不做 TLS）、Login7（SQL Server
// 身份验证：用户 sa 与命令行给的密码，错则回登录错误 18456）、SQL 批处理、结果集（列元数据与行）、DONE、错误。
// 每个批处理原样交给一个 SQLite 数据库文件执行：数据库名是该文件名（不含扩展名），每个连接里 sysobjects 是
// 一个临时视图（name, xtype = 'u' 对每张表）。文本列回为 NVARCHAR，整数列为 BIGINT，实数列为 FLOAT。
// 用法：mono SqlServer.exe <数据库文件> <sa 的密码> [端口，默认 1433]
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    static class Program
    {
        const string User = "sa";
        /// <summary>
        /// 服务器发出的包长（登录时告诉客户端）
        /// </summary>
        const int PacketSize = 4096;
        /// <summary>
        /// 列的排序规则：Latin1_General_CI_AS（LCID 0x0409）
        /// </summary>
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x00 };
        static string dbFile, dbName, password;

        static void Main(string[] args)
        {
            dbFile = Path.GetFullPath(args[0]);
            dbName = Path.GetFileNameWithoutExtension(dbFile);
            password = args[1];
            int port = args.Length > 2 ? int.Parse(args[2]) : 1433;
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in: database " + dbName + " on 127.0.0.1:" + port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// 一个客户端连接：逐个读请求消息，回一个表格结果消息
        /// </summary>
        static void Serve(TcpClient client)
        {
            SQLiteConnection db = null;
            try
            {
                NetworkStream stream = client.GetStream();
                byte type;
                byte[] message;
                while ((message = ReadMessage(stream, out type)) != null)
                {
                    MemoryStream reply = new MemoryStream();
                    BinaryWriter w = new BinaryWriter(reply);
                    bool close = false;
                    switch (type)
                    {
                        case 0x12: PreLogin(w); break;
                        case 0x10: db = Login(message, w); close = db == null; break;
                        case 0x01: Batch(db, message, w); break;
                        case 0x06: Done(w, 0x0020, 0, 0); break;// 取消：DONE_ATTN
                        // Any other request type, such as an RPC request (type 3), gets error
                        // 50000 and a DONE with the error bit in this stub, whereas SQL Server
                        // executes RPC requests.
                        default:
                            Error(w, 50000, 16, "Request type " + type + " is not supported.");
                            Done(w, 0x0002, 0, 0);
                            break;
                    }
                    Send(stream, reply.ToArray());
                    if (close)
                        break;
                }
            }
            catch (IOException) { }
            finally
            {
                if (db != null)
                    db.Dispose();
                client.Close();
            }
        }

        /// <summary>
        /// 读一条消息（可能分成多个包，最后一个包的状态有 EOM 位）；连接关闭时为 null
        /// </summary>
        static byte[] ReadMessage(Stream s, out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] head = new byte[8];
            do
            {
                if (!ReadFull(s, head))
                {
                    type = 0;
                    return null;
                }
                byte[] body = new byte[((head[2] << 8) | head[3]) - 8];
                if (!ReadFull(s, body))
                {
                    type = 0;
                    return null;
                }
                message.Write(body, 0, body.Length);
            } while ((head[1] & 1) == 0);
            type = head[0];
            return message.ToArray();
        }

        static bool ReadFull(Stream s, byte[] buffer)
        {
            for (int at = 0, n; at < buffer.Length; at += n)
                if ((n = s.Read(buffer, at, buffer.Length - at)) <= 0)
                    return false;
            return true;
        }

        /// <summary>
        /// 把回复分成不超过包长的表格结果包（类型 4）发出
        /// </summary>
        static void Send(Stream s, byte[] payload)
        {
            int at = 0;
            byte id = 1;
            do
            {
                int n = Math.Min(PacketSize - 8, payload.Length - at);
                int length = n + 8;
                byte status = (byte)(at + n == payload.Length ? 1 : 0);
                // Bytes 4 and 5, the SPID, are always 0 in this stub, while SQL Server puts the
                // session's process ID there in every packet it sends.
                s.Write(new byte[] { 0x04, status, (byte)(length >> 8), (byte)length, 0, 0, id++, 0 }, 0, 8);
                s.Write(payload, at, n);
                at += n;
            } while (at < payload.Length);
        }

        /// <summary>
        /// 预登录回复：版本 13.0.4000，加密 ENCRYPT_NOT_SUP
        /// </summary>
        static void PreLogin(BinaryWriter w)
        {
            // 选项表：令牌、数据偏移（大端）、长度（大端）；数据从 11 开始
            w.Write(new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF });
            w.Write(new byte[] { 13, 0, 0x0F, 0xA0, 0, 0, 0x02 });
        }

        /// <summary>
        /// Login7：核对用户、密码和数据库，成功时打开 SQLite 数据库并回 LOGINACK
        /// </summary>
        static SQLiteConnection Login(byte[] m, BinaryWriter w)
        {
            string user = Field(m, 40);
            // 密码每字节：先与 0xA5 异或，再交换高低四位
            byte[] pwd = new byte[BitConverter.ToUInt16(m, 46) * 2];
            for (int i = 0, at = BitConverter.ToUInt16(m, 44); i < pwd.Length; i++)
            {
                int b = m[at + i] ^ 0xA5;
                pwd[i] = (byte)((b << 4) | (b >> 4));
            }
            string database = Field(m, 68);
            if (!string.Equals(user, User, StringComparison.OrdinalIgnoreCase) || Encoding.Unicode.GetString(pwd) != password)
            {
                Error(w, 18456, 14, "Login failed for user '" + user + "'.");
                Done(w, 0x0002, 0, 0);
                return null;
            }
            SQLiteConnection db = null;
            if (database == "" || string.Equals(database, dbName, StringComparison.OrdinalIgnoreCase))
                try
                {
                    db = new SQLiteConnection("Data Source=" + dbFile + ";FailIfMissing=True");
                    db.Open();
                    // SQL Server 的系统表 sysobjects：每张用户表一行
                    using (SQLiteCommand cmd = new SQLiteCommand("CREATE TEMP VIEW sysobjects AS SELECT name, 'u' AS xtype FROM main.sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite%'", db))
                        cmd.ExecuteNonQuery();
                }
                catch (SQLiteException)
                {
                    db.Dispose();
                    db = null;
                }
            if (db == null)
            {
                Error(w, 4060, 11, "Cannot open database \"" + database + "\" requested by the login. The login failed.");
                Done(w, 0x0002, 0, 0);
                return null;
            }
            EnvChange(w, 1, dbName, "master");
            Token(w, 0xAD, t =>
            {
                t.Write((byte)1);// SQL_TSQL
                t.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });// TDS 7.4
                BVarchar(t, "SQL Server stand-in");
                t.Write(new byte[] { 13, 0, 0x0F, 0xA0 });
            });
            // The packet size the client asked for in Login7 is only sent back as the old value.
            // This stub always switches to 4096, whereas SQL Server normally grants the size the
            // client requested.
            EnvChange(w, 4, PacketSize.ToString(), BitConverter.ToInt32(m, 8).ToString());
            Done(w, 0, 0, 0);
            return db;
        }

        /// <summary>
        /// Login7 中按偏移和字符数给出的字符串
        /// </summary>
        static string Field(byte[] m, int at)
        {
            return Encoding.Unicode.GetString(m, BitConverter.ToUInt16(m, at), BitConverter.ToUInt16(m, at + 2) * 2);
        }

        /// <summary>
        /// SQL 批处理：跳过 ALL_HEADERS，原样在 SQLite 上执行，每个结果集回列元数据、行和 DONE
        /// </summary>
        static void Batch(SQLiteConnection db, byte[] m, BinaryWriter w)
        {
            int headers = BitConverter.ToInt32(m, 0);
            string sql = Encoding.Unicode.GetString(m, headers, m.Length - headers);
            try
            {
                using (SQLiteCommand cmd = new SQLiteCommand(sql, db))
                using (SQLiteDataReader r = cmd.ExecuteReader())
                {
                    do
                    {
                        if (r.FieldCount == 0)
                            continue;
                        List<object[]> rows = new List<object[]>();
                        while (r.Read())
                        {
                            object[] row = new object[r.FieldCount];
                            r.GetValues(row);
                            rows.Add(row);
                        }
                        ResultSet(w, r, rows);
                    } while (r.NextResult());
                    int changed = r.RecordsAffected;
                    // Only one DONE ends the whole batch here, with the row count taken from
                    // RecordsAffected over all statements, whereas SQL Server sends a DONE for
                    // each statement in a batch.
                    Done(w, (ushort)(changed >= 0 ? 0x0010 : 0), 0, Math.Max(changed, 0));
                }
            }
            catch (SQLiteException ex)
            {
                Error(w, 50000, 16, ex.Message);
                Done(w, 0x0002, 0, 0);
            }
        }

        /// <summary>
        /// 一个结果集：列类型由列中的值定（全是整数为 BIGINT，全是数为 FLOAT，否则 NVARCHAR(MAX)），
        /// 没有值时由声明的类型定
        /// </summary>
        static void ResultSet(BinaryWriter w, SQLiteDataReader r, List<object[]> rows)
        {
            int n = r.FieldCount;
            byte[] kinds = new byte[n];
            w.Write((byte)0x81);
            w.Write((ushort)n);
            for (int c = 0; c < n; c++)
            {
                List<Type> types = new List<Type>();
                foreach (object[] row in rows)
                    if (!(row[c] is DBNull))
                        types.Add(row[c].GetType());
                if (types.Count == 0)
                    types.Add(r.GetFieldType(c));
                // SQL Server reports each column's declared type, but this stub judges by the
                // values returned, so an INTEGER column holding one text value is sent as
                // NVARCHAR(MAX).
                kinds[c] = 0x26;// INTN
                foreach (Type t in types)
                {
                    TypeCode code = Type.GetTypeCode(t);
                    if (code >= TypeCode.Single && code <= TypeCode.Decimal && kinds[c] == 0x26)
                        kinds[c] = 0x6D;// FLTN
                    else if (code < TypeCode.SByte || code > TypeCode.Decimal)
                        kinds[c] = 0xE7;// NVARCHAR
                }
                w.Write(0u);// UserType
                w.Write((ushort)1);// 可为空
                w.Write(kinds[c]);
                if (kinds[c] == 0xE7)
                {
                    w.Write((ushort)0xFFFF);// MAX：值按 PLP 分块
                    w.Write(Collation);
                }
                else
                    w.Write((byte)8);
                BVarchar(w, r.GetName(c));
            }
            foreach (object[] row in rows)
            {
                w.Write((byte)0xD1);
                for (int c = 0; c < n; c++)
                {
                    object v = row[c];
                    if (kinds[c] != 0xE7)
                    {
                        if (v is DBNull)
                            w.Write((byte)0);
                        else if (kinds[c] == 0x26)
                        {
                            w.Write((byte)8);
                            w.Write(Convert.ToInt64(v));
                        }
                        else
                        {
                            w.Write((byte)8);
                            w.Write(Convert.ToDouble(v));
                        }
                    }
                    else if (v is DBNull)
                        w.Write(ulong.MaxValue);
                    else
                    {
                        byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture));
                        w.Write((ulong)text.Length);
                        if (text.Length > 0)
                        {
                            w.Write(text.Length);
                            w.Write(text);
                        }
                        w.Write(0);
                    }
                }
            }
            Done(w, 0x0011, 0xC1, rows.Count);// DONE_MORE | DONE_COUNT, SELECT
        }

        static void Done(BinaryWriter w, ushort status, ushort command, long rows)
        {
            w.Write((byte)0xFD);
            w.Write(status);
            w.Write(command);
            w.Write(rows);
        }

        static void Error(BinaryWriter w, int number, byte severity, string text)
        {
            Token(w, 0xAA, t =>
            {
                t.Write(number);
                t.Write((byte)1);// State
                t.Write(severity);
                t.Write((ushort)text.Length);
                t.Write(Encoding.Unicode.GetBytes(text));
                BVarchar(t, Environment.MachineName);
                BVarchar(t, "");
                // State and line number are fixed at 1 and the server name is the local machine
                // name, whereas SQL Server reports the line of the batch that failed.
                t.Write(1);// 行号
            });
        }

        static void EnvChange(BinaryWriter w, byte type, string value, string old)
        {
            Token(w, 0xE3, t =>
            {
                t.Write(type);
                BVarchar(t, value);
                BVarchar(t, old);
            });
        }

        /// <summary>
        /// 带两字节长度的令牌
        /// </summary>
        static void Token(BinaryWriter w, byte token, Action<BinaryWriter> body)
        {
            MemoryStream ms = new MemoryStream();
            body(new BinaryWriter(ms));
            w.Write(token);
            w.Write((ushort)ms.Length);
            w.Write(ms.ToArray());
        }

        static void BVarchar(BinaryWriter w, string s)
        {
            w.Write((byte)s.Length);
            w.Write(Encoding.Unicode.GetBytes(s));
        }
    }
}
