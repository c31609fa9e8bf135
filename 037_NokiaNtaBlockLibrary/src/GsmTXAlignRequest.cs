/*
 * GSM transmit alignment request that adds a measurement duration and a calibration bit pattern to
 * GsmSubBlock's band and channel. Binary serialization writes the base fields first, then duration
 * and configPattern. The private serialization constructor reads them back by the same keys after
 * the base constructor has restored band and channel.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Runtime.Serialization;

using Nokia.NtaBlockLibrary.UISupport;
using Nokia.NtaBlockLibrary.Utility;

namespace Nokia.NtaBlockLibrary
{
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class GsmTXAlignRequest : GsmSubBlock, ISerializable
    {
        private ushort duration = 0;

        private ushort configPattern = 0;

        public GsmTXAlignRequest() { }

        private GsmTXAlignRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.duration = info.GetUInt16("duration");
            this.configPattern = info.GetUInt16("configPattern");
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("duration", this.duration);
            info.AddValue("configPattern", this.configPattern);
        }

        private GsmTXAlignRequest(GsmBand rfBand, string channel)
            : base(rfBand, channel) { }
        
        /// <summary>
        /// Band and channel pass to GsmSubBlock, so an exception from setting the channel reaches
        /// the caller wrapped as invalid channel.
        /// </summary>
        public GsmTXAlignRequest(GsmBand rfBand, string channel,
                                 ushort duration, ushort configPattern)
            : base(rfBand, channel)
        {
            this.Duration = duration;
            this.ConfigPattern = configPattern;
        }

        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.GsmTXAlignRequest; }
        }

        /// <summary>
        /// Raw tick count, stored as given. At the 3.84 MHz clock in the description, 3840 ticks
        /// are 1 ms, so the ushort maximum of 65535 is about 17 ms.
        /// </summary>
        [PropertyOrder(3)]
        [Description("Duration for which measurement is to be made\r\n" +
                     "\nUnit of measure: Duration in 3.84 MHz clock ticks\r\n")]
        public ushort Duration
        {
            get { return this.duration; }
            set { this.duration = value; }
        }
        [PropertyOrder(4)]
        [Description("Calibration bit pattern ,vendor specified calibrations, can include self calibrations")]
        public ushort ConfigPattern
        {
            get { return this.configPattern; }
            set { this.configPattern = value; }
        }
    }
}
