/*
 * Keeps, per map window, the rovers with their received fixes and matching screen points, and
 * applies rover entity edits to a vector layer. Registering a rover loads the datum and ellipsoid
 * parameters once per project folder. Those parameters feed MyConvertion.Measure whenever an
 * entity is added or updated. Rover data is read and changed only while m_Rovers is locked,
 * because incoming events and painting share it. A map from rover/layer/entity keys to layer
 * entity numbers lets later updates and deletes reach the entities a rover created.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using QUADATIA.CoordLib;
using ZenroLor;

namespace QUADATIA.GIS.Net
{
    /// <summary>
    /// 一个地图窗口收到的流动站数据：各流动站的轨迹（B、L 弧度，与图层坐标相同）与屏幕点，
    /// 以及把流动站的实体变化写进图层
    /// </summary>
    public class DueNetReceivedData
    {
        //流动站状态：在线、已退出工程、已断开
        private static readonly string[] StateTexts = { "在线", "已退出工程", "已断开" };

        /// <summary>
        /// State indexes StateTexts (0 online, 1 left the project, 2 disconnected). Track and
        /// ScreenPoints always grow together, so their indices match.
        /// </summary>
        private class NetRover
        {
            public string Name;
            public int State;
            public List<XGPSCoord> Track = new List<XGPSCoord>();
            public List<Point> ScreenPoints = new List<Point>();
            //最后一个定位的序号
            public long LastFix;

            public string StateName
            {
                get { return Name + "(" + StateTexts[State] + ")"; }
            }
        }

        private List<NetRover> m_Rovers = new List<NetRover>();
        private string m_PrjPath = null;
        private QUADATIADatumPar m_DatumPar;
        private QUADATIATempPar m_TempPar;
        private CoordConvertParams m_CParams;
        /// <summary>
        /// One counter is shared by all rovers; each fix takes the next value, so LastFix orders
        /// fixes across rovers.
        /// </summary>
        private long m_Fixes = 0;
        //流动站的实体号 → 图层中的实体号（流动站新增的实体在图层中另编号）
        private Dictionary<string, int> m_EntityIDs = new Dictionary<string, int>();

        /// <summary>
        /// 登记一个流动站；工程数据文件夹中的 .dam 用来算流动站实体的面积和长度（没有时为缺省参数）
        /// </summary>
        public void AddReceivedRover(string rover, string prjPath, CoordConvertParams cParams, EdgeBox showBox)
        {
            // Parameters are reloaded only when the project folder changes; m_PrjPath starts as
            // null, so the first registration always loads them.
            if (prjPath != m_PrjPath)
            {
                //椭球表随程序放在程序集旁边
                m_TempPar = new QUADATIATempPar();
                m_TempPar.pEllipser = DatumReader.ReadEllipses(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Ellipse.csv"));
                string[] dams = Directory.Exists(prjPath) ? Directory.GetFiles(prjPath, "*.dam") : new string[0];
                bool ok = false;
                // When the folder has several .dam files, the first one GetFiles returns is used.
                m_DatumPar = dams.Length > 0 ? DatumReader.ReadDatumPar(dams[0], ref ok, prjPath) : new QUADATIADatumPar();
                m_PrjPath = prjPath;
            }
            // These newest view parameters convert every later fix to the screen.
            m_CParams = cParams;
            lock (m_Rovers)
            {
                NetRover r = Find(rover);
                if (r == null)
                {
                    r = new NetRover();
                    r.Name = rover;
                    m_Rovers.Add(r);
                }
                // Registering an existing rover again puts it back online and keeps its track.
                r.State = 0;
            }
        }

        /// <summary>定位加入流动站的轨迹，并算出屏幕点</summary>
        public void AddGPSCoordInfo(MyReceivedGPSCoordArg arg)
        {
            lock (m_Rovers)
            {
                NetRover r = Find(arg.RoverName);
                // Fixes from rovers that are not registered are dropped.
                if (r == null) return;
                r.Track.Add(arg.GPSCoord);
                r.ScreenPoints.Add(VectorLayer.ClientToScreen(m_CParams, arg.GPSCoord.X, arg.GPSCoord.Y));
                r.LastFix = ++m_Fixes;
            }
        }

        /// <summary>画各流动站：轨迹、位置（按状态着色）和名称</summary>
        public void Show(Graphics g, Rectangle client)
        {
            lock (m_Rovers)
            {
                using (Pen trackPen = new Pen(Color.Blue, 2))
                using (Font font = new Font(FontFamily.GenericSansSerif, 9f))
                {
                    foreach (NetRover r in m_Rovers)
                    {
                        if (r.ScreenPoints.Count == 0) continue;
                        // DrawLines needs at least two points, so a single fix shows only the
                        // marker.
                        if (r.ScreenPoints.Count > 1) g.DrawLines(trackPen, r.ScreenPoints.ToArray());
                        Point p = r.ScreenPoints[r.ScreenPoints.Count - 1];
                        Color color = r.State == 0 ? Color.Red : (r.State == 1 ? Color.Orange : Color.Gray);
                        using (SolidBrush brush = new SolidBrush(color))
                        {
                            // A 12-pixel disc centred on the last fix, with the label starting 8
                            // pixels to its right.
                            g.FillEllipse(brush, p.X - 6, p.Y - 6, 12, 12);
                            g.DrawString(r.StateName, font, brush, p.X + 8, p.Y - 8);
                        }
                        g.DrawEllipse(Pens.Black, p.X - 6, p.Y - 6, 12, 12);
                    }
                }
            }
        }

        /// <summary>视图变化后重算屏幕点</summary>
        public void ReCalculateGPSCoord(CoordConvertParams cParams, EdgeBox showBox)
        {
            m_CParams = cParams;
            lock (m_Rovers)
            {
                // Indexing ScreenPoints by the track index relies on both lists having the same
                // length.
                foreach (NetRover r in m_Rovers)
                    for (int i = 0; i < r.Track.Count; i++)
                        r.ScreenPoints[i] = VectorLayer.ClientToScreen(cParams, r.Track[i].X, r.Track[i].Y);
            }
        }

        /// <summary>流动站的最新位置（B、L 弧度，即图上坐标）；name 为流动站名或带状态的名称，"" 为任一流动站的最新位置；没有时为 null</summary>
        public XCoord GetLastCoord(string name)
        {
            lock (m_Rovers)
            {
                NetRover last = null;
                foreach (NetRover r in m_Rovers)
                {
                    if (name != "" && name != r.Name && name != r.StateName) continue;
                    // The highest LastFix wins. If A's last fix is numbered 3 and B's is numbered
                    // 5, an empty name returns B's last point. Rovers without fixes are skipped.
                    if (r.Track.Count > 0 && (last == null || r.LastFix > last.LastFix)) last = r;
                }
                return last == null ? null : new XCoord(last.Track[last.Track.Count - 1]);
            }
        }

        public string[] RoverNames
        {
            get
            {
                lock (m_Rovers) return m_Rovers.ConvertAll(r => r.Name).ToArray();
            }
        }

        /// <summary>带状态的流动站名（主窗体的 GPS 下拉菜单）</summary>
        public string[] RoverStateNames
        {
            get
            {
                lock (m_Rovers) return m_Rovers.ConvertAll(r => r.StateName).ToArray();
            }
        }

        /// <summary>流动站新增的实体写进图层</summary>
        public void AddEntity(VectorLayer vl, MyReceivedGISEntityArg arg)
        {
            object entity = arg.Entity;
            double area, length;
            // Measured with the project datum, so the layer stores plane length and area.
            MyConvertion.Measure(m_DatumPar, m_TempPar, entity, out area, out length);
            // An empty value list is passed as null; the layer's new entity number is remembered
            // under the rover key.
            int id = vl.AddEntityByUnknowShape(entity, GPSInfos(entity, arg), arg.FieldValues.Count == 0 ? null : arg.FieldValues, area, length);
            m_EntityIDs[Key(arg)] = id;
        }

        /// <summary>流动站修改的实体（坐标，及有属性值时的属性）写进图层；返回 true：要重画</summary>
        public bool UpdateEntity(VectorLayer vl, MyReceivedGISEntityArg arg)
        {
            // The rover's entity number is replaced by the layer's before writing, so the layer
            // updates its own entity.
            int id = LayerID(arg);
            object entity = arg.Entity;
            if (entity is XPoint) ((XPoint)entity).EntityID = id;
            else if (entity is XLine) ((XLine)entity).EntityID = id;
            else ((XArea)entity).EntityID = id;
            double area, length;
            MyConvertion.Measure(m_DatumPar, m_TempPar, entity, out area, out length);
            vl.UpdateEntityCoord(entity, GPSInfos(entity, arg), area, length);
            if (arg.FieldValues.Count != 0) vl.UpdataAnProperty(id, arg.FieldValues);
            // A redraw is always requested.
            return true;
        }

        /// <summary>删除流动站删掉的实体</summary>
        public void DeleteInfo(VectorLayer vl, MyReceivedGISEntityArg arg)
        {
            vl.DeleteEntity(LayerID(arg));
            // The key mapping is dropped along with the entity.
            m_EntityIDs.Remove(Key(arg));
        }

        /// <summary>流动站退出了工程</summary>
        public void RoverDropProject(string rover)
        {
            SetState(rover, 1);
        }

        /// <summary>忘掉流动站</summary>
        public void RemoveRover(string rover)
        {
            // An unknown name finds null, and removing null leaves the list unchanged; that
            // rover's entity mappings are kept.
            lock (m_Rovers) m_Rovers.Remove(Find(rover));
        }

        /// <summary>流动站断开了连接</summary>
        public void RoverDropConnect(string rover)
        {
            SetState(rover, 2);
        }

        /// <summary>忘掉所有流动站（停止监听）</summary>
        public void Close()
        {
            lock (m_Rovers) m_Rovers.Clear();
            // After clearing, LayerID falls back to the rovers' own entity numbers.
            m_EntityIDs.Clear();
        }

        private NetRover Find(string name)
        {
            return m_Rovers.Find(r => r.Name == name);
        }

        private void SetState(string rover, int state)
        {
            lock (m_Rovers)
            {
                NetRover r = Find(rover);
                if (r != null) r.State = state;
            }
        }

        private static string Key(MyReceivedGISEntityArg arg)
        {
            // Rover R1, layer 2, entity 15 gives "R1/2/15"; equal entity numbers from different
            // rovers or layers therefore stay apart.
            return arg.RoverName + "/" + arg.LayerIndex + "/" + arg.EntityID;
        }

        //图层中的实体号：流动站新增的按记下的号，其余（工程中原有的）相同
        private int LayerID(MyReceivedGISEntityArg arg)
        {
            int id;
            return m_EntityIDs.TryGetValue(Key(arg), out id) ? id : arg.EntityID;
        }

        //点为一个 GPS 信息，线、面为每点一个
        private static object GPSInfos(object entity, MyReceivedGISEntityArg arg)
        {
            // A point without GPS info gets a new default XGPSInfo. Lines and areas pass the whole
            // list, one entry per received vertex across all parts.
            if (entity is XPoint) return arg.GPSInfos.Count > 0 ? arg.GPSInfos[0] : new XGPSInfo();
            return arg.GPSInfos;
        }
    }
}
