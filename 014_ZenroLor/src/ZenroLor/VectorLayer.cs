/*
 * Reads, creates and edits one vector map layer of points, lines or polygons, kept in a coordinate
 * data file, an index file and a GPS file, with attribute fields in a SQLite .sfp database beside
 * them. A read-only layer (.cmf) finds each entity through a table of 4-byte offsets that follows
 * a header in the index file. A read-write layer (.shp) has one fixed-size index record per
 * entity, whose first byte is an edit state, and it answers view queries through the spatial
 * index. Edits replace entities in the loaded in-memory lists, store the new shape in
 * bufferEntries sorted by entity id, and set the state byte to 2, which tells GetEntityMBR to take
 * the bounds from the buffer. CreateFile or OpenFile sets the paths, shape type and field lists
 * that the other members read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading;
using App.Geometry;
using Entities;
using ShapeStorage;
using IndexData;
using ZenroLor;

namespace ZenroLor
{
    public partial class VectorLayer
    {
        /// <summary>
        /// Equals the stride of a point index record: one state byte plus a 4-byte coordinate
        /// offset, which GetEntityMBR reads at entityID * 5 + 8.
        /// </summary>
        private const int PointRecordSize = 5;

        private CoordFileType coordFileType; //文件操作类型--ReadOnly=只读   ReadWrite=可编辑，可读可写
        private ShapeType shapeType; //文件的对象类型（点/线/面）
        /// <summary>
        /// LayerBound reads index 0, index settings.Depth and index 4 of this list, so a read-only
        /// layer needs at least five boxes here.
        /// </summary>
        private List<EdgeBox> edgeBoxes; //层范围，这是为了计算方便把文件的范围框放在一个LIst<> 
        private FileStream dataStream; //数据文件
        private FileStream indexStream; //索引文件
        private FileStream gpsStream; //GPS 文件
        private BinaryReader dataReader; //数据文件的读取接口
        private BinaryReader indexReader; //索引文件的读取接口
        private BinaryReader gpsReader; //GPS 文件的读取接口
        private BinaryWriter coordWriter; //数据文件的写入接口
        private BinaryWriter indexWriter; //索引文件的写入接口
        private BinaryWriter gpsWriter; //GPS 文件的写入接口
        private List<string> fieldNames; //属性字段名称
        private List<FieldType> fieldTypes; //属性字段类型
        private List<int> fieldLengths; //属性字段长度
        /// <summary>
        /// EntitesCounts subtracts this from entityCount, and DeleteLayer resets it to zero before
        /// it recreates the files.
        /// </summary>
        private int deletedCount; //已删除的对象个数
        private SQLiteConnection connection; //数据库连接
        private SQLiteCommand command; //数据库查询sql
        private System.Data.Common.DbTransaction transaction; //数据库操作事物
        private SQLiteDataReader reader; //数据库数据读取器
        /// <summary>
        /// 属性是否是第一次读取
        /// </summary>
        public bool bStartReadProperties = true;

        /// <summary>
        /// 层文件路径
        /// </summary>
        public string FilePath
        {
            get
            {
                // auxFilePath is the layer path without its extension, so for maps/roads.shp it is
                // maps/roads and this returns maps.
                return System.IO.Path.GetDirectoryName(auxFilePath);
            }
        }

        /// <summary>
        /// BufferUpdateCoord replaces an edited entity in all three lists, but an entity it cannot
        /// find is added only to the primary list; point layers use the points list instead.
        /// </summary>
        private IList primaryEntities;

        private IList secondaryEntities;

        private IList tertiaryEntities;

        /// <summary>
        /// 文件是否发成变化
        /// </summary>
        public bool IsChanged
        {
            get { return changed; }
            set { changed = value; }
        }

        /// <summary>
        /// Set to the width of the requested view box by GetCoord and GetEntityIDsFromShowBox.
        /// </summary>
        private double viewWidth;

        private CoordConvertParams convertSettings;

        /// <summary>
        /// Reset to 0 by ResetGetExitEnityCoord.
        /// </summary>
        private int exitCoordIndex;

        private double deltaX;
        private double deltaY;

        private byte formatVersion;
        private byte formatFlags;

        private IList entityCache;
        private IList loadedEntities;

        private Thread loadThread;
        private double boundsPadX;
        private double boundsPadY;

        private List<List<int>[]> partIndexLists;

        private List<List<uint>> offsetLists;

        private int[] indexMap;

        private LayerSettings settings;

        private List<List<uint>> offsetBlocks;

        private List<byte[]> rawBlocks;

        private List<byte>[] byteBlocks;

        private bool isLoading;

        private bool deferHeader;

        private uint lastCoordOffset;

        private Thread indexThread;

        private Thread areaThread;

        private Thread lineThread;

        private bool isAreaThreadRunning;

        private bool isLineThreadRunning;

        private bool isLoadThreadRunning;

        private QuadTreeStore spatialIndex;

        /// <summary>
        /// Point layers hold their entities here instead of in primaryEntities; OpenFile creates
        /// exactly one of the two.
        /// </summary>
        private List<XPoint> points; //点数据List

        public bool bImportFile;

        #region ---------Prorpety -----------

        /// <summary>
        /// 层名称
        /// </summary>
        public string LayerName
        {
            get
            {
                // CreateFile and OpenFile set fileName to the file name without its extension
                // (roads for maps/roads.shp). The setter changes only this name, not auxFilePath
                // or FilePath.
                return fileName;
            }
            set
            {
                fileName = value;
            }
        }
        /// <summary>
        /// 层范围框
        /// </summary>
        public EdgeBox LayerBound
        {
            get
            {
                // A read-only layer picks its box from edgeBoxes each time: box 0 by default, box
                // settings.Depth unless Depth is 255, and box 4 if the chosen box is empty. For
                // example, Depth 2 with an empty edgeBoxes[2] returns edgeBoxes[4]. A read-write
                // layer returns the stored extent unchanged.
                if (coordFileType == CoordFileType.ReadOnly)
                {
                    extent = edgeBoxes[0];

                    if (settings.Depth != 255)
                        extent = edgeBoxes[(int)settings.Depth];

                    if (extent.IsEmpty())
                        extent = edgeBoxes[4];

                    return extent;
                }

                return extent;
            }
        }

        /// <summary>
        /// 文件是否可以修改（删除，增加，修改）
        /// </summary>
        public bool Editable
        {
            get { return isEditable; }
            set { isEditable = value; }
        }

        /// <summary>
        /// 层是否可视
        /// </summary>
        public bool Visiable
        {
            get { return isDirty; }
            set { isDirty = value; }
        }

        public List<FieldType> FieldTypes
        {
            get
            {
                return fieldTypes;
            }
            set
            {
                fieldTypes = value;
            }
        }

        /// <summary>
        /// 当前选中的对象id
        /// </summary>
        public int SelectedID
        {
            get
            {
                return foundEntityId;
            }
            set
            {
                foundEntityId = value;
            }
        }

        public List<int> FieldLens
        {
            get
            {
                return fieldLengths;
            }
            set
            {
                fieldLengths = value;
            }
        }

        /// <summary>
        /// 属性字段名称
        /// </summary>
        public List<string> FieldName
        {
            get
            {
                // The name list is created on first read, so callers never get null even before a
                // file is created or opened.
                if (fieldNames == null)
                    fieldNames = new List<string>();

                return fieldNames;
            }
            set
            {
                fieldNames = value;
            }
        }

        public CoordConvertParams ConvertParams
        {
            get
            {
                return convertSettings;
            }
            set
            {
                convertSettings = value;
            }
        }

        /// <summary>
        /// 编辑中的对象数据大小
        /// </summary>
        public uint BufferLen
        {
            get
            {
                return blockSize;
            }
            set
            {
                blockSize = value;
            }
        }

        #endregion

        #region -- 取到所有实例 ---
        /// <summary>
        /// 取到所有实例
        /// </summary>
        public int EntitesCounts
        {
            // entityCount includes deleted entities, so only this count subtracts deletedCount.
            get { return entityCount - deletedCount; }
        }

        /// <summary>
        /// 取对象总数
        /// </summary>
        public int AllEntityCounts
        {
            get { return entityCount; }
        }

        /// <summary>
        /// 取已删除的实例个数
        /// </summary>
        public int DelectedCounts
        {
            get { return deletedCount; }
        }
        #endregion

        #region --- 重置取Shp————buffer上次位置 ----
        /// <summary>
        /// 重置取Shp————buffer上次位置
        /// </summary>
        public void ResetGetExitEnityCoord()
        {
            // Sets the read position kept in exitCoordIndex back to the first entity.
            exitCoordIndex = 0;
        }
        #endregion

        #region -- get Attribute ---
        /// <summary>
        /// 地图层类型--点/线/面
        /// </summary>
        public ShapeType ShapeType
        {
            get
            {
                return shapeType;
            }
            set
            {
                shapeType = value;
            }
        }

        /// <summary>
        /// 文件对象操作类型--只读/可读可写
        /// </summary>
        public CoordFileType LayerType
        {
            get
            {
                return coordFileType;
            }
            set
            {
                coordFileType = value;
            }
        }
        #endregion

        /// <summary>
        /// 初始化一个地图层文件
        /// </summary>
        public void CreateFile(string savePath, ShapeType shapType, CoordFileType layerType, EdgeBox fileBox, List<string> liFieldName, List<FieldType> liFieldType, List<int> liFieldLen)
        {
            // The full path is kept in indexPath so that DeleteLayer can recreate the layer at the
            // same place.
            indexPath = savePath;
            coordFileType = layerType;

            this.fileName = Path.GetFileNameWithoutExtension(savePath);
            // auxFilePath drops the extension, so the .sfp database and FilePath are derived from
            // the same base name.
            this.auxFilePath = Path.Combine(Path.GetDirectoryName(savePath), fileName);
            //取字段信息
            fieldNames = liFieldName;
            fieldTypes = liFieldType;
            fieldLengths = liFieldLen;

            shapeType = shapType;
            // When no field names are given, all three field lists are replaced with empty ones,
            // including any types and lengths that were passed.
            if (fieldNames == null)
            {
                fieldNames = new List<string>();
                fieldTypes = new List<FieldType>();
                fieldLengths = new List<int>();

            }

            //创建.sfp 文件
            CreateDatabaseTable(this.auxFilePath + ".sfp", fieldNames, fieldTypes, fieldLengths);

            // A read-only layer opens its storage with the given bounding box, and a read-write
            // layer is created empty; the stream flushes below expect one of these branches to
            // have opened the streams.
            if (layerType == CoordFileType.ReadOnly)
                OpenStorage(savePath, shapType, fileBox);
            else if (layerType == CoordFileType.ReadWrite)
                CreateLayer(savePath, shapType);

            dataStream.Flush();
            indexStream.Flush();
        }


        /// <summary>
        /// 删除地图层
        /// </summary>
        public void DeleteLayer()
        {
            // Closes the streams, then rebuilds empty files at the same path with the same shape
            // type, mode and fields and an empty box. The entities are discarded, but the
            // attribute schema is kept.
            Close();
            deletedCount = 0;

            CreateFile(indexPath, shapeType, coordFileType, new EdgeBox(), fieldNames, fieldTypes, fieldLengths);
        }

        #region -- 编辑中 --
        /// <summary>
        /// 将某个对象加入到候选buffer列表中
        /// </summary>
        public int AddEntityByUnknowShape(object entityCoord, object gpsInfos, List<string> properties, double area, double length)
        {
            // Casts the untyped coordinate object according to the layer's shape type. A missing
            // GPS argument becomes an empty XGPSInfo for points or an empty list for lines and
            // polygons. Area is passed only for polygons, and length for lines and polygons. The
            // returned id is read from the object after AddEntity returns, and -1 means the shape
            // type matched none of the three kinds.
            if (shapeType == ZenroLor.ShapeType.Point)
            {
                XPoint point = (XPoint)entityCoord;
                if (gpsInfos != null)
                    AddEntity(point, (XGPSInfo)gpsInfos, properties);
                else
                    AddEntity(point, new XGPSInfo(), properties);

                return point.EntityID;
            }
            else if (shapeType == ZenroLor.ShapeType.PolyLine)
            {
                XLine line = (XLine)entityCoord;
                if (gpsInfos != null)
                    AddEntity(line, (List<XGPSInfo>)gpsInfos, properties, length);
                else
                    AddEntity(line, new List<XGPSInfo>(), properties, length);

                return line.EntityID;
            }
            else if (shapeType == ZenroLor.ShapeType.Polygon)
            {
                XArea area1 = (XArea)entityCoord;
                if (gpsInfos != null)
                    AddEntity(area1, (List<XGPSInfo>)gpsInfos, properties, area, length);
                else
                    AddEntity(area1, new List<XGPSInfo>(), properties, area, length);

                return area1.EntityID;
            }
            return -1;
        }

        /// <summary>
        /// 更新某个对象的坐标
        /// </summary>
        public void UpdateEntityCoord(object entityCoord, object gpsInfos, double area, double length)
        {
            // Dispatches on the shape type as AddEntityByUnknowShape does, except that a missing
            // GPS list for a line or polygon is passed on as null, not as an empty list. The typed
            // null cast selects the list overload.
            if (shapeType == ZenroLor.ShapeType.Point)
            {
                XPoint point = (XPoint)entityCoord;
                if (gpsInfos != null)
                    UpdateEntityCoord(ref point, (XGPSInfo)gpsInfos);
                else
                    UpdateEntityCoord(ref point, new XGPSInfo());
            }
            else if (shapeType == ZenroLor.ShapeType.PolyLine)
            {
                XLine line = (XLine)entityCoord;
                if (gpsInfos != null)
                    UpdateEntityCoord(ref line, (List<XGPSInfo>)gpsInfos, length);
                else
                    UpdateEntityCoord(ref line, (List<XGPSInfo>)null, length);
            }
            else if (shapeType == ZenroLor.ShapeType.Polygon)
            {
                XArea area1 = (XArea)entityCoord;
                if (gpsInfos != null)
                    UpdateEntityCoord(ref area1, (List<XGPSInfo>)gpsInfos, area, length);
                else
                    UpdateEntityCoord(ref area1, (List<XGPSInfo>)null, area, length);
            }
        }
        #endregion

        #region -- 打开layerFile ---
        /// <summary>
        /// 打开图层文件
        /// </summary>
        public void OpenFile(string savePath)
        {
            // Base name and auxFilePath are derived exactly as in CreateFile, and the field lists
            // start empty so the open routines can fill them.
            this.fileName = Path.GetFileNameWithoutExtension(savePath);
            this.auxFilePath = Path.Combine(Path.GetDirectoryName(savePath), fileName);

            fieldNames = new List<string>();
            fieldTypes = new List<FieldType>();
            fieldLengths = new List<int>();

            try
            {
                // The extension decides the mode without regard to case: .cmf opens read-only and
                // .shp opens read-write. Any other extension opens no storage, but the
                // field-prefix check still runs.
                string fileExe = Path.GetExtension(savePath).ToLower();
                if (fileExe == ".cmf")
                {
                    coordFileType = CoordFileType.ReadOnly;

                    OpenReadOnlyFile(savePath);

                }
                else if (fileExe == ".shp")
                {
                    coordFileType = CoordFileType.ReadWrite;

                    OpenLayer(savePath);
                }

                ValidateFieldPrefix();
            }
            catch
            {
                // Any exception while opening leaves the layer marked closed and is not passed to
                // the caller, so GetCoord and GetEntityMBR return early afterwards.
                isOpen = false;
            }

            // The entity list is created even when opening failed: an empty points list for point
            // layers, or a new list from NewMyType for the other kinds.
            if (shapeType == ShapeType.Point)
            {
                points = new List<XPoint>();
            }
            else
            {
                primaryEntities = NewMyType();
            }
        }
        #endregion
        #region -------- Get Coord From Start offset ----------
        /// <summary>
        /// 根据ShowBox 得到对象线数据
        /// </summary>
        public void GetCoord(EdgeBox showBox, System.Drawing.Rectangle screenBox)
        {
            // A closed layer draws nothing. Read-only layers go through UpdateViewExtent,
            // read-write layers through RefreshView, and any other file type only records the view
            // width.
            if (!isOpen)
                return;

            //取当前地图的宽度
            viewWidth = showBox.Width;

            //只读的文件(从图形文件中读数据)
            if (coordFileType == CoordFileType.ReadOnly)
            {
                UpdateViewExtent(showBox, screenBox);
                return;
            }
            //可读可写文件
            else if (coordFileType == CoordFileType.ReadWrite)
            {
                RefreshView(showBox, screenBox);
            }
        }
        #endregion

        public List<int> GetEntityIDsFromShowBox(EdgeBox showBox)
        {
            if (!isOpen)
                return null;

            //取当前地图的宽度
            viewWidth = showBox.Width;

            //可读可写文件（从空间索引中检索数据）
            if (coordFileType == CoordFileType.ReadWrite)
            {
                // Only read-write layers answer through the spatial index; read-only and closed
                // layers return null, so callers must handle a null list.
                return spatialIndex.FindEntityIds(showBox, shapeType);
            }

            return null;
        }

        #region -- GetEntityMBR ---

        /// <summary>
        /// 取某对象 的MBR
        /// </summary>
        public EdgeBox GetEntityMBR(int entityID)
        {
            // An id above entityCount, or a closed layer, gives an empty box without touching the
            // files.
            if (!isOpen || entityID > entityCount) return new EdgeBox();

            EdgeBox result = new EdgeBox();

            //只读文件
            if (coordFileType == CoordFileType.ReadOnly)
            {
                // In a read-only index file, the UInt32 at byte 100 gives the header length, and
                // the offset table follows it. For example, a header length of 120 and entity 3
                // read the data offset at byte 132.
                indexStream.Seek(100, SeekOrigin.Begin);
                uint headerLength = indexReader.ReadUInt32(); //文件表头的长度

                indexStream.Seek(headerLength + (entityID * 4), SeekOrigin.Begin);
                uint shpPos = indexReader.ReadUInt32();

                // The first 4 bytes of the data record are skipped. Lines and polygons then store
                // their box as Xmin, Ymin, Xmax, Ymax, and points store X and Y, which give a box
                // of zero size.
                dataStream.Seek(shpPos + 4, SeekOrigin.Begin);


                if (shapeType != ShapeType.Point)
                {
                    result.Xmin = dataReader.ReadDouble();
                    result.Ymin = dataReader.ReadDouble();
                    result.Xmax = dataReader.ReadDouble();
                    result.Ymax = dataReader.ReadDouble();
                }
                else
                {
                    double x = dataReader.ReadDouble();
                    double y = dataReader.ReadDouble();
                    result = new EdgeBox(x, y, x, y);
                }
            }

            //可读可写文件
            if (coordFileType == CoordFileType.ReadWrite)
            {
                if (shapeType == ShapeType.Point)
                {
                    // Point index records start after an 8-byte prefix and hold a state byte
                    // followed by a UInt32 data offset. State 0 yields an empty box, and state 2
                    // means the edited shape may be in bufferEntries.
                    indexStream.Seek(entityID * 5 + 8, SeekOrigin.Begin);
                    byte editType = indexReader.ReadByte();
                    if (editType == 0)
                        return new EdgeBox();
                    else if (editType == 2)
                    {
                        // With no matching buffer entry, the state is written back as 1. Position
                        // is moved back by one because ReadByte already advanced it, and the write
                        // leaves the stream just before the offset, so the read below still lines
                        // up.
                        if (bufferEntries == null || bufferEntries.Count == 0 || FindEntityIndex(entityID) < 0)
                        {
                            indexStream.Position -= 1;
                            indexWriter.Write((byte)1);
                        }
                        else
                            return GetEntityBound(entityID);
                    }

                    long coordOffset = indexReader.ReadUInt32();
                    // An offset of zero in the index record is resolved through the spatial index
                    // from the data file; if that also fails, the result is an empty box.
                    if (coordOffset <= 0)
                    {
                        coordOffset = spatialIndex.FindEntryOffset(entityID, dataReader);
                        if (coordOffset <= 0)
                            return new EdgeBox();
                    }

                    // As in the read-only layout, the data record begins with 4 bytes that are
                    // skipped before the X and Y doubles.
                    dataStream.Seek(coordOffset + 4, SeekOrigin.Begin);

                    XPoint point = new XPoint();
                    point.Coord.X = dataReader.ReadDouble();
                    point.Coord.Y = dataReader.ReadDouble();

                    result = new EdgeBox(point.Coord.X, point.Coord.Y, point.Coord.X, point.Coord.Y);

                    return result;
                }
                else if (shapeType == ShapeType.PolyLine || shapeType == ShapeType.Polygon)
                {
                    // Line and polygon index records are 53 bytes after the same 8-byte prefix, so
                    // entity 2 starts at byte 114. The state byte is handled the same way as for
                    // points.
                    indexStream.Seek(entityID * 53 + 8, SeekOrigin.Begin);
                    byte editType = indexReader.ReadByte();
                    if (editType == 0)
                        return new EdgeBox();
                    else if (editType == 2)
                    {
                        if (bufferEntries == null || bufferEntries.Count == 0 || FindEntityIndex(entityID) < 0)
                        {
                            indexStream.Position -= 1;
                            indexWriter.Write((byte)1);
                        }
                        else
                            return GetEntityBound(entityID);
                    }

                    // Past the state byte, 12 bytes are skipped before the four bounding-box
                    // doubles, so the box fills bytes 13 to 44 of the record.
                    indexStream.Position += 12;
                    result.Xmin = indexReader.ReadDouble();
                    result.Ymin = indexReader.ReadDouble();
                    result.Xmax = indexReader.ReadDouble();
                    result.Ymax = indexReader.ReadDouble();
                }

            }

            return result;
        }

        #endregion

        #region ---编辑 操作 --
        /// <summary>
        /// 编辑时 新的对象到buffer中
        /// </summary>
        public void BufferAddCoord(object newEntityCoord, List<string> properties, double area, double length)
        {
            // 新对象当即写入图层，编号为图层的计数（同 AddEntity）：计数与各实体表一起增加，重画时才不越界；
            // 只有坐标的修改（BufferUpdateCoord）留在缓冲中到 SaveBufferCoord
            AddEntityByUnknowShape(newEntityCoord, null, properties, area, length);
        }

        /// <summary>
        /// 编辑时 更新buffer中的对象
        /// </summary>
        public void BufferUpdateCoord(object newEntityCoord, int entityID, double area, double length)
        {
            //将state = 2 写入索引文件
            if (shapeType == ShapeType.Polygon || shapeType == ShapeType.PolyLine)
            {
                // The state byte is marked 2 before the buffer is changed. Until SaveBufferCoord
                // runs, GetEntityMBR takes this entity's bounds from the buffer instead of from
                // the files.
                indexStream.Seek(entityID * 53 + 8, SeekOrigin.Begin);
                indexWriter.Write((byte)2);
            }
            else
            {
                indexStream.Seek(entityID * 5 + 8, SeekOrigin.Begin);
                indexWriter.Write((byte)2);
            }

            // The buffer entry carries the object itself, its id, its area and length, and its
            // bounding box.
            BufferedEntity entry = new BufferedEntity();
            entry.Entity = newEntityCoord;
            entry.Index = entityID;
            entry.Area = area;
            entry.Length = length;
            // Only a match in the primary list or the points list sets this flag. A replacement in
            // the secondary or tertiary list alone still leads to an append to the primary list
            // below.
            bool found = false;
            if (this.shapeType == ShapeType.Polygon)
            {
                entry.Bounds = ((XArea)newEntityCoord).MBR;

                if (primaryEntities != null)
                {
                    for (int i = 0; i < primaryEntities.Count; i++)
                    {
                        if (((XArea)primaryEntities[i]).EntityID == entityID)
                        {
                            primaryEntities[i] = newEntityCoord;
                            found = true;
                            break;
                        }
                    }
                }

                if (secondaryEntities != null)
                {
                    for (int i = 0; i < secondaryEntities.Count; i++)
                    {
                        if (((XArea)secondaryEntities[i]).EntityID == entityID)
                        {
                            secondaryEntities[i] = newEntityCoord;
                            break;
                        }
                    }
                }

                if (tertiaryEntities != null)
                {
                    for (int i = 0; i < tertiaryEntities.Count; i++)
                    {
                        if (((XArea)tertiaryEntities[i]).EntityID == entityID)
                        {
                            tertiaryEntities[i] = newEntityCoord;
                            break;
                        }
                    }
                }
            }
            if (this.shapeType == ShapeType.PolyLine)
            {
                entry.Bounds = ((XLine)newEntityCoord).MBR;

                if (primaryEntities != null)
                {
                    for (int i = 0; i < primaryEntities.Count; i++)
                    {
                        if (((XLine)primaryEntities[i]).EntityID == entityID)
                        {
                            primaryEntities[i] = newEntityCoord;
                            found = true;
                            break;
                        }
                    }
                }

                if (secondaryEntities != null)
                {
                    for (int i = 0; i < secondaryEntities.Count; i++)
                    {
                        if (((XLine)secondaryEntities[i]).EntityID == entityID)
                        {
                            secondaryEntities[i] = newEntityCoord;
                            break;
                        }
                    }
                }

                if (tertiaryEntities != null)
                {
                    for (int i = 0; i < tertiaryEntities.Count; i++)
                    {
                        if (((XLine)tertiaryEntities[i]).EntityID == entityID)
                        {
                            tertiaryEntities[i] = newEntityCoord;
                            break;
                        }
                    }
                }
            }
            if (this.shapeType == ShapeType.Point)
            {
                XCoord coord = ((XPoint)newEntityCoord).Coord;

                // A point's buffered bounds are a box of zero size at its coordinate.
                entry.Bounds = new EdgeBox(coord.X, coord.Y, coord.X, coord.Y);

                if (this.points != null)
                {
                    for (int i = 0; i < points.Count; i++)
                    {
                        if (points[i].EntityID == entityID)
                        {
                            points[i] = (XPoint)newEntityCoord;
                            found = true;
                            break;
                        }
                    }
                }
            }

            // An entity missing from the loaded lists is added to the primary list, or to the point
            // list for a point layer, so it can be drawn before the layer is saved.
            if (!found)
            {
                if (this.shapeType == ShapeType.Point)
                    points.Add((XPoint)newEntityCoord);
                else
                    primaryEntities.Add(newEntityCoord);
            }

            // The steps below keep bufferEntries sorted by Index with at most one entry per id,
            // which the binary searches in GetEntityObject, GetEntityBound and FindEntityIndex
            // rely on. An id that is already present has its entry replaced.
            if (bufferEntries == null || bufferEntries.Count == 0)
            {
                bufferEntries.Add(entry);
                return;
            }

            if (bufferEntries.Count == 1)
            {
                if (bufferEntries[0].Index == entityID)
                {
                    bufferEntries[0] = entry;
                    return;
                }
                if (bufferEntries[0].Index < entityID)
                {
                    bufferEntries.Add(entry);
                    return;
                }
                if (bufferEntries[0].Index > entityID)
                {
                    bufferEntries.Insert(0, entry);
                    return;
                }
            }

            // Ids below the first entry or above the last are placed at the ends without
            // searching.
            if (bufferEntries[0].Index > entityID)
            {
                bufferEntries.Insert(0, entry);
                return;
            }

            if (bufferEntries[bufferEntries.Count - 1].Index < entityID)
            {
                bufferEntries.Add(entry);
                return;
            }

            // Each round checks both ends and the midpoint and then halves the range. When the id
            // is absent, sq ends at the insert position. For example, with ids [2,5,9] and id 7:
            // sq=1 (id 5), 7>5 gives iBottom=2 and sq=2, the loop ends, and 7 is inserted before
            // 9.
            int iTop = bufferEntries.Count - 1;
            int iBottom = 0;
            int sq = (iBottom + iTop) / 2;
            while (iBottom < iTop)
            {
                if (entityID == bufferEntries[iBottom].Index)
                {
                    bufferEntries[iBottom] = entry;
                    return;
                }
                if (entityID == bufferEntries[iTop].Index)
                {
                    bufferEntries[iTop] = entry;
                    return;
                }
                if (entityID == bufferEntries[sq].Index)
                {
                    bufferEntries[sq] = entry;
                    return;
                }

                if (entityID > bufferEntries[sq].Index)
                    iBottom = sq + 1;
                else
                    iTop = sq;

                sq = (iBottom + iTop) / 2;
            }

            bufferEntries.Insert(sq, entry);
        }

        //查找编辑列表中对应的对象
        private object GetEntityObject(int eID)
        {
            // Uses the same search as BufferUpdateCoord. An empty buffer gives iTop = -1, so the
            // loop is skipped and the result is null, as it is for any id not in the buffer.
            if (bufferEntries.Count == 1 && bufferEntries[0].Index == eID)
                return bufferEntries[0].Entity;

            int iTop = bufferEntries.Count - 1;
            int iBottom = 0;
            int sq = 0;

            while (iBottom < iTop)
            {
                if (eID == bufferEntries[iBottom].Index)
                    return bufferEntries[iBottom].Entity;

                if (eID == bufferEntries[iTop].Index)
                    return bufferEntries[iTop].Entity;

                sq = (iBottom + iTop) / 2;

                if (eID == bufferEntries[sq].Index)
                    return bufferEntries[sq].Entity;

                if (eID > bufferEntries[sq].Index)
                    iBottom = sq + 1;
                else
                    iTop = sq;
            }
            return null;
        }


        //查找编辑列表中对应的对象mbr
        private EdgeBox GetEntityBound(int eID)
        {
            // Same search as GetEntityObject, but it returns the buffered bounding box, or an
            // empty box when the id is not buffered.
            if (bufferEntries.Count == 1 && bufferEntries[0].Index == eID)
                return bufferEntries[0].Bounds;

            int iTop = bufferEntries.Count - 1;
            int iBottom = 0;
            int sq = 0;

            while (iBottom < iTop)
            {
                if (eID == bufferEntries[iBottom].Index)
                    return bufferEntries[iBottom].Bounds;

                if (eID == bufferEntries[iTop].Index)
                    return bufferEntries[iTop].Bounds;

                sq = (iBottom + iTop) / 2;

                if (eID == bufferEntries[sq].Index)
                    return bufferEntries[sq].Bounds;

                if (eID > bufferEntries[sq].Index)
                    iBottom = sq + 1;
                else
                    iTop = sq;
            }
            return new EdgeBox();
        }

        //按顺序取编辑列表中的对象
        private object GetEntityAt(int index)
        {
            // Reads by position in the sorted buffer, not by entity id; an out-of-range position
            // gives null.
            if (index < 0 || index > bufferEntries.Count - 1)
                return null;

            return bufferEntries[index].Entity;
        }

        /// <summary>
        /// 在buffer中根据ID取出顺序
        /// </summary>
        private int FindEntityIndex(int eid)
        {
            // Returns the buffer position for an id, or -1. Ids outside the first and last
            // buffered ids are rejected before the search starts, which GetEntityMBR uses to
            // decide whether state 2 is still backed by the buffer.
            if (bufferEntries == null || bufferEntries.Count == 0)
                return -1;

            if (bufferEntries.Count == 1 && bufferEntries[0].Index == eid)
                return 0;

            int iTop = bufferEntries.Count - 1;
            int iBottom = 0;
            int sq = 0;


            if (eid < bufferEntries[0].Index)
                return -1;

            if (eid > bufferEntries[iTop].Index)
                return -1;

            while (iBottom < iTop)
            {
                if (eid == bufferEntries[iBottom].Index)
                    return iBottom;

                if (eid == bufferEntries[iTop].Index)
                    return iTop;

                sq = (iBottom + iTop) / 2;

                if (eid == bufferEntries[sq].Index)
                    return sq;

                if (eid > bufferEntries[sq].Index)
                    iBottom = sq + 1;
                else
                    iTop = sq;
            }
            return -1;
        }

        /// <summary>
        /// 得到屏显范围内的实例
        /// </summary>
        /// <param name="screenRect">屏显范围</param>
        public IList GetThumbCoord(System.Drawing.Rectangle screenRect)
        {
            // One flag pair is made for every entity, deleted ones included, with both flags
            // false. The list is passed by reference to the spatial index search.
            List<EntityFlags> ceBox = new List<EntityFlags>(entityCount);
            int i;
            for (i = 0; i < entityCount; i++)
            {
                EntityFlags flags = new EntityFlags(false, false);
                flags.isSelected = false;
                flags.isHidden = false;
                ceBox.Add(flags);
            }

            // Entries are collected for the layer's stored extent, not the screen rectangle;
            // screenRect is used only when CollectShape turns each record into a shape in the
            // returned list.
            List<EdgeRecords.IndexRecord> records = spatialIndex.CollectEntries(extent, ref ceBox);
            IList result = NewMyType();

            foreach (var item in records)
                CollectShape(item, extent, screenRect, ref result);


            // The flag list is used only during this call and is cleared before returning.
            ceBox.Clear();

            return result;
        }
        #endregion

    }
}
