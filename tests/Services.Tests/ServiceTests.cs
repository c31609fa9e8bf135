using MobileDevice;
using Services;
using Services.CrashReportMover;
using Services.DiagnosticsRelay;
using Services.FileRelay;
using Services.Util.FileSystem;
using Xunit;

public class ServiceTests {
  [Fact]
  public void Start_WithNoDevice_FailsWithTheDeviceConnectionException_AndRestartNeedsAStart() {
    using (var service = new CrashReportMoverService()) {
      Assert.Throws<DeviceConnectionException>(() => service.Start(null));
      var e = Assert.Throws<ServiceException>(() => service.Restart());
      Assert.Equal("The service must be started first", e.Message);
    }
  }

  [Fact]
  public void Extract_WithoutItsOwnParameters_IsRefused() {
    using (var service = new DiagnosticsRelayService()) {
      Assert.Throws<ServiceException>(() => service.Extract(null, new FileRelayExtractionParameters(), new CancellationToken()));
    }
  }

  [Fact]
  public void Extract_StopsWhenCancelled() {
    using (var service = new FileRelayService()) {
      var ct = new CancellationToken();
      ct.Cancel();
      Assert.Throws<System.OperationCanceledException>(() =>
        service.Extract(null, new FileRelayExtractionParameters(new[] { FileRelayExtractionParameters.Source.Network }), ct));
    }
  }

  [Fact]
  public void Filter_GlobsMatchWholePathsIgnoringCase() {
    var appContents = new Filter("//*.app/*", Filter.Type.Exclude);
    Assert.True(appContents.FilterOut("//My.APP/Info.plist"));
    Assert.False(appContents.FilterOut("//My.app"));
    Assert.False(appContents.FilterOut("//Documents/a.app.txt"));

    var plistsOnly = new Filter("*.plist", Filter.Type.Include);
    Assert.False(plistsOnly.FilterOut("//Library/x.plist"));
    Assert.True(plistsOnly.FilterOut("//Library/x.plist.bak"));
  }
}
