/*
 * Holds the settings for a GPS receive trigger request: sample and integration counts, a signed
 * trigger level in Q8 dBm and a timeout in milliseconds. Both counts reject zero through their
 * setters. Binary serialization is custom and uses lowercase keys ("triggerLevel", "timeout",
 * "sampleCount", "integrationCount"). These keys differ from the ones in the CNO request, so the
 * two streams use different names for the same counts.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Nokia.NtaBlockLibrary.Utility;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class GpsRXTriggerRequest : SubBlock, ISerializable
    {
        /// <summary>
        /// Raw Q8 value, where 256 units equal 1 dBm. For example, -20 dBm is stored as -5120.
        /// </summary>
        private short triggerLevel = new short();
        private ushort timeout = new ushort();
        /// <summary>
        /// The default of 32 is kept when a stream has no "sampleCount" entry, because the
        /// initializer runs before the deserializing constructor body. The same holds for the
        /// integration count default of 10.
        /// </summary>
        private byte sampleCount = 32;
        private byte integrationCount = 10;

        #region Public Constructors

        public GpsRXTriggerRequest() { }

        /// <summary>
        /// Assigns through the setters, so a zero count throws before the trigger level and timeout
        /// are set.
        /// </summary>
        private GpsRXTriggerRequest(byte sampleCount, byte integrationCount,
                                    short triggerLevel, ushort timeOut)
        {
            SampleCount = sampleCount;
            IntegrationCount = integrationCount;
            TriggerLevel = triggerLevel;
            Timeout = timeOut;
        }

        #endregion

        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.GpsRXTriggerRequest; }
        }

        [PropertyOrder(1)]
        [Description("Sample count per FFT in multiples of 1000.\r\n\nRange [1-255], default value is 32")]
        public byte SampleCount
        {
            get { return sampleCount; }
            set
            {
                // The byte type caps the value at 255, and this check excludes 0, which gives the
                // range 1 to 255.
                if (value == 0)
                {
                    throw new NotSupportedException("Sample count needs to be between 1 to 255");
                }
                sampleCount = value;
            }
        }

        [Description("Amount of FFT \r\n\nRange [1-255], default value is 10")]
        [PropertyOrder(2)]
        public byte IntegrationCount
        {
            get { return integrationCount; }
            set
            {
                if (value == 0)
                {
                    throw new NotSupportedException("Integration count needs to be between 1 to 255");
                }
                integrationCount = value;
            }
        }

        /// <summary>
        /// The range of a short gives the described span: -32768/256 = -128 dBm and 32767/256 ≈
        /// 127.996 dBm.
        /// </summary>
        [Description("Trigger Level [dBm]\r\n\nInterpreted value = Value (Q8)\r\nAvailable Range: [-128; 127.996] dBm\r\nResolution:  1/256 dBm/bit")]
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        [PropertyOrder(3)]
        public short TriggerLevel
        {
            get { return triggerLevel; }
            set { triggerLevel = value; }
        }

        [PropertyOrder(4)]
        [Description("Time for block execution [ms]\r\n\nRange: [0; 65535] ms")]
        public ushort Timeout
        {
            get { return timeout; }
            set { timeout = value; }
        }

        #region Serialization
        /// <summary>
        /// The keys written here must match the ones read in the deserializing constructor. The
        /// base data goes first.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("triggerLevel", triggerLevel);
            info.AddValue("timeout", timeout);
            info.AddValue("sampleCount", sampleCount);
            info.AddValue("integrationCount", integrationCount);
        }

        /// <summary>
        /// triggerLevel and timeout are required, because GetInt16 and GetUInt16 throw if the entry
        /// is missing.
        /// </summary>
        private GpsRXTriggerRequest(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            triggerLevel = info.GetInt16("triggerLevel");
            timeout = info.GetUInt16("timeout");
            // The counts are optional, so they are found by scanning the entries. They are written
            // straight to the fields, which skips the zero check in the setters.
            foreach (SerializationEntry entry in info)
            {
                if (entry.Name == "sampleCount")
                {
                    sampleCount = info.GetByte("sampleCount");
                }
                else if (entry.Name == "integrationCount")
                {
                    integrationCount = info.GetByte("integrationCount");
                }
            }
        }
        #endregion
    }
}
