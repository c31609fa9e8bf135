using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using Nokia.NtaBlockLibrary.UISupport;
using Nokia.NtaBlockLibrary.Utility;
using System.Runtime.Serialization;

namespace Nokia.NtaBlockLibrary
{
    #region Subblock GSM  TX DAC Request

    ///<summary>
    ///From GSM_TX_DAC_Request sub-block in SW123505
    /// Definition:
    ///    Serving Cell TX transmission is performed using DAC values for all slots in a frame. 
    /// DAC values for each slot can be different. 
    /// </summary>
    /// 
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class GsmTXDacRequest : GsmSubBlock, ISerializable
    {
        #region private members

        [NonSerialized]
        private GsmTimeSlots tSActivity;
        private UInt16 modulation;
        private UInt16 burstLength;
        private GsmTxDataTypes dataType;
        private UInt16 dataSize;
        private UInt16[] tS_0_DAC;
        private UInt16[] tS_1_DAC;
        private UInt16[] tS_2_DAC;
        private UInt16[] tS_3_DAC;
        private UInt16[] tS_4_DAC;
        private UInt16[] tS_5_DAC;
        private UInt16[] tS_6_DAC;
        private UInt16[] tS_7_DAC;

        #endregion

        #region Constructors
        ///<summary>
        /// Default Constructor
        ///</summary>
        public GsmTXDacRequest()
        {
        }

        private GsmTXDacRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.tSActivity = (GsmTimeSlots)info.GetValue("tSActivity", typeof(GsmTimeSlots));
            this.modulation = info.GetUInt16("modulation");
            this.burstLength = info.GetUInt16("burstLength");
            this.dataType = (GsmTxDataTypes)info.GetValue("dataType", typeof(GsmTxDataTypes));
            this.dataSize = info.GetUInt16("dataSize");
            this.tS_0_DAC = (UInt16[])info.GetValue("tS_0_DAC", typeof(UInt16[]));
            this.tS_1_DAC = (UInt16[])info.GetValue("tS_1_DAC", typeof(UInt16[]));
            this.tS_2_DAC = (UInt16[])info.GetValue("tS_2_DAC", typeof(UInt16[]));
            this.tS_3_DAC = (UInt16[])info.GetValue("tS_3_DAC", typeof(UInt16[]));
            this.tS_4_DAC = (UInt16[])info.GetValue("tS_4_DAC", typeof(UInt16[]));
            this.tS_5_DAC = (UInt16[])info.GetValue("tS_5_DAC", typeof(UInt16[]));
            this.tS_6_DAC = (UInt16[])info.GetValue("tS_6_DAC", typeof(UInt16[]));
            this.tS_7_DAC = (UInt16[])info.GetValue("tS_7_DAC", typeof(UInt16[]));
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("tSActivity", this.tSActivity);
            info.AddValue("modulation", this.modulation);
            info.AddValue("burstLength", this.burstLength);
            info.AddValue("dataType", this.dataType);
            info.AddValue("dataSize", this.dataSize);
            info.AddValue("tS_0_DAC", this.tS_0_DAC);
            info.AddValue("tS_1_DAC", this.tS_1_DAC);
            info.AddValue("tS_2_DAC", this.tS_2_DAC);
            info.AddValue("tS_3_DAC", this.tS_3_DAC);
            info.AddValue("tS_4_DAC", this.tS_4_DAC);
            info.AddValue("tS_5_DAC", this.tS_5_DAC);
            info.AddValue("tS_6_DAC", this.tS_6_DAC);
            info.AddValue("tS_7_DAC", this.tS_7_DAC);
        }

        private GsmTXDacRequest(GsmBand band, string channel)
            : base(band, channel)
        {
        }

        ///<summary>
        ///Constructor
        ///</summary>
        ///<param name="band"> GSM Radio Band <see cref="GsmBand" /></param>
        ///<param name="channel">GSM RF Channel Number <see cref="Utility.NumberConversions.ValidateGsmRFChannel" /></param>
        ///<param name="tSActivity"> GSM Time-slot activities <see cref="GsmTimeSlots" /></param>
        ///<param name="modulation">Modulation</param>
        ///<param name="dataType">TX Bit Data Type <see cref="GsmTxDataTypes" /></param>
        ///<param name="dataSize">Data Size 1=16bit 2=32bit</param>
        ///<param name="tS_0_DAC">TX DAC value of Timeslot 0.</param>
        ///<param name="tS_1_DAC">TX DAC value of Timeslot 1.</param>
        ///<param name="tS_2_DAC">TX DAC value of Timeslot 2.</param>
        ///<param name="tS_3_DAC">TX DAC value of Timeslot 3.</param>
        ///<param name="tS_4_DAC">TX DAC value of Timeslot 4.</param>
        ///<param name="tS_5_DAC">TX DAC value of Timeslot 5.</param>
        ///<param name="tS_6_DAC">TX DAC value of Timeslot 6.</param>
        ///<param name="tS_7_DAC">TX DAC value of Timeslot 7.</param>
        ///<param name="burstLength">Burst Length</param>
        public GsmTXDacRequest(
            GsmBand band,
            string channel,
            GsmTimeSlots tSActivity,
            UInt16 modulation,
            GsmTxDataTypes dataType,
            UInt16 dataSize,
            UInt16[] tS_0_DAC,
            UInt16[] tS_1_DAC,
            UInt16[] tS_2_DAC,
            UInt16[] tS_3_DAC,
            UInt16[] tS_4_DAC,
            UInt16[] tS_5_DAC,
            UInt16[] tS_6_DAC,
            UInt16[] tS_7_DAC,
            UInt16 burstLength)
            : base(band, channel)
        {
            //Verify correct size of values
            if (dataSize < 1 || dataSize > 2)
            {
                throw new NtaBlockException(string.Format("dataSize={0} not supported, valid values are 1=16bit, 2=32bit", dataSize));
            }

            if (tS_0_DAC.Length != dataSize)
            {
                throw new NtaBlockException(
                    string.Format(
                            "Input parameter tS_0_DAC, length={0} must be length=dataSize={1}",
                            tS_0_DAC.Length,
                            dataSize));
            }

            if (tS_1_DAC.Length != dataSize)
            {
                throw new NtaBlockException(
                    string.Format(
                            "Input parameter tS_1_DAC, length={0} must be length=dataSize={1}",
                            tS_1_DAC.Length,
                            dataSize));
            }

            if (tS_2_DAC.Length != dataSize)
            {
                throw new NtaBlockException(
                    string.Format(
                            "Input parameter tS_2_DAC, length={0} must be length=dataSize={1}",
                            tS_2_DAC.Length,
                            dataSize));
            }

            if (tS_3_DAC.Length != dataSize)
            {
                throw new NtaBlockException(
                    string.Format(
                            "Input parameter tS_3_DAC, length={0} must be length=dataSize={1}",
                            tS_3_DAC.Length,
                            dataSize));
            }

            if (tS_4_DAC.Length != dataSize)
            {
                throw new NtaBlockException(
                    string.Format(
                            "Input parameter tS_4_DAC, length={0} must be length=dataSize={1}",
                            tS_4_DAC.Length,
                            dataSize));
            }

            if (tS_5_DAC.Length != dataSize)
            {
                throw new NtaBlockException(
                    string.Format(
                            "Input parameter tS_5_DAC, length={0} must be length=dataSize={1}",
                            tS_5_DAC.Length,
                            dataSize));
            }

            if (tS_6_DAC.Length != dataSize)
            {
                throw new NtaBlockException(
                    string.Format(
                            "Input parameter tS_6_DAC, length={0} must be length=dataSize={1}",
                            tS_6_DAC.Length,
                            dataSize));
            }

            if (tS_7_DAC.Length != dataSize)
            {
                throw new NtaBlockException(
                    string.Format(
                            "Input parameter tS_7_DAC, length={0} must be length=dataSize={1}",
                            tS_7_DAC.Length,
                            dataSize));
            }

            DataType = dataType;
            DataSize = dataSize;
            TSActivity = tSActivity;
            Modulation = modulation;
            TS_0_DAC = tS_0_DAC;
            TS_1_DAC = tS_1_DAC;
            TS_2_DAC = tS_2_DAC;
            TS_3_DAC = tS_3_DAC;
            TS_4_DAC = tS_4_DAC;
            TS_5_DAC = tS_5_DAC;
            TS_6_DAC = tS_6_DAC;
            TS_7_DAC = tS_7_DAC;
            BurstLength = burstLength;
        }

        ///<summary>
        ///Constructor
        ///</summary>
        ///<param name="band"> GSM Radio Band <see cref="GsmBand" /></param>
        ///<param name="channel">GSM RF Channel Number <see cref="Utility.NumberConversions.ValidateGsmRFChannel" /></param>
        ///<param name="strTSActivity">GSM Time-slot activities <see cref="GsmTimeSlots" /></param>
        ///<param name="strModulation">Modulation</param>
        ///<param name="dataType">TX Bit Data Type <see cref="GsmTxDataTypes" /></param>
        ///<param name="dataSize">Data Size 1=16bit 2=32bit</param>
        ///<param name="tS_0_DAC">TX DAC value of Timeslot 0.</param>
        ///<param name="tS_1_DAC">TX DAC value of Timeslot 1.</param>
        ///<param name="tS_2_DAC">TX DAC value of Timeslot 2.</param>
        ///<param name="tS_3_DAC">TX DAC value of Timeslot 3.</param>
        ///<param name="tS_4_DAC">TX DAC value of Timeslot 4.</param>
        ///<param name="tS_5_DAC">TX DAC value of Timeslot 5.</param>
        ///<param name="tS_6_DAC">TX DAC value of Timeslot 6.</param>
        ///<param name="tS_7_DAC">TX DAC value of Timeslot 7.</param>
        ///<param name="burstLength">Burst Length</param>
        public GsmTXDacRequest(
            string band,
            string channel,
            string strTSActivity,
            string strModulation,
            GsmTxDataTypes dataType,
            UInt16 dataSize,
            UInt16[] tS_0_DAC,
            UInt16[] tS_1_DAC,
            UInt16[] tS_2_DAC,
            UInt16[] tS_3_DAC,
            UInt16[] tS_4_DAC,
            UInt16[] tS_5_DAC,
            UInt16[] tS_6_DAC,
            UInt16[] tS_7_DAC,
            UInt16 burstLength)
            : base(band, channel)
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

            //Verify correct size of values
            if (dataSize < 1 || dataSize > 2)
            {
                throw new NtaBlockException(string.Format("dataSize={0} not supported, valid values are 1=16bit, 2=32bit", dataSize));
            }

            if (tS_0_DAC.Length != dataSize)
            {
                throw new NtaBlockException(
                    string.Format(
                            "Input parameter tS_0_DAC, length={0} must be length=dataSize={1}",
                            tS_0_DAC.Length,
                            dataSize));
            }

            if (tS_1_DAC.Length != dataSize)
            {
                throw new NtaBlockException(
                    string.Format(
                            "Input parameter tS_1_DAC, length={0} must be length=dataSize={1}",
                            tS_1_DAC.Length,
                            dataSize));
            }

            if (tS_2_DAC.Length != dataSize)
            {
                throw new NtaBlockException(
                    string.Format(
                            "Input parameter tS_2_DAC, length={0} must be length=dataSize={1}",
                            tS_2_DAC.Length,
                            dataSize));
            }

            if (tS_3_DAC.Length != dataSize)
            {
                throw new NtaBlockException(
                    string.Format(
                            "Input parameter tS_3_DAC, length={0} must be length=dataSize={1}",
                            tS_3_DAC.Length,
                            dataSize));
            }

            if (tS_4_DAC.Length != dataSize)
            {
                throw new NtaBlockException(
                    string.Format(
                            "Input parameter tS_4_DAC, length={0} must be length=dataSize={1}",
                            tS_4_DAC.Length,
                            dataSize));
            }

            if (tS_5_DAC.Length != dataSize)
            {
                throw new NtaBlockException(
                    string.Format(
                            "Input parameter tS_5_DAC, length={0} must be length=dataSize={1}",
                            tS_5_DAC.Length,
                            dataSize));
            }

            if (tS_6_DAC.Length != dataSize)
            {
                throw new NtaBlockException(
                    string.Format(
                            "Input parameter tS_6_DAC, length={0} must be length=dataSize={1}",
                            tS_6_DAC.Length,
                            dataSize));
            }

            if (tS_7_DAC.Length != dataSize)
            {
                throw new NtaBlockException(
                    string.Format(
                            "Input parameter tS_7_DAC, length={0} must be length=dataSize={1}",
                            tS_7_DAC.Length,
                            dataSize));
            }

            DataType = dataType;
            DataSize = dataSize;
            TS_0_DAC = tS_0_DAC;
            TS_1_DAC = tS_1_DAC;
            TS_2_DAC = tS_2_DAC;
            TS_3_DAC = tS_3_DAC;
            TS_4_DAC = tS_4_DAC;
            TS_5_DAC = tS_5_DAC;
            TS_6_DAC = tS_6_DAC;
            TS_7_DAC = tS_7_DAC;
            BurstLength = burstLength;
        }
        #endregion

        #region Properties

        ///<summary>
        ///Sub-Block Type
        ///</summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.GsmTXDacRequest; }
        }

        /// <summary>
        /// Activity in each time-slot as a mask representing all time-slots
        /// If activity = 0 then no activity should be made for this frame but
        /// response will still be received
        /// </summary>
        /// 
        [PropertyOrder(3)]
        [Description("Activity in each time-slot as a mask representing all time-slots\r\n\nIf activity = 0 then no activity should be made for this frame but response will still be received")]
        [XmlIgnore]
        [Editor(typeof(FlagEnumUIEditor), typeof(UITypeEditor))]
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
        /// Modulation bit mask for each time-slot (0 = GMSK, 1 = 8PSK)
        /// bit 0 = TS0, …, bit 7 = TS7
        /// </summary>
        /// 
        [PropertyOrder(4)]
        [Description("Time-slot modulation as a mask representing all time-slots.\r\n\nModulation bit mask for each time-slot (0=GMSK, 1=8PSK) bit 0 = TS0, …, bit 7 = TS7.")]
        [Editor(typeof(EnumPropertyUiEditor), typeof(UITypeEditor))]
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
        /// 
        [PropertyOrder(5)]
        [Description("Burst length for each time slot.\r\n\n(0=normal burst, 1=access burst (RACH)), bit 0 = TS0, …, bit 7 = TS7")]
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
        /// 
        [PropertyOrder(6)]
        [Description("Data types\r\n\nAllZero : '0' bits, no TSC\r\nAllOnes : '1' bits, no TSC\r\nPseudoData : Pseudo random, TSC 0\r\nStaticData : Static data, TSC 0\r\nDummyData : GSM SPEC DUMMY burst, special TSC\r\n\nTSC = Traning Sequence")]
        public GsmTxDataTypes DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }

        /// <summary>
        /// Size of each ts_x_DAC item
        /// 1 = 16bit
        /// 2 = 32bit
        /// </summary>
        /// 
        [PropertyOrder(7)]
        [Description("Size of each ts_x_DAC item 1=16bit, 2=32bit")]
        public UInt16 DataSize
        {
            get { return dataSize; }
            set { dataSize = value; }
        }

        /// <summary>
        /// DAC values for Time-Slot 0
        /// Define the target value of the power in Time-Slot 0.
        /// 1 item => Data size = 16bit. More items => Data size = 32bit.
        /// Semantic interpretation of the Target Value depends on Modulation
        /// value and is subject to the requirements of the GSM spec
        /// </summary>
        /// 
        [PropertyOrder(8)]
        [Description("RF Chipset Vendor agreed content")]
        [Editor(typeof(CustomArrayEditor), typeof(UITypeEditor))]
        public UInt16[] TS_0_DAC
        {
            get { return tS_0_DAC; }
            set { tS_0_DAC = value; }
        }

        /// <summary>
        /// DAC values for Time-Slot 1
        /// Define the target value of the power in Time-Slot 1.
        /// 1 item => Data size = 16bit. More items => Data size = 32bit.
        /// Semantic interpretation of the Target Value depends on Modulation
        /// value and is subject to the requirements of the GSM spec
        /// </summary>
        /// 
        [PropertyOrder(9)]
        [Description("RF Chipset Vendor agreed content")]
        [Editor(typeof(CustomArrayEditor), typeof(UITypeEditor))]
        public UInt16[] TS_1_DAC
        {
            get { return tS_1_DAC; }
            set { tS_1_DAC = value; }
        }

        /// <summary>
        /// DAC values for Time-Slot 2
        /// Define the target value of the power in Time-Slot 2.
        /// 1 item => Data size = 16bit. More items => Data size = 32bit.
        /// Semantic interpretation of the Target Value depends on Modulation
        /// value and is subject to the requirements of the GSM spec
        /// </summary>
        /// 
        [PropertyOrder(10)]
        [Description("RF Chipset Vendor agreed content")]
        [Editor(typeof(CustomArrayEditor), typeof(UITypeEditor))]
        public UInt16[] TS_2_DAC
        {
            get { return tS_2_DAC; }
            set { tS_2_DAC = value; }
        }

        /// <summary>
        /// DAC values for Time-Slot 3
        /// Define the target value of the power in Time-Slot 3.
        /// 1 item => Data size = 16bit. More items => Data size = 32bit.
        /// Semantic interpretation of the Target Value depends on Modulation
        /// value and is subject to the requirements of the GSM spec
        /// </summary>
        /// 
        [PropertyOrder(11)]
        [Description("RF Chipset Vendor agreed content")]
        [Editor(typeof(CustomArrayEditor), typeof(UITypeEditor))]
        public UInt16[] TS_3_DAC
        {
            get { return tS_3_DAC; }
            set { tS_3_DAC = value; }
        }

        /// <summary>
        /// DAC values for Time-Slot 4
        /// Define the target value of the power in Time-Slot 4.
        /// 1 item => Data size = 16bit. More items => Data size = 32bit.
        /// Semantic interpretation of the Target Value depends on Modulation
        /// value and is subject to the requirements of the GSM spec
        /// </summary>
        /// 
        [PropertyOrder(12)]
        [Description("RF Chipset Vendor agreed content")]
        [Editor(typeof(CustomArrayEditor), typeof(UITypeEditor))]
        public UInt16[] TS_4_DAC
        {
            get { return tS_4_DAC; }
            set { tS_4_DAC = value; }
        }

        /// <summary>
        /// DAC values for Time-Slot 5
        /// Define the target value of the power in Time-Slot 5.
        /// 1 item => Data size = 16bit. More items => Data size = 32bit.
        /// Semantic interpretation of the Target Value depends on Modulation
        /// value and is subject to the requirements of the GSM spec
        /// </summary>
        /// 
        [PropertyOrder(13)]
        [Description("RF Chipset Vendor agreed content")]
        [Editor(typeof(CustomArrayEditor), typeof(UITypeEditor))]
        public UInt16[] TS_5_DAC
        {
            get { return tS_5_DAC; }
            set { tS_5_DAC = value; }
        }

        /// <summary>
        /// DAC values for Time-Slot 6
        /// Define the target value of the power in Time-Slot 6.
        /// 1 item => Data size = 16bit. More items => Data size = 32bit.
        /// Semantic interpretation of the Target Value depends on Modulation
        /// value and is subject to the requirements of the GSM spec
        /// </summary>
        /// 
        [PropertyOrder(14)]
        [Description("RF Chipset Vendor agreed content")]
        [Editor(typeof(CustomArrayEditor), typeof(UITypeEditor))]
        public UInt16[] TS_6_DAC
        {
            get { return tS_6_DAC; }
            set { tS_6_DAC = value; }
        }

        /// <summary>
        /// DAC values for Time-Slot 7
        /// Define the target value of the power in Time-Slot 7.
        /// 1 item => Data size = 16bit. More items => Data size = 32bit.
        /// Semantic interpretation of the Target Value depends on Modulation
        /// value and is subject to the requirements of the GSM spec
        /// </summary>
        /// 
        [PropertyOrder(15)]
        [Description("RF Chipset Vendor agreed content")]
        [Editor(typeof(CustomArrayEditor), typeof(UITypeEditor))]
        public UInt16[] TS_7_DAC
        {
            get { return tS_7_DAC; }
            set { tS_7_DAC = value; }
        }

        #endregion
    }
    #endregion Subblock GSM TX DAC Request
}
