/*
 * Where data sits: the phone, the SIMs, removable media or a hard drive.
 */
namespace Exodus.Types
{
    public enum MemoryStorageType
    {
        Phone,
        InternalSim,
        ExternalSim,
        SdCard,
        UsbFlashDrive,
        MemoryCard,
        HardDrive
    }
}
