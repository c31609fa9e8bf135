/*
 * Represents one file stored inside a parent package archive, located by the inner path read from
 * its XML entry, and extracts it on demand into a fresh temporary folder. Extraction goes through
 * the parent: if the parent has not been extracted yet, its own Extract runs first, so nested
 * archives unpack from the outside in. The extracted file is cached in mExtractedItem. IsExtracted
 * reports that cache, and Dispose deletes the file together with its temporary folder. The
 * finalizer also calls Dispose.
 */
using System;
using System.Xml.Linq;
using System.IO;
 
using Ionic.Zip;
using Ionic.Crc;
using log4net;
using Utils;
using Validation;

namespace PackageInstaller
{
    public class BasePackagedItem : IPackagedItem
    {
        #region logging
        private static ILog _log = log4net.LogManager.GetLogger(typeof(BasePackagedItem));
        #endregion logging

        #region Class Members

        protected IPackage mParent; 
        protected string mInnerPath;
        protected string mName;
        /// <summary>
        /// Null until Extract succeeds; once set, Extract returns it without touching the archive
        /// again.
        /// </summary>
        protected FileInfo mExtractedItem;


        #endregion Class Members

        #region Constructors

        internal BasePackagedItem()
        {
            mParent = null;
            mInnerPath = "";
            mName = "";
            mExtractedItem = null;
        }

        /// <summary>
        /// The innerUri element is required; its trimmed text is the entry name looked up in the
        /// parent archive.
        /// </summary>
        internal BasePackagedItem(XElement entry, IPackage parent)
        {
            mParent = parent;
            mInnerPath = entry.Element("innerUri").Value.Trim();
            mExtractedItem = null;
        }
        
        #endregion Constructors

        #region Overridable Methods

        public virtual IPackage Parent
        {
            get
            {
                return mParent;
            }
            set
            {
                mParent = value;
            }
        }

        public virtual string InnerPath
        {
            get
            {
                return mInnerPath;
            }
        }

        /// <summary>
        /// Derived lazily from InnerPath and cached in mName; for example "data\\app\\setup.msi"
        /// gives "setup.msi", and a path with no backslash gives LastIndexOf -1, so the whole path
        /// is used.
        /// </summary>
        public virtual string Name
        {
            get
            {
                if (String.IsNullOrEmpty(mName))
                {
                    if (!String.IsNullOrEmpty(InnerPath))
                    {

                        int i = InnerPath.LastIndexOf("\\");
                        mName = InnerPath.Substring(i + 1);
                    }
                }

                return mName;
            }
        }

        public virtual FileInfo Extract()
        {
            if (mExtractedItem == null)
            {
                // The generated name is used as a directory, and the extracted file is written
                // inside it under Name.
                String tmpFileName = FolderUtils.UniqRandomTempFileName(Name);
                DirectoryInfo tmpExtractedFolder = null;
                try
                {
                    tmpExtractedFolder = Directory.CreateDirectory(tmpFileName);
                }
                catch (Exception exc)
                {
                    _log.InfoFormat("Extract: CreateDirectory(tmpExtractedFolder = {0}) failed with exc: {1}", tmpFileName, exc.ToString());
                    throw exc;
                }
                FileInfo parentExtractedItem = null;
                try
                {
                    // Asks the parent for its cached file first and extracts the parent only when
                    // it has none, so shared parents are unpacked once.
                    if (!mParent.IsExtracted(out parentExtractedItem))
                    {
                        parentExtractedItem = mParent.Extract();
                        if (parentExtractedItem == null)
                        {
                            _log.Info("Extract: mParent.Extract() returned null");
                        }
                    }
                }
                catch (Exception exc)
                {
                    _log.InfoFormat("Extract: mParent.Extract() failed with exc: {0}", exc.ToString());
                    throw exc;
                }

                string parentArchivePath = string.Empty;
                try
                {
                    // The parent's extracted file is opened as a zip archive, so every parent in
                    // the chain must itself be a zip file on disk.
                    using (ZipFile parentArchive = ZipFile.Read(parentExtractedItem.FullName))
                    {                        
                        // Looked up by the exact InnerPath string, so it must match the archive's
                        // entry name.
                        ZipEntry fileToExtract = parentArchive[this.InnerPath];
                        parentArchivePath = Path.Combine(tmpExtractedFolder.FullName, Name);

                        using (FileStream fileStream = File.Create(parentArchivePath))
                        {
                            _log.Info("Extract: after File.Create(tmpFileName)");
                            fileToExtract.Extract(fileStream);
                            _log.Info("Extract: after filetoextract.Extract(fileStream)");

                            fileStream.Close();
                        }

                        // Set only after the stream is written and closed, so a failed extraction
                        // leaves the cache empty and a later call tries again.
                        mExtractedItem = new FileInfo(parentArchivePath);
                    }
                }
                catch (Exception exc)
                {
                    _log.InfoFormat("Extract: ZipFile.Read(parentExtractedItem.FullName={0}) or \nFile.Create(tmpFileName={1}) or \nfiletoextract.Extract(fileStream) extracting InnerPath={2} \nfailed with exc: {3}", parentExtractedItem.FullName, parentArchivePath, InnerPath, exc.ToString());
                    throw exc;
                }
            }
            return mExtractedItem;
        }

        /// <summary>
        /// Returns the cached file through the out parameter, which is null when nothing has been
        /// extracted.
        /// </summary>
        public virtual bool IsExtracted(out FileInfo extractedItem)
        {
            extractedItem = mExtractedItem;
            
            if (mExtractedItem != null)
            {
                return true;
            }
            return false;
        }

        public virtual void Dispose()
        {
            try
            {
                if (mExtractedItem != null)
                {
                    // The folder is captured before the file is deleted, so that the temporary
                    // directory created by Extract can be removed afterwards with everything in
                    // it.
                    DirectoryInfo directoryTribute = mExtractedItem.Directory;
                    if (mExtractedItem.Exists)
                    {
                        mExtractedItem.Delete();
                    }
                    if (directoryTribute.Exists)
                    {
                        directoryTribute.Delete(true);
                    }
                }
            }
            catch (Exception exc)
            {
                // Errors are logged and not rethrown, so a failed cleanup does not propagate out
                // of Dispose or the finalizer.
                _log.InfoFormat("Error while disposing PackagedItem {0} with exc: {1}", Name, exc.ToString());
            }
        }

        #endregion Methods        

        #region Destructors

        ~BasePackagedItem()
        {
            Dispose();
        }

        #endregion Destructors
    } // end of class BasePackagedItem
} // end of namespace PackageInstaller
