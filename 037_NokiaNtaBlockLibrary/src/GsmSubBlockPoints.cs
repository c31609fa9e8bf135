using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// GSM RX point: band, channel and expected level.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class GsmRXPoint
    {
        private GsmBand rfBand;
        private string channel;
        private short level;

        public GsmRXPoint()
        {
        }

        public GsmRXPoint(GsmBand rfBand, string channel, short level)
        {
            RFBand = rfBand;
            Channel = channel;
            Level = level;
        }

        [PropertyOrder(10)]
        [Description("Band")]
        public GsmBand RFBand
        {
            get { return rfBand; }
            set { rfBand = value; }
        }

        [PropertyOrder(20)]
        [Description("ETSI Channel")]
        public string Channel
        {
            get { return channel; }
            set { channel = value; }
        }

        [PropertyOrder(30)]
        [Description("Expected level [dBm]\r\n\nInterpreted value = Value (Q8)")]
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        public short Level
        {
            get { return level; }
            set { level = value; }
        }

        public override string ToString()
        {
            return string.Format("Band {0}, channel#{1}, expected level={2}", rfBand, channel, level);
        }
    }

    /// <summary>
    /// Abstract base class of GSM requests that measure a list of RX points.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public abstract class GsmSubBlockPoints : SubBlock
    {
        private List<GsmRXPoint> points;

        protected GsmSubBlockPoints()
            : this(new List<GsmRXPoint>())
        {
        }

        protected GsmSubBlockPoints(List<GsmRXPoint> points)
        {
            this.points = points;
        }

        [PropertyOrder(1), XmlIgnore]
        [Description("Number of configured GSM points")]
        public UInt16 NumberOfPoints
        {
            get { return (UInt16)points.Count; }
        }

        [PropertyOrder(2), Description("List of GSM RX Points")]
        [Editor(typeof(CustomCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public List<GsmRXPoint> Points
        {
            get { return points; }
            set { points = value; }
        }
    }

    /// <summary>
    /// GSM RX AFC calibration request on one RX point.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public sealed class GsmRXAfcCalibRequest : SubBlock
    {
        private GsmRXPoint point = new GsmRXPoint();

        public GsmRXAfcCalibRequest()
        {
        }

        public GsmRXAfcCalibRequest(GsmRXPoint point)
        {
            this.Point = point;
        }

        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.GsmRXAfcCalibRequest; }
        }

        [PropertyOrder(1)]
        [Description("GSM RX Point")]
        public GsmRXPoint Point
        {
            get { return point; }
            set { point = value; }
        }
    }
}
