/*
 * Runs an installation request one root package at a time and returns a status object filled in as
 * it goes. For each unit the root package is checked first; a corrupted package is marked failed
 * and skipped. Otherwise each selected item installs itself and writes its result into the shared
 * status. The root package file is then deleted, whatever the items' return values. The remaining
 * classes are plain data carriers for units and statuses, used by the request and status
 * serializers.
 */
using System;
using System.Collections.Generic;
using Utils;
using System.IO;
using Validation;
using log4net;

namespace PackageInstaller
{
    class Installer : IInstaller
    {
        #region Logging
        private static ILog _log = log4net.LogManager.GetLogger(typeof(Installer));
        #endregion Logging

        public IInstallationRequestStatus Install(IInstallationRequest request)
        {
            // Read once and enumerated twice, so the status object and the loop see the same unit
            // instances.
            IEnumerable<InstallUnit> installUnits = request.InstallUnits;
            IInstallationRequestStatus result = Factory.CreateInstallationRequestStatus(installUnits);
            InstallUnitStatus unitStatus = null;
            foreach (InstallUnit unit in installUnits)
            {
                _log.Info("Installing RootPackage: " + unit.RootPackage.FileInfo.FullName);
                // The status was built from these same units, so a unit is found here under its
                // package file name.
                unitStatus = result.InstallUnitsStatuses[unit.RootPackage.FileInfo.Name];
                unitStatus.Status.AttemptToInstall = true;
                // Check if RootPackage is good (corrupted == false)
                if (unit.RootPackage.IsCorrupted)
                {
                    unitStatus.Status.IsSucceed = false;
                    unitStatus.Status.Message = "Package is corrupted";
                    _log.Error("Package RootPackage is corrupted");
                    continue;
                }
                else
                {
                    // The unit's success means only that the package passed its check; item
                    // results go into their own statuses.
                    unitStatus.Status.IsSucceed = true;
                }
                _log.Info("Package RootPackage is NOT corrupted");
                // Install all items (corrupted items will be skipped)
                bool itemInstallationResult;
                foreach (IPackagedInstallableItem item in unit.ItemsToInstall)
                {
                    _log.Info("attemting to install "+item.Name);
                    // Each item records its outcome in result; an exception from Install
                    // propagates and ends the whole run.
                    itemInstallationResult = item.Install(result);
                    _log.InfoFormat("installation of item {0} returned {1} ", item.Name, itemInstallationResult.ToString());
                }
                // Delete RootPackage
                try
                {
                    _log.Info("attemting to delete root package " + unit.RootPackage.Name);
                    // Deleting the package can fail without stopping the run; the error is logged
                    // and the next unit continues.
                    unit.RootPackage.FileInfo.Delete();
                }
                catch (Exception exc)
                {
                    _log.Error("Can't delete package file" + unit.RootPackage.FileInfo.FullName, exc);
                }
            }            
            return result;
        }
    }

    public class InstallUnit
    {
        public IPackageFile RootPackage
        {
            get;
            set;
        }

        /// <summary>
        /// Items to take from RootPackage; it can hold the root package itself when the whole
        /// package is installed.
        /// </summary>
        public List<IPackagedInstallableItem> ItemsToInstall
        {
            get;
            set;
        }

        public InstallUnit()
        {
            this.ItemsToInstall = new List<IPackagedInstallableItem>();
        }

        public InstallUnit(IPackageFile rootPackage)
        {
            this.RootPackage = rootPackage;
            this.ItemsToInstall = new List<IPackagedInstallableItem>();
        }
    } // end of public class InstallUnit

    public class BasePackagedInstallableItemStatus
    {
        public string Name;
        public InstallStatus Status;
        /// <summary>
        /// Filled only for unit statuses, listing their item statuses; item statuses leave it
        /// empty.
        /// </summary>
        public List<BasePackagedInstallableItemStatus> SubItemsStatuses;

        protected BasePackagedInstallableItemStatus(string name, InstallStatus status)
        {
            Status = status;
            SubItemsStatuses = new List<BasePackagedInstallableItemStatus>();
            Name = name;
        }
    }

    public class PackagedInstallableItemStatus : BasePackagedInstallableItemStatus
    {
        public string InnerPath;

        public PackagedInstallableItemStatus(string innerPath, InstallStatus status)
            : base (innerPath, status)
        {
            InnerPath = innerPath;
        }     
    }

    /// <summary>
    /// Name and RootPackageName are both set to the package file name.
    /// </summary>
    public class InstallUnitStatus : BasePackagedInstallableItemStatus
    {
        public string RootPackageName;

        public InstallUnitStatus(string rootPackageName, InstallStatus status)
            :base(rootPackageName, status)
        {
            RootPackageName = rootPackageName;
        }        
    }

    public class InstallStatus
    {
        public bool AttemptToInstall;
        public bool IsSucceed;
        public string Message;

        /// <summary>
        /// A status that is never touched reads as not attempted, not succeeded, with an empty
        /// message.
        /// </summary>
        public InstallStatus()
        {
            AttemptToInstall = false;
            IsSucceed = false;
            Message = string.Empty;
        }
    }
}
