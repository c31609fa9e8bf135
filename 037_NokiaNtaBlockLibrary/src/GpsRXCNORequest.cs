/*
 * Holds the settings for a GPS receive CNO request sub-block: a sample count, an integration count
 * and a step time. Both counts reject zero through their setters. The properties are ordered in a
 * property grid by PropertyOrder. Binary serialization is custom: GetObjectData writes the base
 * data and then three named values, and the private deserializing constructor reads them back.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;
using Nokia.NtaBlockLibrary.Utility;
using System.Windows.Forms;

namespace Nokia.NtaBlockLibrary
{
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public class GpsRXCnoRequest : SubBlock, ISerializable
    {
        private ushort time = new ushort();
        /// <summary>
        /// The defaults of 32 and 10 stay in place when a serialized stream has no entry for a
        /// count, because field initializers run before the body of the deserializing constructor.
        /// </summary>
        [NonSerialized]
        private byte sampleCount = 32;
        private byte integrationCount = 10;

        #region Public Constructors

        public GpsRXCnoRequest() { }

        /// <summary>
        /// Values pass through the property setters, so a zero count throws NotSupportedException
        /// before Time is assigned.
        /// </summary>
        private GpsRXCnoRequest(byte sampleCount, byte integrationCount,
                                ushort time)
        {
            SampleCount = sampleCount;
            IntegrationCount = integrationCount;
            Time = time;
        }

        #endregion

        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.GpsRXCnoRequest; }
        }

        [PropertyOrder(1)]
        [Description("Sample count per FFT in multiples of 1000.\r\n\nRange [1-255], default value is 32")]
        public byte SampleCount
        {
            get { return sampleCount; }
            set
            {
                // The byte type already caps the value at 255, so this zero check is what gives
                // the stated range of 1 to 255.
                if (value == 0)
                {
                    throw new NotSupportedException("Sample count needs to be between 1 to 255");
                }
                sampleCount = value;
            }
        }

        [PropertyOrder(2)]
        [Description("Amount of FFT \r\n\nRange [1-255], default value is 10")]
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

        [PropertyOrder(3)]
        [Description("Duration of step [ms]\r\n\nAvailable range: [0; 65535] ms")]
        public ushort Time
        {
            get { return time; }
            set { time = value; }
        }

        #region Serialization
        /// <summary>
        /// The key names "Time", "SampleCount" and "IntegrationCount" must match the ones the
        /// deserializing constructor looks up. The base data is written first.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Time", time);
            info.AddValue("SampleCount", sampleCount);
            info.AddValue("IntegrationCount", integrationCount);
        }

        /// <summary>
        /// Time is read with GetUInt16, which throws if the entry is missing. The two counts are
        /// found by scanning the entries, so they are optional. Values are stored straight into the
        /// fields, so a zero count from a stream skips the setter check.
        /// </summary>
        private GpsRXCnoRequest(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            time = info.GetUInt16("Time");
            foreach (SerializationEntry entry in info)
            {
                if (entry.Name == "SampleCount")
                    sampleCount = info.GetByte("SampleCount");
                else if (entry.Name == "IntegrationCount")
                    integrationCount = info.GetByte("IntegrationCount");
            }
        }
        #endregion
    }
}
