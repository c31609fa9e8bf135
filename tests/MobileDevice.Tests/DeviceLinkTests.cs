using System.Collections.Generic;
using MobileDevice;
using MobileDevice.Connections.DeviceLink;
using Xunit;

public class DeviceLinkTests {
  [Fact]
  public void VersionExchange_AcceptsAnOlderOffer_RepliesOk_AndWaitsForDeviceReady() {
    var link = new ScriptedDeviceLink(
      new object[] { "DLMessageVersionExchange", 300L, 0 },
      new object[] { "DLMessageDeviceReady" });

    link.VersionExchange(300, 2);

    Assert.Equal(new object[] { "DLMessageVersionExchange", DeviceLinkConnection.DEVICE_LINK_VERSION_OK, 300 }, (object[])link.Sent[0]);
    Assert.Empty(link.Incoming);
  }

  [Fact]
  public void VersionExchange_RefusesNewerOffer_AndWrongMessageType() {
    Assert.Throws<DeviceLinkException>(() => new ScriptedDeviceLink(new object[] { "DLMessageVersionExchange", 300L, 3 }).VersionExchange(300, 2));
    Assert.Throws<DeviceLinkException>(() => new ScriptedDeviceLink(new object[] { "DLMessageDeviceReady" }).VersionExchange(300, 2));
  }

  [Fact]
  public void ProcessMessages_CarryTheirName_AndADeviceErrorBecomesDeviceLinkException() {
    var link = new ScriptedDeviceLink(
      new object[] { "DLMessageProcessMessage", new Dictionary<object, object> { { "MessageName", "Response" }, { "ErrorCode", 0 } } },
      new object[] { "DLMessageProcessMessage", new Dictionary<object, object> { { "ErrorCode", 5 }, { "ErrorDescription", "busy" } } });

    link.SendProcessMessage("Backup", new KeyValuePair<object, object>("TargetIdentifier", "abc"));
    var sent = (object[])link.Sent[0];
    Assert.Equal("DLMessageProcessMessage", sent[0]);
    Assert.Equal(new Dictionary<object, object> { { "MessageName", "Backup" }, { "TargetIdentifier", "abc" } }, sent[1]);

    Assert.Equal("Response", link.ReceiveProcessMessage()["MessageName"]);
    var e = Assert.Throws<DeviceLinkException>(() => link.ReceiveProcessMessage());
    Assert.Contains("busy", e.Message);
  }

  [Fact]
  public void StatusResponse_FillsMissingStatusesWithThePlaceholder() {
    var link = new ScriptedDeviceLink();
    link.SendStatusResponseMessage(-13, null, null);
    Assert.Equal(new object[] { "DLMessageStatusResponse", -13, "___EmptyParameterString___", "___EmptyParameterString___" }, (object[])link.Sent[0]);
  }

  [Fact]
  public void MessageNames_ConvertBothWays_IgnoringCaseAndSpaces() {
    Assert.Equal("DLMessageProcessMessage", DeviceLinkConnection.GetMessageValue(DeviceLinkMessage.DLMessageProcessMessage));
    Assert.Equal(DeviceLinkMessage.DownloadFiles, DeviceLinkConnection.GetMessageType("downloadfiles"));
    DeviceLinkMessage parsed;
    Assert.False(DeviceLinkConnection.EnumTryParse("Send File", out parsed));
    Assert.Throws<DeviceLinkException>(() => DeviceLinkConnection.GetMessageType("NoSuchMessage"));
  }
}
