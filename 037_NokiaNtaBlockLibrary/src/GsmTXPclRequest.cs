using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using Nokia.NtaBlockLibrary.UISupport;
using Nokia.NtaBlockLibrary.Utility;
using System.Runtime.Serialization;

namespace Nokia.NtaBlockLibrary
{
    ///<summary>
    ///From GsmTXPclRequest sub-block in SW123505
    /// Definition:
    ///    Serving Cell TX transmission is performed using specied PCL values for all timeslots in a frame. 
    /// </summary>
    /// 
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class GsmTXPclRequest : GsmSubBlock, ISerializable
    {
        #region Private Members
        [NonSerialized]
        private GsmTimeSlots tSActivity;
        private UInt16 modulation;
        private UInt16 burstLength;
        private GsmTxDataTypes dataType;
        private UInt16 tS_0_PCL;
        private UInt16 tS_1_PCL;
        private UInt16 tS_2_PCL;
        private UInt16 tS_3_PCL;
        private UInt16 tS_4_PCL;
        private UInt16 tS_5_PCL;
        private UInt16 tS_6_PCL;
        private UInt16 tS_7_PCL;
        #endregion

        #region Constructors
        ///<summary>
        /// Default Constructor
        ///</summary>
        public GsmTXPclRequest()
        {
        }

        private GsmTXPclRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.tSActivity = (GsmTimeSlots)info.GetValue("tSActivity", typeof(GsmTimeSlots));
            this.modulation = info.GetUInt16("modulation");
            this.burstLength = info.GetUInt16("burstLength");
            this.dataType = (GsmTxDataTypes)info.GetValue("dataType", typeof(GsmTxDataTypes));
            this.tS_0_PCL = info.GetUInt16("tS_0_PCL");
            this.tS_1_PCL = info.GetUInt16("tS_1_PCL");
            this.tS_2_PCL = info.GetUInt16("tS_2_PCL");
            this.tS_3_PCL = info.GetUInt16("tS_3_PCL");
            this.tS_4_PCL = info.GetUInt16("tS_4_PCL");
            this.tS_5_PCL = info.GetUInt16("tS_5_PCL");
            this.tS_6_PCL = info.GetUInt16("tS_6_PCL");
            this.tS_7_PCL = info.GetUInt16("tS_7_PCL");
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("tSActivity", this.tSActivity);
            info.AddValue("modulation", this.modulation);
            info.AddValue("burstLength", this.burstLength);
            info.AddValue("dataType", this.dataType);
            info.AddValue("tS_0_PCL", this.tS_0_PCL);
            info.AddValue("tS_1_PCL", this.tS_1_PCL);
            info.AddValue("tS_2_PCL", this.tS_2_PCL);
            info.AddValue("tS_3_PCL", this.tS_3_PCL);
            info.AddValue("tS_4_PCL", this.tS_4_PCL);
            info.AddValue("tS_5_PCL", this.tS_5_PCL);
            info.AddValue("tS_6_PCL", this.tS_6_PCL);
            info.AddValue("tS_7_PCL", this.tS_7_PCL);
        }

        private GsmTXPclRequest(GsmBand rfBand, string channel)
            : base(rfBand, channel)
        {
        }


        ///<summary>
        ///Constructor
        ///</summary>
        ///<param name="rfBand"> GSM Radio Band <see cref="GsmBand" /></param>
        ///<param name="channel">GSM RF Channel Number <see cref="NumberConversions.ValidateGsmRFChannel" /></param>
        ///<param name="dataType">TX Bit Data Type <see cref="GsmTxDataTypes" /></param>
        ///<param name="tSActivity">"Time-slot activity as a mask representing all time-slots <see cref="GsmTimeSlots" /></param>
        ///<param name="modulation"> Modulation for each time-slot (0 = GMSK, 1 = 8PSK) <see cref="GsmModulationTypes" /></param>
        ///<param name="tS_0_PCL">PCL for time-slot 0</param>
        ///<param name="tS_1_PCL"> PCL for time-slot 1 </param>
        ///<param name="tS_2_PCL"> PCL for time-slot 2  </param>
        ///<param name="tS_3_PCL"> PCL for time-slot 3  </param>
        ///<param name="tS_4_PCL"> PCL for time-slot 4  </param>
        ///<param name="tS_5_PCL"> PCL for time-slot 5  </param>
        ///<param name="tS_6_PCL"> PCL for time-slot 6  </param>
        ///<param name="tS_7_PCL"> PCL for time-slot 7  </param>
        ///<param name="burstLength">Burst Length</param>
        public GsmTXPclRequest(
            GsmBand rfBand,
            string channel,
            GsmTxDataTypes dataType,
            GsmTimeSlots tSActivity,
            UInt16 modulation,
            UInt16 tS_0_PCL,
            UInt16 tS_1_PCL,
            UInt16 tS_2_PCL,
            UInt16 tS_3_PCL,
            UInt16 tS_4_PCL,
            UInt16 tS_5_PCL,
            UInt16 tS_6_PCL,
            UInt16 tS_7_PCL,
            UInt16 burstLength)
            : base(rfBand, channel)
        {
            DataType = dataType;
            BurstLength = burstLength;
            TSActivity = tSActivity;
            Modulation = modulation;
            TS_0_PCL = tS_0_PCL;
            TS_1_PCL = tS_1_PCL;
            TS_2_PCL = tS_2_PCL;
            TS_3_PCL = tS_3_PCL;
            TS_4_PCL = tS_4_PCL;
            TS_5_PCL = tS_5_PCL;
            TS_6_PCL = tS_6_PCL;
            TS_7_PCL = tS_7_PCL;
        }

        ///<summary>
        ///Constructor
        ///</summary>
        ///<param name="rfBand"> GSM Radio Band <see cref="GsmBand" /></param>
        ///<param name="channel">GSM RF Channel Number <see cref="NumberConversions.ValidateGsmRFChannel" /></param>
        ///<param name="dataType">TX Bit Data Type <see cref="GsmTxDataTypes" /></param>
        ///<param name="strTSActivity">"Time-slot activity as a mask representing all time-slots <see cref="GsmTimeSlots" /></param>
        ///<param name="strModulation"> Modulation for each time-slot (0 = GMSK, 1 = 8PSK) <see cref="GsmModulationTypes" /></param>
        ///<param name="tS_0_PCL">PCL for time-slot 0</param>
        ///<param name="tS_1_PCL"> PCL for time-slot 1 </param>
        ///<param name="tS_2_PCL"> PCL for time-slot 2  </param>
        ///<param name="tS_3_PCL"> PCL for time-slot 3  </param>
        ///<param name="tS_4_PCL"> PCL for time-slot 4  </param>
        ///<param name="tS_5_PCL"> PCL for time-slot 5  </param>
        ///<param name="tS_6_PCL"> PCL for time-slot 6  </param>
        ///<param name="tS_7_PCL"> PCL for time-slot 7  </param>
        public GsmTXPclRequest(
            string rfBand,
            string channel,
            GsmTxDataTypes dataType,
            string strTSActivity,
            string strModulation,
            UInt16 tS_0_PCL,
            UInt16 tS_1_PCL,
            UInt16 tS_2_PCL,
            UInt16 tS_3_PCL,
            UInt16 tS_4_PCL,
            UInt16 tS_5_PCL,
            UInt16 tS_6_PCL,
            UInt16 tS_7_PCL)
            : base(rfBand, channel)
        {
            try
            {
                Modulation = Convert.ToUInt16(strModulation);
            }
            catch (ArgumentException ee)
            {
                throw new NtaBlockException("String conversion failure", ee);
            }
            catch (FormatException ee)
            {
                throw new NtaBlockException("String conversion failure", ee);
            }
            catch (OverflowException ee)
            {
                throw new NtaBlockException("String conversion failure", ee);
            }

            try
            {
                TSActivity = StringConversions.ConvertToGsmTimeSlots(strTSActivity);
            }
            catch (ArgumentException ee)
            {
                throw new NtaBlockException("String conversion failure", ee);
            }

            DataType = dataType;
            TS_0_PCL = tS_0_PCL;
            TS_1_PCL = tS_1_PCL;
            TS_2_PCL = tS_2_PCL;
            TS_3_PCL = tS_3_PCL;
            TS_4_PCL = tS_4_PCL;
            TS_5_PCL = tS_5_PCL;
            TS_6_PCL = tS_6_PCL;
            TS_7_PCL = tS_7_PCL;
        }

        #endregion

        #region Properties

        ///<summary>
        ///Sub-Block Type
        ///</summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.GsmTXPclRequest; }
        }

        /// <summary>
        /// Activity in each time-slot as a mask representing all time-slots
        /// </summary>
        /// 
        [XmlIgnore]
        [Editor(typeof(FlagEnumUIEditor), typeof(UITypeEditor))]
        [PropertyOrder(3)]
        [Description("Activity in each time-slot as a mask representing all time-slots\r\n\nIf activity = 0 then no activity should be made for this frame but response will still be received")]
        public GsmTimeSlots TSActivity
        {
            get { return tSActivity; }
            set { tSActivity = value; }
        }

        [XmlElement("TSActivity")]
        [Browsable(false)]
        public Int16 TSActivityAsInt16
        {
            get { return (Int16)tSActivity; }
            set { tSActivity = (GsmTimeSlots)value; }
        }

        /// <summary>
        /// Time-slot modulation as a mask representing all time-slots
        /// </summary>
        [PropertyOrder(4)]
        [Editor(typeof(EnumPropertyUiEditor), typeof(UITypeEditor))]
        [Description("Time-slot modulation as a mask representing all time-slots.\r\n\nModulation bit mask for each time-slot (0=GMSK, 1=8PSK) bit 0 = TS0, …, bit 7 = TS7.")]
        public UInt16 Modulation
        {
            get { return modulation; }
            set { modulation = value; }
        }

        /// <summary>
        /// Burst length for each time-slot
        /// (0 = normal burst, 1 = access burst (RACH)
        /// bit 0 = TS0, …, bit 7 =  TS7
        /// </summary>
        [Description("Burst length for each time slot.\r\n\n(0=normal burst, 1=access burst (RACH)), bit 0 = TS0, …, bit 7 = TS7")]
        [PropertyOrder(5)]
        [Editor(typeof(EnumPropertyUiEditor), typeof(UITypeEditor))]
        public UInt16 BurstLength
        {
            get { return burstLength; }
            set { burstLength = value; }
        }

        /// <summary>
        /// TX Data Type
        /// 0 : TEST_ALL_0 – all 0 bits
        /// 1 : TEST_ALL_1 – all 1 bits
        /// 2 : TEST_PSEUDO – Pseudo type
        /// 3 : TEST_STATIC – Static type
        /// 4 : TEST_DUMMY – GSM SPEC type DUMMY BURST   
        /// </summary>
        [Description("Data types\r\n\nTEST_ALL_0 : '0' bits, no TSC\r\nTEST_ALL_1 : '1' bits, no TSC\r\nTEST_PSEUDO : Pseudo random, TSC 0\r\nTEST_STATIC : Static data, TSC 0\r\nTEST_DUMMY : GSM SPEC DUMMY burst, special TSC\r\n\nTSC = Traning Sequence")]
        [PropertyOrder(6)]
        public GsmTxDataTypes DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }

        /// <summary>
        /// Power Control Level  PCL for time-slot 0
        /// </summary>
        [Description("PCL Value in Slot#0")]
        [PropertyOrder(7)]
        public UInt16 TS_0_PCL
        {
            get { return tS_0_PCL; }
            set { tS_0_PCL = value; }
        }

        /// <summary>
        /// Power Control Level  PCL for time-slot 1
        /// </summary>
        [Description("PCL Value in Slot#1")]
        [PropertyOrder(8)]
        public UInt16 TS_1_PCL
        {
            get { return tS_1_PCL; }
            set { tS_1_PCL = value; }
        }

        /// <summary>
        /// Power Control Level  PCL for time-slot 2
        /// </summary>
        [PropertyOrder(9)]
        [Description("PCL Value in Slot#2")]
        public UInt16 TS_2_PCL
        {
            get { return tS_2_PCL; }
            set { tS_2_PCL = value; }
        }

        /// <summary>
        /// Power Control Level  PCL for time-slot 3
        /// </summary>
        [Description("PCL Value in Slot#3")]
        [PropertyOrder(10)]
        public UInt16 TS_3_PCL
        {
            get { return tS_3_PCL; }
            set { tS_3_PCL = value; }
        }

        /// <summary>
        /// Power Control Level  PCL for time-slot 4
        /// </summary>
        [PropertyOrder(11)]
        [Description("PCL Value in Slot#4")]
        public UInt16 TS_4_PCL
        {
            get { return tS_4_PCL; }
            set { tS_4_PCL = value; }
        }

        /// <summary>
        /// Power Control Level  PCL for time-slot 5
        /// </summary>
        [Description("PCL Value in Slot#5")]
        [PropertyOrder(12)]
        public UInt16 TS_5_PCL
        {
            get { return tS_5_PCL; }
            set { tS_5_PCL = value; }
        }

        /// <summary>
        /// Power Control Level  PCL for time-slot 6
        /// </summary>
        [Description("PCL Value in Slot#6")]
        [PropertyOrder(13)]
        public UInt16 TS_6_PCL
        {
            get { return tS_6_PCL; }
            set { tS_6_PCL = value; }
        }

        /// <summary>
        /// Power Control Level  PCL for time-slot 7
        /// </summary>
        [PropertyOrder(14)]
        [Description("PCL Value in Slot#7")]
        public UInt16 TS_7_PCL
        {
            get { return tS_7_PCL; }
            set { tS_7_PCL = value; }
        }

        #endregion

    }
}
