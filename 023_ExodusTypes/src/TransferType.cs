using System;

namespace Exodus.Types
{
    public enum TransferType
    {
        None,
        PhoneToPhone,
        Backup,
        Restore,
        [Obsolete("Use InstallContent instead")]
        UploadApp,
        InstallContent,
        [Obsolete("Use BackupFlashRestore instead")]
        Flash,
        BackupFlashRestore,
        SimCloning,
        ExtractSim,
        PhysicalDump,
        FileSystemDump,
        ExtractPasswords,
        Maintenance,
        Diagnostics,
        RunDeviceTool,
        Buyback,
        Wipe
    }
}
