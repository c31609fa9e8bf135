/*
 * Extracts diagnostic data from the first iOS device to connect into a zip archive at a given
 * path. ExtractLogs waits for a Connected notification, then RunServices turns a bit mask of the
 * public flags into a list of service descriptors. It runs each service in turn against the
 * device, writing its output under its own root folder in the shared zip target. A failing service
 * is logged and makes the result false, but the remaining services still run.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MobileDevice;
using MobileDevice.Connections.File;
using MobileDevice.Util;
using Services.CrashReportCopy;
using Services.CrashReportMover;
using Services.FileRelay;
using Services.LockDown;
using ArchiveExtractionTarget.Zip;
using Services.AFC;
using Services.Interface;
using Services.DiagnosticsRelay;

namespace MobileDeviceLogs
{
	public class LogExtractor
	{
        /// <summary>
        /// Bit flags combined into the services mask; for example, 9 (1 | 8) selects Lockdown and
        /// Crash Report Copy.
        /// </summary>
        public static readonly uint Lockdown = 1;

        public static readonly uint AFC = 2;

        public static readonly uint CrashReportMover = 4;

        public static readonly uint CrashReportCopy = 8;

        public static readonly uint FileRelay = 16;

        public static readonly uint Diagnostics = 32;

		/// <summary>
		/// Blocks with no timeout until a device connects, then returns the result of RunServices.
		/// The listener and event are cleaned up even when extraction throws.
		/// </summary>
		public static bool ExtractLogs(uint services, String path)
		{
			Device device = null;
			ManualResetEvent deviceEvent = new ManualResetEvent(false);
			DeviceListener listener = new DeviceListener();
			
			Action<Device, DeviceListener.DeviceNotificationType> handler =
			    (d, nt) =>
			    {
				if (nt == DeviceListener.DeviceNotificationType.Connected)
				{
					device = d;
					deviceEvent.Set();
				}
			    };

			// The delegate from handler.Invoke is built the same way on subscribe and unsubscribe,
			// and delegates with the same target and method compare equal, so the later removal
			// matches this one.
			listener.DeviceNotification += handler.Invoke;

			listener.Start();
			bool ret;
			try
			{
				deviceEvent.WaitOne();
				ret = RunServices(device, services, path);
			}
			finally
			{
				listener.DeviceNotification -= handler.Invoke;
				listener.Stop();
				deviceEvent.Dispose();
			}
			return ret;
		}
		
		/// <summary>
		/// Returns true only if every selected service ran without throwing. A zero mask runs
		/// nothing and returns true, though the zip target is still created.
		/// </summary>
		private static bool RunServices(Device device, uint services, string path)
        		{
			bool ret = true;
            		var serviceDescriptors = new List<ServiceDecriptor>();

			// Descriptors are added, and so run, in flag order. Crash Report Mover sets no
			// TargetRoot or Params.
			if ((services & LogExtractor.Lockdown) == LogExtractor.Lockdown)
				serviceDescriptors.Add(new ServiceDecriptor {Name = "Lock Down", Service = new LockDownService(), Params = new LockDownExtractionParameters(LockDownExtractionParameters.KnownValues, LockDownExtractionParameters.KnownDomains), TargetRoot = "Lockdown"});
			
			if ((services & LogExtractor.AFC) == LogExtractor.AFC)
				serviceDescriptors.Add(new ServiceDecriptor {Name = "AFC", Service = new AFCService(AFCService.Version.v1), TargetRoot = "File System"});
			
			if ((services & LogExtractor.CrashReportMover) == LogExtractor.CrashReportMover)
				serviceDescriptors.Add(new ServiceDecriptor { Name = "Crash Report Mover", Service = new CrashReportMoverService() });
			
			if ((services & LogExtractor.CrashReportCopy) == LogExtractor.CrashReportCopy)
				serviceDescriptors.Add(new ServiceDecriptor { Name = "Crash Report Copy", Service = new CrashReportCopyService(), TargetRoot = "Crash Logs" });
			
			if ((services & LogExtractor.FileRelay) == LogExtractor.FileRelay)
			{
		                var sources = new List<string>();
        		        sources.Add(FileRelayExtractionParameters.Source.SystemConfiguration);
                		sources.Add(FileRelayExtractionParameters.Source.AppleSupport);
			 	serviceDescriptors.Add(new ServiceDecriptor { Name = "File Relay", Service = new FileRelayService(), Params = new FileRelayExtractionParameters(sources), TargetRoot = "File Relay" });
			}
			
			if ((services & LogExtractor.Diagnostics) == LogExtractor.Diagnostics) {
				serviceDescriptors.Add(new ServiceDecriptor { Name = "Diagnostics Relay", Service = new DiagnosticsRelayService(), Params = new DiagnosticsRelayExtractionParameters(diagnosticsSources:DiagnosticsType.IORegistry, ioRegSources:IORegType.IORegistry | IORegType.IOService | IORegType.IODeviceTree), TargetRoot = "Diagnostics" });
			}

			using (var target = new ZipExtractionTarget(path))
			{
			    foreach(var descriptor in serviceDescriptors)
				{
                    			// needDispose is true only between a successful Start and the
                    			// normal Dispose. The finally therefore disposes a started service
                    			// once if it throws, and never disposes one that failed to start.
                    			bool needDispose = false;
				        IService service = descriptor.Service;
				
			   	     Console.WriteLine("Running {0}", service.GetType());
				     try
				     {
                        			// Each service writes under its own root folder in the one
                        			// archive.
                        			target.RootPath = descriptor.TargetRoot;

			        	        service.Start(device);
                        			needDispose = true;

						var extractionService = service as IExtractionService;
				
				                // Services that are not extraction services are only started and
				                // disposed.
				                if (extractionService != null)
				                {
				                    var cancellationToken = new MobileDevice.CancellationToken();
				                    extractionService.Extract(target, descriptor.Params, cancellationToken);
 				               }

						service.Dispose();
                        			needDispose = false;
					}
					catch(Services.ServiceException e)
					{
						ret = false;
						Console.WriteLine("ERROR: " + e.Message);
					}
					catch (Exception e)
					{
						ret = false;
						Console.WriteLine("ERROR: " + e.Message);
					}
					finally
				     	{
				        	if (needDispose)
						{
                            				service.Dispose();
						}
					}
				}
			}
			return ret;
            
        	}
        
        	private class ServiceDecriptor
        	{
            		public string Name { get; set; }

            		public IService Service { get; set; }

            		public IExtractionParameters Params { get; set; }

            		public string TargetRoot { get; set; }
        	}
	}
}
