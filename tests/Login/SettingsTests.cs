/*
 * Checks that boSettings.Load reads both a plain XML settings file and the file that Save writes
 * under a key, that a different key does not give the saved values back, and that clearing
 * RememberUser drops the stored id and password while the other settings stay.
 */
using System;
using System.IO;
using Daltalor.BO;
using Xunit;

namespace Daltalor.Tests.Login
{
  // A user's settings file as boSettings reads and writes it (the file the login loads and saves).
  public class SettingsTests
  {
    [Fact]
    public void LoadReadsPlainXmlAndTheEncryptedFileSaveWrites()
    {
      // A fresh name under the temp folder keeps runs apart; the finally block deletes it.
      string file = Path.Combine(Path.GetTempPath(), "settings-" + Guid.NewGuid().ToString("N") + ".dat");
      try
      {
        File.WriteAllText(file, "<?xml version=\"1.0\"?><boSettings><XmppIp>127.0.0.1</XmppIp><XmppPort>5999</XmppPort><Language>EN</Language></boSettings>");
        boSettings s = new boSettings { Path = file }.Load("key-1");
        Assert.Equal(new object[] { "127.0.0.1", 5999, "EN" }, new object[] { s.XmppIp, s.XmppPort, s.Language });
        // A non-ASCII letter in the id and a space in the password make the round trip cover both.
        s.Credentials[(int)AccountType.Daltalor].UserId = "dăve";
        s.Credentials[(int)AccountType.Daltalor].Password = "p w";
        s.Save("key-1");
        // Save replaces the plain XML, so the port no longer appears as text in the file.
        Assert.DoesNotContain("5999", File.ReadAllText(file));
        boSettings t = new boSettings { Path = file }.Load("key-1");
        Assert.Equal(new object[] { "dăve", "p w", 5999 }, new object[] { t.Credentials[(int)AccountType.Daltalor].UserId, t.Credentials[(int)AccountType.Daltalor].Password, t.XmppPort });
        Assert.NotEqual(5999, new boSettings { Path = file }.Load("key-2").XmppPort);
        t.RememberUser = false;
        t.Save("key-1");
        boSettings u = new boSettings { Path = file }.Load("key-1");
        // With RememberUser off, Save writes an empty id and password but keeps the port.
        Assert.Equal(new object[] { "", "", 5999 }, new object[] { u.Credentials[(int)AccountType.Daltalor].UserId, u.Credentials[(int)AccountType.Daltalor].Password, u.XmppPort });
        boUtils.objectToFileXML(Tuple.Create(1), file, "key-1"); // a save that fails keeps the file it would replace
        Assert.Equal(5999, new boSettings { Path = file }.Load("key-1").XmppPort);
      }
      finally { File.Delete(file); }
    }
  }
}
