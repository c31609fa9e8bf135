/*
 * RSA signing keeps the key string and hands the file path to SigningService. The returned bytes
 * are base64-encoded into a signature tagged "RSA".
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Validation;

namespace Encryption
{
    public class RSAAlgorithm : Validation.RSAAlgorithm, ISignAlgorithm
    {
        private string privateKey;

        public RSAAlgorithm(string keystring)
        {
            // The key is not parsed here; it reaches SigningService only when Sign runs.
            privateKey = keystring;
        }

        public virtual Validation.ISignature Sign(FileInfo file)
        {
            byte[] data = SigningService.CreateSignature(file.FullName, privateKey);
            return Validation.Factory.CreateSignature(Convert.ToBase64String(data), "RSA");
        }
    }
}
