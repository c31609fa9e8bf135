/*
 * Static helpers that build a DTConfigKit configuration profile from an identifier, display name
 * and description, then attach an APN payload whose main item holds the access point name,
 * credentials and proxy. CreateConfiguration, or another source of a profile, must come before
 * SetAPNPayload.
 */
using Com.Apple.DTConfigKit;

namespace iPhoneConfiguationReader
{
	public class ConfigurationManager
	{
		public static ConfigurationProfile CreateConfiguration(string identifier, string displayName, string description)
		{
			ConfigurationProfile newConfig = new ConfigurationProfile();
			newConfig.Identifier = identifier;
			newConfig.DisplayName = displayName;
			newConfig.DisplayDescription = description;
			return newConfig;
		}
		
		public static void SetAPNPayload(ConfigurationProfile configProfile,
			string APNName, string APNUsername, string APNPassword, string APNProxyServer, int APNProxyPort)
		{
			// Assigning a new payload replaces any APN payload the profile already had, so a
			// second call keeps only the last settings.
			configProfile.APNPayload = new APNPayload();
			configProfile.APNPayload.MainItem.APNName = APNName;
			configProfile.APNPayload.MainItem.APNUsername = APNUsername;
			configProfile.APNPayload.MainItem.APNPassword = APNPassword;
			configProfile.APNPayload.MainItem.ProxyServer = APNProxyServer;
			configProfile.APNPayload.MainItem.ProxyPort = APNProxyPort;
		}
	}
}
