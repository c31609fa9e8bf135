/*
 * Base for package entries that map one source file to a fresh place inside a package. On
 * formatting it asks the target builder for an inner folder and file name. It then records one
 * copy instruction from the source file to that place and emits an entry element with the type and
 * inner URI. Embedding always succeeds and disposal does nothing, so subclasses add signatures or
 * extra XML on top.
 */
using System.IO;
using System.Xml.Linq;

namespace PackageBuilder
{
	internal abstract class BasePackageEntry : IPackageEntry
	{
		#region fileds
		protected readonly FileInfo mEntryFile;
		protected string mInnerPath;
		protected string mInnerFileName;
		protected string mInnerUri;
		#endregion fileds

		#region properties and indexers
		public abstract string Type { get; }
		#endregion properties and indexers

		#region constructors
		protected BasePackageEntry(FileInfo entryFile)
		{
			mEntryFile = entryFile;
		}
		#endregion constructors

		#region private and protected methods
		private void InitInnerPathes(IPackageBuilder targetPackage)
		{
			mInnerPath = targetPackage.InnerPath(mEntryFile.DirectoryName);
			mInnerFileName = targetPackage.InnerFileName(mEntryFile.Name);
			mInnerUri = mInnerPath + "\\" + mInnerFileName;
		}
		#endregion private and protected methods

		#region public methods
		public virtual void Dispose()
		{
		}

		public virtual PackageEntryInfo FormatForEmbedding(IPackageBuilder targetPackage)
		{
			PackageEntryInfo entryInfo = new PackageEntryInfo();
			// Inner paths are worked out again on every call; with PackageBuilder each call gives
			// a new GUID folder.
			InitInnerPathes(targetPackage);
			CopyInfo fileCopyInfo = new CopyInfo(mEntryFile.DirectoryName, mEntryFile.Name, mInnerPath, mInnerFileName);
			entryInfo.copyList.Add(fileCopyInfo);
			entryInfo.xElement = new XElement("entry",
				new XAttribute("type", Type),
				new XElement("innerUri", mInnerUri));
			return entryInfo;
		}

		public virtual bool EmbedResources(IPackageBuilder targetPackage)
		{
			return true;
		}
		#endregion public methods
	}
}
