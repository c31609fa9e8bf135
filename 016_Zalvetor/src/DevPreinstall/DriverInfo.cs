/*
 * Holds the details of one driver: its kind, text fields, driver and INF dates, version, INF file
 * and section name, and its hardware and compatible ID lists.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Windows.Forms;
using Zalvetor;
using Zalvetor.ManagedCrashHandler;
namespace Zalvetor.DevPreinstall
{
	/// <summary>
	/// The explicit values 1 and 2 fix each kind's integer form.
	/// </summary>
	enum DriverTypeEnum : int
	{
		ClassDriver = 1, CompatDriver = 2
	}
	struct DriverInfo
	{
		public DriverTypeEnum driverType;
		public string description;
		public string mfgName;
		public string providerName;
		public DateTime driverDate;
		public Version driverVersion;
		public DateTime infDate;
		public string infFileName;
		public string sectionName;
		public string[] hardwareIds;
		public string[] compatibleIds;
	}
}
