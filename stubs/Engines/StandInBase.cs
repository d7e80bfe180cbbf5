// Shared part of the engine stand-ins (stand-ins for the native COM engines): the connection point the Ax wrappers
// advise their event sink on, events posted to the UI thread after the causing call returns, a bag for the settings
// the engines only keep (media, codecs, devices), and the TCP line link to the stand-in server (stubs/Server).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Threading;

namespace Daltalor.StandIns
{
    public abstract class StandInBase : IConnectionPointContainer, IConnectionPoint
    {
        readonly SynchronizationContext ui = SynchronizationContext.Current;
        readonly Dictionary<int, object> sinks = new Dictionary<int, object>();
        readonly Dictionary<string, object> bag = new Dictionary<string, object>();
        int cookies;
        System.Collections.Concurrent.BlockingCollection<Action> queue;
        protected readonly object Sync = new object();

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { ppCP = this; }
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotImplementedException(); }
        public void GetConnectionInterface(out Guid pIID) { throw new NotImplementedException(); }
        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { ppCPC = this; }
        public void EnumConnections(out IEnumConnections ppEnum) { throw new NotImplementedException(); }
        public void Advise(object pUnkSink, out int pdwCookie) { lock (sinks) sinks[pdwCookie = ++cookies] = pUnkSink; }
        public void Unadvise(int dwCookie) { lock (sinks) sinks.Remove(dwCookie); }

        /// <summary>Calls every advised sink of type T, later, on the UI thread.</summary>
        protected void Fire<T>(Action<T> call)
        {
            List<T> to;
            lock (sinks) to = sinks.Values.OfType<T>().ToList();
            Post(() => to.ForEach(call));
        }

        /// <summary>Calls every advised sink of type T now (for events of a server line, already on the UI thread).</summary>
        protected void FireNow<T>(Action<T> call)
        {
            List<T> to;
            lock (sinks) to = sinks.Values.OfType<T>().ToList();
            to.ForEach(call);
        }

        /// <summary>Runs a after the current call returns: on the UI thread, else on one worker thread, in order.</summary>
        protected void Post(Action a)
        {
            if (ui != null) { ui.Post(_ => a(), null); return; }
            lock (sinks)
                if (queue == null)
                {
                    queue = new System.Collections.Concurrent.BlockingCollection<Action>();
                    new Thread(() => { foreach (Action x in queue.GetConsumingEnumerable()) try { lock (Sync) x(); } catch (Exception) { } }) { IsBackground = true }.Start();
                }
            queue.Add(a);
        }

        protected T P<T>([CallerMemberName] string name = null)
        {
            object v;
            return bag.TryGetValue(name, out v) ? (T)v : default(T);
        }

        protected void P<T>(T value, [CallerMemberName] string name = null) { bag[name] = value; }
    }

    /// <summary>Line link to the stand-in server: TAB-separated fields, one command per line (see stubs/Server).</summary>
    public class Link
    {
        readonly TcpClient tcp;
        readonly StreamWriter w;
        public bool Closed;

        /// <summary>Connects; each line read is handed to onLine (on the reader thread), then onClosed once.</summary>
        public Link(string host, int port, Action<string[]> onLine, Action onClosed)
        {
            tcp = new TcpClient();
            tcp.Connect(host, port);
            w = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false));
            var r = new StreamReader(tcp.GetStream(), Encoding.UTF8);
            new Thread(() =>
            {
                try { string s; while ((s = r.ReadLine()) != null) onLine(Split(s)); }
                catch (Exception) { }
                bool was = Closed;
                Close();
                if (!was) onClosed();
            }) { IsBackground = true }.Start();
        }

        public void Send(params object[] f)
        {
            lock (w)
                try { w.Write(string.Join("\t", f.Select(x => Convert.ToString(x).Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"))) + "\n"); w.Flush(); }
                catch (Exception) { }
        }

        /// <summary>Closes on purpose: onClosed is not called.</summary>
        public void Close()
        {
            Closed = true;
            try { tcp.Close(); } catch (Exception) { }
        }

        static string[] Split(string line)
        {
            return line.Split('\t').Select(s =>
            {
                var b = new StringBuilder();
                for (int i = 0; i < s.Length; i++)
                {
                    char ch = s[i];
                    if (ch == '\\' && i + 1 < s.Length) { ch = s[++i]; ch = ch == 't' ? '\t' : ch == 'n' ? '\n' : ch == 'r' ? '\r' : ch; }
                    b.Append(ch);
                }
                return b.ToString();
            }).ToArray();
        }
    }
}
