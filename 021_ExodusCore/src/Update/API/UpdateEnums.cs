namespace Exodus.Core.Update.API
{
    /// <summary>
    /// Order in which updates take precedence
    /// </summary>
    public enum UpdatePredecence
    {
        App = 10,
        Psp = 20,
        DiagPackage = 30
    }

    /// <summary>
    /// Result of the last update check
    /// </summary>
    public enum UpdateStatus
    {
        UpdateAvailable = 0,
        UpdatesDisabled = 1,
        NoUpgradeInformation = 2,
        LatestVersion = 3,
        NoPrivileges = 4,
        UpgradeInformationRequestFailed = 5,
        LicenseHasExpired = 6
    }
}
