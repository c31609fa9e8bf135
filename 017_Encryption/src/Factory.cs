/*
 * Chooses a signing algorithm from a type name, builds it from a key string and logs the chosen
 * algorithm's name.
 */
using log4net;

namespace Encryption
{
    public class Factory
    {
      private static ILog log = LogManager.GetLogger(typeof (Factory));

      public static ISignAlgorithm CreateSignAlgorithm(string type, string keystring)
      {
        ISignAlgorithm algo;

        switch (type)
        {
          case "ECE":
            algo = new ECEAlgorithm(keystring);
            break;
          case "RSA":
            algo = new RSAAlgorithm(keystring);
            break;
          // Any other type, including null, falls back to ECE.
          default:
            algo = new ECEAlgorithm(keystring);
            break;
        }

        log.InfoFormat("Created {0} sign algorithm.", algo.Name);
        return algo;
      }

    }
}
