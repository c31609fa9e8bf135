using System.Collections.Generic;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    ///<summary>
    ///A list of frequency-attenuation-pattern tuples for CDMA2k.
    ///<para>
    ///This sub-block defines the CDMA2k channels and settings that are to be 
    ///configured and calibrated (DVGA and board RF loss) at the specified power level.
    ///</para>
    ///<para>
    ///The modem LNA switch shall be set to 15 in calibrated mode.
    ///If the modem LNA switch is being operated in the hardware calibrated mode, and hardware calibrated LNA switch 
    ///points cannot be configured to the value in the request (15) , then the modem shall respond with STSLNAPointReject.
    ///</para>
    ///A device capable of CDMA2000 1xEV-DO Revision A may support multiple RF carriers.
    ///If the device operates with more than one RF carriers the modem shall use antenna common path for all RF carriers.
    ///</summary>
    [TypeConverter(typeof(PropertySorter))]
    public sealed class Cdma2kRXGainCalibRequest : Cdma2kSubBlockPoints
    {
        public Cdma2kRXGainCalibRequest()
        {
        }

        public Cdma2kRXGainCalibRequest(List<Cdma2kRXPoint> points)
            : base(points)
        {
        }

        /// <summary>
        /// Indicates type of sub block.
        /// </summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get
            {
                return SubBlockType.Cdma2kRXGainCalibRequest;
            }
        }
    }
}
