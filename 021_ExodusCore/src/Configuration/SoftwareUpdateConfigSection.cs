/*
 * Gives typed, read-only access to a configuration section holding a refresh interval, a flag for
 * using a time window, and that window's start and length. The first two attributes are required,
 * so loading a section that lacks either raises a configuration error.
 */
using System.Configuration;
using System;

namespace Exodus.Core.Configuration
{
	public class SoftwareUpdateConfigSection : ConfigurationSection
	{
		[ConfigurationProperty("UpdateRefreshFrequency", IsRequired = true)]
		public TimeSpan UpdateRefreshFrequency
		{
			get { return (TimeSpan)this["UpdateRefreshFrequency"]; }
		}

		[ConfigurationProperty("UseTimeWindow", IsRequired = true)]
		public bool UseTimeWindow
		{
			get { return (bool)this["UseTimeWindow"]; }
		}

		[ConfigurationProperty("TimeWindowStart")]
		public DateTime TimeWindowStart
		{
			get { return (DateTime)this["TimeWindowStart"]; }
		}

		[ConfigurationProperty("TimeWindowLength")]
		public TimeSpan TimeWindowLength
		{
			get { return (TimeSpan)this["TimeWindowLength"]; }
		}
	}
}
