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
    /// Abstract base class of LTE FDD request sub-blocks on one band and channel.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public abstract class LteSubBlock : SubBlock
    {
        private LteBand rfBand;
        private string channel;

        protected LteSubBlock()
        {
        }

        protected LteSubBlock(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.rfBand = (LteBand)info.GetValue("rfBand", typeof(LteBand));
            this.channel = info.GetString("channel");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("rfBand", this.rfBand);
            info.AddValue("channel", this.channel);
        }

        protected LteSubBlock(LteBand rfBand, string channel)
        {
            this.RFBand = rfBand;
            this.Channel = channel;
        }

        protected LteSubBlock(string strRFBand, string channel)
            : this(StringConversions.ConvertToLteBand(strRFBand), channel)
        {
        }

        [PropertyOrder(1)]
        [Description("Band\r\n\n0=band_I, 1=band_II, 2=band_III, …\r\n")]
        public LteBand RFBand
        {
            get { return rfBand; }
            set { rfBand = value; }
        }

        [PropertyOrder(2)]
        [Description("Channel\r\n\nChannel number in EARFCN")]
        public string Channel
        {
            get { return channel; }
            set { channel = value; }
        }
    }

    /// <summary>
    /// Abstract base class of LTE TDD request sub-blocks on one band and channel.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public abstract class LtetddSubBlock : LteSubBlock
    {
        protected LtetddSubBlock()
        {
        }

        protected LtetddSubBlock(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected LtetddSubBlock(LteBand rfBand, string channel)
            : base(rfBand, channel)
        {
        }

        protected LtetddSubBlock(string strRFBand, string channel)
            : base(strRFBand, channel)
        {
        }
    }

    /// <summary>
    /// Abstract base class of LTE requests that measure a list of RX points.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public abstract class LteSubBlockPoints : SubBlock
    {
        private List<LteRXPoint> points;

        protected LteSubBlockPoints()
            : this(new List<LteRXPoint>())
        {
        }

        protected LteSubBlockPoints(List<LteRXPoint> points)
        {
            this.points = points;
        }

        [PropertyOrder(1), XmlIgnore]
        [Description("Number of configured LTE points")]
        public UInt16 NumberOfPoints
        {
            get { return (UInt16)points.Count; }
        }

        [PropertyOrder(2), Description("List of LTE RX Points")]
        [Editor(typeof(CustomCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public List<LteRXPoint> Points
        {
            get { return points; }
            set { points = value; }
        }
    }

    /// <summary>
    /// Abstract base class of LTE response sub-blocks on one band and channel.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public abstract class LteResponseSubBlock : ResponseSubBlock
    {
        private LteBand rfBand;
        private UInt16 channel;

        protected LteResponseSubBlock()
        {
        }

        protected LteResponseSubBlock(Int32 status, Int32 info)
            : base(status, info)
        {
        }

        protected LteResponseSubBlock(LteBand rfBand, UInt16 channel)
        {
            this.RFBand = rfBand;
            this.Channel = channel;
        }

        [PropertyOrder(10)]
        [Description("Band\r\n\n0=band_I, 1=band_II, 2=band_III, …\r\n")]
        public LteBand RFBand
        {
            get { return rfBand; }
            set { rfBand = value; }
        }

        [PropertyOrder(11)]
        [Description("Channel in EARFCN")]
        public UInt16 Channel
        {
            get { return channel; }
            set { channel = value; }
        }
    }
}
