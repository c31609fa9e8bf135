/*
 * Where a package may come from; Unknown is the first, default value.
 */
namespace PackageInstaller
{
    public enum PackageSource
    {
        Unknown,
        PC,
        SDcard,
        UsbDiskDrive,
        FTP,
        Http,
    };
}
