using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Daltalor.StandIns;
using Xunit;

namespace Daltalor.Tests.Server
{
  // Drives the stand-in server the way the engine stand-ins (line protocol) and NetworkManager (HTTP) do.
  public class ServerTests : IDisposable
  {
    public static int FreePort() { var l = new TcpListener(IPAddress.Loopback, 0); l.Start(); int p = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop(); return p; }
    readonly int xmpp = FreePort(), sip = FreePort(), web = FreePort();
    readonly string dir = Path.Combine(Path.GetTempPath(), "srv-test-" + Guid.NewGuid().ToString("N"));
    readonly StandInServer server = new StandInServer();

    public ServerTests() { server.Start(xmpp, sip, web, dir); }
    public void Dispose() { server.Stop(); }

    class Client
    {
      readonly TcpClient t; readonly StreamWriter w; readonly BlockingCollection<string[]> q = new BlockingCollection<string[]>();
      public Client(int port)
      {
        t = new TcpClient("127.0.0.1", port); w = new StreamWriter(t.GetStream()) { AutoFlush = true };
        var r = new StreamReader(t.GetStream());
        new Thread(() => { try { string s; while ((s = r.ReadLine()) != null) q.Add(Line.Split(s)); } catch (Exception) { } }) { IsBackground = true }.Start();
      }
      public void Send(params string[] f) { w.WriteLine(Line.Join(f)); }
      // The next line whose command is cmd (others skipped); null after ms.
      public string[] Wait(string cmd, int ms = 10000) { string[] f; while (q.TryTake(out f, ms)) if (f[0] == cmd) return f; return null; }
    }

    // Signs in and sends the initial presence, after which the server hands over what waits.
    Client SignIn(string net, string user) { var c = new Client(xmpp); c.Send("LOGIN", net, user, "pw", "office"); c.Send("PRES", "available", ""); return c; }

    [Fact]
    public void ChatReachesOnlineUserAndOfflineUserAtSignIn()
    {
      var a = new Client(xmpp); a.Send("LOGIN", "xmpp", "alice@d", "pw", "office"); Assert.Equal("1", a.Wait("LOGIN")[1]);
      a.Send("MSG", "bob@d", "7", "while you were out", "<b>x</b>");
      var b = SignIn("xmpp", "bob");
      Assert.Equal(new[] { "alice", "while you were out", "<b>x</b>" }, b.Wait("OFFMSG").Where((s, i) => i == 1 || i == 3 || i == 4));
      a.Send("PRES", "available", ""); a.Send("MSG", "bob", "7", "hi", "");
      Assert.Equal(new[] { "MSG", "alice", "7", "hi", "" }, b.Wait("MSG"));
      var y = SignIn("yahoo", "alice"); y.Send("MSG", "bob", "1", "other net", "");
      b.Send("MSG", "alice", "7", "back", "");
      Assert.Equal("back", a.Wait("MSG")[3]);
      Assert.Null(b.Wait("MSG", 1500));
    }

    [Fact]
    public void SubscriptionAnsweredShowsPresenceOnlyWhenAccepted()
    {
      Client a = SignIn("xmpp", "alice"), b = SignIn("xmpp", "bob"), c = SignIn("xmpp", "carol");
      a.Send("ADD", "bob", "Bob", "Friends", "Alice"); a.Send("ADD", "carol", "Carol", "Friends", "Alice");
      Assert.Equal(new[] { "SUBREQ", "alice", "Alice" }, b.Wait("SUBREQ"));
      b.Send("SUBANS", "alice", "1");
      Assert.Equal(new[] { "SUBOK", "bob", "1" }, a.Wait("SUBOK"));
      c.Wait("SUBREQ"); c.Send("SUBANS", "alice", "0");
      Assert.Equal(new[] { "SUBOK", "carol", "0" }, a.Wait("SUBOK"));
      b.Send("PRES", "away", "lunch"); c.Send("PRES", "dnd", "busy");
      var p = a.Wait("PRES");
      Assert.Equal(new[] { "bob", "away", "lunch" }, p.Skip(1).Take(3));
      Assert.Null(a.Wait("PRES", 1500));
    }

    [Fact]
    public void CallRingsIsAnsweredAndHungUp()
    {
      var a = new Client(sip); a.Send("REG", "0", "alice", "pw", "d"); Assert.Equal("1", a.Wait("REG")[2]);
      var b = new Client(sip); b.Send("REG", "0", "bob", "pw", "d"); b.Wait("REG");
      a.Send("CALL", "c1", "0", "sip:bob@d", "0");
      Assert.Equal("180", a.Wait("PROG").Concat(a.Wait("PROG")).Last());
      Assert.Equal(new[] { "INVITE", "c1", "alice", "0", "0" }, b.Wait("INVITE"));
      b.Send("ANSWER", "c1", "1"); Assert.NotNull(a.Wait("ANSWERED"));
      b.Send("HANGUP", "c1"); Assert.Equal(new[] { "END", "c1", "0" }, a.Wait("END"));
      a.Send("CALL", "c2", "0", "nobody", "0"); Assert.Equal("404", a.Wait("END")[2]);
    }

    [Fact]
    public void FollowMeForwardsHiddenCallerAndUnansweredCallIsMissed()
    {
      Func<string, string> call = q => new WebClient().DownloadString("http://127.0.0.1:" + web + "/" + q);
      call("SetFollowMe?user=0711&number=0722&active=true"); call("SetHideIdentity?user=alice&value=true");
      var a = new Client(sip); a.Send("REG", "0", "alice", "pw", "d");
      var b = new Client(sip); b.Send("REG", "1", "0722", "pw", "d"); b.Wait("REG");
      a.Send("CALL", "c1", "0", "0711@d", "0", "0");
      Assert.Equal(new[] { "INVITE", "c1", "", "0", "1" }, b.Wait("INVITE"));
      a.Send("HANGUP", "c1"); b.Wait("END");
      Assert.StartsWith("alice@@@", call("GetMissedCalls?user=x&phone=0722"));
      Assert.Equal("", call("GetMissedCalls?user=x&phone=0722"));
    }

    static string Des(string s, string k)
    {
      var d = new DESCryptoServiceProvider { Key = Encoding.ASCII.GetBytes(k), IV = Encoding.ASCII.GetBytes(k) };
      var b = Encoding.ASCII.GetBytes(s); return Convert.ToBase64String(d.CreateEncryptor().TransformFinalBlock(b, 0, b.Length));
    }

    [Fact]
    public void ScheduledSmsIsListedWithItsStatus()
    {
      const string key = "DEVKEY01";
      File.WriteAllText(Path.Combine(dir, "devices.txt"), key + "\n");
      Func<string, string> call = q => new WebClient().DownloadString("http://127.0.0.1:" + web + "/" + q);
      Func<string, string, string> p = (n, v) => n + "=" + Uri.EscapeDataString(Des(v, key)) + "&";
      string dev = p("dev", key);
      string past = call("AddScheduledSMS?" + p("user", "alice") + p("text", "hi") + p("to", "0711,0722") + p("start", "2024-03-05 10:00:00") + p("end", "") + p("type", "0") + dev);
      string future = call("AddScheduledSMS?" + p("user", "alice") + p("text", "later") + p("to", "0711") + p("start", DateTime.Now.AddDays(2).ToString("yyyy-MM-dd HH:mm:ss")) + p("type", "1") + dev);
      var t = new TripleDESCryptoServiceProvider();
      Func<string, string> dec = s => { var b = Convert.FromBase64String(s); return Encoding.ASCII.GetString(t.CreateDecryptor(Encoding.ASCII.GetBytes("PLACEHOLDER_DES_KEY_0123"), Encoding.ASCII.GetBytes("IV_PHLDR")).TransformFinalBlock(b, 0, b.Length)); };
      var list = dec(call("GetScheduledSMSs?" + p("user", "alice") + dev)).Split(new[] { "#^$@$2&" }, StringSplitOptions.None);
      Assert.Equal(2, list.Length);
      Assert.Equal(new[] { past, "hi", "0711,0722", "2024-03-05 10:00:00", "", "0", "202403051" }, list[0].Split(new[] { "@#$@5$%" }, StringSplitOptions.None).Where((s, i) => i != 1 && i != 8));
      Assert.Equal("0", dec(call("GetScheduledSMSStatus?" + p("id", future) + dev)));
      Assert.Equal("", call("GetScheduledSMSs?" + p("user", "alice") + p("dev", "OTHERKEY")));
    }
  }
}
