/*
 * Abstract base for phone families: subclasses supply every identity and capability property that
 * IPhoneFamily asks for, and the base adds one shared value derived from them.
 */
using System;

namespace Exodus.Types
{
	public abstract class PhoneFamilyBase : IPhoneFamily
	{
		public abstract int FamilyID { get; }
		public abstract Guid FGuid { get; }
		public abstract string Name { get; }
		public abstract string ShortName { get; }
		public abstract string[] Nicknames { get; }
		public abstract string TableName { get; }
		public abstract ShowIn ShowIn { get; }
		public abstract bool EraseSupported { get; }
		public abstract bool UploadAppSupported { get; }
		public abstract bool MemoryDumpSupported { get; }
		public abstract bool FileDumpSupported { get; }
		public abstract bool ExtractPasswordsSupported { get; }

		/// <summary>
		/// Recomputed from Name on every read through Helpers.GetSafeFileName.
		/// </summary>
		public string FsName { get { return Helpers.GetSafeFileName(Name); } }
	}
}
