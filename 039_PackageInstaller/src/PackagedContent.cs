/*
 * Packaged content item whose install copies its extracted file to a fixed target path read from
 * the entry's onUnitUri element, replacing any existing file.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Utils;
using log4net;
using System.IO;

namespace PackageInstaller
{
    class PackagedContent : BasePackagedInstallableItem
    {
        private static ILog _log = LogManager.GetLogger(typeof(PackagedContent));
        string mOnUnitUri;

        internal PackagedContent(XElement entry, IPackage parent)
            : base(entry, parent)
        {
            // The path is trimmed; a missing onUnitUri element makes the constructor throw.
            mOnUnitUri = entry.Element("onUnitUri").Value.Trim();
        }

        protected override bool InstallImpl(IInstallationRequestStatus installationRequestStatus)
        {
            _log.Info("InstallImpl: Installing PackagedContent: " + InnerPath);

            try
            {
                // An existing target is deleted first because File.Copy without overwrite fails on
                // an existing file; any I/O error, such as a missing target folder, is logged and
                // reported as false.
                if (File.Exists(mOnUnitUri))
                {
                    File.Delete(mOnUnitUri);
                }
                File.Copy(mExtractedItem.FullName, mOnUnitUri);
                _log.InfoFormat("InstallImpl: Content copied from {0} to {1}", mExtractedItem.FullName, InnerPath);
            }
            catch (Exception)
            {
                _log.InfoFormat("InstallImpl: Installing PackagedContent {0} FAILED ", InnerPath);
                return false;
            }
            _log.InfoFormat("InstallImpl: Installing PackagedContent {0} succeed ", InnerPath);
            return true;
        }
    }
}
