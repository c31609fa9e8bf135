using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Base class for request to CDMA2k collect measurements defined
    /// by a list of frequency-attenuation-pattern tuples.
    /// </summary>
    public abstract class Cdma2kSubBlockPoints : SubBlock
    {
        /// <summary>
        /// Cdma2k points.
        /// </summary>
        private List<Cdma2kRXPoint> points;

        /// <summary>
        /// List of Cdma2k RX Point to collect
        /// </summary>
        [PropertyOrder(2), Description("List of CDMA2k RX Points")]
        [Editor(typeof(CustomCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public List<Cdma2kRXPoint> Points
        {
            get { return points; }
            set { points = value; }
        }

        /// <summary>
        /// Number of configured CDMA2k points.
        /// </summary>
        [PropertyOrder(1), XmlIgnore]
        [Description("Number of configured CDMA2k points")]
        public UInt16 NumberOfPoints
        {
            get
            {
                return (UInt16)points.Count;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public Cdma2kSubBlockPoints()
            : this(new List<Cdma2kRXPoint>())
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="points">Cdma2kRXPoint</param>
        public Cdma2kSubBlockPoints(List<Cdma2kRXPoint> points)
        {
            this.points = points;
        }
    }
}
