namespace Exodus.Types
{
    /// <summary>
    /// The keys and buttons a user can answer a message with.
    /// </summary>
    public enum VirtualKey
    {
        Cancel,
        Continue,
        DiagnosticsRetry,
        DiagnosticsSkip,
        Escape,
        K_EXTRA_BUTTON1,
        K_EXTRA_BUTTON2,
        NullInput,
        Ok,
        PairingSuccess,
        PreviousPage,
        SoftNo,
        SoftYes,
        VK_NO,
        VK_YES,
    }
}
