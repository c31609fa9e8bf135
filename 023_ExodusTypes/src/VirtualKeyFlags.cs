namespace Exodus.Types
{
    /// <summary>
    /// The keys a text-entry prompt of the engine (GetUserText) starts or ends with: the prompt is
    /// opened with the key the user may leave it by (KEY_ESCAPE: no cancel button) and reports the
    /// key that closed it.
    /// </summary>
    public enum VirtualKeyFlags
    {
        None = 0,
        KEY_RETURN,
        KEY_ESCAPE,
        // The name that the prefix page reads for the text prompt's cancel (KEY_ESCAPE).
        KEY_CANCEL = KEY_ESCAPE,
        VIRTUAL_KEY_OK,
        VIRTUAL_KEY_CANCEL,
    }
}
