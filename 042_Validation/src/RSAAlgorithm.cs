/*
 * Adapts SigningService's RSA check to ISignAlgorithm by passing the file path and Base64
 * signature string straight through.
 */
using System.IO;
using log4net;

namespace Validation
{
    public class RSAAlgorithm : ISignAlgorithm
    {
        public bool Validate(FileInfo file, string singature)
        {
            // A null file throws here instead of returning false.
            return SigningService.VerifySignedFile(file.FullName, singature);
        }

        public string Version
        {
            get { return "1.0"; }
        }

        public string FormatInfo
        {
            get { return "RSA"; }
        }

        public string Name
        {
            get { return "RSA"; }
        }
    }
}
