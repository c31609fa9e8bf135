/*
 * Provides file helpers and a SHA-512 check for license and deactivation data. The check treats
 * the last 64 bytes of a buffer as a SHA-512 digest of the bytes before them, with "VENDOR"
 * prepended and "DA" appended before hashing.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;

namespace Exodus.Core
{
    static class LicenseServiceHelper
    {
        /// <summary>
        /// FileInfo.Length throws when the file does not exist, so a missing file does not simply
        /// return false.
        /// </summary>
        internal static bool VerifyFileLength(string fileName, int expectedLength)
        {
            FileInfo info = new FileInfo(fileName);
            return (info.Length == expectedLength);
        }

        internal static byte[] ReadFile(string fileName)
        {
            using (BinaryReader br = new BinaryReader(File.OpenRead(fileName)))
            {
                // Convert.ToInt32 throws OverflowException for files larger than int.MaxValue
                // bytes.
                int length = Convert.ToInt32(br.BaseStream.Length);
                return br.ReadBytes(length);
            }
        }

        /// <summary>
        /// For a 112-byte buffer, bytes 0 to 47 are hashed and compared with bytes 48 to 111. A
        /// buffer shorter than 64 bytes gives a negative array size and throws.
        /// </summary>
        internal static bool VerifyValidSHA512Ending(byte[] data)
        {
            byte[] dataToHash = new byte[data.Length - 64];
            Array.Copy(data, 0, dataToHash, 0, dataToHash.Length);
            byte[] sha512 = CreateDeactivationSHA512(dataToHash);
            if (sha512 == null)
            {
                return false;
            }
            for (int i = 0; i < 64; i++)
            {
                if (data[data.Length - 64 + i] != sha512[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// For 100 input bytes, it hashes a 108-byte array: 6 prefix bytes, then the data, then 2
        /// postfix bytes. The result is always 64 bytes.
        /// </summary>
        internal static byte[] CreateDeactivationSHA512(byte[] data)
        {
            byte[] prefix = System.Text.Encoding.UTF8.GetBytes("VENDOR");
            byte[] postfix = System.Text.Encoding.UTF8.GetBytes("DA");
            byte[] dataToHash = new byte[data.Length + prefix.Length + postfix.Length];
            Array.Copy(prefix, 0, dataToHash, 0, prefix.Length);
            Array.Copy(data, 0, dataToHash, prefix.Length, data.Length);
            Array.Copy(postfix, 0, dataToHash, prefix.Length + data.Length, postfix.Length);
            SHA512 sha512 = SHA512.Create();
            return sha512.ComputeHash(dataToHash);
        }
    }
}
