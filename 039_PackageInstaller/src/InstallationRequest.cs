/*
 * Holds the set of items chosen for installation and converts it to and from the request.xml
 * document. Items are kept in a dictionary. InstallUnits regroups them on every read by root
 * package name, so each unit pairs one root package file with the items to take from it. Serialize
 * writes each unit as a RootPackage element, either flagged InstallFull or listing the inner paths
 * to install. Unserialize rebuilds the dictionary by opening the named package files under
 * BaseFolder and matching those paths against each package's Items.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.IO;

using Validation;

namespace PackageInstaller
{
    class InstallationRequest : IInstallationRequest
    {
        /// <summary>
        /// Keyed by package file name for whole packages, or by package name joined with inner path
        /// for single items.
        /// </summary>
        private Dictionary<string, IPackagedInstallableItem> mItems;

        #region Constructors

        internal InstallationRequest()
        {
            mItems = new Dictionary<string, IPackagedInstallableItem>();
        }

        internal InstallationRequest(string serialized)
        {
            mItems = new Dictionary<string, IPackagedInstallableItem>();
            Unserialize(serialized);
        }

        #endregion Constructors     

        #region IInstallationRequest methods        

        /// <summary>
        /// Builds new InstallUnit objects on each read, so two reads give different unit instances.
        /// </summary>
        public IEnumerable<InstallUnit> InstallUnits
        {
            get
            {
                Dictionary<string, InstallUnit> units = new Dictionary<string, InstallUnit>();
                InstallUnit unit = null;

                IPackageFile rootPackage;
                foreach (KeyValuePair<string,IPackagedInstallableItem> kvpair in mItems)
                {                    
                    rootPackage = null;
                    // An item with no parent is treated as a root package itself; a nested item
                    // finds its root through its parent's ParentRootPackage.
                    if (kvpair.Value.Parent == null)
                    {
                        rootPackage = kvpair.Value as PackageFile;
                    }
                    else
                    {
                        rootPackage = kvpair.Value.Parent.ParentRootPackage;
                    }

                    // Items from the same root package are collected into one unit keyed by that
                    // package's Name.
                    if (!units.TryGetValue(rootPackage.Name, out unit))
                    {
                        unit = new InstallUnit(rootPackage);
                        units[rootPackage.Name] = unit;
                    }
                    unit.ItemsToInstall.Add(kvpair.Value);
                }
                return units.Values;
            }
        }

        public string TargetFolder { get; set; }

        public XDocument Serialize()
        {
            XDocument xdoc = new XDocument();
            // InstallUnits
            XElement InstallUnits = new XElement("InstallUnits", new XAttribute("BaseFolder", TargetFolder));
            xdoc.Add(InstallUnits);

            XElement rootEntry;
            bool registerWholePackage;
            XElement entry;
            foreach (InstallUnit unit in this.InstallUnits)
            {                    
                rootEntry = new XElement("RootPackage", new XAttribute("Name", unit.RootPackage.FileInfo.Name));
                InstallUnits.Add(rootEntry);
                // A unit whose only item has an empty InnerPath is written as InstallFull with no
                // children; a unit with two inner items gets InstallFull false and two
                // InstallableItem children.
                registerWholePackage = (unit.ItemsToInstall.Count == 1 && String.IsNullOrEmpty(unit.ItemsToInstall[0].InnerPath));
                rootEntry.SetAttributeValue("InstallFull", registerWholePackage);
                if (!registerWholePackage)
                {
                    foreach (IPackagedInstallableItem item in unit.ItemsToInstall)
                    {   
                        // The root package is skipped here because it is already represented by
                        // the RootPackage element.
                        if (item != unit.RootPackage)
                        {
                            entry = new XElement("InstallableItem", new XAttribute("InnerPath", item.InnerPath));
                            rootEntry.Add(entry);
                        }
                    }
                }                                        
            }
        
            return xdoc;
        }
        
        private void Unserialize(string serialized)
        {
            XDocument xdoc = XDocument.Load(new StringReader(serialized));
            XElement InstallUnits = xdoc.Element("InstallUnits");
            TargetFolder = InstallUnits.Attribute("BaseFolder").Value.Trim();
            
            string pathToItem ;
            string fullPathToItem;
            FileInfo fi;
            IPackageFile rootPackage;
            bool registerWholePackage = false;
            List<string> subItemsToInstall;

            foreach (XElement rootEntry in InstallUnits.Elements("RootPackage"))
            {
                pathToItem = rootEntry.Attribute("Name").Value.Trim();
                // Example: BaseFolder "C:\\req" and Name "app.cpkg" give "C:\\req\\app.cpkg".
                fullPathToItem = Path.Combine(TargetFolder, pathToItem);
                fi = new FileInfo(fullPathToItem);
                rootPackage = Factory.CreatePackageFile(fi);
                registerWholePackage = false;
                // A value that does not parse leaves the flag false, so the package is treated as
                // a partial install; a missing attribute throws.
                bool.TryParse(rootEntry.Attribute("InstallFull").Value.Trim(), out registerWholePackage);
                if (registerWholePackage)
                {
                    mItems[rootPackage.FileInfo.Name] = rootPackage;
                }
                else
                {
                    subItemsToInstall = new List<string>();
                    var sbitems = rootEntry.Elements("InstallableItem");
                    foreach (var entry in sbitems)
                    {
                        subItemsToInstall.Add(entry.Attribute("InnerPath").Value.Trim());
                    }

                    // Inner paths listed in the document but absent from the package's Items are
                    // dropped without error.
                    foreach (KeyValuePair<string, IPackagedInstallableItem> kvpair in rootPackage.Items)
                    {
                        if (subItemsToInstall.Contains(kvpair.Key))
                        {
                            // Example key: package "app.cpkg" with inner path "bin\\a.dll" is
                            // stored as "app.cpkg\\bin\\a.dll".
                            mItems[Path.Combine(rootPackage.FileInfo.Name, kvpair.Key)] = kvpair.Value;
                        }
                    }
                }                
            }
        }

        public IDictionary<string, IPackagedInstallableItem> Items
        {
            get
            {
                return mItems;
            }
        }
        #endregion Methods
    }       
} // end of namespace PI
