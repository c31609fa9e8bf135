/*
 * Package node of an installable tree: resolves its root package file by walking Parent links and
 * installs its items in turn, stopping at the first failure. Progress is written into the shared
 * request status, so callers see this package's entry and the child that failed.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Utils;
using log4net;

namespace PackageInstaller
{
    class Package: BasePackagedInstallableItem, IPackage
    {
        protected PackageFile mPackageFile;
        protected Dictionary<string, IPackagedInstallableItem> mItems;
        protected IDictionary<string, IPackage> mSubPackages;
        private static ILog _log = LogManager.GetLogger(typeof(Package));

        internal Package(XElement elm, IPackage parent) : base(elm, parent)
        {
            InitPackage();
        }

        internal Package()
        {
            InitPackage();
        }

        private void InitPackage()
        {
            mPackageFile = null;
            mItems = null;
            mSubPackages = null;
        }

        #region Properties

        /// <summary>
        /// Recursive: a package with a parent defers upward, so only the top node answers, with its
        /// mPackageFile, which PackageFile sets to itself at the end of a successful constructor.
        /// </summary>
        public IPackageFile ParentRootPackage
        {
            get
            {
                if (this.Parent == null)
                {
                    return mPackageFile;
                }
                return this.Parent.ParentRootPackage;
            }
        }

        #endregion

        #region Base Overrides

        public virtual IDictionary<string, IPackagedInstallableItem> Items
        {
            get { return mItems; }
        }

        public IDictionary<string, IPackage> SubPackages
        {
            get { return mSubPackages; }
        }


        protected override bool InstallImpl(IInstallationRequestStatus installationRequestStatus)
        {
            // InnerPath is preferred; an empty InnerPath falls back to Name. An existing status
            // found under this display name is reused, otherwise a new one named by InnerPath is
            // created, and either way it is stored back under its own Name.
            string thisPackageDisplayName = string.IsNullOrEmpty(InnerPath) ? Name : InnerPath;
            _log.Info("InstallImpl: Installing Package: " + thisPackageDisplayName);
            BasePackagedInstallableItemStatus pkgStatus = null;
            if (!installationRequestStatus.Items.TryGetValue(thisPackageDisplayName, out pkgStatus))
            {
                pkgStatus = new PackagedInstallableItemStatus(this.InnerPath, new InstallStatus());
            }
            installationRequestStatus.Items[pkgStatus.Name] = pkgStatus;

            // Items are installed in the dictionary's enumeration order; after the first failure
            // the rest are not attempted, and that child's entry in the request status, looked up
            // by its InnerPath, is attached to this package's sub-item list.
            foreach (var pkg in Items)
            {
                if (!pkg.Value.Install(installationRequestStatus))
                {
                    _log.Info("InstallImpl: Installing Package's Item: " + pkg.Key + " failed");
                    
                    var subItemStatus = pkg.Value.InstallStatus;
                    var subItemStatus2 = installationRequestStatus.Items[pkg.Value.InnerPath];
                    pkgStatus.SubItemsStatuses.Add(subItemStatus2);

                    _log.Info("InstallImpl: Installing Package failed. " + thisPackageDisplayName);
                    return false;
                }
            }
            _log.Info("InstallImpl: Installing Package finished successfully." + thisPackageDisplayName);
            return true;
        }
        #endregion
    }
}
