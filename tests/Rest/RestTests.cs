/*
 * Tests the client's wider features through its signed-in window: browser requests over a pipe,
 * the second-launch signal, argument quoting and the settings key, relay settings, a second
 * account type, avatars, search, the settings dialog and its language, contact-tree drawing,
 * version download and the start page. Private handlers and fields are reached by reflection
 * through Field and GetMethod. Modal queues the opening of a dialog with BeginInvoke and waits for
 * it to show, so the test can go on driving it. Most tests undo their changes in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Daltalor.BO;
using Daltalor.Client;
using Daltalor.Tests.Support;
using Xunit;
using ZAccount = ZenvaBex.AccountType;

namespace Daltalor.Tests.Rest
{
  // Web-browser requests, wake-up, restart, relay, other messengers, avatar, search, settings, help/about, version
  // check and the web pages, as the user reaches them in the signed-in client of the kit.
  [Collection(ClientKit.Name)]
  public class RestTests
  {
    readonly ClientKit kit;
    public RestTests(ClientKit kit) { this.kit = kit; kit.EnsureSignedIn(); }

    /// <summary>
    /// Yields lazily, in pre-order: each control comes before its children, unlike the order of
    /// ChatTests.All.
    /// </summary>
    static IEnumerable<Control> All(Control c) { foreach (Control x in c.Controls) { yield return x; foreach (var y in All(x)) yield return y; } }
    /// <summary>
    /// When o is a Type the field is read as static with a null target. The name is matched at any
    /// visibility, and a missing field gives a NullReferenceException.
    /// </summary>
    static object Field(object o, string name) { return (o as Type ?? o.GetType()).GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance).GetValue(o is Type ? null : o); }
    /// <summary>
    /// Returns null when no open chat matches both the messenger ID and the account type.
    /// </summary>
    static _ctrChatControl Chat(string id, ZAccount type = ZAccount.Daltalor) { return Messenger.Instance.ChatControlsList.FirstOrDefault(c => c.InnerContact != null && c.InnerContact.MessengerID == id && c.InnerContact.Type == type); }
    /// <summary>
    /// The list is copied first so that closing chats does not change the collection being
    /// enumerated.
    /// </summary>
    void CloseChats() { kit.Ui(() => { foreach (var c in Messenger.Instance.ChatControlsList.ToList()) Messenger.Instance.CloseChat(c.InnerContact.ID, false); }); }

    // Opens a modal dialog of the client from a posted call (the test keeps driving the UI thread) and waits for it.
    T Modal<T>(Action open) where T : Form
    {
      // The opening is queued rather than run inside kit.Ui, so this call returns before the
      // dialog blocks.
      kit.Ui(() => Messenger.Instance.BeginInvoke(new MethodInvoker(open)));
      T f = null;
      // The predicate stores the form it finds in f.
      Assert.True(kit.WaitFor(() => (f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible)) != null), typeof(T).Name + " shown");
      return f;
    }

    SettingsManager SettingsDialog() { return Modal<SettingsManager>(() => typeof(Messenger).GetMethod("itmSettings_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Messenger.Instance, new object[] { null, EventArgs.Empty })); }
    /// <summary>
    /// The window title comes first, then every button caption in All's order.
    /// </summary>
    static string[] Texts(Form f) { return new[] { f.Text }.Concat(All(f).OfType<Button>().Select(b => b.Text)).ToArray(); }
    /// <summary>
    /// Clicks the first button whose DialogResult is r.
    /// </summary>
    static void Press(Form f, DialogResult r) { All(f).OfType<Button>().First(b => b.DialogResult == r).PerformClick(); }

    [Fact]
    public void BrowserRequestsReachTheRunningCopyThroughThePipe()
    {
      var h = new HandleWebBrowserRequests();
      // The reader is started before any request is written.
      h.StartRead();
      using (var bob = Peer.Sip(kit))
        try
        {
          h.WriteRequest("daltalor://browser/sendim"); // no "?": dropped, the next one still comes
          Thread.Sleep(600); // one request per launch: the pipe takes the next once this one is read
          h.WriteRequest("http://site/browser/sendim?bob");
          // This wait is given 8000 instead of the default.
          Assert.True(kit.WaitFor(() => Chat("bob") != null, 8000), "sendim opens the chat");
          CloseChats();
          h.WriteRequest("daltalor://browser/call?bob");
          // A "call" request makes the client send an INVITE to the SIP peer.
          Assert.NotNull(bob.Wait("INVITE", 8000));
          Assert.True(kit.WaitFor(() => Chat("bob") != null), "call opens the chat");
        }
        finally
        {
          h.Close();
          // Every call line is ended, up to LineCount, so no call outlives the test.
          kit.Ui(() => { for (int i = 0; i < Communication.CallHelper.LineCount; i++) Communication.CallHelper.EndCall(i); });
          CloseChats();
        }
    }

    [Fact]
    public void SecondLaunchSignalRestoresTheMainWindow()
    {
      kit.Ui(() => Messenger.Instance.Hide());
      // Setting the named event makes the hidden main window show again.
      NamedEvent.new_("DaltalorOtherInstance").Set();
      Assert.True(kit.WaitFor(() => Messenger.Instance.Visible), "woken up");
    }

    [Fact]
    public void RestartedCopyGetsTheCredentialsAndTheSettingsKey()
    {
      var quote = typeof(Daltalor.Client.Program).GetMethod("quoteArgument", BindingFlags.NonPublic | BindingFlags.Static);
      var values = new[] { "my user", "p\"a ss\\", "", "q\\\"" };
      // Each value is quoted by the client's private quoteArgument and joined with spaces.
      string args = string.Join(" ", values.Select(v => (string)quote.Invoke(null, new object[] { v })));
      // printf gets the quoted line with no shell, and prints each argument it receives on its own
      // line.
      var p = Process.Start(new ProcessStartInfo("printf", "\"%s\\n\" " + args) { UseShellExecute = false, RedirectStandardOutput = true });
      // Every value, including the empty one, embedded quotes and trailing backslashes, comes back
      // unchanged. Take drops the empty piece after the final newline.
      Assert.Equal(values, p.StandardOutput.ReadToEnd().Split('\n').Take(values.Length).ToArray());
      Daltalor.Client.Program.cmd_args = new[] { "-user", values[0], "@" };
      string u = null, pw = null;
      Assert.True(Daltalor.Client.Program.hasUsernameAndPasswInCmdLine(ref u, ref pw));
      Assert.Equal(new[] { "my user", "" }, new[] { u, pw });
      // The restarted copy reads the settings key from disk while this process still runs.
      string kept = Utils.GetGuidPassword();
      try
      {
        // Once the stored Guid value is deleted, GetGuidPassword has to make a new one.
        using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Fabrikam Soft\Daltalor", true)) key.DeleteValue("Guid");
        string made = Utils.GetGuidPassword();
        // The new key must already be in the registry file on disk.
        Assert.Contains(made, File.ReadAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".mono/registry/CurrentUser/software/fabrikam soft/daltalor/values.xml")));
      }
      finally { Microsoft.Win32.Registry.SetValue(Daltalor.Client.Program.registry, "Guid", kept); }
    }

    [Fact]
    public void RelaySwitchReachesTheSipEngine()
    {
      var saved = kit.Ui(() => Communication.Settings.ServerConnection);
      try
      {
        foreach (var mode in new[] { boSettings.ServerConnectionType.Relay, boSettings.ServerConnectionType.Direct, boSettings.ServerConnectionType.Firewall })
        {
          // Relay and Firewall both turn relay and STUN support on. Direct turns both off.
          bool on = mode != boSettings.ServerConnectionType.Direct;
          kit.Ui(() => { Communication.Settings.ServerConnection = mode; LoginProcess.UpdateServerConnection(); });
          Assert.Equal(new[] { on, on }, kit.Ui(() => new[] { Communication.Sip.EnableRelaySupport, Communication.Sip.EnableStunSupport }));
        }
      }
      finally { kit.Ui(() => { Communication.Settings.ServerConnection = saved; LoginProcess.UpdateServerConnection(); }); }
    }

    static void ForgetYahoo() { Communication.Settings.Credentials[(int)AccountType.Yahoo].UserId = Communication.Settings.Credentials[(int)AccountType.Yahoo].Password = ""; }

    /// <summary>
    /// Opens its own connection on the Yahoo account type. The LOGIN reply must carry "1", and the
    /// peer then announces itself as available.
    /// </summary>
    Peer Yahoo(string user)
    {
      var p = new Peer(kit.XmppPort);
      p.Send("LOGIN", "yahoo", user, "pw", "");
      Assert.Equal("1", p.Wait("LOGIN")[1]);
      p.Send("PRES", "available", "");
      return p;
    }

    [Fact]
    public void YahooAccountSignsInWithItsContactsAndChatsBothWays()
    {
      using (var me = Yahoo("alice_y"))
      using (var bob = Yahoo("bob_y"))
      {
        // Each side adds the other and accepts the SUBREQ that results, so each is in the other's
        // list. "me" then sends BYE, which frees alice_y for the client's sign-in below.
        me.Send("ADD", "bob_y", "Bob", "Yahoo friends", "alice_y");
        bob.Wait("SUBREQ");
        bob.Send("SUBANS", "alice_y", "1");
        bob.Send("ADD", "alice_y", "alice_y", "Friends", "bob_y");
        me.Wait("SUBREQ");
        me.Send("SUBANS", "bob_y", "1");
        me.Send("BYE");
        var first = SettingsDialog(); // opened before on the general page
        // The first dialog is left on tab 0 and cancelled, so the dialog opened next starts from
        // there.
        kit.Ui(() => { ((TabControl)Field(first, "tabs")).SelectedIndex = 0; Press(first, DialogResult.Cancel); });
        Assert.True(kit.WaitFor(() => !first.Visible));
        // The Connect menu item opens the same settings dialog, but on the accounts page.
        var settings = Modal<SettingsManager>(() => Messenger.Instance.connectToolStripMenuItem_Click(null, EventArgs.Empty));
        try
        {
          kit.Ui(() =>
          {
            Assert.False(((TabControl)Field(settings, "tabs")).TabPages[0].Visible, "the accounts page is shown, not the general one");
            ((TextBox[])Field(settings, "txtUser"))[0].Text = "alice_y";
            ((TextBox[])Field(settings, "txtPassword"))[0].Text = "pw";
            ((Button[])Field(settings, "btnSign"))[0].PerformClick();
          });
          // The test waits until the client is signed in and the other account's contact is in the
          // tree.
          Assert.True(kit.WaitFor(() => Communication.Settings.Credentials[(int)AccountType.Yahoo].SignIn
            && ZenvaBex.ContactsManager.GetContact("bob_y", ZAccount.Yahoo) != null), "signed in, contact in the tree");
          // The sign button's caption changes to "Sign out" once the reply arrives.
          Assert.True(kit.WaitFor(() => ((Button[])Field(settings, "btnSign"))[0].Text == "Sign out"), "the button follows the reply");
          bob.Send("MSG", "alice_y", "0", "hi from yahoo", "");
          Assert.True(kit.WaitFor(() => Chat("bob_y", ZAccount.Yahoo) != null
            && All(Chat("bob_y", ZAccount.Yahoo)).OfType<RichTextBox>().Any(r => r.Text.Contains("hi from yahoo"))), "message shown");
          kit.Ui(() =>
          {
            var chat = Chat("bob_y", ZAccount.Yahoo);
            All(chat).OfType<TextBox>().First(t => t.Multiline).Text = "hi back";
            // The reply goes through the chat's private SendMessage, once the multiline input box
            // is filled.
            chat.GetType().GetMethod("SendMessage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(chat, null);
          });
          var got = bob.Wait("MSG");
          // Field 1 of the MSG is the sender and field 3 is the text.
          Assert.Equal(new[] { "alice_y", "hi back" }, new[] { got[1], got[3] });
        }
        finally
        {
          kit.Ui(() => { settings.Close(); LoginProcess.PerformFederatedLogout(ZAccount.Yahoo); ForgetYahoo(); });
          CloseChats();
        }
      }
    }
    [Fact]
    public void FederatedSessionTakenElsewhereIsReportedButOwnSignOutIsNot()
    {
      Func<bool> signedIn = () => Communication.Settings.Credentials[(int)AccountType.Yahoo].SignIn;
      Func<OkMessageBox> box = () => Application.OpenForms.OfType<OkMessageBox>().FirstOrDefault(f => f.Visible);
      kit.Ui(() =>
      {
        var c = Communication.Settings.Credentials[(int)AccountType.Yahoo];
        c.UserId = "carol_y@yahoo.com"; // signs in as carol_y
        c.Password = "pw";
        LoginProcess.PerformFederatedLogin(ZAccount.Yahoo);
      });
      Assert.True(kit.WaitFor(signedIn));
      kit.Ui(() => LoginProcess.PerformFederatedLogout(ZAccount.Yahoo));
      // For one second the client must stay signed out with no message box: WaitFor must time out
      // and return false.
      Assert.False(kit.WaitFor(() => signedIn() || box() != null, 1000), "own sign-out: signed out, no box");
      kit.Ui(() => LoginProcess.PerformFederatedLogin(ZAccount.Yahoo));
      Assert.True(kit.WaitFor(signedIn));
      // A second sign-in as "carol_y" from another connection takes over the session.
      using (Yahoo("carol_y"))
      {
        OkMessageBox b = null;
        Assert.True(kit.WaitFor(() => (b = box()) != null), "session lost box");
        kit.Ui(() => { b.Close(); ForgetYahoo(); });
        // The client is signed out, and the lost session was reported in an OkMessageBox.
        Assert.False(kit.Ui(signedIn), "signed out once taken elsewhere");
      }
    }

    [Fact]
    public void AvatarPickedIsStoredUploadedAndSentToContacts()
    {
      using (var bob = Peer.Xmpp(kit))
      {
        var dlg = Modal<AvatarManager>(() => typeof(Messenger).GetMethod("picAvatar_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Messenger.Instance, new object[] { null, EventArgs.Empty }));
        kit.Ui(() =>
        {
          var picked = new System.Drawing.Bitmap(150, 100); // what Browse picks from the image file
          // The picture is put straight into the dialog's private "selected" field before OK is
          // pressed.
          typeof(AvatarManager).GetField("selected", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(dlg, picked);
          All(dlg).OfType<Button>().First(b => b.DialogResult == DialogResult.OK).PerformClick();
        });
        Assert.True(kit.WaitFor(() => !dlg.Visible));
        string stored = kit.Ui(() => Communication.Settings.AvatarString);
        // The stored avatar is base64 image data, scaled to 72 by 72 from the 150 by 100 picture.
        Assert.Equal(new System.Drawing.Size(72, 72), new System.Drawing.Bitmap(new MemoryStream(Convert.FromBase64String(stored))).Size);
        // The web service returns the same base64 string for the user.
        Assert.Equal(stored, kit.Web("GetAvatar", "user=" + ClientKit.User));
        string[] pres;
        // PRES messages are read until one comes from the user with field 5 equal to the stored
        // avatar. A null from Wait ends the loop, and the next assert then fails.
        while ((pres = bob.Wait("PRES")) != null && !(pres[1] == ClientKit.User && pres[5] == stored)) { }
        Assert.NotNull(pres);
      }
    }

    [Fact]
    public void SearchBoxOpensTheSearchPage()
    {
      string dir = Path.Combine(ClientKit.Root, "browser"), log = Path.Combine(dir, "opened.txt"), path = Environment.GetEnvironmentVariable("PATH");
      Directory.CreateDirectory(dir);
      // The script placed first on PATH writes its arguments to the log.
      File.WriteAllText(Path.Combine(dir, "iexplore.exe"), "#!/bin/sh\necho \"$@\" > " + log + "\n"); // records the page instead of showing it
      Process.Start("chmod", "+x " + Path.Combine(dir, "iexplore.exe")).WaitForExit();
      Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
      try
      {
        kit.Ui(() =>
        {
          var box = (TextBox)Field(Messenger.Instance, "textBoxSearch");
          box.Text = "cheap: calls  to&from";
          typeof(Messenger).GetMethod("textBoxSearch_KeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Messenger.Instance, new object[] { box, new KeyEventArgs(Keys.Return) });
          // Pressing Return clears the search box.
          Assert.Equal("", box.Text);
        });
        // Waits up to 50 times 100 ms, 5 seconds, for the script to run.
        for (int i = 0; i < 50 && !File.Exists(log); i++) Thread.Sleep(100);
        // In the query the colon is dropped, the double space becomes a single "+", and "&" is
        // encoded as %26.
        Assert.Equal("http://www.google.ro/search?hl=ro&q=cheap+calls+to%26from", File.ReadAllText(log).Trim());
      }
      finally { Environment.SetEnvironmentVariable("PATH", path); }
    }

    [Fact]
    public void SettingsDialogSavesOnOkAndDropsOnCancel()
    {
      Func<boSettings, object[]> values = s => new object[] { s.ShowTimestamp, s.UserComesOnline, s.UserGoesOffline };
      var before = kit.Ui(() => values(Communication.Settings));
      // Each chosen value differs from the value it replaces, so both outcomes can be told apart.
      var chosen = new object[] { !(bool)before[0], (string)before[1] == "busy" ? "DefaultRing" : "busy", (string)before[2] == "busy" ? "" : "busy" };
      // Cancel runs first, then OK. Each result is checked in memory and again after reloading
      // from disk.
      foreach (var ok in new[] { false, true })
      {
        var dlg = SettingsDialog();
        kit.Ui(() =>
        {
          // "bound" maps setting names to the dialog's controls.
          var bound = (Dictionary<string, Control>)Field(dlg, "bound");
          ((CheckBox)bound["ShowTimestamp"]).Checked = (bool)chosen[0];
          ((ComboBox)bound["UserComesOnline"]).SelectedItem = chosen[1]; // the sign-in and sign-out sounds, among the client's
          ((ComboBox)bound["UserGoesOffline"]).SelectedItem = chosen[2];
          Press(dlg, ok ? DialogResult.OK : DialogResult.Cancel);
        });
        Assert.True(kit.WaitFor(() => !dlg.Visible));
        Assert.Equal(ok ? chosen : before, kit.Ui(() => values(Communication.Settings)));
        Assert.Equal(ok ? chosen : before, kit.Ui(() => values(Communication.Settings.Load(Utils.GetGuidPassword()))));
      }
      // The earlier values are put back and saved, so the settings file is restored.
      kit.Ui(() =>
      {
        var s = Communication.Settings;
        s.ShowTimestamp = (bool)before[0]; s.UserComesOnline = (string)before[1]; s.UserGoesOffline = (string)before[2];
        Messenger.Instance.SaveSettings();
      });
    }

    // Sets the language in the settings dialog (OK); the dialog's texts as it opened.
    string[] SetLanguage(string language)
    {
      var dlg = SettingsDialog();
      string[] shown = kit.Ui(() => Texts(dlg));
      // The captions are read as the dialog opened, before OK applies the new language.
      kit.Ui(() => { ((ComboBox)Field(dlg, "cmbLanguage")).SelectedItem = language; Press(dlg, DialogResult.OK); });
      Assert.True(kit.WaitFor(() => !dlg.Visible));
      return shown;
    }

    [Fact]
    public void DialogsFollowTheLanguageChosenInSettings()
    {
      string[] about, avatar, settings;
      SetLanguage("RO");
      try
      {
        var a = Modal<About>(() => typeof(Messenger).GetMethod("itmAbout_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Messenger.Instance, new object[] { null, EventArgs.Empty }));
        // The About texts are read while RO is in effect, then the window is closed.
        about = kit.Ui(() => { var t = Texts(a); a.Close(); return t; });
        var m = Modal<AvatarManager>(() => typeof(Messenger).GetMethod("picAvatar_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Messenger.Instance, new object[] { null, EventArgs.Empty }));
        avatar = kit.Ui(() => { var t = Texts(m); Press(m, DialogResult.Cancel); return t; });
      }
      finally { settings = SetLanguage("EN"); }
      Assert.Equal(new[] { "Despre", "Închide" }, about);
      Assert.Contains("Anulează", avatar);
      Assert.Contains("Setări", settings);
      // The next dialog opens under EN.
      Assert.Contains("Settings", SetLanguage("EN"));
    }

    [Fact]
    public void ContactsAvatarIsDrawnInTheDetailedView()
    {
      var pic = new System.Drawing.Bitmap(8, 8);
      using (var g = System.Drawing.Graphics.FromImage(pic)) g.Clear(System.Drawing.Color.Red);
      var png = new MemoryStream();
      pic.Save(png, System.Drawing.Imaging.ImageFormat.Png);
      string data = Convert.ToBase64String(png.ToArray());
      // The red 8 by 8 PNG is uploaded for the peer through the web service, escaped as form data.
      kit.Web("UploadAvatar", "user=" + ClientKit.PeerUser + "&data=" + Uri.EscapeDataString(data));
      using (var bob = Peer.Xmpp(kit))
      {
        bob.Send("AVATAR", data); // the new picture goes out with bob's presence
        int behindName = 0;
        Func<int> rowEnd = () => // the colour the tree draws at the right end of bob's row
        {
          var tree = All(Messenger.Instance.contactsControl).OfType<TreeView>().First();
          // The peer's row is searched for among second-level nodes, by text starting with the
          // user name and " - ".
          var row = tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).FirstOrDefault(n => n.Text.StartsWith(ClientKit.PeerUser + " - "));
          // Until the row exists rowEnd gives 0, which keeps WaitFor polling.
          if (row == null) return 0;
          var shot = new System.Drawing.Bitmap(tree.Width, tree.Height);
          tree.DrawToBitmap(shot, new System.Drawing.Rectangle(0, 0, tree.Width, tree.Height));
          using (var g = System.Drawing.Graphics.FromImage(shot)) // bob's name drawn as the selected node
            typeof(ZenvaBex.ContactsControl).GetMethod("tree_DrawNode", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Messenger.Instance.contactsControl, new object[] { tree, new DrawTreeNodeEventArgs(g, row, row.Bounds, TreeNodeStates.Selected) });
          // This pixel sits just inside the row's top-left corner, where the selected name is
          // drawn.
          behindName = shot.GetPixel(row.Bounds.Left + 1, row.Bounds.Top + 1).ToArgb();
          // The avatar is sampled half an item height in from the tree's right edge, at the middle
          // of the row.
          return shot.GetPixel(tree.ClientSize.Width - tree.ItemHeight / 2, row.Bounds.Top + tree.ItemHeight / 2).ToArgb();
        };
        Assert.True(kit.WaitFor(() => rowEnd() == System.Drawing.Color.Red.ToArgb()), "bob's avatar in the detailed view");
        Assert.NotEqual(System.Drawing.Color.White.ToArgb(), behindName); // the selected contact's name is highlighted
      }
    }

    [Fact]
    public void VersionCheckDownloadsANewerReleaseForTheLauncher()
    {
      // The listener serves on a free local port, and the release folder stands in for the
      // start-up folder.
      string dir = Path.Combine(ClientKit.Root, "release") + "/", url = "http://127.0.0.1:" + ClientKit.FreePort() + "/";
      Directory.CreateDirectory(dir);
      // The manifest lists itself and Resources/a.txt at the given version.
      Func<string, string> manifest = v => "<Daltalor><Files><Folder /><File>Manifest.xml</File><Version>" + v + "</Version><Status /></Files>" +
        "<Files><Folder>Resources</Folder><File>a.txt</File><Version>" + v + "</Version><Status /></Files></Daltalor>";
      File.WriteAllText(dir + "Manifest.xml", manifest("1.0.0.0"));
      var files = new Dictionary<string, string> { { "/Manifest.xml", manifest("1.0.0.0") }, { "/Resources/a.txt", "new file" } };
      var http = new HttpListener();
      http.Prefixes.Add(url);
      http.Start();
      // Serves each requested path from the files map. Any exception, including the one raised
      // when the listener stops, ends the loop.
      new Thread(() => { try { for (;;) { var c = http.GetContext(); var b = System.Text.Encoding.UTF8.GetBytes(files[c.Request.Url.AbsolutePath]); c.Response.OutputStream.Write(b, 0, b.Length); c.Response.Close(); } } catch (Exception) { } }) { IsBackground = true }.Start();
      var startUp = typeof(Paths).GetField("pathStartUp", BindingFlags.NonPublic | BindingFlags.Static);
      // The original start-up path is kept so it can be put back.
      object saved = startUp.GetValue(null);
      try
      {
        startUp.SetValue(null, dir);
        Paths.UrlDaltalorUpdate = url;
        // Same version on both sides: HasNewVersion returns false.
        Assert.False(kit.Ui(() => LoginProcess.HasNewVersion()), "same version");
        files["/Manifest.xml"] = manifest("1.2.0.0");
        // A newer remote version returns true and downloads the release into Paths.Web.
        Assert.True(kit.Ui(() => LoginProcess.HasNewVersion()), "newer version");
        string web = Paths.Web.Replace('\\', '/');
        Assert.Equal("new file", File.ReadAllText(web + "Resources/a.txt"));
        // The downloaded manifest has its Status set to "ok".
        Assert.Contains("<Status>ok</Status>", File.ReadAllText(web + "Manifest.xml"));
      }
      finally { startUp.SetValue(null, saved); Paths.UrlDaltalorUpdate = ""; http.Stop(); }
    }

    [Fact]
    public void StartPageFollowsTheLanguageAndAdvertsReloadOnRestore()
    {
      // Reads the text of the first LinkLabel inside the Messenger control named by field.
      Func<string, string> link = field => kit.Ui(() => All((Control)Field(Messenger.Instance, field)).OfType<LinkLabel>().First().Text);
      try
      {
        Paths.UrlDaltalorStartPage_EN = "http://127.0.0.1:9/start";
        Paths.UrlDaltalorAdvertising = "http://127.0.0.1:9/ad";
        // Setting lastShownTime to MinValue makes the advert reload due at this restore.
        kit.Ui(() => { typeof(Messenger).GetField("lastShownTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Messenger.Instance, DateTime.MinValue); Messenger.Instance.MultiLanguage(); Messenger.Instance.AppRestore(); });
        Assert.Equal(new[] { "http://127.0.0.1:9/start", "http://127.0.0.1:9/ad" }, new[] { link("startPage"), link("advertising") });
        Paths.UrlDaltalorStartPage_EN = Paths.UrlDaltalorAdvertising = "";
        kit.Ui(() => { Messenger.Instance.MultiLanguage(); Messenger.Instance.AppRestore(); }); // adverts reload at most every 45 s
        // The start page follows the emptied address at once, while the advert keeps its earlier
        // address.
        Assert.Equal(new[] { "", "http://127.0.0.1:9/ad" }, new[] { link("startPage"), link("advertising") });
      }
      finally { Paths.UrlDaltalorStartPage_EN = Paths.UrlDaltalorAdvertising = ""; }
    }
  }
}
