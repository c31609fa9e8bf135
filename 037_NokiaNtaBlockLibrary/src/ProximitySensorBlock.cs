using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.Serialization;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    [Serializable()]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class ProximityCalibrateRequest : SubBlock, ISerializable {

        private List<ProximityCalibrationPoint> points = new List<ProximityCalibrationPoint>();

        public ProximityCalibrateRequest() {
        }

        private ProximityCalibrateRequest(SerializationInfo info, StreamingContext context) : base(info, context) {
            this.points = (List<ProximityCalibrationPoint>)info.GetValue("points", typeof(List<ProximityCalibrationPoint>));
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("points", this.points);
        }

        public ProximityCalibrateRequest(List<ProximityCalibrationPoint> sensorCalibPoints) {
            this.SensorCalibPoints = sensorCalibPoints;
        }

        [PropertyOrder(0)]
        public override SubBlockType SubBlockType {
            get { return SubBlockType.ProximityCalibrateRequest; }
        }

        [PropertyOrder(1)]
        [Description("Number of points used in calibration")]
        public ushort NumberOfCalibPoints {
            get { return (ushort)points.Count; }
        }

        [Description("List of Proximity Calibration Point")]
        [Editor(typeof(CustomCollectionEditor), typeof(UITypeEditor))]
        [PropertyOrder(2)]
        public List<ProximityCalibrationPoint> SensorCalibPoints {
            get { return points; }
            set { points = value; }
        }
    }

    public sealed class ProximityCalibrateResponse : ResponseSubBlock {

        private ushort sizeOfCalibData;
        private List<byte> calibData;

        public ProximityCalibrateResponse() {
        }

        public ProximityCalibrateResponse(int status, int info) : base(status, info) {
        }

        public ProximityCalibrateResponse(int status, int info, ushort sizeOfCalibData, List<byte> calibData) : base(status, info) {
            this.SizeOfCalibData = sizeOfCalibData;
            this.CalibData = calibData;
        }

        public override SubBlockType SubBlockType {
            get { return SubBlockType.ProximityCalibrateResponse; }
        }

        public ushort SizeOfCalibData {
            get { return sizeOfCalibData; }
            set { sizeOfCalibData = value; }
        }

        public List<byte> CalibData {
            get { return calibData; }
            set { calibData = value; }
        }
    }

    [Serializable()]
    [TypeConverter(typeof(PropertySorter))]
    public class ProximityCalibrationPoint {

        private ProxCalibPointType pointType;
        private ushort time;
        private ushort size;

        public ProximityCalibrationPoint() {
        }

        public ProximityCalibrationPoint(ProxCalibPointType pointType, ushort time, ushort size) {
            this.PointType = pointType;
            this.Time = time;
            this.Size = size;
        }

        [PropertyOrder(10)]
        [Description("Calibration Point Type")]
        public ProxCalibPointType PointType {
            get { return pointType; }
            set { pointType = value; }
        }

        [PropertyOrder(20)]
        [Description("Size of Raw Data Sample \r\n\nSize = N, Range < 1000")]
        public ushort Size {
            get { return size; }
            set { size = value; }
        }

        [PropertyOrder(30)]
        [Description("Time \r\n\nTime(ms) to measure the calibration point")]
        public ushort Time {
            get { return time; }
            set { time = value; }
        }
    }

    [Serializable()]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class ProximityRawMeasureRequest : SubBlock, ISerializable {

        private ushort time;

        public ProximityRawMeasureRequest() {
        }

        private ProximityRawMeasureRequest(SerializationInfo info, StreamingContext context) : base(info, context) {
            this.time = info.GetUInt16("time");
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("time", this.time);
        }

        public ProximityRawMeasureRequest(ushort time) {
            this.Time = time;
        }

        [PropertyOrder(0)]
        public override SubBlockType SubBlockType {
            get { return SubBlockType.ProximityRawMeasureRequest; }
        }

        [Description("Time(ms)")]
        [PropertyOrder(1)]
        public ushort Time {
            get { return time; }
            set { time = value; }
        }
    }

    public sealed class ProximityRawMeasureResponse : ResponseSubBlock {

        private ushort sizeOfRawSample;
        private List<byte> rawData;

        public ProximityRawMeasureResponse() {
        }

        public ProximityRawMeasureResponse(int status, int info) : base(status, info) {
        }

        public ProximityRawMeasureResponse(int status, int info, ushort sizeOfRawSample, List<byte> rawData) : base(status, info) {
            this.SizeOfRawSample = sizeOfRawSample;
            this.RawData = rawData;
        }

        public override SubBlockType SubBlockType {
            get { return SubBlockType.ProximityRawMeasureResponse; }
        }

        public ushort SizeOfRawSample {
            get { return sizeOfRawSample; }
            set { sizeOfRawSample = value; }
        }

        public List<byte> RawData {
            get { return rawData; }
            set { rawData = value; }
        }
    }

    [Serializable()]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class ProximityUnitMeasureRequest : SubBlock, ISerializable {

        private ushort time;

        public ProximityUnitMeasureRequest() {
        }

        private ProximityUnitMeasureRequest(SerializationInfo info, StreamingContext context) : base(info, context) {
            this.time = info.GetUInt16("time");
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("time", this.time);
        }

        public ProximityUnitMeasureRequest(ushort time) {
            this.Time = time;
        }

        [PropertyOrder(0)]
        public override SubBlockType SubBlockType {
            get { return SubBlockType.ProximityUnitMeasureRequest; }
        }

        [Description("Time(ms)")]
        [PropertyOrder(1)]
        public ushort Time {
            get { return time; }
            set { time = value; }
        }
    }

    public sealed class ProximityUnitMeasureResponse : ResponseSubBlock {

        private byte sensorStatus;

        public ProximityUnitMeasureResponse() {
        }

        public ProximityUnitMeasureResponse(int status, int info) : base(status, info) {
        }

        public ProximityUnitMeasureResponse(int status, int info, byte sensorStatus) : base(status, info) {
            this.SensorStatus = sensorStatus;
        }

        public override SubBlockType SubBlockType {
            get { return SubBlockType.ProximityUnitMeasureResponse; }
        }

        [Description("1 = sensor covered, 0 = not covered")]
        public byte SensorStatus {
            get { return sensorStatus; }
            set { sensorStatus = value; }
        }
    }
}
