using Daltalor.Client;
using Xunit;

namespace Daltalor.Tests.Client
{
  // Program's named events, as the firewall helper sees them: opened by name.
  public class ProgramEventsTests
  {
    [Fact]
    public void FirewallStartAndStopSetTheirEvents()
    {
      var start = NamedEvent.new_("DaltalorFirewallStart");
      var end = NamedEvent.new_("DaltalorFirewallEnd");
      start.Reset();
      end.Reset();
      Daltalor.Client.Program.startFirewall();
      Assert.True(start.WaitOne(0, false));
      Assert.False(end.WaitOne(0, false));
      Daltalor.Client.Program.stopFirewall();
      Assert.True(end.WaitOne(0, false));
    }
  }
}
