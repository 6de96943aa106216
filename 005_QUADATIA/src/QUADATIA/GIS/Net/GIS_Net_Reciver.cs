/*
 * Accepts TCP connections from rovers on one port and turns their length-prefixed frames into
 * saved files, log lines and events. Start opens the listener and runs AcceptRovers on a
 * background thread. That thread wraps each client in a GISNetRover, adds it to the shared
 * m_Rovers list and runs its Receive on its own background thread. Logon, SaveProject, SaveUpload
 * and RoverEnded are internal entry points that take the rover, and for the two save methods a
 * reader placed on a frame's content; ReadFrame and WriteFrame do the framing. m_Rovers is only
 * changed under a lock on itself, because the accept thread, rover threads, DropRover and Stop all
 * change it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace QUADATIA.GIS.Net
{
    /// <summary>
    /// 流动站网络接收器（TCP）：在端口上监听，每个连上的流动站一个后台线程。
    /// <code>
    /// 线路格式（流动站与办公室之间，每条消息一帧）：
    ///   帧   = 类型(byte) + 内容字节数(Int32，小端) + 内容
    ///   内容 用 BinaryWriter 写：整数、浮点小端；string = 7 位变长的字节数 + UTF-8
    ///   点 P = B(double，弧度) L(double，弧度) H(float) HDOP(float) SolType(byte) RecordType(byte)
    ///          AntannaHeight(float) GPSData(int) GPSTime(int) Azimuth(float)
    /// 流动站 → 办公室
    ///   1 登录       string 流动站名
    ///   2 工程       string 工程文件（相对工程文件夹）, int n, n × (string 相对路径, int 字节数, 字节)
    ///   3 GPS 定位   P
    ///   4 实体       byte 操作(0 增 1 改 2 删), int 图层序号(工程字典中的顺序), int 实体号, byte 图形(1 点 2 线 3 面),
    ///                int 部分数, 每部分 int 点数 + 点数 × P, int 属性数, 属性数 × string（0 个为缺省值；删除时部分数与属性数为 0）
    ///   5 上传       string 文件名, int 字节数, 字节
    ///   6 关闭工程   （无内容）
    /// 办公室 → 流动站
    ///   7 工程已关闭 （无内容）
    /// </code>
    /// 收到的工程存到 NetPrjPath/工程文件名（不带扩展名）/相对路径（已有的文件保留，办公室的文件里有已收到的修改），
    /// 上传的文件存到 NetPrjPath/文件名。每个事件在日志文件中记一行。事件都在后台线程上发生。
    /// </summary>
    public class GIS_Net_Reciver
    {
        public delegate void ShowNetRoverStateHandle(string showTip);
        /// <summary>
        /// The handler gets the saved project's path, the rover name, the rover object and a
        /// callback that disconnects rovers of that name (DropRover).
        /// </summary>
        public delegate void ReceivedProjectInfoHandle(string receivedPrjPath, string userName, GISNetRover netRover, ServerDropRoverHandle dServerDropRover);
        public delegate void UploadFinishedHandle(string roverName, string filePath);
        public delegate void ServerDropRoverHandle(string roverName);

        public event ShowNetRoverStateHandle ShowNetRoverState;
        public event ReceivedProjectInfoHandle ReceivedProjectInfo;
        public event UploadFinishedHandle evUploadFinished;

        //帧类型
        internal const byte FrameLogon = 1, FrameProject = 2, FrameGPS = 3, FrameEntity = 4, FrameUpload = 5, FrameCloseProject = 6, FrameProjectClosed = 7;

        /// <summary>
        /// Static, so every receiver in the process saves into the same folder; left at "" the
        /// combined paths resolve against the current directory.
        /// </summary>
        private static string m_NetPrjPath = "";
        /// <summary>
        /// Serializes appends from the accept thread and rover threads to the one log file.
        /// </summary>
        private static readonly object m_LogLock = new object();
        private int m_Port;
        private TcpListener m_Listener;
        /// <summary>
        /// Connected rovers; every access locks the list itself.
        /// </summary>
        private List<GISNetRover> m_Rovers = new List<GISNetRover>();

        /// <summary>收到的工程的保存文件夹，以分隔符结尾</summary>
        public static string NetPrjPath
        {
            get { return m_NetPrjPath; }
            set { m_NetPrjPath = value; }
        }

        public GIS_Net_Reciver(int port)
        {
            m_Port = port;
        }

        /// <summary>
        /// 在端口上监听；端口不能用（被占用、超出范围）时返回 false
        /// </summary>
        public bool Start()
        {
            // Both the TcpListener constructor (port out of range) and Start (port busy) can
            // throw; either case is logged and reported as false.
            try
            {
                m_Listener = new TcpListener(IPAddress.Any, m_Port);
                m_Listener.Start();
            }
            catch (Exception ex)
            {
                Log("端口 " + m_Port + " 不能监听: " + ex.Message);
                return false;
            }
            Log("开始监听端口 " + m_Port);
            // The accept loop blocks, so it runs on a background thread that does not keep the
            // process alive.
            Thread thread = new Thread(AcceptRovers);
            thread.IsBackground = true;
            thread.Start();
            return true;
        }

        /// <summary>
        /// 关闭监听和所有连接；不等后台线程结束（它们可能正停在窗体的 Invoke 中）
        /// </summary>
        public void Stop()
        {
            // The null check covers Stop before a listener was made; stopping it makes the blocked
            // AcceptTcpClient throw, which ends AcceptRovers.
            if (m_Listener != null) m_Listener.Stop();
            lock (m_Rovers)
            {
                // After the list is cleared, rovers that end later find nothing to remove in
                // RoverEnded.
                foreach (GISNetRover rover in m_Rovers) rover.Drop();
                m_Rovers.Clear();
            }
            Log("停止监听端口 " + m_Port);
        }

        //接受连接，每个流动站一个后台线程
        private void AcceptRovers()
        {
            try
            {
                while (true)
                {
                    // Blocks until a rover connects; once Stop has stopped the listener it throws,
                    // and the catch below ends the loop.
                    TcpClient client = m_Listener.AcceptTcpClient();
                    GISNetRover rover = new GISNetRover(client, this);
                    // The rover is added before its thread starts, so RoverEnded cannot run before
                    // the add.
                    lock (m_Rovers) m_Rovers.Add(rover);
                    Log("连接: " + rover.RoverName);
                    Thread thread = new Thread(rover.Receive);
                    thread.IsBackground = true;
                    thread.Start();
                }
            }
            catch (Exception)
            {
                //监听已关闭
            }
        }

        internal void Logon(GISNetRover rover, string endPoint)
        {
            string tip = "流动站“" + rover.RoverName + "”已登录（" + endPoint + "）";
            Log(tip);
            // The event runs on the calling thread, not the UI thread.
            if (ShowNetRoverState != null) ShowNetRoverState(tip);
        }

        /// <summary>
        /// 存工程的各文件，再通知主窗体打开或找到工程窗口
        /// </summary>
        internal void SaveProject(GISNetRover rover, BinaryReader reader)
        {
            // The project name also goes through SafeRelative, and only its name without extension
            // picks the folder: "a/b/site.prj" gives folder NetPrjPath/site.
            string prjFile = SafeRelative(reader.ReadString());
            string folder = Path.Combine(NetPrjPath, Path.GetFileNameWithoutExtension(prjFile));
            int n = reader.ReadInt32();
            for (int i = 0; i < n; i++)
            {
                string file = Path.Combine(folder, SafeRelative(reader.ReadString()));
                // Each file's bytes are read even when the file is then skipped, so the reader
                // stays aligned on the next entry's name.
                byte[] data = reader.ReadBytes(reader.ReadInt32());
                if (File.Exists(file)) continue;
                // Creates any nested folders the relative path names before writing.
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllBytes(file, data);
            }
            // For "a/b/site.prj" the project opens from NetPrjPath/site/a/b/site.prj, the same
            // place the matching entry was saved.
            string prjPath = Path.Combine(folder, prjFile);
            Log(rover.RoverName + " 发来工程: " + prjPath);
            // Raised on the caller's thread; DropRover is wrapped so the handler can later
            // disconnect this rover by name.
            if (ReceivedProjectInfo != null)
                ReceivedProjectInfo(prjPath, rover.RoverName, rover, new ServerDropRoverHandle(DropRover));
        }

        internal void SaveUpload(GISNetRover rover, BinaryReader reader)
        {
            // Backslashes become slashes and only the last name is kept, so "dir\sub\a.txt" is
            // saved as NetPrjPath/a.txt; a file of that name is overwritten.
            string file = Path.Combine(NetPrjPath, Path.GetFileName(reader.ReadString().Replace('\\', '/')));
            File.WriteAllBytes(file, reader.ReadBytes(reader.ReadInt32()));
            Log(rover.RoverName + " 上传文件: " + file);
            if (evUploadFinished != null) evUploadFinished(rover.RoverName, file);
        }

        internal void RoverEnded(GISNetRover rover)
        {
            // Remove does nothing when Stop or DropRover already took the rover out.
            lock (m_Rovers) m_Rovers.Remove(rover);
        }

        //办公室断开某流动站
        private void DropRover(string roverName)
        {
            lock (m_Rovers)
            {
                // Iterates a copy because matching rovers are removed inside the loop; every rover
                // with that name is dropped, not only the first.
                foreach (GISNetRover rover in m_Rovers.ToArray())
                    if (rover.RoverName == roverName)
                    {
                        rover.Drop();
                        m_Rovers.Remove(rover);
                    }
            }
            Log("断开流动站: " + roverName);
        }

        //相对路径（“\” 或 “/” 分隔），去掉 “..”
        private static string SafeRelative(string path)
        {
            // Rebuilds the path from its non-empty parts, skipping "." and "..", so "../x/./y"
            // becomes x\y and a leading separator is lost; a string of only separators gives "".
            string result = "";
            foreach (string part in path.Split('\\', '/'))
                if (part != "" && part != "." && part != "..") result = Path.Combine(result, part);
            return result;
        }

        /// <summary>日志文件中记一行；写不了日志不影响接收</summary>
        internal static void Log(string text)
        {
            try
            {
                // The lock keeps lines from different threads from interleaving; the timestamp is
                // local time.
                lock (m_LogLock)
                    File.AppendAllText(Application.StartupPath + CommonParametersSave.m_RelativeNetLogFile,
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text + Environment.NewLine, Encoding.UTF8);
            }
            catch (Exception) { }
        }

        /// <summary>读一帧；连接正常结束时为 null</summary>
        internal static byte[] ReadFrame(Stream stream, out byte type)
        {
            // type stays 0 when the stream ends cleanly before a header.
            type = 0;
            byte[] head = new byte[5];
            // Byte 0 of the header is the type and bytes 1-4 the content length read by
            // BitConverter; a type-3 frame with 16 bytes of content starts 03 10 00 00 00.
            if (!ReadFully(stream, head, true)) return null;
            type = head[0];
            byte[] content = new byte[BitConverter.ToInt32(head, 1)];
            // A stream that ends inside the content throws EndOfStreamException instead of
            // returning a short frame; a length of 0 gives an empty array.
            ReadFully(stream, content, false);
            return content;
        }

        //读满 buffer（TCP 一次可能只给一部分）；帧头前结束时为 false，帧中结束时抛出
        private static bool ReadFully(Stream stream, byte[] buffer, bool atFrameStart)
        {
            // Loops because Read may return fewer bytes than asked; a return of 0 means the peer
            // closed.
            int read = 0;
            while (read < buffer.Length)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n <= 0)
                {
                    // Only a close before the first header byte counts as a normal end.
                    if (read == 0 && atFrameStart) return false;
                    throw new EndOfStreamException();
                }
                read += n;
            }
            return true;
        }

        internal static void WriteFrame(Stream stream, byte type, byte[] content)
        {
            // Header and content are built in one buffer and sent with a single Write.
            byte[] frame = new byte[5 + content.Length];
            frame[0] = type;
            BitConverter.GetBytes(content.Length).CopyTo(frame, 1);
            content.CopyTo(frame, 5);
            stream.Write(frame, 0, frame.Length);
        }
    }
}
