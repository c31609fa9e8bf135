using System;

namespace Exodus.Core
{
    /// <summary>
    /// The licence or deactivation data does not have the expected format or signature.
    /// </summary>
    [Serializable]
    public class LicenseFileFormatException : Exception
    {
        public LicenseFileFormatException() : base("The license file format is invalid.")
        { }
    }

    /// <summary>
    /// The licence or deactivation data is meant for another device.
    /// </summary>
    [Serializable]
    public class LicenseDeviceIDMismatchException : Exception
    {
        public LicenseDeviceIDMismatchException() : base("The license is not intended for this device.")
        { }
    }
}
