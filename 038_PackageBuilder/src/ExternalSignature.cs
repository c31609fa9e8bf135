/*
 * Signature that travels as a separate file. The constructor writes the signature text to a
 * temporary file. EmbedResources picks an inner folder from the target builder, copies the file
 * into the builder's resources folder and remembers the inner URI. Formatting then references that
 * URI and adds a copy instruction from the temporary file. AddEntry calls EmbedResources before
 * FormatForEmbedding; in the other order the inner fields are still null.
 */
using System.IO;
using System.Xml.Linq;
using Encryption;
using Utils;

namespace PackageBuilder
{
    internal class ExternalSignature : BaseSignature
    {
        #region fields

        private FileInfo mSignFile;
        private string mInnerUri;
        private string mInnerDirectoryName;
        private string mInnerFileName;

        #endregion fields

        #region constructors

        internal ExternalSignature(FileInfo fileToSign, ISignAlgorithm signAlgo)
            : base(fileToSign, signAlgo)
        {
            // The temporary name comes from FolderUtils, based on the signed file's name plus
            // .csig.
            string signFileName = FolderUtils.UniqRandomTempFileName(fileToSign.Name + ".csig");
            StreamWriter outputFile = null;
            try
            {
                outputFile = File.CreateText(signFileName);
                outputFile.Write(mSignanture);
                outputFile.Flush();
                outputFile.Close();
                // Set only after a complete write, so Dispose skips deletion when writing failed.
                mSignFile = new FileInfo(signFileName);
            }
            finally
            {
                if (outputFile != null)
                    outputFile.Dispose();
            }
        }

        #endregion constructors

        #region overriden methods

        public override string Type
        {
            get { return "external"; }
        }


        public override PackageEntryInfo FormatForEmbedding(IPackageBuilder targetPackage)
        {
            var entryInfo = base.FormatForEmbedding(targetPackage);
            entryInfo.xElement.Add(new XElement("innerUri", mInnerUri));
            entryInfo.copyList.Add(
                new CopyInfo(mSignFile.DirectoryName, mSignFile.Name, mInnerDirectoryName, mInnerFileName));
            return entryInfo;
        }

        public override bool EmbedResources(IPackageBuilder targetPackage)
        {
            var result = base.EmbedResources(targetPackage);
            if (!result) return result;

            string resourcesFolder;
            string signFilePath = null;
            try
            {
                // With PackageBuilder this is a new GUID folder, separate from the one used for
                // the signed entry itself.
                mInnerDirectoryName = targetPackage.InnerPath(mFileToSign.DirectoryName);
                mInnerFileName = targetPackage.InnerFileName(mSignFile.Name);
                mInnerUri = mInnerDirectoryName + "\\" + mInnerFileName;

                resourcesFolder = Path.Combine(targetPackage.ResourcesPath, mInnerDirectoryName);
                Directory.CreateDirectory(resourcesFolder);

                signFilePath = resourcesFolder + "\\" + mInnerFileName;
                mSignFile.CopyTo(signFilePath);
            }
            catch
            {
                if (!string.IsNullOrEmpty(signFilePath) && File.Exists(signFilePath))
                {
                    File.Delete(signFilePath);
                }
                result = false;
            }

            return result;
        }

        #endregion overriden methods

        #region public methods

        /// <summary>
        /// Once the temporary file is gone, GeneratePackage fails for this entry, so packages must
        /// be generated before entries are disposed.
        /// </summary>
        public override void Dispose()
        {
            if (mSignFile != null && mSignFile.Exists)
            {
                mSignFile.Delete();
            }
        }
        #endregion public methods
    }
}
