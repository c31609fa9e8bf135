using System;
using System.Collections.Generic;
using System.Text;
using MobileDevice;
using MobileDevice.Connections.Raw;
using System.Threading;

namespace Services.SyslogRelay
{
	public class SyslogRelayService : ServiceBase
	{
		public SyslogRelayService()
		{
			Services.Add(new ServiceBase.ServiceDescriptor {Name = "com.apple.syslog_relay"});
			LogName = "Syslog Relay";
		}

		protected override void OnServiceStarted(Device device, ServiceHandle service, string serviceName)
		{
			base.OnServiceStarted(device, service, serviceName);

			connection = new RawConnection(service);
			receiveEvent = new AutoResetEvent(false);
			
			// Initialize the results
			lines = new Queue <string>();
			
			// Start receive thread
			readThread = new Thread(ReadProc)
				{IsBackground = true};
			readThread.Start();
		}

		protected override void Dispose(bool isDisposing)
		{
			if (isDisposing) {
				if (readThread != null) {
					receiving = false;

					readThread.Interrupt();
					readThread = null;
				}
			}

			base.Dispose(isDisposing);
		}

		public string ReadLine(MobileDevice.CancellationToken ct)
		{			
			do {
				ct.ThrowIfCancellationRequested();
				
				if (!receiving) {
					if (error != null) {	
						throw new ServiceException("Error while receiving", error);
					}
					throw new ServiceException("Service is not running");
				}
				
				// Pull out the log message
				lock (lines) {
					if (lines.Count > 0) {
						return lines.Dequeue();
					}
				}
			} while(true);
		}
		
		private void ReadProc()
		{
			receiving = true;
			try {
				string leftover = string.Empty;
				while (receiving) {
					byte[] buffer = new byte[16384];
					int received = connection.Receive(buffer);
					string str = Encoding.ASCII.GetString(buffer, 0, received);
					string[] strs = str.Split(new char[] { '\n' });
					if (strs.Length > 0) {
						for (int i = 0; i < strs.Length; i++) {
							string temp = strs[i].Trim(new char[] { '\n', '\0' });
							if (i == 0) {
								temp = leftover + temp;
								if (strs.Length == 1) {
									leftover = temp;
									break;
								}
							} else if (i == strs.Length - 1) {
								leftover = temp;
								break;
							}
							if (temp != string.Empty) {
								lock (lines) {
									lines.Enqueue(temp);
								}
								LogDebug(temp);
							}
						}
					}
					receiveEvent.Set();
				}
			}
			catch (RawConnectionException e) {
				error = e;
				receiving = false;
				receiveEvent.Set();
			}
			catch (ThreadInterruptedException) {
				// Done receiving
			}
		}

		private RawConnection connection;

		private Thread readThread;

		private AutoResetEvent receiveEvent;

		private Queue <string> lines;

		private RawConnectionException error;

		private volatile bool receiving;
	}
}
