using System;
using System.Collections.Generic;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
    {
    /// <summary>
    /// RF IC Write Response class
    /// </summary>
    public sealed class RfIcWriteResponse : ResponseSubBlock
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="RfIcWriteResponse"/> class.
        /// </summary>
        public RfIcWriteResponse()
            : base()
            {
            }

        /// <summary>
        /// Intializes a new instance of RfIcWriteResponse class.
        /// </summary>
        /// <param name="dataLengthWritten">Data written length.</param>
        public RfIcWriteResponse(UInt16 dataLengthWritten) :
            base()
            {
            DataLengthWritten = dataLengthWritten;
            }

        /// <summary>
        /// Intializes a new instance of RfIcWriteResponse class.
        /// </summary>
        /// <param name="status">Status.</param>
        /// <param name="info">info.</param>
        /// <param name="dataLengthWritten">Data length written.</param>
        public RfIcWriteResponse(Int32 status, Int32 info,
            UInt16 dataLengthWritten) :
            base(status, info)
            {
            DataLengthWritten = dataLengthWritten;
            }

        /// <summary>
        /// Intializes a new instance of RfIcWriteResponse class.
        /// </summary>
        /// <param name="status">Status.</param>
        /// <param name="info">Info.</param>
        public RfIcWriteResponse(Int32 status, Int32 info) :
            base(status, info)
            {
            }

        /// <summary>
        /// Gets the sub-block type.
        /// </summary>
        public override SubBlockType SubBlockType
            {
            get { return SubBlockType.RfIcWriteResponse; }
            }

        #region Public properties
        UInt16 dataLengthWritten;
        /// <summary>
        /// DataLengthWritten.
        /// </summary>
        public UInt16 DataLengthWritten
            {
            get { return dataLengthWritten; }
            set { dataLengthWritten = value; }
            }
        #endregion
        }

    /// <summary>
    /// RF IC Write Request class
    /// </summary>
    [Serializable]
    [TypeConverterAttribute(typeof(PropertySorter))]
    public sealed class RfIcWriteRequest : SubBlock
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="RfIcWriteRequest"/> class.
        /// </summary>
        public RfIcWriteRequest()
            : base()
            {
            }

        /// <summary>
        /// Constructor for RfIcWriteRequest.
        /// </summary>
        /// <param name="data">Data.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="offset">Offset.</param>
        public RfIcWriteRequest(
                List<UInt16> data,
                UInt16 identifier,
                UInt16 offset)
            : base()
            {
            Data = data;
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
            get { return SubBlockType.RfIcWriteRequest; }
            }

        #endregion

        #region Public properties
        UInt16 identifier;
        /// <summary>
        /// Identifier.<para />Unit of measure: name of the variable
        /// in which data is to be written.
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
        /// Offset.<para />Unit of measure: Offset inside data defined
        /// by the logical identifier.
        /// </summary>
        [PropertyOrder(2)]
        [Description("Offset inside data specified by logical identifier")]
        public UInt16 Offset
            {
            get { return offset; }
            set { offset = value; }
            }

        /// <summary>
        /// DataLength.<para />
        /// Unit of measure: Number of 16bit words in data section.
        /// </summary>
        [PropertyOrder(3)]
        [Description(
@"Number of 16bit words in data section")]
        public UInt16 DataLength
            {
            get { return (UInt16)data.Count; }
            }

        [NonSerialized]
        List<UInt16> data = new List<UInt16>();
        /// <summary>
        /// Data.<para />Unit of measure:
        /// List of 16-bit unsigned integers to write at offset.
        /// </summary>
        [PropertyOrder(4)]
        [Description(
            "Data to write")]
        public List<UInt16> Data
            {
            get { return data; }
            set { data = value; }
            }
        #endregion
        }
    }
