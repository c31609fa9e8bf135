using System.Linq;
using Exodus.Types;

namespace Exodus.Core
{
    /// <summary>
    /// The features that a licence with the Chinex feature opens in the ZalvetorChinex application:
    /// the extraction features.
    /// </summary>
    internal class ChinexOverride
    {
        private static readonly ChinexOverride _instance = new ChinexOverride();

        public static ChinexOverride Instance { get { return _instance; } }

        public bool IsFeature(Feature feature)
        {
            return FeaturesUtilities.UFEDFeatures.Contains(feature);
        }
    }
}
