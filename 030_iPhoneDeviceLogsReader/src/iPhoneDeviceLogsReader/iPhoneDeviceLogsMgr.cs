/*
 * Forwards a log extraction request to LogExtractor; deriving from MarshalByRefObject lets it be
 * created in another application domain and called through a proxy.
 */
using System;
using MobileDevice;
using MobileDevice.Connections;
using MobileDevice.Connections.File;
using MobileDevice.Util;
using MobileDeviceLogs;
using Services.LockDown;
using MobileDeviceFiles;


namespace iPhoneDeviceLogsReader
{
	public class iPhoneDeviceLogsMgr : MarshalByRefObject
	{
		public bool ReadDeviceLogs(uint services, String path)
		{
			return LogExtractor.ExtractLogs(services, path);
		}

	}
}
