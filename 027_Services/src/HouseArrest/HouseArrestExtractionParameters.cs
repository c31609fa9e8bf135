using System.Collections.Generic;
using Services.Interface;

namespace Services.HouseArrest
{
    public class HouseArrestExtractionParameters : IExtractionParameters
    {
        public HouseArrestExtractionParameters()
        {
            Bundles = new List<string>();
        }

        public HouseArrestExtractionParameters(IEnumerable<string> bundles, bool excludeAppFolder)
        {
            Bundles = new List<string>(bundles);
            ExcludeAppFolder = excludeAppFolder;
        }

        /// <summary>
        /// Bundle identifiers of the applications whose containers are extracted.
        /// </summary>
        public IList<string> Bundles { get; private set; }

        /// <summary>
        /// Leaves the application bundle (*.app) out.
        /// </summary>
        public bool ExcludeAppFolder { get; set; }
    }
}
