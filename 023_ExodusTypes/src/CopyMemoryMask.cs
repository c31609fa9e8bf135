using System;

namespace Exodus.Types
{
    /// <summary>
    /// Memories of a phone or of a backup as bit flags. The mt* values are the old numeric
    /// memory-type mask of the product database (MemoryType as a number); the other names are the
    /// ones the screens and filters use for the same or further memories.
    /// </summary>
    [Flags]
    public enum CopyMemoryMask
    {
        mtNoMask = 0,
        None = mtNoMask,
        mtPhoneMask = 0x1,
        PHONE = mtPhoneMask,
        INTERNAL = mtPhoneMask,
        CopyMemoryAvailablePhone = mtPhoneMask,
        mtSimMask = 0x2,
        SIM = mtSimMask,
        SIMCARD = mtSimMask,
        CopyMemoryAvailableSim1 = mtSimMask,
        CopyMemoryPreferredSim1 = mtSimMask,
        mtExternalSimMask = 0x4,
        SIM2 = mtExternalSimMask,
        CopyMemoryAvailableSim2 = mtExternalSimMask,
        CopyMemoryPreferredSim2 = mtExternalSimMask,
        mtPhoneMMMask = 0x8,
        MM = mtPhoneMMMask,
        mtMemoryCardMask = 0x10,
        MEMORYCARD = mtMemoryCardMask,
        MCD = mtMemoryCardMask,
        PhoneMediaCard = mtMemoryCardMask,
        CopyMemoryAvailableMemoryCard = mtMemoryCardMask,
        mtHardDiskMask = 0x20,
        mtSDCard = 0x40,
        mtDiskOnKey = 0x80,
        CopyMemoryAvailableSim3 = 0x100,
        CopyMemoryPreferredSim3 = CopyMemoryAvailableSim3,
        CopyMemoryAvailableSim4 = 0x200,
        CopyMemoryAvailableSim5 = 0x400,
        CopyMemoryTypeFile = 0x800,
        EVIDENCECARD = 0x1000,
        Efi = 0x2000,
        MCU = 0x4000,
        MTP = 0x8000,
        PTP = 0x10000,
        Custom = 0x20000,
        DestinationIfNecessary = 0x40000,
        VirtualExval = 0x80000,
        VirtualSdCard = 0x100000,
        FS_AndroidDataArea = 0x200000,
        FS_UserDataPartition = 0x400000,
        FS_UserSystemDataPartition = 0x800000,
        SIM_File_System = 0x1000000,
        UNALLOCATED = 0x2000000,
        BATTERYPACK1 = 0x4000000,
        BATTERYPACK2 = 0x8000000,
        INTEGRATED_BATTERYPACK = 0x10000000,
        ALL_BATTERYPACK = BATTERYPACK1 | BATTERYPACK2 | INTEGRATED_BATTERYPACK,
        Mms = 0x20000000,
        PhoneApplications = 0x40000000,

        InternalMemoryMask = mtPhoneMask | mtPhoneMMMask,
        PhoneMediaAny = mtPhoneMMMask | mtMemoryCardMask,
        ALL = 0x7FFFFFFF,
        AllMemory = ALL,
        BlockMasks = ALL,
    }
}
