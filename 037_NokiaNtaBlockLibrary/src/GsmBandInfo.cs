namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Country-specific GSM band support.
    /// Unlike other radio technologies, GSM has country-specific
    /// band support. Therefore the methods that set GSM band
    /// will need this information.
    /// </summary>
    public class GsmBandInfo
    {
        private GsmBand lowBand;
        private GsmBand highBand;
        private GsmBandCountry bandCountry;

        public GsmBand LowBand
        {
            get { return lowBand; }
            set { lowBand = value; }
        }
        public GsmBand HighBand
        {
            get { return highBand; }
            set { highBand = value; }
        }
        public GsmBandCountry BandCountry
        {
            get { return bandCountry; }
            set { bandCountry = value; }
        }

        /// <summary>
        /// Constructor that sets default GSM bands for selected country.
        /// </summary>
        /// <param name="bandCountry">Band country</param>
        public GsmBandInfo(GsmBandCountry bandCountry)
        {
            BandCountry = bandCountry;
            if (bandCountry == GsmBandCountry.Default)
            {
                LowBand = GsmBand.GSM900;
                HighBand = GsmBand.GSM1800;
            }
            else if (bandCountry == GsmBandCountry.US)
            {
                LowBand = GsmBand.GSM850;
                HighBand = GsmBand.GSM1900;
            }
        }
    }
}
