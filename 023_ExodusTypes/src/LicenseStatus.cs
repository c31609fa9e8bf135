namespace Exodus.Types
{
    public enum LicenseStatus
    {
        Missing,
        Invalid,
        Expired,
        Granted,
        DeviceIsNotLicensed,
        Full,
        InvalidLicense,
        LicenseInvalid,
        LicenseNotFound,
        License_Expired,
        License_Usable,
        Licensed,
        NoLicenseFound,
        Ok,
        Valid,
    };
}
