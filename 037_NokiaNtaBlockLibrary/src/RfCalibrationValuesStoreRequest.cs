using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
    {
    /// <summary>
    /// RF Calibration Values Store Request class
    /// </summary>
    [Serializable]
    [TypeConverterAttribute(typeof(PropertySorter))]
    public sealed class RfCalibrationValuesStoreRequest : SubBlock, ISerializable
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="RfCalibrationValuesStoreRequest"/> class.
        /// </summary>
        public RfCalibrationValuesStoreRequest()
            : base()
            {
            }

        private RfCalibrationValuesStoreRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
            {
            this.config = info.GetInt16("config");
            }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
            {
            base.GetObjectData(info, context);
            info.AddValue("config", this.config);
            }

        /// <summary>
        /// Constructor for RfCalibrationValuesStoreRequest.
        /// </summary>
        /// <param name="config">Vendor defined configuration.</param>
        public RfCalibrationValuesStoreRequest(Int16 config)
            : base()
            {
            Config = config;
            }

        #region ISubBlock members

        /// <summary>
        /// Gets the sub-block type.
        /// </summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
            {
            get { return SubBlockType.RfCalibrationValuesStoreRequest; }
            }

        #endregion

        #region Public properties

        [NonSerialized]
        Int16 config;
        /// <summary>
        /// Config, defined by vendor.
        /// <para />Could be configuration data, band info etc.
        /// </summary>
        [PropertyOrder(1)]
        [Description(
            "Defined by vendor\r\n\n" +
            "Could be configuration data, band info etc.")]
        public Int16 Config
            {
            get { return config; }
            set { config = value; }
            }
        #endregion
        }
    }
