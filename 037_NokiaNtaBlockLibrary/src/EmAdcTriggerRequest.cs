using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Request sub-block for to set up ADC trigger level.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class EmAdcTriggerRequest : SubBlock, ISerializable
    {
        /// <summary>
        /// EM Logical Channel (VBAT, ...).
        /// 
        /// None  = 0x00
        /// VBAT = 0x01
        /// VCHAR = 0x02
        /// ICHAR = 0x03
        /// BSI = 0x04
        /// BTEMP = 0x05
        /// PATEMP = 0x09
        /// IBAT = 0x0e
        /// VBACK = 0x13
        /// VBUS = 0x19
        /// VendorCh0 = 0xc0
        /// VendorCh1 = 0xc1
        /// VendorCh2 = 0xc2
        /// VendorCh3 = 0xc3
        /// VendorCh4 = 0xc4
        /// VendorCh5 = 0xc5
        /// VendorCh6 = 0xc6
        /// VendorCh7 = 0xc7
        /// VendorCh8 = 0xc8
        /// VendorCh9 = 0xc9
        /// VendorCh10 = 0xca
        /// VendorCh11 = 0xcb
        /// VendorCh12 = 0xcc
        /// VendorCh13 = 0xcd
        /// VendorCh14 = 0xce
        /// VendorCh15 = 0xcf
        /// MainCal = 0xfe
        /// </summary>
        [NonSerialized]
        private EmAdcLogicalChannel logicalChannel;

        /// <summary>
        /// State of the charger.
        /// 
        /// None = 0x00
        /// ChargingOff = 0x01
        /// DynamoChargingOn = 0x02
        /// USBLowPowerState = 0x03
        /// USBHighPowerState = 0x04
        /// USBUnlimitedPowerState = 0x05
        /// </summary>
        private EmChargeMode chargeMode;

        /// <summary>
        /// TriggerLevel of the selected channel.
        /// 
        /// Absolute values indicates magnitude.
        /// Polarity indicates low to high (positive), or high to low (negative) triggering.
        /// Interpreted values depends on channel type,
        /// Voltage [V] range [-32.767, 32.768] V, resolution 1mV/bit
        /// Resistance [ohm] range [-3.2767, 3.2768] Mohm, resolution 100ohm/bit
        /// Current [A] range [-32.767, 32.768] A, resolution 1mA/bit
        /// Temperature [K] range [-32767, 32768] K, resolution 1K/bit
        /// </summary>
        private Int32 triggerLevel;

        /// <summary>
        /// Timeout [ms]
        /// 
        /// Range [0; 65535] ms
        /// </summary>
        private UInt16 timeout;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public EmAdcTriggerRequest()
        {
        }

        private EmAdcTriggerRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.logicalChannel = (EmAdcLogicalChannel)info.GetValue("logicalChannel", typeof(EmAdcLogicalChannel));
            this.chargeMode = (EmChargeMode)info.GetValue("chargeMode", typeof(EmChargeMode));
            this.triggerLevel = info.GetInt32("triggerLevel");
            this.timeout = info.GetUInt16("timeout");
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("logicalChannel", this.logicalChannel);
            info.AddValue("chargeMode", this.chargeMode);
            info.AddValue("triggerLevel", this.triggerLevel);
            info.AddValue("timeout", this.timeout);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="logicalChannel">logicalChannel</param>
        /// <param name="chargeMode">EM charger state</param>
        /// <param name="triggerLevel">Trigger Level</param>
        /// <param name="timeout">Max allowed time to reach trigger level[ms]</param>
        public EmAdcTriggerRequest(EmAdcLogicalChannel logicalChannel, EmChargeMode chargeMode,
            Int32 triggerLevel, UInt16 timeout)
        {
            this.LogicalChannel = logicalChannel;
            this.ChargeMode = chargeMode;
            this.TriggerLevel = triggerLevel;
            this.Timeout = timeout;
        }

        /// <summary>
        /// Indicates type of sub block.
        /// </summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get
            {
                return SubBlockType.EmAdcTriggerRequest;
            }
        }

        /// <summary>
        /// EM Logical Channel
        /// 
        /// None = 0x00
        /// VBAT = 0x01
        /// VCHAR = 0x02
        /// ICHAR = 0x03
        /// BSI = 0x04
        /// BTEMP = 0x05
        /// PATEMP = 0x09
        /// IBAT = 0x0e
        /// VBACK = 0x13
        /// VBUS = 0x19
        /// VendorCh0 = 0xc0
        /// VendorCh1 = 0xc1
        /// VendorCh2 = 0xc2
        /// VendorCh3 = 0xc3
        /// VendorCh4 = 0xc4
        /// VendorCh5 = 0xc5
        /// VendorCh6 = 0xc6
        /// VendorCh7 = 0xc7
        /// VendorCh8 = 0xc8
        /// VendorCh9 = 0xc9
        /// VendorCh10 = 0xca
        /// VendorCh11 = 0xcb
        /// VendorCh12 = 0xcc
        /// VendorCh13 = 0xcd
        /// VendorCh14 = 0xce
        /// VendorCh15 = 0xcf
        /// MainCal = 0xfe
        /// </summary>
        [PropertyOrder(1)]
        [Description("Logical channel ID of EM logical line\r\n\nNone = 0x00\r\nVBAT = 0x01\r\nVCHAR = 0x02\r\nICHAR = 0x03\r\nBSI = 0x04\r\nBTEMP = 0x05\r\nPATEMP = 0x09\r\nIBAT = 0x0e\r\nVBACK = 0x13\r\nVBUS = 0x19\r\nVendorCh0 = 0xc0\r\nVendorCh1 = 0xc1\r\nVendorCh2 = 0xc2\r\nVendorCh3 = 0xc3\r\nVendorCh4 = 0xc4\r\nVendorCh5 = 0xc5\r\nVendorCh6 = 0xc6\r\nVendorCh7 = 0xc7\r\nVendorCh8 = 0xc8\r\nVendorCh9 = 0xc9\r\nVendorCh10 = 0xca\r\nVendorCh11 = 0xcb\r\nVendorCh12 = 0xcc\r\nVendorCh13 = 0xcd\r\nVendorCh14 = 0xce\r\nVendorCh15 = 0xcf\r\nMainCal = 0xfe")]
        public EmAdcLogicalChannel LogicalChannel
        {
            get
            {
                return logicalChannel;
            }
            set
            {
                logicalChannel = value;
            }
        }


        /// <summary>
        /// State of the charger.
        /// 
        /// None = 0x00
        /// ChargingOff = 0x01
        /// DynamoChargingOn = 0x02
        /// USBLowPowerState = 0x03
        /// USBHighPowerState = 0x04
        /// USBUnlimitedPowerState = 0x05
        /// </summary>
        [Description("State of the charger\r\n\nNone = 0x00\r\nChargingOff = 0x01\r\nDynamoChargingOn = 0x02\r\nUSBLowPowerState = 0x03\r\nUSBHighPowerState = 0x04\r\nUSBUnlimitedPowerState = 0x05")]
        [PropertyOrder(2)]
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
        /// TriggerLevel of the selected channel.
        /// 
        /// Absolute values indicates magnitude.
        /// Polarity indicates low to high (positive), or high to low (negative) triggering.
        /// Interpreted values depends on channel type,
        /// Voltage [V] range [-32.767, 32.768] V, resolution 1mV/bit
        /// Resistance [ohm] range [-3.2767, 3.2768] Mohm, resolution 100ohm/bit
        /// Current [A] range [-32.767, 32.768] A, resolution 1mA/bit
        /// Temperature [K] range [-32767, 32768] K, resolution 1K/bit
        /// </summary>
        [PropertyOrder(3)]
        [Description("Trigger level of the selected channel\r\n\nAbsolute values indicates magnitude.\r\nPolarity indicates low to high (positive), or high to low (negative) triggering.\r\nInterpreted values depends on channel type,\r\nVoltage [V] range [-32.767, 32.768] V, resolution 1mV/bit\r\nResistance [ohm] range [-3.2767, 3.2768] Mohm, resolution 100ohm/bit\r\nCurrent [A] range [-32.767, 32.768] A, resolution 1mA/bit\r\nTemperature [K] range [-32767, 32768] K, resolution 1K/bit")]
        public Int32 TriggerLevel
        {
            get
            {
                return triggerLevel;
            }
            set
            {
                triggerLevel = value;
            }
        }

        /// <summary>
        /// Timeout [ms]
        /// 
        /// Range [0; 65535] ms
        /// </summary>
        [Description("Timeout [ms]\r\n\nRange [0; 65535] ms")]
        [PropertyOrder(4)]
        public UInt16 Timeout
        {
            get
            {
                return timeout;
            }
            set
            {
                timeout = value;
            }
        }
   }
}
