using System;

namespace Exodus.Types
{
    [Flags]
    public enum PhoneFeatures
    {
        None = 0,
        Source = 1,
        Target = 1 << 1,
        InstallApplications = 1 << 2,
        InstallContent = 1 << 3,
        Erase = 1 << 4,
        ExternalToolFlash = 1 << 5,
        MemoryDump = 1 << 6,
        FileDump = 1 << 7,
        ExtractPasswords = 1 << 8,
        ExtractSim = 1 << 9,
        CloneSim = 1 << 10,
        SourceTextOnly = 1 << 11,
        Diagnostics = 1 << 12,
        Maintenance = 1 << 13,
        Statistics = 1 << 14,
        Buyback = 1 << 15,
        Wipe = 1 << 16
    }
}
