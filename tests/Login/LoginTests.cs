/*
 * Checks sign-in, sign-out and reconnection on the shared kit through the login window and the
 * Messenger. It reads the contacts tree's node colours, the encrypted session log and the settings
 * file. It also stops and restarts the kit's server.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Daltalor.BO;
using Daltalor.Client;
using Daltalor.Tests.Support;
using Xunit;
using Contact = ZenvaBex.Contact;

namespace Daltalor.Tests.Login
{
  // Sign in, re-login after a dropped connection, sign out: as the user does them on the windows.
  [Collection(ClientKit.Name)]
  public class LoginTests
  {
    readonly ClientKit kit;
    public LoginTests(ClientKit kit) { this.kit = kit; kit.EnsureSignedIn(); }

    /// <summary>
    /// Flattens the tree at every depth, each parent placed before its children.
    /// </summary>
    static TreeNode[] Nodes(TreeNodeCollection nodes) { return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes))).ToArray(); }

    static TreeNode ContactNode(string id)
    {
      var tree = Messenger.Instance.contactsControl.Controls.OfType<TreeView>().Single();
      // Returns null when no node's Tag is a Contact with this ID.
      return Nodes(tree.Nodes).FirstOrDefault(n => n.Tag is Contact && ((Contact)n.Tag).MessengerID == id);
    }

    /// <summary>
    /// Backslashes become forward slashes so the path can be used on this file system.
    /// </summary>
    static string SettingsFile() { return Communication.Settings.Path.Replace('\\', '/'); }

    [Fact]
    public void SignInShowsContactsWithStatusAndWritesTheSettingsFile()
    {
      // Gray marks bob as offline and black as online.
      Assert.True(kit.WaitFor(() => ContactNode(ClientKit.PeerUser)?.ForeColor == Color.Gray), "bob in the contacts tree, offline");
      using (Peer.Xmpp(kit))
        Assert.True(kit.WaitFor(() => ContactNode(ClientKit.PeerUser).ForeColor == Color.Black), "bob shows online in the contacts tree");
      // The session is the second tab-separated field of the last line in sessions.log.
      string session = File.ReadAllLines(Path.Combine(kit.DataDir, "sessions.log")).Last().Split('\t')[1];
      Assert.Equal(ClientKit.User, kit.Ui(() => boUtils.DecryptString(session, LoginDialog.Instance.key)).Split('\t')[2]); // session data names the user
      string file = kit.Ui(SettingsFile);
      // The settings file does not begin with '<'; it can only be read back through Load with the
      // GUID password.
      Assert.NotEqual('<', File.ReadAllText(file)[0]);
      boSettings saved = kit.Ui(() => new boSettings { Path = file }.Load(Utils.GetGuidPassword()));
      Assert.Equal(new object[] { ClientKit.User, ClientKit.Password, kit.XmppPort },
        new object[] { saved.Credentials[(int)AccountType.Daltalor].UserId, saved.Credentials[(int)AccountType.Daltalor].Password, saved.XmppPort });
    }

    [Fact]
    public void EmptyFieldOrUnreachableServerGetsTheMessageOfTheCode()
    {
      kit.Ui(() => LoginProcess.PerformLogout());
      kit.Ui(() => ClientKit.SignInAs(ClientKit.User, ""));
      Assert.Equal("Enter your Daltalor ID and password.", kit.Ui(ClientKit.LoginError));
      // carol's settings point at a free port, where nothing listens, and her language is switched
      // from EN to RO.
      string carol = kit.WriteSettings("carol", xmppPort: ClientKit.FreePort());
      File.WriteAllText(carol, File.ReadAllText(carol).Replace(">EN<", ">RO<"));
      kit.Ui(() => ClientKit.SignInAs("carol", "pw"));
      Assert.Equal(kit.Ui(() => Messenger.Instance.Language.GetString("_InternetDown")), kit.Ui(ClientKit.LoginError));
      // The login window itself switched to carol's language.
      Assert.Equal("Conectare", kit.Ui(() => ((Button)LoginDialog.Instance.AcceptButton).Text)); // the window in carol's language
      Assert.True(kit.Ui(() => LoginDialog.Instance.Visible && !Messenger.Instance.Visible));
    }

    [Fact]
    public void DroppedConnectionSignsOutWithNetworkErrorAndSignsInWhenServerIsBack()
    {
      // Stopping the server drops the connection, which has to send the client back to the login
      // window.
      kit.Server.Stop();
      Assert.True(kit.WaitFor(() => LoginDialog.Instance.Visible && !Messenger.Instance.Visible), "back on the login window");
      Assert.StartsWith(kit.Ui(() => Messenger.Instance.Language.GetString("_NetworkError")), kit.Ui(ClientKit.LoginError));
      kit.StartServer();
      // Once the server is back, the client signs in again within 10 s without being asked.
      Assert.True(kit.WaitFor(kit.SignedIn, 10000), "signed in again");
    }

    [Fact]
    public void SignOutFromMenuOrTrayGoesBackToLoginWindow()
    {
      foreach (var item in new[] { "menu", "tray" })
      {
        // Each pass signs out, so the loop signs in again before the next one.
        kit.EnsureSignedIn();
        using (Peer bob = Peer.Xmpp(kit))
        {
          kit.Ui(() => (item == "menu" ? Messenger.Instance.itmSignOut : Messenger.Instance.itmMenuHideSignOut).PerformClick());
          // Signing out also clears the saved SignIn flag, and bob sees alice go unavailable.
          Assert.True(kit.Ui(() => LoginDialog.Instance.Visible && !Messenger.Instance.Visible && !Communication.Settings.Credentials[(int)AccountType.Daltalor].SignIn), item);
          Assert.True(bob.Saw(new[] { "PRES", ClientKit.User, "unavailable" }), item);
        }
      }
    }
  }
}
