namespace Nokia.NtaBlockLibrary
{
    using System.Collections.Generic;

    /// <summary>
    /// Dictionary based lookup table for FTM center
    /// channel numbers. This is to be used during
    /// conversion of ARFCN or GSM_BAND_INDICATOR messages
    /// to Channel messages
    /// </summary>
    public class ChannelLookupTable : Dictionary<string, int>
    {
        /// <summary>
        /// Adds a dictionary entry based on GSM band and ARFCN number
        /// </summary>
        /// <param name="band">The GSM band to use for lookup composition</param>
        /// <param name="channelName">The channel name (e.g. TCH_LOW)</param>
        /// <param name="channelNumber">The channel number represented by name and band (e.g. 987)</param>
        public void Add(GsmBand band, string channelName, int channelNumber)
        {
            this.Add(band.ToString() + "_" + channelName, channelNumber);
        }

        /// <summary>
        /// Adds a dictionary entry based on WCDMA band and channel number
        /// </summary>
        /// <param name="band">The WCDMA band to use for lookup composition</param>
        /// <param name="channelName">The channel name (e.g. TCH_LOW)</param>
        /// <param name="channelNumber">The channel number represented by name and band (e.g. 987)</param>
        public void Add(WcdmaBand band, string channelName, int channelNumber)
        {
            this.Add(band.ToString() + "_" + channelName, channelNumber);
        }

        /// <summary>
        /// Adds a dictionary entry based on TD-SCDMA band and channel number
        /// </summary>
        /// <param name="band">The TD-SCDMA band to use for lookup composition</param>
        /// <param name="channelName">The channel name (e.g. TCH_LOW)</param>
        /// <param name="channelNumber">The channel number represented by name and band (e.g. 987)</param>
        public void Add(TdScdmaBand band, string channelName, int channelNumber)
        {
            this.Add(band.ToString() + "_" + channelName, channelNumber);
        }

    }
}
