namespace Exodus.Types
{
    /// <summary>
    /// How a phone model takes applications uploaded to it.
    /// </summary>
    public enum AppUploadSupportType
    {
        None,
    }
}
