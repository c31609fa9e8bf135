/*
 * Opens a zip package file, pulls its description and detached signature into a private temp
 * folder, checks the signature, and loads the description XML, which later yields the package's
 * items on demand. Extraction or signature problems mark the package as corrupted instead of
 * throwing; a description that cannot be parsed throws. The package stands for itself: extraction
 * returns the zip file, and Dispose, also run by the finalizer, deletes the temp folder.
 */
using System;
using System.Collections.Generic;
using Utils;
using Ionic.Zip;
using System.IO;
using System.Xml.Linq;
using Validation;

using log4net;

namespace PackageInstaller
{
    class PackageFile : Package, IPackageFile
    {
        #region Members
        FileInfo mFileInfo;
        /// <summary>
        /// Unique per instance and created before the zip is read, so it exists even when the
        /// package turns out corrupted, and Dispose still removes it.
        /// </summary>
        DirectoryInfo mTmpExtractFolder;
        bool mDisposed;
        XDocument mDescriptionDoc;
        private bool mIsCorrupted = false;

        private static ILog _log = LogManager.GetLogger(typeof(PackageFile));

        #endregion

        #region Properties

        public override bool IsCorrupted
        {
            get { return mIsCorrupted; }
        }

        #endregion

        #region Constructors
        internal PackageFile(FileInfo fileInfo)
        {
            _log.Info("PackageFile: starting...");

            mFileInfo = fileInfo;
            mItems = null;
            mSubPackages = null;
            string tmpFolderPath = FolderUtils.UniqRandomTempFileName("tmpExtract");
            mTmpExtractFolder = Directory.CreateDirectory(tmpFolderPath);
            _log.InfoFormat("PackageFile: after Directory.CreateDirectory(tmpFolderPath={0})", tmpFolderPath);

            mDisposed = false;

            // Zip entries are looked up with these backslash names; the same strings are later
            // converted to the local separator to find the extracted files on disk.
            string signFileName = "__meta__\\desc.xml.sign";
            string descFileName = "__meta__\\desc.xml";

            try
            {
                // Any failure reading the archive or extracting either entry lands in the catch:
                // the package is marked corrupted and the constructor returns early, leaving
                // mStatus, mDescriptionDoc and mPackageFile unset.
                using (ZipFile zip = ZipFile.Read(mFileInfo.FullName))
                {
                    ZipEntry filetoextract = zip[descFileName];
                    filetoextract.Extract(mTmpExtractFolder.FullName);
                    _log.InfoFormat("PackageFile: after {1} filetoextract.Extract({0})", mTmpExtractFolder.FullName, descFileName);

                    filetoextract = zip[signFileName];
                    filetoextract.Extract(mTmpExtractFolder.FullName);
                    _log.InfoFormat("PackageFile: after {1} filetoextract.Extract({0})", mTmpExtractFolder.FullName, signFileName);

                    _log.Info("PackageFile: starting...");
                }
            }
            catch (Exception e)
            {
                _log.InfoFormat(
                    "PackageFile: ZipFile.Read(mFileInfo.FullName={0}) or \n" +
                        "filetoextract.Extract(mTmpExtractFolder.FullName={1}) extracting {2} or \n"+
                        "filetoextract.Extract(mTmpExtractFolder.FullName) extracting signFileName={3} or\n"+
                        "failed with exc: {4}", 
                        mFileInfo.FullName, mTmpExtractFolder.FullName, descFileName, signFileName, e.ToString()
                );
                mIsCorrupted = true;
                return;
            }

            // Example: with a temp folder /tmp/x on a system using '/', the description resolves
            // to /tmp/x/__meta__/desc.xml.
            string descFileFullName = Path.Combine(mTmpExtractFolder.FullName, descFileName.Replace('\\', Path.DirectorySeparatorChar));
            
            FileInfo descFile = new FileInfo(descFileFullName);
            
            string signFileFullName = Path.Combine(mTmpExtractFolder.FullName, signFileName.Replace('\\', Path.DirectorySeparatorChar));

            string signStr = string.Empty;
            try
            {
                using (StreamReader fileStream = File.OpenText(signFileFullName))
                {
                    _log.InfoFormat("PackageFile: after File.OpenText(signFileFullName)");
                    signStr = fileStream.ReadToEnd();
                    _log.InfoFormat("PackageFile: after fileStream.ReadToEnd()");
                    // The helper returns true on failure, so its result is the corrupted flag
                    // directly; a bad signature does not stop the constructor, which goes on to
                    // load the description.
                    mIsCorrupted = TryRsaFirst_EceSecond(out mSignature, descFile, signStr);
                } 
            }
            catch (Exception e)
            {
                _log.InfoFormat(
                    "PackageFile: File.OpenText(signFileFullName={0}) or fileStream.ReadToEnd() failed with exc: {1}", 
                    signFileFullName, e.ToString()
                );
                mIsCorrupted = true;
                return;
            }

            mStatus = new InstallStatus();

            try
            {
                // Unlike the steps above, a parse failure is logged and rethrown, so the caller
                // gets an exception rather than a corrupted package.
                mDescriptionDoc = XDocument.Load(descFileFullName);
            }
            catch (Exception e)
            {
                _log.InfoFormat(
                    "PackageFile: XDocument.Load(descFileFullName={0} with exc: {1})", 
                    descFileFullName, 
                    e.ToString()
                );
                throw e;
            }
            // Set only here, so this root's ParentRootPackage returns the package itself only
            // after full construction.
            mPackageFile = this;
            _log.InfoFormat("PackageFile: succeed.");
        }

        /// <summary>
        /// Runs the RSA check and passes its failure flag through unchanged.
        /// </summary>
        bool TryRsaFirst_EceSecond(out ISignature signature, FileInfo descFile, string signStr)
        {
            bool failed = true;

            failed = TryRsa(out signature, descFile, signStr);
            return failed;
        }

        bool TryEce(out ISignature signature, FileInfo descFile, string signStr)
        {
            bool failed = true;
            try
            {
                signature = Validation.Factory.CreateSignature(signStr, "ECE");
                failed = !signature.IsValid(descFile);
            }
            catch (Exception)
            {
                _log.Info("ECE signature is invalid.");
                failed = true;
                signature = null;
            }

            return failed;
        }

        /// <summary>
        /// Returns true when verification failed: either the text cannot be turned into a signature
        /// or it does not match the description file; on any exception the out signature is null.
        /// </summary>
        bool TryRsa(out ISignature signature, FileInfo descFile, string signStr)
        {
            bool failed = true;
            try
            {
                signature = Validation.Factory.CreateSignature(signStr, "RSA");
                failed = !signature.IsValid(descFile);
            }
            catch (Exception)
            {
                _log.Info("RSA signature is invalid.");
                failed = true;
                signature = null;
            }

            return failed;
        }
        #endregion

        #region IInstallationFile Implementation

        public override string Name
        {
            get { return FileInfo.Name; }
        }

        public FileInfo FileInfo
        {
            get { return mFileInfo; }
        }

        

        /// <summary>
        /// Built once on first access from each entry element under the description's Entries root,
        /// keyed by InnerPath; a later entry with the same InnerPath replaces the earlier one.
        /// </summary>
        public override IDictionary<string, IPackagedInstallableItem> Items
        {
            get
            {
                if (mItems == null)
                {
                    mItems = new Dictionary<string, IPackagedInstallableItem>();
                    IPackagedInstallableItem item;
                    foreach (XElement entry in mDescriptionDoc.Element("Entries").Elements("entry"))
                    {
                        item = Factory.CreatePackagedItem(entry, this);
                        mItems[item.InnerPath] = item;
                    }
                }
                return mItems;
            }
        }
        #endregion

        #region Extract Implementation
        /// <summary>
        /// The package file is its own extracted form, so extraction hands back the original zip
        /// and IsExtracted always reports true.
        /// </summary>
        public override FileInfo Extract()
        {
            return mFileInfo;
        }

        public override bool IsExtracted(out FileInfo extractedItem)
        {
            extractedItem = FileInfo;
            return true;
        }
        #endregion

        #region IDisposable Implementation

        /// <summary>
        /// Repeat calls, including the finalizer's, do nothing once the flag is set; the temp
        /// folder is deleted recursively only if it still exists.
        /// </summary>
        public override void Dispose()
        {
            if (mDisposed)
            {
                return;
            }

            if ((mTmpExtractFolder != null) && (mTmpExtractFolder.Exists)) mTmpExtractFolder.Delete(true);
            mDisposed = true;
        }

        ~PackageFile()
        {
            Dispose();
        }

        #endregion
    }
}
