using System.Linq;

namespace Exodus.Core
{
    internal static class V4LicensingConsts
    {
        public static readonly byte[] SUPPORTED_LICENSE_VERSIONS = { 4, 5 };

        // Layout of a licence: version, product ID, device ID source, the device ID (permuted),
        // the feature bits, the expiration date, the demo flag; the last 48 bytes are the signature.
        public const int VERSION_OFFSET = 0;
        public const int PRODUCT_ID_OFFSET = 1;
        public const int DEVICE_ID_SOURCE_OFFSET = 2;
        public const int DEVICE_ID_OFFSET = 3;
        public const int DEVICE_ID_LENGTH = 13;
        public const int PERSISTENT_RANDOM_LENGTH = 8;
        public const int FEATURES_OFFSET = DEVICE_ID_OFFSET + DEVICE_ID_LENGTH;
        public const int FEATURES_LENGTH = 16;
        public const int EXPIRATION_OFFSET = FEATURES_OFFSET + FEATURES_LENGTH;
        public const int DEMO_OFFSET = EXPIRATION_OFFSET + 4;

        // The first commit holds none of the permutation tables: identity tables stand in for them (placeholders).
        public static readonly int[] COMPUTER_ID_REVERSE_BIT_PERMUTATION = Enumerable.Range(0, DEVICE_ID_LENGTH * 8).ToArray();
        public static readonly int[] DEACTIVATION_BIT_PERMUTATION = Enumerable.Range(0, Connector.LicenseWrapper.LicenseLengthV5 * 2 * 8).ToArray();
        public static readonly int[] DEACTIVATION_REVERSE_BIT_PERMUTATION = Enumerable.Range(0, Connector.LicenseWrapper.LicenseLengthV5 * 2 * 8).ToArray();
    }
}
