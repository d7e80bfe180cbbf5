/*
 * Tests how the client's start-up options are read from the static Program.cmd_args, which the
 * kit's running client also uses. With puts a test's own argument array in place, runs a reader
 * and then puts the previous array back. The reader lambdas return their results as object arrays,
 * so that one Assert.Equal checks every option in order. The last test runs a real sign-out and
 * sign-in with "-lang RO" in place and checks that the UI text comes out in that language.
 */
using System;
using Daltalor.BO;
using Daltalor.Client;
using Daltalor.Tests.Support;
using Xunit;
using P = Daltalor.Client.Program;

namespace Daltalor.Tests.Login
{
  // Start-up options (Program), read from Program.cmd_args, which the kit's running client shares.
  [Collection(ClientKit.Name)]
  public class ProgramTests
  {
    readonly ClientKit kit;
    public ProgramTests(ClientKit kit) { this.kit = kit; }

    /// <summary>
    /// The reader runs while args is in place, and its value is taken before the finally puts the
    /// old array back, even if f throws.
    /// </summary>
    static T With<T>(Func<T> f, params string[] args)
    {
      string[] old = P.cmd_args;
      P.cmd_args = args;
      try { return f(); } finally { P.cmd_args = old; }
    }

    [Fact]
    public void FlagsAreFoundAnywhereAndLangTakesTheNextValue()
    {
      // The order of these results matches the expected arrays below: crash check, ignore-browser,
      // version check, test-running, browser command, language.
      Func<object[]> read = () => new object[] { P.shouldCheckForCrash(), P.ignoreWebBrowserCommands(), P.checkNewVersion(), P.isDaltalorTestRunning(), P.hasWebBrowserCommand(), P.cmdlineLanguage() };
      Assert.Equal(new object[] { false, true, false, false, true, "RO" },
        With(read, "-ignorecrash", "daltalor:browser/sendim/bob", "-nobrowser", "-lang", "RO", "-nocheckver", "-noaloniatestrunning"));
      // "-nobrowserx" is not an exact match, so no flag is set. A trailing "-lang" has no next
      // value, so the language is "".
      Assert.Equal(new object[] { true, false, true, true, false, "" }, With(read, "-nobrowserx", "-lang"));
    }

    [Fact]
    public void UserTakesTwoValuesAndAtStandsForEmpty()
    {
      string u = null, p = null;
      Func<object[]> read = () => new object[] { P.hasUsernameAndPasswInCmdLine(ref u, ref p), u, p };
      // "@" stands for an empty value in either position after "-user".
      Assert.Equal(new object[] { true, "", "pw" }, With(read, "-user", "@", "pw"));
      Assert.Equal(new object[] { true, "bob", "" }, With(read, "-lang", "RO", "-user", "bob", "@"));
      // With only one value after "-user" the method returns false and sets both outputs to "",
      // not to the values left by the previous call.
      Assert.Equal(new object[] { false, "", "" }, With(read, "-user", "bob"));
    }

    [Fact]
    public void LangOnTheCommandLineWinsOverTheUsersSettings()
    {
      kit.EnsureSignedIn();
      kit.WriteSettings("dave");
      // The sign-out and sign-in run while "-lang RO" is in place. The lambda returns 0 only so
      // that it fits With's Func<T>.
      With(() => { kit.Ui(() => { LoginProcess.PerformLogout(); ClientKit.SignInAs("dave", "pw"); }); return 0; }, "-lang", "RO");
      Assert.True(kit.WaitFor(() => Messenger.Instance.Visible && Communication.Settings.Credentials[(int)AccountType.Daltalor].UserId == "dave"), "signed in as dave");
      Assert.Equal(new[] { "RO", "Deconectare" }, kit.Ui(() => new[] { Communication.Settings.Language, Messenger.Instance.Language.GetString("_SignOut") }));
    }
  }
}
