/*
 * Signs and verifies files with 2048-bit RSA over a SHA-1 hash of the whole file. CreateSignature
 * uses a private key the caller supplies as XML. Verification loads the public key from an
 * embedded resource, decoded as UTF-8 XML, so only signatures made with the matching private key
 * pass. The string overload decodes Base64 and then delegates to the byte overload.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Validation.Properties;

namespace Validation
{
    public static class SigningService
    {
        private const int KEY_LENGTH = 2048;
        /// <summary>
        /// 2048 bits divided by 8 gives 256 bytes, the length of one signature made with this key
        /// size.
        /// </summary>
        public const int SIGNATURE_SIZE = 256;

        public static byte[] CreateSignature(string path, string privateKey)
        {
            var rsaProvider = new RSACryptoServiceProvider(KEY_LENGTH);
            rsaProvider.FromXmlString(privateKey);

            byte[] signature;
            // FileShare.None keeps any other handle from opening the file while it is being hashed
            // and signed.
            using (var fileStream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                signature = rsaProvider.SignData(fileStream, new SHA1CryptoServiceProvider());
            }
            return signature;
        }

        internal static bool VerifySignedFile(string path, string signatureString) 
        {
            byte[] signature =  System.Convert.FromBase64String(signatureString);
            bool ret = VerifySignedFile(path, signature);
            return ret;
        }
        public static bool VerifySignedFile(string path, byte[] signature)
        {
            var rsaProvider = new RSACryptoServiceProvider(KEY_LENGTH);
            rsaProvider.FromXmlString(Encoding.UTF8.GetString(Resources.RsaPublicKey));

            SHA1 sha1 = SHA1.Create();
            byte[] hash;
            using (var fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                hash = sha1.ComputeHash(fileStream);
            }

            // The signature is checked against the hash computed above rather than the stream, so
            // the file is read only once.
            return rsaProvider.VerifyHash(hash, null, signature);
        }
    }
}
