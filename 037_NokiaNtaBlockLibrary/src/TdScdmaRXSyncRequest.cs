using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;
using System.Xml.Serialization;

namespace Nokia.NtaBlockLibrary
    {
    /// <summary>
    /// TD-SCDMA RX sync Request sub-block.
    /// </summary>
    [Serializable]
    [TypeConverterAttribute(typeof(PropertySorter))]
    public sealed class TdScdmaRXSyncRequest : TdScdmaSubBlockPoints, ISerializable
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="TdScdmaRXSyncRequest"/> class.
        /// </summary>
        public TdScdmaRXSyncRequest()
            : base()
            {
            }

        private TdScdmaRXSyncRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
            {
            this.timeout = info.GetUInt16("timeout");
            }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
            {
            base.GetObjectData(info, context);
            info.AddValue("timeout", this.timeout);
            }

        private TdScdmaRXSyncRequest(
                List<TdScdmaRXPoint> points)
            : base(points)
            {
            }
        /// <summary>
        /// Initializes a new instance of the <see cref="TdScdmaRXSyncRequest"/> class.
        /// </summary>
        /// <param name="points">TDSCDMA swapping points list.<para />
        /// The length of the list is limited to 255 points.</param>
        /// <param name="timeout">Timeout, the maximum time to wait
        /// for the signal level to reach a sync point.</param>
        public TdScdmaRXSyncRequest(
                List<TdScdmaRXPoint> points,
                UInt16 timeout)
            : base(points)
            {
            Timeout = timeout;
            }

        #region ISubBlock memebers

        /// <summary>
        /// Gets the sub-block type.
        /// </summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
            {
            get { return SubBlockType.TdScdmaRXSyncRequest; }
            }

        #endregion

        #region Public properties

        [NonSerialized]
        UInt16 timeout = 0;
        /// <summary>
        /// A Timeout represents the maximum time to wait for RSSI
        /// signal to reach a sync point.
        /// <para />Unit of measure: TDSCDMA Frametime
        /// <para />Range: [0;327.68] s
        /// <para />Resolution : 5 ms/bit
        /// </summary>
        [PropertyOrder(10)]
        [Description(
            "Unit of measure: TDSCDMA Frametime\r\n" +
            "Range: [0;327.68] sResolution : 5 ms/bit")]
        public UInt16 Timeout
            {
            get { return timeout; }
            set { timeout = value; }
            }
        #endregion
        }
    }
