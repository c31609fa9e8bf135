using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Nokia.NtaBlockLibrary.UISupport;
using Nokia.NtaBlockLibrary.Utility;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Abstract base class of TD-SCDMA request sub-blocks on one band and channel.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public abstract class TdScdmaSubBlock : SubBlock
    {
        private TdScdmaBand rfBand;
        private string channel;

        protected TdScdmaSubBlock()
        {
        }

        protected TdScdmaSubBlock(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.rfBand = (TdScdmaBand)info.GetValue("rfBand", typeof(TdScdmaBand));
            this.channel = info.GetString("channel");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("rfBand", this.rfBand);
            info.AddValue("channel", this.channel);
        }

        protected TdScdmaSubBlock(TdScdmaBand rfBand, string channel)
        {
            this.RFBand = rfBand;
            this.Channel = channel;
        }

        protected TdScdmaSubBlock(string strRFBand, string channel)
            : this(StringConversions.ConvertToTdScdmaBand(strRFBand), channel)
        {
        }

        [PropertyOrder(1)]
        [Description("Band\r\n\n0=band_I, 1=band_II, 2=band_III, …\r\n")]
        public TdScdmaBand RFBand
        {
            get { return rfBand; }
            set { rfBand = value; }
        }

        [PropertyOrder(2)]
        [Description("Channel\r\n\nChannel number, definition per 3GPP UARFCN")]
        public string Channel
        {
            get { return channel; }
            set { channel = value; }
        }
    }

    /// <summary>
    /// Abstract base class of TD-SCDMA requests that measure a list of RX points.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public abstract class TdScdmaSubBlockPoints : SubBlock
    {
        private List<TdScdmaRXPoint> points;

        protected TdScdmaSubBlockPoints()
            : this(new List<TdScdmaRXPoint>())
        {
        }

        protected TdScdmaSubBlockPoints(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.points = (List<TdScdmaRXPoint>)info.GetValue("points", typeof(List<TdScdmaRXPoint>));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("points", this.points);
        }

        protected TdScdmaSubBlockPoints(List<TdScdmaRXPoint> points)
        {
            this.points = points;
        }

        [PropertyOrder(1), XmlIgnore]
        [Description("Number of configured TD-SCDMA points")]
        public UInt16 NumberOfPoints
        {
            get { return (UInt16)points.Count; }
        }

        [PropertyOrder(2), Description("List of TD-SCDMA RX Points")]
        [Editor(typeof(CustomCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public List<TdScdmaRXPoint> Points
        {
            get { return points; }
            set { points = value; }
        }
    }

    /// <summary>
    /// Abstract base class of TD-SCDMA response sub-blocks on one band and channel.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public abstract class TdScdmaResponseSubBlock : ResponseSubBlock
    {
        private TdScdmaBand rfBand;
        private UInt16 channel;

        protected TdScdmaResponseSubBlock()
        {
        }

        protected TdScdmaResponseSubBlock(Int32 status, Int32 info)
            : base(status, info)
        {
        }

        protected TdScdmaResponseSubBlock(TdScdmaBand rfBand, UInt16 channel)
        {
            this.RFBand = rfBand;
            this.Channel = channel;
        }

        [PropertyOrder(10)]
        [Description("Band\r\n\n0=band_I, 1=band_II, 2=band_III, …\r\n")]
        public TdScdmaBand RFBand
        {
            get { return rfBand; }
            set { rfBand = value; }
        }

        [PropertyOrder(11)]
        [Description("Channel")]
        public UInt16 Channel
        {
            get { return channel; }
            set { channel = value; }
        }
    }

    /// <summary>
    /// TD-SCDMA RX AFC calibration request on one RX point.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public sealed class TdScdmaRXAfcCalibRequest : SubBlock
    {
        private TdScdmaRXPoint point = new TdScdmaRXPoint();

        public TdScdmaRXAfcCalibRequest()
        {
        }

        public TdScdmaRXAfcCalibRequest(TdScdmaRXPoint point)
        {
            this.Point = point;
        }

        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.TdScdmaRXAfcCalibRequest; }
        }

        [PropertyOrder(1)]
        [Description("TD-SCDMA RX Point")]
        public TdScdmaRXPoint Point
        {
            get { return point; }
            set { point = value; }
        }
    }
}
