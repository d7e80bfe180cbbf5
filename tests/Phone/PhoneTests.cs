/*
 * Drives the signed-in client on its UI thread through the phone-number account. Each test sets
 * state on the kit's web service or SIP peer, acts through menu items, dialogs or Messenger
 * methods, and polls with kit.WaitFor until the window or the service shows the result. The
 * constructor signs alice in before every test, and SignInWithNumber and EnsurePhone put the phone
 * line in the state a test needs. Modal dialogs are opened through Later, so the test thread stays
 * free to fill them and close them. Values a test changes, such as timer intervals, the web
 * service URL, the device key, follow-me and hide-identity, are put back in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Daltalor.BO;
using Daltalor.Client;
using Daltalor.NewCall.History;
using Daltalor.Tests.Support;
using TorneLix.ZenvaBex;
using Xunit;
using ZenvaBex;
using AccountType = ZenvaBex.AccountType;
using Contact = ZenvaBex.Contact;

namespace Daltalor.Tests.Phone
{
  // The phone-number account and its extras as the main window joins them: LoginProcess, Messenger, SmsProtocol,
  // CallForward, ImportPhonesDialog -> NetworkManager -> the stand-in web service and SIP registrar.
  [Collection(ClientKit.Name)]
  public class PhoneTests
  {
    const string Number = "0722000001";
    readonly ClientKit kit;
    /// <summary>
    /// Every test starts with alice signed in, since a previous test may have signed out or left a
    /// modal dialog open.
    /// </summary>
    public PhoneTests(ClientKit kit) { this.kit = kit; kit.EnsureSignedIn(); }

    static Messenger M { get { return Messenger.Instance; } }
    /// <summary>
    /// Direct children of type T are tried first, then each child's subtree in turn; the first
    /// non-null hit wins, and null means no match anywhere below c.
    /// </summary>
    static T Find<T>(Control c) where T : Control { return c.Controls.OfType<T>().Concat(c.Controls.Cast<Control>().Select(Find<T>)).FirstOrDefault(x => x != null); }
    /// <summary>
    /// Matches the exact button text at this level before searching deeper. Callers pass the
    /// localized text from DialogLayout.L, except for the plain "OK" of a message box.
    /// </summary>
    static Button Btn(Control c, string text) { return c.Controls.OfType<Button>().FirstOrDefault(b => b.Text == text) ?? c.Controls.Cast<Control>().Select(x => Btn(x, text)).FirstOrDefault(x => x != null); }
    /// <summary>
    /// True when c or any descendant has text containing the given string as a substring, so "2"
    /// also matches "12".
    /// </summary>
    static bool Shows(Control c, string text) { return c.Text.Contains(text) || c.Controls.Cast<Control>().Any(x => Shows(x, text)); }
    /// <summary>
    /// Only visible forms count, so a closed dialog that is still listed in Application.OpenForms
    /// is not found.
    /// </summary>
    static T Open<T>() where T : Form { return Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible); }

    /// <summary>Runs a later on the UI thread (it opens a modal window) and returns at once.</summary>
    void Later(Action a) { kit.Ui(() => M.BeginInvoke(new MethodInvoker(a))); }

    /// <summary>Signs out and in again (the login window), the web service holding number for alice.</summary>
    void SignInWithNumber(string number)
    {
      kit.Web("SetUserNumber", "user=alice&number=" + number);
      kit.Ui(() => LoginProcess.PerformLogout(""));
      kit.EnsureSignedIn();
    }

    /// <summary>The phone account signed in (the number comes from the web service at the 2-minute refresh).</summary>
    void EnsurePhone()
    {
      // Returns at once when the phone line is already signed in, so tests can call this in any
      // order.
      if (kit.Ui(() => Communication.CallHelper.IsLoggedPhone)) return;
      kit.Web("SetUserNumber", "user=alice&number=" + Number);
      kit.Ui(() => M.RefreshBalance());
      // The SMS menu item is awaited as well, so the tests that follow can rely on SMS being
      // available.
      Assert.True(kit.WaitFor(() => Communication.CallHelper.IsLoggedPhone && M.SMSToolStripMenuItem.Enabled));
    }

    [Fact]
    public void NumberFromWebServiceSignsInLineOneShowsNumberSmsAndMissedCalls()
    {
      // Alice signs out first, so the two calls bob places to Number reach no one and are kept as
      // missed calls.
      kit.Ui(() => LoginProcess.PerformLogout(""));
      using (var bob = Peer.Sip(kit))
      {
        foreach (string cid in new[] { "mc1", "mc2" })
        {
          // Each call gets its own id ("mc1", "mc2"); the PROG reply is awaited before hanging up,
          // so the call is known to have reached the number.
          bob.Send("CALL", cid, "0", Number, "0", "0");
          Assert.NotNull(bob.Wait("PROG"));
          bob.Send("HANGUP", cid);
        }
      }
      SignInWithNumber(Number);
      // Sign-in plus the missed-calls window can take longer than the default 5 s, so 10 s is
      // allowed.
      Assert.True(kit.WaitFor(() => Communication.CallHelper.IsLoggedPhone && Open<MissedCalls>() != null, 10000));
      kit.Ui(() =>
      {
        Assert.Equal(Number, Communication.Settings.Credentials[(int)AccountType.PSTN].UserId);
        // The number label shows the account number with a leading "+", for example "+0722000001".
        Assert.Equal("+" + Number, M.lblNumber.Text);
        Assert.True(M.SMSToolStripMenuItem.Enabled && M.timerSMSNotification.Enabled && M.timerRefreshBalance.Enabled);
        // Both missed calls are listed under the caller's name, one row per call.
        Assert.Equal(new[] { "bob", "bob" }, Find<ListView>(Open<MissedCalls>()).Items.Cast<ListViewItem>().Select(i => i.Text));
        Open<MissedCalls>().Close();
      });
    }

    [Fact]
    public void RefreshGetsTheNewNumberAndShowsNoCredit()
    {
      // With an empty number from the web service, the phone line stays signed out and the credit
      // label is hidden.
      SignInWithNumber("");
      kit.Ui(() => Assert.False(Communication.CallHelper.IsLoggedPhone || M.lblCreditValue.Visible));
      // 120000 ms is the 2-minute refresh; the test calls RefreshBalance directly rather than
      // waiting for it.
      Assert.Equal(120000, kit.Ui(() => M.timerRefreshBalance.Interval));
      kit.Web("SetUserNumber", "user=alice&number=" + Number);
      kit.Ui(() => M.RefreshBalance());
      Assert.True(kit.WaitFor(() => Communication.CallHelper.IsLoggedPhone && M.lblNumber.Text == "+" + Number));
      Func<string> sms = () => M.SMSGeneral.Controls.OfType<Label>().First().Text; // the SMS page's balance line
      // With the credit label blanked, the SMS page line reads just "SMS: ". After RefreshBalance
      // both lines carry the same "€ 0.00" value.
      kit.Ui(() => { M.lblCreditValue.Text = ""; Assert.Equal("SMS: ", sms()); M.RefreshBalance(); });
      Assert.Equal(new[] { "€ 0.00", "SMS: € 0.00" }, kit.Ui(() => new[] { M.lblCreditValue.Text, sms() }));
    }

    [Fact]
    public void SmsToContactMobileIsReportedSent()
    {
      EnsurePhone();
      var sms = kit.Ui(() => M.SmsTrimite);
      // The interval is saved so the finally block can restore it for later tests.
      int before = kit.Ui(() => M.timerSMS.Interval);
      try
      {
        kit.Ui(() =>
        {
          // A 200 ms timer makes the send cycle finish well inside WaitFor's 5 s.
          M.timerSMS.Interval = 200;
          var c = new Contact(Guid.NewGuid().ToString(), AccountType.Agenda, "Friends") { Name = "Dan", MobileNumber = "0733111222", PhoneNumber = "" };
          ContactsManager.AddContact(c);
          new ContactsControl().SendSMSOnMobilePhone(c);
          // SendSMSOnMobilePhone opens the SMS page with the contact's mobile number in its first
          // text box.
          Assert.Equal("0733111222", sms.Controls.OfType<TextBox>().First().Text);
          // The message body is the multiline box among the siblings of the first text box found.
          Find<TextBox>(sms).Parent.Controls.OfType<TextBox>().First(t => t.Multiline).Text = "see you at 8";
        });
        // The send button cannot be selected until the page is ready, so clicking earlier would do
        // nothing.
        Assert.True(kit.WaitFor(() => sms.Controls.OfType<Button>().First().CanSelect));
        kit.Ui(() => sms.Controls.OfType<Button>().First().PerformClick());
        // Success shows as a row for the contact name whose second column holds the localized
        // "_SmsSentSuccess" text.
        Assert.True(kit.WaitFor(() => Find<ListView>(sms).Items.Cast<ListViewItem>().Any(i => i.Text == "Dan" && i.SubItems[1].Text == M.Language.GetString("_SmsSentSuccess"))));
        // After the send, the web service answers "0" for ExistsSendedSMS.
        Assert.Equal("0", kit.Web("ExistsSendedSMS", "user=alice"));
      }
      finally { kit.Ui(() => M.timerSMS.Interval = before); }
    }

    [Fact] // the ###/@@@ records of sent SMS and delivery notices (a web service giving every state): each state shown as
            // its progress, a malformed record skipped, a record still in progress or not delivered not marked shown
    public void SentSmsRecordsGiveEachStateItsProgress()
    {
      // A local HTTP listener on a free port serves as the web service for this test only.
      int port = ClientKit.FreePort();
      var shown = new System.Collections.Concurrent.ConcurrentBag<string>();
      var http = new System.Net.HttpListener();
      http.Prefixes.Add("http://127.0.0.1:" + port + "/");
      http.Start();
      new System.Threading.Thread(() =>
      {
        try
        {
          for (var c = http.GetContext(); ; c = http.GetContext())
          {
            // The method is the URL path without slashes; the body holds the posted form fields.
            string m = c.Request.Url.AbsolutePath.Trim('/'), body = new StreamReader(c.Request.InputStream).ReadToEnd();
            // "UpdateShow" is 10 characters, so the next 4 name what is marked, and the value
            // after the first '=' is the SMS id. "UpdateShowSend...=9101" is recorded as
            // "Send9101".
            if (m.StartsWith("UpdateShow")) shown.Add(m.Substring(10, 4) + body.Split('=')[1]);
            // Every "Exists..." call answers "4". The two list calls return fixed records: "###"
            // separates records and "@@@" separates fields. Record 9103 has only three fields. Any
            // other method gets an empty reply.
            string r = m.StartsWith("Exists") ? "4" : m == "GetSendedSMS" ? "9101@@@0722@@@1@@@-9@@@2026-01-01 10:00:00@@@###9102@@@0733@@@0@@@1@@@@@@###9103@@@x@@@1###9104@@@0744@@@1@@@-400@@@@@@"
              : m == "GetReceivedNotificationSMS" ? "9102@@@0733@@@1@@@2026-01-01 10:00:00###9104@@@0744@@@0@@@" : "";
            byte[] b = System.Text.Encoding.UTF8.GetBytes(r);
            c.Response.OutputStream.Write(b, 0, b.Length);
            c.Response.Close();
          }
        }
        catch (Exception) { }
      }) { IsBackground = true }.Start();
      // The real URL is saved and put back in finally, so later tests reach the kit's service
      // again.
      string url = kit.Ui(() => Communication.Settings.WebServiceUrl);
      try
      {
        kit.Ui(() =>
        {
          Communication.Settings.WebServiceUrl = "http://127.0.0.1:" + port + "/";
          // The private tick handler is invoked through reflection, so the check does not wait on
          // the timer's interval.
          typeof(Messenger).GetMethod("timerSMS_Tick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(M, new object[] { null, EventArgs.Empty });
          // Only SMS entries with ids above 9100 are kept, which leaves out entries from other
          // tests; they are keyed by SMS id.
          var sms = Enumerable.Range(0, CallCollection.Instance.Count).Select(CallCollection.Instance.CallByIndex).Where(c => c.IsSMS && c.SMSID > 9100).ToDictionary(c => c.SMSID);
          // Record 9103 is malformed and is skipped without stopping the records after it.
          Assert.Equal(new[] { 9101, 9102, 9104 }, sms.Keys.OrderBy(k => k));
          Assert.Equal(new[] { SmsProgress.sentFailure2, SmsProgress.ongoing, SmsProgress.sentFailure3 }, new[] { 9101, 9102, 9104 }.Select(k => sms[k].SmsProgress).ToArray());
          // The partner comes from the record's second field, "0722".
          Assert.Equal("0722", sms[9101].Info.Partner);
          typeof(Messenger).GetMethod("timerSMSNotification_Tick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(M, new object[] { null, EventArgs.Empty });
          // The notification tick turns 9102 into received, while 9104's notice leaves it at
          // sentFailure3.
          Assert.Equal(new[] { SmsProgress.received, SmsProgress.sentFailure3 }, new[] { sms[9102].SmsProgress, sms[9104].SmsProgress });
        });
        // 9102 is marked shown only as received; its sent record, still in progress, was not
        // marked.
        Assert.Equal(new[] { "Rece9102", "Send9101", "Send9104" }, shown.OrderBy(x => x));
      }
      finally { kit.Ui(() => Communication.Settings.WebServiceUrl = url); http.Close(); }
    }

    [Fact]
    public void ScheduledSmsAddEditListStatusDelete()
    {
      // The start time is five minutes in the past with a daily repeat.
      var sms = new ScheduledSmsInfo { Text = "happy birthday", StartTime = DateTime.Now.AddMinutes(-5), Type = ScheduledSmsInfoType.daily };
      sms.SendTo.Add("0733111222");
      sms.SendTo.Add("0744000111");
      // A positive id means the service stored it; 0 is returned for a device the service does not
      // know.
      int id = kit.Ui(() => SmsProtocol.AddScheduledSms(sms));
      Assert.True(id > 0);
      ScheduledSmsInfo got = kit.Ui(() => SmsProtocol.LoadSmss()).Single(s => s.id == id);
      Assert.Equal(new[] { "0733111222", "0744000111" }, got.SendTo);
      Assert.Equal(ScheduledSmsInfoType.daily, got.Type);
      Assert.False(got.UseEndTime);
      got.Text = "later";
      // The edit moves the start three days ahead at 09:00 and adds an end time 30 days out.
      got.StartTime = DateTime.Today.AddDays(3).AddHours(9);
      got.EndTime = DateTime.Today.AddDays(30);
      got.UseEndTime = true;
      kit.Ui(() => SmsProtocol.EditScheduledSms(got));
      ScheduledSmsInfo edited = kit.Ui(() => SmsProtocol.LoadSmss()).Single(s => s.id == id);
      Assert.Equal(new object[] { "later", got.StartTime, got.EndTime, true }, new object[] { edited.Text, edited.StartTime, edited.EndTime, edited.UseEndTime });
      // The list is keyed by the id the service gave back.
      var list = new System.Collections.Generic.SortedList<int, ScheduledSmsInfo> { { id, sms } };
      var sent = kit.Ui(() => SmsProtocol.LastSentSmss(list));
      Assert.Empty(sent); // moved to a later start: not sent yet
      kit.Ui(() => SmsProtocol.DeleteScheduledSms(id));
      Assert.DoesNotContain(kit.Ui(() => SmsProtocol.LoadSmss()), s => s.id == id);
    }

    [Fact] // status of a scheduled SMS whose time has come; a device the service doesn't know gets nothing
    public void ScheduledSmsStatusAndUnknownDevice()
    {
      // A daily schedule that started two days and one minute ago: the last run that has come is
      // start + 2 days (one minute ago), and the next one is still ahead.
      var sms = new ScheduledSmsInfo { Text = "x", StartTime = DateTime.Now.AddDays(-2).AddMinutes(-1), Type = ScheduledSmsInfoType.daily };
      sms.SendTo.Add("0733111222");
      int id = kit.Ui(() => SmsProtocol.AddScheduledSms(sms));
      var sent = kit.Ui(() => SmsProtocol.LastSentSmss(new System.Collections.Generic.SortedList<int, ScheduledSmsInfo> { { id, sms } })).Single();
      Assert.Equal(new object[] { id, true, sms.StartTime.AddDays(2) }, new object[] { sent.ID, sent.Success, sent.AtTime });
      // The device key is saved and restored in finally, because the service looks up schedules by
      // it.
      string key = kit.Ui(() => LoginDialog.Instance.key);
      try
      {
        kit.Ui(() => LoginDialog.Instance.key = "0badc0de");
        Assert.Equal(0, kit.Ui(() => SmsProtocol.AddScheduledSms(sms)));
        Assert.Empty(kit.Ui(() => SmsProtocol.LoadSmss()));
      }
      finally { kit.Ui(() => LoginDialog.Instance.key = key); }
      // Deletion runs after the key is restored, so it reaches the schedule stored under the real
      // device.
      kit.Ui(() => SmsProtocol.DeleteScheduledSms(id));
    }

    [Fact]
    public void ImportedPhonesAreExportedToTheAgendaFile()
    {
      string dir = Path.Combine(ClientKit.Root, "agenda"), file = Path.Combine(dir, "in.txt");
      Directory.CreateDirectory(dir);
      // Tab-separated name and number lines. "bad line" has no tab, "Ana" has no number, and Eva's
      // number uses "+" and dots.
      File.WriteAllLines(file, new[] { "Ion Pop\t0721000333", "Ion Pop\t0744000333", "bad line", "Ana\tno number", "Eva\t+40.722.000.444" });
      Later(() => M.importPhonesToolStripMenuItem.PerformClick());
      Assert.True(kit.WaitFor(() => Open<ImportPhonesDialog>() != null));
      // The import button opens a result message, so it is clicked through Later from inside this
      // UI call.
      kit.Ui(() => { Find<TextBox>(Open<ImportPhonesDialog>()).Text = file; Later(() => Btn(Open<ImportPhonesDialog>(), DialogLayout.L("_ImportPhones")).PerformClick()); });
      // The import result message is awaited by checking that it contains "2".
      Assert.True(kit.WaitFor(() => Open<MessageDetails>() != null && Shows(Open<MessageDetails>(), "2")));
      kit.Ui(() => Open<MessageDetails>().Close());
      Assert.True(kit.WaitFor(() => Open<ImportPhonesDialog>() == null));
      kit.Ui(() => M.saveFileDialogExport.InitialDirectory = dir);
      Later(() => M.exportPhoneNumbersToolStripMenuItem.PerformClick());
      // The export's default file name is "agenda" followed by today's date as yyyy-MM-dd, with a
      // ".txt" extension, in the folder set above.
      string agenda = Path.Combine(dir, "agenda" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt");
      // The save dialog is found by its "Save As" title; pressing its AcceptButton keeps the
      // default name.
      Func<Form> save = () => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text == "Save As");
      Assert.True(kit.WaitFor(() => save() != null));
      kit.Ui(() => save().AcceptButton.PerformClick());
      Assert.True(kit.WaitFor(() => Open<MessageDetails>() != null));
      kit.Ui(() => Open<MessageDetails>().Close());
      string[] lines = File.ReadAllLines(agenda);
      Assert.Contains("Ion Pop\t0721000333", lines);
      Assert.Contains("Ion Pop\t0744000333", lines);
      Assert.Contains("Eva\t+40.722.000.444", lines);
      // Ana's line had no number, so it never reaches the agenda file.
      Assert.DoesNotContain(lines, l => l.StartsWith("Ana"));
    }

    [Fact]
    public void CallForwardIsSavedAndReadBack()
    {
      EnsurePhone();
      try
      {
        // The menu item opens CallForward modally, so it is clicked through Later.
        Later(() => M.callForwardToolStripMenuItem.PerformClick());
        Assert.True(kit.WaitFor(() => Open<CallForward>() != null));
        kit.Ui(() =>
        {
          var f = Open<CallForward>();
          Find<CheckBox>(f).Checked = true;
          // "0744 12" is not a valid number, so OK shows a warning and nothing is saved.
          Find<TextBox>(f).Text = "0744 12";
          Later(() => Btn(Open<CallForward>(), DialogLayout.L("_OK")).PerformClick());
        });
        Assert.True(kit.WaitFor(() => Open<MessageDetails>() != null)); // not a number: a warning, nothing saved
        kit.Ui(() => Btn(Open<MessageDetails>(), "OK").PerformClick());
        // The first OK's handler is over (its button has its result back) before OK is pressed again
        Assert.True(kit.WaitFor(() => Btn(Open<CallForward>(), DialogLayout.L("_OK")).DialogResult == DialogResult.OK));
        kit.Ui(() => { Find<TextBox>(Open<CallForward>()).Text = "0744123456"; Btn(Open<CallForward>(), DialogLayout.L("_OK")).PerformClick(); });
        // The saved forward shows in three places: the dialog closes, the menu item is checked,
        // and the second number-combo item is checked.
        Assert.True(kit.WaitFor(() => Open<CallForward>() == null && M.callForwardToolStripMenuItem.Checked && ((CheckComboBoxItem)M.cmbNumber.Items[1]).CheckState));
        kit.Ui(() =>
        {
          // With FollowMe.IsActive cleared, a new dialog still shows the checked box and saved
          // number, so it reads them back rather than relying on that flag.
          FollowMe.IsActive = false;
          using (var again = new CallForward())
            Assert.True(Find<CheckBox>(again).Checked && Find<TextBox>(again).Text == "0744123456");
        });
      }
      finally { kit.Web("SetFollowMe", "user=" + Number + "&number=&active=false"); }
    }

    [Fact]
    public void HideIdentityIsSetAndReadBack()
    {
      EnsurePhone();
      try
      {
        // The client then reports hide-identity as on to the web service, which answers "true"
        // once the timer has stopped.
        kit.Ui(() => M.HideIdentity(false));
        Assert.True(kit.WaitFor(() => !M.timerHideIdentity.Enabled));
        Assert.Equal("true", kit.Web("GetHideIdentity", "user=alice"));
        kit.Ui(() => Assert.True(M.hidePhoneIdentityToolStripMenuItem.Checked && Communication.Settings.HideIdentity));
        kit.Web("SetHideIdentity", "user=alice&value=false"); // changed elsewhere: the number refresh reads it back
        kit.Ui(() => M.OnUpdatePhoneNumber());
        // Both the menu item and the first number-combo item follow the value read back from the
        // service.
        kit.Ui(() => Assert.False(M.hidePhoneIdentityToolStripMenuItem.Checked || ((CheckComboBoxItem)M.cmbNumber.Items[0]).CheckState));
      }
      finally { kit.Web("SetHideIdentity", "user=alice&value=false"); kit.Ui(() => Communication.Settings.HideIdentity = false); }
    }
  }
}
