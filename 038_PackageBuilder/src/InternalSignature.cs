/*
 * Signature carried inline: the signature text goes into a CDATA data element inside the signature
 * XML, so nothing is copied or embedded and EmbedResources always succeeds.
 */
using System.IO;
using System.Xml.Linq;
using Encryption;

namespace PackageBuilder
{
    internal class InternalSignature : BaseSignature
    {
        #region constructors

        internal InternalSignature(FileInfo fileToSign, ISignAlgorithm signAlgo)
            : base(fileToSign, signAlgo)
        {
        }
        #endregion constructors

        #region overriden methods

        public override PackageEntryInfo FormatForEmbedding(IPackageBuilder targetPackage)
        {
            var entryInfo = base.FormatForEmbedding(targetPackage);
            // CDATA keeps any markup characters in the signature text from being parsed as XML.
            entryInfo.xElement.Add(new XElement("data", new XCData(mSignanture.ToString())));
            return entryInfo;
        }

        public override bool EmbedResources(IPackageBuilder targetPackage)
        {
            return true;
        }

        public override string Type
        {
            get { return "internal"; }
        }

        #endregion overriden methods

    }
}
