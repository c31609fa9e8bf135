/*
 * Turns an app's property-list dictionary, whether from the device's installed-application list or
 * from a bundle's Info.plist, into a small record of name, bundle identifier, version, minimum OS
 * version and required capabilities, all filled once in the constructor.
 */
using Com.Apple.iPCU.ManagedMobileDevice;
using System;
using System.Collections.Generic;

namespace iPhoneConfiguationReader
{
	public class AppDescriptor
	{
		public string Name { get; set; }
		public string Identifier { get; set; }
		public string Version { get; set; }
		public string MinimumOSVersion { get; set; }
		public Object RequiredCapabilities { get; set; }
		
		public AppDescriptor(IDictionary<Object, Object> appDict)
		{
			Identifier = (string)appDict["CFBundleIdentifier"];
			Version = (string)appDict["CFBundleVersion"];
			// A missing or empty CFBundleDisplayName falls back to CFBundleName.
			if (appDict.ContainsKey("CFBundleDisplayName") && (string)appDict["CFBundleDisplayName"] != string.Empty)
			{
				Name = (string)appDict["CFBundleDisplayName"];
			}
			else
			{
				Name = (string)appDict["CFBundleName"];
			}
			if (appDict.ContainsKey("MinimumOSVersion"))
			{
				MinimumOSVersion = (string)appDict["MinimumOSVersion"];
			}
			else
			{
				// With no key, the default 1.0 passes Device.CompareVersions on any device
				// reporting OS version 1.0 or higher.
				MinimumOSVersion = "1.0";
			}
			if (appDict.ContainsKey("UIRequiredDeviceCapabilities"))
			{
				RequiredCapabilities = appDict["UIRequiredDeviceCapabilities"];
			}
			else
			{
				RequiredCapabilities = null;
			}
		}
		
		public override string ToString()
		{
			return string.Format("{0} v{1}", Name, Version);
		}
	}
}
