/*
 * Checks an ECDSA signature over a file's raw bytes against a fixed elliptic-curve public key,
 * which is read from PEM text when the object is built. Validate reads the whole file and decodes
 * the Base64 signature. It splits the signature into equal halves r and s and hands them to
 * BouncyCastle's ECDsaSigner with the file bytes as the message. A missing file or a wrongly sized
 * signature returns false, while other exceptions are logged and rethrown to the caller.
 */
using System;
using System.IO;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;
using log4net;

namespace Validation
{
    public class ECEAlgorithm : ISignAlgorithm
    {
        /// <summary>
        /// Loaded once per instance in the constructor, and every Validate call checks against this
        /// same key.
        /// </summary>
        private readonly ECPublicKeyParameters _publicKey;

        public ECEAlgorithm()
        {
            var pemReader = new PemReader(
                new StringReader("-----BEGIN PUBLIC KEY-----\n" +
                                 "MEkwEwYHKoZIzj0CAQYIKoZIzj0DAQEDMgAEfO9cwoQqf7TlRpTaHKBZyrJknkpuiPhN0thP6OkoJat7SaMOvKQcFB5D5IjIlUtE\n" +
                                 "-----END PUBLIC KEY-----"));
            // The cast throws if the PEM text yields anything other than an EC public key.
            _publicKey = (ECPublicKeyParameters) pemReader.ReadObject();
        }
	    public bool Validate(FileInfo file, string _singature)
	    {
		    _log.Info("Validate: starting ...");
		    bool Out = false;
		    try {

			    if (file == null || !File.Exists(file.FullName))
				    return false;

			    _log.InfoFormat("Validate: after file == null || !File.Exists(file.FullName={0})", file.FullName);
				    
			    byte[] data = File.ReadAllBytes(file.FullName);
			    _log.Info("Validate: after File.ReadAllBytes(file.FullName)");

			    byte[] signature = Convert.FromBase64String(_singature);
			    _log.Info("Validate: after Convert.FromBase64String(_singature)");

			    // The length must be even so r and s get equal halves, and at least 32 bytes; for
			    // example, 64 bytes give r from bytes 0–31 and s from bytes 32–63.
			    if (signature.Length % 2 != 0 || signature.Length < 32)
				    return false;
			    _log.Info("Validate: after if (signature.Length % 2 != 0 || signature.Length < 32)");

			    Org.BouncyCastle.Math.BigInteger r = null, s = null;
			    Org.BouncyCastle.Crypto.Signers.ECDsaSigner verifier = new Org.BouncyCastle.Crypto.Signers.ECDsaSigner();

			    // The leading 1 makes each half a positive big-endian integer, so a high first
			    // byte is not read as a sign.
			    r = new Org.BouncyCastle.Math.BigInteger(1, signature, 0, signature.Length/2);
			    s = new Org.BouncyCastle.Math.BigInteger(1, signature, signature.Length/2, signature.Length/2);

			    verifier.Init(false, _publicKey);
			    _log.Info("Validate: after verifier.Init(false, _publicKey))");


			    Out = verifier.VerifySignature(data, r, s);

			    data = null;

		    }
		    catch ( Exception exc) {
				
			    _log.InfoFormat("Validate: fails with exc: {0}", exc.ToString());
			    throw exc;
		    };

		    _log.Info("Validate: succeed.");
		    GC.Collect();
		    return Out;
	    }

	    public string Version
        {
            get { return "1.0"; }
        }

        public string FormatInfo
        {
            get { return "Elliptic Curves Encriptions"; }
        }

        public string Name
        {
            get { return "ECE"; }
        }

	    private static ILog _log = LogManager.GetLogger(typeof (ECEAlgorithm));


    }
}
