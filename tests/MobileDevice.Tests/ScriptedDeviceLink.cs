using System.Collections.Generic;
using MobileDevice.Connections.DeviceLink;

// The DeviceLink protocol with the device side played by the test: received messages come from a
// queue, sent ones are recorded (no service connection, no CoreFoundation). Services.Tests links it too.
class ScriptedDeviceLink : DeviceLinkConnection {
  public readonly Queue<object> Incoming = new Queue<object>();
  public readonly List<object> Sent = new List<object>();
  public ScriptedDeviceLink(params object[] incoming) : base(null) {
    foreach (var m in incoming) Incoming.Enqueue(m);
  }
  public override void Send(object value) { Sent.Add(value); }
  public override object Receive() { return Incoming.Dequeue(); }
}
