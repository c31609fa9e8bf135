/*
 * Base for signatures attached to a package entry. The constructor signs the target file at once
 * through the given algorithm and keeps the result as text. Formatting yields a signature element
 * with the subclass type and the algorithm's name and version, and no files to copy. Subclasses
 * decide whether the signature travels inline or as a separate file.
 */
using System.IO;
using Encryption;
using System.Xml.Linq;

namespace PackageBuilder
{
    internal abstract class BaseSignature : IPackageEntry
    {
        #region fields

        protected FileInfo mFileToSign;
        protected ISignAlgorithm mAlgo;
        protected string mSignanture;

        #endregion fields

        #region properties

        public abstract string Type { get; }
        #endregion properties
        
        #region constructors

        internal BaseSignature(FileInfo fileToSign, ISignAlgorithm signAlgo)
		{
            mFileToSign = fileToSign;
            mAlgo = signAlgo;
            // Signing happens here, so a failing algorithm stops construction and a null algorithm
            // throws.
            mSignanture = mAlgo.Sign(mFileToSign).ToString();
		}
        #endregion constructors

        #region public methods

        public virtual PackageEntryInfo FormatForEmbedding(IPackageBuilder targetPackage)
        {
            PackageEntryInfo entryInfo = new PackageEntryInfo();
            entryInfo.xElement =
                new XElement("signature", new XAttribute("type", Type),
                    new XElement("format", new XAttribute("type", mAlgo.Name),
                        new XElement("version", mAlgo.Version)));
            return entryInfo;

        }

        public virtual bool EmbedResources(IPackageBuilder targetPackage)
        {
            return true;
        }

        public virtual void Dispose()
        {
        }
        #endregion public methods
    }
}
