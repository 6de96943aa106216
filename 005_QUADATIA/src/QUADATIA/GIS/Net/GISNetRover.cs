/*
 * Wraps one accepted TCP connection. Receive reads frames in a loop and sends each frame by type
 * either to the receiver object (logon, project, upload) or to this object's events (fixes, entity
 * edits, project close). When reading stops or fails, the client is closed and the receiver is
 * told the rover ended. A broken-connection event is raised unless Drop started the shutdown.
 * Notices to the rover go out through the evServerCloseProject delegate, which writes while
 * holding a lock on the stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using ZenroLor;

namespace QUADATIA.GIS.Net
{
    /// <summary>
    /// 一个连上的流动站：在自己的后台线程上读帧（格式见 GIS_Net_Reciver）并发出事件
    /// </summary>
    public class GISNetRover
    {
        public delegate void ReceivedGPSCoordHandle(MyReceivedGPSCoordArg e);
        public delegate void ReceivedObjectInfoHandle(MyReceivedGISEntityArg e);
        public delegate void ConnectionBrokenHandle(string roverName);
        public delegate void ReceivedProjectCloseInfoHandle(string roverName, GISNetRover netRover);
        public delegate void ServerCloseProjectHandle();

        public event ReceivedGPSCoordHandle evReceivedGPSCoord;
        public event ReceivedObjectInfoHandle evReceivedObjectInfo;
        public event ConnectionBrokenHandle evConnectionBroken;
        public event ReceivedProjectCloseInfoHandle evReceivedProjectCloseInfo;
        /// <summary>办公室关闭工程时调用：通知流动站</summary>
        public ServerCloseProjectHandle evServerCloseProject;

        private TcpClient m_Client;
        private NetworkStream m_Stream;
        private GIS_Net_Reciver m_Reciver;
        private string m_Name;
        //由办公室断开（停止监听或断开流动站），不算连接中断
        private bool m_Dropped = false;

        /// <summary>
        /// The name is the remote endpoint text until a logon frame supplies the rover's name.
        /// evServerCloseProject starts out bound to ServerCloseProject.
        /// </summary>
        internal GISNetRover(TcpClient client, GIS_Net_Reciver reciver)
        {
            m_Client = client;
            m_Stream = client.GetStream();
            m_Reciver = reciver;
            m_Name = client.Client.RemoteEndPoint.ToString();
            evServerCloseProject = new ServerCloseProjectHandle(ServerCloseProject);
        }

        /// <summary>流动站名（登录前为对方地址）</summary>
        public string RoverName
        {
            get { return m_Name; }
        }

        /// <summary>后台线程：读帧直到连接结束</summary>
        internal void Receive()
        {
            try
            {
                byte type;
                byte[] content;
                // A null content ends the loop. Each frame gets its own BinaryReader in UTF-8,
                // which ReadString uses for its length-prefixed strings.
                while ((content = GIS_Net_Reciver.ReadFrame(m_Stream, out type)) != null)
                {
                    BinaryReader reader = new BinaryReader(new MemoryStream(content), Encoding.UTF8);
                    switch (type)
                    {
                        case GIS_Net_Reciver.FrameLogon:
                            // The previous name is passed to Logon after m_Name takes the sent
                            // one; on the first logon that previous name is the endpoint text.
                            string endPoint = m_Name;
                            m_Name = reader.ReadString();
                            m_Reciver.Logon(this, endPoint);
                            break;
                        case GIS_Net_Reciver.FrameProject:
                            m_Reciver.SaveProject(this, reader);
                            break;
                        case GIS_Net_Reciver.FrameGPS:
                            MyReceivedGPSCoordArg gps = new MyReceivedGPSCoordArg();
                            gps.RoverName = m_Name;
                            gps.GPSCoord = ReadCoord(reader);
                            if (evReceivedGPSCoord != null) evReceivedGPSCoord(gps);
                            break;
                        case GIS_Net_Reciver.FrameEntity:
                            MyReceivedGISEntityArg entity = ReadEntity(reader);
                            GIS_Net_Reciver.Log(m_Name + " 实体 " + entity.Operation + ": 图层 " + entity.LayerIndex + ", 实体 " + entity.EntityID);
                            if (evReceivedObjectInfo != null) evReceivedObjectInfo(entity);
                            break;
                        case GIS_Net_Reciver.FrameUpload:
                            m_Reciver.SaveUpload(this, reader);
                            break;
                        case GIS_Net_Reciver.FrameCloseProject:
                            GIS_Net_Reciver.Log(m_Name + " 关闭了工程");
                            if (evReceivedProjectCloseInfo != null) evReceivedProjectCloseInfo(m_Name, this);
                            break;
                    }
                }
            }
            catch (Exception)
            {
                //连接断开或帧不完整
            }
            // Runs after a normal end or an exception alike.
            m_Client.Close();
            m_Reciver.RoverEnded(this);
            // Drop sets m_Dropped before closing the socket, so the read failure it causes ends
            // here without a broken-connection event.
            if (m_Dropped) return;
            GIS_Net_Reciver.Log(m_Name + " 连接中断");
            if (evConnectionBroken != null) evConnectionBroken(m_Name);
        }

        /// <summary>断开连接（不发连接中断事件）</summary>
        internal void Drop()
        {
            m_Dropped = true;
            try
            {
                // Shutdown may throw on a socket that is already closed; the error is ignored, and
                // Close still runs.
                m_Client.Client.Shutdown(SocketShutdown.Both);
            }
            catch (Exception) { }
            m_Client.Close();
        }

        //通知流动站：办公室关闭了工程
        private void ServerCloseProject()
        {
            try
            {
                // The lock stops concurrent writes on this stream from interleaving; the frame
                // body is empty, so its type alone carries the notice.
                lock (m_Stream) GIS_Net_Reciver.WriteFrame(m_Stream, GIS_Net_Reciver.FrameProjectClosed, new byte[0]);
                GIS_Net_Reciver.Log("通知 " + m_Name + ": 工程已关闭");
            }
            catch (Exception)
            {
                //流动站已断开
            }
        }

        //点 P：B、L（弧度）、H 与 GPS 信息
        private static XGPSCoord ReadCoord(BinaryReader reader)
        {
            // Fields must be read in the sender's order: X and Y as doubles, Elevation as a
            // single, the GPS info (single, byte, byte, single, int, int), then Azimuth as a
            // single. That makes 42 bytes per point.
            XGPSCoord coord = new XGPSCoord();
            coord.X = reader.ReadDouble();
            coord.Y = reader.ReadDouble();
            coord.Elevation = reader.ReadSingle();
            coord.gpsInfo = new XGPSInfo(reader.ReadSingle(), reader.ReadByte(), reader.ReadByte(), reader.ReadSingle(), reader.ReadInt32(), reader.ReadInt32());
            coord.Azimuth = reader.ReadSingle();
            return coord;
        }

        private MyReceivedGISEntityArg ReadEntity(BinaryReader reader)
        {
            MyReceivedGISEntityArg arg = new MyReceivedGISEntityArg();
            arg.RoverName = m_Name;
            // Layout: operation byte, layer and entity Int32, shape byte, part count, then a point
            // count and points for each part, then a value count and strings. A point with one
            // vertex and no values takes 64 bytes.
            arg.Operation = (GISObjectOpearation)reader.ReadByte();
            arg.LayerIndex = reader.ReadInt32();
            arg.EntityID = reader.ReadInt32();
            byte shape = reader.ReadByte();
            List<List<XCoord>> parts = new List<List<XCoord>>();
            int nParts = reader.ReadInt32();
            for (int i = 0; i < nParts; i++)
            {
                List<XCoord> points = new List<XCoord>();
                int nPoints = reader.ReadInt32();
                // GPS infos from all parts go into one flat list in reading order, one per vertex.
                for (int j = 0; j < nPoints; j++)
                {
                    XGPSCoord c = ReadCoord(reader);
                    points.Add(new XCoord(c.X, c.Y, c.Elevation));
                    arg.GPSInfos.Add(c.gpsInfo);
                }
                parts.Add(points);
            }
            int nValues = reader.ReadInt32();
            for (int i = 0; i < nValues; i++) arg.FieldValues.Add(reader.ReadString());
            // An entity without parts leaves Entity unset, after its field values have been read.
            if (parts.Count == 0) return arg;

            if (shape == (byte)ShapeType.Point)
            {
                XPoint point = new XPoint();
                // Only the first vertex of the first part becomes the point.
                point.Coord = parts[0][0];
                arg.Entity = point;
            }
            else if (shape == (byte)ShapeType.PolyLine)
            {
                XLine line = new XLine();
                foreach (List<XCoord> points in parts) line.Parts.Add(new XPart { Points = points });
                line.GetMBR();
                arg.Entity = line;
            }
            else if (shape == (byte)ShapeType.Polygon)
            {
                XArea area = new XArea();
                // Each part becomes the outer ring of its own island, with no inner rings.
                foreach (List<XCoord> points in parts) area.Islands.Add(new XIsland { OutRing = points });
                area.GetMBR();
                arg.Entity = area;
            }
            // An unknown shape byte also leaves Entity unset.
            return arg;
        }
    }
}
