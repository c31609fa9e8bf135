/*
 * Wraps a connected iOS device. The Device constructor takes a snapshot of installed apps,
 * provisioning and configuration profiles, recent syslog output and identity properties, and
 * throws DeviceReadException when a read fails. The install, uninstall and compatibility methods
 * then act on the live device. Most of them start a device service, call one MobileDevice
 * operation and stop the service again, and the install and uninstall methods turn any non-success
 * result into a DeviceReadException that carries the device identifier. App installs use two
 * services in sequence: AFC copies the bundle, then the installation service installs it.
 */
using Com.Apple.CoreFoundation;
using Com.Apple.DTConfigKit;
using Com.Apple.iPCU.ManagedMobileDevice;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace iPhoneConfiguationReader
{
	/// <summary>
	/// Reasons a device could not be handled, carried with the device identifier in
	/// DeviceErrorEventArgs.
	/// </summary>
	public enum ErrorCode
	{
		CantConnect,
		CantPair,
		PasswordProtected,
		CantRead,
		Unknown
	}
	
	public class DeviceErrorEventArgs : EventArgs
	{
		public ErrorCode Error { get; set; }
		public string DeviceId { get; set; }
	}
	
	public class DeviceProcessedEventArgs : EventArgs
	{
		public Device Device { get; set; }
	}
	
	/// <summary>
	/// Class, name and UDID of a device, carried by DeviceConnectEventArgs, without the full data
	/// that a Device reads.
	/// </summary>
	public class DeviceInfo
	{
		public string DeviceClass { get; set; }
		public string DeviceName { get; set; }
		public string DeviceUDID { get; set; }
	}
	
	public class DeviceConnectEventArgs : EventArgs
	{
		public DeviceInfo DeviceInfo { get; set; }
	}
	
	public class Device
	{
		/// <summary>
		/// Every read and every action after construction goes through this handle.
		/// </summary>
		private MobileDevice _device;
		
		public List<AppDescriptor> InstalledApps { get; private set; }
		public List<ConfigurationProfile> InstalledConfigurations { get; private set; }
		public List<ProvisioningProfile> InstalledProvisioning { get; private set; }
		
		public string UDID { get; private set; }
		public string PSTN { get; private set; }
		public string Name { get; private set; }
		public string OSVersion { get; private set; }
		public string OSBuild { get; private set; }
		public long TotalCapacity { get; private set; }
		public string IMEI { get; private set; }
		public long ECID { get; private set; }
		public string MEID { get; private set; }
		public string WiFiMAC { get; private set; }
		public string BTMAC { get; private set; }
		public string SerialNumber { get; private set; }
		public PHBDeviceColorVariation DeviceColor { get; private set; }
		public List<string> ConsoleLog { get; private set; }
		
		/// <summary>
		/// Reads in a fixed order: apps, provisioning profiles, configuration profiles, console
		/// log, then scalar properties. It throws at the first failure, so a partly read Device is
		/// never returned.
		/// </summary>
		public Device(MobileDevice device)
		{			
			_device = device;
			InstalledApps = new List<AppDescriptor>();
			var apps = device.InstalledApplications;
			if (apps == null)
			{
				throw new DeviceReadException(_device.Identifier, "Error while reading apps");
			}
			// Each value in the installed-application dictionary is one app's property dictionary;
			// the keys themselves are not used.
			foreach (IDictionary<Object, Object> values in apps.Values)
			{
				InstalledApps.Add(new AppDescriptor(values));
			}
			
			// Reads Provisioning Profiles present on the device
			InstalledProvisioning = new List<ProvisioningProfile>();
			// Each device profile is wrapped by reference, so the ProvisioningProfile reads its
			// fields from this same MobileInstallProfile object.
			foreach (MobileInstallProfile profile in (object[])_device.InstalledProvisioningProfiles)
			{
				InstalledProvisioning.Add(ProvisioningProfile.CreateWithMobileInstallProfile(profile));
			}
			
			// Reads configuration profiles present on the device
			InstalledConfigurations = new List<ConfigurationProfile>();
			var config_profiles = _device.InstalledConfigurationProfiles;
			if (config_profiles == null)
			{
				throw new DeviceReadException(_device.Identifier, "Error while reading configs");
			}
			// OrderedIdentifiers sets the list order, and ProfileMetadata maps each identifier to
			// its display name and description. Only those three fields are filled, so these
			// profiles carry no payload data.
			var org_ids = (IList<Object>)config_profiles["OrderedIdentifiers"];
			foreach (string org_id in org_ids)
			{
				var metadata = (IDictionary<Object, Object>)config_profiles["ProfileMetadata"];
				var metadata_profile = (IDictionary<Object, Object>)metadata[org_id];
				string description = (string)metadata_profile["PayloadDescription"];
				string name = (string)metadata_profile["PayloadDisplayName"];
				ConfigurationProfile profile = new ConfigurationProfile();
				profile.Identifier = org_id;
				profile.DisplayDescription = description;
				profile.DisplayName = name;

				InstalledConfigurations.Add(profile);
			}
			
			// Reads console log from device
			ConsoleLog = ReadConsoleLog();
			
			UDID = _device.Identifier;
			PSTN = _device.PhoneNumber;
			Name = _device.Name;
			OSVersion = _device.ProductVersion;
			OSBuild = _device.BuildVersion;
			ECID = (long)_device.ECID;
			IMEI = _device.IMEI;
			MEID = _device.MEID;
			WiFiMAC = _device.WiFiMACAddress;
			BTMAC = _device.BluetoothMACAddress;
			SerialNumber = _device.SerialNumber;
			TotalCapacity = _device.TotalCapacity;
			DeviceColor = _device.DeviceColor;
			// A capacity of -1 is taken to mean the device dropped during the read. This check
			// runs last, after every other read has already been done.
			if (TotalCapacity == -1)
			{
				throw new DeviceReadException(_device.Identifier, "Invalid capacity. Device probably disconnected.");
			}
		}
		
		/// <summary>
		/// Collects the syslog relay output as NUL-terminated records. A lone '&gt;' record ends
		/// the read. After the first non-empty batch, the loop also stops when select sees no data
		/// within the 1-second timeout.
		/// </summary>
		private List<string> ReadConsoleLog()
		{
			int socket = _device.StartService(MobileDevice.ServiceNameSyslogRelay);
			IntPtr socketAsPtr = new IntPtr(socket);
			byte[] recvBuffer = new byte[4096];
			Win32.fd_set fd_list = Win32.fd_set.Create(socketAsPtr);
			Win32.timeval timeout = new Win32.timeval();
			timeout.tv_sec = 1;
			timeout.tv_usec = 0;
			// fromStart stays false until the first non-empty batch arrives, so the first recv is
			// made without a select timeout.
			bool fromStart = false;
			// Holds a trailing record cut off at the end of a 4096-byte chunk until its
			// terminating NUL arrives in a later chunk.
			string reminding = "";
			List<string> lines = new List<string>();
			bool hasMore = true;
			while (hasMore)
			{
				if (fromStart)
				{
					if (Win32.select(0, ref fd_list, IntPtr.Zero, IntPtr.Zero, ref timeout) == 0)
					{
						break;
					}
				}
				int count;
				unsafe
				{
					fixed (byte* buf = recvBuffer)
					{
						count = Win32.recv(socketAsPtr, new IntPtr(buf), recvBuffer.Length, Win32.MsgFlags.None);
					}
				}
				if (count <= 0)
				{
					break;
				}

				string data = Encoding.UTF8.GetString(recvBuffer, 0, count);
				string toResp = reminding + data;
				string[] respLines = toResp.Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
				// Example: with reminding "" and data "abc\0de", the split gives ["abc", "de"].
				// The text does not end in NUL, so "de" is carried over and only "abc" is kept. A
				// next chunk "f\0" then yields "def".
				if (toResp.Last() != '\0')
				{
					reminding = respLines.Last();
					respLines = respLines.Take(respLines.Length - 1).ToArray();
				}
				else
				{
					reminding = "";
				}
				// The first record of the first non-empty batch is dropped; this happens after any
				// unfinished trailing fragment has been split off.
				if (!fromStart && respLines.Length > 0)
				{
					fromStart = true;
					respLines = respLines.Skip(1).ToArray();
				}
				// A chunk that is exactly '>', a space and a NUL ends the loop at once, and that
				// chunk's records are not added.
				if (data == "> \0")
				{
					hasMore = false;
					continue;
				}
				if (respLines.Length > 0)
				{
					// A '>' record inside a batch also ends the read, but the other records of
					// that batch are still kept.
					if (respLines.Any(s => s.Trim() == ">"))
					{
						respLines = respLines.Where(s => s.Trim() != ">").ToArray();
						hasMore = false;
					}
					// Records are trimmed of newline characters only, and any record that becomes
					// empty is dropped.
					lines.AddRange(
						from s in respLines
						select s.Trim(new char[] {'\n'})
						into cleared
						where cleared.Length > 0
						select cleared
					);
				}
			}
			// Reached on every loop exit: the end marker, the select timeout, or a recv result of
			// zero or less.
			_device.StopService(socket);
			return lines;
		}
		
		/// <summary>
		/// Compares dotted versions part by part as integers; a missing or non-numeric part counts
		/// as 0. Example: "4.2" vs "4.2.1" reaches i = 2 with a = 0 and b = 1 and returns a
		/// negative value. "5.0" vs "5" returns 0, and "10.0" vs "9.3" returns a positive value.
		/// </summary>
		private static int CompareVersions(string left, string right)
		{
			string[] l = left.Split('.');
			string[] r = right.Split('.');
			for (int i = 0; i < Math.Max(l.Length, r.Length); i++)
			{
				int a = 0, b = 0;
				if (i < l.Length) int.TryParse(l[i], out a);
				if (i < r.Length) int.TryParse(r[i], out b);
				if (a != b) return a.CompareTo(b);
			}
			return 0;
		}
		
		/// <summary>
		/// Returns false without starting any service when the bundle's minimum OS version is above
		/// the device's OSVersion. Otherwise it asks the installation service to check
		/// capabilities, but only if Info.plist lists any. The service is stopped on both the false
		/// and the true path.
		/// </summary>
		public bool IsApplicationCompatible(string applicationPath)
		{
			int service;
			Error error;
			// Parse Info.plist first
			DirectoryInfo appDir = new DirectoryInfo(applicationPath);
			// Info.plist is looked up only directly inside the given directory, not in its
			// subdirectories.
			FileInfo infoPlist = appDir.GetFiles("Info.plist").FirstOrDefault();
			var data = CFConverter.ManagedPropertyListFromXMLData(new Uri(infoPlist.FullName)) as IDictionary<object, object>;
			
			AppDescriptor app = new AppDescriptor(data);
			
			if (CompareVersions(app.MinimumOSVersion, OSVersion) > 0)
			{
				// Worts case scenario device can be updated
				return false;
			}
			
			service = _device.StartService(MobileDevice.ServiceNameInstallation);
			if (service < 1)
			{
				throw new DeviceReadException(_device.Identifier, "Error while starting installation_proxy service");
			}
			
			if (app.RequiredCapabilities != null)
			{
				error = _device.CheckDeviceCapabilities(service, app.RequiredCapabilities);
				if (error != Error.Success)
				{
					_device.StopService(service);
					return false;
				}
			}

			_device.StopService(service);
			return true;
		}
		
		/// <summary>
		/// Copies the bundle directory over AFC and stops that service before starting the
		/// installation service. The install call receives only the directory's name, not its full
		/// path, and runs only after the transfer succeeded.
		/// </summary>
		public void InstallApplication(string applicationPath)
		{
			int service;
			Error error;
			
			DirectoryInfo appDir = new DirectoryInfo(applicationPath);
			
			service = _device.StartService(MobileDevice.ServiceNameAFC);
			if (service < 1)
			{
				throw new DeviceReadException(_device.Identifier, "Error while starting AFC service");
			}
			
			error = _device.TransferApplication(service, appDir.FullName);
			// A failed operation stops its service before throwing; a failed stop throws with no
			// further cleanup.
			if (error != Error.Success)
			{
				_device.StopService(service);
				throw new DeviceReadException(_device.Identifier, "Error while transferring application");
			}
			
			error = _device.StopService(service);
			if (error != Error.Success)
			{
				throw new DeviceReadException(_device.Identifier, "Error while stopping AFC service");
			}
			
			service = _device.StartService(MobileDevice.ServiceNameInstallation);
			if (service < 1)
			{
				throw new DeviceReadException(_device.Identifier, "Error while starting installation_proxy service");
			}
			
			error = _device.InstallApplication(service, appDir.Name);
			if (error != Error.Success)
			{
				_device.StopService(service);
				throw new DeviceReadException(_device.Identifier, "Error while installing application");
			}
			
			error = _device.StopService(service);
			if (error != Error.Success)
			{
				throw new DeviceReadException(_device.Identifier, "Error while stopping installation_proxy service");
			}
		}
		
		/// <summary>
		/// Takes a bundle identifier, such as AppDescriptor.Identifier, rather than a path.
		/// </summary>
		public void UninstallApplication(string applicationIdentifier)
		{
			int service = _device.StartService(MobileDevice.ServiceNameInstallation);
			if (service < 1)
			{
				throw new DeviceReadException(_device.Identifier, "Error while starting installation_proxy service");
			}
			
			Error error = _device.UninstallApplication(service, applicationIdentifier);
			if (error != Error.Success)
			{
				_device.StopService(service);
				throw new DeviceReadException(_device.Identifier, "Error while uninstalling application");
			}
			
			error = _device.StopService(service);
			if (error != Error.Success)
			{
				throw new DeviceReadException(_device.Identifier, "Error while stopping installation_proxy service");
			}
		}
		
		public void InstallConfigurationProfile(ConfigurationProfile config)
		{
			// SaveTo writes to a path, so the profile goes through a temporary file; the file is
			// deleted before the bytes are sent to the device.
			string tempPath = Path.GetTempFileName();
			config.SaveTo(tempPath);
			byte[] data = File.ReadAllBytes(tempPath);
			File.Delete(tempPath);
			
			Error error = _device.InstallConfigurationProfile(data);
			if (error != Error.Success)
			{
				throw new DeviceReadException(_device.Identifier, "Error while installing configuration profile");
			}
		}
		
		public void UninstallConfigurationProfile(ConfigurationProfile config)
		{
			// Uses the same serialization as InstallConfigurationProfile, so the uninstall call
			// receives the whole profile data, not only its identifier.
			string tempPath = Path.GetTempFileName();
			config.SaveTo(tempPath);
			byte[] data = File.ReadAllBytes(tempPath);
			File.Delete(tempPath);
			
			Error error = _device.UninstallConfigurationProfile(data);
			if (error != Error.Success)
			{
				throw new DeviceReadException(_device.Identifier, "Error while uninstalling configuration profile");
			}
		}
		
		public void InstallProvisioningProfile(ProvisioningProfile provision)
		{
			// Installs from the wrapped MobileInstallProfile, while uninstalling below needs only
			// the profile UUID.
			Error error = _device.InstallProvisioningProfile(provision.MobileInstallProfile);
			if (error != Error.Success)
			{
				throw new DeviceReadException(_device.Identifier, "Error while installing provisioning profile");
			}
		}
		
		public void UninstallProvisioningProfile(ProvisioningProfile provision)
		{
			Error error = _device.UninstallProvisioningProfile(provision.ProfileUUID);
			if (error != Error.Success)
			{
				throw new DeviceReadException(_device.Identifier, "Error while uninstalling provisioning profile");
			}
		}
	}
}
