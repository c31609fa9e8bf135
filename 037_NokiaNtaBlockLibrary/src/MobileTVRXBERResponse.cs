/*
 * Response sub-block that returns a BER figure as a raw Int16, alongside the status and info kept
 * by ResponseSubBlock.
 */
using System;
using System.ComponentModel;

namespace Nokia.NtaBlockLibrary
{
    [Serializable()]
    [TypeConverter(typeof(UISupport.PropertySorter))]
    public sealed class MobileTVRXBERResponse : ResponseSubBlock
    {
        private Int16 ber;

        public MobileTVRXBERResponse()
            : base()
        {
        }

        /// <summary>
        /// Status and info go to ResponseSubBlock, and the BER value is stored unchanged with no
        /// scaling.
        /// </summary>
        public MobileTVRXBERResponse(int status,
                                    int info,
                                    Int16 ber)
            : base(status, info)
        {
            this.BER = ber;
            return;
        }

        public override SubBlockType SubBlockType
        {
            get { return (SubBlockType.MobileTVRXBERResponse); }
        }

        public Int16 BER
        {
            get { return ber; }
            set { ber = value; }
        }
    }
}
