/*
 * Checks license blobs against an EC public key loaded once from the ecpubkey resource, and checks
 * the version held in the first byte. It also permutes deactivation bytes through CryptoUtils
 * using permutation tables from V4LicensingConsts. All methods share one static ECDsaSigner, which
 * is initialised only for verification.
 */
using System;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Math;
using System.IO;
using System.Security.Cryptography;
using Exodus.Core.Properties;

namespace Exodus.Core
{
    internal static class V4Licensing
    {
        private static readonly ECDsaSigner _verifier;

        static V4Licensing()
        {
            _verifier = new ECDsaSigner();
            // The PEM object is cast to ECPublicKeyParameters, so a resource holding any other key
            // type makes the static constructor throw.
            ECPublicKeyParameters pubKey = (ECPublicKeyParameters)new PemReader(new StringReader(Resources.ecpubkey)).ReadObject();
            _verifier.Init(false, pubKey);
        }

        /// <summary>
        /// Treats the last 48 bytes as the signature and everything before it as the signed part.
        /// For a 200-byte blob, bytes 0 to 151 are verified. r comes from bytes 152 to 175 and s
        /// from bytes 176 to 199, both read as unsigned big-endian numbers. When the first byte is
        /// 5, the SHA-1 digest of the signed part is verified; otherwise the raw bytes are passed
        /// to the signer as the message.
        /// </summary>
        internal static bool VerifySignature(byte[] rawData)
        {
            byte[] data = new byte[rawData.Length - 48];  //verify w/o the 48 byte signature
            Array.Copy(rawData, 0, data, 0, data.Length);
            if (rawData[0] == 5)
            {
                data = SHA1.Create().ComputeHash(data);
            }
            byte[] signature = new byte[48];
            Array.Copy(rawData, rawData.Length - 48, signature, 0, signature.Length);
            BigInteger r = new BigInteger(1, signature, 0, signature.Length / 2);
            BigInteger s = new BigInteger(1, signature, signature.Length / 2, signature.Length / 2);
            return _verifier.VerifySignature(data, r, s);
        }

        /// <summary>
        /// The version is the first byte alone, so an empty array throws IndexOutOfRangeException.
        /// </summary>
        internal static bool VerifyLicenseVersion(byte[] rawData)
        {
            foreach (byte validVersion in V4LicensingConsts.SUPPORTED_LICENSE_VERSIONS)
            {
                if (rawData[0] == validVersion)
                {
                    return true;
                }
            }
            return false;
        }

        internal static byte[] PermuteDeactivationBytes(byte[] licenseBytes)
        {
            return CryptoUtils.PermuteData(licenseBytes, V4LicensingConsts.DEACTIVATION_BIT_PERMUTATION);
        }

        /// <summary>
        /// Passes the data through DEACTIVATION_REVERSE_BIT_PERMUTATION, the table paired by name
        /// with the one used in PermuteDeactivationBytes.
        /// </summary>
        internal static byte[] PermuteBackDeactivationBytes(byte[] permutedLicenseBytes)
        {
            return CryptoUtils.PermuteData(permutedLicenseBytes, V4LicensingConsts.DEACTIVATION_REVERSE_BIT_PERMUTATION);

        }
    }
}
