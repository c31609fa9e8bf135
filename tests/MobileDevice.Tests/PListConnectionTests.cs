using System;
using System.IO;
using System.Linq;
using System.Text;
using MobileDevice;
using MobileDevice.Connections.PList;
using Xunit;

public class PListConnectionTests {
  // A started service whose other end is a byte buffer (no native device library).
  class BufferService : ServiceHandle {
    public readonly MemoryStream OtherEnd = new MemoryStream();
    public BufferService() : base(IntPtr.Zero) { }
    internal override int Send(byte[] buffer, int count) { OtherEnd.Write(buffer, 0, count); return count; }
    internal override int Receive(byte[] buffer, int count) { return OtherEnd.Read(buffer, 0, count); }
  }

  [Fact]
  public void SendRaw_PutsTheLengthPrefixedMessageOnTheService_AndReceiveRawReadsItBack() {
    var service = new BufferService();
    var connection = new PListConnection(service, true);
    var plist = Encoding.UTF8.GetBytes("<plist version=\"1.0\"><dict><key>Request</key><string>Ping</string></dict></plist>");

    connection.SendRaw(plist);

    Assert.Equal(new byte[] { 0, 0, 0, (byte)plist.Length }.Concat(plist), service.OtherEnd.ToArray());
    service.OtherEnd.Position = 0;
    Assert.Equal(plist, connection.ReceiveRaw());
  }
}
