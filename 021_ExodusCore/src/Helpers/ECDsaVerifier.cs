/*
 * Verifies ECDSA signatures against one public key that is embedded as PEM text. Each instance
 * parses that key once with BouncyCastle.
 */
using System.IO;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.OpenSsl;

namespace Exodus.Core.Helpers
{
    public class ECDsaVerifier
    {
        private readonly ECPublicKeyParameters _publicKey;

        public ECDsaVerifier()
        {
            const string _ecPubKeyPem =
                #region pubKeyPem (copy-paste from ECDSA_P192_key.pub.pem)

                    @"-----BEGIN PUBLIC KEY-----
MEkwEwYHKoZIzj0CAQYIKoZIzj0DAQEDMgAEdZbkVWnMreYdFqpUzbd3Z5l4Pl9A
0E77MLy3g104aQ7pUJ6uBSq5eRbB5iG4ZNft
-----END PUBLIC KEY-----"

                #endregion
                ;
                var pemReader = new PemReader(new StringReader(_ecPubKeyPem));
                _publicKey = (ECPublicKeyParameters)pemReader.ReadObject();
        }

        public bool Verify(byte[] message, byte[] signature)
        {
            // Expects r followed by s in two equal halves. Odd lengths and signatures under 32
            // bytes are rejected before any parsing.
            if (signature.Length%2 != 0 || signature.Length < 32)
            {
                return false;
            }

            // Sign value 1 reads each half as an unsigned big-endian integer. For example, a
            // 48-byte signature gives r from bytes 0–23 and s from bytes 24–47.
            var r = new BigInteger(1, signature, 0, signature.Length/2);
            var s = new BigInteger(1, signature, signature.Length/2, signature.Length/2);

            var signer = new Org.BouncyCastle.Crypto.Signers.ECDsaSigner();

            signer.Init(false, _publicKey);

            // The message bytes are used directly as the digest; nothing is hashed here.
            return signer.VerifySignature(message, r, s);
        }

    }
}
