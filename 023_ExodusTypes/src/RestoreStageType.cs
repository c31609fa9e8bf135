/*
 * Stages of a restore, with None as the zero default.
 */
namespace Exodus.Types
{
    public enum RestoreStageType
    {
        None,
        Phone,
        UsbFlashDrive,
        Files,
        UsbFlashItUp,
    }
}
