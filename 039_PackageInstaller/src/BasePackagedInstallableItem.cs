/*
 * Adds an install step to a packaged item. The item is first extracted from its parent archive and
 * then checked against a signature built from its XML entry. The subclass's InstallImpl runs only
 * if that check passes. The outcome is kept in the item's own InstallStatus and also copied into
 * the shared request status, keyed by inner path or, when that is empty, by name. Failures in
 * extraction or InstallImpl are logged and rethrown, so the request status is updated only when
 * both steps return normally.
 */
using System;
using System.Xml.Linq;
 
using Ionic.Zip;
using Ionic.Crc;
using Validation;
using log4net;

namespace PackageInstaller
{
    public abstract class BasePackagedInstallableItem : BasePackagedItem, IPackagedInstallableItem
    {
        #region logging
        private static ILog _log = log4net.LogManager.GetLogger(typeof(BasePackagedInstallableItem));
        #endregion logging

        #region Methods

        /// <summary>
        /// Built in the entry constructor from the entry's signature element; IsCorrupted uses it
        /// to validate the extracted file.
        /// </summary>
        protected ISignature mSignature;
        protected InstallStatus mStatus;

        /// <summary>
        /// Subclasses do the actual installation here; it is called only after extraction and a
        /// passing signature check, and its return value becomes IsSucceed.
        /// </summary>
        protected abstract bool InstallImpl(IInstallationRequestStatus installationRequestStatus);

        public virtual bool IsCorrupted
        {
            get
            {
                // Validates the file cached by Extract, so reading this before Install has
                // extracted the item checks mExtractedItem as it stands.
                bool isCorrupted = (!mSignature.IsValid(mExtractedItem));
                _log.Info("IsCorrupted: returns " + isCorrupted.ToString());
                return isCorrupted;
            }
        }

        #endregion Methods        
        
        #region Constructors
        internal BasePackagedInstallableItem(XElement entry, IPackage parent):base(entry, parent)
        {
            mSignature = Factory.CreateSingature(entry.Element("signature"), mParent);
            mStatus = new InstallStatus();
        }

        internal BasePackagedInstallableItem()
        {

        }

        #endregion Constructors

        public bool Install(IInstallationRequestStatus installationRequestStatus)
        {
            _log.Info("Install: started...");
            mStatus.AttemptToInstall = true;

            try
            {
                // Extract caches its result, so a second Install reuses the same extracted file
                // instead of unpacking again.
                this.mExtractedItem = this.Extract();
                if (this.mExtractedItem == null)
                {
                    _log.Info("Install: Extract() returned null");
                }
            }
            catch (Exception exc)
            {
                _log.Error("Install: Extract() is failed with exc: " + exc.ToString());
                throw exc;
            }

            bool res = false;

            try
            {
                if (!this.IsCorrupted)
                {
                    res = this.InstallImpl(installationRequestStatus);
                    _log.Info("Install: after InstallImp()");
                }
                else
                {
                    _log.Info("Install: Signature validation failed on item: " + this.InnerPath);
                    // The message set here survives the later IsSucceed assignment, because res is
                    // still false on this path.
                    mStatus.IsSucceed = false;
                    mStatus.Message = "Item is corrupted";
                }
            }
            catch (Exception exc)
            {
                _log.Error("Install: InstallImpl() is failed with exc: " + exc.ToString());
                throw exc;
            }

            mStatus.IsSucceed = res;

            // The lookup key matches how InstallationRequestStatus keys item statuses, by
            // InnerPath; for example, InnerPath "bin\\setup.exe" looks up "bin\\setup.exe".
            string key = String.IsNullOrEmpty(this.InnerPath) ? this.Name : this.InnerPath;
            BasePackagedInstallableItemStatus itemStatus = null;
            if (!installationRequestStatus.Items.TryGetValue(key, out itemStatus))
            {
                // When no status exists yet, a fresh one named after InnerPath is made and is
                // added to Items below.
                itemStatus = new PackagedInstallableItemStatus(this.InnerPath, new InstallStatus());                
            }

            itemStatus.Status.AttemptToInstall = true;
            itemStatus.Status.IsSucceed = this.InstallStatus.IsSucceed;
            itemStatus.Status.Message = this.InstallStatus.Message;
            // Stored under the status's own Name, which for a status created above is the
            // InnerPath.
            installationRequestStatus.Items[itemStatus.Name] = itemStatus;

            _log.Info("Install: succeed.");

            return res;
        }

        public InstallStatus InstallStatus
        {
            get
            {
                return mStatus;
            }
        }        
    } // end of class BasePackagedInstallableItem

} // end of namespace PI
