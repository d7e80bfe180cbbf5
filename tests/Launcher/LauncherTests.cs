/*
 * Runs the Launcher against a fresh temporary folder per test, with its static paths pointed
 * there. The Launcher's message boxes are closed as they appear, and their captions and texts are
 * recorded. Fake executables are shell scripts that write their tag and arguments to ran.txt. The
 * update test stages a new version under Logs/Versions/Web and checks that the old files are
 * archived, the new files are in place and the new client was started with the language.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Daltalor.Tests.Support;
using Xunit;

namespace Daltalor.Tests.Launcher
{
  // Message boxes are windows: they open on the test run's one UI thread (the kit's), as Mono's WinForms needs here.
  [Collection(ClientKit.Name)]
  public class LauncherTests
  {
    /// <summary>
    /// Every test instance gets its own folder, ending in "/" so file names can be appended
    /// directly.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "launcher-test-" + Guid.NewGuid().ToString("N")) + "/";
    readonly ClientKit kit;

    // The Launcher's folders are static: point them at this test's folder.
    public LauncherTests(ClientKit kit)
    {
      this.kit = kit;
      Directory.CreateDirectory(dir);
      Daltalor.Program.pathRoot = dir;
      Daltalor.Program.pathLogs = dir + @"Logs\";
      // Runs the Launcher's static constructor again, so static values derived from the new paths
      // are computed once more.
      typeof(Daltalor.Launcher).TypeInitializer.Invoke(null, null);
    }

    // Runs the Launcher, closing each message box it shows; returns "caption|text" of each.
    List<string> Run(string language) => kit.Ui(() => RunOnUi(language));

    static List<string> RunOnUi(string language)
    {
      var boxes = new List<string>();
      // Forms already open belong to other tests and are never closed here.
      var others = Application.OpenForms.Cast<Form>().ToList();
      var timer = new System.Windows.Forms.Timer { Interval = 200 };
      // Run blocks while a box is modal, but the timer still ticks through that box's message loop
      // on the same thread, so it can read the box and close it.
      timer.Tick += delegate
      {
        foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && !others.Contains(f)).ToList())
        {
          var text = f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
          // The box's text sits in a private field, read through reflection; a missing field gives
          // an empty text after the "|".
          boxes.Add(f.Text + "|" + text?.GetValue(f));
          f.Close();
        }
      };
      timer.Start();
      new Daltalor.Launcher().Run(language);
      timer.Dispose();
      return boxes;
    }

    static string Manifest(string version, string status) =>
      "<Daltalor><Files><Folder /><File>Manifest.xml</File><Version>" + version + "</Version><Status /></Files>" +
      "<Files><Folder /><File>Daltalor.exe</File><Version>" + version + "</Version><Status>" + status + "</Status></Files></Daltalor>";

    void Script(string path, string tag)
    {
      // The script records its tag and arguments in ran.txt, so the test can see which client was
      // started and with what.
      File.WriteAllText(path, "#!/bin/sh\necho \"" + tag + " $@\" > " + dir + "ran.txt\n");
      System.Diagnostics.Process.Start("chmod", "+x " + path).WaitForExit();
    }

    [Fact]
    public void UpdateMovesOldVersionAwayAndStartsNewClient()
    {
      string web = dir + "Logs/Versions/Web/";
      Directory.CreateDirectory(web + "Sounds");
      File.WriteAllText(dir + "Manifest.xml", Manifest("1.0.0.1", ""));
      File.WriteAllText(dir + "old.dll", "old");
      Script(dir + "Daltalor.exe", "old");
      File.WriteAllText(web + "Manifest.xml", Manifest("1.0.0.2", "download ok"));
      File.WriteAllText(web + "Sounds/ring.wav", "new");
      Script(web + "Daltalor.exe", "new");

      // The update is run with language "RO".
      var boxes = Run("RO");

      Assert.Equal(new[] { "Update complete.|You have now the latest version of Daltalor." }, boxes);
      string old = dir + "Logs/Versions/Version(1.0.0.1)/";
      Assert.True(File.Exists(old + "old.dll") && File.Exists(old + "Manifest.xml") && File.Exists(old + "Daltalor.exe"));
      Assert.False(File.Exists(dir + "old.dll"));
      Assert.Contains("1.0.0.2", File.ReadAllText(dir + "Manifest.xml"));
      Assert.True(File.Exists(dir + "Sounds/ring.wav"));
      Assert.Empty(Directory.GetFileSystemEntries(web));
      // The new client starts in its own process; waits up to 5 s (50 × 100 ms) for its output.
      for (int i = 0; i < 50 && !File.Exists(dir + "ran.txt"); i++) Thread.Sleep(100);
      string[] ran = File.ReadAllText(dir + "ran.txt").Trim().Split(' '), args = Daltalor.Client.Program.cmd_args;
      Assert.Equal("new", ran[0]);
      // Hands the script's arguments to the client's parser; the old arguments are put back in
      // finally.
      Daltalor.Client.Program.cmd_args = ran.Skip(1).ToArray(); // the new client reads the language it is given
      try { Assert.Equal("RO", Daltalor.Client.Program.cmdlineLanguage()); } finally { Daltalor.Client.Program.cmd_args = args; }
    }

    [Fact]
    public void MissingManifestIsAnUpdateError()
    {
      // An empty folder holds no manifest: one error box, and no client started.
      var boxes = Run("EN");
      Assert.Single(boxes);
      Assert.StartsWith("Update error|", boxes[0]);
      Assert.Contains("Manifest.xml not exists.", boxes[0]);
      Assert.False(File.Exists(dir + "ran.txt"));
    }
  }
}
