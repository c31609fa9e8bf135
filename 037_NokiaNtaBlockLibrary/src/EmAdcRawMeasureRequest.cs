using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Request for parallel ADC channel measurements.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class EmAdcRawMeasureRequest : SubBlock, ISerializable
    {
        /// <summary>
        /// State of the charger
        /// 
        /// None = 0x00
        /// ChargingOff = 0x01
        /// DynamoChargingOn = 0x02
        /// USBLowPowerState = 0x03
        /// USBHighPowerState = 0x04
        /// USBUnlimitedPowerState = 0x05
        /// </summary>
        [NonSerialized]
        private EmChargeMode chargeMode;
        /// <summary>
        /// Time available for execution [ms]
        /// 
        /// Range [0; 65535] ms
        /// </summary>
        private ushort time;

        /// <summary>
        /// List of measurements requested
        /// </summary>
        private List<EmAdcChannelReading> adcChannelReadings;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public EmAdcRawMeasureRequest()
        {
            this.adcChannelReadings = new List<EmAdcChannelReading>();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="chargeMode">State of the charger</param>
        /// <param name="time">Measurement interval maximum duration [ms]</param>
        /// <param name="adcReadings">adcReading</param>
        public EmAdcRawMeasureRequest(EmChargeMode chargeMode, ushort time, List<EmAdcChannelReading> adcReadings)
        {
            this.ChargeMode = chargeMode;
            this.Time = time;
            this.adcChannelReadings = adcReadings;
        }

        /// <summary>
        /// Indicates type of sub block.
        /// </summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get
            {
                return SubBlockType.EmAdcRawMeasureRequest;
            }
        }

        /// <summary>
        /// State of the charger
        /// 
        /// None = 0x00
        /// ChargingOff = 0x01
        /// DynamoChargingOn = 0x02
        /// USBLowPowerState = 0x03
        /// USBHighPowerState = 0x04
        /// USBUnlimitedPowerState = 0x05
        /// </summary>
        [PropertyOrder(1)]
        [Description("State of the charger\r\n\nNone = 0x00\r\nChargingOff = 0x01\r\nDynamoChargingOn = 0x02\r\nUSBLowPowerState = 0x03\r\nUSBHighPowerState = 0x04\r\nUSBUnlimitedPowerState = 0x05")]
        public EmChargeMode ChargeMode
        {
            get
            {
                return chargeMode;
            }
            set
            {
                chargeMode = value;
            }
        }

        /// <summary>
        /// Time available for execution [ms]
        /// 
        /// Range [0; 65535] ms
        /// </summary>
        [PropertyOrder(2)]
        [Description("Time available for execution [ms]\r\n\nRange [0; 65535] ms\r\n")]
        public ushort Time
        {
            get
            {
                return time;
            }
            set
            {
                time = value;
            }
        }

        /// <summary>
        /// Number of ADC channels to measure in parallel
        /// </summary>
        [PropertyOrder(3)]
        [Description("Number of ADC channels measuring")]
        public ushort NumOfAdcChannels
        {
            get
            {
                return (ushort)adcChannelReadings.Count;
            }
        }

        /// <summary>
        /// List of measurements requested.
        /// </summary>
        [PropertyOrder(4)]
        [Description("List of measurements requested")]
        public List<EmAdcChannelReading> AdcChannelReadings
        {
            get { return adcChannelReadings; }
            set { adcChannelReadings = value; }
        }

        /// <table border="1" cellspacing="0" cellpadding="3" width="100%" bgcolor="#FFC000">
        /// <tr><td valign="top">
        /// <P>
        /// <U><B>Notes to Implementers of Custom Serialization</B></U>
        /// </P>
        /// <P>
        /// If you are implementing custom serialization for
        /// your <see cref="T:System.Runtime.Serialization.ISerializable"/> objects, 
        /// make sure to always call your base class's 
        /// <see cref="M:GetObjectData"/> method.  Not doing so could result in 
        /// data loss during deserialization.
        /// </P>
        /// </td></tr></table>

        /// <summary>
        /// This member overrides <see cref="M:ISerializable.GetObjectData"/>.
        /// </summary>
        /// 
        /// <param name="info">
        /// A <see cref="T:SerializationInfo"/> that contains the data required
        /// to serialize your object.
        /// </param>
        /// <param name="context">
        /// A <see cref="T:StreamingContext"/> that indicates where the serialized stream is stored.
        /// </param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("chargeMode", this.chargeMode);
            info.AddValue("time", this.time);
            info.AddValue("adcReadingsListSizeSerialized", this.adcChannelReadings.Count, typeof(uint));
            int i=0;
            foreach (EmAdcChannelReading chanReading in adcChannelReadings)
            {
                info.AddValue("adcChannelReading" + i.ToString(), chanReading, typeof(EmAdcChannelReading));
                ++i;
            }
        }
        
        /// <table border="1" cellspacing="0" cellpadding="3" width="100%" bgcolor="#FFC000">
        /// <tr><td valign="top">
        /// <P>
        /// <U><B>Notes to Implementers of Custom Serialization</B></U>
        /// </P>
        /// <P>
        /// If you are implementing custom serialization for
        /// your <see cref="T:System.Runtime.Serialization.ISerializable"/> objects, 
        /// make sure to always call your base class's 
        /// <see cref="M:GetObjectData"/> method.  Not doing so could result in 
        /// data loss during deserialization.
        /// </P>
        /// </td></tr></table>
        
        /// <summary>
        /// Constructor for deserializing this object.
        /// </summary>
        /// <param name="info">
        /// A <see cref="T:SerializationInfo"/> that contains the data required
        /// to deserialize this object.
        /// </param>
        /// <param name="context">
        /// A <see cref="T:StreamingContext"/> that indicates where the serialized stream is stored.
        /// </param>
        private EmAdcRawMeasureRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.chargeMode = (EmChargeMode)info.GetValue("chargeMode", typeof(EmChargeMode));
            this.time = info.GetUInt16("time");
            uint adcChanReadingsListSize = info.GetUInt32("adcReadingsListSizeSerialized");
            adcChannelReadings = new List<EmAdcChannelReading>();
            for (int i = 0; i < adcChanReadingsListSize; ++i)
            {
                EmAdcChannelReading chanReading = (EmAdcChannelReading)info.GetValue("adcChannelReading" + i.ToString(), typeof(EmAdcChannelReading));
                this.AdcChannelReadings.Add(chanReading);
            }
        }
    }
}
