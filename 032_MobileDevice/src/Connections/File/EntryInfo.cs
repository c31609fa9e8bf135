/*
 * Holds the metadata of one entry on a device file connection. The setters are internal, so only
 * this assembly fills it in.
 */
using System;
using System.IO;

namespace MobileDevice.Connections.File
{
	public class EntryInfo
	{
		public EntryType Type { get; internal set; }
		public Int64 Blocks { get; internal set; }
		public Int64 Size { get; internal set; }
		public Int64 TotalSize { get; internal set; }
		public String Path { get; internal set; }
		public String LinkTarget { get; internal set; }
		public DateTime CreatedTime { get; internal set; }
		public DateTime ModifiedTime { get; internal set; }
	}
}
