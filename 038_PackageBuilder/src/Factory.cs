/*
 * Public entry point that creates package builders, content and installer entries, and the
 * signature object for a signed entry.
 */
using System.IO;
using Encryption;

namespace PackageBuilder
{
	public class Factory
	{
		#region public static methods
		public static IPackageBuilder CreatePackageBuilder()
		{
			// The new builder creates its temporary resources folder at once, and Dispose removes
			// it.
			return new PackageBuilder();
		}
        

        public static IPackageEntry CreateContentForPackaging(FileInfo entryFile, SignatureType signType, ISignAlgorithm signAlgo, string onUnitUri)
        {
            return new ContentEntry(entryFile, signType, signAlgo, onUnitUri);
        }

        public static IPackageEntry CreateInstallerForPackaging(FileInfo entryFile, string workingFolder, string commandLine, string leaveOnUnit, SignatureType signType, ISignAlgorithm signAlgo)
        {
            return new InstallerEntry(entryFile, workingFolder, commandLine, leaveOnUnit, signType, signAlgo);
        }

        internal static BaseSignature CreateSignature(SignatureType type, FileInfo fileToSign, ISignAlgorithm signAlgo)
        {
            // Internal yields an inline signature; External and any other value, such as an
            // out-of-range cast like (SignatureType)5, yield an external signature file.
            switch (type)
            {
                case SignatureType.Internal:
                    return new InternalSignature(fileToSign, signAlgo);
                case SignatureType.External:
                    return new ExternalSignature(fileToSign, signAlgo);
                default:
                    return new ExternalSignature(fileToSign, signAlgo);
            }
        }
		#endregion public static methods
	}
}
