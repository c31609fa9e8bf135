/*
 * Adds a signature to a package entry: the constructor has the factory build a signature of the
 * requested kind over the entry file. Formatting, embedding and disposal forward to that signature
 * after the base entry's own work.
 */
using System.IO;
using Encryption;

namespace PackageBuilder
{
	internal abstract class BaseSignedPackageEntry : BasePackageEntry
	{
        #region fields

        protected BaseSignature mSingature;

        #endregion

		#region constructors
		protected BaseSignedPackageEntry(FileInfo entryFile, SignatureType signType, ISignAlgorithm signAlgo):
			base(entryFile)
		{
            // mEntryFile is already set here because the base constructor runs first.
            mSingature = Factory.CreateSignature(signType, mEntryFile, signAlgo);

		}
		#endregion constructors

		#region overriden methods

		public override PackageEntryInfo FormatForEmbedding(IPackageBuilder targetPackage)
		{
			PackageEntryInfo entryInfo = base.FormatForEmbedding(targetPackage);
            PackageEntryInfo singatureInfo = mSingature.FormatForEmbedding(targetPackage);
			foreach (CopyInfo signatureCopyInfo in singatureInfo.copyList)
			{
				entryInfo.copyList.Add(signatureCopyInfo);
			}
			// The signature element is nested inside the entry element, and its copy instructions
			// join the entry's list.
			entryInfo.xElement.Add(singatureInfo.xElement);
			return entryInfo;
		}

        public override bool EmbedResources(IPackageBuilder targetPackage)
        {
            return base.EmbedResources(targetPackage) && mSingature.EmbedResources(targetPackage);
        }

        public override void Dispose()
        {
            base.Dispose();
            mSingature.Dispose();
        }
        #endregion overriden methods
	}
}
