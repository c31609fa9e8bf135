/*
 * Request for LTE receive gain calibration. It carries a list of LteRXPoint entries through
 * LteSubBlockPoints and adds only its SubBlockType.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Nokia.NtaBlockLibrary.Utility;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;


namespace Nokia.NtaBlockLibrary
{
    [TypeConverter(typeof(PropertySorter))]
    public sealed class LteRXGainCalibRequest : LteSubBlockPoints
    {
        public LteRXGainCalibRequest()
        { }

        public LteRXGainCalibRequest(List<LteRXPoint> points)
            : base(points)
        { }

        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.LteRXGainCalibRequest; }
        }
    }
}
