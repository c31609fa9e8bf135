/*
 * Stages of a transfer; Transfer is 0, and Undefined comes last at 10, not zero.
 */
namespace Exodus.Types
{
    public enum TransferStage
    {
        Transfer,
        Backup,
        Restore,
        BackupSource,
        Capture,
        ConnectOnly,
        Restore_Stage_Filesystem,
        SetupDecided,
        TransferStage1,
        TransferStage2,
        Undefined,
    }
}
