/*
 * Runs log extraction in a fresh application domain under a timer. If the timer fires before
 * ReadDeviceLogs returns, the handler unloads that domain to end the blocked extraction and throws
 * a TimeoutException. Otherwise the finally stops the timer and unloads the domain.
 */
using System;
using System.Linq;
using System.Threading;
using MobileDevice;
using MobileDevice.Connections;
using MobileDevice.Connections.File;
using MobileDevice.Util;
using MobileDeviceLogs;
using Services.LockDown;
using MobileDeviceFiles;
using System.Timers;

namespace iPhoneDeviceLogsReader {
	public class iPhoneLogMgrRunner {
		/// <summary>
		/// Shared with the timer handler, which acts on whatever the latest call set.
		/// </summary>
		private Isolated<iPhoneDeviceLogsMgr> configMgr;
		private System.Timers.Timer justTimer;
		
		public bool ReadDeviceLogs(uint services, String path, int timeOutSec)
		{
			bool ret = false;
			
			configMgr = new Isolated<iPhoneDeviceLogsMgr>();
			// The timeout is in seconds; for example, 30 gives a 30000 ms interval.
			justTimer = new System.Timers.Timer(timeOutSec*1000);
			justTimer.Elapsed += new System.Timers.ElapsedEventHandler(justTimer_Tick);
                        justTimer.Start();
			try {
				ret = configMgr.Value.ReadDeviceLogs(services, path);
			} catch(Exception e) {
				Console.WriteLine("\nEXCEPTION from ReadDeviceLogs() : " + e.Message);
				ret = false;
				throw;
			} finally {
				justTimer.Stop();
				justTimer.Elapsed -= new System.Timers.ElapsedEventHandler(justTimer_Tick);
				justTimer.Dispose();
				// This also runs after a timeout has already unloaded the domain; Isolated.Dispose
				// does nothing the second time.
				configMgr.Dispose();
			}
			
			return ret;
		}
		
		private void justTimer_Tick(object source, ElapsedEventArgs e)
        {
			justTimer.Stop();
			justTimer.Elapsed -= new System.Timers.ElapsedEventHandler(justTimer_Tick);
			try {
				configMgr.Dispose();
			} catch(Exception ex) {
				Console.WriteLine("-------->cs: justTimer_Tick() exception at configMgr.Dispose() (but that's ok, it's almost rape) " + ex.Message);
			}
			
			throw new TimeoutException("iPhone connection timed out!");
        }
	}
}
