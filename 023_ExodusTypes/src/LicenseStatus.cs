namespace Exodus.Types
{
    public enum LicenseStatus
    {
        Missing,
        Invalid,
        Expired,
        Granted
    };
}
