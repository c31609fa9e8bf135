/*
 * Describes an LTE receiver RSSI measurement request. Band and channel live in the LteSubBlock
 * base, and this class adds signal path, bandwidth, IQ selection, expected input level and a
 * per-subframe activity mask. The mask is edited in the grid as flags but written to XML as a
 * 16-bit number through a hidden companion property. Constructors either take typed values or take
 * the activity mask as text; the text is converted first and turned into an NtaBlockException if
 * it cannot be parsed.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;
using System.Xml.Serialization;

namespace Nokia.NtaBlockLibrary
{
  /// <summary>
  /// This sub block carries the measurement request information for LTE in INT_QURYFER.req.  The RXRssiRequest sub block may be in a Replicas segment 
  /// </summary>
  [Serializable()]
  [XmlInclude(typeof(LteBand))]
  [XmlInclude(typeof(IQSelect))]
  [TypeConverter(typeof(Nokia.NtaBlockLibrary.UISupport.PropertySorter))]
  public sealed class LteRXRssiRequest: LteSubBlock, System.Runtime.Serialization.ISerializable
  {
    [NonSerialized]
    private IQSelect iqSelect;
    private short expectedLevel;
    private LteSubFrames sFActivity;
    private RFSignalPath rfSignalPath;
    
    /// <summary>
    /// Stored as a raw code that follows the grid description, for example 3 for 10 MHz; any short
    /// is accepted without mapping or range check.
    /// </summary>
    private short bandwidth;
    

    [PropertyOrder(3)]
    [Description("RF Signal Path\r\n\n0: MainPath\r\n1: DiversityPath")]
    public RFSignalPath RFSignalPath
    {
      get { return rfSignalPath; }
      set { rfSignalPath = value; }
    }
    
    [PropertyOrder(4)]
    [Description("Bandwidth\r\n\n0 = 1.4 MHz\r\n1 = 3 MHz\r\n2 = 5 MHz\r\n3 = 10 MHz\r\n4 = 15 MHz\r\n5 =  = 20 MHz")]
    public short Bandwidth
    {
      get { return bandwidth; }
      set { bandwidth = value; }
    }

    /// <summary>
    /// A default constructor
    /// </summary>
    public LteRXRssiRequest()
    {
    }

    private LteRXRssiRequest(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      this.iqSelect = (IQSelect)info.GetValue("iqSelect", typeof(IQSelect));
      this.expectedLevel = info.GetInt16("expectedLevel");
      this.sFActivity = (LteSubFrames)info.GetValue("sFActivity", typeof(LteSubFrames));
      this.rfSignalPath = (RFSignalPath)info.GetValue("rfSignalPath", typeof(RFSignalPath));
      this.bandwidth = info.GetInt16("bandwidth");
    }

    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("iqSelect", this.iqSelect);
      info.AddValue("expectedLevel", this.expectedLevel);
      info.AddValue("sFActivity", this.sFActivity);
      info.AddValue("rfSignalPath", this.rfSignalPath);
      info.AddValue("bandwidth", this.bandwidth);
    }

        /// <summary>
        /// Only forwards band and channel to the base; the public typed constructor chains through
        /// it before it sets the remaining fields.
        /// </summary>
        private LteRXRssiRequest(LteBand rfBand, string channel)
            : base(rfBand, channel)
    {
    }

    public LteRXRssiRequest(LteBand rfBand, string channel, IQSelect iqSelect, short expectedLevel, LteSubFrames sFActivity, RFSignalPath rfSignalPath)
      : this(rfBand, channel)
    {
      this.IQSelect = iqSelect;
      ExpectedLevel = expectedLevel;
      SFActivity = sFActivity;
      this.RFSignalPath = rfSignalPath;
    }

        /// <summary>
        /// ExpectedLevel
        /// </summary>
        [PropertyOrder(7)]
[TypeConverter(typeof(Nokia.NtaBlockLibrary.UISupport.Q8dBmTypeConverter))]
        [Description("Expected level at the device antenna [dBm]\r\n\n(modem will find AGC setting for expected input level)\r\nInterpreted value = Value (Q8)\r\nAvailable Range: [-128.996 ,127.996] dBm\r\nResolution:  1/256 dBm/bit")]
        public short ExpectedLevel
        {
            // The stored short is in Q8 format, meaning dBm times 256: -12800 reads as -50 dBm and
            // 384 as 1.5 dBm, and the full short range covers -128 to about 127.996 dBm.
            get { return expectedLevel; }
            set { expectedLevel = value; }
        }

        /// <summary>
        /// XmlIgnore keeps this property out of XML, and SFActivityAsInt16 carries its value
        /// instead. The grid keeps the flag editor while the file holds a plain number.
        /// </summary>
        [PropertyOrder(5)]
[Description("Activity bit mask for each sub frame\r\n\nIf Activity = 0 then no activity should be made for this frame but response will still be received")]
        [XmlIgnore()]
        [Editor(typeof(Nokia.NtaBlockLibrary.UISupport.FlagEnumUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public LteSubFrames SFActivity
        {
            get { return sFActivity; }
            set { sFActivity = value; }
        }
        /// <summary>
        /// Converting through ushort keeps all 16 mask bits unchanged. With every bit set (0xFFFF)
        /// the value is written as -1, and reading -1 back restores 0xFFFF, so the round trip loses
        /// nothing.
        /// </summary>
        [Browsable(false)]
        [XmlElement("SFActivity")]
        public short SFActivityAsInt16
        {
            get
            {
                return (short)(ushort)sFActivity;
            }
            set
            {
                sFActivity = (LteSubFrames)(ushort)value;
            }
        }

    [PropertyOrder(6)]
    [Description("IQ type\r\n\n0: IQ\r\n1: I\r\n2: Q")]
     public IQSelect IQSelect
    {
      get { return iqSelect; }
      set { iqSelect = value; }
    }

    [PropertyOrder(0)]
    public override SubBlockType SubBlockType
    {
      get { return SubBlockType.LteRXRssiRequest; }
    }

        /// <summary>
        /// LteRXRssiRequest constructor for the new config files that use the "LTE_BAND_E" enumeration for Band and the "IQ_TYPE_E"
        /// enumeration for IQSelect.
        /// </summary>      
        public LteRXRssiRequest(string rfBand, string channel, IQSelect iqSelect,
                                  short expectedLevel, LteSubFrames sFActivity,
                                    RFSignalPath  rfSignalPath) 
            : base(rfBand, channel)
        {
            this.IQSelect = iqSelect;            
            ExpectedLevel = expectedLevel;
            SFActivity = sFActivity;
            
            this.RFSignalPath = rfSignalPath;
        }

        /// <summary>
        /// LteRXRssiRequest constructor for the new config files that use the "LTE_BAND_E" enumeration for Band, "IQ_TYPE_E" for IQSelect
        /// in addition to Sub_Frame_E
        /// </summary>        
        public LteRXRssiRequest(
          string rfBand, 
          string channel, 
          IQSelect  iqSelect,
          short expectedLevel, 
          string strSFActivity,
          RFSignalPath  rfSignalPath) 
          : base(rfBand, channel)
        {
          // This local shadows the SFActivity property, which is why the assignment further down
          // uses this.SFActivity.
          LteSubFrames SFActivity;

          try
          {
            SFActivity  = Nokia.NtaBlockLibrary.Utility.StringConversions.ConvertToLteSubFrames(strSFActivity);
          }
          catch (System.ArgumentException e)
          {
              // Only an ArgumentException from the conversion is wrapped, and it is kept as the
              // inner exception; other exceptions pass through unchanged, and no field of this class is set
              // before the conversion succeeds.
              throw new NtaBlockException("String conversion failure", e);
          }

          this.IQSelect = iqSelect;
          ExpectedLevel = expectedLevel;
          this.SFActivity = SFActivity;
          this.RFSignalPath = rfSignalPath;
        }
  }
}
