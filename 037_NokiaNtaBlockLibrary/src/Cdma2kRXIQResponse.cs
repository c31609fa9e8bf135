using System;
using System.Collections.Generic;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Represents IQ data received by the modem for the CDMA2K RX IQ Request.
    /// </summary>
    public sealed class Cdma2kRXIQResponse : Cdma2kResponseSubBlock
    {
        /// <summary>
        /// Type of IQ selection measurement
        /// 
        /// 0 - buffer
        /// 1 - sideline
        /// 2 - primary
        /// 3 - secondary
        /// </summary>
        private IQSelect iqSelect;

        /// <summary>
        /// Complex I samples.
        /// </summary>
        private List<Int16> i_samples;

        /// <summary>
        /// Complex Q samples.
        /// </summary>
        private List<Int16> q_samples;

        /// <summary>
        /// Constructor.
        /// </summary>
        public Cdma2kRXIQResponse()
        {
        }

        /// <summary>
        /// Constructor for Cdma2kRXIQResponse.
        /// </summary>
        /// <param name="status">status code of operation</param>
        /// <param name="info">additional status information</param>
        public Cdma2kRXIQResponse(Int32 status, Int32 info)
            : base(status, info)
        {
        }

        /// <summary>
        /// Constructor for Cdma2kRXIQResponse.
        /// </summary>
        /// <param name="rfBand">Operating band</param>
        /// <param name="channel">Channel number</param>
        /// <param name="iqSelect">Buffer tha data is to be written to</param>
        /// <param name="i_samples">Complex i_samples</param>
        /// <param name="q_samples">Complex q_samples</param>
        public Cdma2kRXIQResponse(Cdma2kBand rfBand, string channel, IQSelect iqSelect,
            List<Int16> i_samples, List<Int16> q_samples)
            : base(rfBand, channel)
        {
            this.IQSelect = iqSelect;
            this.i_samples = i_samples;
            this.q_samples = q_samples;
        }

        /// <summary>
        /// Type of IQ selection measurement
        /// 
        /// 0 - buffer
        /// 1 - sideline
        /// 2 - primary
        /// 3 - secondary
        /// </summary>
        public IQSelect IQSelect
        {
            get { return iqSelect; }
            set { iqSelect = value; }
        }
  
        /// <summary>
        /// Number of IQ samples received.
        /// </summary>
        public UInt16 VectorLength
        {
            get
            {
                return (UInt16)(i_samples == null ? 0 : i_samples.Count);
            }
        }

        /// <summary>
        /// List of I sample data.
        /// </summary>
        public List<Int16> ISamples
        {
            get { return i_samples; }
            set { i_samples = value; }
        }

        /// <summary>
        /// List of Q sample data.
        /// </summary>
        public List<Int16> QSamples
        {
            get { return q_samples; }
            set { q_samples = value; }
        }

        /// <summary>
        /// Indicates type of sub block.
        /// </summary>
        public override SubBlockType SubBlockType
        {
            get
            {
                return SubBlockType.Cdma2kRXIQResponse;
            }
        }
    }
}
