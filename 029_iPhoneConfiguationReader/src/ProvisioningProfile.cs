using Com.Apple.CoreFoundation;
using Com.Apple.iPCU.ManagedMobileDevice;
using System;
using System.Collections.Generic;

namespace iPhoneConfiguationReader
{
	/// <summary>
	/// Profile data present on device
	/// </summary>
	public class ProvisioningProfile
	{
		MobileInstallProfile mProfile;
		
		/// <summary>
		/// The string used to identify the profile.
		/// </summary>		
		public string ProfileName
		{
			get { return mProfile.Name; }
		}
		
		/// <summary>
		/// The MobileInstallProfile object for this profile
		/// </summary>
		public MobileInstallProfile MobileInstallProfile
		{
			get { return mProfile; }
		}
		
		/// <summary>
		/// The array of device ID strings that represent which devices are supported by this provisioning profile.
		/// </summary>		
		public string[] ProfileDeviceIDs
		{
			get
			{
				object[] provisionedDevices = (object[])mProfile.ProvisionedDevices;
				if (provisionedDevices == null)
				{
					return (new String[0]);
				}
				string[] deviceIDs = new string[provisionedDevices.Length];
				provisionedDevices.CopyTo(deviceIDs, 0);
				return deviceIDs;
			}
		}
		
		/// <summary>
		/// A UUID that identifies the profile
		/// </summary>				
		public Guid ProfileUUID
		{
			get { return mProfile.UUID; }
		}
		
		/// <summary>
		/// The version of this provisioning profile
		/// </summary>		
		public int ProfileVersion
		{
			get { return mProfile.Version; }
		}
		
		/// <summary>
		/// Dictionary of entitlements provided by this provsioning profile.
		/// </summary>		
		public IDictionary<Object, Object> Entitlements
		{
			get { return mProfile.Entitlements; }
		}
		
		/// <summary>
		/// String indentifying the bundle of the application this provsioning profile provides entitlenments for.
		/// </summary>
		public string AppIdentifier
		{
			get
			{
				string appIdentifier = string.Empty;
				if (Entitlements != null && Entitlements.ContainsKey("application-identifier"))
				{
					appIdentifier = (string)Entitlements["application-identifier"];
				}
				return appIdentifier;
			}
		}
		
		/// <summary>
		/// DateTime when this provisioning profile was created
		/// </summary>		
		public DateTime ProfileCreationDate
		{
			get { return mProfile.CreationDate; }
		}
		
		/// <summary>
		/// DateTime when this provsioning profile expires.
		/// </summary>		
		public DateTime ProfileExpirationDate
		{
			get { return mProfile.ExpirationDate; }
		}
		
		/// <summary>
		/// If the ExpirationDate of the profile is earlier than today, then IsExpired is true.
		/// </summary>		
		public Boolean IsExpired
		{
			get { return ((ProfileExpirationDate < DateTime.Now) ? true : false); }
		}
		
		/// <summary>
		/// Returns an initialized instance of a ProvisioningProfile with the contents of the specified file.
		/// </summary>
		/// <param name="inFilePath">The path to a file containing the provisioning profile data.</param>
		public static ProvisioningProfile CreateWithContentsOfFile(string inFilePath)
		{
			ProvisioningProfile prov = new ProvisioningProfile();
			prov.mProfile = MobileInstallProfile.CreateWithContentsOfFile(inFilePath);
			return prov;
		}
		
		/// <summary>
		/// Returns a ProvisioningProfile with the supplied MobileInstallProfile object.
		/// </summary>
		/// <param name="inProfile">The MobileInstallProfile to use for this ProvisioningProfile.</param>
		public static ProvisioningProfile CreateWithMobileInstallProfile(MobileInstallProfile inProfile)
		{
			ProvisioningProfile prov = new ProvisioningProfile();
			prov.mProfile = inProfile;
			return prov;
		}

		/// <summary>
		/// Returns an initialized instance of a ProvisioningProfile with the specified data.
		/// </summary>
		/// <param name="inData">The provisioning profile data.</param>
		public static ProvisioningProfile CreateWithDataRepresentation(byte[] inData)
		{
			ProvisioningProfile prov = new ProvisioningProfile();
			prov.mProfile = MobileInstallProfile.CreateWithDataRepresentation(inData);
			return prov;
		}
		
		public override bool Equals(object obj)
		{
			ProvisioningProfile prov = obj as ProvisioningProfile;
			if (prov == null) return false;
			return (ProfileUUID == prov.ProfileUUID);
		}
		
		public override int GetHashCode()
		{
			return ProfileUUID.GetHashCode();
		}
	}
}
