namespace Exodus.Types
{
    /// <summary>
    /// The keys of the transfer engine's statistics: a value is looked up by three of them
    /// (for example Operation / WRITE_RESULT / STATUS, or a content type / phase / STATUS).
    /// </summary>
    public enum StatIndex
    {
        Operation,
        Operation_TargetPhone,
        Operation_TargetPhone_Session_StartTime,
        READ_RESULT,
        WRITE_RESULT,
        STATUS,
        IS_AVAIL,
        NO_AVAIL,
        DEV_IS_OK_ERR,
        SD_CARD,
        INTERNAL,
        DCIM,
        TELECOM,
        SYSTEM,
        SERIAL,
        SETTINGS,
        APP_USR,
        FILE,
        FLASH,
        EFS,
        NVRAM,
        InstallStatus,
        InstallContentStartTime,
        InstallContentEndTime
    }

    /// <summary>
    /// A STATUS statistic's value: "0" none (nothing done or failed), "1" done, "2" not available.
    /// </summary>
    public enum StatStatus
    {
        None = 0,
        OK = 1,
        NotAvailable = 2
    }

    /// <summary>
    /// Why a transfer failed, as the engine's statistics give it; None when it did not fail.
    /// </summary>
    public enum StatTransferFail
    {
        None = 0
    }

    /// <summary>
    /// Which memory the phonebook statistics refer to.
    /// </summary>
    public enum StatPhonebookMemory
    {
    }

    /// <summary>
    /// The transaction type written as TransactionTypeID into a reporting record.
    /// </summary>
    public enum StatTransactionType
    {
        DeleteData,
        Buyback
    }
}
