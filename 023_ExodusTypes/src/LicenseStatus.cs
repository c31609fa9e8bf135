/*
 * Missing is the zero default. Aliases share numbers, so ToString on Granted may give any of its
 * six names; compare values, not text.
 */
namespace Exodus.Types
{
    public enum LicenseStatus
    {
        Missing,
        Invalid,
        Expired,
        Granted,
        DeviceIsNotLicensed,

        // The names the callers read for the same states.
        Full = Granted,
        License_Usable = Granted,
        Licensed = Granted,
        Ok = Granted,
        Valid = Granted,
        InvalidLicense = Invalid,
        LicenseInvalid = Invalid,
        LicenseNotFound = Missing,
        NoLicenseFound = Missing,
        License_Expired = Expired,
    };
}
