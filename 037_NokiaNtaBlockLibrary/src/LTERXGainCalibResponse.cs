/*
 * Response to LTE receive gain calibration. It carries ushort data and optional status and info
 * through ResponseSubBlockData, and adds only its SubBlockType.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Nokia.NtaBlockLibrary.Utility;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;


namespace Nokia.NtaBlockLibrary
{
    [TypeConverter(typeof(PropertySorter))]
    public sealed class LteRXGainCalibResponse : ResponseSubBlockData
    {
        public LteRXGainCalibResponse() { }

        public LteRXGainCalibResponse(List<ushort> data)
            : base(data)
        { }

        public LteRXGainCalibResponse(int status, int info, List<ushort> data)
            : base(status, info, data)
        { }

        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.LteRXGainCalibResponse; }
        }

    }
}
