/*
 * Records the outcome of an installation request, per root package and per item, and converts it
 * to and from the requestStatus.xml document. The two dictionaries share status objects:
 * InstallUnitsStatuses is keyed by root package file name, and Items holds item statuses plus, in
 * some cases, unit statuses. Because the objects are shared, a change made through either
 * dictionary is seen through the other. The constructor that takes install units creates every
 * status unset, and Installer and each item's Install fill them in. Serialize writes one
 * RootPackage element per unit with its sub-item statuses, and Unserialize reads them back.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.IO;
using System.Linq;

using Validation;

namespace PackageInstaller
{
    class InstallationRequestStatus : IInstallationRequestStatus
    {
        /// <summary>
        /// Looked up by BasePackagedInstallableItem.Install using the item's InnerPath, or its Name
        /// when the inner path is empty.
        /// </summary>
        private Dictionary<string, BasePackagedInstallableItemStatus> mItemStatuses;
        /// <summary>
        /// Installer looks units up here by RootPackage.FileInfo.Name, the same key used when
        /// filling it.
        /// </summary>
        private Dictionary<string, InstallUnitStatus> mInstallUnitsStatuses;

        #region Constructors

        internal InstallationRequestStatus(IEnumerable<InstallUnit> installUnits)
        {
            mInstallUnitsStatuses = new Dictionary<string, InstallUnitStatus>();
            mItemStatuses = new Dictionary<string, BasePackagedInstallableItemStatus>();

            InstallUnitStatus unitStatus = null;
            bool registerWholePackage;
            PackagedInstallableItemStatus itemStatus;
            
            foreach (InstallUnit unit in installUnits)
            {
                unitStatus = new InstallUnitStatus(unit.RootPackage.FileInfo.Name, new InstallStatus());
                mInstallUnitsStatuses[unitStatus.RootPackageName] = unitStatus;
                // Reference equality: the unit counts as a whole package only when its sole item
                // is the root package object itself.
                registerWholePackage = (unit.ItemsToInstall.Count == 1 && unit.ItemsToInstall[0] == unit.RootPackage);
                if (registerWholePackage)
                {
                    // In the whole-package case the unit status doubles as the item status, and no
                    // sub-item statuses are added.
                    mItemStatuses[unitStatus.RootPackageName] = unitStatus;
                }
                else
                {
                    foreach (var item in unit.ItemsToInstall)
                    {
                        itemStatus = new PackagedInstallableItemStatus(item.InnerPath, new InstallStatus());
                        // Items from different packages with the same inner path share one key;
                        // the later one replaces the earlier in Items, but both stay in their
                        // units' lists.
                        mItemStatuses[item.InnerPath] = itemStatus;
                        unitStatus.SubItemsStatuses.Add(itemStatus);
                    }
                }
            }
        }

        internal InstallationRequestStatus(string serialized)
        {
            mInstallUnitsStatuses = new Dictionary<string, InstallUnitStatus>();
            mItemStatuses = new Dictionary<string, BasePackagedInstallableItemStatus>();
            Unserialize(serialized);
        }

        #endregion Constructors     

        #region IInstallationRequestStatus methods        

        public IDictionary<string, BasePackagedInstallableItemStatus> Items
        {
            get
            {
                return mItemStatuses;
            }
        }

        public IDictionary<string, InstallUnitStatus> InstallUnitsStatuses
        {
            get
            {
                return mInstallUnitsStatuses;
            }
        }

        public XDocument Serialize()
        {
            XDocument xdoc = new XDocument();
            // InstallUnits
            XElement InstallUnits = new XElement("InstallUnits");
            xdoc.Add(InstallUnits);

            InstallUnitStatus unitStatus;
            XElement rootEntry;
            bool registerWholePackage;
            XElement subEntry;

            foreach (var kvpair in InstallUnitsStatuses) // <string, InstallUnitStatus>
            {
                unitStatus = kvpair.Value;

                // The FullPath attribute holds RootPackageName, the file name the unit was keyed
                // by.
                rootEntry = new XElement("RootPackage", new XAttribute("FullPath", unitStatus.RootPackageName),
                                                     new XAttribute("AttemptToInstall", unitStatus.Status.AttemptToInstall),
                                                     new XAttribute("IsSucceed", unitStatus.Status.IsSucceed),
                                                     new XAttribute("Message", unitStatus.Status.Message));
                InstallUnits.Add(rootEntry);

                // Sub-item elements are written whenever this is false; a unit with no sub-item
                // statuses writes no children either way.
                registerWholePackage = (unitStatus.SubItemsStatuses.Count == 1 && unitStatus.SubItemsStatuses[0] == unitStatus);
                if (!registerWholePackage)
                {
                    foreach (BasePackagedInstallableItemStatus itemStatus in unitStatus.SubItemsStatuses)
                    {
                        subEntry = new XElement("InstallItemStatus", new XAttribute("Name", itemStatus.Name),
                                                                  new XAttribute("AttemptToInstall", itemStatus.Status.AttemptToInstall),
                                                                  new XAttribute("IsSucceed", itemStatus.Status.IsSucceed),
                                                                  new XAttribute("Message", itemStatus.Status.Message));
                        rootEntry.Add(subEntry);
                    }
                }                
            }

            InstallationRequestStatus inst = new InstallationRequestStatus(xdoc.ToString());

            return xdoc;
        }

        private void Unserialize(string serialized)
        {
            // Expects the layout written by Serialize; a missing attribute throws when its Value
            // is read.
            XDocument xdoc = XDocument.Load(new StringReader(serialized));
            XElement InstallUnits = xdoc.Element("InstallUnits");

            string pathToItem;
            InstallStatus iStatus;
            InstallUnitStatus rootUnitStatus;
            IEnumerable<XElement> subItemsElements;
            bool registerWholePackage;
            string fullPathToItem ;
            
            foreach (XElement rootEntry in InstallUnits.Elements("RootPackage"))
            {
                pathToItem = rootEntry.Attribute("FullPath").Value.Trim();
                iStatus = new InstallStatus();
                rootUnitStatus = new InstallUnitStatus(pathToItem, iStatus);
                // TryParse writes straight into the shared InstallStatus fields, so the parsed
                // values show up in rootUnitStatus; an unparseable value gives false.
                bool.TryParse(rootEntry.Attribute("AttemptToInstall").Value.Trim(), out iStatus.AttemptToInstall);
                bool.TryParse(rootEntry.Attribute("IsSucceed").Value.Trim(), out iStatus.IsSucceed);
                iStatus.Message = rootEntry.Attribute("Message").Value.Trim();
                mInstallUnitsStatuses[rootUnitStatus.RootPackageName] = rootUnitStatus;
                // On read, every unit status is also registered in Items under its package name,
                // unlike the install-unit constructor, which does so only for whole packages.
                mItemStatuses[rootUnitStatus.RootPackageName] = rootUnitStatus;
                subItemsElements = rootEntry.Elements("InstallItemStatus");
                // A RootPackage with no InstallItemStatus children is read as a whole-package
                // unit.
                registerWholePackage = (subItemsElements.FirstOrDefault() == null);
                if (!registerWholePackage)
                {
                    foreach (var entry in subItemsElements)
                    {                        
                        fullPathToItem = entry.Attribute("Name").Value.Trim();
                        iStatus = new InstallStatus();                        
                        PackagedInstallableItemStatus itemStatus = new PackagedInstallableItemStatus(fullPathToItem, iStatus);
                        bool.TryParse(entry.Attribute("AttemptToInstall").Value.Trim(), out iStatus.AttemptToInstall);
                        bool.TryParse(entry.Attribute("IsSucceed").Value.Trim(), out iStatus.IsSucceed);
                        iStatus.Message = entry.Attribute("Message").Value.Trim();
                        // The Name attribute is the inner path written by Serialize, so read
                        // statuses keep the same keys as freshly built ones.
                        mItemStatuses[itemStatus.Name] = itemStatus;
                        rootUnitStatus.SubItemsStatuses.Add(itemStatus);
                    }
                }                    
            }
        }

        #endregion Methods
    }       
} // end of namespace PI
