using System.Collections.Generic;
using System.Reflection;
using MobileDevice;
using MobileDevice.Connections.DeviceLink;
using Services.Backup;
using Xunit;

public class BackupProtocol2Tests {
  class ScriptedProtocol : BackupProtocol2 {
    public ScriptedProtocol(DeviceLinkConnection link) : base(null, null) {
      typeof(BackupProtocol).GetProperty("Connection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(this, link);
    }
    public void Run() { RunProtocol(null, new CancellationToken()); }
  }

  [Fact]
  public void ADirectoryRemovedAndCreatedAgain_IsCreated() {
    var link = new ScriptedDeviceLink(
      new object[] { "DLMessageCreateDirectory", "Snapshot", null, 10.0 },
      new object[] { "DLMessageRemoveItems", new object[] { "Snapshot" }, null, 20.0 },
      new object[] { "DLMessageCreateDirectory", "Snapshot", null, 30.0 },
      new object[] { "DLMessageProcessMessage", new Dictionary<object, object> { { "MessageName", "Response" } } });

    new ScriptedProtocol(link).Run();

    Assert.Equal(0, ((object[])link.Sent[2])[1]);
    Assert.Equal(new object[] { "DLMessageDisconnect" }, link.Sent[3]);
  }
}
