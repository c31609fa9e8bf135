/*
 * Wraps one connected iOS device for a host program. StartDevice blocks until the device listener
 * reports a connection and keeps that device. TryPair probes the connection and drives pairing
 * recovery through two callbacks resolved from a native DLL. WriteFile, ReadFile and DeleteFile
 * reach files in the container of the bundle named at start, through the HouseArrest service.
 * StartDevice must run first, since it sets the device and bundle name the other calls use, and
 * most errors are logged through WriteLogToFile and turned into false or empty results.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using System.Runtime.InteropServices;
using MobileDevice;
using MobileDevice.Connections;
using MobileDevice.Connections.File;
using MobileDevice.Util;
using MobileDeviceLogs;
using Services.LockDown;
using MobileDeviceFiles;

namespace MobileDeviceFiles
{
	/// <summary>
	/// Resolves exports from a native DLL into managed delegates, keeping one module handle in
	/// static state shared by every caller.
	/// </summary>
	class DllLoader
	{
		[DllImport("Kernel32.dll")]
		private static extern IntPtr LoadLibrary(string path);

		[DllImport("Kernel32.dll")]
		private static extern bool FreeLibrary(IntPtr hModule);

		[DllImport("Kernel32.dll")]
		private static extern IntPtr GetProcAddress(IntPtr hModule, string procName);

		public static Delegate LoadFunction<T>(string dllName, string functionName)
		{
			// The library is loaded only while no handle is cached, so later calls reuse that
			// module whatever dllName they pass until FreeLibraryCS clears it.
			if(DllLoader.callerModule == IntPtr.Zero)
				DllLoader.callerModule = DllLoader.LoadLibrary(dllName);
			IntPtr procAddress = DllLoader.GetProcAddress(DllLoader.callerModule, functionName);
			// A missing export gives null rather than an exception, so callers must check for it.
			if(procAddress == IntPtr.Zero)
				return null;
        		return Marshal.GetDelegateForFunctionPointer(procAddress, typeof(T));
		}		
		
		public static void FreeLibraryCS()
		{
			// Resetting the handle lets the next LoadFunction load the library again; a second
			// call with no handle does nothing.
			if(callerModule != IntPtr.Zero) {
				DllLoader.FreeLibrary(DllLoader.callerModule);
				callerModule = IntPtr.Zero;
			}
		}

		private static IntPtr callerModule = IntPtr.Zero; 
	}

	public class FileAccess
	{
		/// <summary>
		/// Signatures of the host callbacks; thisPtr and iOSversion come from TryPair's caller and
		/// are passed through unchanged.
		/// </summary>
		private delegate void DoAnalogResetDelegate(int thisPtr);
		private delegate bool DisplayPairMessageDelegate(int thisPtr, int iOSversion);
		private static DoAnalogResetDelegate DoAnalogReset;
		private static DisplayPairMessageDelegate DisplayPairMessage;

		/// <summary>
		/// Set by the Connected handler in StartDevice, and replaced by TryPair when the device
		/// reappears as a new object after pairing.
		/// </summary>
		private Device m_Device;
		private DeviceListener m_DeviceListener;
		private String m_bundleName;
		private bool m_isDeviceStarted;
		private bool m_isHandlerAttached;
		/// <summary>
		/// Recreated on every StartDevice; the handler reads this field when it runs, so it signals
		/// the event of the latest start.
		/// </summary>
		private ManualResetEvent m_deviceEvent;
		private String m_logFile = String.Empty;
		
		public FileAccess(String logFile)
		{
			m_logFile = logFile;
			m_DeviceListener = new DeviceListener();
		}
		
		/// <summary>
		/// Frees the shared native module when this object is finalized, which also clears the
		/// handle for any other instance using DllLoader.
		/// </summary>
		~FileAccess()
		{
			DllLoader.FreeLibraryCS();
		}
		
		/// <summary>
		/// Echoes each message to the console and, when a log file was given, appends a timestamp
		/// line, the message and a blank line to it.
		/// </summary>
		private void WriteLogToFile(String msg)
		{
			Console.WriteLine(msg + System.Environment.NewLine);
			
			if(m_logFile != String.Empty) {
				using (System.IO.StreamWriter file = System.IO.File.AppendText(m_logFile))
				{
				   file.WriteLine(DateTime.Now.ToString());
				    file.WriteLine(msg);
				    file.WriteLine(System.Environment.NewLine);
				}
			}
		}
		
		public bool IsDeviceStarted()
		{
			return m_isDeviceStarted;
		}

		/// <summary>
		/// Returns empty when the device library throws a MobileDeviceException.
		/// </summary>
		public String GetPairingFileName()
		{
			try {
				return m_Device.GetPairingFileName();
			} catch(MobileDeviceException) {}
			
			return String.Empty;
		}

		/// <summary>
		/// Returns the HostID pairing entry, or empty when the key is missing, its value is not a
		/// string, or a MobileDeviceException is thrown.
		/// </summary>
		public String GetHostID()
		{
			try {
				Dictionary<object, object> pairings = m_Device.GetPairingParameters();
				object hostID;
				if (pairings.TryGetValue("HostID", out hostID))
				{
					string hostIDstr = hostID as string;
					if (hostIDstr != null)
					{
						return hostIDstr;
					}
				}
			} catch(MobileDeviceException) {}
			
			return String.Empty;
		}

		/// <summary>
		/// Makes up to 10 attempts to open a connection to the device, picking a recovery step from
		/// the exception type. Returns true once a connection opens or a new device object appears.
		/// The two callbacks are resolved from dllName on each call.
		/// </summary>
		public bool TryPair(string dllName, int thisPtr, int iOSversion)
		{
			int tryCount;
			int count;
			Device newDevice;
			bool success = false;

			if(!m_isDeviceStarted) {
				WriteLogToFile("TryPair(): device NOT started");
				return false;
			}
			DoAnalogReset = (DoAnalogResetDelegate)DllLoader.LoadFunction<DoAnalogResetDelegate>(dllName, "DoAnalogReset");
			DisplayPairMessage = (DisplayPairMessageDelegate)DllLoader.LoadFunction<DisplayPairMessageDelegate>(dllName, "DisplayPairMessage");
			if(DoAnalogReset == null || DisplayPairMessage == null) {
				WriteLogToFile("TryPair(): failed loading callback functions!!");
				return false;
			}
			success = false;
			string serial = m_Device.Identifier;
			for(tryCount = 0; !success && tryCount < 10; tryCount++) {
				try {
					// Opening and disposing a connection at once is only a probe; the exception it
					// throws selects the recovery branch below.
					using (DeviceConnection conn = new DeviceConnection(m_Device)) 
					{
					}
					success = true;
				} catch(DeviceIsLockedException e) {
					WriteLogToFile("TryPair(): Device is locked/untrusted. ex: "+e.ToString()+" msg: "+e.Message);
					// A false return from the host ends the attempts without success.
					if(!DisplayPairMessage(thisPtr, iOSversion))
						break;
				} catch(DevicePairException e) {
					WriteLogToFile("TryPair(): Pair ex: "+e.ToString()+" msg: "+e.Message);
					// Polls up to 20 times, a second apart, for a device with the same identifier
					// that is a different object from m_Device, meaning it reconnected after
					// pairing; for example, a match on the third poll adopts it after about 2
					// seconds.
					for(count = 0; !success && count < 20; count++) {
						Device[] devList = m_DeviceListener.ConnectedDevices;
						newDevice = devList.FirstOrDefault(d => d.Identifier == serial);
						if(newDevice == null || newDevice == m_Device)
							Thread.Sleep(TimeSpan.FromSeconds(1));
						else {
							// Setting success here also ends the outer loop.
							m_Device = newDevice;
							WriteLogToFile("TryPair(): pairing successful");
							success = true;
						}
					}
					if(!success) {
						WriteLogToFile("TryPair(): failed waiting for USB restart, DO ANALOG RESET");
						// After about 20 seconds with no new device object, the host is asked for
						// a reset and the outer loop tries again.
						DoAnalogReset(thisPtr);
					}
				} catch(DeviceConnectionException e) {
					WriteLogToFile("TryPair(): can't connect: "+e.ToString()+" msg: "+e.Message);
					// Stopping first matters because StartDevice returns at once while started;
					// this way it really restarts the listener and blocks until the device
					// connects again.
					StopDevice();
					DoAnalogReset(thisPtr);
					Thread.Sleep(TimeSpan.FromSeconds(8));
					StartDevice(m_bundleName);
				} catch(Exception e) {
					WriteLogToFile("UNEXPECTED Exception at TryPair(): "+e.ToString()+" msg: "+e.Message);
					break;
				}
			}
			// The module is freed after the loop, so the next TryPair loads the library again.
			DllLoader.FreeLibraryCS();
			return success;	
		}
				
		/// <summary>
		/// Does nothing while already started. Otherwise it blocks, with no timeout, until the
		/// listener reports a Connected device, then marks the device started.
		/// </summary>
		public bool StartDevice(String bundleName)
		{
			if(m_isDeviceStarted)
				return true;
			
			try {
				m_bundleName = bundleName;

				m_deviceEvent = new ManualResetEvent(false);
				// The handler is attached once per instance, so repeated start and stop cycles do
				// not stack handlers.
				if(!m_isHandlerAttached) {
					m_DeviceListener.DeviceNotification += (d, t) =>
					{
						if (t == DeviceListener.DeviceNotificationType.Connected)
						{
							m_Device = d;
							m_deviceEvent.Set();
						}
					};
					m_isHandlerAttached = true;
				}
                		m_DeviceListener.Start();
				m_deviceEvent.WaitOne();
				
				m_isDeviceStarted = true;
			}
			catch(Exception e) {
				WriteLogToFile("------->cs Exception at cs StartDevice(): "+e.Message);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Stops the listener but keeps m_Device, so later file calls still target the last device.
		/// </summary>
		public bool StopDevice()
		{
			if(!m_isDeviceStarted)
				return true;
			
			try {
				m_DeviceListener.Stop();
				m_isDeviceStarted = false;
			}
			catch(Exception e) {
				WriteLogToFile("------->cs Exception at cs StopDevice(): "+e.ToString()+" Message: "+e.Message);
				return false;
			}
			return true;
		}
		
		public bool WriteFile(String directory, String fileName, byte[] data)
		{
			String strData = System.Text.Encoding.Default.GetString(data);
			
			try {
				// Each file call opens its own HouseArrest session on m_Device and the bundle from
				// StartDevice; any exception gives false.
				using (var hAService = new Services.HouseArrest.HouseArrestService())
				{
					((Services.ServiceBase)hAService).Start(m_Device);

					using (var bundle = hAService.GetBundle(m_bundleName))
					{

						// Data goes to a temporary entry first and is renamed only after the
						// write, so the final name appears only once the whole write is done.
						String tmpFile = directory + "/ignoreMe.tmp";
						using (var file = bundle.FileConnection.CreateEntry<MobileDevice.Connections.File.File>(tmpFile))
						{
							file.Write(data);
							bundle.FileConnection.RenameEntry(tmpFile, directory+"/"+fileName);
						}
					}
				}
			} catch(Exception) {
				WriteLogToFile("------->cs write exception");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Reads one file into returnData, appending to what it already holds. With an empty
		/// fileName, the first name the directory listing yields is used and reported through
		/// foundFileName.
		/// </summary>
		public bool ReadFile(String directory, String fileName, ref List<Byte> returnData, ref String foundFileName)
		{
			try {
				using (Services.HouseArrest.HouseArrestService hAService = new Services.HouseArrest.HouseArrestService())
				{
					((Services.ServiceBase)hAService).Start(m_Device);

					using (var bundle = hAService.GetBundle(m_bundleName))
					{

						// get file name
						if(fileName.Length > 0)
							foundFileName = fileName;
						else {
							MobileDevice.Connections.File.Directory fileList = (MobileDevice.Connections.File.Directory)bundle.FileConnection.OpenEntry (directory, System.IO.FileAccess.Read);
							System.Collections.Generic.IEnumerable<string> list = fileList.List ();
							System.Collections.Generic.IEnumerator<string> fileNames = list.GetEnumerator ();
							fileNames.MoveNext ();
					
							foundFileName = fileNames.Current;
						}
						// A null name reads nothing and still returns true.
						if(foundFileName != null) {
							using (var file = (MobileDevice.Connections.File.File)bundle.FileConnection.OpenEntry (directory+"/"+foundFileName, System.IO.FileAccess.Read))
							{
								byte[] b = new byte[(int)file.Size];
								// Files over 1048576 bytes throw, which the catch turns into
								// false.
								if(file.Size > 1048576) { //1MB
									throw new Exception("test results file larger than 1MB");
								}
								file.Read (b);
								returnData.AddRange(b);
							}
						}
					}
				}
			} catch(Exception) {
				WriteLogToFile("------->cs read exception");
				return false;
			}

			return true;
		}
		


		/// <summary>
		/// Removes directory/fileName from the bundle container; returns false on any exception.
		/// </summary>
		public bool DeleteFile(String directory, String fileName)
		{
			try {
				using (var hAService = new Services.HouseArrest.HouseArrestService())
				{
					((Services.ServiceBase)hAService).Start(m_Device);

					using (var bundle = hAService.GetBundle(m_bundleName))
					{
						bundle.FileConnection.RemoveEntry(directory+"/"+fileName);
					}
				}
			} catch(Exception) {
				WriteLogToFile("------->cs delete exception");
				return false;
			}

			return true;
		}
	}
}
