using System;

namespace Exodus.Core
{
    /// <summary>
    /// Reads the parts of the computer ID that a licence holds: the persistent random (kept in the
    /// registry) followed by the hardware ID.
    /// </summary>
    internal static class LicenseRegistryUtilities
    {
        public static byte[] PermuteBackComputerID(byte[] permutedComputerID)
        {
            return CryptoUtils.PermuteData(permutedComputerID, V4LicensingConsts.COMPUTER_ID_REVERSE_BIT_PERMUTATION);
        }

        public static byte[] GetComputerIDFromLicense(byte[] licenseData)
        {
            byte[] permuted = new byte[V4LicensingConsts.DEVICE_ID_LENGTH];
            Array.Copy(licenseData, V4LicensingConsts.DEVICE_ID_OFFSET, permuted, 0, permuted.Length);
            return PermuteBackComputerID(permuted);
        }

        public static byte[] GetPersistentRandomFromLicense(byte[] licenseData)
        {
            byte[] result = new byte[V4LicensingConsts.PERSISTENT_RANDOM_LENGTH];
            Array.Copy(GetComputerIDFromLicense(licenseData), 0, result, 0, result.Length);
            return result;
        }

        public static byte[] GetHardwareIDFromLicense(byte[] licenseData)
        {
            byte[] result = new byte[V4LicensingConsts.DEVICE_ID_LENGTH - V4LicensingConsts.PERSISTENT_RANDOM_LENGTH];
            Array.Copy(GetComputerIDFromLicense(licenseData), V4LicensingConsts.PERSISTENT_RANDOM_LENGTH, result, 0, result.Length);
            return result;
        }
    }
}
