namespace Exodus.Types.License
{
    public enum LicenseSourceEnum
    {
        Software,
        Dongle,
        Hub,
    }
}
