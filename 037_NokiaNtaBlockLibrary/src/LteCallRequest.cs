/*
 * Carries the parameters of an LTE call setup sub block: band, downlink channel, power levels,
 * modulation, bandwidth, resource block allocation and network signal value. Values arrive through
 * the property setters, the full constructor or runtime serialization, and none of these paths
 * validates them. Serialization is paired: GetObjectData writes each field under a fixed key, and
 * the private SerializationInfo constructor reads the same keys back, with the base class handling
 * its own fields first on both sides. The Description and PropertyOrder attributes control how a
 * property grid labels and sorts the fields.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// LteCallRequest subblock, LTE FDD call setup
    /// </summary>
    [Serializable, TypeConverter(typeof(Nokia.NtaBlockLibrary.UISupport.PropertySorter))]
    public sealed class LteCallRequest : SubBlock, System.Runtime.Serialization.ISerializable
    {
        #region Private member variables
        /// <summary>
        /// GetObjectData still adds protocol by name, so under the custom ISerializable path this
        /// field is written and restored like the others.
        /// </summary>
        [NonSerialized]
        private LteProtocol protocol;
        private Nokia.NtaBlockLibrary.LteBand rfBand;
        /// <summary>
        /// Kept as text; nothing in this class parses it or checks it against a channel range.
        /// </summary>
        private string downLinkChannel;
        /// <summary>
        /// Both power levels are Q8 fixed point at 1/256 dBm per unit: -5120 means -20 dBm, and the
        /// short range spans -128 to about 127.996 dBm. Zero, meaning 0 dBm, is the default until
        /// set.
        /// </summary>
        private short txClosedLoopPower = 0;
        private short rxDownlinkLevel = 0;
        private Nokia.NtaBlockLibrary.LteModulation modulation;
        /// <summary>
        /// Holds a code, not MHz: per the Bandwidth description, 0 selects 1.4 MHz and 3 selects 10
        /// MHz.
        /// </summary>
        private ushort bandwidth;
        /// <summary>
        /// Count and start index are stored independently; this class does not check that start
        /// plus count stays within any limit.
        /// </summary>
        private ushort resourceBlocks;
        private ushort resourceBlockStartIndex;
        /// <summary>
        /// Defaults to NS1, which the parameterless constructor keeps and the full constructor
        /// overwrites.
        /// </summary>
        private Nokia.NtaBlockLibrary.LteNetworkSignalValueEnum networkSignalValue =
            Nokia.NtaBlockLibrary.LteNetworkSignalValueEnum.NS1;
        #endregion
        #region Initialization
        /// <summary>
        /// Default constructor having no parameters. Used at serialization.
        /// </summary>
        public LteCallRequest()
        {
        }

        /// <summary>
        /// Called by the runtime formatter during deserialization; base(info, context) restores the
        /// SubBlock fields before this body reads its own.
        /// </summary>
        private LteCallRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Each key and read type must match what GetObjectData writes. The shorts use
            // GetInt16, the ushorts use GetUInt16, and the enum-typed fields go through GetValue
            // with their type and then a cast. A renamed or missing key makes deserialization
            // fail.
            this.protocol = (LteProtocol)info.GetValue("protocol", typeof(LteProtocol));
            this.rfBand = (Nokia.NtaBlockLibrary.LteBand)info.GetValue("rfBand", typeof(Nokia.NtaBlockLibrary.LteBand));
            this.downLinkChannel = info.GetString("downLinkChannel");
            this.txClosedLoopPower = info.GetInt16("txClosedLoopPower");
            this.rxDownlinkLevel = info.GetInt16("rxDownlinkLevel");
            this.modulation = (Nokia.NtaBlockLibrary.LteModulation)info.GetValue("modulation", typeof(Nokia.NtaBlockLibrary.LteModulation));
            this.bandwidth = info.GetUInt16("bandwidth");
            this.resourceBlocks = info.GetUInt16("resourceBlocks");
            this.resourceBlockStartIndex = info.GetUInt16("resourceBlockStartIndex");
            this.networkSignalValue = (Nokia.NtaBlockLibrary.LteNetworkSignalValueEnum)info.GetValue("networkSignalValue", typeof(Nokia.NtaBlockLibrary.LteNetworkSignalValueEnum));
        }

        /// <summary>
        /// Explicit interface implementation, so it is reached only through ISerializable. The base
        /// call must stay so the SubBlock fields are stored alongside these.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Keys are looked up by name when reading, so the order of these calls does not
            // matter. Each string must still equal the one used in the deserialization
            // constructor.
            info.AddValue("protocol", this.protocol);
            info.AddValue("rfBand", this.rfBand);
            info.AddValue("downLinkChannel", this.downLinkChannel);
            info.AddValue("txClosedLoopPower", this.txClosedLoopPower);
            info.AddValue("rxDownlinkLevel", this.rxDownlinkLevel);
            info.AddValue("modulation", this.modulation);
            info.AddValue("bandwidth", this.bandwidth);
            info.AddValue("resourceBlocks", this.resourceBlocks);
            info.AddValue("resourceBlockStartIndex", this.resourceBlockStartIndex);
            info.AddValue("networkSignalValue", this.networkSignalValue);
        }

        #region Public members and properties
        /// <summary>
        /// Sub block key
        /// </summary>
        /// <value>LTE_BLOCK_RRC_CONNECT</value>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(0)]
        public override SubBlockType SubBlockType { get { return SubBlockType.LteCallRequest; } }

        /// <summary>
        /// protocol to use
        /// 0=FDD, 1=TDD
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(1)]
        [Description("0=FDD, 1=TDD")]
        public LteProtocol Protocol { get { return protocol; } set { protocol = value; } }

        /// <summary>
        /// LTE band
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(2)]
        [Description("LTE Band")]
        public Nokia.NtaBlockLibrary.LteBand RFBand { get { return this.rfBand; } set { this.rfBand = value; } }

        /// <summary>
        /// Channel Number
        /// 0‐131071
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(3)]
        [Description("3gpp E-UTRA")]
        public string DownLinkChannel { get { return this.downLinkChannel; } set { this.downLinkChannel = value; } }

        /// <summary>
        /// TX power level dBm 	    
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(4)]
        [TypeConverter(typeof(Nokia.NtaBlockLibrary.UISupport.Q8dBmTypeConverter))]
        [Description("Interpreted value = Value (Q8)\r\nUnit of measure [dBm]\r\nAvailable Range: [-128.996 ,127.996] dBm\r\nResolution:  1/256 dBm/bit\r\n")]
        public short TXClosedLoopPower { get { return this.txClosedLoopPower; } set { this.txClosedLoopPower = value; } }

        /// <summary>
        /// RX downlink level dBm
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(5)]
        [TypeConverter(typeof(Nokia.NtaBlockLibrary.UISupport.Q8dBmTypeConverter))]
        [Description("Interpreted value = Value (Q8)\r\nUnit of measure [dBm]\r\nAvailable Range: [-128.996 ,127.996] dBm\r\nResolution:  1/256 dBm/bit\r\n")]
        public short RxDownlinkLevel { get { return rxDownlinkLevel; } set { rxDownlinkLevel = value; } }

        /// <summary>
        /// Defines modulation used in LTE communication.
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(6)]
        [Description("Modulation type 0= QPSK, 1=16-QAM, 2=64-QAM")]
        public Nokia.NtaBlockLibrary.LteModulation Modulation { get { return this.modulation; }  set { this.modulation = value; } }

        /// <summary>
        /// Defines the bandwidth used for transmission.
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(7)]
        [Description("Bandwidth\r\n\n0 = 1.4 MHz\r\n1 = 3 MHz\r\n2 = 5 MHz\r\n3 = 10 MHz\r\n4 = 15 MHz\r\n5 =  = 20 MHz")]
        public ushort Bandwidth { get { return bandwidth; } set { bandwidth = value; } }

        /// <summary>
        /// Defines how many resource blocks are used (1...100)
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(8)]
        [Description("Number of resource blocks used\r\n\n")]
        public ushort ResourceBlocks { get { return resourceBlocks; } set { resourceBlocks = value; } }

        /// <summary>
        /// Specifies the start number (0...99) of the resource blocks starting from the left hand side.
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(9)]
        [Description("Specifies the start number of the resource blocks")]
        public ushort ResourceBlockStartIndex { get { return resourceBlockStartIndex; } set { resourceBlockStartIndex = value; } }

        /// <summary>
        /// Desired network signal value.
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(10)]
        [Description("NS = 1, 2, … 15 (default = NS1)")]
        public LteNetworkSignalValueEnum NetworkSignalValue { get { return networkSignalValue; } set { networkSignalValue = value; } }
        #endregion
        #endregion

        #region Constructor

        /// <summary>
        /// Assigns every field straight from the arguments, skipping the property setters. No
        /// argument is checked, so a null downLinkChannel or any ushort value is stored as given.
        /// </summary>
        public LteCallRequest(Nokia.NtaBlockLibrary.LteProtocol protocol, Nokia.NtaBlockLibrary.LteBand lteBand, string downLinkChannel,
            short txClosedLoopPower, short rxDownlinkLevel, Nokia.NtaBlockLibrary.LteModulation modulation, ushort bandwidth, ushort resourceBlocks,
            ushort resourceBlockStartIndex, Nokia.NtaBlockLibrary.LteNetworkSignalValueEnum networkSignalValue)
        {
            this.protocol = protocol;
            this.rfBand = lteBand;
            this.downLinkChannel = downLinkChannel;
            this.txClosedLoopPower = txClosedLoopPower;
            this.rxDownlinkLevel = rxDownlinkLevel;
            this.modulation = modulation;
            this.bandwidth = bandwidth;
            this.resourceBlocks = resourceBlocks;
            this.resourceBlockStartIndex = resourceBlockStartIndex;
            this.networkSignalValue = networkSignalValue;
        }

        #endregion
    }
}
