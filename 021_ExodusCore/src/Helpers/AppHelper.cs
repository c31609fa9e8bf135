/*
 * Finds uploadable phone applications in an "apps" folder beside the entry executable, one
 * subfolder per application with an appupload.xml manifest. GatherApplications scans the folder
 * into the static apps cache. GetListOfApplications needs that cache and throws without it, while
 * FamilyHasApplications and ModelHasApplications fill it on demand. Matching against a phone
 * always uses the default model of the phone's model container. The class also checks the shared
 * persistent folder for files matching a pattern.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Exodus.Core.Configuration;
using Exodus.Types;

namespace Exodus.Core.Helpers
{
    public static class AppHelper
    {
        private const string AppUploadDirName = "apps";
        private const string AppUploadFileName = "appupload.xml";

        public static bool ExitingToMain
        {
            get { return _exitingToMain; }
            set
            {
                _exitingToMain = value;
            }
        }

        private static bool _exitingToMain = false;

        class AppInfo
        {
            public DirectoryInfo dirInfo;
            public AppUploadManifest manifest;
        }
        /// <summary>
        /// Null until a scan succeeds and reset to null when a scan fails, so the lazy callers
        /// retry the scan on their next call.
        /// </summary>
        static IList<AppInfo> apps = null;

        public static string AppUploadDirPath
        {
            get
            {
                return Path.Combine(
                    Path.GetDirectoryName(Assembly.GetEntryAssembly().Location),
                    AppUploadDirName);
            }
        }

        public static bool AppsExist
        {
            get
            {
                return Directory.Exists(AppUploadDirPath);
            }
        }

        public static void GatherApplications()
        {
            try
            {
                DirectoryInfo appsDir = new DirectoryInfo(AppUploadDirPath);
                // A missing apps folder makes this throw DirectoryNotFoundException, which is an
                // IOException; the lazy callers treat that as having no applications.
                DirectoryInfo[] appDirs = appsDir.GetDirectories();

                apps = new List<AppInfo>(appDirs.Length);

                foreach (DirectoryInfo dir in appDirs)
                {
                    // Subfolders without a manifest file are skipped silently.
                    string manifestFile = Path.Combine(dir.FullName, AppUploadFileName);
                    if (File.Exists(manifestFile))
                    {
                        var manifest = new AppUploadManifest(manifestFile);
                        apps.Add(new AppInfo() { dirInfo = dir, manifest = manifest });
                    }
                }
            }
            catch
            {
                apps = null;
                throw;
            }
        }

        /// <summary>
        /// Throws InvalidOperationException unless GatherApplications has already succeeded.
        /// </summary>
        public static IList<UploadableApplication> GetListOfApplications(IPhoneModel phoneModel)
        {
            if (apps == null)
            {
                throw new InvalidOperationException("Call GatherApplications first.");
            }

            List<UploadableApplication> appList = new List<UploadableApplication>(apps.Count);

            foreach (AppInfo info in apps)
            {
                AppUploadMatchResults results = info.manifest.MatchPhone(phoneModel.ModelContainer.DefaultModel);

                // The keys are copied first because assigning into the dictionary while
                // enumerating its Keys would throw. Each relative file name becomes a full path
                // under the application's folder.
                string[] roles = new string[results.filesByRole.Count];
                results.filesByRole.Keys.CopyTo(roles, 0);
                foreach (string role in roles)
                {
                    results.filesByRole[role] = Path.Combine(info.dirInfo.FullName, results.filesByRole[role]);
                }

                string imageResult;
                // The picture entry is passed to UploadableApplication separately and removed from
                // the installer files. When no picture exists, imageResult stays null.
                if (results.filesByRole.TryGetValue("picture", out imageResult))
                {
                    results.filesByRole.Remove("picture");
                }

                // ignore applications without appl installers
                if (results.filesByRole.Count > 0)
                {
                    // Reached only when at least one non-picture file matched, so an application
                    // that matches only a picture is left out.
                    UploadableApplication uploadableApp = new UploadableApplication(info.dirInfo.Name, phoneModel, imageResult, results.filesByRole, results.price);
                    appList.Add(uploadableApp);
                }
            }

            return appList;
        }

        /// <summary>
        /// Returns false, rather than throwing, when scanning fails with an I/O or access error.
        /// </summary>
        public static bool FamilyHasApplications(IPhoneFamily family)
        {
            if (apps == null)
            {
                // try to gather manifests here instead of throwing exception.
                // this is a minor performance hit, but we don't have to call this on every family,
                // so make a note and see if it becomes a problem.
                try
                {
                    GatherApplications();
                }
                catch (IOException)
                {
                    return false;
                }
                catch (UnauthorizedAccessException)
                {
                    return false;
                }
            }

            foreach (AppInfo info in apps)
            {
                if (info.manifest.HasFamily(family))
                {
                    return true;
                }
            }

            return false;
        }

        public static bool ModelHasApplications(IPhoneModel model)
        {
            if (apps == null)
            {
                // try to gather manifests here instead of throwing exception.
                // this is a minor performance hit, but we don't have to call this on every model,
                // so make a note and see if it becomes a problem.
                try
                {
                    GatherApplications();
                }
                catch (IOException)
                {
                    return false;
                }
                catch (UnauthorizedAccessException)
                {
                    return false;
                }
            }

            foreach (AppInfo info in apps)
            {
                AppUploadMatchResults results = info.manifest.MatchPhone(model.ModelContainer.DefaultModel);
                // A match with only a picture does not count, the same rule GetListOfApplications
                // applies.
                results.filesByRole.Remove("picture");

                if (results.filesByRole.Count != 0)
                {
                    return true;
                }
            }

            return false;
        }

        public static string GetCacheDirectoryPath()
        {
            return Configuration.SharedAppData.ProgramPaths.PathCommonPersistentFolder;
        }

        /// <summary>
        /// The filter is a file name pattern such as "*.xml", applied to the top folder only. A
        /// missing folder gives false.
        /// </summary>
        public static bool CacheDirContains(string filter)
        {
            string path = GetCacheDirectoryPath();

            if (!Directory.Exists(path))
            {
                return false;
            }

            string[] files = Directory.GetFiles(path, filter, SearchOption.TopDirectoryOnly);
            return (files != null) && (files.Length > 0);
        }
    }
}
