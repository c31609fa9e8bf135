namespace Exodus.Types
{
    public enum TransferStage
    {
        Transfer,
        Backup,
        Restore
    }
}
