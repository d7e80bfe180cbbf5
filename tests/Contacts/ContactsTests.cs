/*
 * Drives the signed-in Messenger of the shared kit on its UI thread, while peers on the line
 * protocol act as other users and report the presence and subscription lines they receive. Each
 * test works through windows, menu items and handlers, then checks three things: the contacts
 * tree, flattened to "group/node" strings, the settings, and the server's contact rows from
 * kit.Web("GetContacts"). Handlers that open a modal dialog are queued with Later, so that Answer
 * can then wait for that dialog, fill it and close it. Tests that add contacts or rename bob undo
 * this at the end, because later tests expect bob as "Friends/bob".
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Daltalor.BO;
using Daltalor.Client;
using Daltalor.Tests.Support;
using Xunit;
using ZenvaBex;
using static Daltalor.Tests.Messaging.ChatTests;
using AccountType = ZenvaBex.AccountType;
using Contact = ZenvaBex.Contact;

namespace Daltalor.Tests.Contacts
{
  // Presence and the contact list of the kit's client (alice); other users on the line protocol.
  [Collection(ClientKit.Name)]
  public class ContactsTests
  {
    readonly ClientKit kit;
    /// <summary>
    /// xUnit builds a new instance for each test, and tests in this collection sign out, so every
    /// test first makes sure the client is signed in again.
    /// </summary>
    public ContactsTests(ClientKit kit) { this.kit = kit; kit.EnsureSignedIn(); }
    static Messenger M { get { return Messenger.Instance; } }
    static boSettings S { get { return Communication.Settings; } }
    /// <summary>
    /// The tests treat a null result as meaning the contact is not in the list.
    /// </summary>
    static Contact C(string id) { return ContactsManager.GetContact(id, AccountType.Daltalor); }

    /// <summary>
    /// The action is queued with BeginInvoke, so kit.Ui returns at once; a handler that shows a
    /// modal dialog would otherwise block kit.Ui until the dialog closed, and Answer could never
    /// run.
    /// </summary>
    void Later(Action a) { kit.Ui(() => M.BeginInvoke(new MethodInvoker(a))); }

    /// <summary>Waits for the visible dialog T, then fills it and presses the button giving r (UI thread).</summary>
    void Answer<T>(DialogResult r, Action<T> fill = null) where T : Form
    {
      T f = null;
      // Takes the most recently opened visible T; the assignment inside the lambda keeps it for
      // the next step.
      Assert.True(kit.WaitFor(() => (f = Application.OpenForms.OfType<T>().LastOrDefault(x => x.Visible)) != null), typeof(T).Name + " shown");
      // The fill runs before the click; the button is matched by its DialogResult or by a Tag
      // equal to r.
      kit.Ui(() => { fill?.Invoke(f); All<Button>(f).First(b => b.DialogResult == r || r.Equals(b.Tag)).PerformClick(); });
    }

    /// <summary>
    /// The handler is not public, so it is called through reflection as if the key had been typed
    /// into the combo.
    /// </summary>
    static void Key(char c) { typeof(Messenger).GetMethod("cmbStatus_KeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(M, new object[] { M.cmbStatus, new KeyPressEventArgs(c) }); }
    /// <summary>
    /// A carriage return stands for Enter, which commits the typed text as a custom status.
    /// </summary>
    static void Type(string status) { M.cmbStatus.Text = status; Key('\r'); }
    static TreeView T { get { return All<TreeView>(M.contactsControl)[0]; } }
    /// <summary>
    /// Lists only two levels, group then child, e.g. "Friends/bob - Available"; nodes below that
    /// are not included.
    /// </summary>
    static string[] Tree() { return T.Nodes.Cast<TreeNode>().SelectMany(g => g.Nodes.Cast<TreeNode>().Select(n => g.Text + "/" + n.Text)).ToArray(); }
    /// <summary>
    /// A prefix match lets "Work/Bobby" match a node carrying a status suffix, and lets "G3/" match
    /// any child of group G3.
    /// </summary>
    static bool Has(string node) { return Tree().Any(n => n.StartsWith(node)); }
    /// <summary>
    /// Selects the group itself, or the first child of it whose text starts with node; First throws
    /// if there is none.
    /// </summary>
    static void Pick(string group, string node = null)
    {
      TreeNode g = T.Nodes.Cast<TreeNode>().First(n => n.Text == group);
      T.SelectedNode = node == null ? g : g.Nodes.Cast<TreeNode>().First(n => n.Text.StartsWith(node));
    }

    [Fact]
    public void StatusFromComboTrayAndCustomTextReachesBob()
    {
      using (var bob = Peer.Xmpp(kit))
      {
        // The combo's own text for index 3 is read back, so the check does not depend on the UI
        // language.
        string phone = kit.Ui(() => { M.cmbStatus.SelectedIndex = 3; return M.cmbStatus.Text; });
        Assert.True(bob.Saw(new[] { "PRES", ClientKit.User, "dnd", phone }), "combo: On the phone");
        kit.Ui(() => M.statusNotatdeskMenuItem.PerformClick());
        Assert.True(bob.Saw(new[] { "PRES", ClientKit.User, "away" }), "tray: Not at my desk");
        // The expected text is trimmed of its surrounding spaces.
        kit.Ui(() => Type("  In a meeting "));
        Assert.True(bob.Saw(new[] { "PRES", ClientKit.User, "chat", "In a meeting" }), "custom text");
        // The custom text must land in one of the six saved slots.
        Assert.Contains("In a meeting", kit.Ui(() => new[] { S.CustomStatus1, S.CustomStatus2, S.CustomStatus3, S.CustomStatus4, S.CustomStatus5, S.CustomStatus6 }));
        kit.Ui(() => M.statusAvailableMenuItem.PerformClick());
        Assert.True(bob.Saw(new[] { "PRES", ClientKit.User, "chat" }));
      }
    }

    // The combo keeps six custom texts, the oldest dropped, a known text not added again; saved in the user's file.
    [Fact]
    public void CustomStatusesKeepTheSixNewestInSettings()
    {
      // Seven texts are typed, one more than the six slots can hold.
      kit.Ui(() => { for (int i = 1; i <= 7; i++) Type("custom " + i); M.cmbStatus.SelectedIndex = 1; });
      // Slots hold "custom 2" to "custom 7" in order: "custom 1", the oldest, was dropped.
      Assert.Equal(Enumerable.Range(2, 6).Select(i => "custom " + i), kit.Ui(() => new[] { S.CustomStatus1, S.CustomStatus2, S.CustomStatus3, S.CustomStatus4, S.CustomStatus5, S.CustomStatus6 }));
      Assert.Equal(15, kit.Ui(() => M.cmbStatus.Items.Count));
      // Loading the file again with the GUID password shows that the newest text reached the
      // user's file, not only memory.
      Assert.Equal("custom 7", kit.Ui(() => S.Load(Utils.GetGuidPassword()).CustomStatus6));
      kit.Ui(() => Type("custom 4"));
      // Typing "custom 4", already known, leaves slot 1 at "custom 2", so nothing was shifted out.
      Assert.Equal("custom 2", kit.Ui(() => { M.cmbStatus.SelectedIndex = 1; return S.CustomStatus1; }));
    }

    // StatusToDaltalorState: the combo's names (ZenvaBex.ContactStatus) and the old ones give the XMPP state.
    [Fact]
    public void PresenceNamesMapToXmppStates()
    {
      using (var bob = Peer.Xmpp(kit))
      {
        foreach (var p in new[] { "ON_PHONE dnd", "Busy dnd", "NOT_IN_OFFICE away", "OUT_TO_LUNCH away", "INVISIBLE xa", "offline xa", "what? chat", "AVAILABLE chat" })
        {
          // s[0] is the presence name sent as both status and text; s[1] is the XMPP state bob
          // should see, e.g. "what?" gives "chat".
          string[] s = p.Split(' ');
          kit.Ui(() => Communication.Contacts.XmppSetPresence(s[0], s[0]));
          Assert.True(bob.Saw(new[] { "PRES", ClientKit.User, s[1], s[0] }), p);
        }
        // Sets the client back to available, so the next test starts from there.
        kit.Ui(() => Communication.Contacts.XmppSetPresence("AVAILABLE", M.cmbStatus.Text));
      }
    }

    [Fact]
    public void AddContactWithCtrlAIntoGroupAndDeleteIt()
    {
      using (var carol = Peer.Xmpp(kit, "carol"))
      {
        Later(() => M.itmAddContact_Click(null, EventArgs.Empty));
        Answer<ContactDialog>(DialogResult.OK, d =>
        {
          // Boxes are ordered by their top edge in dialog coordinates, which works across nested
          // containers, so index 0 is the top box.
          var boxes = All<TextBox>(d).OrderBy(b => d.PointToClient(b.PointToScreen(default(System.Drawing.Point))).Y).ToArray();
          boxes[0].Text = "carol"; boxes[1].Text = "Carol C";
          All<ComboBox>(d)[0].Text = "Mates";
        });
        // carol must receive a subscription request that comes from alice.
        Assert.Equal(new[] { "SUBREQ", ClientKit.User }, carol.Wait("SUBREQ").Take(2));
        Assert.True(kit.WaitFor(() => Tree().Contains("Mates/Carol C")));
        // The server row holds tab-separated fields ending in the group and the display name.
        Assert.Contains("carol\t1\tMates\tCarol C", kit.Web("GetContacts", "user=alice"));

        kit.Ui(() => M.contactsControl.SelectNodeByContact(C("carol")));
        Later(() => M.itmDeleteContact.PerformClick());
        Answer<MessageOutput>(DialogResult.OK);
        // Deleting has to remove carol from both the contact list and the tree.
        Assert.True(kit.WaitFor(() => C("carol") == null && !Tree().Any(n => n.Contains("Carol"))));
        Assert.DoesNotContain("carol", kit.Web("GetContacts", "user=alice"));
      }
    }

    // Adding contacts, importing phones and calling numbers rest on it: a phone contact keeps its numbers when the contacts load again at the next sign-in.
    [Fact]
    public void PhoneContactKeepsItsNumbersAfterSigningInAgain()
    {
      Later(() => M.itmAddContact_Click(null, EventArgs.Empty));
      Answer<ContactDialog>(DialogResult.OK, d =>
      {
        var boxes = All<TextBox>(d).OrderBy(b => d.PointToClient(b.PointToScreen(default(System.Drawing.Point))).Y).ToArray();
        // The top box, the ID, is left empty; the name, phone and mobile boxes are filled.
        boxes[1].Text = "Pizza"; boxes[2].Text = "0213000000"; boxes[3].Text = "0744000000";
      });
      Func<Contact> pizza = () => ContactsManager.Contacts.FirstOrDefault(c => c.Name == "Pizza");
      Assert.True(kit.WaitFor(() => pizza() != null));
      // Signing out and in again reloads the contacts, which is where the numbers must survive.
      kit.Ui(() => LoginProcess.PerformLogout());
      kit.EnsureSignedIn();
      Assert.Equal(new[] { "0213000000", "0744000000" }, kit.Ui(() => new[] { pizza().PhoneNumber, pizza().MobileNumber }));
      // Removes the contact locally and on the server.
      kit.Ui(() => { var p = pizza(); ContactsManager.DeleteContact(p); NetworkManager.DeleteContact(p); M.RefreshContactsTree(); });
    }

    [Fact]
    public void EditContactNameAndGroup()
    {
      var bob = kit.Ui(() => C(ClientKit.PeerUser));
      kit.Ui(() => M.contactsControl.SelectNodeByContact(bob));
      Later(() => M.contactsControl.EditSelectedContact());
      // The editable box that holds bob's current title is renamed.
      Answer<ContactDialog>(DialogResult.OK, d => { All<TextBox>(d).First(b => !b.ReadOnly && b.Text == bob.Title).Text = "Bobby"; All<ComboBox>(d)[0].Text = "Work"; });
      Assert.True(kit.WaitFor(() => Has("Work/Bobby")));
      Assert.Contains("bob\t1\tWork\tBobby", kit.Web("GetContacts", "user=alice"));
      // Restores bob's name and moves him back to Friends, where later tests look for him.
      kit.Ui(() => { bob.Name = ClientKit.PeerUser; ContactsManager.MoveContactToGroup(bob, "Work", "Friends"); M.RefreshContactsTree(); });
    }

    // Several contacts at once, and groups: new (Add contact into it), move, rename, delete; a person split.
    [Fact]
    public void DeleteSeveralMoveAndGroups()
    {
      // Three contacts are saved on the server and added locally in group G1.
      kit.Ui(() => { foreach (var id in new[] { "x1", "x2", "x3" }) ContactsManager.AddContact(NetworkManager.SaveNewContact(id, AccountType.Daltalor, "G1", id)); M.RefreshContactsTree(); });
      Later(() => M.PerformMultipleContactDelete());
      // Only x1 and x2 are checked, found through each item's Tag; x3 must stay.
      Answer<MultipleSelectContactForm>(DialogResult.OK, f => { foreach (ListViewItem i in All<ListView>(f)[0].Items) i.Checked = i.Tag is Contact c && (c.MessengerID == "x1" || c.MessengerID == "x2"); });
      Answer<MessageOutput>(DialogResult.OK);
      Assert.True(kit.WaitFor(() => C("x1") == null && C("x2") == null && C("x3") != null));
      Assert.Contains("x3\t1\tG1\tx3", kit.Web("GetContacts", "user=alice"));

      // Answers whatever generic prompt form shows up, by typing into its first text box.
      Action<string> ask = v => Answer<Form>(DialogResult.OK, f => All<TextBox>(f)[0].Text = v);
      kit.Ui(() => Pick("G1", "x3"));
      Later(() => M.contactsControl.MoveTo()); ask("G2");
      Assert.True(kit.WaitFor(() => Has("G2/x3")));
      kit.Ui(() => Pick("G2"));
      Later(() => M.contactsControl.RenameGroup()); ask("G3");
      // The rename has to reach the contact's GroupName, not only the node.
      Assert.True(kit.WaitFor(() => Has("G3/x3") && C("x3").GroupName == "G3"));
      Assert.Contains("x3\t1\tG3\tx3", kit.Web("GetContacts", "user=alice"));
      // Wraps x3 in a person "Pair", then splits it: the person goes away and x3 shows on its own.
      kit.Ui(() => { var p = new Person("Pair") { GroupName = "G3" }; p.ContactIDs.Add(C("x3").ID); ContactsManager.AddPerson(p); M.RefreshContactsTree(); Pick("G3", "Pair"); M.contactsControl.SplitPerson(); });
      Assert.True(kit.Ui(() => Has("G3/x3") && !Has("G3/Pair") && ContactsManager.Persons.Count == 0));
      kit.Ui(() => Pick("G3"));
      Later(() => M.contactsControl.DeleteGroup());
      Answer<MessageOutput>(DialogResult.OK);
      // Deleting the group keeps x3, which must still be found, but moves it out of G3.
      Assert.True(kit.WaitFor(() => !Has("G3/") && C("x3").GroupName != "G3"));
      kit.Ui(() => { var x = C("x3"); ContactsManager.DeleteContact(x); NetworkManager.DeleteContact(x); M.RefreshContactsTree(); });
    }

    [Fact]
    public void IncomingRequestAcceptedIntoGroupRejectedOrFromAnIgnoredChat()
    {
      using (Peer dan = Peer.Xmpp(kit, "dan"), eve = Peer.Xmpp(kit, "eve"), fay = Peer.Xmpp(kit, "fay"))
      {
        // dan asks to add alice; she confirms the message, then picks group "Club" in the next
        // dialog.
        dan.Send("ADD", ClientKit.User, "Alice", "Pals", "Dan");
        Answer<MessageOutput>(DialogResult.OK);
        Answer<GroupSelectionDialog>(DialogResult.OK, d => All<ComboBox>(d)[0].Text = "Club");
        // Accepting answers with SUBOK "1", followed by alice's own request to dan.
        Assert.Equal(new[] { "SUBOK", ClientKit.User, "1" }, dan.Wait("SUBOK"));
        Assert.Equal(ClientKit.User, dan.Wait("SUBREQ")[1]);
        dan.Send("SUBANS", ClientKit.User, "1");
        // Once dan accepts, he shows up online in Club.
        Assert.True(kit.WaitFor(() => C("dan") != null && C("dan").GroupName == "Club" && !C("dan").IsOffline && Has("Club/Dan - Available")));

        eve.Send("ADD", ClientKit.User, "Alice", "Pals", "Eve");
        Answer<MessageOutput>(DialogResult.Cancel);
        // Cancel sends SUBOK "0", and eve is not added.
        Assert.Equal(new[] { "SUBOK", ClientKit.User, "0" }, eve.Wait("SUBOK"));

        // The messenger tab is selected so that fay's chat can become visible.
        kit.Ui(() => M.tabMessenger.SelectedTab = M.tabPageMessenger);
        fay.Send("MSG", ClientKit.User, "0", "hi", "");
        _ctrChatControl chat = null;
        // The chat is focused on each poll until it shows.
        Assert.True(kit.WaitFor(() => { chat = M.GetChatControl("fay@@@daltalor"); if (chat != null) M.FocusOnChat(chat); return chat != null && chat.Visible; }), "fay's chat shows");
        kit.Ui(() => Btn(chat, "_Ignore", "Ignore").PerformClick());
        // Ignore makes alice appear unavailable to fay.
        Assert.True(fay.Saw(new[] { "PRES", ClientKit.User, "unavailable" }), "Ignore blocks fay over XMPP");
        fay.Send("ADD", ClientKit.User, "Alice", "Pals", "Fay");
        // A later request from the ignored user gets no answer within 1.5 s.
        Assert.Null(fay.Wait("SUBOK", 1500));
        // No prompt opened, and neither eve nor fay was added.
        Assert.False(kit.Ui(() => Application.OpenForms.OfType<MessageOutput>().Any(f => f.Visible) || C("eve") != null || C("fay") != null));
        kit.Ui(() => { var d = C("dan"); ContactsManager.DeleteContact(d); NetworkManager.DeleteContact(d); M.RefreshContactsTree(); });
      }
    }

    // gus deletes alice from his list; she is told, and he leaves hers.
    [Fact]
    public void ContactWhoDeletesAliceLeavesHerListAndSheIsTold()
    {
      using (var gus = Peer.Xmpp(kit, "gus"))
      {
        // alice asks gus over XMPP and adds him to her local list.
        kit.Ui(() => { Communication.Contacts.XmppAddContact("gus", "", "", "Gus", "Friends"); ContactsManager.AddContact(NetworkManager.SaveNewContact("gus", AccountType.Daltalor, "Friends", "Gus")); });
        Assert.NotNull(gus.Wait("SUBREQ"));
        gus.Send("SUBANS", ClientKit.User, "1");
        Assert.True(kit.WaitFor(() => !C("gus").IsOffline));
        // gus's list loses alice on the server; his DEL line then tells the client about it.
        kit.Web("DeleteContact", "user=gus&id=alice&type=1");
        gus.Send("DEL", ClientKit.User);
        string told = null;
        bool whole = false;
        Answer<MessageDetails>(DialogResult.OK, f =>
        {
          Label l = All<Label>(f).Single();
          told = l.Text;
          // The label's text is measured with word wrap inside its padded client area; it must fit
          // in height, so no part is cut off.
          whole = TextRenderer.MeasureText(l.Text, l.Font, new Size(l.ClientSize.Width - l.Padding.Horizontal, 0), TextFormatFlags.WordBreak).Height <= l.ClientSize.Height - l.Padding.Vertical;
        });
        Assert.Contains("Gus(gus)", told);
        Assert.True(whole, "the box shows its whole message beside the icon");
        Assert.True(kit.WaitFor(() => C("gus") == null));
      }
    }

    [Fact]
    public void BobSignsInAndOut_TreePopupAndSound_MuteViewOfflineAndIds()
    {
      // Utils' private "playing" field; the test clears it and uses non-null as the sign that a
      // sound started.
      FieldInfo playing = typeof(Utils).GetField("playing", BindingFlags.NonPublic | BindingFlags.Static);
      kit.Ui(() => { S.ShowPopups = true; S.UserComesOnline = "DefaultRing"; S.UserGoesOffline = "busy"; C("bob").Name = "Robert"; M.RefreshContactsTree(); playing.SetValue(null, null); });
      // Waits up to 9 s, because alerts are held back for 7 s after sign-in.
      Assert.True(kit.WaitFor(() => !Communication.Messenger.IsCloseToLoginTime(AccountType.Daltalor), 9000), "alerts wait 7 s after sign-in");
      var bob = Peer.Xmpp(kit);
      Assert.True(kit.WaitFor(() => Has("Friends/Robert - Available") && playing.GetValue(null) != null));
      bob.Dispose();
      // The expected popup line: the contact's name followed by the localized sign-out text.
      string gone = "Robert" + _ctrChatControl.L("_UserHasSignOut", " has signed out");
      // Offline, the node reads just "Friends/Robert", with no status suffix.
      Assert.True(kit.WaitFor(() => Tree().Contains("Friends/Robert") && Application.OpenForms.OfType<NotificationWindow>().Any(f => f.Visible && All<Label>(f).Any(l => l.Text == gone))));
      // the popup's time runs out while a dialog is open: it goes all the same
      Later(() => new Form().ShowDialog());
      Assert.True(kit.WaitFor(() => !Application.OpenForms.OfType<NotificationWindow>().Any(f => f.Visible), 9000));
      // Closes the modal form opened above.
      kit.Ui(() => Application.OpenForms.Cast<Form>().Single(f => f.Modal).Close());

      // Each item toggles a setting: offline contacts hidden, sounds muted, IDs shown.
      kit.Ui(() => { M.itmViewOfflineContacts.PerformClick(); M.muteAllSoundsToolStripMenuItem.PerformClick(); M.viewContactsIDToolStripMenuItem.PerformClick(); playing.SetValue(null, null); });
      // With offline contacts hidden and bob signed out, Friends shows no children.
      Assert.True(kit.Ui(() => !S.ViewOffline && S.Muted && S.ViewContactsID && !Has("Friends/")));
      using (Peer.Xmpp(kit))
      {
        // With IDs shown, the node reads "bob" rather than "Robert".
        Assert.True(kit.WaitFor(() => Has("Friends/bob - Available")));
        // Muted: no sound started.
        Assert.Null(kit.Ui(() => playing.GetValue(null)));
      }
      // Toggles all three back and turns popups off again.
      kit.Ui(() => { C("bob").Name = "bob"; foreach (var i in new[] { M.itmViewOfflineContacts, M.muteAllSoundsToolStripMenuItem, M.viewContactsIDToolStripMenuItem }) i.PerformClick(); S.ShowPopups = false; });
      Assert.True(kit.Ui(() => S.ViewOffline && !S.Muted && !S.ViewContactsID && Has("Friends/bob")));
    }
  }
}
