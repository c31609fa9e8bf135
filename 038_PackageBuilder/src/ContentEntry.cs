/*
 * Signed package entry of type content that also records the URI given at construction in an
 * onUnitUri element.
 */
using System.IO;
using System.Xml.Linq;
using Encryption;

namespace PackageBuilder
{
    internal class ContentEntry : BaseSignedPackageEntry
    {
        #region fields
        private readonly string mOnUnitUri;
        #endregion fields

        #region constructors
        internal ContentEntry(FileInfo entryFile, SignatureType signType, ISignAlgorithm signAlgo, string onUnitUri) :
            base(entryFile, signType, signAlgo)
        {
            mOnUnitUri = onUnitUri;
        }

        #endregion constructors

        #region overriden methods and properties
        public override string Type
        {
            get { return "content"; }
        }

        public override PackageEntryInfo FormatForEmbedding(IPackageBuilder targetPackage)
        {
            var entryInfo = base.FormatForEmbedding(targetPackage);
            // Added last, so it follows innerUri and the signature element.
            entryInfo.xElement.Add(new XElement("onUnitUri", mOnUnitUri));
            return entryInfo;
        }
        #endregion overriden methods

        #region public methods

        /// <summary>
        /// The finalizer disposes the signature, so an external signature's temporary file is
        /// removed even if Dispose is never called directly.
        /// </summary>
        ~ContentEntry()
        {
            Dispose();
        }
        #endregion public methods
    }
}
