/*
 * Signed package entry of type installer that adds the working folder, command line and a
 * leaveOnUnit element to the entry XML after the signature.
 */
using System;
using System.Xml.Linq;
using System.IO;
using Encryption;

namespace PackageBuilder
{
	internal class InstallerEntry : BaseSignedPackageEntry
	{
		#region fields
		private string mWorkingFolder;
		private string mCommandLine;
		private string mLeaveOnUnit;
		#endregion fields

		#region constructors
		internal InstallerEntry(
			FileInfo entryFile,
			string workingFolder,
			string commandLine,
			string leaveOnUnit,
            SignatureType signType, ISignAlgorithm signAlgo)
			: base(entryFile, signType, signAlgo)
		{
			mWorkingFolder = workingFolder;
			mCommandLine = commandLine;
			mLeaveOnUnit = leaveOnUnit;
		}
		#endregion constructors

		#region overriden methods and properties
		public override string Type
		{
			get { return "installer"; }
		}

		public override PackageEntryInfo FormatForEmbedding(IPackageBuilder targetPackage)
		{
			PackageEntryInfo entryInfo = base.FormatForEmbedding(targetPackage);
			var installRoot = entryInfo.xElement;
			// A null working folder or command line gives an empty element.
			installRoot.Add(new XElement("workingFolder", mWorkingFolder));
			installRoot.Add(new XElement("commandLine", mCommandLine));
			// A null or empty leaveOnUnit gives path "" with text false; a non-empty value such as
			// keep gives path keep with text true.
			installRoot.Add(new XElement("leaveOnUnit",
				new XAttribute("path", string.IsNullOrEmpty(mLeaveOnUnit) ? "" : mLeaveOnUnit),
				string.IsNullOrEmpty(mLeaveOnUnit) ? "false" : "true"));

			return entryInfo;
		}
		#endregion overriden methods
	}
}
