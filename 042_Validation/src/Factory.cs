/*
 * Turns an algorithm name into an ISignAlgorithm and builds Signature objects that hold the
 * algorithm chosen this way.
 */
using log4net;

namespace Validation
{
    public class Factory
    {
        private static ILog log = LogManager.GetLogger(typeof (Factory));

        public static ISignature CreateSignature(string signature, string algoType)
        {
            return new Signature(signature, algoType);
        }
        internal static ISignAlgorithm CreateSignAlgorithm(string type)
        {
            ISignAlgorithm Out = null;
            // Only the exact, case-sensitive strings "ECE" and "RSA" are matched, and any other
            // value, including null or "rsa", gets the elliptic-curve algorithm.
            switch (type)
            {
                case "ECE":
                    Out = new ECEAlgorithm();
                    break;
                case "RSA":
                    Out = new RSAAlgorithm();
                    break;
                default:
                    Out = new ECEAlgorithm();
                    break;
            }
            log.InfoFormat("Created {0} sign algorithm.", Out.Name);
            return Out;
        }
    }
}
