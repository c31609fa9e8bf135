/*
 * Signs a file's bytes with an elliptic-curve private key read from a PEM string, using
 * BouncyCastle's ECDSA signer. The constructor parses the key once, CreateSignature turns the
 * signer's r and s values into one byte array, and Sign base64-encodes that array into a signature
 * tagged "ECE".
 */
using System;
using System.IO;
using System.Linq;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;

namespace Encryption
{
    class ECEAlgorithm : Validation.ECEAlgorithm, ISignAlgorithm
    {
        private readonly ECPrivateKeyParameters _privateKey;

        internal ECEAlgorithm(string keystring)
        {
            StringReader stringReader = new StringReader(keystring);
            PemReader pemReader = new PemReader(stringReader);
            // If the PEM text holds something other than a key pair, this cast throws.
            AsymmetricCipherKeyPair keyPair = (AsymmetricCipherKeyPair)pemReader.ReadObject();

            _privateKey = (ECPrivateKeyParameters)keyPair.Private;
        }

        public byte[] CreateSignature(byte[] bytes)
        {
            ECDsaSigner signer = new ECDsaSigner();

            signer.Init(true, _privateKey);

            BigInteger[] rs = signer.GenerateSignature(bytes);
            // BigInteger.ToByteArray gives big-endian two's complement, so a value whose top bit
            // is set gains a leading zero byte.
            byte[][] brs = { rs[0].ToByteArray(), rs[1].ToByteArray() };

            // Only when r and s differ in length is each resized to 24 bytes. A 25-byte value
            // drops its first byte, and a 23-byte value gets a zero byte in front. Any other
            // length is left as it is.
            if (brs[0].Length != brs[1].Length)
            {
                for (int i = 0; i < 2; i++)
                {
                    if (brs[i].Length == 25)
                    {
                        byte[] tempArr = brs[i];
                        brs[i] = new byte[24];
                        Buffer.BlockCopy(tempArr, 1, brs[i], 0, 24);
                    }
                    else if (brs[i].Length == 23)
                    {
                        byte[] tempArr = brs[i];
                        brs[i] = new byte[24];
                        brs[i][0] = 0;
                        Buffer.BlockCopy(tempArr, 0, brs[i], 1, 23);
                    }
                }
            }

            // The result is r followed by s.
            return brs[0].Concat(brs[1]).ToArray();
        }

        public virtual Validation.ISignature Sign(FileInfo file)
        {
            byte[] data = File.ReadAllBytes(file.FullName);
            var signature = CreateSignature(data);
            
            return Validation.Factory.CreateSignature(Convert.ToBase64String(signature), "ECE");
        }

    }
}
