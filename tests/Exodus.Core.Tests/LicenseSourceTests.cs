using Exodus.Core.Properties;
using Xunit;

namespace Exodus.Core.Tests
{
    /// <summary>
    /// The licence page's choice of licence source (019 LicenseModelController.ActivateLicense), on a PC with no
    /// dongle and no licence.
    /// </summary>
    public class LicenseSourceTests
    {
        [Fact]
        public void SwitchingToTheDongleAndBackToTheSoftwareLicence_LeavesAReadableDeviceId()
        {
            StateMachineTests.StartMachine();
            var settings = Settings.Default;
            var savedSource = settings.LicenseSource;
            var savedDeviceIdSource = settings.DeviceIDSource;
            try
            {
                LicenseHandler.ActivateDongleLicense();
                LicenseHandler.ActivateSoftwareLicense();

                Assert.False(string.IsNullOrEmpty(DeviceIdProvider.Instance.AsString));
                Assert.False(LicenseHandler.Instance.Valid());
            }
            finally
            {
                settings.LicenseSource = savedSource;
                settings.DeviceIDSource = savedDeviceIdSource;
                settings.Save();
                DeviceIdProvider.ResetInstance();
                LicenseHandler.ReloadLicense();
            }
        }
    }
}
