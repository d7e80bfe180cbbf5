/*
 * Tests the rules under the messaging features: encrypted per-day history files, Text2Html's
 * emoticon and link conversion, the HTML framing of protocol messages, how received emoticon
 * pictures are stored, and OfflineMessageSender's limit for offline SMS contacts. Some tests call
 * the client's classes directly on the UI thread through kit.Ui. The others go through a Peer and
 * the chat helpers imported from ChatTests.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Daltalor.BO;
using Daltalor.Client;
using Daltalor.Tests.Support;
using Xunit;
using Contact = ZenvaBex.Contact;
using AccountType = ZenvaBex.AccountType;
using static Daltalor.Tests.Messaging.ChatTests;

namespace Daltalor.Tests.Messaging
{
  // The rules the messaging jobs rest on: the saved history, Text2Html, the protocol framing,
  // the emoticon hex messages and the offline allowance of OfflineMessageSender.
  [Collection(ClientKit.Name)]
  public class MessagingRulesTests
  {
    readonly ClientKit kit;
    public MessagingRulesTests(ClientKit kit) { this.kit = kit; kit.EnsureSignedIn(); }

    [Fact]
    public void HistoryIsEncryptedAppendedPerDayAndKeptInsideTheUsersFolder()
    {
      kit.Ui(() =>
      {
        Communication.Settings.AutoSaveMessages = true;
        // A chat control with no parent window is enough for DisplaySystemMessage and SaveToFile.
        var chat = new _ctrChatControl(null) { InnerContact = new Contact("zed", AccountType.Daltalor, "g") };
        chat.DisplaySystemMessage("first words");
        ChatConversation a = ChatTextList.SaveToFile(chat);
        chat.DisplaySystemMessage("second words");
        ChatConversation b = ChatTextList.SaveToFile(chat), back = ChatConversation.Load(b.FileName);
        // Two saves on the same day for the same contact append to one file, and the first
        // StartDate is kept.
        Assert.Equal(a.FileName, b.FileName);
        Assert.Equal(a.StartDate, back.StartDate);
        Assert.Matches("first words.*second words", back.Content);
        // The raw file must not show the message words, because it is stored encrypted.
        Assert.DoesNotContain("words", File.ReadAllText(b.FileName.Replace('\\', '/')));

        Communication.Settings.AutoSaveMessages = false;
        // With auto-save off, SaveToFile writes nothing and returns null.
        Assert.Null(ChatTextList.SaveToFile(chat));
        Communication.Settings.AutoSaveMessages = true;
        chat.InnerContact = new Contact("../../../x", AccountType.Daltalor, "g");
        // A contact ID that climbs out of the folder with "../" makes SaveToFile throw
        // ArgumentException.
        Assert.Throws<ArgumentException>(() => ChatTextList.SaveToFile(chat));
        Communication.Settings.AutoSaveMessages = false;
      });
    }

    [Fact]
    public void Text2HtmlTurnsShortcutsLinksAndNetworkEmoticons()
    {
      var t = new Text2Html();
      var table = _ctrChatControl.Emoticons().DefaultView; // the chat's own table
      string coded = t.Change2ImagesCode(":)) :D :)", table);
      // The longest shortcut is matched first, so ":))" stays whole. Each code is "img_" followed
      // by "_" and the character codes: ':' is 58, ')' is 41 and 'D' is 100.
      Assert.Equal("img__58_41_41 img__58_100 img__58_41", coded);
      // Change2Images turns a code back into a .gif image whose alt text is the shortcut.
      Assert.Contains("_58_41_41.gif' alt=':))'", t.Change2Images(coded, table));
      Assert.Equal("<a target=_blank href=\"http://www.a.org\">www.a.org</a> <a target=_blank href=\"ftp://ftp.b.net\">ftp.b.net</a>", t.Change2Links("www.a.org ftp.b.net"));
      Assert.Equal("<a target=_blank href=\"http://www.a.org\">www.a.org</a> <a target=_blank href=\"http://www.a.org\">www.a.org</a>", t.Change2Links("www.a.org www.a.org"));
      // An address that already has a scheme keeps it, in both the href and the text.
      Assert.Equal("<a target=_blank href=\"http://ftp.b.net\">http://ftp.b.net</a>", t.Change2Links("http://ftp.b.net"));

      // Shortcuts are mapped between networks one by one. Going to Mobile leaves the text
      // unchanged.
      Assert.Equal("(L) (H) :'(", t.UpdateEmoticons(":x b-) :((", AccountType.Daltalor, AccountType.Msn));
      Assert.Equal(":x", t.UpdateEmoticons("(L)", AccountType.Msn, AccountType.Daltalor));
      Assert.Equal(":-*", t.UpdateEmoticons(":*", AccountType.Yahoo, AccountType.Daltalor));
      Assert.Equal(":x", t.UpdateEmoticons(":x", AccountType.Daltalor, AccountType.Mobile));
    }

    [Fact]
    public void OfflineMessageSenderCapsWhatWaitsForAnOfflineSmsContact()
    {
      var s = new OfflineMessageSender();
      var sms = new Contact("0722", AccountType.AccountTypeSMSG, "g");
      // A contact that is not an SMS contact can be sent 5000 characters.
      Assert.True(s.CanSend(new Contact("bob", AccountType.Daltalor, "g"), new string('x', 5000)));
      Assert.True(s.CanSend(sms, new string('x', 1000)));
      // The same sender keeps count across calls. After 1000 characters have passed, 30 more and
      // even one more are refused.
      Assert.False(s.CanSend(sms, new string('x', 30)));
      Assert.False(s.CanSend(sms, "y"));
      sms.Status = "Available";
      // While the contact is Available there is no limit. Once it is Offline again, 1024
      // characters pass.
      Assert.True(s.CanSend(sms, new string('x', 5000)));
      sms.Status = "Offline";
      Assert.True(s.CanSend(sms, new string('x', 1024)));
    }

    [Fact]
    public void ProtocolMessagesAreFramedEncodedAndDecoded()
    {
      using (var bob = Peer.Xmpp(kit))
      {
        OpenBob(kit, bob);
        kit.Ui(() => DaltalorCommProtocol.SendProtocolMessage(ClientKit.PeerUser, "[X]\n<o'neil & co>"));
        // Field 4 of the MSG holds the HTML body.
        string html = bob.Wait("MSG")[4];
        Assert.StartsWith("<body>[DaltalorCommProtocol]", html);
        // Offset 28 is the length of "<body>[DaltalorCommProtocol]", and 35 adds the 7 of
        // "</body>". What lies between decodes back to the original text.
        Assert.Equal("[X]\n<o'neil & co>", System.Net.WebUtility.HtmlDecode(html.Substring(28, html.Length - 35)));

        var conf = kit.Ui(() => Messenger.Instance.OpenConferenceWindow());
        // The plain text "notice" is not shown. The conference window shows the decoded
        // CONFERENCE_REJECT payload.
        bob.Send("MSG", ClientKit.User, "0", "notice", "<body>[DaltalorCommProtocol][CONFERENCE_REJECT]\no&apos;neil &amp; co</body>");
        Assert.True(kit.WaitFor(() => View(conf).Contains("o'neil & co")));
        Assert.DoesNotContain("notice", kit.Ui(() => View(conf)));
        kit.Ui(() => Messenger.Instance.CloseConference());
      }
    }

    [Fact]
    public void ReceivedEmoticonsKeepOnlyGifOrJpgAndReplaceTheEarlierPicture()
    {
      string dir = kit.Ui(() => Paths.PathCustomEmoticons).Replace('\\', '/');
      using (var bob = Peer.Xmpp(kit))
      {
        OpenBob(kit, bob);
        // A png is ignored, and the gif sent next is saved.
        bob.Send("MSG", ClientKit.User, "0", "[internal] emoticon ::c05 png 4 ABCD", "");
        bob.Send("MSG", ClientKit.User, "0", "[internal] emoticon ::c05 gif 4 ABCD", "");
        Assert.True(kit.WaitFor(() => File.Exists(dir + "custom_emoticon-bob-c05.gif")));
        // A jpg for the same code replaces the earlier gif. Only the one byte in "FF" is written,
        // although the declared length is 2.
        bob.Send("MSG", ClientKit.User, "0", "[internal] emoticon ::c05 jpg 2 FF", "");
        Assert.True(kit.WaitFor(() => File.Exists(dir + "custom_emoticon-bob-c05.jpg")));
        Assert.Equal(new[] { "custom_emoticon-bob-c05.jpg" }, Directory.GetFiles(dir, "custom_emoticon-bob-c05.*").Select(Path.GetFileName));
        Assert.Equal(new byte[] { 0xFF }, File.ReadAllBytes(dir + "custom_emoticon-bob-c05.jpg"));
        File.Delete(dir + "custom_emoticon-bob-c05.jpg");
      }
    }
  }
}
