/*
 * Holds an LTE receive IQ capture request: RF signal path, a bandwidth code, a subframe activity
 * mask, an IQ selection and an expected level in Q8 dBm, on top of band and channel from
 * LteSubBlock. Binary serialization is custom through ISerializable, and all five values are
 * required. For XML, the flag-enum property is ignored, and the mask goes through a short element
 * named "SFActivity" instead.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using Nokia.NtaBlockLibrary.Utility;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;
using System.Windows.Forms;

namespace Nokia.NtaBlockLibrary
{
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class LteRXIqRequest : LteSubBlock, ISerializable
    {
        [NonSerialized]
        private LteSubFrames sFActivity = new LteSubFrames();
        [NonSerialized]
        private IQSelect iqSelect = new IQSelect();

        /// <summary>
        /// Raw Q8 value, where 256 units equal 1 dBm. It starts at 0 dBm.
        /// </summary>
        private short expectedLevel = new short();
        private RFSignalPath rfSignalPath = new RFSignalPath();
        private short bandwidth;

        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.LteRXIqRequest; }
        }

        [PropertyOrder(3)]
        [Description("RF Signal Path\r\n" +
                    "\n0: MainPath" +
                    "\r\n1: DiversityPath")]
        public RFSignalPath RFSignalPath
        {
            get { return rfSignalPath; }
            set { rfSignalPath = value; }
        }

        /// <summary>
        /// The code runs from 0 (1.4 MHz) to 5 (20 MHz). Nothing checks the range, and no
        /// constructor sets it, so it defaults to 0.
        /// </summary>
        [PropertyOrder(4)]
        [Description("Bandwidth\r\n\n0 = 1.4 MHz\r\n1 = 3 MHz\r\n2 = 5 MHz\r\n3 = 10 MHz\r\n4 = 15 MHz\r\n5 =  = 20 MHz")]
        public short Bandwidth
        {
            get { return bandwidth; }
            set { bandwidth = value; }
        }

        /// <summary>
        /// Edited as flags in the property grid. XmlIgnore keeps the enum out of XML, and
        /// SFActivityAsInt16 carries it instead.
        /// </summary>
        [PropertyOrder(5)]
        [Description("Activity bit mask for each time slot\r\n" +
                    "\nIf activity = 0 then no activity should be made for this frame but response will still be received")]
        [Editor(typeof(FlagEnumUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlIgnore]
        public LteSubFrames SFActivity
        {
            get { return sFActivity; }
            set { sFActivity = value; }
        }

        [XmlElement("SFActivity")]
        [Browsable(false)]
        public short SFActivityAsInt16
        {
            // Going through ushort keeps all 16 bits. For example, a mask of 0x8000 is written as
            // -32768, and reading -32768 back casts to 32768, which is the same mask.
            get { return (short)((ushort)this.sFActivity); }
            set { this.sFActivity = (LteSubFrames)((ushort)value); }
        }

        [PropertyOrder(6)]
        [Description("IQ type\r\n" +
                    "\n0: IQ" +
                    "\r\n1: I" +
                    "\r\n2: Q")]
        public IQSelect IQSelect
        {
            get { return iqSelect; }
            set { iqSelect = value; }
        }

        /// <summary>
        /// Divide by 256 to get dBm. For example, -50 dBm is stored as -12800.
        /// </summary>
        [PropertyOrder(7)]
        [Description("Expected level at the device antenna [dBm]\r\n" +
                    "\n(modem will find AGC setting for expected input level)\r\n" +
                    "Interpreted value = Value (Q8)\r\n" +
                    "Available Range: [-128 ,127.996] dBm\r\n" +
                    "Resolution:  1/256 dBm/bit")]
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        public short ExpectedLevel
        {
            get { return expectedLevel; }
            set { expectedLevel = value; }
        }

        #region Public Constructors
        //      Constructors

        public LteRXIqRequest() { }

        /// <summary>
        /// Each of the five keys must be present, or the getters throw. The two enums are unboxed
        /// from GetValue.
        /// </summary>
        private LteRXIqRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.sFActivity = (LteSubFrames)info.GetValue("sFActivity", typeof(LteSubFrames));
            this.iqSelect = (IQSelect)info.GetValue("iqSelect", typeof(IQSelect));
            this.expectedLevel = info.GetInt16("expectedLevel");
            this.rfSignalPath = (RFSignalPath)info.GetValue("rfSignalPath", typeof(RFSignalPath));
            this.bandwidth = info.GetInt16("bandwidth");
        }

        /// <summary>
        /// Explicit interface implementation. These keys must match the ones read in the
        /// deserializing constructor.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("sFActivity", this.sFActivity);
            info.AddValue("iqSelect", this.iqSelect);
            info.AddValue("expectedLevel", this.expectedLevel);
            info.AddValue("rfSignalPath", this.rfSignalPath);
            info.AddValue("bandwidth", this.bandwidth);
        }

        /// <summary>
        /// Sets only the band and channel, and every added field keeps its default.
        /// </summary>
        private LteRXIqRequest(LteBand rfBand, string channel)
            : base(rfBand, channel)
        {
        }

        /// <summary>
        /// Sets every added value except Bandwidth, which stays 0 (1.4 MHz).
        /// </summary>
        public LteRXIqRequest(LteBand rfBand, string channel, short expectedLevel,
                              LteSubFrames sFActivity, RFSignalPath rfSignalPath, IQSelect iqSelect)
            : base(rfBand, channel)
        {
            ExpectedLevel = expectedLevel;
            SFActivity = sFActivity;
            RFSignalPath = rfSignalPath;
            IQSelect = iqSelect;
        }
        #endregion
    }
}
