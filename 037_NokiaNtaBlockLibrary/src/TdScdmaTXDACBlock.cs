using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;
using Nokia.NtaBlockLibrary.Utility;
using System.Xml.Serialization;

namespace Nokia.NtaBlockLibrary
    {
    /// <summary>
    /// TD-SCDMA TX DAC Response class
    /// </summary>
    public sealed class TdScdmaTXDacResponse : TdScdmaResponseSubBlock
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="TdScdmaTXDacResponse"/> class.
        /// </summary>
        public TdScdmaTXDacResponse()
            : base()
            {
            }

        /// <summary>
        /// Constructor for TdScdmaTXDacResponse.
        /// </summary>
        /// <param name="status">Status</param>
        /// <param name="info">Info</param>
        /// <param name="rfBand">RF Band</param>
        /// <param name="channel">Channel</param>
        public TdScdmaTXDacResponse(
                    Int32 status,
                    Int32 info,
                    TdScdmaBand rfBand,
                    UInt16 channel)
            : base(rfBand, channel)
            {
            }

        /// <summary>
        /// Constructor for TdScdmaTXDacResponse.
        /// </summary>
        /// <param name="status">Status</param>
        /// <param name="info">Info</param>
        public TdScdmaTXDacResponse(Int32 status, Int32 info)
            : base(status, info)
            {
            }

        #region ISubBlock members

        /// <summary>
        /// Gets the sub-block type.
        /// </summary>
        public override SubBlockType SubBlockType
            {
            get { return SubBlockType.TdScdmaTXDacResponse; }
            }

        #endregion
        }

    /// <summary>
    /// TD-SCDMA TX DAC Request class.
    /// </summary>
    [Serializable]
    [TypeConverterAttribute(typeof(PropertySorter))]
    public sealed class TdScdmaTXDacRequest : TdScdmaSubBlock, ISerializable
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="TdScdmaTXDacRequest"/> class.
        /// </summary>
        public TdScdmaTXDacRequest()
            : base()
            {
            }

        private TdScdmaTXDacRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
            {
            this.tSActivity = (TdScdmaTimeSlots)info.GetValue("tSActivity", typeof(TdScdmaTimeSlots));
            this.modulation = (TdScdmaModulation)info.GetValue("modulation", typeof(TdScdmaModulation));
            this.scrambleCode = info.GetUInt16("scrambleCode");
            this.spreadingFactor = info.GetUInt16("spreadingFactor");
            this.syncUlId = info.GetUInt16("syncUlId");
            this.dataSize = info.GetUInt16("dataSize");
            this.tS0ControlData = (UInt16[])info.GetValue("tS0ControlData", typeof(UInt16[]));
            this.tS1ControlData = (UInt16[])info.GetValue("tS1ControlData", typeof(UInt16[]));
            this.tS2ControlData = (UInt16[])info.GetValue("tS2ControlData", typeof(UInt16[]));
            this.tS3ControlData = (UInt16[])info.GetValue("tS3ControlData", typeof(UInt16[]));
            this.tS4ControlData = (UInt16[])info.GetValue("tS4ControlData", typeof(UInt16[]));
            this.tS5ControlData = (UInt16[])info.GetValue("tS5ControlData", typeof(UInt16[]));
            this.tS6ControlData = (UInt16[])info.GetValue("tS6ControlData", typeof(UInt16[]));
            }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
            {
            base.GetObjectData(info, context);
            info.AddValue("tSActivity", this.tSActivity);
            info.AddValue("modulation", this.modulation);
            info.AddValue("scrambleCode", this.scrambleCode);
            info.AddValue("spreadingFactor", this.spreadingFactor);
            info.AddValue("syncUlId", this.syncUlId);
            info.AddValue("dataSize", this.dataSize);
            info.AddValue("tS0ControlData", this.tS0ControlData);
            info.AddValue("tS1ControlData", this.tS1ControlData);
            info.AddValue("tS2ControlData", this.tS2ControlData);
            info.AddValue("tS3ControlData", this.tS3ControlData);
            info.AddValue("tS4ControlData", this.tS4ControlData);
            info.AddValue("tS5ControlData", this.tS5ControlData);
            info.AddValue("tS6ControlData", this.tS6ControlData);
            }

        private TdScdmaTXDacRequest(
                TdScdmaBand rfBand,
                String channel)
            : base(rfBand, channel)
            {
            }

        /// <summary>
        /// Constructor for TdscdmaTXDacRequest.
        /// </summary>
        /// <param name="rfBand">Current band type.</param>
        /// <param name="channel">Current channel.</param>
        /// <param name="tSActivity">Current TS activity.</param>
        /// <param name="modulation">Current modulation type.</param>
        /// <param name="scrambleCode">Current scramble code.</param>
        /// <param name="spreadingFactor">Current spread factor.</param>
        /// <param name="syncUlId">SyncUl ID.</param>
        /// <param name="dataSize">Data size.</param>
        /// <param name="ts0ControlData">TS 0 DAC control data.</param>
        /// <param name="ts1ControlData">TS 1 DAC control data</param>
        /// <param name="ts2ControlData">TS 2 DAC control data</param>
        /// <param name="ts3ControlData">TS 3 DAC control data</param>
        /// <param name="ts4ControlData">TS 4 DAC control data</param>
        /// <param name="ts5ControlData">TS 5 DAC control data</param>
        /// <param name="ts6ControlData">TS 6 DAC control data</param>
        public TdScdmaTXDacRequest(
                    TdScdmaBand rfBand,
                    String channel,
                    TdScdmaTimeSlots tSActivity,
                    TdScdmaModulation modulation,
                    UInt16 scrambleCode,
                    UInt16 spreadingFactor,
                    UInt16 syncUlId,
                    UInt16 dataSize,
                    UInt16[] ts0ControlData,
                    UInt16[] ts1ControlData,
                    UInt16[] ts2ControlData,
                    UInt16[] ts3ControlData,
                    UInt16[] ts4ControlData,
                    UInt16[] ts5ControlData,
                    UInt16[] ts6ControlData)
            : base(rfBand, channel)
            {
            if ((ts0ControlData.Length != dataSize) ||
            (ts0ControlData.Length != dataSize) ||
            (ts0ControlData.Length != dataSize) ||
            (ts0ControlData.Length != dataSize) ||
            (ts0ControlData.Length != dataSize) ||
            (ts0ControlData.Length != dataSize))
                {
                throw new NtaBlockException(
                    "creating sub-block TdScdmaTXDacRequest: " +
                    "all data lengths must be equal DataSize.");
                }
            DataSize = dataSize;
            Modulation = modulation;
            ScrambleCode = scrambleCode;
            SpreadingFactor = spreadingFactor;
            SyncUlId = syncUlId;
            TS0ControlData = ts0ControlData;
            TS1ControlData = ts1ControlData;
            TS2ControlData = ts2ControlData;
            TS3ControlData = ts3ControlData;
            TS4ControlData = ts4ControlData;
            TS5ControlData = ts5ControlData;
            TS6ControlData = ts6ControlData;
            TSActivity = tSActivity;
            }

        /// <summary>
        /// Constructor for TdscdmaTXDacRequest.
        /// </summary>
        /// <param name="strRFBand">Current band type.</param>
        /// <param name="channel">Current channel.</param>
        /// <param name="strTSActivity">Current TS activity.</param>
        /// <param name="strModulation">Current modulation type.</param>
        /// <param name="scrambleCode">Current scramble code.</param>
        /// <param name="spreadingFactor">Current spread factor.</param>
        /// <param name="syncUlId">SyncUl ID.</param>
        /// <param name="dataSize">Data size.</param>
        /// <param name="ts0ControlData">TS 0 DAC control data.</param>
        /// <param name="ts1ControlData">TS 1 DAC control data</param>
        /// <param name="ts2ControlData">TS 2 DAC control data</param>
        /// <param name="ts3ControlData">TS 3 DAC control data</param>
        /// <param name="ts4ControlData">TS 4 DAC control data</param>
        /// <param name="ts5ControlData">TS 5 DAC control data</param>
        /// <param name="ts6ControlData">TS 6 DAC control data</param>
        public TdScdmaTXDacRequest(
                    string strRFBand,
                    String channel,
                    string strTSActivity,
                    string strModulation,
                    UInt16 scrambleCode,
                    UInt16 spreadingFactor,
                    UInt16 syncUlId,
                    UInt16 dataSize,
                    UInt16[] ts0ControlData,
                    UInt16[] ts1ControlData,
                    UInt16[] ts2ControlData,
                    UInt16[] ts3ControlData,
                    UInt16[] ts4ControlData,
                    UInt16[] ts5ControlData,
                    UInt16[] ts6ControlData)
            : base(strRFBand, channel)
            {
            if ((ts0ControlData.Length != dataSize) ||
            (ts0ControlData.Length != dataSize) ||
            (ts0ControlData.Length != dataSize) ||
            (ts0ControlData.Length != dataSize) ||
            (ts0ControlData.Length != dataSize) ||
            (ts0ControlData.Length != dataSize))
                {
                throw new NtaBlockException(
                    "creating sub-block TdScdmaTXDacRequest: " +
                    "all data lengths must be equal DataSize.");
                }
            DataSize = dataSize;
            ScrambleCode = scrambleCode;
            SpreadingFactor = spreadingFactor;
            SyncUlId = syncUlId;
            TS0ControlData = ts0ControlData;
            TS1ControlData = ts1ControlData;
            TS2ControlData = ts2ControlData;
            TS3ControlData = ts3ControlData;
            TS4ControlData = ts4ControlData;
            TS5ControlData = ts5ControlData;
            TS6ControlData = ts6ControlData;
            TdScdmaTimeSlots tSAct;
            try
                {
                tSAct = StringConversions.
                    ConvertToTdScdmaTimeSlots(strTSActivity); 
                }
            catch (ArgumentException e)
                {
                throw new NtaBlockException(
                    "String conversion failure", e);
                }
            TSActivity = tSAct;
            TdScdmaModulation td;
            try
                {
                td = StringConversions.
                    ConvertToTdScdmaModulation(strModulation); 
                }
            catch (ArgumentException e)
                {
                throw new NtaBlockException(
                    "String conversion failure", e);
                }
            Modulation = td;
            }

        #region ISubBlock memebers

        /// <summary>
        /// Gets the sub-block type.
        /// </summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
            {
            get { return SubBlockType.TdScdmaTXDacRequest; }
            }

        #endregion

        #region Public properties

        TdScdmaTimeSlots tSActivity =
            TdScdmaTimeSlots.None;
        /// <summary>
        /// Activity in each time-slot as a mask representing all time-slots
        /// <para />If activity = 0 then no activity should be made
        ///  for this frame but response will still be received
        /// </summary>
        [Editor(typeof(FlagEnumUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description(
            "Activity in each time-slot as a mask representing all time-slots\r\n\n" +
            "If activity = 0 then no activity should be made for this frame but response will still be received.")]
        [PropertyOrder(3)]
        [XmlIgnore]
        public TdScdmaTimeSlots TSActivity
            {
            get { return tSActivity; }
            set { tSActivity = value; }
            }

        /// <summary>
        /// TS activity.<para />3.X serialization compliance.
        /// </summary>
        [XmlElement("TSActivity")]
        [Browsable(false)]
        public Int16 TSActivityAsInt16
            {
            get { return (Int16)tSActivity; }
            set { tSActivity = (TdScdmaTimeSlots)value; }
            }

        TdScdmaModulation modulation;
        /// <summary>
        /// Modulation type
        /// </summary>
        [Description("Modulation Type")]
        [PropertyOrder(4)]
        public TdScdmaModulation Modulation
            {
            get { return modulation; }
            set { modulation = value; }
            }

        UInt16 scrambleCode;
        /// <summary>
        /// TDSCDMA code [0; 127]
        /// </summary>
        [PropertyOrder(5)]
        [Description("TDSCDMA code [0; 127]")]
        public UInt16 ScrambleCode
            {
            get
                { return (scrambleCode); }
            set
                {
                RangeChecker.Check(value, 0, 127);
                scrambleCode = value;
                }
            }

        UInt16 spreadingFactor;
        /// <summary>
        /// spreading factor (0=1, 1=2, 2=4, 3=8, 4=16)
        /// </summary>
        [PropertyOrder(6)]
        [Description(
            "Spreading Factor\r\n\n" +
            "spreading factor (0=1, 1=2, 2=4, 3=8, 4=16)\r")]
        public UInt16 SpreadingFactor
            {
            get { return spreadingFactor; }
            set { spreadingFactor = value; }
            }

        UInt16 syncUlId;
        /// <summary>
        /// The SyncUL ID
        /// </summary>
        [PropertyOrder(7)]
        [Description(
            "Sync UL ID\r\n\n" +
            "ID = {0...255}")]
        public UInt16 SyncUlId
            {
            get { return syncUlId; }
            set { syncUlId = value; }
            }

        [NonSerialized]
        UInt16 dataSize;
        /// <summary>
        /// Data size in 16bit words.
        /// <para />Unit of Measure: the size of each TSx_DAC value
        /// in 16bit words (1=16bit, 2=32bit...)
        /// </summary>
        [PropertyOrder(8)]
        [Description(
            "Size of each TSx_DAC value in 16bit words(1=16bit, 2=32bit...)")]
        public UInt16 DataSize
            {
            get { return dataSize; }
            set { dataSize = value; }
            }

        UInt16[] tS0ControlData;
        /// <summary>
        /// List of TS0 Control Data.
        /// </summary>
        [PropertyOrder(9)]
        [Editor(typeof(CustomArrayEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description(
            "RF chipset vendor agreed content")]
        public UInt16[] TS0ControlData
            {
            get { return tS0ControlData; }
            set { tS0ControlData = value; }
            }

        UInt16[] tS1ControlData;
        /// <summary>
        /// List of TS1 Control Data.
        /// </summary>
        [PropertyOrder(10)]
        [Editor(typeof(CustomArrayEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description(
            "RF chipset vendor agreed content")]
        public UInt16[] TS1ControlData
            {
            get { return tS1ControlData; }
            set { tS1ControlData = value; }
            }

        UInt16[] tS2ControlData;
        /// <summary>
        /// List of TS2 Control Data.
        /// </summary>
        [PropertyOrder(11)]
        [Editor(typeof(CustomArrayEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description(
            "RF chipset vendor agreed content")]
        public UInt16[] TS2ControlData
            {
            get { return tS2ControlData; }
            set { tS2ControlData = value; }
            }

        UInt16[] tS3ControlData;
        /// <summary>
        /// List of TS3 Control Data.
        /// </summary>
        [PropertyOrder(12)]
        [Editor(typeof(CustomArrayEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description(
            "RF chipset vendor agreed content")]
        public UInt16[] TS3ControlData
            {
            get { return tS3ControlData; }
            set { tS3ControlData = value; }
            }

        UInt16[] tS4ControlData;
        /// <summary>
        /// List of TS4 Control Data.
        /// </summary>
        [PropertyOrder(13)]
        [Editor(typeof(CustomArrayEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description(
            "RF chipset vendor agreed content")]
        public UInt16[] TS4ControlData
            {
            get { return tS4ControlData; }
            set { tS4ControlData = value; }
            }

        UInt16[] tS5ControlData;
        /// <summary>
        /// List of TS5 Control Data.
        /// </summary>
        [PropertyOrder(14)]
        [Editor(typeof(CustomArrayEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description(
            "RF chipset vendor agreed content")]
        public UInt16[] TS5ControlData
            {
            get { return tS5ControlData; }
            set { tS5ControlData = value; }
            }

        UInt16[] tS6ControlData;
        /// <summary>
        /// List of TS6 Control Data.
        /// </summary>
        [PropertyOrder(15)]
        [Editor(typeof(CustomArrayEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description(
            "RF chipset vendor agreed content")]
        public UInt16[] TS6ControlData
            {
            get { return tS6ControlData; }
            set { tS6ControlData = value; }
            }
        #endregion
        }
    }
