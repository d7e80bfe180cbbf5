/*
 * Tests the main window's close box, tray menu and saved placement while the client is signed in,
 * which the constructor ensures. The first test closes the window and checks that it hides to the
 * tray and stays signed in. It then drives the tray menu and watches the presence a Peer receives.
 * The second test sets the window's bounds, signs out, and reloads the settings file with the GUID
 * password to read the stored place.
 */
using System.Drawing;
using System.Windows.Forms;
using Daltalor.BO;
using Daltalor.Client;
using Daltalor.Tests.Support;
using Xunit;

namespace Daltalor.Tests.Login
{
  // The close box to the tray, the tray menu, the window place kept in the user's settings.
  [Collection(ClientKit.Name)]
  public class WindowTests
  {
    readonly ClientKit kit;
    public WindowTests(ClientKit kit) { this.kit = kit; kit.EnsureSignedIn(); }

    [Fact]
    public void CloseBoxHidesToTrayWhoseMenuSetsStatusAndRestores()
    {
      using (Peer bob = Peer.Xmpp(kit))
      {
        kit.Ui(() => Messenger.Instance.Close());
        Assert.True(kit.Ui(() => !Messenger.Instance.Visible && !LoginDialog.Instance.Visible && Messenger.Instance.icoSystray.Visible
          && Communication.Settings.Credentials[(int)AccountType.Daltalor].SignIn), "hidden to the tray, still signed in");
        kit.Ui(() => Messenger.Instance.statusBusyMenuItem.PerformClick());
        // The tray's Busy item makes the peer see a PRES for the user with "dnd".
        Assert.True(bob.Saw(new[] { "PRES", ClientKit.User, "dnd" }), "tray Status > Busy");
        kit.Ui(() => Messenger.Instance.itemMenuHideRestore.PerformClick());
        Assert.True(kit.Ui(() => Messenger.Instance.Visible && Messenger.Instance.WindowState == FormWindowState.Normal), "tray Restore");
        // Sets the status back to Available so the client is left as it started.
        kit.Ui(() => Messenger.Instance.statusAvailableMenuItem.PerformClick());
      }
    }

    [Fact]
    public void WindowSizeAndPlaceAreSavedInTheUsersSettings()
    {
      kit.Ui(() => Messenger.Instance.Bounds = new Rectangle(40, 30, 700, 600));
      // X and Y are compared with the bounds as read back, but width and height are compared with
      // the 700 by 600 that was set.
      Rectangle place = kit.Ui(() => Messenger.Instance.Bounds); // as placed (a window manager may move it by its frame)
      string file = kit.Ui(() => Communication.Settings.Path.Replace('\\', '/'));
      // Signing out comes before the reload, and the reloaded file is expected to hold the
      // window's bounds.
      kit.Ui(() => Messenger.Instance.itmSignOut.PerformClick());
      boSettings saved = kit.Ui(() => new boSettings { Path = file }.Load(Utils.GetGuidPassword()));
      Assert.Equal(new[] { place.X, place.Y, 700, 600 }, new[] { saved.AppLeft, saved.AppTop, saved.AppWidth, saved.AppHeight });
    }
  }
}
