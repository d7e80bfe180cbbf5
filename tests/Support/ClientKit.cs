using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Daltalor.BO;
using Daltalor.Client;
using Daltalor.StandIns;
using Xunit;

namespace System.Runtime.CompilerServices
{
  [AttributeUsage(AttributeTargets.Method)]
  sealed class ModuleInitializerAttribute : Attribute { }
}

namespace Daltalor.Tests.Support
{
  [CollectionDefinition(ClientKit.Name)]
  public class ClientCollection : ICollectionFixture<ClientKit> { }

  // Shared test kit: the stand-in server in-process on free ports, settings pointing at it,
  // and the client started as Program.Main starts it (-user alice), signed in once per run on its own UI thread.
  public class ClientKit : IDisposable
  {
    public const string Name = "Client", User = "alice", Password = "secret", PeerUser = "bob";
    public static readonly string Root = Path.Combine(Path.GetTempPath(), "kit-" + Guid.NewGuid().ToString("N"));
    public readonly int XmppPort = FreePort(), SipPort = FreePort(), WebPort = FreePort();
    public readonly string DataDir = Path.Combine(Root, "server");
    public StandInServer Server { get; private set; }
    static Control ui;
    static Thread uiThread;
    static readonly ApplicationContext app = new ApplicationContext();

    // Before any test runs (module initializer): the client's UI thread with its message loop, where the client's
    // statics are first built (Communication makes the engine stand-ins, which post their events to the thread that
    // made them); XDG_CONFIG_HOME puts the client's settings folder (Paths, read once) under Root.
    [ModuleInitializer]
    internal static void StartUi()
    {
      Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
      GC.KeepAlive(typeof(XmppEngine)); // the Ax wrappers find the engine stand-ins among the loaded assemblies
      var ready = new ManualResetEvent(false);
      uiThread = new Thread(() =>
      {
        ui = new Control();
        GC.KeepAlive(ui.Handle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Communication).TypeHandle);
        ready.Set();
        Application.Run(app);
      }) { IsBackground = true, Name = "client UI" };
      uiThread.SetApartmentState(ApartmentState.STA);
      uiThread.Start();
      ready.WaitOne();
    }

    public static int FreePort() { var l = new TcpListener(IPAddress.Loopback, 0); l.Start(); int p = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop(); return p; }

    /// <summary>Starts the client as Program.Main does with -user alice: Application.Run(LoginDialog.Instance).</summary>
    public ClientKit()
    {
      StartServer();
      MakeContacts(User, PeerUser);
      WriteSettings(User);
      WriteSettings("_noone@daltalor"); // read by the login window before anyone has signed in on this machine
      Daltalor.Client.Program.cmd_args = new[] { "-user", User, Password, "-nobrowser", "-nocheckver" };
      Ui(() => { app.MainForm = LoginDialog.Instance; LoginDialog.Instance.Show(); });
      File.AppendAllText(Path.Combine(DataDir, "devices.txt"), Ui(() => LoginDialog.Instance.key) + "\n");
      if (!WaitFor(SignedIn, 30000))
        throw new Exception("the kit's client did not sign in as " + User + ": " + Ui(LoginError));
    }

    /// <summary>a and b in each other's contacts (web service) and XMPP rosters, both subscriptions accepted.</summary>
    public void MakeContacts(string a, string b)
    {
      using (Peer pa = Peer.Xmpp(this, a), pb = Peer.Xmpp(this, b))
        foreach (var x in new[] { new { P = pa, Me = a, Other = pb, Id = b } , new { P = pb, Me = b, Other = pa, Id = a } })
        {
          Web("SaveContact", "user=" + x.Me + "&id=" + x.Id + "&type=1&group=Friends&name=" + x.Id);
          x.P.Send("ADD", x.Id, x.Id, "Friends", x.Me);
          Assert.NotNull(x.Other.Wait("SUBREQ"));
          x.Other.Send("SUBANS", x.Me, "1");
          Assert.NotNull(x.P.Wait("SUBOK"));
        }
    }

    /// <summary>Calls a method of the stand-in web service (form fields as "a=1&b=2"); the reply text.</summary>
    public string Web(string method, string form)
    {
      using (var c = new WebClient())
      {
        c.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
        return c.UploadString("http://127.0.0.1:" + WebPort + "/" + method, form);
      }
    }

    public void StartServer() { Server = new StandInServer(); Server.Start(XmppPort, SipPort, WebPort, DataDir); }

    /// <summary>The user's settings file (plain XML, as boSettings reads it) pointing the client at the stand-in server;
    /// extra = more elements (each boSettings element once: the first occurrence counts).</summary>
    public string WriteSettings(string user, string extra = "", int xmppPort = 0)
    {
      string file = Ui(() => Paths.PathUsers) + user + ".dat";
      file = file.Replace('\\', Path.DirectorySeparatorChar);
      Directory.CreateDirectory(Path.GetDirectoryName(file));
      File.WriteAllText(file, "<?xml version=\"1.0\"?><boSettings><XmppIp>127.0.0.1</XmppIp><XmppDomain>127.0.0.1</XmppDomain>" +
        "<XmppPort>" + (xmppPort > 0 ? xmppPort : XmppPort) + "</XmppPort><SipIP>127.0.0.1</SipIP><PSTNIP>127.0.0.1</PSTNIP><SipPort>" + SipPort + "</SipPort>" +
        "<AfwdIP>127.0.0.1</AfwdIP><AfwdIPBackup>127.0.0.1</AfwdIPBackup><ProxyServerIP>127.0.0.1</ProxyServerIP>" +
        "<WebServiceUrl>http://127.0.0.1:" + WebPort + "/</WebServiceUrl><Language>EN</Language>" + extra + "</boSettings>");
      return file;
    }

    /// <summary>Runs a on the client's UI thread (where all client objects live) and waits for it.</summary>
    public void Ui(Action a) { Ui(() => { a(); return 0; }); }

    public T Ui<T>(Func<T> f)
    {
      if (ui == null || !ui.InvokeRequired) return f();
      T r = default(T);
      Exception ex = null;
      ui.Invoke(new MethodInvoker(() => { try { r = f(); } catch (Exception e) { ex = e; } }));
      if (ex != null) throw new Exception("on the UI thread: " + ex.Message, ex);
      return r;
    }

    /// <summary>Polls cond on the UI thread until it holds; false after ms.</summary>
    public bool WaitFor(Func<bool> cond, int ms = 5000)
    {
      for (DateTime end = DateTime.Now.AddMilliseconds(ms); ; Thread.Sleep(50))
      {
        if (Ui(cond)) return true;
        if (DateTime.Now > end) return false;
      }
    }

    /// <summary>Signed in as alice: XMPP answered, the main window shows, the login window is hidden.</summary>
    public bool SignedIn()
    {
      Credential me = Communication.Settings == null ? null : Communication.Settings.Credentials[(int)AccountType.Daltalor];
      return me != null && me.SignIn && me.UserId == User && Messenger.Instance.Visible && !LoginDialog.Instance.Visible;
    }

    /// <summary>Signs the client in again as alice (as the user does on the login window) if a test left it otherwise.</summary>
    public void EnsureSignedIn()
    {
      // a dialog that a failed test left open would hold the client's UI thread for every later test
      Ui(() => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) f.Close(); });
      if (Ui(SignedIn)) return;
      Ui(() => { if (Communication.Settings.Credentials[(int)AccountType.Daltalor].SignIn) LoginProcess.PerformLogout(); });
      // a failed server check is remembered for 2 s (LoginProcess.assumeFailurePeriod): press Sign in again until it passes
      for (DateTime end = DateTime.Now.AddSeconds(20); !Ui(SignedIn); )
      {
        Assert.True(DateTime.Now < end, "signed in again as " + User + ": " + Ui(LoginError));
        Ui(() => { if (LoginDialog.Instance.AcceptButton is Button b && b.Enabled) SignInAs(User, Password); });
        WaitFor(SignedIn, 2500);
      }
    }

    /// <summary>Types id and password in the login window and presses Sign in (UI thread).</summary>
    public static void SignInAs(string user, string password)
    {
      var boxes = LoginDialog.Instance.Controls.OfType<TextBox>().ToList();
      boxes.First(b => !b.UseSystemPasswordChar).Text = user;
      boxes.First(b => b.UseSystemPasswordChar).Text = password;
      ((Button)LoginDialog.Instance.AcceptButton).PerformClick();
    }

    /// <summary>The message the login window shows (its red label; UI thread).</summary>
    public static string LoginError()
    {
      return LoginDialog.Instance.Controls.OfType<Label>().First(l => l.ForeColor == System.Drawing.Color.Red).Text;
    }

    // Exit, last of the run (it ends the client): Application > Exit signs out and ends the message loop.
    public void Dispose()
    {
      try
      {
        EnsureSignedIn();
        using (Peer bob = Peer.Xmpp(this))
        {
          ui.BeginInvoke(new MethodInvoker(() => Messenger.Instance.itmExit.PerformClick()));
          Assert.True(uiThread.Join(10000), "Exit ends the client's message loop");
          Assert.True(bob.Saw(new[] { "PRES", User, "unavailable" }), "alice signed out");
          Assert.False(Messenger.Instance.icoSystray.Visible || LoginDialog.Instance.icoSystray.Visible);
        }
      }
      finally
      {
        // Forms left undisposed would be finalized at unload, where Mono's Form finalizer can throw (owned forms).
        foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
          foreach (Form o in f.OwnedForms.Concat(new[] { f })) GC.SuppressFinalize(o);
        Server.Stop();
        try { Directory.Delete(Root, true); } catch (Exception) { }
      }
    }
  }

  /// <summary>A second user on the stand-in server, speaking its line protocol (stubs/Server/XmppPart.cs, SipPart.cs).</summary>
  public class Peer : IDisposable
  {
    readonly TcpClient t;
    readonly StreamWriter w;
    readonly BlockingCollection<string[]> q = new BlockingCollection<string[]>();

    public Peer(int port)
    {
      t = new TcpClient("127.0.0.1", port);
      w = new StreamWriter(t.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
      var r = new StreamReader(t.GetStream(), Encoding.UTF8);
      new Thread(() => { try { string s; while ((s = r.ReadLine()) != null) q.Add(Line.Split(s)); } catch (Exception) { } }) { IsBackground = true }.Start();
    }

    /// <summary>Signed in on XMPP as user (initial presence sent: waiting requests and messages come now).</summary>
    public static Peer Xmpp(ClientKit kit, string user = ClientKit.PeerUser, string state = "available")
    {
      var p = new Peer(kit.XmppPort);
      p.Send("LOGIN", "xmpp", user, "pw", "peer");
      Assert.Equal("1", p.Wait("LOGIN")[1]);
      p.Send("PRES", state, "");
      return p;
    }

    /// <summary>Registered on SIP account 0 as user.</summary>
    public static Peer Sip(ClientKit kit, string user = ClientKit.PeerUser)
    {
      var p = new Peer(kit.SipPort);
      p.Send("REG", "0", user, "pw", "127.0.0.1");
      Assert.Equal("1", p.Wait("REG")[2]);
      return p;
    }

    public void Send(params string[] f) { w.WriteLine(Line.Join(f)); }

    /// <summary>The next line whose command is cmd (others are skipped); null after ms.</summary>
    public string[] Wait(string cmd, int ms = 5000)
    {
      string[] f;
      for (DateTime end = DateTime.Now.AddMilliseconds(ms); q.TryTake(out f, Math.Max(0, (int)(end - DateTime.Now).TotalMilliseconds));)
        if (f[0] == cmd) return f;
      return null;
    }

    /// <summary>Waits for a line that starts with these fields (others are skipped); false after ms.</summary>
    public bool Saw(string[] fields, int ms = 5000)
    {
      string[] f;
      for (DateTime end = DateTime.Now.AddMilliseconds(ms); q.TryTake(out f, Math.Max(0, (int)(end - DateTime.Now).TotalMilliseconds));)
        if (f.Length >= fields.Length && fields.SequenceEqual(f.Take(fields.Length))) return true;
      return false;
    }

    public void Dispose() { try { Send("BYE"); t.Close(); } catch (Exception) { } }
  }
}
