using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.ComponentModel;
using ConfigurationManager;
using log4net;
using SetupApi;

namespace Zalvetor.Exodus.Activation
{
	public static class ActivationHelper
	{
		private static readonly ILog _log = LogManager.GetLogger("ActivationHelper");

		static PhysicalAddress uniquePhysicalAddress = null;

		const CmDeviceCapabilities RemovableDeviceCapabilities = CmDeviceCapabilities.IsRemovable |
				CmDeviceCapabilities.IsSurpriseRemovable | CmDeviceCapabilities.RemovableConfigured;

		static List<Interop.EthernetOrWifiPhysicalAddress> GetNonRemovableMacAddresses()
		{
			using (SetupDeviceInformationSet deviceInformationSet = SetupDeviceInformationSet.GetClassDevices(
					Zalvetor.Exodus.Devices.KnownDeviceInterfaces.NdisLan,
					null,
					IntPtr.Zero,
					SetupGetClassDevsFlags.Present | SetupGetClassDevsFlags.DeviceInterface))
			{
				var addressList = new List<Interop.EthernetOrWifiPhysicalAddress>();
				foreach (SetupDeviceInformation deviceInformation in deviceInformationSet) //Looking for a mac address in all LAN devices
				{
					if (deviceInformation != null)
					{
						ActivationHelper._log.DebugFormat("Found device {0}", deviceInformation.DeviceDescription);
						if (deviceInformation.CmDevice != null && deviceInformation.CmDevice.Parent != null &&
							 (((int)deviceInformation.CmDevice.ConfigFlags & (int)RemovableDeviceCapabilities) == 0) && 
							 !deviceInformation.CmDevice.Parent.DeviceId.ToLower().Contains("root") )//Ignoring removable devices and root-enumerated adapters
						{
							string[] interfacePaths = deviceInformation.GetDeviceInterfacePaths(Zalvetor.Exodus.Devices.KnownDeviceInterfaces.NdisLan);
							if (interfacePaths != null && interfacePaths.Length >= 1 &&
								 !string.IsNullOrEmpty(interfacePaths[0]))
							{
								try
								{
									Interop.EthernetOrWifiPhysicalAddress netAddress = Interop.NetworkHelper.GetPhysicalAddressAndWifiness(interfacePaths[0]);
									ActivationHelper._log.DebugFormat("Adding device {0} Mac Address {1}", deviceInformation.DeviceDescription, netAddress.address);
									addressList.Add(netAddress);
								}
								catch (Win32Exception ex)
								{
									ActivationHelper._log.ErrorFormat("Error on device {0}: {1}", deviceInformation.DeviceDescription, ex);
									//Ignore bad interfaces.
								}
								catch (Interop.NetworkHelperException ex)
								{
									ActivationHelper._log.ErrorFormat("Error on device {0}: {1}", deviceInformation.DeviceDescription, ex);
									//Ignore bad interfaces.
								}
								catch (Exception ex)
								{
									ActivationHelper._log.ErrorFormat("Error on device {0}: {1}", deviceInformation.DeviceDescription, ex);
									//Ignore bad interfaces.
								}
							}
						}
					}
				}
				return addressList;
			}
		}

		private static bool RunTool(string filePath, string cmdParams)
		{
			try
			{
				ActivationHelper._log.InfoFormat("Command Line: {0} {1}", filePath, cmdParams);

				using (var proc = new System.Diagnostics.Process
				{
					EnableRaisingEvents = true,
					StartInfo =
					{
						FileName = filePath,
						Arguments = cmdParams,
						UseShellExecute = false,
						RedirectStandardOutput = true,
						RedirectStandardError = true,
						CreateNoWindow = true
					}
				})
				{
					var stderr = new System.Text.StringBuilder();
					proc.OutputDataReceived += (o, e) => { if (e.Data != null) {ActivationHelper._log.Info(e.Data); } };
					proc.ErrorDataReceived += (o, e) => { if (e.Data != null) { lock (stderr) { stderr.AppendLine(e.Data); } } };
					proc.Start();
					proc.BeginOutputReadLine();
					proc.BeginErrorReadLine();
					proc.WaitForExit();

					if (proc.ExitCode != 0)
					{
						string errorText;
						lock (stderr) { errorText = stderr.ToString(); }
						ActivationHelper._log.ErrorFormat("external app exited with error: {0}", errorText);
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				ActivationHelper._log.ErrorFormat("unexpected exception: {0}", ex);
				return false;
			}
			return true;
		}

		private static string QuoteArgument(string value)
		{
			return "\"" + (value ?? string.Empty).Replace("\"", string.Empty) + "\"";
		}

		public static bool TryEnableLanAdapter()
		{
			ActivationHelper._log.Info("Trying to enable Local Area Connection adapter");
   
			if (!GenesisAlteraLib.GenesisAltera.IsTouchUnit())
			{
				ActivationHelper._log.Info("Not touch unit hardware. Irrelevant");
				return true;
            }

			// Check if valid LAN adapter already enabled and functioning
            if (Interop.WmiHelpers.IsLANAdapterEnabled())
			{
				ActivationHelper._log.Info("Local Area Connection adapter enabled");
				return true;
			}

			// Not enabled => Enable LAN adapter, by disabling/enabling all candidates
			IEnumerable<string> candidates = Interop.WmiHelpers.GetCandidateAdaptersPnpIds();
			foreach(string deviceID in candidates)
			{
				ActivationHelper.RunTool("Utils\\devcon86.exe", "enable " + QuoteArgument(deviceID));
				if (Interop.WmiHelpers.IsLANAdapterEnabled())
				{
					ActivationHelper._log.Info("Local Area Connection adapter enabled");
					return true;
				}
				ActivationHelper.RunTool("Utils\\devcon86.exe", "disable " + QuoteArgument(deviceID));
			}
			ActivationHelper._log.Error("Failed to enable Local Area Connection adapter");
			return false;
		}
		
		public static PhysicalAddress GetUniquePhysicalAddress()
		{
			if (uniquePhysicalAddress == null) // Not called before?
			{
				// dry run. The code in all cases attempts to check WMI
				// and thus we should call it once in any case
				uniquePhysicalAddress = GenesisAlteraLib.GenesisAltera.GetMACAddress();

				if (InvalidOrEmptyAddress(uniquePhysicalAddress))
				{
					// No unique MAC address is present; this is a black-box computer...
					DeterminePhysicalAddressAndUpdateAltera();
				}
			}
			return uniquePhysicalAddress;
		}


		private static bool InvalidOrEmptyAddress(PhysicalAddress physicalAddress)
		{
			if (physicalAddress == null)
				return true;

			// zero it
			var addr = (new PhysicalAddress(new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 })).GetAddressBytes();
			
			// compare, structural => need a comparer, as expected
			return System.Collections.StructuralComparisons.StructuralEqualityComparer.Equals(physicalAddress.GetAddressBytes(), addr);
		}

		private static void DeterminePhysicalAddressAndUpdateAltera()
		{
			// Try once, after which, attempt to enable the network adapter
			uniquePhysicalAddress = GetUniquePhysicalAddressImpl();
			if (uniquePhysicalAddress == null)
			{
				// We failed to obtain a physical address. Invest as much effort
				// as possible enabling a network adapter
				TryEnableLanAdapter();

				// Take 2 in a method making progress towards the identification of
				// a MAC address.
				uniquePhysicalAddress = GetUniquePhysicalAddressImpl();
			}

			// if we still fail, throw
			if (uniquePhysicalAddress == null)
				throw new UnableToIdentifyComputerException();

			// otherwise, a new unique physical address was found
			// time to update the altera, such that the next time will be a cache-hit
			GenesisAlteraLib.GenesisAltera.SetMACAddress(uniquePhysicalAddress);
		}

		private static PhysicalAddress GetUniquePhysicalAddressImpl()
		{
			// First check if it is a machine with a NIC card
			PhysicalAddress physicalAddress = Interop.NetworkHelper.GetTouchPhysicalAddress();
			_log.DebugFormat("Got Touch physical address {0}", physicalAddress);

			if (physicalAddress != null)
			{
				return physicalAddress;
			}

			// Not so, it seems... Fallback to managed code & WMI
			// As long as we didn't find a good one, iterate devices
			// and try their mac addresses, until one works
			List<Interop.EthernetOrWifiPhysicalAddress> addressList = GetNonRemovableMacAddresses();

			PhysicalAddress nonWifiAddress = null;
			PhysicalAddress wifiAddress = null;

			foreach (Interop.EthernetOrWifiPhysicalAddress netAddress in addressList)
			{
				//Looking for a valid Ethernet non-Wifi MAC address
				if (!netAddress.isWifi)
				{
					if (netAddress.address.ToString().StartsWith("0016"))
					{
						ActivationHelper._log.DebugFormat("Found 0016 device {0}", netAddress.address);
						return netAddress.address;
					}
					else
					{
						ActivationHelper._log.DebugFormat("Found nonWifi device {0}", netAddress.address);
						nonWifiAddress = netAddress.address;
					}
				}
				else
				{
					ActivationHelper._log.DebugFormat("Found wifi device {0}", netAddress.address);
					wifiAddress = netAddress.address;
				}
			}

			// Prefer valid non-wifi device
			PhysicalAddress result = nonWifiAddress ?? wifiAddress;

			ActivationHelper._log.DebugFormat("Returning address {0}", result);
			return result;
		}
	}
}
