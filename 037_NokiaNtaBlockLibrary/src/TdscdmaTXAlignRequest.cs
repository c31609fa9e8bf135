/*
 * Describes a TD-SCDMA transmitter alignment request. Band and channel go to the TdScdmaSubBlock
 * base, and this class adds a measurement duration and a calibration pattern, both shown in the
 * grid after the base properties.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
  /// <summary>
  /// This sub block carries the request information for TD-SCDMA Tx power alignment and ACP measurement (if test number is set to 3, otherwise power level measurement is requested).
  /// </summary>
  [Serializable()]
  [TypeConverter(typeof(Nokia.NtaBlockLibrary.UISupport.PropertySorter))]
  public sealed class TdscdmaTXAlignRequest: TdScdmaSubBlock, System.Runtime.Serialization.ISerializable
  {
    private ushort duration;
    private ushort configPattern;



    /// <summary>
    /// A default constructor
    /// </summary>
    public TdscdmaTXAlignRequest()
    {
    }

    private TdscdmaTXAlignRequest(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      this.duration = info.GetUInt16("duration");
      this.configPattern = info.GetUInt16("configPattern");
    }

    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("duration", this.duration);
      info.AddValue("configPattern", this.configPattern);
    }

    private TdscdmaTXAlignRequest(TdScdmaBand rfBand, string channel):base(rfBand, channel)
    {
    }

    /// <summary>
    /// Calls the base constructor for band and channel, then sets the two extra values through
    /// their properties.
    /// </summary>
    public TdscdmaTXAlignRequest(TdScdmaBand rfBand, string channel, ushort duration, ushort configPattern):base(rfBand, channel)
    {
      Duration = duration;
      ConfigPattern= configPattern;
      
    }
    
    [PropertyOrder(0)]
    public override SubBlockType SubBlockType
    {
      get { return SubBlockType.TdScdmaTXAlignRequest; }
    }
    
    /// <summary>
    /// At 3.84 MHz one tick is about 0.26 microseconds, so 3840 ticks is 1 ms and the ushort
    /// maximum of 65535 ticks is about 17.07 ms.
    /// </summary>
    [PropertyOrder(3)]
    [Description("Duration for which measurement is to be made\r\n\nUnit of measure: Duration in 3.84 MHz clock ticks\r\n")]
public ushort Duration
    {
      get { return duration; }
      set { duration = value; }
    }
    
    
    [PropertyOrder(4)]
    [Description("Calibration bit pattern ,vendor specified calibrations, can include self calibrations")]
    public ushort ConfigPattern
    {
      get { return configPattern; }
      set { configPattern = value; }
    }

  }
}
