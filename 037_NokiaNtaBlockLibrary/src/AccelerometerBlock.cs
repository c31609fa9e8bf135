/*
 * Defines the accelerometer request and response sub-blocks and the calibration point they carry,
 * each as a plain property holder that a property grid can edit and .NET serialization can store.
 * Requests derive from SubBlock and implement ISerializable by hand: the private constructor reads
 * back the same named keys that GetObjectData writes, after the base class has handled its own
 * part. Responses derive from ResponseSubBlock, which holds the status and info integers every
 * reply carries, and add the sensor payload. AccelerometerCalibrateRequest holds a list of
 * AccelerometerPoint objects, and each point's RefRawValue getter writes its length into
 * DataLengthEditor's shared static count.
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
    /// <summary>
    /// Calibration request whose point count is never stored separately; it is always read from the
    /// list, so adding or removing points is the only way to change it.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(PropertySorter))]
	public sealed class AccelerometerCalibrateRequest : SubBlock, ISerializable {
		
		/// <summary>
		/// Starts as an empty list so NumberOfCalibPoints returns 0 on a fresh object; the setter
		/// and the deserialization constructor replace it with another list.
		/// </summary>
		private List<AccelerometerPoint> sensorCalibPoints = new List<AccelerometerPoint>();
		
		public AccelerometerCalibrateRequest () {
		}

		/// <summary>
		/// The formatter finds this constructor by reflection, so it can stay private in a sealed
		/// class; the key string must match the one in GetObjectData exactly, or the lookup throws.
		/// </summary>
		private AccelerometerCalibrateRequest(SerializationInfo info, StreamingContext context) : base(info, context) {
			this.sensorCalibPoints = (List<AccelerometerPoint>)info.GetValue("sensorCalibPoints", typeof(List<AccelerometerPoint>));
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
			// SubBlock adds its own values first, and this class then adds the point list under
			// its own key.
			base.GetObjectData(info, context);
			info.AddValue("sensorCalibPoints", this.sensorCalibPoints);
		}



		public AccelerometerCalibrateRequest(ushort numberOfCalibPoints, 
											 List<AccelerometerPoint> sensorCalibPoints) {
            // Stores the caller's list itself rather than a copy, so later changes the caller
            // makes to that list show up in this request.
            this.SensorCalibPoints = sensorCalibPoints;
		}



		[PropertyOrder(0)]
		public override SubBlockType SubBlockType {
			get { return SubBlockType.AccelerometerCalibrateRequest; }
		}

		[PropertyOrder(1)]
		[Description("Number of points used in calibration")]
		public ushort NumberOfCalibPoints {
			// Derived on every read, e.g. 3 points gives 3. In the default unchecked context the
			// cast wraps, so 65536 points would read as 0. There is no setter, so a property grid
			// shows it read-only.
			get { return (ushort) sensorCalibPoints.Count; }
		}

		[PropertyOrder(2)]
		[Description("List of Accelerometer Calibration Point")]
		[Editor(typeof(CustomCollectionEditor),typeof(UITypeEditor))]
		public List<AccelerometerPoint> SensorCalibPoints {
			get { return sensorCalibPoints; }
			set { sensorCalibPoints = value; }
		}
	}













	/// <summary>
	/// Common base for replies, holding the status and info integers. Subclasses set these through
	/// the protected two-argument constructor and then add their own payload fields.
	/// </summary>
	public abstract class ResponseSubBlock : SubBlock {

	  private int status;
	  private int info;

		protected ResponseSubBlock() {
		}

		protected ResponseSubBlock(int status, int info) {
            this.Status = status;
            this.Info   = info;
		}

		public int Info {
			get { return info; }
			set { info = value; }
		}

		public int Status {
			get { return status; }
			set { status = value; }
		}

		public override object Clone () {
			throw new System.NotImplementedException();
		}
	}














    [Serializable()]
    [TypeConverter(typeof(PropertySorter))]
	public sealed class AccelerometerCalibrateResponse : ResponseSubBlock {

		/// <summary>
		/// Held apart from calibData; nothing in this class ties it to calibData.Count, so callers
		/// must set both.
		/// </summary>
		private ushort sizeOfCalibData;
		private List<byte> calibData;

		public AccelerometerCalibrateResponse() {
		}

		public AccelerometerCalibrateResponse(int status, int info) : base(status, info) {
		}

        public AccelerometerCalibrateResponse (int status, int info, ushort sizeOfCalibData, List<byte> calibData) : base(status, info) {
            this.SizeOfCalibData = sizeOfCalibData;
            this.CalibData       = calibData;
		}



		public override SubBlockType SubBlockType {
			get { return SubBlockType.AccelerometerCalibrateResponse; }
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
    /// One calibration point: the kind of point, how long to measure it, and the raw reference
    /// sample. It has no base class, so its own GetObjectData and serialization constructor must
    /// cover all four fields by themselves.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(PropertySorter))]
    public class AccelerometerPoint : ISerializable
    {      
        #region members

        [NonSerialized]
        private AccelerometerPointType pointType;
        private ushort time;
        private ushort size;
        private List<byte> refRawValue = new List<byte>();

        #endregion

        #region constructors / destructors

        public AccelerometerPoint() {
        }

        public AccelerometerPoint(AccelerometerPointType pointType, ushort time, ushort size, List<byte> refRawValue) {
            this.PointType   = pointType;
            this.Time        = time;
            this.Size        = size;
            this.RefRawValue = refRawValue;
        }
        #endregion
        #region properties

        [PropertyOrder(10)]
        [Description("Calibration Point Type\r\n\nTEST_NTA_SENSOR_ACCELEROMETER_POINT_FLAT = 0x0001,\r\n")]
        public AccelerometerPointType PointType
        {
            get { return pointType; }
            set { pointType = value; }
        }


        [PropertyOrder(20)]
        [Editor(typeof(DataLengthEditor), typeof(UITypeEditor))]
        [Description("Size of raw data sample \r\n\nSize = N, Range < 1000")]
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

		[Description("Raw Sample from reference unit")]
		[PropertyOrder(40)]
		[Editor(typeof(CollectionEditor),typeof(UITypeEditor))]
		public List<byte> RefRawValue {
			// Every read, not just an edit, writes the list length into DataLengthEditor's static
			// dataArrayCount. For example, 12 bytes sets it to 12, while an empty list leaves the
			// last value in place. When several points exist, the last point read sets the value.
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
        /// Protected rather than private because the class is not sealed, so a derived class can
        /// chain to it; the keys must stay in step with GetObjectData above.
        /// </summary>
        protected AccelerometerPoint(SerializationInfo info, StreamingContext context)
        {
            this.pointType = (AccelerometerPointType)info.GetValue("pointType", typeof(AccelerometerPointType));
            this.time = info.GetUInt16("time");
            this.size = info.GetUInt16("size");
            this.refRawValue = (List<byte>)info.GetValue("refRawValue", typeof(List<byte>));
        }
        #endregion
    }














    /// <summary>
    /// Raw measurement request carrying only a duration. Its time value makes the round trip under
    /// the key "time", through the GetObjectData and constructor pair below.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(PropertySorter))]
	public sealed class AccelerometerRawMeasureRequest : SubBlock, ISerializable {
		[NonSerialized]
		ushort time;

		public AccelerometerRawMeasureRequest () {
		}

		private AccelerometerRawMeasureRequest(SerializationInfo info, StreamingContext context) : base(info, context) {
			this.time = info.GetUInt16("time");
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
			info.AddValue("time", this.time);
		}

		public AccelerometerRawMeasureRequest(ushort time) {
            this.Time = time;
		}



        [PropertyOrder(0)]
        public override SubBlockType SubBlockType {
			get { return SubBlockType.AccelerometerRawMeasureRequest; }
		}

		[Description("Time(ms)")]
		[PropertyOrder(1)]
		public ushort Time {
			get { return time; }
			set { time = value; }
		}
	}









    public sealed class AccelerometerRawMeasureResponse : ResponseSubBlock {
		/// <summary>
		/// Set independently of rawData; neither the constructor nor the setters compare it with
		/// rawData.Count.
		/// </summary>
		private ushort sizeOfRawSample;
		private List<byte> rawData;

		public AccelerometerRawMeasureResponse() {
		}

		public AccelerometerRawMeasureResponse(int status, int info) : base(status, info) {
		}

        public AccelerometerRawMeasureResponse (int status, int info, ushort sizeOfRawSample, List<byte> rawData) : base(status, info) {
            this.SizeOfRawSample = sizeOfRawSample;
            this.RawData         = rawData;
		}



		public override SubBlockType SubBlockType {
			get { return SubBlockType.AccelerometerRawMeasureResponse; }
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
    /// Same shape as the raw request, but it is tagged with the unit-measure sub-block type, so a
    /// reply of the matching type is expected.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(PropertySorter))]
	public sealed class AccelerometerUnitMeasureRequest : SubBlock, ISerializable {
		
		private ushort time;
		

		public AccelerometerUnitMeasureRequest () {
		}

		private AccelerometerUnitMeasureRequest(SerializationInfo info, StreamingContext context) : base(info, context) {
			this.time = info.GetUInt16("time");
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
			info.AddValue("time", this.time);
		}

        public AccelerometerUnitMeasureRequest(ushort time) {
            this.Time = time;
		}



        [PropertyOrder(0)]
        public override SubBlockType SubBlockType {
			get { return SubBlockType.AccelerometerUnitMeasureRequest; }
		}

		[Description("Time(ms)")]
		[PropertyOrder(1)]
		public ushort Time {
			get { return time; }
			set { time = value; }
		}
	}















	public sealed class AccelerometerUnitMeasureResponse : ResponseSubBlock {

		/// <summary>
		/// Signed per-axis values stored as given; no scaling or conversion happens in this class.
		/// </summary>
		private int gravityX;
		private int gravityY;
		private int gravityZ;

		public AccelerometerUnitMeasureResponse() {
		}

		public AccelerometerUnitMeasureResponse(int status, int info) : base(status, info) {
		}

        public AccelerometerUnitMeasureResponse (int status, int info, 
            int gravityX, int gravityY, int gravityZ) : base(status, info) {
            this.GravityX = gravityX;
            this.GravityY = gravityY;
            this.GravityZ = gravityZ;
		}



		public override SubBlockType SubBlockType {
			get { return SubBlockType.AccelerometerUnitMeasureResponse; }
		}

		public int GravityX {
			get { return gravityX; }
			set { gravityX = value; }
		}

		public int GravityY {
			get { return gravityY; }
			set { gravityY = value; }
		}

		public int GravityZ {
			get { return gravityZ; }
			set { gravityZ = value; }
		}
        public override object Clone()
        {
            throw new NotImplementedException();
        }
    }
}
