/*
 * Passes installation requests and their status reports through a shared folder named by
 * RequestFolderPath, which must be set before any queue method is used. EnqueInstallationRequest
 * copies each root package file into that folder and writes the serialized request as request.xml.
 * DequeInstallationRequest reads that file back into a request object. The two status methods do
 * the same with requestStatus.xml. Each write replaces any existing file of the same name, so the
 * folder holds at most one request document and one status document. The RootPackages overloads
 * search directories or whole drives for .cpkg package files.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Collections.Generic;
using log4net;

namespace PackageInstaller
{
    public class InstallHelper : IClientInstallHelper, IServerInstallHelper
    {
        #region logging
        private static ILog _log = log4net.LogManager.GetLogger(typeof(InstallHelper));
        #endregion logging

        #region Properties        

        /// <summary>
        /// Folder shared by both queue directions; every file name used below is combined with it.
        /// </summary>
        public string RequestFolderPath
        {
            get;
            set;
        }

        #endregion Properties

        #region Constructors

        public InstallHelper()
        {
        }

        #endregion Constructors
        
        #region IClientInstallHelper methods

        public void EnqueInstallationRequest(IInstallationRequest request)
        {
            _log.Info("EnqueInstallationRequest: started...");
            try
            { 
                FileInfo packageInfo;
                string destPackagePath;
                // Packages are copied by file name only, so two root packages with the same name
                // in different folders map to one destination.
                foreach (InstallUnit unit in request.InstallUnits)
                {
                    packageInfo = unit.RootPackage.FileInfo;
                    destPackagePath = Path.Combine(RequestFolderPath, packageInfo.Name);
                    if (File.Exists(destPackagePath))
                    {
                        _log.InfoFormat("EnqueInstallationRequest: File.Exists(destPackagePath={0})", destPackagePath);
                        // An existing copy is kept when its creation time equals the source's, and
                        // replaced when the times differ.
                        if (File.GetCreationTimeUtc(destPackagePath) != File.GetCreationTimeUtc(packageInfo.FullName))
                        {
                            _log.InfoFormat("EnqueInstallationRequest: File.GetCreationTimeUtc(destPackagePath={0}) != File.GetCreationTimeUtc(packageInfo.FullName={1})", destPackagePath, packageInfo.FullName);
                            File.Delete(destPackagePath);
                            packageInfo.CopyTo(Path.Combine(RequestFolderPath, packageInfo.Name));
                            _log.InfoFormat("EnqueInstallationRequest: packageInfo.CopyTo(Path.Combine(RequestFolderPath={0}, packageInfo.Name={1}));", RequestFolderPath, packageInfo.Name);
                        }
                    }
                    else
                    {
                        packageInfo.CopyTo(Path.Combine(RequestFolderPath, packageInfo.Name));
                        _log.InfoFormat("EnqueInstallationRequest: packageInfo.CopyTo(Path.Combine(RequestFolderPath={0}, packageInfo.Name={1}));", RequestFolderPath, packageInfo.Name);
                    }                                        
                }

                // Must be set before Serialize, which writes it as the BaseFolder attribute; the
                // reader joins that folder with each package name to find the copies.
                request.TargetFolder = RequestFolderPath;
                XDocument reqDoc = request.Serialize();
                _log.Info("EnqueInstallationRequest: var reqDoc = request.Serialize() succeeded.");

                // The old request.xml is deleted first so the save always writes a fresh file.
                string reqDocFile = Path.Combine(RequestFolderPath, "request.xml");
                if (File.Exists(reqDocFile))
                {
                    File.Delete(reqDocFile);
                }
                reqDoc.Save(reqDocFile);                
            }
            catch (Exception exc)
            {
                _log.Error("EnqueInstallationRequest: faieled with exc.", exc);
                throw exc;
            }

            _log.Info("EnqueInstallationRequest: succeeded.");
        }

        public IInstallationRequest DequeInstallationRequest()
        {
            _log.Info("DequeInstallationRequest: started...");

            IInstallationRequest res = null;

            try
            {
                string reqDocFile = Path.Combine(RequestFolderPath, "request.xml");
                _log.InfoFormat("DequeInstallationRequest: reqDocFile={0}", reqDocFile);
                XDocument reqDoc;
                // DTDs are prohibited and no resolver is given, so loading the file does not fetch
                // external entities or definitions.
                using (XmlReader reader = XmlReader.Create(reqDocFile, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    reqDoc = XDocument.Load(reader);
                }
                _log.Info("DequeInstallationRequest: after XDocument.Load(reqDocFile)");
                // The document is turned back into text because the request constructor parses a
                // string.
                res = Factory.CreateInstallationRequest(reqDoc.ToString());
            }
            catch (Exception exc)
            {
                _log.Error("DequeInstallationRequest: faieled with exc.", exc);
                throw exc;
            }

            _log.Info("DequeInstallationRequest: succeed.");
            return res;
        }

        public void EnqueInstallationRequestStatus(IInstallationRequestStatus requestStatus)
        {           
            _log.Info("EnqueInstallationRequestStatus: started...");

            try
            {
                XDocument statusDoc = requestStatus.Serialize();

                // Written next to request.xml in the same folder, under a fixed name that
                // DequeInstallationRequestStatus reads.
                string statusDocFile = Path.Combine(this.RequestFolderPath, "requestStatus.xml");
                _log.InfoFormat("EnqueInstallationRequestStatus: statusDocFile={0}", statusDocFile);
                
                if (File.Exists(statusDocFile))
                {
                    File.Delete(statusDocFile);
                    _log.Info("EnqueInstallationRequestStatus: after File.Delete(statusDocFile)");
                }

                statusDoc.Save(statusDocFile);
                _log.Info("EnqueInstallationRequestStatus: after statusDoc.Save(statusDocFile)");
            }
            catch (Exception exc)
            {
                _log.Error("EnqueInstallationRequestStatus: faieled with exc.", exc);
                throw exc;
            }

            _log.Info("EnqueInstallationRequestStatus: succeed.");
        }
        
        public IInstallationRequestStatus DequeInstallationRequestStatus()
        {            
            _log.Info("DequeInstallationRequestStatus: started...");

            IInstallationRequestStatus res = null;

            try
            {
                string statusDocFile = Path.Combine(this.RequestFolderPath, "requestStatus.xml");
                XDocument statusDoc;
                // Loaded with the same reader settings as the request file.
                using (XmlReader reader = XmlReader.Create(statusDocFile, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    statusDoc = XDocument.Load(reader);
                }
                _log.Info("DequeInstallationRequestStatus: after XDocument.Load(statusDocFile)");
                // A missing file or malformed XML throws inside the try, is logged, and is
                // rethrown to the caller.
                res = Factory.CreateInstallationRequestStatus(statusDoc.ToString());
            }
            catch (Exception exc)
            {
                _log.Error("DequeInstallationRequestStatus: faieled with exc.", exc);
                throw exc;
            }

            _log.Info("DequeInstallationRequestStatus: succeed.");
            return res;
        }

        #endregion IClientInstallHelper methods

        #region IServerInstallHelper methods

        public IEnumerable<IPackageFile> RootPackages(DirectoryInfo directory)
        {
            List<IPackageFile> res = new List<IPackageFile>();
            FileInfo[] files = null;
            try
            {
                // The recursive search comes first; if it throws, for example on a subfolder that
                // cannot be read, only the top level is searched.
                files = directory.GetFiles("*.cpkg", System.IO.SearchOption.AllDirectories);
            }
            catch (Exception exc)
            {
                _log.Error(String.Format("Error reading files recurcively from directory '{0}'. Trying from root directory only...", directory), exc);
                try
                {
                    files = directory.GetFiles("*.cpkg", System.IO.SearchOption.TopDirectoryOnly);
                }
                catch (Exception exc1)
                {
                    // If the top-level search fails too, files stays null and an empty list is
                    // returned instead of an exception.
                    _log.Error(String.Format("Error reading root files from directory '{0}'.", directory), exc1);
                }
            }

            if (files != null)
            {
                foreach (FileInfo file in files)
                {
                    res.Add(Factory.CreatePackageFile(file));
                }
            }

            return res;
        }

        /// <summary>
        /// Each drive's root directory is searched with the directory overload, and the results are
        /// joined in drive order.
        /// </summary>
        public IEnumerable<IPackageFile> RootPackages(DriveInfo[] drives)
        {
            List<IPackageFile> packages = new List<IPackageFile>();
            IEnumerable<IPackageFile> rootAppPackages;
            foreach (var drive in drives)
            {
                rootAppPackages = this.RootPackages(drive.RootDirectory);
                if (rootAppPackages != null)
                {
                    packages.AddRange(rootAppPackages);
                }
            }
            return packages;
        }

        #endregion IServerInstallHelper methods

    } // end of class InstallHelper
} // end of namespace PI
