/*
 * Lists removable drives for a hardware type. Kiosks get only drives whose names match volume
 * paths of the devices PnpManager reports as not predefined in configuration. Other hardware types
 * get every removable drive.
 */
using System.IO;
using System.Linq;
using Exodus.Types;
using System;
using System.Collections.Generic;

namespace Zalvetor.Exodus.Devices
{
    public static class VolumeUtilities
    {
        /// <summary>
        /// Builds the Win32 device path of a drive; 'E' gives \\.\E:.
        /// </summary>
        static string FormatVolumeDevicePath(char driveLetter)
        {
            return string.Format(@"\\.\{0}:", driveLetter);
        }

        static DriveInfo[] GetRemovableVolumes()
        {
            var drives = DriveInfo.GetDrives();
            return (from d in drives
                    where d.DriveType == DriveType.Removable
                    select d).ToArray();
        }

        /// <summary>
        /// Keeps a removable drive only when its Name exactly equals one of the collected volume
        /// path strings, so both must use the same form.
        /// </summary>
        private static DriveInfo[] GetRemovableVolumesConnectedToRearPorts()
        {
            var rearPortsDriveLetters = VolumeUtilities.GetRearPortsDriveLetters(); 
            var removableVolumesInHardware = VolumeUtilities.GetRemovableVolumes();
            return (from d in removableVolumesInHardware
                    where rearPortsDriveLetters.Contains(d.Name)
                    select d).ToArray();
        }

        public static DriveInfo[] GetRemovableVolumes(HardwareType hardwareType)
        {
            if (hardwareType == HardwareType.Kiosk)
            {
                return GetRemovableVolumesConnectedToRearPorts();
            }
            else
            { 
                return GetRemovableVolumes();
            }
        }

        /// <summary>
        /// Collects every volume path name of each device PnpManager returns; a device for which
        /// GetVolumePathNames returns null adds nothing.
        /// </summary>
        private static List<string> GetRearPortsDriveLetters()
        {
            IEnumerable<string> connectedDOKsThatAreNotPredefinedInConfiguration = PnpManager.Instance.FindConnectedDOKsThatAreNotPredefinedInConfiguration(false);
            List<string> list = new List<string>();
            foreach (string item in connectedDOKsThatAreNotPredefinedInConfiguration)
            {
                var paths = Zalvetor.Interop.VolumeHelper.GetVolumePathNames(item);
                if (paths != null)
                {
                    list.AddRange(paths);
                }
            }
            return list;
        }
    }
}
