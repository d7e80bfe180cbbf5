using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Daltalor.BO;
using Daltalor.Client;
using Daltalor.Client.Align.Phones;
using Daltalor.NewCall;
using Daltalor.NewCall.History;
using Daltalor.Tests.Support;
using Xunit;
using HCall = Daltalor.NewCall.History.Call;
using Status = Daltalor.NewCall.CallLine.StatusType;

namespace Daltalor.Tests.Calls
{
  // Calls as the program joins them: RunningCalls -> CallHelper -> SIP engine stand-in -> stand-in server -> a peer.
  [Collection(ClientKit.Name)]
  public class CallTests : IDisposable
  {
    readonly ClientKit kit;
    public CallTests(ClientKit kit) { this.kit = kit; kit.EnsureSignedIn(); }

    /// <summary>
    /// Runs after every test; the wait for zero calls and no visible popup keeps a ringing or open
    /// call from leaking into the next test.
    /// </summary>
    public void Dispose() { kit.Ui(() => Helper.EndAllCalls()); kit.WaitFor(() => Helper.CallCount() == 0 && Popup() == null); }

    static CallHelper Helper { get { return Communication.CallHelper; } }
    /// <summary>
    /// Takes the last matching chat control, so the newest wins when several exist; it is null when
    /// none matches, which Shows tolerates but LineOf does not.
    /// </summary>
    static _ctrChatControl Chat(string id) { return Messenger.Instance.ChatControlsList.LastOrDefault(c => c.InnerContact != null && c.InnerContact.MessengerID == id); }
    /// <summary>
    /// Only visible popups count; a null id matches any caller.
    /// </summary>
    static CallPopup Popup(string id = null) { return Application.OpenForms.OfType<CallPopup>().FirstOrDefault(f => f.Visible && (id == null || f.Info.id == id)); }
    /// <summary>
    /// Searches the control's text and then every descendant depth-first; a null control gives
    /// false.
    /// </summary>
    static bool Shows(Control c, string text) { return c != null && (c.Text.Contains(text) || c.Controls.Cast<Control>().Any(x => Shows(x, text))); }
    static void Click(Control parent, string button) // as a click of the user (PerformClick needs a selectable button)
    {
      Button b = parent.Controls.OfType<Button>().FirstOrDefault(x => x.Text == button);
      // With no matching button at this level, every child is searched, so a matching button under
      // each of several children gets clicked.
      if (b == null) { foreach (Control c in parent.Controls) Click(c, button); return; }
      // OnClick is protected on Control, so reflection with NonPublic and Instance is needed to
      // raise the button's Click.
      typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(b, new object[] { EventArgs.Empty });
    }
    /// <summary>
    /// A negative line index means the UI holds no call line; it maps to invalid rather than being
    /// passed to GetCallLine.
    /// </summary>
    static Status LineOf(IOnCallUI ui) { return ui.Info.line < 0 ? Status.invalid : Helper.GetCallLine(ui.Info.line).Status; }
    static HCall Last() { return CallCollection.Instance.Count == 0 ? null : CallCollection.Instance.CallByIndex(CallCollection.Instance.Count - 1); }

    /// <summary>The peer (user) calls alice with call id cid; her popup rings.</summary>
    void Ring(Peer p, string cid, string user = "bob")
    {
      // The fourth field is the video flag: the video test sends "1" there for a video call.
      p.Send("CALL", cid, "0", "alice", "0", "0");
      Assert.True(kit.WaitFor(() => Popup(user) != null), "popup rings");
    }

    /// <summary>The next chat message to the peer whose html holds marker.</summary>
    static string Msg(Peer p, string marker)
    {
      // Reads MSG frames until Wait returns null; m[4] is the html part, and "" comes back when no
      // frame holds the marker.
      for (string[] m; (m = p.Wait("MSG")) != null;)
        if (m[4].Contains(marker)) return m[4];
      return "";
    }

    [Fact]
    public void CallContactRingsIsAnsweredAndEndsOnBothSides()
    {
      using (var bob = Peer.Sip(kit))
      {
        // Goes through the web-request entry point rather than RunningCalls.
        Assert.True(kit.Ui(() => Messenger.Instance.OnIncomingWebRequest("call", "bob"))); // the "call" web request
        string[] inv = bob.Wait("INVITE");
        // INVITE fields 2 and 3 are the caller and the video flag: alice, audio only.
        Assert.Equal(new[] { "alice", "0" }, inv.Skip(2).Take(2));
        Assert.True(kit.WaitFor(() => Shows(Chat("bob"), "Ringing")));
        bob.Send("ANSWER", inv[1], "1");
        Assert.True(kit.WaitFor(() => Shows(Chat("bob"), "In call") && LineOf(Chat("bob")) == Status.Connected));
        bob.Send("HANGUP", inv[1]);
        Assert.True(kit.WaitFor(() => Helper.CallCount() == 0 && !Shows(Chat("bob"), "In call")));
        // The call was placed by alice, was connected and is no longer running.
        Assert.True(kit.Ui(() => Last().Type == CallType.Dialed && Last().Started && !Last().IsCallInProgress && Last().Info.Partner == "bob"));
      }
    }

    [Fact]
    public void IncomingCallPopupAcceptsAndLocalHangUpEndsTheCall()
    {
      using (var bob = Peer.Sip(kit))
      {
        Ring(bob, "in1");
        Assert.True(kit.Ui(() => Shows(Chat("bob"), "is calling you")));
        // The popup's accept must send ANSWERED to the peer, then the popup closes and the chat
        // shows the call.
        kit.Ui(() => RunningCalls.AcceptAudioCall(Popup()));
        Assert.NotNull(bob.Wait("ANSWERED"));
        Assert.True(kit.WaitFor(() => Popup() == null && Shows(Chat("bob"), "In call")));
        kit.Ui(() => RunningCalls.EndCall(Chat("bob")));
        // A local hang-up ends with code "0", unlike the 486 of a rejected call.
        Assert.Equal("0", bob.Wait("END")[2]);
        Assert.True(kit.Ui(() => Last().Type == CallType.Received && Last().Started && !Last().IsCallInProgress));

        // accepting one of two ringing calls ends the other once the user agrees
        using (var carol = Peer.Sip(kit, "carol"))
        {
          Ring(bob, "in2");
          Ring(carol, "in3", "carol");
          // Queued with BeginInvoke so this Ui action returns while the confirmation dialog is
          // open; the test then finds that MessageOutput and sets its DialogResult to agree.
          kit.Ui(() => Messenger.Instance.BeginInvoke(new MethodInvoker(() => RunningCalls.AcceptAudioCall(Popup("bob")))));
          Assert.True(kit.WaitFor(() => Application.OpenForms.OfType<MessageOutput>().Any(f => f.Visible)));
          kit.Ui(() => Application.OpenForms.OfType<MessageOutput>().Last(f => f.Visible).DialogResult = DialogResult.OK);
          Assert.NotNull(carol.Wait("END"));
          Assert.NotNull(bob.Wait("ANSWERED"));
        }
      }
    }

    [Fact] // rejected call, call to a user who is not signed in, missed calls
    public void RejectedAndUnreachableCallsEndWithTheirMessages()
    {
      using (var bob = Peer.Sip(kit))
      {
        Ring(bob, "rej1");
        kit.Ui(() => RunningCalls.RejectCall(Popup()));
        // 486 is the SIP "Busy Here" response used for a rejected call.
        Assert.Equal("486", bob.Wait("END")[2]);
        Assert.True(kit.WaitFor(() => Popup() == null && Helper.CallCount() == 0));
      }
      // carol has no peer signed in, so the call ends without ever starting.
      kit.Ui(() => RunningCalls.MakeCall("carol", false));
      Assert.True(kit.WaitFor(() => Helper.CallCount() == 0 && Last().Info.Partner == "carol" && !Last().IsCallInProgress && !Last().Started));
      // The unreachable call is recorded as missed for carol on the web service.
      Assert.Contains("alice@@@", kit.Web("GetMissedCalls", "phone=&user=carol"));
    }

    [Fact]
    public void PhoneNumberCallHidesIdentityAndSendsDtmf()
    {
      using (var number = Peer.Sip(kit, "40721000111"))
        try
        {
          // The dialled number has dots and a leading 0, yet the test expects it to reach the peer
          // registered as 40721000111.
          kit.Ui(() => { Communication.Settings.HideIdentity = true; Messenger.Instance.CallNumber("0721.000.111", false); });
          string[] inv = number.Wait("INVITE");
          // With HideIdentity the INVITE's caller field is empty.
          Assert.Equal("", inv[2]); // anonymous
          number.Send("ANSWER", inv[1], "1");
          PhoneControl phone = kit.Ui(() => Messenger.Instance.PhoneControl);
          Assert.True(kit.WaitFor(() => LineOf(phone) == Status.Connected && Helper.GetCallLine(phone.Info.line).IsPhone));
          // Pressing a keypad button on a connected call sends that digit as DTMF.
          kit.Ui(() => Click(phone, "5"));
          Assert.Equal("5", number.Wait("DTMF")[2]);
          // The table is refreshed first so the duration column holds current text.
          kit.Ui(() => phone.RefreshCallTable());
          Assert.DoesNotContain("-", kit.Ui(() => phone.Controls.OfType<ListView>().Single().Items[0].SubItems[1].Text)); // the time so far
          kit.Ui(() => RunningCalls.EndCall(phone));
          Assert.NotNull(number.Wait("END"));
          Assert.True(kit.Ui(() => phone.txtPhoneNumber.Enabled)); // takes a new number
        }
        finally { kit.Ui(() => Communication.Settings.HideIdentity = false); }
    }

    [Fact]
    public void VideoCallOpensTheVideoWindowAndWebcamNeedsACamera()
    {
      using (var bob = Peer.Sip(kit))
      {
        // A video call is requested, so the INVITE's video flag must be "1".
        kit.Ui(() => RunningCalls.MakeCall("bob", true));
        string[] inv = bob.Wait("INVITE");
        Assert.Equal("1", inv[3]);
        bob.Send("ANSWER", inv[1], "1");
        Assert.True(kit.WaitFor(() => Application.OpenForms.OfType<VideoWindow>().Any(w => w.Visible)));
        bob.Send("HANGUP", inv[1]);
        Assert.True(kit.WaitFor(() => !Application.OpenForms.OfType<VideoWindow>().Any()));
        bob.Send("CALL", "v2", "0", "alice", "1", "0"); // alice is the callee and accepts with video
        Assert.True(kit.WaitFor(() => Popup("bob") != null));
        // The accept-with-video handler is called directly, as the button would.
        kit.Ui(() => Popup().btnAcceptBoth_Click(null, null));
        Assert.True(kit.WaitFor(() => Application.OpenForms.OfType<VideoWindow>().Any(w => w.Visible)));
        kit.Ui(() => RunningCalls.EndCall(Chat("bob")));
        Assert.True(kit.WaitFor(() => !Application.OpenForms.OfType<VideoWindow>().Any()));
      }
      // A camera is taken to exist when /dev holds a video* device; HasCamera must agree.
      bool camera = Directory.Exists("/dev") && Directory.GetFiles("/dev", "video*").Any();
      Assert.Equal(camera, kit.Ui(() => Helper.HasCamera()));
      // With a camera present the "not connected" message cannot appear, so the test stops here.
      if (camera) return;
      // Queued so the message window can open after this Ui action has returned.
      kit.Ui(() => Messenger.Instance.BeginInvoke(new MethodInvoker(() => Messenger.Instance.ShowWebcamWindow(null, -1))));
      Assert.True(kit.WaitFor(() => Application.OpenForms.OfType<MessageDetails>().Any(f => Shows(f, "webcam is not connected"))));
      kit.Ui(() => Application.OpenForms.OfType<MessageDetails>().First().Close());
    }

    [Fact]
    public void HistoryListsMissedCallsInRedAndDeletes()
    {
      Messenger m = kit.Ui(() => Messenger.Instance);
      ListView list = kit.Ui(() => m.PhoneControl.Controls.OfType<ListView>().Single());
      using (var bob = Peer.Sip(kit))
      {
        Ring(bob, "miss1");
        // Hanging up while it rings leaves a received call that never started: a missed call.
        bob.Send("HANGUP", "miss1");
        Assert.True(kit.WaitFor(() => Popup() == null && !Last().IsCallInProgress));
        HCall missed = kit.Ui(() => Last());
        kit.Ui(() =>
        {
          Assert.True(missed.Type == CallType.Received && !missed.Started);
          GC.KeepAlive(list.Handle); // as shown: Mono selects items of a list that has its window
          // The missed call is the first row and is drawn in red.
          Assert.Equal(System.Drawing.Color.Red, list.Items[0].ForeColor);
          Assert.Same(m.mnuCallInformations, list.ContextMenuStrip); // the right-click menu
          list.Items[0].Selected = true;
          // This entry places a new call to the selected row's partner, which the following INVITE
          // wait checks.
          m.deleteEntryToolStripMenuItem.PerformClick(); // "Call"
        });
        Assert.NotNull(bob.Wait("INVITE"));
        Assert.True(kit.WaitFor(() => Last().Type == CallType.Dialed && Last().Info.Partner == "bob"));
        HCall dialled = kit.Ui(() => Last());
        // Deleting missed calls must remove the missed entry and keep the dialled one.
        kit.Ui(() => { Helper.EndAllCalls(); m.deleteMissedToolStripMenuItem.PerformClick(); });
        // Only the dialled entry survives among the two calls this test added to the history.
        Assert.Equal(new[] { dialled }, kit.Ui(() => Enumerable.Range(0, CallCollection.Instance.Count).Select(CallCollection.Instance.CallByIndex).Where(c => c == missed || c == dialled).ToArray()));
      }
      kit.Ui(() => RunningCalls.MakeCall("carol", false));
      Assert.True(kit.WaitFor(() => Helper.CallCount() == 0));
      // The unreachable call to carol leaves missed calls that the MissedCalls dialog finds.
      Assert.True(kit.Ui(() => { using (var d = new MissedCalls("", "carol")) return d.hasCalls; }));
    }

    [Fact]
    public void ConferenceInvitesJoinsWithVoiceAndLosesAMember()
    {
      using (var bobIm = Peer.Xmpp(kit))
      using (var bobSip = Peer.Sip(kit))
      {
        _ctrChatControl conf = kit.Ui(() =>
        {
          var c = Messenger.Instance.OpenConferenceWindow();
          // alice hosts with voice, so accepting members get a SIP call from her.
          c.ConferenceUseVoice = c.ConferenceIsHost = true;
          c.AddConferenceMyUser();
          Messenger.Instance.InviteNewConferenceUser("bob");
          return c;
        });
        try
        {
          string invite = Msg(bobIm, "[CONFERENCE_INVITATION]");
          // The invitation lists the host, the voice flag and a further flag, and carries the
          // conference id.
          Assert.Contains("[CONFERENCE_INVITATION]\nalice\nTrue\nFalse\n", invite);
          Assert.Contains(kit.Ui(() => conf.ConferenceID), invite);
          // bob answers over IM with the same flag layout as the invitation.
          Protocol(bobIm, "[CONFERENCE_ACCEPT]\nbob\nTrue\nFalse");
          // The host replies with the member list, alice then bob followed by "@".
          Assert.Contains("[CONFERENCE_USERS_LIST]\nalice\nbob@", Msg(bobIm, "[CONFERENCE_USERS_LIST]"));
          Assert.True(kit.WaitFor(() => conf.InnerContacts.Any(c => c.MessengerID == "bob")));
          // After the IM accept, the host places the voice call to the new member.
          string[] inv = bobSip.Wait("INVITE"); // the host calls the member for voice
          bobSip.Send("ANSWER", inv[1], "1");
          // Both alice and bob are counted in the voice conference.
          Assert.True(kit.WaitFor(() => Helper.Conference() != null && Helper.ConferenceUserCount() == 2));
          Protocol(bobIm, "[CONFERENCE_USER_LEFT]\nbob");
          // A USER_LEFT message removes bob from the window's contacts.
          Assert.True(kit.WaitFor(() => !conf.InnerContacts.Any()));
        }
        finally { kit.Ui(() => Messenger.Instance.CloseConference()); }
      }
    }

    [Fact] // the invited side; rule: the host's call within 5 s of accepting joins without a popup
    public void AcceptedInvitationJoinsTheHostsVoiceCall()
    {
      using (var bobIm = Peer.Xmpp(kit))
      using (var bobSip = Peer.Sip(kit))
        try
        {
          // The fields are host, voice flag, a further flag, the two-line message and the
          // conference id conf-1.
          Protocol(bobIm, "[CONFERENCE_INVITATION]\nbob\nTrue\nFalse\nhello\nall\nconf-1"); // a message of two lines
          Assert.True(kit.WaitFor(() => Application.OpenForms.OfType<ConferenceCallDialog>().Any(d => d.Visible)));
          // Accepting sends CONFERENCE_ACCEPT back and opens the conference window with conf-1.
          kit.Ui(() => Click(Application.OpenForms.OfType<ConferenceCallDialog>().First(d => d.Visible), "Accept"));
          Assert.Contains("[CONFERENCE_ACCEPT]\nalice\nTrue\nFalse", Msg(bobIm, "[CONFERENCE_ACCEPT]"));
          Assert.Equal("conf-1", kit.Ui(() => Messenger.Instance.ConferenceWindow().ConferenceID));
          // The host's call arrives soon after accepting, so it is answered without a ringing
          // popup.
          bobSip.Send("CALL", "cf1", "0", "alice", "0", "0");
          Assert.NotNull(bobSip.Wait("ANSWERED"));
          Assert.True(kit.Ui(() => Popup() == null && Helper.Conference().Host == "bob"));
        }
        finally { kit.Ui(() => { Messenger.Instance.CloseConference(); Messenger.Instance.ConferenceHost = ""; }); }
    }

    /// <summary>A Daltalor protocol message from the peer, framed as DaltalorCommProtocol sends it.</summary>
    static void Protocol(Peer p, string msg)
    {
      // The text is HTML-encoded and wrapped in a body after the protocol marker, as a chat
      // message from bob.
      p.Send("MSG", "alice", "9", "", "<body>[DaltalorCommProtocol]" + System.Net.WebUtility.HtmlEncode(msg) + "</body>");
    }

    [Fact] // rule: two calls at most; a caller already on a line is turned away
    public void ThirdIncomingCallAndSecondCallFromTheSameCallerAreRejected()
    {
      using (var bob = Peer.Sip(kit))
      using (var carol = Peer.Sip(kit, "carol"))
      using (var dave = Peer.Sip(kit, "dave"))
      {
        foreach (var u in new[] { "bob", "carol" })
        {
          Peer p = u == "bob" ? bob : carol;
          Ring(p, "l-" + u, u);
          // Answers each ringing call straight through CallHelper, audio only, filling both lines.
          kit.Ui(() => Helper.RespondToCall(Popup(u).Info.line, u, false, false));
          Assert.NotNull(p.Wait("ANSWERED"));
        }
        Assert.Equal(2, kit.Ui(() => Helper.CallCount()));
        dave.Send("CALL", "l-dave", "0", "alice", "0", "0");
        // With two lines busy, a third caller gets 486.
        Assert.Equal("486", dave.Wait("END")[2]);
        bob.Send("CALL", "l-bob2", "0", "alice", "0", "0");
        // bob already holds a line, so his second call is refused even though the call count is
        // the limit.
        Assert.Equal("486", bob.Wait("END")[2]);
        // a call asked for at the limit is dropped and does not hold back the calls asked for later
        kit.Ui(() => Helper.MakeCall("dave", false, false, false));
        kit.Ui(() => Helper.EndAllCalls());
        Assert.True(kit.WaitFor(() => Helper.CallCount() == 0));
        kit.Ui(() => Helper.MakeCall("dave", false, false, false));
        Assert.NotNull(dave.Wait("INVITE"));
      }
    }

    [Fact] // rule: the engine's line status strings as CallHelper maps them
    public void HoldStatesFollowBothSides()
    {
      using (var bob = Peer.Sip(kit))
      {
        Ring(bob, "h1");
        kit.Ui(() => RunningCalls.AcceptAudioCall(Popup()));
        Assert.NotNull(bob.Wait("ANSWERED"));
        int line = kit.Ui(() => Chat("bob").Info.line);
        // Holding locally sends HOLD with "1" and sets HoldLocal.
        kit.Ui(() => Helper.HoldCall(line, true));
        Assert.Equal("1", bob.Wait("HOLD")[2]);
        Assert.Equal(Status.HoldLocal, kit.Ui(() => Helper.GetCallLine(line).Status));
        bob.Send("HOLD", "h1", "1");
        // When the peer holds too, the line is Hold.
        Assert.True(kit.WaitFor(() => Helper.GetCallLine(line).Status == Status.Hold));
        kit.Ui(() => Helper.HoldCall(line, false));
        // Releasing only the local hold leaves the peer's, so the line becomes HoldRemote.
        Assert.Equal(Status.HoldRemote, kit.Ui(() => Helper.GetCallLine(line).Status));
      }
    }

    [Fact] // rule: call durations and types of the history
    public void HistoryDurationAndType()
    {
      var c = new HCall { Started = true };
      // 3725 s is 1 h, 2 min and 5 s, so Duration gives "01:02:05".
      c.EndTime = c.StartTime.AddSeconds(3725);
      Assert.Equal("01:02:05", c.Duration);
      // A new history call defaults to Received.
      Assert.Equal(CallType.Received, c.Type);
      // A call that never started shows "00:00".
      Assert.Equal("00:00", new HCall { Type = CallType.Dialed }.Duration);
      Assert.True(new HCall().IsCallInProgress);
    }
  }
}
