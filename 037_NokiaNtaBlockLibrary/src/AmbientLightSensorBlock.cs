/*
 * Defines the ambient light sensor sub-blocks: calibration, raw measurement, unit measurement and
 * wait-for-trigger requests with their replies, plus the calibration point type they share. Each
 * request derives from SubBlock and serializes itself by hand, chaining to the base for SubBlock's
 * part and writing its own fields under fixed string keys that its private constructor reads back.
 * Replies extend ResponseSubBlock, so status and info travel with every reply, and each adds at
 * most two payload fields. ALSPoint follows the same pattern as the accelerometer calibration
 * point and writes to the same static length counter in DataLengthEditor through its RefRawValue
 * getter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Runtime.Serialization;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    [Serializable()]
    [TypeConverter(typeof(PropertySorter))]
	public sealed class ALSCalibrateRequest : SubBlock, ISerializable {
		
		/// <summary>
		/// The field is named points, while the property and the constructor use SensorCalibPoints.
		/// The serialization key is "points", which does not depend on either name but must match
		/// in both serialization methods.
		/// </summary>
		private List<ALSPoint> points = new List<ALSPoint>();
		
		public ALSCalibrateRequest () {
		}

		private ALSCalibrateRequest(SerializationInfo info, StreamingContext context) : base(info, context) {
			// The cast assumes the stored object is a List of ALSPoint; a value of another type
			// under this key throws InvalidCastException here.
			this.points = (List<ALSPoint>)info.GetValue("points", typeof(List<ALSPoint>));
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
			info.AddValue("points", this.points);
		}



        /// <summary>
        /// Keeps the caller's list by reference. There is no count argument, because
        /// NumberOfCalibPoints reads the count from this list.
        /// </summary>
        public ALSCalibrateRequest(List<ALSPoint> sensorCalibPoints) {
            this.SensorCalibPoints = sensorCalibPoints;
		}



		[PropertyOrder(0)]
		public override SubBlockType SubBlockType {
			get { return SubBlockType.ALSCalibrateRequest; }
		}

		[PropertyOrder(1)]
		[Description("Number of points used in calibration")]
		public ushort NumberOfCalibPoints {
			// Computed from the list on each read, e.g. 5 points gives 5. A count above 65535
			// wraps in the default unchecked context, and with no setter the value is read-only in
			// the grid.
			get { return (ushort)points.Count; }
		}

        [Description("List of ALS Calibration Point")]
		[Editor(typeof(CustomCollectionEditor),typeof(UITypeEditor))]
		[PropertyOrder(2)]
		public List<ALSPoint> SensorCalibPoints {
			get { return points; }
			set { points = value; }
		}
    }




















    /// <summary>
    /// Calibration reply: status and info from the base, plus a size and a byte list that this
    /// class keeps as two separate values.
    /// </summary>
    public sealed class ALSCalibrateResponse : ResponseSubBlock {

		/// <summary>
		/// Not derived from calibData.Count; a caller filling the reply must set both values to
		/// agree.
		/// </summary>
		private ushort sizeOfCalibData;
		private List<byte> calibData;

		public ALSCalibrateResponse() {
		}

		public ALSCalibrateResponse(int status, int info) : base(status, info) {
		}

        public ALSCalibrateResponse(int status, int info, ushort sizeOfCalibData, List<byte> calibData) : base(status, info) {
            this.SizeOfCalibData = sizeOfCalibData;
            this.CalibData       = calibData;
		}



		public override SubBlockType SubBlockType {
			get { return SubBlockType.ALSCalibrateResponse; }
		}

		public ushort SizeOfCalibData {
			get { return sizeOfCalibData; }
			set { sizeOfCalibData = value; }
		}

		public List<byte> CalibData {
			get { return calibData; }
			set { calibData = value; }
		}
        public override object Clone()
        {
            throw new NtaBlockException("Not yet implemented");
        }
    }



















    /// <summary>
    /// One ambient light calibration point. Its four fields are serialized by name, with no base
    /// class involved, so a new field needs adding to both GetObjectData and the protected
    /// constructor.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(PropertySorter))]
    public class ALSPoint : ISerializable
    {
        #region members
        
        [NonSerialized]
        private ALScalibPointType pointType;
		private ushort time;
		private ushort size;
        private List<byte> refRawValue = new List<byte>();

        #endregion

        #region constructors / destructors

        public ALSPoint() {
        }

        public ALSPoint(ALScalibPointType pointType, ushort time, ushort size, List<byte> refRawValue) {
            this.PointType   = pointType;
            this.Time        = time;
            this.Size        = size;
            this.RefRawValue = refRawValue;
        }

        #endregion

        #region properties

        [Description("Calibration Point Type\r\n\nTEST_NTA_SENSOR_ALS_POINT_VISIBLE_LIGHT = 0x0001")]
        [PropertyOrder(10)]
        public ALScalibPointType PointType
        {
            get { return pointType; }
            set { pointType = value; }
        }

        [PropertyOrder(20)]
        [Description("Size of Raw Data Sample \r\n\nSize = N, Range < 1000")]
        [Editor(typeof(DataLengthEditor), typeof(UITypeEditor))]
        public ushort Size
        {
            get { return size; }
            set { size = value; }
        }

        [PropertyOrder(30)]
        [Description("Time \r\n\nTime(ms) to measure the calibration point")]
        public ushort Time
        {
            get { return time; }
            set { time = value; }
        }

        [PropertyOrder(40)]
        [Description("Raw Sample from reference unit")]
        [Editor(typeof(CollectionEditor), typeof(UITypeEditor))]
		public List<byte> RefRawValue {
			// Each read copies a non-empty list's length into DataLengthEditor.dataArrayCount,
			// e.g. 8 bytes sets 8, and an empty list leaves the value unchanged. Because that
			// counter is static, reading any point updates the value seen for all of them.
			get {
                if(refRawValue.Count != 0)
                { 
                    DataLengthEditor.dataArrayCount = (ushort)refRawValue.Count;
                }
                return refRawValue;
            }
			set { refRawValue = value; }
		}
        #endregion
        #region ISerializable Members
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("pointType", this.pointType);
            info.AddValue("time", this.time);
            info.AddValue("size", this.size);
            info.AddValue("refRawValue", this.refRawValue);
        }

        /// <summary>
        /// Protected so that a derived point type can chain to it; each key read here must match
        /// the one written in GetObjectData.
        /// </summary>
        protected ALSPoint(SerializationInfo info, StreamingContext context)
        {
            this.pointType = (ALScalibPointType)info.GetValue("pointType", typeof(ALScalibPointType));
            this.time = info.GetUInt16("time");
            this.size = info.GetUInt16("size");
            this.refRawValue = (List<byte>)info.GetValue("refRawValue", typeof(List<byte>));
        }
        #endregion
    }















    /// <summary>
    /// Raw measurement request with one duration field. Its serialized form comes only from the
    /// GetObjectData and constructor pair, under the key "time".
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(PropertySorter))]
	public sealed class ALSRawMeasurementRequest : SubBlock, ISerializable {
		
		[NonSerialized]
        private ushort time;
		
        public ALSRawMeasurementRequest () {
		}

        private ALSRawMeasurementRequest(SerializationInfo info, StreamingContext context) : base(info, context) {
            this.time = info.GetUInt16("time");
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("time", this.time);
        }

        public ALSRawMeasurementRequest(ushort time) {
            this.Time = time;
		}



        [PropertyOrder(0)]
        public override SubBlockType SubBlockType {
			get { return SubBlockType.ALSRawMeasurementRequest; }
		}

		[Description("Time(ms)")]
		[PropertyOrder(1)]
		public ushort Time {
			get { return time; }
			set { time = value; }
		}
	}



















    public sealed class ALSRawMeasurementResponse : ResponseSubBlock {

		/// <summary>
		/// Kept apart from rawData, and nothing checks the two against each other.
		/// </summary>
		private ushort sizeOfRawSample;
		private List<byte> rawData;

		public ALSRawMeasurementResponse() {
		}

		public ALSRawMeasurementResponse(int status, int info) : base(status, info) {
		}

        public ALSRawMeasurementResponse(int status, int info, ushort sizeOfRawSample, List<byte> rawData) : base(status, info) {
            this.SizeOfRawSample = sizeOfRawSample;
            this.RawData         = rawData;
		}



		public override SubBlockType SubBlockType {
			get { return SubBlockType.ALSRawMeasurementResponse; }
		}

		public ushort SizeOfRawSample {
			get { return sizeOfRawSample; }
			set { sizeOfRawSample = value; }
		}

		public List<byte> RawData {
			get { return rawData; }
			set { rawData = value; }
		}
        public override object Clone()
        {
            throw new NotImplementedException();
        }
    }


















    /// <summary>
    /// Unit measurement request, identical in shape to the raw request except for the sub-block
    /// type it reports.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(PropertySorter))]
	public sealed class ALSUnitMeasurementRequest : SubBlock, ISerializable {
		
		private ushort time;
		
		public ALSUnitMeasurementRequest () {
		}

		private ALSUnitMeasurementRequest(SerializationInfo info, StreamingContext context) : base(info, context) {
			this.time = info.GetUInt16("time");
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
			info.AddValue("time", this.time);
		}

        public ALSUnitMeasurementRequest(ushort time) {
            this.Time = time;
		}



        [PropertyOrder(0)]
        public override SubBlockType SubBlockType {
			get { return SubBlockType.ALSUnitMeasurementRequest; }
		}

		[Description("Time(ms)")]
		[PropertyOrder(1)]
		public ushort Time {
			get { return time; }
			set { time = value; }
		}
	}



















    public sealed class ALSUnitMeasurementResponse : ResponseSubBlock {

		/// <summary>
		/// A single unsigned reading stored as given; this class applies no conversion to it.
		/// </summary>
		private uint unitData;

		public ALSUnitMeasurementResponse() {
		}

		public ALSUnitMeasurementResponse(int status, int info) : base(status, info) {
		}

        public ALSUnitMeasurementResponse(int status, int info, uint unitData) : base(status, info) {
            this.UnitData = unitData;
		}



		public override SubBlockType SubBlockType {
			get { return SubBlockType.ALSUnitMeasurementResponse; }
		}

		public uint UnitData {
			get { return unitData; }
			set { unitData = value; }
		}
        public override object Clone()
        {
            throw new NotImplementedException();
        }
    }



















    /// <summary>
    /// Asks the device to wait until light reaches a level or time runs out. Both fields are
    /// serialized by key and restored in the same order in the private constructor.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(PropertySorter))]
	public sealed class ALSWaitRequest : SubBlock, ISerializable {
		
		/// <summary>
		/// Given in mLux per Description, so 500 lux is written as 500000; being unsigned, it
		/// cannot be negative.
		/// </summary>
		private uint triggerLevel;
		/// <summary>
		/// As a ushort this caps the wait at 65535 ms, about 65.5 seconds.
		/// </summary>
		private ushort timeout;
		
        public ALSWaitRequest() {
		}

        private ALSWaitRequest(SerializationInfo info, StreamingContext context) : base(info, context) {
            this.triggerLevel = info.GetUInt32("triggerLevel");
            this.timeout = info.GetUInt16("timeout");
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("triggerLevel", this.triggerLevel);
            info.AddValue("timeout", this.timeout);
        }

        public ALSWaitRequest(uint triggerLevel, ushort timeout) {
            this.TriggerLevel = triggerLevel;
            this.TimeOut      = timeout;
		}



        [PropertyOrder(0)]
        public override SubBlockType SubBlockType {
			get { return SubBlockType.ALSWaitRequest; }
		}

		[PropertyOrder(1)]
		[Description("Triggering light intensity level in mLux")]
		public uint TriggerLevel {
			get { return triggerLevel; }
			set { triggerLevel = value; }
		}

		[Description("Maximum amount of time in ms to wait for trigger")]
		[PropertyOrder(2)]
		public ushort TimeOut {
			get { return timeout; }
			set { timeout = value; }
		}
	}



















    public sealed class ALSWaitResponse : ResponseSubBlock {

		/// <summary>
		/// The last sample reported in the wait reply, held as an unsigned value with no
		/// conversion.
		/// </summary>
		private uint lastSample;

		public ALSWaitResponse() {
		}

		public ALSWaitResponse(int status, int info) : base(status, info) {
		}

        public ALSWaitResponse(int status, int info, uint lastSample) : base(status, info) {
            this.LastSample = lastSample;
		}



		public override SubBlockType SubBlockType {
			get { return SubBlockType.ALSWaitResponse; }
		}

		public uint LastSample {
			get { return lastSample; }
			set { lastSample = value; }
		}
        public override object Clone()
        {
            throw new NotImplementedException();
        }
    }
}
