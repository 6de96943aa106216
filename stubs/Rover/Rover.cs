using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// 替代件：野外的流动站（GPS 手簿），本机没有这种设备。连到 127.0.0.1 上的接收器（QUADATIA.GIS.Net.GIS_Net_Reciver），
/// 按接收器文件开头写的帧格式，依命令行发送登录、工程、GPS 定位、实体增改删、上传和关闭工程，并打印办公室发来的消息。
/// <code>
/// mono Rover.exe 端口 流动站名 命令...
///   project 文件夹 工程文件          发送文件夹中的所有文件（工程文件相对该文件夹）
///   gps B L [H]                      一个定位，B、L 为十进制度
///   add|update 图层序号 实体号 point|line|area "B,L[,H];B,L[,H];..." "属性1|属性2|..."（"" 为缺省值）
///   delete 图层序号 实体号
///   upload 文件                      上传文件（如 .zip）
///   close                            流动站关闭了工程
///   wait 秒                          保持连接
/// 命令执行完即断开连接。
/// </code>
/// </summary>
public class Rover : IDisposable
{
    private TcpClient m_Client;

    public Rover(int port)
    {
        m_Client = new TcpClient("127.0.0.1", port);
        Stream = m_Client.GetStream();
    }

    public NetworkStream Stream { get; private set; }

    public static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.Error.WriteLine("Rover.exe port name [project folder prjfile | gps B L [H] | add|update layer id point|line|area coords values | delete layer id | upload file | close | wait seconds]...");
            return 1;
        }
        using (Rover rover = new Rover(int.Parse(args[0])))
        {
            Thread listen = new Thread(() =>
            {
                try
                {
                    int type;
                    while ((type = rover.ReadOfficeMessage()) >= 0)
                        Console.WriteLine(type == 7 ? "office: project closed" : "office: message " + type);
                    Console.WriteLine("office: connection closed");
                }
                catch (Exception) { }
            });
            listen.IsBackground = true;
            listen.Start();
            rover.Logon(args[1]);
            for (int i = 2; i < args.Length; i++)
            {
                Console.WriteLine("rover: " + args[i]);
                switch (args[i])
                {
                    case "project": rover.SendProject(args[++i], args[++i]); break;
                    case "gps":
                        double b = Num(args[++i]), l = Num(args[++i]);
                        rover.SendFix(b, l, i + 1 < args.Length && IsNum(args[i + 1]) ? Num(args[++i]) : 0);
                        break;
                    case "add":
                    case "update":
                        byte op = (byte)(args[i] == "add" ? 0 : 1);
                        int layer = int.Parse(args[++i]), id = int.Parse(args[++i]);
                        byte shape = (byte)(Array.IndexOf(new[] { "point", "line", "area" }, args[++i]) + 1);
                        List<double[]> points = new List<double[]>();
                        foreach (string p in args[++i].Split(';'))
                            points.Add(Array.ConvertAll(p.Split(','), Num));
                        string values = args[++i];
                        rover.SendEntity(op, layer, id, shape, points, values == "" ? new string[0] : values.Split('|'));
                        break;
                    case "delete": rover.SendEntity(2, int.Parse(args[++i]), int.Parse(args[++i]), 0, new List<double[]>(), new string[0]); break;
                    case "upload": rover.Upload(args[++i]); break;
                    case "close": rover.CloseProject(); break;
                    case "wait": Thread.Sleep((int)(Num(args[++i]) * 1000)); break;
                    default: Console.Error.WriteLine("unknown command " + args[i]); return 1;
                }
            }
        }
        return 0;
    }

    public void Logon(string name)
    {
        Send(1, w => w.Write(name));
    }

    /// <summary>发送文件夹中的所有文件</summary>
    public void SendProject(string folder, string prjFile)
    {
        string root = Path.GetFullPath(folder).TrimEnd('/') + "/";
        string[] files = Directory.GetFiles(root, "*", SearchOption.AllDirectories);
        Send(2, w =>
        {
            w.Write(prjFile);
            w.Write(files.Length);
            foreach (string file in files)
            {
                byte[] data = File.ReadAllBytes(file);
                w.Write(file.Substring(root.Length));
                w.Write(data.Length);
                w.Write(data);
            }
        });
    }

    /// <summary>一个定位，B、L 为十进制度</summary>
    public void SendFix(double b, double l, double h)
    {
        Send(3, w => WritePoint(w, new[] { b, l, h }));
    }

    /// <summary>实体：op 0 增 1 改 2 删；shape 1 点 2 线 3 面；points 为 {B, L[, H]}（度）</summary>
    public void SendEntity(byte op, int layer, int id, byte shape, List<double[]> points, string[] values)
    {
        Send(4, w =>
        {
            w.Write(op);
            w.Write(layer);
            w.Write(id);
            w.Write(shape);
            w.Write(points.Count == 0 ? 0 : 1);
            if (points.Count > 0)
            {
                w.Write(points.Count);
                foreach (double[] p in points) WritePoint(w, p);
            }
            w.Write(values.Length);
            foreach (string v in values) w.Write(v);
        });
    }

    public void Upload(string file)
    {
        byte[] data = File.ReadAllBytes(file);
        Send(5, w =>
        {
            w.Write(Path.GetFileName(file));
            w.Write(data.Length);
            w.Write(data);
        });
    }

    public void CloseProject()
    {
        Send(6, w => { });
    }

    /// <summary>读办公室发来的一帧，返回其类型；连接结束时为 -1</summary>
    public int ReadOfficeMessage()
    {
        byte[] head = new byte[5];
        int read = 0, n;
        while (read < 5 && (n = Stream.Read(head, read, 5 - read)) > 0) read += n;
        if (read < 5) return -1;
        byte[] content = new byte[BitConverter.ToInt32(head, 1)];
        for (read = 0; read < content.Length && (n = Stream.Read(content, read, content.Length - read)) > 0; ) read += n;
        return head[0];
    }

    public void Send(byte type, Action<BinaryWriter> write)
    {
        byte[] frame = Frame(type, write);
        Stream.Write(frame, 0, frame.Length);
    }

    /// <summary>一帧：类型、内容字节数（小端）、内容</summary>
    public static byte[] Frame(byte type, Action<BinaryWriter> write)
    {
        MemoryStream content = new MemoryStream();
        BinaryWriter w = new BinaryWriter(content, Encoding.UTF8);
        write(w);
        w.Flush();
        MemoryStream frame = new MemoryStream();
        BinaryWriter f = new BinaryWriter(frame);
        f.Write(type);
        f.Write((int)content.Length);
        f.Write(content.ToArray());
        return frame.ToArray();
    }

    /// <summary>点：B、L（度，发送时换成弧度）、H 与 GPS 信息（固定解，当前日期时间）</summary>
    public static void WritePoint(BinaryWriter w, double[] p)
    {
        w.Write(p[0] * Math.PI / 180);
        w.Write(p[1] * Math.PI / 180);
        w.Write((float)(p.Length > 2 ? p[2] : 0));
        w.Write(1f);
        w.Write((byte)4);
        w.Write((byte)0);
        w.Write(0f);
        w.Write(int.Parse(DateTime.Now.ToString("yyyyMMdd")));
        w.Write(int.Parse(DateTime.Now.ToString("HHmmss")));
        w.Write(0f);
    }

    private static double Num(string s)
    {
        return double.Parse(s, CultureInfo.InvariantCulture);
    }

    private static bool IsNum(string s)
    {
        double d;
        return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
    }

    public void Dispose()
    {
        m_Client.Close();
    }
}
