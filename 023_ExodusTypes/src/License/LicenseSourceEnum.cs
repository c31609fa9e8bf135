/*
 * Lists three license sources; PC and SW alias Software, and Adapter aliases Hub.
 */
namespace Exodus.Types.License
{
    public enum LicenseSourceEnum
    {
        Software,
        Dongle,
        Hub,
        PC = Software,
        SW = Software,
        Adapter = Hub,
    }
}
