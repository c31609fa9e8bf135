using System;
using Zalvetor.DevPreinstall;
using Xunit;

public class CommandLineTests {
  [Fact]
  public void ServiceCommandLine_GivesTheDeviceCountAndServiceMode() {
    uint devices = 0;
    bool service = false;

    CommandLineHelpers.ProcessArguments(new[] { "DevPreinstall.exe", "/service", "/devices", "3" }, ref devices, ref service);

    Assert.Equal(3u, devices);
    Assert.True(service);
  }

  [Fact]
  public void CommandLineWithoutAValidDeviceCount_IsRefused() {
    uint devices = 0;
    bool service = false;

    Assert.Throws<FormatException>(() => CommandLineHelpers.ProcessArguments(new[] { "DevPreinstall.exe", "/service" }, ref devices, ref service));
    Assert.Throws<FormatException>(() => CommandLineHelpers.ProcessArguments(new[] { "DevPreinstall.exe", "/devices", "x" }, ref devices, ref service));
    Assert.Throws<FormatException>(() => CommandLineHelpers.ProcessArguments(new[] { "DevPreinstall.exe", "/devices" }, ref devices, ref service));
  }
}
