using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AxSIPCOMMLib;
using AxXMPPCOMMLib;
using Daltalor.StandIns;
using Daltalor.Tests.Server;
using Daltalor.Tests.Support;
using Xunit;

namespace Daltalor.Tests.Engines
{
  // The Ax wrappers as the app uses them, over the engine stand-ins (found by CLSID) and the stand-in server.
  [Collection(ClientKit.Name)]
  public class EngineTests : IDisposable
  {
    readonly int xmpp = ServerTests.FreePort(), sip = ServerTests.FreePort();
    readonly StandInServer server = new StandInServer();
    readonly List<string> events = new List<string>(); // filled on the UI thread
    readonly ClientKit kit;

    // The wrappers live on the UI thread of the test run (the kit's), where the stand-ins post their events, as
    // ActiveX controls do: Mono's WinForms pumps one UI thread here.
    public EngineTests(ClientKit kit)
    {
      this.kit = kit;
      server.Start(xmpp, sip, ServerTests.FreePort(), Path.Combine(Path.GetTempPath(), "eng-test-" + Guid.NewGuid().ToString("N")));
    }

    public void Dispose() { server.Stop(); }

    // Takes the first event that starts with prefix, once it has come; null after 10 s.
    string Wait(string prefix)
    {
      string e = null;
      kit.WaitFor(() => (e = events.FirstOrDefault(x => x.StartsWith(prefix))) != null, 10000);
      if (e != null) kit.Ui(() => events.Remove(e));
      return e;
    }

    AxXmppComm Xmpp(string user)
    {
      var x = kit.Ui(() => new AxXmppComm());
      kit.Ui(() => {
      x.OnLoginResponse += (s, e) => events.Add(user + " login " + x.IsLoggedIn());
      x.OnAddContactRequest += (s, e) => events.Add(user + " request " + e.bstrJid);
      x.OnUpdateContactState += (s, e) => events.Add(user + " state " + e.bstrJid + " " + e.bstrState);
      x.OnChatMessage += (s, e) => events.Add(user + " chat " + string.Join("|", (object[])e.v));
      x.OnConnectionLost += (s, e) => events.Add(user + " lost");
      x.SetServer("127.0.0.1", xmpp);
      x.Domain = "d";
      x.Login(user, "pw", "office"); });
      Assert.Equal(user + " login True", Wait(user + " login"));
      kit.Ui(() => x.SetPresence("available", ""));
      return x;
    }

    [Fact]
    public void XmppSignsInAndReceivesChat()
    {
      AxXmppComm a = Xmpp("alice"), b = Xmpp("bob");
      kit.Ui(() => a.AddContact("bob@d", "", "", "Bob", "Friends"));
      Assert.Equal("bob request alice@d", Wait("bob request"));
      kit.Ui(() => b.AddContactResponse("alice@d", true));
      Assert.Equal("alice state bob@d available", Wait("alice state"));
      kit.Ui(() => a.SendChatMessageHTML(a.CreateChatSession(), "bob@d", "hi", "<b>hi</b>"));
      Assert.Equal("bob chat 1|alice@d|hi|<b>hi</b>", Wait("bob chat"));
      Assert.True(kit.Ui(() => a.get_SeeContactState("bob@d")));
      server.Stop();
      Assert.NotNull(Wait("alice lost"));
    }

    AxSipComm Sip(string user)
    {
      var x = kit.Ui(() => new AxSipComm());
      kit.Ui(() => {
      x.OnRegisterResponse += (s, e) => events.Add(user + " reg " + ((object[])e.v)[0]);
      x.OnCallRequest += (s, e) => events.Add(user + " request " + ((object[])e.v)[0] + " " + ((object[])e.v)[2]);
      x.OnCallResponse += (s, e) => events.Add(user + " response " + string.Join(" ", ((object[])e.v).Take(4)));
      x.OnEndCall += (s, e) => events.Add(user + " end " + ((object[])e.v)[0]);
      x.SelectedSipAccount = 0;
      x.SetProxyServer(0, "127.0.0.1", sip);
      x.SetAccount(0, user, user, "pw");
      x.Register(); });
      Assert.Equal(user + " reg 1", Wait(user + " reg"));
      return x;
    }

    [Fact]
    public void SipCallRingsIsAnsweredAndEndsOnBothSides()
    {
      AxSipComm a = Sip("alice"), b = Sip("bob");
      int line = kit.Ui(() => a.GrabLine(-1));
      kit.Ui(() => a.Call("bob@127.0.0.1", false, false, false));
      Assert.Equal("bob request 0 alice@127.0.0.1", Wait("bob request"));
      Assert.Equal("alice response " + line + " 0 180 ringing", Wait("alice response " + line + " 0 180"));
      kit.Ui(() => b.RespondCall(0, true));
      Assert.Equal("alice response " + line + " 1 200 established", Wait("alice response " + line + " 1"));
      Assert.Equal("established", kit.Ui(() => { b.SelectedLine = 0; return b.GetLineStatus(); }));
      kit.Ui(() => { a.SelectedLine = line; a.EndCall(false); });
      Assert.Equal("bob end 0", Wait("bob end"));
      Assert.Equal("idle idle", kit.Ui(() => b.GetLineStatus() + " " + a.GetLineStatus()));
    }
  }
}
