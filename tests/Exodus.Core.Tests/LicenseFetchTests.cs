using Xunit;

namespace Exodus.Core.Tests
{
    /// <summary>
    /// Fetching a licence from a USB drive, as the licence page of the main program asks for it: the page tells
    /// the user why nothing was taken by the exception's type. The program has started first.
    /// </summary>
    public class LicenseFetchTests
    {
        [Fact]
        public void FromUsbDrive_WithNoLicenseFileOnAnyDrive_ThrowsLicenseMissing()
        {
            StateMachineTests.StartMachine();

            Assert.Throws<LicenseMissingException>(() => LicenseHandler.GetLicenseFromUSBDrive());
        }
    }
}
