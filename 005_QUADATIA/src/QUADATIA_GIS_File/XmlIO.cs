/*
 * Loads the projection parameters once from the first .dam found in the data folder, then
 * processes each XML file twice in parallel. XmlRead supplies the attribute values, and an
 * XmlDocument supplies the record nodes in the same order, for the coordinates. Each record
 * becomes one point, converted from plane coordinates to geodetic coordinates, and all points are
 * written inside one layer transaction.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using QUADATIA.ComponentsForm;
using QUADATIA.CoordLib;
using QUADATIA.GIS;
using QUADATIA.XmlIO;
using ZenroLor;

namespace QUADATIA_GIS_File
{
    /// <summary>
    /// 导入 LORDALIO 的 XML 设备文件：每个文件在数据文件夹中生成一个可编辑的点图层（文件名.xrw），
    /// 每条记录一个点，属性为 XmlRead.GetNextEntity 的值（ID, DevType, NAME, Direction, State, WirePoleNO），依次填入图层的字段。
    /// 记录的第 3、4 个子节点（CoordX 东、CoordY 北）为数据文件夹中 .dam 所定坐标系的平面坐标，换成大地坐标（弧度）存入
    /// </summary>
    public class XmlIO
    {
        /// <summary>进度（0..100）与提示</summary>
        public delegate void UpdateStatedHandle(int state, string text);
        public event UpdateStatedHandle UpdateStated;

        /// <summary>每个 XML 文件在 dataFolder 中生成一个 .xrw 点图层，字段取自 ess</summary>
        public void ImportLORDALIOFiles(string[] xmlFiles, string dataFolder, XEssential ess)
        {
            //坐标系参数：数据文件夹中的 .dam
            string[] dams = Directory.GetFiles(dataFolder, "*.dam");
            ProjectionForm proj = new ProjectionForm(dams.Length > 0 ? dams[0] : "");
            QUADATIADatumPar datumPar = proj.DatumPar;
            QUADATIATempPar tempPar = proj.TempPar;
            proj.Dispose();

            foreach (string file in xmlFiles)
            {
                XmlRead xmlRead = new XmlRead();
                xmlRead.ReadLORDALIOXml(file);
                //与 GetNextEntity 同序的记录：各设备类型组的子节点
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched.
                doc.XmlResolver = null;
                doc.Load(file);
                List<XmlNode> records = new List<XmlNode>();
                foreach (XmlNode group in doc.DocumentElement.ChildNodes)
                    foreach (XmlNode record in group.ChildNodes) records.Add(record);

                VectorLayer vl = ess.CreateLayer(Path.Combine(dataFolder, Path.GetFileNameWithoutExtension(file) + ".xrw"), ShapeType.Point);
                vl.StartTransaction();
                List<string> values;
                for (int i = 0; (values = xmlRead.GetNextEntity()) != null; i++)
                {
                    // Invariant culture makes "." the decimal separator whatever the machine's
                    // locale.
                    double east = double.Parse(records[i].ChildNodes[2].InnerText, CultureInfo.InvariantCulture);
                    double north = double.Parse(records[i].ChildNodes[3].InnerText, CultureInfo.InvariantCulture);
                    double B = 0, L = 0, H = 0;
                    // The conversion takes north before east; the elevation is taken as 0.
                    Coord.xyhtoBLH(datumPar, tempPar, north, east, 0, ref B, ref L, ref H);
                    //属性按图层字段的次序：值之外的字段取图层的缺省值，字段之外的值不要
                    List<string> fieldValues = vl.CreateEmptyFieldValues();
                    // Example: with 3 fields and 6 values, only the first 3 values are stored.
                    // With 6 fields and 3 values, the last 3 fields keep their defaults.
                    for (int f = 0; f < fieldValues.Count && f < values.Count; f++) fieldValues[f] = values[f];
                    vl.AddEntity(new XPoint(B, L, (float)H), new XGPSInfo(), fieldValues);
                    // Example: the 5th of 20 entities reports 25.
                    if (UpdateStated != null) UpdateStated((i + 1) * 100 / xmlRead.AllEntities, "正在导入: " + Path.GetFileName(file));
                }
                // The transaction is ended before Close, so the added points are committed before
                // the layer is released.
                vl.EndTransaction();
                vl.Close();
            }
        }
    }
}
