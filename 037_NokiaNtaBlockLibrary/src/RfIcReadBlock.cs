using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
    {
    /// <summary>
    /// RF IC Read Response class
    /// </summary>
    public sealed class RfIcReadResponse : ResponseSubBlockData
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="RfIcReadResponse"/> class.
        /// </summary>
        public RfIcReadResponse()
            { }

        /// <summary>
        /// Intializes a new instance of RfIcReadResponse class.
        /// </summary>
        /// <param name="data">list of data.</param>
        public RfIcReadResponse(List<UInt16> data) : base(data) { }

        /// <summary>
        /// Intializes a new instance of RfIcReadResponse class.
        /// </summary>
        /// <param name="status">status.</param>
        /// <param name="info">info.</param>
        /// <param name="data">list of data.</param>
        public RfIcReadResponse(
            Int32 status,
            Int32 info,
            List<UInt16> data) : base(status, info, data) { }

        /// <summary>
        /// Intializes a new instance of RfIcReadResponse class.
        /// </summary>
        /// <param name="status">status.</param>
        /// <param name="info">info.</param>
        public RfIcReadResponse(Int32 status, Int32 info) :
            base(status, info) { }

        /// <summary>
        /// Gets the sub-block type.
        /// </summary>
        public override SubBlockType SubBlockType
            {
            get { return SubBlockType.RfIcReadResponse; }
            }
        }

    /// <summary>
    /// RF IC Read Request class
    /// </summary>
    [Serializable]
    [TypeConverterAttribute(typeof(PropertySorter))]
    public sealed class RfIcReadRequest : SubBlock, ISerializable
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="RfIcReadRequest"/> class.
        /// </summary>
        public RfIcReadRequest()
            : base()
            {
            }

        private RfIcReadRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
            {
            this.identifier = info.GetUInt16("identifier");
            this.offset = info.GetUInt16("offset");
            this.dataLength = info.GetUInt16("dataLength");
            }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
            {
            base.GetObjectData(info, context);
            info.AddValue("identifier", this.identifier);
            info.AddValue("offset", this.offset);
            info.AddValue("dataLength", this.dataLength);
            }

        /// <summary>
        /// Constructor for RfIcReadRequest.
        /// </summary>
        /// <param name="dataLength">Data Length.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="offset">Offset.</param>
        public RfIcReadRequest(
                    UInt16 dataLength,
                    UInt16 identifier,
                    UInt16 offset)
            : base()
            {
            DataLength = dataLength;
            Identifier = identifier;
            Offset = offset;
            }
        #region ISubBlock members
        ///<summary>
        /// SubBlock Type.
        ///</summary>
        ///<returns>
        /// Subblock Type.
        ///</returns>
        ///<param>
        /// No parameters.
        ///</param>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
            {
            get { return SubBlockType.RfIcReadRequest; }
            }

        #endregion

        #region Public properties
        UInt16 identifier;
        /// <summary>
        /// Identifier.<para />Unit of measure:
        /// The logical identifier defining the data from which data
        /// is to be read.
        /// <list type="bullet">
        /// <listheader><description>e.g.example:</description></listheader>
        /// <item><description>VBAT</description></item>
        /// <item><description>PA Temperature</description></item>
        /// <item><description>XTAL Temperature</description></item>
        /// <item><description>GSM850_RX_GAIN_TABLE</description></item>
        /// <item><description>GSM900_RX_GAIN_TABLE</description></item>
        /// <item><description>GSM_TX_PCL_TABLE</description></item>
        /// <item><description>...</description></item>
        /// </list>
        /// The defined logical identifers are RF chip specific and must
        /// be defined by the vendor!
        /// </summary>
        [PropertyOrder(1)]
        [Description(
            "Logical identifier of data\r\n\n" +
            "e.g. VBAT, PA Temperature, XTAL Temperature, GSM850_RX_GAIN_TABLE, GSM900_RX_GAIN_TABLE, GSM_TX_PCL_TABLE etc., these must be defined by chipset vendor!!")]
        public UInt16 Identifier
            {
            get { return identifier; }
            set { identifier = value; }
            }

        UInt16 offset;
        /// <summary>
        /// Offset.
        /// <para />Unit of measure: Offset inside data defined
        /// by the logical identifier.
        /// </summary>
        [PropertyOrder(2)]
        [Description("Offset inside data specified by logical identifier")]
        public UInt16 Offset
            {
            get { return offset; }
            set { offset = value; }
            }

        [NonSerialized]
        UInt16 dataLength;
        /// <summary>
        /// DataLength.
        /// <para />Unit of measure: Number of 16bit words to read.
        /// </summary>
        [PropertyOrder(3)]
        [Description(
@"Number of 16bit words to read")]
        public UInt16 DataLength
            {
            get { return dataLength; }
            set { dataLength = value; }
            }
        #endregion
        }
    }
