/*
 * Tests custom emoticons and file transfer between the kit's client and a Peer. An emoticon is
 * sent as an "[internal] emoticon" MSG: code, extension, declared hex length and hex bytes,
 * followed by the chat text. Received pictures are saved under PathCustomEmoticons. A file
 * transfer is a FILE offer answered by FACC, followed by FDATA and FEND, and FCANCEL withdraws it.
 * Both outgoing flows use the chat's buttons, and the file picker is driven by a call queued
 * before the click.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Daltalor.Client;
using Daltalor.Tests.Support;
using Xunit;
using static Daltalor.Tests.Messaging.ChatTests;

namespace Daltalor.Tests.Messaging
{
  // Custom emoticons and file transfer between alice (the kit's client) and bob.
  [Collection(ClientKit.Name)]
  public class FileEmoticonTests
  {
    readonly ClientKit kit;
    public FileEmoticonTests(ClientKit kit) { this.kit = kit; kit.EnsureSignedIn(); }

    /// <summary>
    /// Turns the client's backslash paths into forward-slash paths for the file checks.
    /// </summary>
    static string Dir(string p) { return p.Replace('\\', '/'); }

    [Fact]
    public void CustomEmoticonSentHexEncodedAndShownByTheOtherSide()
    {
      CustomEmoticonsList list = kit.Ui(() => Messenger.Instance.CustomEmoticonsList);
      // got is the name the client gives a picture received for code c02, in the pattern
      // custom_emoticon-<sender>-<code>.<ext>.
      string png = Path.Combine(ClientKit.Root, "smile.png"), got = Dir(kit.Ui(() => Paths.PathCustomEmoticons)) + "custom_emoticon-bob-c02.gif";
      // A blank 20 by 20 PNG serves as the source picture for slot 0.
      using (var bmp = new Bitmap(20, 20)) bmp.Save(png, ImageFormat.Png);
      try
      {
        using (var bob = Peer.Xmpp(kit))
        {
          var chat = OpenBob(kit, bob);
          kit.Ui(() =>
          {
            // Slot 0 gets its source image, a jpg path, and the default shortcut for slot 0.
            // SaveSmallBitmap writes the jpg and list.Save stores the list.
            var e = list.Emoticon(0);
            e.originalBitmapPath = png;
            e.bitmapPath = list.Path + "emoticon0.jpg";
            e.shortcut = CustomEmoticonsList.DefaultShortcut(0);
            e.SaveSmallBitmap();
            list.Save();
          });
          // The typed "::c1" goes out as "::c00", after a separate message that carries the
          // picture.
          Say(kit, chat, "look ::c1");
          string[] f = bob.Wait("MSG")[3].Split(' ');
          // The fields are split on spaces: marker, "emoticon", code, extension, then the length
          // and the hex data at indexes 4 and 5.
          Assert.Equal(new[] { "[internal]", "emoticon", "::c00", "jpg" }, f.Take(4));
          Assert.Equal(File.ReadAllBytes(Dir(list.Emoticon(0).bitmapPath)), Utils.HexStringToByteArray(f[5]));
          // The declared length counts hex digits, so it is twice the number of bytes.
          Assert.Equal(f[5].Length.ToString(), f[4]);
          Assert.Equal("look ::c00", bob.Wait("MSG")[3]);

          // the declared length counts: what follows it is dropped
          bob.Send("MSG", ClientKit.User, "0", "[internal] emoticon ::c02 gif 12 474946383961ZZZZ", "");
          // Twelve declared digits give six bytes. The "ZZZZ" after them is not read.
          Assert.True(kit.WaitFor(() => File.Exists(got)));
          Assert.Equal("GIF89a", Encoding.ASCII.GetString(File.ReadAllBytes(got)));
          bob.Send("MSG", ClientKit.User, "0", "hi ::c02", "");
          Assert.True(kit.WaitFor(() => View(chat).Contains("hi ::c02")));
          Assert.DoesNotContain("[internal]", kit.Ui(() => View(chat)));
          // In the conversation content the received code becomes an img tag with a file URL.
          Assert.Contains("<img src=\"file:///", kit.Ui(() => chat.ToChatConversation().Content));
        }
      }
      finally
      {
        // After the deletes, Path is assigned its own value, which runs its setter again.
        kit.Ui(() => { File.Delete(Dir(list.Path) + "/customemoticons.txt"); File.Delete(Dir(list.Path) + "/emoticon0.jpg"); list.Path = list.Path; });
        File.Delete(got);
      }
    }

    [Fact]
    public void FilesBothWaysAcceptRejectAndCancel()
    {
      // Accepted files are written to "Daltalor Received Files" under the Personal folder.
      string saved = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Daltalor Received Files", "j40.txt");
      using (var bob = Peer.Xmpp(kit))
      {
        var chat = OpenBob(kit, bob);
        // The FILE fields are recipient, transfer id, file name and size in bytes.
        bob.Send("FILE", ClientKit.User, "f1", "j40.txt", "5");
        Assert.True(kit.WaitFor(() => Btn(chat, "_Accept", "Accept").Visible));
        kit.Ui(() => Btn(chat, "_Accept", "Accept").PerformClick());
        // FACC field 2 is "1" for accept and "0" for reject.
        Assert.Equal("1", bob.Wait("FACC")[2]);
        // The file contents travel base64-encoded in FDATA, and FEND finishes the transfer.
        bob.Send("FDATA", "f1", Convert.ToBase64String(Encoding.ASCII.GetBytes("hello")));
        bob.Send("FEND", "f1");
        Assert.True(kit.WaitFor(() => View(chat).Contains("receive complete")));
        Assert.Equal("hello", File.ReadAllText(saved));
        File.Delete(saved);

        bob.Send("FILE", ClientKit.User, "f2", "j40.txt", "5");
        Assert.True(kit.WaitFor(() => Btn(chat, "_Reject", "Reject").Visible));
        kit.Ui(() => Btn(chat, "_Reject", "Reject").PerformClick());
        Assert.Equal("0", bob.Wait("FACC")[2]);

        bob.Send("FILE", ClientKit.User, "f3", "j40.txt", "5");
        Assert.True(kit.WaitFor(() => Btn(chat, "_Reject", "Reject").Visible));
        // A cancel that arrives before any answer hides Reject, reports "disconnected", and leaves
        // no file.
        bob.Send("FCANCEL", "f3");
        Assert.True(kit.WaitFor(() => !Btn(chat, "_Reject", "Reject").Visible && View(chat).Contains("disconnected")));
        Assert.False(File.Exists(saved));

        // alice offers a file (chosen in the file dialog), then takes the offer back
        string mine = Path.Combine(ClientKit.Root, "mine.txt");
        File.WriteAllText(mine, "abc");
        Action pick = null;
        int tries = 0;
        pick = () =>
        {
          // The file dialog is found by its runtime type name, and its editable combo box takes
          // the path.
          var f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && x.GetType().Name == "DialogForm");
          if (f == null) { if (tries++ < 200) Messenger.Instance.BeginInvoke(pick); return; }
          All<ComboBox>(f).First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = mine;
          ((Button)f.AcceptButton).PerformClick();
        };
        kit.Ui(() => { Messenger.Instance.BeginInvoke(pick); Btn(chat, "_SendFile", "Send file").PerformClick(); });
        string[] offer = bob.Wait("FILE");
        // Fields 3 and 4 of the offer hold the bare file name and its size, 3 bytes for "abc".
        Assert.Equal(new[] { "mine.txt", "3" }, offer.Skip(3));
        kit.Ui(() => Btn(chat, "_Cancel", "Cancel").PerformClick());
        // The cancel carries the same transfer id as the offer's field 2.
        Assert.Equal(offer[2], bob.Wait("FCANCEL")[1]);
        Assert.False(kit.Ui(() => Btn(chat, "_Cancel", "Cancel").Visible));
      }
    }
  }
}
