/*
 * Tests chats between the kit's client and a Peer that speaks a line protocol. Each message
 * arrives as a string array, where field 3 carries the text of MSG and TYPING. The helpers find
 * controls as a user would: All walks the control tree, Btn picks a button by its localised
 * caption, OpenBob selects the peer in the contact tree and clicks "Send message", and Say types
 * text and presses Send. UI work is passed to kit.Ui and waits go through kit.WaitFor. The other
 * messaging test classes import these helpers with using static.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Daltalor.BO;
using Daltalor.Chat;
using Daltalor.Client;
using Daltalor.Tests.Support;
using Xunit;
using ZenvaBex;
using AccountType = ZenvaBex.AccountType;

namespace Daltalor.Tests.Messaging
{
  // Chats between the kit's client (alice) and bob on the line protocol.
  [Collection(ClientKit.Name)]
  public class ChatTests
  {
    readonly ClientKit kit;
    public ChatTests(ClientKit kit) { this.kit = kit; kit.EnsureSignedIn(); }

    /// <summary>
    /// Goes depth first, listing each child's descendants before the child itself, and leaves c
    /// out. A form holding a panel with one button gives [button] for All&lt;Button&gt;(form). A
    /// control with no children gives an empty array.
    /// </summary>
    internal static T[] All<T>(Control c) where T : Control
    {
      return c.Controls.Cast<Control>().SelectMany(x => All<T>(x).Concat(x is T ? new[] { (T)x } : new T[0])).ToArray();
    }

    /// <summary>
    /// Captions are compared with the localised text from L(key, text). Visible buttons come first,
    /// and OrderBy is stable, so tree order is kept within each group. First throws when no button
    /// matches.
    /// </summary>
    internal static Button Btn(Control c, string key, string text) { return All<Button>(c).Where(b => b.Text == _ctrChatControl.L(key, text)).OrderBy(b => b.Visible ? 0 : 1).First(); }
    /// <summary>
    /// Takes the first RichTextBox in All's order, which these tests read as the chat transcript.
    /// </summary>
    internal static string View(_ctrChatControl c) { return All<RichTextBox>(c)[0].Text; }
    static Messenger M { get { return Messenger.Instance; } }

    /// <summary>Opens the chat with bob as the user does: bob selected in the tree, "Send message on Daltalor".</summary>
    internal static _ctrChatControl OpenBob(ClientKit kit, Peer bob)
    {
      // The click below acts on the selected contact, so the test first waits until the contact
      // exists and is not offline.
      Assert.True(kit.WaitFor(() => { var c = ContactsManager.GetContact(ClientKit.PeerUser, AccountType.Daltalor); return c != null && !c.IsOffline; }));
      var chat = kit.Ui(() =>
      {
        var c = ContactsManager.GetContact(ClientKit.PeerUser, AccountType.Daltalor);
        M.contactsControl.SelectNodeByContact(c);
        M.itemContactSendMessageDaltalor.PerformClick();
        // The chat control is looked up by the contact's ID once the menu click has run.
        return M.GetChatControl(c.ID);
      });
      Assert.True(kit.WaitFor(() => chat.Visible), "the chat shows");
      return chat;
    }

    internal static void Say(ClientKit kit, _ctrChatControl chat, string text)
    {
      // Fills the first TextBox in the chat with the text, then presses Send.
      kit.Ui(() => { All<TextBox>(chat)[0].Text = text; Btn(chat, "_Send", "Send").PerformClick(); });
    }

    [Fact]
    public void ChatBothWaysWithTypingAndBlink()
    {
      using (var bob = Peer.Xmpp(kit))
      {
        var chat = OpenBob(kit, bob);
        Assert.NotNull(chat);
        Say(kit, chat, "hello :) www.a.org");
        // A TYPING with field 3 set to "1" reaches the peer before the MSG.
        Assert.Equal("1", bob.Wait("TYPING")[3]);
        string[] m = bob.Wait("MSG");
        Assert.Equal("hello :) www.a.org", m[3]);

        // Moves tabMessenger to its first tab so that the blink checked further down can start
        // when the reply comes in.
        kit.Ui(() => M.tabMessenger.SelectedIndex = 0);
        // Field 2 of the client's own MSG is sent back in the same position.
        bob.Send("TYPING", ClientKit.User, m[2], "1");
        string typing = _ctrChatControl.L("_IsTyping", "is typing...");
        Assert.True(kit.WaitFor(() => All<Label>(chat).Any(l => l.Text.EndsWith(typing))));
        bob.Send("MSG", ClientKit.User, m[2], "hi alice", "");
        Assert.True(kit.WaitFor(() => View(chat).Contains("hi alice")));
        // Once the reply has arrived the tab-blink timer is running and the "is typing" label is
        // gone.
        Assert.True(kit.Ui(() => M.timerBlinkTab.Enabled && !All<Label>(chat).Any(l => l.Text.EndsWith(typing))));
        kit.Ui(() => M.tabMessenger.SelectedTab = M.tabPageMessenger);
        // The "Add contact" button stays hidden because the peer is already in the contact list.
        Assert.False(kit.Ui(() => !chat.Visible || Btn(chat, "_AddContact", "Add contact").Visible), "bob is in the list");
        kit.Ui(() => M.CloseChat(chat.InnerContact.ID, false));
      }
    }

    [Fact]
    public void OfflineMessagesAtSignInHeadlinesAndMailAlerts()
    {
      using (var bob = Peer.Xmpp(kit))
      {
        kit.Ui(() => LoginProcess.PerformLogout());
        // Credentials index 1 is read here to confirm the sign-out before the peer sends anything.
        Assert.True(kit.WaitFor(() => !Communication.Settings.Credentials[1].SignIn));
        // This message is sent while the client is signed out, so it must show up in the
        // offline-messages window at the next sign-in.
        bob.Send("MSG", ClientKit.User, "0", "while you were out", "");
        kit.EnsureSignedIn();
        // Sub-item 2 of a row holds the message text, and its Tag holds the sending Contact.
        Func<bool> shown = () => OfflineMessages.Instance.Visible && All<ListView>(OfflineMessages.Instance)[0].Items.Cast<ListViewItem>()
          .Any(i => i.SubItems[2].Text == "while you were out" && i.Tag is ZenvaBex.Contact);
        Assert.True(kit.WaitFor(shown));
        kit.Ui(() => OfflineMessages.Instance.Close());

        // A HEADLINE from the peer pops up a NotificationWindow with a label holding the headline
        // text.
        bob.Send("HEADLINE", "Server maintenance at 22:00", "");
        Assert.True(kit.WaitFor(() => Application.OpenForms.OfType<NotificationWindow>().Any(f => All<Label>(f).Any(l => l.Text == "Server maintenance at 22:00"))));
      }
      // The credentials object is kept so the finally block can clear it.
      var yahoo = kit.Ui(() => Communication.Settings.Credentials[(int)AccountType.Yahoo]);
      try
      {
        // New-mail popups are turned on before the federated sign-in. The finally block turns them
        // off again.
        kit.Ui(() => { yahoo.UserId = "alice_y"; yahoo.Password = "pw"; Communication.Settings.ShowPopupsOnNewEmail = true; LoginProcess.PerformFederatedLogin(AccountType.Yahoo); });
        Assert.True(kit.WaitFor(() => yahoo.SignIn));
        using (var mail = new Peer(kit.XmppPort))
        {
          // A second connection signs in on the Yahoo account type as a sender, on the same port
          // as the kit's peers.
          mail.Send("LOGIN", "yahoo", "mailer", "pw", "");
          mail.Send("MAIL", "alice_y", "bob@yahoo.com", "Lunch?");
          // The popup must hold exactly two labels: sender and subject, joined by "\n\r", and then
          // the account name.
          Assert.True(kit.WaitFor(() => Application.OpenForms.OfType<NotificationWindow>().Any(f => All<Label>(f).Select(l => l.Text).SequenceEqual(new[] { "E-mail: bob@yahoo.com\n\rSub: Lunch?", "Yahoo" }))));
        }
      }
      finally { kit.Ui(() => { LoginProcess.PerformFederatedLogout(AccountType.Yahoo); yahoo.UserId = yahoo.Password = ""; Communication.Settings.ShowPopupsOnNewEmail = false; }); }
    }

    [Fact]
    public void BroadcastToCheckedContacts()
    {
      using (var bob = Peer.Xmpp(kit))
      {
        OpenBob(kit, bob);
        // fill is declared first so that the lambda can queue itself again.
        Action fill = null;
        int tries = 0;
        fill = () =>
        {
          var dlg = Application.OpenForms.OfType<BroadcastDialog>().FirstOrDefault(f => f.Visible);
          // When no BroadcastDialog is visible yet, fill queues itself again and gives up after
          // 200 tries.
          if (dlg == null) { if (tries++ < 200) M.BeginInvoke(fill); return; }
          foreach (ListViewItem i in All<ListView>(dlg)[0].Items) i.Checked = true;
          All<TextBox>(dlg)[0].Text = "news for all";
          All<Button>(dlg).First(b => b.Text == _ctrChatControl.L("_Send", "Send")).PerformClick();
        };
        // fill is queued before the click that opens the dialog, so it runs once the dialog's
        // message loop is pumping.
        kit.Ui(() => { M.BeginInvoke(fill); M.itmSendBroadcastMessages.PerformClick(); });
        // In an MMSG, field 3 holds the text and field 5 holds the recipients, which must include
        // the checked peer.
        string[] m = bob.Wait("MMSG");
        Assert.Equal("news for all", m[3]);
        Assert.Contains(ClientKit.PeerUser, m[5]);
      }
    }

    [Fact]
    public void TabsDetachAttachTimestampsAndEncryptedSave()
    {
      using (var bob = Peer.Xmpp(kit))
      {
        var chat = OpenBob(kit, bob);
        // Auto-save is turned on, and the View item is clicked from the unchecked state. The
        // timestamp match after Attach depends on this, and the item is clicked again at the end.
        kit.Ui(() => { Communication.Settings.AutoSaveMessages = true; M.viewToolStripMenuItem.Checked = false; M.viewToolStripMenuItem.PerformClick(); });
        kit.Ui(() => Btn(chat, "_Detach", "Detach").PerformClick());
        // Detach moves the chat control into a DetachedForm.
        Assert.True(kit.Ui(() => chat.ParentMessagesWindow is DetachedForm && chat.IsDetached));
        Say(kit, chat, "secret words");
        Assert.NotNull(bob.Wait("MSG"));
        kit.Ui(() => Btn(chat, "_Attach", "Attach").PerformClick());
        // Attach puts the chat back as a tab page of tabContacts.
        Assert.True(kit.Ui(() => chat.ParentTabPage != null && M.tabContacts.TabPages.Contains(chat.ParentTabPage)));
        // Each line of the transcript carries a "(hh:mm:ss):" stamp.
        Assert.Matches(@"\(\d\d:\d\d:\d\d\):", kit.Ui(() => View(chat)));
        // a right click on the tab strip beside the last tab shows no menu
        kit.Ui(() => typeof(Messenger).GetMethod("tabContact_MouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(M, new object[] { M.tabContacts, new MouseEventArgs(MouseButtons.Right, 1, M.tabContacts.Width - 5, 5, 0) }));
        // The right click lands 5 pixels from the strip's right edge, past the last tab.
        Assert.Null(kit.Ui(() => M.tabContacts.ContextMenuStrip));

        // The test waits until "Close all messages" is enabled before it clicks it.
        Assert.True(kit.WaitFor(() => M.closeAllMessagesToolStripMenuItem.Enabled));
        kit.Ui(() => M.closeAllMessagesToolStripMenuItem.PerformClick());
        Assert.Equal(0, kit.Ui(() => M.tabContacts.TabPages.Count));
        // The saved conversation is found by contact ID and by its decrypted content.
        string file = kit.Ui(() => ChatTextList.GetAll()).First(c => c.Username == chat.InnerContact.ID && c.Content.Contains("secret words")).FileName;
        // The file on disk must not contain the plain words. Backslashes in the stored path are
        // swapped for forward slashes first.
        Assert.DoesNotContain("secret", File.ReadAllText(file.Replace('\\', '/')));
        kit.Ui(() => { M.viewToolStripMenuItem.PerformClick(); Communication.Settings.AutoSaveMessages = false; });
      }
    }

    [Fact]
    public void HistoryPeriodsAndHistoryManager()
    {
      using (var bob = Peer.Xmpp(kit))
      {
        var chat = OpenBob(kit, bob);
        // Auto-save must be on before the message arrives, or there is no history to list.
        kit.Ui(() => Communication.Settings.AutoSaveMessages = true);
        bob.Send("MSG", ClientKit.User, "0", "for the history", "");
        Assert.True(kit.WaitFor(() => View(chat).Contains("for the history")));
        kit.Ui(() => M.CloseChat(chat.InnerContact.ID, false));
        // rows opens the History tab, selects the peer and refreshes the grid, then returns how
        // many rows it holds.
        Func<int> rows = () => { M.tabMessenger.SelectedTab = M.tabPageHistory; M.contactsControl.SelectNodeByContact(chat.InnerContact); M.UpdateHistoryControl(); return M.historyControl.grid.Rows.Count; };
        kit.Ui(() => M.rdoToday.Checked = true);
        Assert.True(kit.Ui(rows) > 0);
        kit.Ui(() => M.rdoYesterday.Checked = true);
        // The message was saved today, so the Yesterday period lists nothing.
        Assert.Equal(0, kit.Ui(rows));
        kit.Ui(() => M.rdoFullHistory.Checked = true);
        string text = kit.Ui(() =>
        {
          rows();
          // The value in cell 5 of the first row is passed as the key that HistoryManager uses to
          // show that conversation.
          HistoryManager.Instance.Data(M.historyControl.Data, M.historyControl.grid.Rows[0].Cells[5].Value.ToString());
          return All<TextBox>(HistoryManager.Instance)[0].Text;
        });
        Assert.Contains("for the history", text);
        kit.Ui(() => Communication.Settings.AutoSaveMessages = false);
      }
    }
  }
}
