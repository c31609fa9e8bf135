using System;
using Exodus.Types;

namespace Exodus.Core
{
    /// <summary>
    /// The licence in force, as LicenseHandler.Instance hands it out.
    /// </summary>
    public interface ILicenseBase
    {
        int LicenseFileVersion { get; }

        bool Expired { get; }

        bool LicenseHashChanged { get; }

        DateTime? GetExpirationDate();

        bool Valid();

        LicenseStatusInfo GetLicenseStatusInfo();

        string[] GetListOfValidSerials();

        bool IsFeatureAvailable(Feature feature);

        void LoadLicense(byte[] licenseData, byte[] serial);
    }
}
