using System;
using System.Collections.Generic;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Response sub-block to EmAdcRawMeasureRequest.
    /// </summary>
    public sealed class EmAdcRawMeasureResponse : ResponseSubBlock
    {
        /// <summary>
        /// List of each ADC reading info.
        /// </summary>
        private List<EmAdcReading> adcReadings = new List<EmAdcReading>();

        /// <summary>
        /// Default constructor.
        /// </summary>
        private EmAdcRawMeasureResponse()
        {
        }

        /// <summary>
        /// Constructor for EmAdcRawMeasureResponse.
        /// </summary>
        public EmAdcRawMeasureResponse(List<EmAdcReading> adcReadings)
            : base()
        {
            this.adcReadings = adcReadings;
        }

        /// <summary>
        /// Constructor for EmAdcRawMeasureResponse.
        /// </summary>
        public EmAdcRawMeasureResponse(Int32 status, Int32 info) : base(status, info)
        {
        }

        /// <summary>
        /// Indicates type of sub block.
        /// </summary>
        public override SubBlockType SubBlockType
        {
            get
            {
                return SubBlockType.EmAdcRawMeasureResponse;
            }
        }

        /// <summary>
        /// List of each ADC reading info.
        /// </summary>
        public List<EmAdcReading> AdcReadings
        {
            get { return adcReadings; }
            set { adcReadings = value; }
        }

        /// <summary>
        /// Return number of ADC measurements.
        /// </summary>
        public UInt16 NumMeasurements
        {
            get
            {
                return (UInt16)adcReadings.Count;
            }
        }

        /// <summary>
        /// Used to make a copy of the contents.
        /// </summary>
        public override object Clone()
        {
            throw new NtaBlockException("Not yet implemented");
        }

    }
}
