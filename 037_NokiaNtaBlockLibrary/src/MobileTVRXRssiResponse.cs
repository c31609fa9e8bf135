/*
 * Response sub-block returning an RSSI value as a raw Int16, alongside the status and info kept by
 * ResponseSubBlock.
 */
using System;
using System.ComponentModel;

namespace Nokia.NtaBlockLibrary
{
    [Serializable()]
    [TypeConverter(typeof(UISupport.PropertySorter))]
    public sealed class MobileTVRXRssiResponse : ResponseSubBlock
    {
        private Int16 rssi;

        public MobileTVRXRssiResponse()
            : base()
        {
        }

        /// <summary>
        /// Status and info go to the base, and the RSSI is stored through the property unchanged.
        /// </summary>
        public MobileTVRXRssiResponse(int status,
                                    int info,
                                    Int16 rssi)
            : base(status, info)
        {
            this.Rssi = rssi;
            return;
        }

        public override SubBlockType SubBlockType
        {
            get { return (SubBlockType.MobileTVRXRssiResponse); }
        }

        public Int16 Rssi
        {
            get { return rssi; }
            set { rssi = value; }
        }
    }
}
