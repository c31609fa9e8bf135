/*
 * Creates an ApplicationSettings object holding only the SIM reader type, copied from the core
 * default settings.
 */
using Exodus.Core.Properties;
using Exodus.Types;

namespace Exodus.Core.Configuration
{
	internal class ApplicationSettingsBuilder
	{
		public static ApplicationSettings Create()
		{
			var coreSettings = Settings.Default;

			var settings = new ApplicationSettings
			{
				SimReaderType = coreSettings.SimReaderType
			};

			return settings;
		}
	}
}
