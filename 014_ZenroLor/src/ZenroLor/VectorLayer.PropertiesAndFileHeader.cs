/*
 * Keeps one vector layer's geometry, GPS records, per-entity index and attribute rows in step
 * across three binary files, a spatial index and a SQLite database. CreateLayer or OpenLayer must
 * run first: they set auxFilePath, open every stream and, on open, load the header, field list and
 * entity count. Property reads share one connection, command and reader, so each query closes or
 * replaces the previous reader. Bulk reads follow StartReadProperties, then GetNextProperties
 * until it returns null, then EndReadProperties. Entity IDs are positions in the index file, so
 * entityCount is the next free ID.
 */
namespace ZenroLor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SQLite;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Text;

    public partial class VectorLayer
    {
        /// <summary>
        /// Runs the bulk property query on the shared command and leaves the reader positioned
        /// before the first row for GetNextProperties. The connection is created on first use from
        /// two decrypted fragments around auxFilePath, and reopened if it is closed or broken.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StartReadProperties()
        {
            if (this.command == null)
                this.command = new SQLiteCommand();
            if (this.connection == null)
            {
                this.connection = new SQLiteConnection();
                this.connection.ConnectionString = Localization.ProcessMemoryHelper.DecryptString(0xae8) + this.auxFilePath + Localization.ProcessMemoryHelper.DecryptString(0xb04);
                this.connection.Open();
            }
            if (this.connection.State == ConnectionState.Broken || (this.connection.State == ConnectionState.Closed))
                this.connection.Open();
            if (this.command.Connection != this.connection)
                this.command.Connection = this.connection;
            // A reader still open from an earlier query is closed before the shared reader field
            // is replaced.
            if ((this.reader != null) && (this.reader.IsClosed == false))
                this.reader.Close();
            string str = Localization.ProcessMemoryHelper.DecryptString(0xb10);
            this.command.CommandText = str;
            // The flag is raised before ExecuteReader, so it is already set if the query throws;
            // EndReadProperties lowers it.
            this.bStartReadProperties = true;
            this.reader = this.command.ExecuteReader();
        }

        /// <summary>
        /// Same lazy connection and command setup as the read methods, without running a query, so
        /// later calls can use an already-open connection.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OpenDataConnect()
        {
            if (this.command == null)
                this.command = new SQLiteCommand();
            if (this.connection == null)
            {
                this.connection = new SQLiteConnection();
                this.connection.ConnectionString = Localization.ProcessMemoryHelper.DecryptString(0xb44) + this.auxFilePath + Localization.ProcessMemoryHelper.DecryptString(0xb60);
                this.connection.Open();
            }
            if (this.connection.State == ConnectionState.Broken || (this.connection.State == ConnectionState.Closed))
                this.connection.Open();
            if (this.command.Connection != this.connection)
                this.command.Connection = this.connection;
        }

        /// <summary>
        /// Needs a connection to exist; a reader, if present, is closed before its connection.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CloseDataConnect()
        {
            if (this.reader != null)
                this.reader.Close();
            this.connection.Close();
        }

        /// <summary>
        /// Runs the caller's SQL text verbatim on the shared command. Unlike StartReadProperties,
        /// any earlier reader is not closed here before the field is overwritten.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StartReadAPPointPropertiesWithSQL(string sql, bool need_return_Area_Length)
        {
            if (this.command == null)
                this.command = new SQLiteCommand();
            if (this.connection == null)
            {
                this.connection = new SQLiteConnection();
                this.connection.ConnectionString = Localization.ProcessMemoryHelper.DecryptString(0xb6c) + this.auxFilePath + Localization.ProcessMemoryHelper.DecryptString(0xb88);
                this.connection.Open();
            }
            if (this.connection.State == ConnectionState.Broken || (this.connection.State == ConnectionState.Closed))
                this.connection.Open();
            if (this.command.Connection != this.connection)
                this.command.Connection = this.connection;
            this.command.CommandText = sql;
            this.reader = this.command.ExecuteReader();
        }

        /// <summary>
        /// Advances the shared reader one row and returns every column as a string. Reaching the
        /// end closes both the reader and the connection, which is how a bulk read ends itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] GetNextProperties(bool needReadAreaLength)
        {
            if ((this.reader.Read() == false))
            {
                this.reader.Close();
                this.connection.Close();
                return null;
            }
            // Capacity leaves room for the fields plus three extra columns; it only presizes the
            // list.
            List<string> list = new List<string>(this.fieldNames.Count + 3);
            for (int i = 0; i < this.reader.FieldCount; i++)
                list.Add(this.reader.GetValue(i).ToString());
            // Without area and length the last two columns are dropped, e.g. 6 columns become 4
            // values.
            if (needReadAreaLength == false)
            {
                list.RemoveAt(list.Count - 1);
                list.RemoveAt(list.Count - 1);
            }
            return list.ToArray();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void EndReadProperties()
        {
            this.bStartReadProperties = false;
            if (this.reader != null)
                this.reader.Close();
            this.connection.Close();
        }

        /// <summary>
        /// Looks up one entity's attribute row and returns its values, dropping the first column
        /// and, unless asked for, the last two. Example: a 7-column row with needGetArea_Length
        /// false gives 7, then 5, then 4 values. The connection is closed on every path that
        /// queries.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] GetPropertyFormID(int entityID, bool needGetArea_Length)
        {
            // With no fields and no area or length wanted there is nothing to return, so no query
            // runs.
            if (this.fieldNames.Count == 0 && !needGetArea_Length)
                return null;
            if (this.command == null)
                this.command = new SQLiteCommand();
            if (this.connection == null)
            {
                this.connection = new SQLiteConnection();
                this.connection.ConnectionString = Localization.ProcessMemoryHelper.DecryptString(0xb94) + this.auxFilePath + Localization.ProcessMemoryHelper.DecryptString(0xbb0);
                this.connection.Open();
            }
            if (this.connection.State == ConnectionState.Broken || (this.connection.State == ConnectionState.Closed))
                this.connection.Open();
            if (this.command.Connection != this.connection)
                this.command.Connection = this.connection;
            string str = Localization.ProcessMemoryHelper.DecryptString(0xbbc) + Convert.ToString(entityID);
            this.command.CommandText = str;
            this.reader = this.command.ExecuteReader();
            if ((this.reader.Read() == false))
            {
                this.reader.Close();
                // No row but geometry exists: a row of empty field values is inserted with zero
                // area and length, so the next lookup finds it.
                if (GetCoord(entityID) != null)
                {
                    List<string> list = CreateEmptyFieldValues();
                    InsertEntity(entityID, list, 0.0, 0.0);
                    if (needGetArea_Length)
                    {
                        // Two decrypted placeholders stand in for area and length, matching the
                        // length of a found row.
                        list.Add(Localization.ProcessMemoryHelper.DecryptString(0xc10));
                        list.Add(Localization.ProcessMemoryHelper.DecryptString(0xc16));
                    }
                    this.connection.Close();
                    return list.ToArray();
                }
                this.connection.Close();
                return null;
            }
            List<string> list2 = new List<string>(this.fieldNames.Count + 3);
            for (int i = 0; i < this.reader.FieldCount; i++)
                list2.Add(this.reader.GetValue(i).ToString());
            if (!needGetArea_Length)
            {
                list2.RemoveAt(list2.Count - 1);
                list2.RemoveAt(list2.Count - 1);
            }
            // Drops the first column, leaving the same shape as the list built for a missing row.
            list2.RemoveAt(0);
            this.reader.Close();
            this.connection.Close();
            return list2.ToArray();
        }

        /// <summary>
        /// Fills area and length for one entity from its attribute row; points and text have
        /// neither, so both become zero without a query.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetArea_Length(int entityID, ref double area, ref double length)
        {
            if ((this.shapeType == ShapeType.Point) || (this.shapeType == ShapeType.Text))
            {
                area = length = 0.0;
            }
            else
            {
                if (this.command == null)
                    this.command = new SQLiteCommand();
                if (this.connection == null)
                {
                    this.connection = new SQLiteConnection();
                    this.connection.ConnectionString = Localization.ProcessMemoryHelper.DecryptString(0xc1c) + this.auxFilePath + Localization.ProcessMemoryHelper.DecryptString(0xc38);
                    this.connection.Open();
                }
                if (this.connection.State == ConnectionState.Broken || (this.connection.State == ConnectionState.Closed))
                    this.connection.Open();
                if (this.command.Connection != this.connection)
                    this.command.Connection = this.connection;
                string str = Localization.ProcessMemoryHelper.DecryptString(0xc44) + Convert.ToString(entityID);
                this.command.CommandText = str;
                this.reader = this.command.ExecuteReader();
                // With no row, area and length keep whatever values the caller passed in.
                if ((this.reader.Read() == false))
                {
                    this.reader.Close();
                    this.connection.Close();
                }
                else
                {
                    // Column 1 goes to area and column 0 to length; double.Parse follows the
                    // current culture's number format.
                    area = double.Parse(this.reader.GetValue(1).ToString());
                    length = double.Parse(this.reader.GetValue(0).ToString());
                    this.reader.Close();
                    this.connection.Close();
                }
            }
        }

        /// <summary>
        /// Returns the IDs of rows whose field equals the value. The connection must already exist,
        /// since only its state is checked, and it is closed on return.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<int> GetIDFormProperty(string fieldName, string fieldValue, bool bLike)
        {
            // A closed connection is pointed at the layer's own path and opened; an open one is used
            // as it is.
            if (this.connection.State == ConnectionState.Broken || this.connection.State == ConnectionState.Closed)
            {
                this.connection.ConnectionString = Localization.ProcessMemoryHelper.DecryptString(0xcb8) + this.auxFilePath;
                this.connection.Open();
            }
            string str = "";
            if (bLike == false)
            {
                string[] textArray1 = new string[6];
                textArray1[0] = Localization.ProcessMemoryHelper.DecryptString(0xcd4);
                textArray1[1] = this.tableName;
                // The field name is wrapped in double quotes with inner quotes doubled, e.g. a"b
                // becomes "a""b".
                textArray1[2] = fieldName == null ? null : "\"" + fieldName.Replace("\"", "\"\"") + "\"";
                textArray1[3] = Localization.ProcessMemoryHelper.DecryptString(0xd24);
                // Single quotes in the value are doubled, e.g. O'Neil becomes O''Neil, so the
                // value stays one SQL string literal.
                textArray1[4] = fieldValue == null ? null : fieldValue.Replace("'", "''");
                textArray1[5] = Localization.ProcessMemoryHelper.DecryptString(0xd2c);
                str = string.Concat(textArray1);
            }
            // A fresh command replaces the shared one; a local reader is used, so the shared
            // reader field is left alone.
            this.command = new SQLiteCommand();
            this.command.Connection = this.connection;
            this.command.CommandText = str;
            SQLiteDataReader reader = this.command.ExecuteReader();
            List<int> list = new List<int>();
            // The unbox needs the first column to arrive as a boxed Int32; any other boxed type
            // throws InvalidCastException.
            while (reader.Read())
                list.Add((int)reader.GetValue(0));
            reader.Close();
            this.connection.Close();
            return list;
        }

        /// <summary>
        /// Reuses the shared command and its current connection, so a command must already be set
        /// up; the new reader is left open afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetFieldValue(int fieldIndex, int entityID)
        {
            if (this.reader.IsClosed == false)
                this.reader.Close();
            string str = Localization.ProcessMemoryHelper.DecryptString(0xd32) + this.tableName + this.fieldNames[fieldIndex] + Localization.ProcessMemoryHelper.DecryptString(0xd44) + entityID;
            this.command.CommandText = str;
            this.reader = this.command.ExecuteReader();
            if (this.reader.Read())
                return this.reader.GetValue(0).ToString();
            // A missing row yields an empty string rather than null.
            return "";
        }

        /// <summary>
        /// Appends one GPS record at the end of the GPS file and flushes. The write order of the
        /// six fields fixes the record layout; WriteGpsRecords and WriteGpsRecordAt use the same
        /// order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteGpsRecord(XGPSInfo gps)
        {
            this.gpsWriter.BaseStream.Seek(0L, SeekOrigin.End);
            this.gpsWriter.Write(gps.AntannaHeight);
            this.gpsWriter.Write(gps.GPSData);
            this.gpsWriter.Write(gps.GPSTime);
            this.gpsWriter.Write(gps.HDOP);
            this.gpsWriter.Write(gps.RecordType);
            this.gpsWriter.Write(gps.SolType);
            this.gpsWriter.Flush();
        }

        /// <summary>
        /// Appends a batch of GPS records after a single seek to the end and flushes once for the
        /// whole batch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteGpsRecords(List<XGPSInfo> gpsInfos)
        {
            // A null list writes nothing; an empty list still seeks and flushes.
            if (gpsInfos == null)
                return;
            this.gpsWriter.BaseStream.Seek(0L, SeekOrigin.End);
            foreach (XGPSInfo info in gpsInfos)
            {
                this.gpsWriter.Write(info.AntannaHeight);
                this.gpsWriter.Write(info.GPSData);
                this.gpsWriter.Write(info.GPSTime);
                this.gpsWriter.Write(info.HDOP);
                this.gpsWriter.Write(info.RecordType);
                this.gpsWriter.Write(info.SolType);
            }
            this.gpsWriter.Flush();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteGpsRecordAt(uint recordStart, XGPSInfo gps)
        {
            // The offset is relative to the current position, which moves the stream to absolute
            // position recordStart. Unlike the other writers, this method does not flush.
            this.gpsWriter.BaseStream.Seek((recordStart - this.gpsWriter.BaseStream.Position), SeekOrigin.Current);
            this.gpsWriter.Write(gps.AntannaHeight);
            this.gpsWriter.Write(gps.GPSData);
            this.gpsWriter.Write(gps.GPSTime);
            this.gpsWriter.Write(gps.HDOP);
            this.gpsWriter.Write(gps.RecordType);
            this.gpsWriter.Write(gps.SolType);
        }

        /// <summary>
        /// Drops entities lying far outside the bounds from an in-memory list whose element type
        /// follows shapeType; text layers are left untouched. Each removed entity also has its
        /// selected and hidden flags cleared, looked up by EntityID.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FilterByBounds(IList entities, EdgeBox bounds)
        {
            if (entities != null)
            {
                // The box width serves as the distance threshold: an outline must be both beyond
                // the box and more than one width away to go.
                double width = bounds.Width;
                if (this.shapeType == ShapeType.Polygon)
                {
                    List<XArea> list = (List<XArea>)entities;
                    for (int i = 0; i < list.Count; i++)
                    {
                        if ((bounds.IsBeyond(list[i].MBR) && (bounds.MessureDistance(list[i].MBR) > width)))
                        {
                            this.entityFlags[list[i].EntityID].isSelected = false;
                            this.entityFlags[list[i].EntityID].isHidden = false;
                            // Stepping the index back after RemoveAt keeps the element that
                            // shifted into this slot from being skipped.
                            entities.RemoveAt(i--);
                        }
                    }
                }
                else
                {
                    if (this.shapeType == ShapeType.PolyLine)
                    {
                        List<XLine> list2 = (List<XLine>)entities;
                        for (int j = 0; j < list2.Count; j++)
                        {
                            if ((bounds.IsBeyond(list2[j].MBR) && (bounds.MessureDistance(list2[j].MBR) > width)))
                            {
                                this.entityFlags[list2[j].EntityID].isSelected = false;
                                this.entityFlags[list2[j].EntityID].isHidden = false;
                                entities.RemoveAt(j--);
                            }
                        }
                    }
                    else
                    {
                        if (this.shapeType == ShapeType.Point)
                        {
                            List<XPoint> list3 = (List<XPoint>)entities;
                            for (int k = 0; k < list3.Count; k++)
                            {
                                // A point outside the box goes when its x distance exceeds the box
                                // height or its y distance exceeds the box width.
                                if ((!bounds.IsInBox(list3[k].Coord) && ((bounds.MessureXDistance(list3[k].Coord) > bounds.Height) || (bounds.MessureYDistance(list3[k].Coord) > width))))
                                {
                                    this.entityFlags[list3[k].EntityID].isSelected = false;
                                    this.entityFlags[list3[k].EntityID].isHidden = false;
                                    entities.RemoveAt(k--);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new layer's files and writes an empty header. fieldNames, fieldLengths and
        /// fieldTypes must already be filled in parallel, since each field record takes one item
        /// from each.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateLayer(string path, ShapeType layerType)
        {
            this.fileName = Path.GetFileNameWithoutExtension(path);
            this.shapeType = layerType;
            // auxFilePath is the directory, a decrypted fragment and the bare file name; every
            // side file and the spatial index derive their names from it.
            this.auxFilePath = Path.GetDirectoryName(path) + Localization.ProcessMemoryHelper.DecryptString(0xd88) + this.fileName;
            spatialIndex = new ShapeStorage.QuadTreeStore(layerType, this.auxFilePath, FileMode.Create, FileAccess.ReadWrite);
            this.dataStream = new FileStream(this.auxFilePath + Localization.ProcessMemoryHelper.DecryptString(0xd8e), FileMode.Create, FileAccess.ReadWrite);
            this.dataReader = new BinaryReader(this.dataStream);
            this.coordWriter = new BinaryWriter(this.dataStream);
            // Three version digits, 1, 0 and 1, which OpenLayer reads back as 101.
            this.coordWriter.Write('1');
            this.coordWriter.Write('0');
            this.coordWriter.Write('1');
            // Header layout: type byte at offset 3, four doubles for the extent at 4 to 35, then
            // three ints at 36, 40 and 44, and the field count at 48, for 52 bytes in all.
            this.coordWriter.Write((byte)layerType);
            this.coordWriter.Write(0.0);
            this.coordWriter.Write(0.0);
            this.coordWriter.Write(0.0);
            this.coordWriter.Write(0.0);
            this.coordWriter.Write(0);
            this.coordWriter.Write(0);
            this.coordWriter.Write(0);
            this.coordWriter.Write(this.fieldNames.Count);
            for (int i = 0; i < this.fieldNames.Count; i++)
            {
                string str = this.fieldNames[i];
                // Each name is padded with a decrypted fragment until its Encoding.Default byte
                // count reaches 50; OpenLayer reads names back by the same rule.
                while (Encoding.Default.GetByteCount(str) < 50)
                    str = str + Localization.ProcessMemoryHelper.DecryptString(0xd9a);
                this.coordWriter.Write(str.ToCharArray());
                this.coordWriter.Write(this.fieldLengths[i]);
                this.coordWriter.Write((byte)this.fieldTypes[i]);
            }
            // Only point layers get an in-memory list here, with an initial capacity of 64.
            switch (layerType)
            {
                case ShapeType.Polygon:
                    break;

                case ShapeType.PolyLine:
                    break;

                case ShapeType.Point:
                    this.points = new List<XPoint>(0x40);
                    break;

                case ShapeType.Text:
                    break;
            }
            this.gpsStream = new FileStream(this.auxFilePath + Localization.ProcessMemoryHelper.DecryptString(0xda0), FileMode.Create, FileAccess.ReadWrite);
            this.gpsReader = new BinaryReader(this.gpsStream);
            this.gpsWriter = new BinaryWriter(this.gpsStream);
            this.indexStream = new FileStream(this.auxFilePath + Localization.ProcessMemoryHelper.DecryptString(0xdac), FileMode.Create, FileAccess.ReadWrite);
            this.indexReader = new BinaryReader(this.indexStream);
            this.indexWriter = new BinaryWriter(this.indexStream);
            // The index header holds -1 and 0; OpenLayer adds one to the first value, so a new
            // layer opens with zero entities.
            this.indexWriter.Write(-1);
            this.indexWriter.Write(0);
            this.entityCount = 0;
        }

        /// <summary>
        /// Acts only on version 100 files. For a point layer with deletions it writes the spatial
        /// index nodes into the data file and corrects each live entity's stored offset, then
        /// stamps the file as version 101; other versions are left as they are.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FinalizeLayer(int version)
        {
            if (version == 100)
            {
                if (this.shapeType == ShapeType.Point && this.deletedCount > 0)
                {
                    this.spatialIndex.ExportNodes(this.dataStream);
                    byte readByte = 0;
                    long num2 = 0L;
                    long num3 = 0L;
                    for (int i = 0; i < this.entityCount; i++)
                    {
                        // Index slots are 5 bytes after the 8-byte header: entity 3 has its flag
                        // at byte 23 and its offset at bytes 24 to 27.
                        this.indexStream.Seek((long)((i * 5) + 8), SeekOrigin.Begin);
                        readByte = this.indexReader.ReadByte();
                        if (readByte != 0)
                        {
                            num3 = this.indexReader.ReadUInt32();
                            // A zero flag marks a deleted slot, which keeps its old offset; live
                            // slots are rewritten only when the found offset differs.
                            num2 = this.spatialIndex.FindEntryOffset(i, this.dataReader);
                            if (num2 != num3)
                            {
                                this.indexStream.Position = (i * 5) + 9;
                                this.indexWriter.Write((uint)num2);
                            }
                        }
                    }
                }
                // The version digits at the start of the data file become 101; the stream then goes
                // back to the end, where OpenLayer left it.
                this.dataStream.Position = 0L;
                this.coordWriter.Write('1');
                this.coordWriter.Write('0');
                this.coordWriter.Write('1');
                this.dataStream.Seek(0L, SeekOrigin.End);
            }
        }

        /// <summary>
        /// Opens an existing layer from its data file path, reads the 52-byte header and field
        /// records, opens the GPS, index and SQLite side stores, and sizes the per-entity flag
        /// lists. FinalizeLayer runs last because it needs the index, data stream and spatial index
        /// all open.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenLayer(string path)
        {
            this.dataStream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite);
            this.dataReader = new BinaryReader(this.dataStream);
            this.coordWriter = new BinaryWriter(this.dataStream);
            this.fileName = Path.GetFileNameWithoutExtension(path);
            this.auxFilePath = Path.GetDirectoryName(path) + Localization.ProcessMemoryHelper.DecryptString(0xdb8) + this.fileName;
            byte[] buffer = this.dataReader.ReadBytes(0x34);
            // Each of the first three bytes is read as a digit: bytes '1', '0', '1' give 1*100 +
            // 0*10 + 1 = 101.
            int version = (((int.Parse(((char)buffer[0]).ToString()) * 100) + (int.Parse(((char)buffer[1]).ToString()) * 10)) + int.Parse(((char)buffer[2]).ToString()));
            // Type bytes other than 1 to 4 leave shapeType unchanged.
            if (buffer[3] == 1)
                this.shapeType = ShapeType.Point;
            else
            {
                if (buffer[3] == 2)
                    this.shapeType = ShapeType.PolyLine;
                else
                {
                    if (buffer[3] == 3)
                        this.shapeType = ShapeType.Polygon;
                    else if (buffer[3] == 4)
                        this.shapeType = ShapeType.Text;
                }
            }
            this.extent.Xmin = BitConverter.ToDouble(buffer, 4);
            this.extent.Ymin = BitConverter.ToDouble(buffer, 12);
            this.extent.Xmax = BitConverter.ToDouble(buffer, 20);
            this.extent.Ymax = BitConverter.ToDouble(buffer, 28);
            // Bytes 36 and 40 hold the height range as floats; the int at 44 is not read, and the
            // field count comes from 48.
            this.extent.Hmin = BitConverter.ToSingle(buffer, 0x24);
            this.extent.Hmax = BitConverter.ToSingle(buffer, 0x28);
            int num2 = BitConverter.ToInt32(buffer, 0x30);
            string str = "";
            byte num4 = 0;
            for (int j = 0; j < num2; j++)
            {
                str = "";
                // Characters are read until their Encoding.Default byte count reaches 50, then
                // trailing and leading spaces are trimmed.
                while (Encoding.Default.GetByteCount(str) < 50)
                    str = str + this.dataReader.ReadChar();
                this.fieldNames.Add(str.Trim(new char[] { ' ' }));
                this.fieldLengths.Add(this.dataReader.ReadInt32());
                num4 = this.dataReader.ReadByte();
                // A type byte outside 1 to 8 adds no entry to fieldTypes.
                if (num4 == 1)
                    this.fieldTypes.Add(FieldType.Code);
                else
                {
                    if (num4 == 2)
                        this.fieldTypes.Add(FieldType.Integer);
                    else
                    {
                        if (num4 == 3)
                            this.fieldTypes.Add(FieldType.Long);
                        else
                        {
                            if (num4 == 4)
                                this.fieldTypes.Add(FieldType.Float);
                            else
                            {
                                if (num4 == 5)
                                    this.fieldTypes.Add(FieldType.Double);
                                else
                                {
                                    if (num4 == 6)
                                        this.fieldTypes.Add(FieldType.Text);
                                    else
                                    {
                                        if (num4 == 7)
                                            this.fieldTypes.Add(FieldType.Date);
                                        else
                                        {
                                            if (num4 == 8)
                                                this.fieldTypes.Add(FieldType.Time);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // After the header and field records the data stream moves to its end, so later
            // geometry writes append.
            this.coordWriter.BaseStream.Seek(0L, SeekOrigin.End);
            this.gpsStream = new FileStream(this.auxFilePath + Localization.ProcessMemoryHelper.DecryptString(0xdbe), FileMode.Open, FileAccess.ReadWrite);
            this.gpsReader = new BinaryReader(this.gpsStream);
            this.gpsWriter = new BinaryWriter(this.gpsStream);
            this.connection = new SQLiteConnection();
            this.connection.ConnectionString = Localization.ProcessMemoryHelper.DecryptString(0xdca) + this.auxFilePath + Localization.ProcessMemoryHelper.DecryptString(0xde6);
            this.connection.Open();
            this.command = new SQLiteCommand();
            this.indexStream = new FileStream(this.auxFilePath + Localization.ProcessMemoryHelper.DecryptString(0xdf2), FileMode.Open, FileAccess.ReadWrite);
            this.indexReader = new BinaryReader(this.indexStream);
            this.indexWriter = new BinaryWriter(this.indexStream);
            // The first header int is the highest entity ID, not the count.
            this.entityCount = this.indexReader.ReadInt32();
            this.deletedCount = this.indexReader.ReadInt32();
            // Both header values zero with nothing beyond the 8-byte header means no entities;
            // otherwise one is added, e.g. -1 gives 0 and 4 gives 5.
            if ((((this.entityCount == 0) && (this.deletedCount == 0)) && (this.indexStream.Length == 8L)))
                this.entityCount = 0;
            else
                this.entityCount++;
            // Polygon and line layers keep a pair of flags per entity; point and text layers keep
            // one flag byte each, all starting at zero.
            if ((this.shapeType == ShapeType.Polygon) || (this.shapeType == ShapeType.PolyLine))
            {
                this.entityFlags = new List<Entities.EntityFlags>(entityCount);
                for (int k = 0; k < this.entityCount; k++)
                    this.entityFlags.Add(new Entities.EntityFlags(false, false));
            }
            else
            {
                this.points = new List<XPoint>(entityCount);
                this.pointFlags = new List<byte>(entityCount);
                for (int k = 0; k < this.entityCount; k++)
                    this.pointFlags.Add(0);
            }
            this.spatialIndex = new ShapeStorage.QuadTreeStore(this.shapeType, this.auxFilePath, FileMode.Open, FileAccess.ReadWrite);
            this.FinalizeLayer(version);
        }

        /// <summary>
        /// Appends one text entity: its centre goes to the data file, a GPS record to the GPS file,
        /// a live slot to the index, and properties, if any, to the attribute table. Its ID is the
        /// current entityCount, which only rises once every write is done.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddTextEntity(XText text, XGPSInfo gps, List<string> liProperties)
        {
            text.EntityID = this.entityCount;
            // Taking the data file length before writing gives the record's starting offset, which
            // goes into the index.
            uint num = (uint)this.dataStream.Length;
            // A zero-size box at the centre grows the layer extent to take in the new text.
            EdgeBox box = new EdgeBox(text.Center.X, text.Center.Y, text.Center.X, text.Center.Y);
            ExpandExtent(box);
            this.coordWriter.Write(BitConverter.GetBytes(text.Center.X), 0, 8);
            this.coordWriter.Write(BitConverter.GetBytes(text.Center.Y), 0, 8);
            // Only the first 4 bytes of the height are written, matching the 4-byte height fields
            // in the header.
            this.coordWriter.Write(BitConverter.GetBytes(text.Center.H), 0, 4);
            this.coordWriter.Write(text.Center.Reserve);
            WriteGpsRecord(gps);
            // Like a point slot: a live flag, then the record's start offset.
            this.indexWriter.Write((byte)1);
            this.indexWriter.Write(num);
            this.coordWriter.Flush();
            this.indexWriter.Flush();
            // An empty property list inserts no attribute row; GetPropertyFormID creates one later
            // on first lookup if geometry exists.
            if (liProperties.Count != 0)
                InsertEntity(text.EntityID, liProperties, 0.0, 0.0);
            // Outside a transaction the connection is closed and the command dropped, so the next
            // call builds a new command.
            if (this.transaction == null)
            {
                this.connection.Close();
                this.command = null;
            }
            this.entityCount++;
        }
    }
}
