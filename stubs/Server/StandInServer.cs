// Stand-in for the servers the client reaches and this machine lacks: the XMPP server and the Yahoo/MSN/AOL/Google Talk
// networks (XmppPart.cs), the SIP registrar/proxy (SipPart.cs) and the company web service behind ZenvaBex.NetworkManager
// (WebPart.cs). Not real XMPP/SIP: the engine stand-ins of stubs/Engines speak a line protocol of their own over TCP.
//
// Start: mono StandInServer.exe <xmppPort> <sipPort> <webPort> <dataDir>     (listens on 127.0.0.1 only)
// Files in <dataDir>: state.txt (rosters, requests, block lists, offline messages, private data, web data, SMS),
//   devices.txt (device keys the web service knows, one per line), sessions.log (SaveSessionData).
// Web service: GET/POST http://127.0.0.1:<webPort>/<Method>, parameters as query or form fields, reply = plain text
//   body (method list: WebPart.cs).
// Line protocol: one command per line, fields separated by TAB; in a field '\' '\t' '\n' '\r' are written \\ \t \n \r.
//   Commands of each part are listed at the top of XmppPart.cs and SipPart.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Daltalor.StandIns
{
    public static class Line
    {
        public static string Join(params string[] f)
        {
            return string.Join("\t", f.Select(s => (s ?? "").Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r")));
        }

        public static string[] Split(string line)
        {
            return line.Split('\t').Select(s =>
            {
                var b = new StringBuilder();
                for (int i = 0; i < s.Length; i++)
                {
                    char ch = s[i];
                    if (ch == '\\' && i + 1 < s.Length)
                    {
                        ch = s[++i];
                        ch = ch == 't' ? '\t' : ch == 'n' ? '\n' : ch == 'r' ? '\r' : ch;
                    }
                    b.Append(ch);
                }
                return b.ToString();
            }).ToArray();
        }
    }

    /// <summary>Key/value data kept in state.txt; written on every change.</summary>
    public class Store
    {
        readonly string file;
        readonly SortedDictionary<string, string> d = new SortedDictionary<string, string>(StringComparer.Ordinal);

        public Store(string dir)
        {
            Directory.CreateDirectory(dir);
            file = Path.Combine(dir, "state.txt");
            if (File.Exists(file))
                foreach (string l in File.ReadAllLines(file, Encoding.UTF8))
                {
                    string[] f = Line.Split(l);
                    if (f.Length == 2) d[f[0]] = f[1];
                }
        }

        public string Get(string k)
        {
            string v;
            return d.TryGetValue(k, out v) ? v : null;
        }

        public void Set(string k, string v)
        {
            if (v == null) d.Remove(k); else d[k] = v;
            File.WriteAllLines(file + ".tmp", d.Select(kv => Line.Join(kv.Key, kv.Value)), Encoding.UTF8);
            if (File.Exists(file)) File.Delete(file);
            File.Move(file + ".tmp", file);
        }

        public List<KeyValuePair<string, string>> Prefix(string p)
        {
            return d.Where(kv => kv.Key.StartsWith(p, StringComparison.Ordinal)).ToList();
        }

        public int Next()
        {
            int n = int.Parse(Get("seq") ?? "0") + 1;
            Set("seq", n.ToString());
            return n;
        }
    }

    /// <summary>One engine's TCP connection.</summary>
    public class Conn
    {
        public TcpClient Tcp;
        StreamWriter w;
        public string Id, Net, State = "unavailable", Status = "", Video = "0", Avatar = "";
        public bool Ready;
        public Dictionary<string, string> Accounts = new Dictionary<string, string>();

        public Conn(TcpClient t)
        {
            Tcp = t;
            w = new StreamWriter(t.GetStream(), new UTF8Encoding(false));
        }

        public void Send(params string[] f)
        {
            lock (w)
                try { w.Write(Line.Join(f) + "\n"); w.Flush(); }
                catch (Exception) { Close(); }
        }

        public void Close()
        {
            try { Tcp.Close(); } catch (Exception) { }
        }
    }

    public partial class StandInServer
    {
        readonly object L = new object();
        Store st;
        string dir;
        readonly List<TcpListener> listeners = new List<TcpListener>();
        readonly List<Conn> conns = new List<Conn>();

        public static void Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.Error.WriteLine("usage: StandInServer.exe <xmppPort> <sipPort> <webPort> <dataDir>");
                Environment.Exit(2);
            }
            new StandInServer().Start(int.Parse(args[0]), int.Parse(args[1]), int.Parse(args[2]), args[3]);
            Console.WriteLine("stand-in server on 127.0.0.1: xmpp " + args[0] + ", sip " + args[1] + ", web " + args[2]);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start(int xmppPort, int sipPort, int webPort, string dataDir)
        {
            dir = dataDir;
            st = new Store(dataDir);
            Listen(xmppPort, Xmpp, XmppClosed);
            Listen(sipPort, Sip, SipClosed);
            StartWeb(webPort);
        }

        /// <summary>Stops listening and drops every connection (the engines see the connection lost).</summary>
        public void Stop()
        {
            foreach (TcpListener l in listeners) l.Stop();
            StopWeb();
            lock (L) foreach (Conn c in conns.ToList()) c.Close();
        }

        void Listen(int port, Action<Conn, string[]> onLine, Action<Conn> onClose)
        {
            var l = new TcpListener(IPAddress.Loopback, port);
            l.Start();
            listeners.Add(l);
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient t;
                    try { t = l.AcceptTcpClient(); } catch (Exception) { return; }
                    var c = new Conn(t);
                    lock (L) conns.Add(c);
                    new Thread(() =>
                    {
                        try
                        {
                            var r = new StreamReader(t.GetStream(), Encoding.UTF8);
                            string s;
                            while ((s = r.ReadLine()) != null)
                                lock (L)
                                    try { onLine(c, Line.Split(s)); }
                                    catch (Exception ex) { Console.Error.WriteLine(ex); }
                        }
                        catch (Exception) { }
                        c.Close();
                        lock (L) { conns.Remove(c); onClose(c); }
                    }) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        static string F(string[] f, int i)
        {
            return i < f.Length ? f[i] : "";
        }
    }
}
