using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Bluetooth(TM) BR specific BTTXDAC request.
    /// </summary>
    /// <remarks>
    /// This sub-block is used to set Bluetooth(TM) BR Tx-power by setting DAC sequences to a given channel directly.
    /// The bluetooth must be using the pseudorandom dummy test mode pattern.
    /// </remarks>
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public class BTTXDacRequest : SubBlock, ISerializable
    {
        /// <summary>
        /// Duration of each DAC value [ms].
        /// [0; 65535] ms
        /// </summary>
        [NonSerialized]
        private UInt16 stepDuration;

        /// <summary>
        /// BT center frequency.
        /// [0-78].
        /// </summary>
        private UInt16 channel;

        /// <summary>
        /// DAC value.
        /// </summary>
        private Int16[] dac = new Int16[0];
    
        /// <summary>
        /// Default constructor.
        /// </summary>
        public BTTXDacRequest()
        {
        }

        protected BTTXDacRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.stepDuration = info.GetUInt16("stepDuration");
            this.channel = info.GetUInt16("channel");
            this.dac = (Int16[])info.GetValue("dac", typeof(Int16[]));
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("stepDuration", this.stepDuration);
            info.AddValue("channel", this.channel);
            info.AddValue("dac", this.dac);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="channel">
        /// Channel used.
        /// </param>
        /// <param name="stepDuration">
        /// Duration of each power step [ms].
        /// </param>
        /// <param name="dac">
        /// DAC values.
        /// </param>
        private BTTXDacRequest(UInt16 channel, UInt16 stepDuration, Int16[] dac)
        {
            this.Channel = channel;
            this.StepDuration = stepDuration;
            this.Dac = dac;
        }

        /// <summary>
        /// Indicates type of sub block.
        /// </summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get
            {
                return SubBlockType.BTTXDacRequest;
            }
        }

        /// <summary>
        /// Channel used.
        /// [0-78].
        /// </summary>
        [PropertyOrder(1), Description("Channel used [0-78]\r\n\n")]
        public UInt16 Channel
        {
            get { return channel; }
            set { channel = value; }
        }

        /// <summary>
        /// Duration of each step [ms]
        /// 
        /// Available range: [0; 65535] ms
        /// </summary>
        [PropertyOrder(2), Description("Duration of each step [ms]\r\n\nAvailable range: [0; 65535] ms")]
        public UInt16 StepDuration
        {
            get
            {
                return stepDuration;
            }
            set
            {
                stepDuration = value;
            }
        }

        /// <summary>
        /// Number of steps to sweep the TX output power to test.
        /// </summary>
        [PropertyOrder(3), Description("Number of steps to transmit")]
        public UInt16 NumberOfSteps
        {
            get
            {
                return (UInt16)dac.Length;
            }
        }

        /// <summary>
        /// Sets Bluetooth Tx output power (dBm) at connector / antenna to specified value.
        /// </summary>
        [PropertyOrder(4), 
        TypeConverter(typeof(Q8dBmTypeConverter))]
        public Int16[] Dac
        {
            get { return dac; }
            set { dac = value; }
        }
    }
}
