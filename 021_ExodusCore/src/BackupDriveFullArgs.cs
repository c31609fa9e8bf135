using System;

namespace Exodus.Core
{
    /// <summary>
    /// The arguments of the backup-drive-full event: how much free space the check found.
    /// </summary>
    public class BackupDriveFullArgs : EventArgs
    {
        public BackupDriveFullArgs(BackupDriveFreeSpaceEnum freeSpaceStatus)
        {
            FreeSpaceStatus = freeSpaceStatus;
        }

        public BackupDriveFreeSpaceEnum FreeSpaceStatus { get; private set; }
    }
}
