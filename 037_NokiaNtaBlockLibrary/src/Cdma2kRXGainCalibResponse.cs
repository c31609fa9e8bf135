using System;
using System.Collections.Generic;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Response sub-block to the CDMA2k RX gain calibration request,
    /// holding the DVGA value of each measured point.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public sealed class Cdma2kRXGainCalibResponse : ResponseSubBlockData
    {
        /// <summary>
        /// Default contructor.
        /// </summary>
        public Cdma2kRXGainCalibResponse()
        {
        }

        /// <summary>
        /// Contructor.
        /// </summary>
        /// <param name="data">List of DVGA values. Index of the item of DAC values corresponds with measured point</param>
        public Cdma2kRXGainCalibResponse(List<UInt16> data)
            : base(data)
        {
        }

        /// <summary>
        /// Contructor.
        /// </summary>
        /// <param name="status">Response status, status of the SubBlock </param>
        /// <param name="info">Response information, Additional information</param>
        /// <param name="data">List of DVGA values. Index of the item of DAC values corresponds with measured point</param>
        public Cdma2kRXGainCalibResponse(Int32 status, Int32 info, List<UInt16> data)
               : base(status, info, data)
        {
        }

    

        /// <summary>
        /// Indicates type of sub block.
        /// </summary>
        public override SubBlockType SubBlockType
        {
            get
            {
                return SubBlockType.Cdma2kRXGainCalibResponse;
            }
        }


    }
}
