/*
 * Reads and writes the layer's attribute table QUADATIAProp in the SQLite file at auxFilePath plus
 * ".sfp", sharing one connection, command and reader field across the methods. Most methods reopen
 * the connection when it is closed or broken, replacing the command, and the query methods close
 * it again after reading. The insert, update and delete methods leave it open, so their statements
 * can fall inside a transaction begun by StartTransaction and committed by EndTransaction. Column
 * names are tableName followed by an entry of fieldNames, which ReadFieldNames fills from the data
 * file header and ValidateFieldPrefix may strip of the prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Data;
using System.Data.SQLite;

namespace ZenroLor
{
    public partial class VectorLayer
    {
        /**************************************************************/
        #region 重要方法
        /// <summary>
        /// 事务开始
        /// </summary>
        public void StartTransaction()
        {
            // The command and connection are created lazily on the first call, and the connection
            // string points at the .sfp file next to auxFilePath.
            if (command == null) command = new SQLiteCommand();
            if (connection == null)
            {
                connection = new SQLiteConnection();
                connection.ConnectionString = "data source = " + auxFilePath + ".sfp" + ";New=False;Version=3";
                connection.Open();
            }
            // A connection created just above is already open, so this branch only reopens one
            // that an earlier query closed; the new command has no Connection yet and is bound
            // later by the other methods.
            if (connection.State == ConnectionState.Broken || connection.State == ConnectionState.Closed)
            {
                connection.Open();
                command = new SQLiteCommand();
            }
            // The transaction lives on the connection, which is why the write methods do not close
            // it: their statements stay in this transaction until EndTransaction commits.
            transaction = connection.BeginTransaction();
            // deferHeader stays true from here until EndTransaction has committed and written the
            // extent header.
            deferHeader = true;
        }
        /// <summary>
        /// 事务提交
        /// </summary>
        public void EndTransaction()
        {
            // If Commit, Close or the header write throws, the exception is swallowed and
            // deferHeader is left true.
            try
            {
                //数据库提交
                transaction.Commit();

                //关闭数据库会话
                connection.Close();

                //写入文件头信息 必须在数据库操作后
                if (coordFileType == CoordFileType.ReadWrite) WriteExtentHeader();
                deferHeader = false;
            }
            catch { }
        }
        /// <summary>
        /// 列出SQLite数据库Meta数据
        /// </summary>
        /// <param name="fileIndex"></param>
        /// <param name="needFillTable"></param>
        public void FillDataTableByAppointField(int fileIndex, ref DataTable needFillTable)
        {
            // needFillTable is replaced with a new table before filling, and every exception is
            // swallowed, so on failure the caller gets whatever the reference held at that point.
            try
            {
                //数据库状态监测
                if (connection.State == ConnectionState.Broken || connection.State == ConnectionState.Closed)
                {
                    connection.Open();
                    command = new SQLiteCommand();
                }
                //数据库链接
                if (command.Connection == null) command.Connection = connection;
                //Sql查询语句
                string sqlstr = "";
                // Selects ID and a single attribute column chosen by fileIndex, with the prefix
                // prepended to the stored name.
                sqlstr = "select ID," + tableName + fieldNames[fileIndex] + " from QUADATIANo";
                //设置Command
                command.CommandText = sqlstr;
                //执行Reader
                SQLiteDataAdapter adapter = new SQLiteDataAdapter(command);
                //生成DataTable
                needFillTable = new DataTable();
                //填充数据集
                adapter.Fill(needFillTable);
                //关闭Reader
                reader.Close();
                //关闭连接
                connection.Close();
            }
            catch (Exception ex)
            { }
        }
        /// <summary>
        /// 列出SQLite数据库所有Meta数据
        /// </summary>
        /// <returns>ID:[PN:AL:<=40个字节>])结果集</returns>
        public DataTable FillDataTable(bool withID,bool withAL)
        {
            try
            {
                //数据库状态监测
                if (connection.State == ConnectionState.Broken || connection.State == ConnectionState.Closed)
                {
                    connection.Open();
                    command = new SQLiteCommand();
                }
                //数据库链接
                if (command.Connection == null) command.Connection = connection;
                //Sql查询语句
                string sqlstr = "";
                sqlstr = "";
                // With tableName "F" and fieldNames A and B, this branch builds "select
                // id,FA,FB,X,Y from QUADATIAProp".
                if (withID && withAL)
                {
                    // 长度、面积存于 X、Y 列
                    sqlstr = "select id";
                    for (int i = 0; i < fieldNames.Count; ++i)
                        sqlstr += "," + tableName + fieldNames[i];
                    sqlstr += ",X,Y from QUADATIAProp";
                }
                else if(withID)
                {
                    sqlstr = "select id";
                    for (int i = 0; i < fieldNames.Count; ++i)
                        sqlstr += "," + tableName + fieldNames[i];
                    sqlstr += " from QUADATIAProp";
                }  
                else
                {
                    // This branch omits id and is the only one that sorts by id; the first column
                    // gets "select " and later ones a comma, so with no field names the statement
                    // has no select list and the method returns null.
                    for (int i = 0; i < fieldNames.Count; ++i)
                        sqlstr += (i == 0 ? "select " : ",") + tableName + fieldNames[i];
                    sqlstr += " from QUADATIAProp";
                    sqlstr += " order by id";
                }
                //设置Command
                command.CommandText = sqlstr;
                //执行Reader
                SQLiteDataAdapter adapter = new SQLiteDataAdapter(command);
                //生成DataTable
                DataTable dt = new DataTable();
                //填充数据集
                adapter.Fill(dt);
                
                //关闭连接
                connection.Close();
                return dt;
            }
            catch (Exception ex)
            {
                // Any failure yields null, and the connection is left in whatever state it
                // reached.
                return null;
            }
        }
        /// <summary>
        /// 按照ID查找Meta域中字段信息
        /// </summary>
        /// <param name="fieldIndex">Meta属性域索引 0：PN 1:AL </param>
        /// <param name="entityID">实体索引号 </param>
        /// <returns>目标字段</returns>
        public string SearchFieldValue(int fieldIndex, int entityID)
        {
            string sqlstr = "";
            try
            {
                //数据库状态监测
                if (connection.State == ConnectionState.Broken || connection.State == ConnectionState.Closed)
                {
                    connection.Open();
                    command = new SQLiteCommand();
                }
                //数据库链接
                if (command.Connection == null) command.Connection = connection;
                //Sql查询语句
                sqlstr = "select " + tableName + fieldNames[fieldIndex] + " from QUADATIAProp where id =" + entityID;

                //设置Command
                command.CommandText = sqlstr;

                //执行Reader
                reader = command.ExecuteReader();
                // No row for the id yields an empty string; a NULL column value also becomes an
                // empty string through DBNull.ToString.
                if (!reader.Read())
                {
                    reader.Close();
                    connection.Close();
                    return "";
                }
                //获取值
                string strFieldName = reader.GetValue(0).ToString();
                //关闭Reader
                reader.Close();
                //关闭连接
                connection.Close();
                return strFieldName;
            }
            catch (Exception ex)
            {
                // The original exception is wrapped in a plain Exception whose message carries its
                // stack trace and the SQL text.
                throw new Exception(ex.StackTrace + "  " + sqlstr);
            }
        }
        /// <summary>
        /// 检查ZHDProp表的字段名是否带前缀，不带则清空前缀
        /// </summary>
        void ValidateFieldPrefix()
        {
            try
            {
                //数据库状态监测
                if (connection.State == ConnectionState.Broken || connection.State == ConnectionState.Closed)
                {
                    connection.Open();
                    command = new SQLiteCommand();
                }
                //数据库链接
                if (command.Connection == null) command.Connection = connection;
                //Sql查询语句
                string sqlstr = "";
                // sqlite_master stores the CREATE TABLE statement that CreateDatabaseTable issued,
                // so its column list can be inspected here.
                sqlstr = "select sql from sqlite_master where type= 'table' and name='QUADATIAProp'";
                //设置Command
                command.CommandText = sqlstr;

                //执行Reader
                reader = command.ExecuteReader();
                reader.Read();
                string strFieldSql = reader.GetValue(0).ToString();
                // Keeps the text after the first '(' so that splitting on commas yields one entry
                // per column definition.
                strFieldSql = strFieldSql.Substring(strFieldSql.IndexOf('(') + 1);
                // This local array shadows the fieldNames field, so the layer's field list is not
                // changed here.
                string[] fieldNames = strFieldSql.Split(new char[] { ',' });
                // Skips the first entry (ID) and the last two (X and Y); for "ID int unique,FA
                // INTEGER ,FB DOUBLE ,X DOUBLE,Y DOUBLE)" it checks only "FA INTEGER " and "FB
                // DOUBLE ".
                for (int i = 1; i < fieldNames.Length - 2; ++i)
                {
                    // One attribute column without a leading F is enough to clear the prefix for
                    // every later query.
                    if (!fieldNames[i].StartsWith("F"))
                    {
                        tableName = "";
                        break;
                    }
                }
                reader.Close();
                //关闭连接
                connection.Close();
            }
            catch (Exception ex)
            { }
        }
        /// <summary>
        /// 是否存在待查找字段索引
        /// </summary>
        /// <param name="fieldIndex">Meta属性域索引</param>
        /// <param name="fieldValue">待查找元素值</param>
        /// <returns>实体ID，不存在为-1</returns>
        public int SearchField(int fieldIndex, string fieldValue)
        {
            //数据库状态监测
            if (connection.State == ConnectionState.Broken || connection.State == ConnectionState.Closed)
            {
                connection.Open();
                command = new SQLiteCommand();
            }
            //数据库链接
            if (command.Connection == null) command.Connection = connection;
            //Sql查询语句
            string sqlstr = "";
            // Exact match on one attribute; only the id of the first row read is returned even
            // when several entities match, and -1 when none do.
            sqlstr = "select id from QUADATIAProp where " + tableName + fieldNames[fieldIndex] + "=@value";

            //设置Command
            command.CommandText = sqlstr;
            // Clearing before binding keeps parameters left from another method off this
            // statement; they are cleared again once the reader has executed.
            command.Parameters.Clear();
            // A null search value is bound as an empty string.
            command.Parameters.AddWithValue("@value", fieldValue ?? "");

            //执行Reader
            reader = command.ExecuteReader();
            command.Parameters.Clear();
            if (!reader.Read())
            {
                reader.Close();
                connection.Close();
                return -1;
            }
            //获取值
            int entityID = Convert.ToInt32(reader.GetValue(0));
            //关闭Reader
            reader.Close();
            //关闭连接
            connection.Close();
            return entityID;
        }
        /// <summary>
        /// 按照PN查找
        /// </summary>
        /// <param name="fieldIndex">属性域索引</param>
        /// <param name="fieldValue">值</param>
        /// <returns>ID索引</returns>
        public List<int> SearchFieldLike(int fieldIndex, string fieldValue)
        {
            //数据库状态监测
            if (connection.State == ConnectionState.Broken || connection.State == ConnectionState.Closed)
            {
                connection.Open();
                command = new SQLiteCommand();
            }
            //数据库链接
            if (command.Connection == null) command.Connection = connection;
            //Sql查询语句
            string sqlstr = "";
            // Substring match: the value "ab" is bound as "%ab%", and a null value becomes "%%",
            // which matches any non-null text.
            sqlstr = "select id from QUADATIAProp where " + tableName + fieldNames[fieldIndex] + " like @value";
            
            //设置Command
            command.CommandText = sqlstr;
            command.Parameters.Clear();
            command.Parameters.AddWithValue("@value", "%" + fieldValue + "%");

            //执行Reader
            reader = command.ExecuteReader();
            command.Parameters.Clear();
            if (!reader.Read())
            {
                reader.Close();
                connection.Close();
                // No match returns null rather than an empty list, so callers must test for null.
                return null;
            }
            //获取值
            List<int> ints = new List<int>(256);
            ints.Add(Convert.ToInt32(reader.GetValue(0)));
            while (reader.Read())
                ints.Add(Convert.ToInt32(reader.GetValue(0)));
            //关闭Reader
            reader.Close();
            //关闭连接
            connection.Close();
            return ints;
        }
        /// <summary>
        /// 根据组合索引对数据库进行查询获取目标要素索引序列
        /// </summary>
        /// <param name="sql">组合索引Sql字符串</param>
        /// <returns>要素索引序列</returns>
        public List<int> SearchCombineIndex(string sql)
        {
            //数据库状态监测
            if (connection.State == ConnectionState.Broken || connection.State == ConnectionState.Closed)
            {
                connection.Open();
                command = new SQLiteCommand();
            }
            //数据库链接
            if (command.Connection == null) command.Connection = connection;

            //设置Command
            command.CommandText = sql;

            //执行Reader
            reader = command.ExecuteReader();
            if (!reader.Read())
            {
                reader.Close();
                connection.Close();
                return null;
            }
            //获取值
            List<int> ints = new List<int>(256);
            ints.Add(Convert.ToInt32(reader.GetValue(0)));
            while (reader.Read())
                ints.Add(Convert.ToInt32(reader.GetValue(0)));
            //关闭Reader
            reader.Close();
            //关闭连接
            connection.Close();
            return ints;
        }
        /// <summary>
        /// 创建SqlLite数据库
        /// </summary>
        /// <param name="filePath">数据库文件路径</param>
        /// <param name="names">属性字段名</param>
        /// <param name="types">属性字段类型</param>
        /// <param name="lengths">属性字段长度</param>
        void CreateDatabaseTable(string filePath, List<string> names, List<FieldType> types, List<int> lengths)
        {
            // An existing file is deleted first, so all earlier attribute rows in it are lost.
            if (File.Exists(filePath)) File.Delete(filePath);
            //数据库链接
            connection = new SQLiteConnection();
            SQLiteConnection.CreateFile(filePath);
            connection.ConnectionString = "data source = " + filePath;
            connection.Open();
            // Column order is ID, each attribute in list order, then X and Y, which InsertEntity
            // relies on because it inserts values by position.
            string sqlstr = "create table if not exists QUADATIAProp (ID int unique";
            for (int i = 0; i < names.Count; i++)
            {
                sqlstr += "," + tableName + names[i];
                // Integer and Double fields get no length; every other type is written with the
                // name from GetFieldTypeName and its length in parentheses.
                if (types[i] == FieldType.Integer)
                    sqlstr += "  INTEGER ";
                else if (types[i] == FieldType.Double)
                    sqlstr += "  DOUBLE ";
                else sqlstr += "  " + GetFieldTypeName(types[i]) + "(" + lengths[i] + ") ";
            }
            sqlstr += ",X DOUBLE,Y DOUBLE";
            sqlstr += ")";
            // These replacements act on the whole statement, so a field name "A-B" becomes the
            // column "A_B" while fieldNames keeps "A-B".
            sqlstr = sqlstr.Replace('?', ' ');
            sqlstr = sqlstr.Replace('-', '_');
            command = new SQLiteCommand();
            command.CommandText = sqlstr;
            command.Connection = connection;
            command.ExecuteNonQuery();
            connection.Close();
        }
        /// <summary>
        /// 从文件头读取属性字段名
        /// </summary>
        void ReadFieldNames()
        {
            // The stream position is saved and restored so the caller's current read position is
            // unaffected.
            long Position;
            Position = dataStream.Position;

            // At byte 48 the header holds an Int32 field count followed by one 50-byte name per
            // field, decoded with the system default code page and trimmed of spaces.
            dataStream.Seek(48, SeekOrigin.Begin);
            int num1 = dataReader.ReadInt32();
            for (int i = 0; i < num1; i++)
            {
                // Names are appended to the existing list, so the list is expected to be empty
                // before this runs.
                fieldNames.Add(Encoding.Default.GetString(dataReader.ReadBytes(50), 0, 50).Trim(' '));
            }
            dataStream.Seek(Position, SeekOrigin.Begin);
        }
        /// <summary>
        /// 获取ZHDProp表中ID一列数据
        /// </summary>
        /// <returns></returns>
        List<int> ReadEntityIds()
        {
            // A negative entityCount yields null rather than an empty list.
            if (entityCount < 0) return null;
            List<int> ids = new List<int>(EntitesCounts);
            if (command == null) command = new SQLiteCommand();
            if (connection == null)
            {
                connection = new SQLiteConnection();
                connection.ConnectionString = "data source = " + auxFilePath + ".sfp" + ";New=False;Version=3";
                connection.Open();
            }
            if (connection.State == ConnectionState.Broken || connection.State == ConnectionState.Closed)
                connection.Open();
            if (command.Connection != connection) command.Connection = connection;
            // An earlier reader still open on the shared command is closed before the command is
            // reused.
            if (reader != null && !reader.IsClosed)
                reader.Close();
            string sqlstr = "select id from QUADATIAProp";
            command.CommandText = sqlstr;
            reader = command.ExecuteReader();
            while (reader.Read())
            {
                ids.Add(int.Parse(reader.GetValue(0).ToString()));
            }
            reader.Close();
            connection.Close();
            return ids;
        }
        /// <summary>
        /// 插入符合SQlLite数据库就行的属性和空间信息
        /// </summary>
        /// <param name="entityID">实体ID值</param>
        /// <param name="values">属性值列表</param>
        /// <param name="x">X坐标</param>
        /// <param name="y">Y坐标</param>
        void InsertEntity(int entityID, List<string> values, double x, double y)
        {
            // A null value list is replaced by CreateEmptyFieldValues so every attribute column
            // still receives a value.
            if (values == null) values = CreateEmptyFieldValues();
            //数据库状态监测
            if (connection.State == ConnectionState.Broken || connection.State == ConnectionState.Closed)
            {
                connection.Open();
                command = new SQLiteCommand();
            }
            //数据库链接
            if (command.Connection == null) command.Connection = connection;
            string sqlstr = "";
            // The id and the coordinates are concatenated into the SQL text while attribute values
            // are bound as @v0, @v1 and so on, each cut to its field's byte length.
            sqlstr += "insert into QUADATIAProp values (" + entityID;
            command.Parameters.Clear();
            //属性值列表
            for (int i = 0; i < values.Count; i++)
            {
                sqlstr += ",@v" + i;
                command.Parameters.AddWithValue("@v" + i, TruncateToByteLength(values[i], fieldLengths[i]));
            }
            //Y坐标值
            sqlstr += "," + y;
            //X坐标值
            sqlstr += "," + x;
            command.CommandText = sqlstr + ")";
            // The connection stays open so the insert can join an active transaction.
            command.ExecuteNonQuery();
            command.Parameters.Clear();
        }
        /// <summary>
        /// SQLite中字符串额特殊处理
        /// </summary>
        /// <param name="value">原字符串</param>
        /// <param name="maxBytes">最大字节数</param>
        /// <returns></returns>
        string TruncateToByteLength(string value, int maxBytes)
        {
            // Example: with maxBytes 4 and "ab中文" in a code page where each Chinese character
            // takes two bytes, "ab" is 2 bytes, "ab中" is 4, and adding 文 would make 6, so "ab中" is
            // returned.
            string result = value;
            if (Encoding.Default.GetByteCount(value) > maxBytes)
            {
                result = "";
                for (int i = 0; i < value.Length; i++)
                {
                    // Characters are added one at a time and the loop stops at the first one that
                    // would exceed the limit, so no character is ever split.
                    if (Encoding.Default.GetByteCount(result + value[i]) > maxBytes)
                    { break; }
                    result += value[i];
                }
            }
            return result;
        }
        /// <summary>
        /// 删除指定实体
        /// </summary>
        /// <param name="entityID">实体ID值</param>
        void DeleteEntity2(int entityID)
        {
            //数据库状态监测
            if (connection.State == ConnectionState.Broken || connection.State == ConnectionState.Closed)
            {
                connection.Open();
                command = new SQLiteCommand();
            }
            //数据库链接
            if (command.Connection == null) command.Connection = connection;
            string sqlstr = "";
            // Deletes the row by id and leaves the connection open, as the other write methods do.
            sqlstr += "delete from QUADATIAProp where id = " + entityID;
            command.CommandText = sqlstr;
            command.ExecuteNonQuery();
        }
        /// <summary>
        /// 更新指定实体的属性
        /// </summary>
        /// <param name="entityID">目标实体ID</param>
        /// <param name="updateValue">需要更新的属性值</param>
        /// <returns>是否成功</returns>
        public bool UpdataAnProperty(int entityID, List<string> updateValue)
        {
            //数据库状态监测
            if (connection.State == ConnectionState.Broken || connection.State == ConnectionState.Closed)
            {
                connection.Open();
                command = new SQLiteCommand();
            }
            //数据库链接
            if (command.Connection == null) command.Connection = connection;
            string sqlstr = "";
            // updateValue must hold at least as many items as fieldNames; the first assignment is
            // built on its own so that each later one can start with a comma.
            command.Parameters.Clear();
            sqlstr = "update QUADATIAProp set " + tableName + fieldNames[0] + "=@v0";
            command.Parameters.AddWithValue("@v0", TruncateToByteLength(updateValue[0], fieldLengths[0]));
            for (int i = 1; i < fieldNames.Count; i++)
            {
                sqlstr += ", " + tableName + fieldNames[i] + "=@v" + i;
                command.Parameters.AddWithValue("@v" + i, TruncateToByteLength(updateValue[i], fieldLengths[i]));
            }
            sqlstr += " where ID =" + entityID;
            command.CommandText = sqlstr;
            command.ExecuteNonQuery();
            command.Parameters.Clear();
            // True is returned whenever no exception is raised; the number of affected rows is not
            // checked, so an unknown id also gives true.
            return true;
        }
        /// <summary>
        /// 更新指定实体的几何坐标
        /// </summary>
        /// <param name="entityID">目标实体ID</param>
        /// <param name="x">X坐标</param>
        /// <param name="y">Y坐标</param>
        /// <returns></returns>
        bool UpdateGeometry(int entityID, double x, double y)
        {
            //数据库状态监测
            if (connection.State == ConnectionState.Broken || connection.State == ConnectionState.Closed)
            {
                connection.Open();
                command = new SQLiteCommand();
            }
            //数据库链接
            if (command.Connection == null) command.Connection = connection;
            string sqlstr = "";
            // As in InsertEntity, the X column receives y and the Y column receives x.
            sqlstr = "update QUADATIAProp set X=" + y.ToString() + ", Y=" + x.ToString();
            sqlstr += " where ID =" + entityID;
            command.CommandText = sqlstr;
            command.ExecuteNonQuery();
            return true;
        }
        /// <summary>
        /// 删除指定实体
        /// </summary>
        /// <param name="entityID">目标实体索引</param>
        /// <returns>是否成功</returns>
        bool TryDeleteEntity(int entityID)
        {
            // Unlike the other methods, the connection state is not checked here; any exception,
            // including one from a closed connection, is caught and reported as false.
            try
            {
                string sqlstr = "delete from QUADATIAProp where id = " + entityID;
                command.CommandText = sqlstr;
                command.ExecuteNonQuery();
            }
            catch { return false; }
            return true;
        }
        #endregion
        /**************************************************************/
    }
}
