/*
 * Matches the GPS-tagged entities of an xrw vector layer against records of a text track file by
 * date and time, then writes a copy of the layer whose coordinates come from the matched records.
 * LoadHighFile indexes the track file into shared static state, and LoadXRWFile collects each
 * entity's GPS date and time, per point or per vertex. Update stores the matched record index for
 * each one. Save then walks the entities, and its CreateNew helpers each take one entity's lines
 * from GetNextCoord, which reads the matched record or falls back to the layer's own coordinate.
 * The calls must come in that order; Close releases the layer and the track reader.
 */
using System;
using System.Collections.Generic;
using System.Text;
using QUADATIA.GIS;
using QUADATIA.CoordLib;
using ZenroLor;
using System.IO;
using System.Collections;

namespace TelteDex
{
    /// <summary>
    /// Holds one open xrw layer plus a read cursor over its entities; the track-file index, the
    /// conversion parameters and the date range are static, so every instance shares the last track
    /// file loaded.
    /// </summary>
    class XRWFileManager
    {
        /// <summary>
        /// Opened lazily by the first GetNextCoord call on the path kept from LoadHighFile, and
        /// kept open for random seeks until Close.
        /// </summary>
        private System.IO.FileStream txtFS;
        private System.IO.BinaryReader txtBR;

        private VectorLayer vectorLayer = null;

        /// <summary>
        /// Holds either List&lt;XrwPointInfo&gt; or List&lt;XrwLAInfo&gt;, chosen by the layer's
        /// shape type; Update and GetNextCoord cast it back to the matching type.
        /// </summary>
        private IList liEntityInfors;
        /// <summary>
        /// Scratch bounding box passed when reading a point's coordinate, where no stored MBR is
        /// needed.
        /// </summary>
        private EdgeBox tmpMBR = new EdgeBox();
        public string XrwFileName = "";

        /// <summary>
        /// Index of the next entry GetNextCoord will return; it wraps back to 0 after the last one,
        /// and Save resets it so its entity loop and this cursor advance together.
        /// </summary>
        private int returnID;
        /// <summary>
        /// Counts every coordinate line parsed by the CreateNew helpers; nothing here resets it.
        /// </summary>
        private int startIndex;
        private string filePath = "";

        /// <summary>
        /// Datum and projection parameters used for every coordinate conversion and for the area
        /// and length measures; they are static, so they must be set before Save.
        /// </summary>
        public static QUADATIADatumPar datumPar = new QUADATIADatumPar();
        public static QUADATIATempPar tmpPar = new QUADATIATempPar();

        /// <summary>
        /// Date bounds filled in by GetTxtFiles while loading the track file, then handed to every
        /// FindMatchTime call.
        /// </summary>
        static int minDate = 0;
        static int maxDate = 0;

        /// <summary>
        /// One entry per track-file record; each entry's Address is the byte offset that
        /// GetNextCoord seeks to.
        /// </summary>
        public static List<TxtInfo> liTxtInfos = new List<TxtInfo>();

        private static string txtFilePath = "";

        /// <summary>
        /// 加载轨迹文件
        /// </summary>
        /// <param name="txtFile"></param>
        /// <returns></returns>
        public static bool LoadHighFile(string txtFile)
        {
            // The path is kept so that GetNextCoord can reopen the same file later for byte-offset
            // reads.
            txtFilePath = txtFile;
            FileStream fs = new FileStream(txtFile, FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(fs, Encoding.Default, false);

            // Cleared first so that loading a second track file replaces the index instead of
            // appending to it.
            liTxtInfos.Clear();
            bool ok = LineFileManager.GetTxtFiles(sr, liTxtInfos, ref minDate, ref maxDate);
            sr.Close();
            fs.Close();
            return ok;
        }

        /// <summary>
        /// 加载.xrw文件
        /// </summary>
        /// <param name="xrwPath"></param>
        public void LoadXRWFile(string xrwPath)
        {
            // Kept so that Save can name the new file after the source layer.
            filePath = xrwPath;
            XrwFileName = Path.GetFileNameWithoutExtension(xrwPath);
            vectorLayer = new VectorLayer();
            vectorLayer.OpenFile(xrwPath);

            // Points keep one date and time per entity; lines and areas keep one per vertex.
            if (vectorLayer.ShapeType == ShapeType.Point || vectorLayer.ShapeType == ShapeType.PointZ)
            {
                liEntityInfors = new List<XrwPointInfo>();
            }
            else
            {
                liEntityInfors = new List<XrwLAInfo>();
            }
            
            uint address = 0;
            uint eLen = 0;
            EdgeBox edgeBox;
            for (int i = 0; i < vectorLayer.EntitesCounts; i++)
            {
                edgeBox = new EdgeBox();
                // Entities whose info can't be read get no entry, so the entry list can be shorter
                // than EntitesCounts.
                if (vectorLayer.GetEntityInfo(i, ref address, ref eLen, ref edgeBox))
                {
                    // Only the first GPS record is used, since a point entity has a single
                    // position.
                    if (vectorLayer.ShapeType == ShapeType.Point)
                    {
                        XrwPointInfo pInfo = new XrwPointInfo();
                        List<XGPSInfo> liGPSInfos = vectorLayer.GetGPSInfor(i);
                        pInfo.Address = (int)address;
                        pInfo.EntityID = i;
                        pInfo.GPSDate = liGPSInfos[0].GPSData;
                        pInfo.GPSTime = liGPSInfos[0].GPSTime;
                        liEntityInfors.Add(pInfo);
                    }
                    else if (vectorLayer.ShapeType == ShapeType.Line
                        || vectorLayer.ShapeType == ShapeType.Area)
                    {
                        //GPS日期时间,轨迹文件索引,EntityID,address,length,MapDatas

                        List<XGPSInfo> liGPSInfos = vectorLayer.GetGPSInfor(i);
                        // A line or area without GPS records is skipped, which also shortens the
                        // entry list.
                        if (liGPSInfos != null)
                        {
                            XrwLAInfo la = new XrwLAInfo();
                            la.entityID = i;
                            la.Address = address;
                            la.Length = eLen;
                            la.MBR = edgeBox;

                            XrwCoordInfo cInfo;
                            // Vertex entries keep the order of the GPS records, and GetNextCoord
                            // pairs them with coordinates by that position.
                            foreach (XGPSInfo info in liGPSInfos)
                            {
                                cInfo = new XrwCoordInfo();
                                cInfo.GPSDate = info.GPSData;
                                cInfo.GPSTime = info.GPSTime;
                                la.Points.Add(cInfo);
                            }
                            liEntityInfors.Add(la);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 更新时间索引信息
        /// </summary>
        public void Update(int allowTime)
        {
            // Each stored TxtIndex is whatever FindMatchTime returns for that date and time within
            // allowTime; GetNextCoord treats a negative value as no match.
            if (vectorLayer.ShapeType == ShapeType.Point)
            {
                List<XrwPointInfo> liPoints = liEntityInfors as List<XrwPointInfo>;
                for (int i = 0; i < liPoints.Count; i++)
                {
                    liPoints[i].TxtIndex = LineFileManager.FindMatchTime(liTxtInfos, liPoints[i].GPSDate, liPoints[i].GPSTime, allowTime, minDate, maxDate);
                }
            }
            else if (vectorLayer.ShapeType == ShapeType.Line || vectorLayer.ShapeType == ShapeType.Area)
            {
                for (int i = 0; i < liEntityInfors.Count; i++)
                {
                    List<XrwCoordInfo> liPs = (liEntityInfors[i] as XrwLAInfo).Points;
                    for (int j = 0; j < liPs.Count; j++)
                    {
                        liPs[j].TxtIndex = LineFileManager.FindMatchTime(liTxtInfos, liPs[j].GPSDate, liPs[j].GPSTime, allowTime, minDate, maxDate);
                    }
                }
            }
        }

        /// <summary>
        /// 获取下一个坐标字符串
        /// </summary>
        /// <returns></returns>
        public List<string> GetNextCoord()
        {
            // Returns one comma-separated line per point or vertex of the next entity, or an empty
            // list once the cursor passes the end, after resetting it to 0 for the next pass.
            List<string> returnValues = new List<string>();
            if (txtFS == null)
            {
                txtFS = new System.IO.FileStream(txtFilePath, FileMode.Open, FileAccess.Read);
                txtBR = new BinaryReader(txtFS, Encoding.Default);
            }


            XPoint xpoint;
            XPoint gpsConvertPoint;
            // Every line carries entity ID, date, time, longitude, latitude and height in degrees,
            // then plane X, Y and H; the CreateNew helpers read fields 3 to 8 by position.
            if (vectorLayer.ShapeType == ShapeType.Point)
            {
                xpoint = new XPoint();
                if (returnID < liEntityInfors.Count)
                {
                    gpsConvertPoint = new XPoint();
                    XrwPointInfo pInfo = (XrwPointInfo)liEntityInfors[returnID];
                    gpsConvertPoint.EntityID = pInfo.EntityID;
                    // Reads up to 200 bytes from the record's offset; GetString stops at the first
                    // carriage return, so a longer record would be cut off.
                    byte[] buffers = new byte[1];
                    if (pInfo.TxtIndex >= 0)
                    {
                        txtFS.Seek(liTxtInfos[pInfo.TxtIndex].Address, SeekOrigin.Begin);
                        buffers = txtBR.ReadBytes(200);
                    }
                    else
                    {
                        //轨迹文件没有时间匹配的点：读xrw里的GPS坐标
                        gpsConvertPoint = (XPoint)vectorLayer.GetCoord(pInfo.EntityID, (uint)pInfo.Address, 24, tmpMBR);
                        xpoint = (XPoint)(MyConvertion.CoorConvert2xyh(datumPar, tmpPar, gpsConvertPoint, ShapeType.Point));
                        gpsConvertPoint = (XPoint)MyConvertion.CoorConvert2Degree(datumPar, tmpPar, gpsConvertPoint, ShapeType.Point, true, FenDaiStyle.None);
                    }

                    string str = "";
                    if (pInfo.TxtIndex >= 0)
                        str = GetString(buffers, pInfo.EntityID, pInfo.TxtIndex);
                    else
                    {
                        str += gpsConvertPoint.EntityID.ToString() + ",";
                        str += pInfo.GPSDate + ",";
                        str += pInfo.GPSTime + ",";
                        str += gpsConvertPoint.Coord.X + ",";
                        str += gpsConvertPoint.Coord.Y + ",";
                        str += gpsConvertPoint.Coord.H + ",";
                        str += xpoint.Coord.X + ",";
                        str += xpoint.Coord.Y + ",";
                        str += xpoint.Coord.H + ",";
                    }
                    returnValues.Add(str);
                    returnID++;
                }
                else
                {
                    returnID = 0;
                    return new List<string>();
                }
            }
            else if (vectorLayer.ShapeType == ShapeType.Line)
            {
                if (returnID < liEntityInfors.Count)
                {
                    XrwLAInfo la = (XrwLAInfo)liEntityInfors[returnID];

                    // The whole geometry is read once per entity and converted both ways; liCoords
                    // and liNcoords are indexed by the same vertex position id as la.Points.
                    XLine gpsLine = (XLine)vectorLayer.GetCoord(la.entityID, la.Address, la.Length, la.MBR);
                    XLine xLine = (XLine)MyConvertion.CoorConvert2xyh(datumPar, tmpPar, gpsLine, ShapeType.Line);
                    gpsLine = (XLine)MyConvertion.CoorConvert2Degree(datumPar, tmpPar, gpsLine, ShapeType.Line, true, FenDaiStyle.None);
                    List<XCoord> liCoords = GetCoords(gpsLine);
                    List<XCoord> liNcoords = GetCoords(xLine);
                    int id = 0;
                    foreach (XrwCoordInfo info in la.Points)
                    {
                        byte[] buffers = new byte[1];
                        string str = "";
                        // Only indexes above zero are read from the track file here; any other
                        // value falls back to the coordinates read from the layer.
                        if (info.TxtIndex > 0)//已匹配到轨迹文件里的记录
                        {
                            txtFS.Seek(liTxtInfos[info.TxtIndex].Address, SeekOrigin.Begin);
                            buffers = txtBR.ReadBytes(200);
                            str = GetString(buffers, la.entityID, info.TxtIndex);
                        }
                        else//此时刻却GPS点,取xrw里的GPS坐标
                        {
                            str += la.entityID.ToString() + ",";
                            str += info.GPSDate + ",";
                            // The fallback line has nine fields ending in a comma, one fewer than
                            // GetString builds, but fields 3 to 8 hold the same kinds of value.
                            str += info.GPSTime + ",";
                            str += liCoords[id].X + ",";
                            str += liCoords[id].Y + ",";
                            str += liCoords[id].H + ",";
                            str += liNcoords[id].X + ",";
                            str += liNcoords[id].Y + ",";
                            str += liNcoords[id].H + ",";
                        }
                        returnValues.Add(str);
                        id++;
                    }
                    returnID++;
                }
                else
                {
                    returnID = 0;
                    return new List<string>();
                }
            }
            else if (vectorLayer.ShapeType == ShapeType.Area)
                if (returnID < liEntityInfors.Count)
                {
                    XrwLAInfo la = (XrwLAInfo)liEntityInfors[returnID];

                    // Same flow as the line branch, with vertices taken from GetCoords(XArea),
                    // where ring closing points are left out.
                    XArea gpsArea = (XArea)vectorLayer.GetCoord(la.entityID, la.Address, la.Length, la.MBR);
                    XArea xArea = (XArea)MyConvertion.CoorConvert2xyh(datumPar, tmpPar, gpsArea, ShapeType.Area);
                    gpsArea = (XArea)MyConvertion.CoorConvert2Degree(datumPar, tmpPar, gpsArea, ShapeType.Area, true, FenDaiStyle.None);
                    List<XCoord> liCoords = GetCoords(gpsArea);
                    List<XCoord> liNcoords = GetCoords(xArea);
                    int id = 0;

                    foreach (XrwCoordInfo info in la.Points)
                    {
                        byte[] buffers = new byte[1];
                        string str = "";
                        if (info.TxtIndex > 0)
                        {
                            txtFS.Seek(liTxtInfos[info.TxtIndex].Address, SeekOrigin.Begin);
                            buffers = txtBR.ReadBytes(200);
                            str = GetString(buffers, la.entityID, info.TxtIndex);
                        }
                        else
                        {
                            str += la.entityID.ToString() + ",";
                            str += info.GPSDate + ",";
                            str += info.GPSTime + ",";
                            str += liCoords[id].X + ",";
                            str += liCoords[id].Y + ",";
                            str += liCoords[id].H + ",";
                            str += liNcoords[id].X + ",";
                            str += liNcoords[id].Y + ",";
                            str += liNcoords[id].H + ",";
                        }
                        returnValues.Add(str);
                        id++;
                    }
                    returnID++;
                }
                else
                {
                    returnID = 0;
                    return new List<string>();
                }
            return returnValues;
        }

        /// <summary>
        /// Concatenates every part's points in part order, keeping each part's full point list.
        /// </summary>
        private List<XCoord> GetCoords(XLine theLine)
        {
            List<XCoord> liCoords = new List<XCoord>();
            foreach (XPart part in theLine.Parts)
            {
                liCoords.AddRange(part.Points);
            }
            return liCoords;
        }

        /// <summary>
        /// 返回所有点坐标
        /// </summary>
        /// <param name="theArea"></param>
        /// <returns></returns>
        private List<XCoord> GetCoords(XArea theArea)
        {
            List<XCoord> liCoords = new List<XCoord>();
            foreach (XIsland island in theArea.Islands)
            {
                liCoords.AddRange(island.OutRing);
                liCoords.RemoveAt(liCoords.Count - 1);

                foreach(XPart part in island.InRings)
                {
                    liCoords.AddRange(part.Points);
                    liCoords.RemoveAt(liCoords.Count - 1);
                }
            }
            return liCoords;
        }

        /// <summary>
        /// 拼接要xrw字段值
        /// </summary>
        /// <param name="buffers"></param>
        /// <param name="entityID"></param>
        /// <param name="txtIndex"></param>
        /// <returns></returns>
        private string GetString(byte[] buffers, int entityID, int txtIndex)
        {
            string str = "";
            int i = 0;
            // Bytes are copied one by one as single-byte chars up to the carriage return or the end
            // of the buffer.
            while (i < buffers.Length && buffers[i] != 0x0D)
            {
                // Each byte becomes the char with the same code, so only single-byte text reads as
                // intended.
                str += (char)buffers[i++];
            }
            string[] items = str.Split(',');
            // The record's first field is replaced, so the output line carries the layer's entity
            // ID.
            items[0] = entityID.ToString();
            // Integer division drops the last two digits, so "123456" becomes "1234"; a field that
            // doesn't parse throws a FormatException.
            items[2] = (int.Parse(items[2]) / 100) + "";

            if (txtIndex >= 0)
            {
                // Items 3 and 4 end in a hemisphere letter, which is removed. Anything but E makes
                // the longitude negative, and anything but N makes the latitude negative. "
                // 116.3E" becomes "116.3" and "39.9S" becomes "-39.9".
                items[3] = items[3].Trim(' ');
                string tmpWE = items[3].Substring(items[3].Length - 1);
                items[3] = items[3].Remove(items[3].Length - 1);
                if (tmpWE != "E")
                    items[3] = "-" + items[3];

                items[4] = items[4].Trim(' ');
                tmpWE = items[4].Substring(items[4].Length - 1);
                items[4] = items[4].Remove(items[4].Length - 1);
                if (tmpWE != "N")
                    items[4] = "-" + items[4];
            }

            str = "";
            // The record must hold at least ten fields; any field past the tenth is dropped.
            for (int j = 0; j < 10; j++)
            {
                str += items[j].Trim(' ') + ",";
            }
            return str;
        }

        /// <summary>
        /// 保存文件
        /// </summary>
        public void Save(string savePath)
        {
            // Rewinding the cursor lines up entity i of the loop below with the i-th entry that
            // GetNextCoord returns, as long as every entity got an entry in LoadXRWFile.
            returnID = 0;
            string newFile = Path.Combine(savePath, Path.GetFileNameWithoutExtension(filePath));
            VectorLayer newLayer = new VectorLayer();
            // The new layer has the same shape type and attribute fields as the source and takes
            // the source file name without its extension under savePath.
            newLayer.CreateFile(newFile, vectorLayer.ShapeType, CoordFileType.XG, new EdgeBox(), vectorLayer.FieldName,
                                                vectorLayer.FieldTypes, vectorLayer.FieldLens);

            object coordObj = new object();
            List<string> strCoords = new List<string>();
            string[] values = new string[1];
            List<XGPSInfo> liGPSInfors = new List<XGPSInfo>();
            // All entities are added inside one transaction, which is ended before Close.
            newLayer.StartTransaction();

            double tmpArea = 0;
            double tmpLen = 0;

            for (int i = 0; i < vectorLayer.EntitesCounts; i++)
            {
                coordObj = vectorLayer.GetCoord(i);
                values = vectorLayer.GetPropertyFormID(i, false);
                liGPSInfors = vectorLayer.GetGPSInfor(i);

                strCoords.Clear();
                strCoords.AddRange(values);

                if (vectorLayer.ShapeType == ShapeType.Point)
                {
                    // The CreateNew helpers overwrite the coordinates of coordObj in place, so the
                    // entity written next carries the track-file positions.
                    CreateNewPoint(i, (XPoint)coordObj);
                    newLayer.AddEntity((XPoint)coordObj, liGPSInfors[0], strCoords);
                }
                else if (vectorLayer.ShapeType == ShapeType.Area)
                {
                    CreateNewArea(i, (XArea)coordObj, ref tmpArea, ref tmpLen);
                    newLayer.AddEntity((XArea)coordObj, liGPSInfors, strCoords, tmpArea, tmpLen);
                }
                else if (vectorLayer.ShapeType == ShapeType.Line)
                {
                    CreateNewLine(i, (XLine)coordObj, ref tmpLen);
                    newLayer.AddEntity((XLine)coordObj, liGPSInfors, strCoords, tmpLen);
                }
            }

            newLayer.EndTransaction();
            newLayer.Close();
        }

        /// <summary>
        /// Consumes the next entity from GetNextCoord and replaces every ring vertex of theArea
        /// with its longitude, latitude and height. It also builds a plane-coordinate copy, which
        /// yields the area and the perimeter.
        /// </summary>
        private void CreateNewArea(int entityID, XArea theArea, ref double area, ref double length)
        {
            int pCount = 0;
            foreach (XIsland island in theArea.Islands)
            {
                // The capacity leaves out each ring's closing point, matching the one line per
                // vertex that GetCoords(XArea) produces.
                pCount += island.OutRing.Count - 1;//去除闭合点

                foreach(XPart part in island.InRings)
                {
                    pCount += part.Points.Count - 1;//去除闭合点
                }
            }

            List<XCoord> liCoords = new List<XCoord>(pCount);
            List<XCoord> liNcoords = new List<XCoord>(pCount);

            int i = 0;

            //map info：整理出改正后要替换的硕大坐标数组
            List<string> cs = GetNextCoord();
            i = 0;
            foreach (string item in cs)
            {
                string[] tmp = item.Split(',');
                //item: EntityID,轨迹文件EntityID,时间,X-Lon(度),Y-Lat(度),H-H(米),X-X(米),Y-Y(米),Z-Z(米)
                XCoord tmpCoord;
                tmpCoord = new XCoord();
                // Degrees are converted to radians, so 180 becomes π; the plane fields 6 to 8 are
                // copied unchanged.
                tmpCoord.X = double.Parse(tmp[3]) / 180 * Math.PI;
                tmpCoord.Y = double.Parse(tmp[4]) / 180 * Math.PI;
                tmpCoord.H = float.Parse(tmp[5]);
                liCoords.Add(tmpCoord);

                tmpCoord = new XCoord();
                tmpCoord.X = double.Parse(tmp[6]);
                tmpCoord.Y = double.Parse(tmp[7]);
                tmpCoord.H = float.Parse(tmp[8]);
                liNcoords.Add(tmpCoord);
                startIndex++;
            }

            XArea NewArea = new XArea();
            i = 0;
            for (int num = 0; num < theArea.Islands.Count; num++)
            {
                XIsland island = theArea.Islands[num];
                XIsland newIsland = new XIsland();
                newIsland.OutRing = new List<XCoord>(island.OutRing.Count);
                // The shared index i runs through outer and inner rings in the GetCoords order;
                // each ring's closing point is then set back to its first point, so the ring stays
                // closed.
                for (int j = 0; j < island.OutRing.Count - 1; j++)
                {
                    newIsland.OutRing.Add(liNcoords[i]);
                    island.OutRing[j] = (liCoords[i++]);
                }
                island.OutRing[island.OutRing.Count - 1] = island.OutRing[0];
                newIsland.OutRing.Add(newIsland.OutRing[0]);

                for (int j = 0; j < island.InRings.Count; j++)
                {
                    XPart pt = island.InRings[j];
                    XPart newPart = new XPart();
                    newPart.Points = new List<XCoord>(pt.Points.Count);
                    for (int k = 0; k < pt.Points.Count - 1; k++)
                    {
                        newPart.Points.Add(liNcoords[i]);
                        pt.Points[k] = (liCoords[i++]);
                    }
                    pt.Points[pt.Points.Count - 1] = pt.Points[0];
                    newPart.Points.Add(newPart.Points[0]);
                    // Bounding boxes are recomputed because the vertices they were built from have
                    // just been replaced.
                    pt.GetMBR();
                    newIsland.InRings.Add(newPart);
                }
                island.GetMBR();

                NewArea.Islands.Add(newIsland);
            }
            // Area and perimeter come from the plane copy using the datum's projection settings,
            // rounded to three decimals.
            area = Math.Round(VectorLayer.GetAreaArea(ref NewArea,
                    datumPar.PPs.bAdd, datumPar.PPs.Add, datumPar.ProjModel), 3);
            length = Math.Round(VectorLayer.GetAreaLength(ref NewArea,
                    datumPar.PPs.bAdd, datumPar.PPs.Add, datumPar.ProjModel), 3);
        }

        /// <summary>
        /// Same as CreateNewArea for a line: each part keeps its full point list, since lines have
        /// no closing point, and the length comes from the plane copy.
        /// </summary>
        private void CreateNewLine(int entityID, XLine theLine, ref double length)
        {
            int pCount = 0;
            foreach (XPart part in theLine.Parts)
            {
                pCount += part.Points.Count;
            }

            List<XCoord> liCoords = new List<XCoord>(pCount);
            List<XCoord> liNcoords = new List<XCoord>(pCount);
            XLine NewALine = new XLine();

            int i = 0;

            //map info：整理出改正后要替换的硕大坐标数组
            List<string> cs = GetNextCoord();
            i = 0;
            foreach (string item in cs)
            {
                string[] tmp = item.Split(',');
                XCoord tmpCoord;

                tmpCoord = new XCoord();
                tmpCoord.X = double.Parse(tmp[3]) / 180 * Math.PI;
                tmpCoord.Y = double.Parse(tmp[4]) / 180 * Math.PI;
                tmpCoord.H = float.Parse(tmp[5]);
                liCoords.Add(tmpCoord);

                tmpCoord = new XCoord();
                tmpCoord.X = double.Parse(tmp[6]);
                tmpCoord.Y = double.Parse(tmp[7]);
                tmpCoord.H = float.Parse(tmp[8]);
                liNcoords.Add(tmpCoord);
                startIndex++;
            }

            i = 0;
            for (int num = 0; num < theLine.Parts.Count; num++)
            {
                XPart part = theLine.Parts[num];
                XPart newPart = new XPart();
                newPart.Points = new List<XCoord>(part.Points.Count);
                for (int k = 0; k < part.Points.Count; k++)
                {
                    newPart.Points.Add(liNcoords[i]);
                    part.Points[k] = (liCoords[i++]);
                }
                part.GetMBR();
                NewALine.Parts.Add(newPart);
            }

            length = Math.Round(VectorLayer.GetLineLength(ref NewALine,
                    datumPar.PPs.bAdd, datumPar.PPs.Add, datumPar.ProjModel), 3);
        }

        /// <summary>
        /// Takes only the first line for the next entity and writes its longitude and latitude in
        /// radians, and its height, into the point in place; the plane fields aren't used.
        /// </summary>
        private void CreateNewPoint(int entityID, XPoint thePoint)
        {
            string[] tmp = GetNextCoord()[0].Split(',');
            thePoint.Coord.X = double.Parse(tmp[3]) / 180 * Math.PI;
            thePoint.Coord.Y = double.Parse(tmp[4]) / 180 * Math.PI;
            thePoint.Coord.H = float.Parse(tmp[5]);
        }

        /// <summary>
        /// 关闭文件
        /// </summary>
        public void Close()
        {
            // txtBR and txtFS exist only after GetNextCoord has run, such as during Save.
            vectorLayer.Close();
            txtBR.Close();
            txtFS.Close();
        }
    }
}
