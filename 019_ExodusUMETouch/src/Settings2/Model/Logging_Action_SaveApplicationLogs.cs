/*
 * Exports the application logs into a Logs folder, either under a path the caller gives or on a
 * removable drive. The drive route lists removable volumes for this hardware type, picks one and
 * extracts there. Its steps are virtual, so a subclass can reuse the flow with a different
 * payload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Zalvetor.Exodus.Devices;
using Exodus.Core;
using Exodus.Core.Helpers;
using Exodus.Types;
using Exodus.UMETouch.Properties;

using ExodusSettings2 = Exodus.UMETouch.Settings2.Model;

namespace Exodus.UMETouch.Settings2.Model
{
    public class Logging_Action_SaveApplicationLogs : ExodusSettings2.SettingsAction
    {
        public override bool Visible
        {
            get { return true; }
        }

        public bool Execute(string logPath)
        {
            return DoWork(logPath);
        }

        public DirectoryInfo Execute(Func<IEnumerable<DriveInfo>, DriveInfo> driveSelectorFunc)
        {
            IEnumerable<DriveInfo> drives = GetRemovableDrives();

            DriveInfo drive = SelectDrive(drives, driveSelectorFunc);

            return DoWork(drive);
        }

        protected virtual IEnumerable<DriveInfo> GetRemovableDrives()
        {
            return VolumeUtilities.GetRemovableVolumes(HardwareDescriptor.HardwareType);
        }

        /// <summary>
        /// No drive throws NoRemovableVolumeFoundException, one drive is used without asking, and
        /// two or more go to the caller's selector.
        /// </summary>
        protected virtual DriveInfo SelectDrive(IEnumerable<DriveInfo> allDrives, Func<IEnumerable<DriveInfo>, DriveInfo> driveSelectorFunc)
        {
            var enumerable = allDrives as DriveInfo[] ?? allDrives.ToArray();
            switch (enumerable.Count())
            {
                case 0:
                    throw new NoRemovableVolumeFoundException();
                case 1:
                    return enumerable.First();
                default:
                    return driveSelectorFunc(allDrives);
            }
        }

        protected virtual DirectoryInfo DoWork(DriveInfo trgDrive)
        {
            // A null from the selector skips the export and returns null to the caller.
            if (trgDrive == null)
            {
                return null;
            }

            return ExtractLogs(Path.Combine(trgDrive.RootDirectory.FullName, "Logs"));
        }

        protected virtual bool DoWork(string logPath)
        {
            // E.g. a logPath of "E:\" becomes "E:\Logs".
            string logFullPath = Path.Combine(logPath, "Logs");

            LogsExtractor.ExtractTo(logFullPath, true);
            
            return true;
        }

        private DirectoryInfo ExtractLogs(string targetPath)
        {
            LogsExtractor.ExtractTo(targetPath, true);
            return new DirectoryInfo(targetPath);
        }
    }
}
