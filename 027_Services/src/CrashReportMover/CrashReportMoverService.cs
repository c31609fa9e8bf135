using System.Text;
using MobileDevice;

namespace Services.CrashReportMover
{
	public class CrashReportMoverService : ServiceBase
	{
		public CrashReportMoverService()
		{
			Services.Add(new ServiceBase.ServiceDescriptor {Name = "com.apple.crashreportmover"});
			LogName = "Crash Mover";
		}

		protected override void OnServiceStarted(Device device, ServiceHandle service, string serviceName)
		{
			base.OnServiceStarted(device, service, serviceName);
			
			var connection = new MobileDevice.Connections.Raw.RawConnection(service);
			var buffer = new byte[4];
			var size = connection.Receive(buffer);
			if (size != buffer.Length || Encoding.ASCII.GetString(buffer) != "ping") {
				throw new ServiceException("Failed to receive 'ping'");
			}
		}
	}
}
