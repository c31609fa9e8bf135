using log4net.Util;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Zalvetor.Logger
{
	public class VersionPatternConverter : PatternConverter
	{
		protected override void Convert(TextWriter writer, object state)
		{
			Assembly assm = Assembly.GetEntryAssembly();
			FileVersionInfo info = FileVersionInfo.GetVersionInfo(assm.Location);
			Version version = new Version(info.ProductVersion);
			writer.Write(version.ToString());
		}
	}
}
