/*
 * Holds the settings of one request that puts the handset into dedicated test mode: protocol,
 * band, BCCH and TCH channels, power level, modulation, downlink level and call direction. Each
 * setting is a plain field behind a property, and PropertyOrder sets where that property appears
 * in the property grid. The fixed SubBlockType comes first at order 0. The constructors only copy
 * their arguments into fields and validate nothing, so any short or string is accepted.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
  /// <summary>
  /// Request to set MS to dedicated test mode on according to given initialization parameters.
  /// </summary>
  [Serializable()]
  [TypeConverter(typeof(Nokia.NtaBlockLibrary.UISupport.PropertySorter))]
  public sealed class CallRequest: SubBlock, System.Runtime.Serialization.ISerializable
  {

    [NonSerialized]
    private Nokia.NtaBlockLibrary.RFMode protocol;
    private short band;
    /// <summary>
    /// Channels are kept as text, so the ARFCN ranges listed in the grid descriptions are guidance
    /// only; no parsing or range check happens in this class.
    /// </summary>
    private string bcch;
    private string tch;
    private short modulation;
    private short powerLevel;
    private double downlinkLevel_dBm;
    private string callDirection;
    
    /// <summary>
    /// A default constructor
    /// </summary>
    public CallRequest()
    {

    }

    private CallRequest(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      this.protocol = (Nokia.NtaBlockLibrary.RFMode)info.GetValue("protocol", typeof(Nokia.NtaBlockLibrary.RFMode));
      this.band = info.GetInt16("band");
      this.bcch = info.GetString("bcch");
      this.tch = info.GetString("tch");
      this.modulation = info.GetInt16("modulation");
      this.powerLevel = info.GetInt16("powerLevel");
      this.downlinkLevel_dBm = info.GetDouble("downlinkLevel_dBm");
      this.callDirection = info.GetString("callDirection");
    }

    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("protocol", this.protocol);
      info.AddValue("band", this.band);
      info.AddValue("bcch", this.bcch);
      info.AddValue("tch", this.tch);
      info.AddValue("modulation", this.modulation);
      info.AddValue("powerLevel", this.powerLevel);
      info.AddValue("downlinkLevel_dBm", this.downlinkLevel_dBm);
      info.AddValue("callDirection", this.callDirection);
    }

    [PropertyOrder(1)]
    [Description("Protocol")]
     public Nokia.NtaBlockLibrary.RFMode Protocol
    {
      get { return protocol; }
      set { protocol = value; }
    }
    
  [Description("Band")]
  [PropertyOrder(2)]
  public short Band
  {
    get { return band; }
    set { band = value; }
  }
    

    /// <summary>
    /// Selected BCCH ARFCN
    /// </summary>
    [PropertyOrder(3)]
    [Description("ETSI Channel\r\n\nGSM 850:  128-251\r\nGSM 900:  975-1023 | 0-124\r\nGSM1800: 512-885\r\nGSM1900: 512-810\r\n")]
     public string Bcch
    {
      get { return bcch; }
      set { bcch = value; }
    }
    [Description("ETSI Channel\r\n\nGSM 850:  128-251\r\nGSM 900:  975-1023 | 0-124\r\nGSM1800: 512-885\r\nGSM1900: 512-810\r\n")]
    [PropertyOrder(4)]
    public string Tch
    {
      get { return tch; }
      set { tch = value; }
    }
    
    /// <summary>
    /// Power level
    /// </summary>
    [PropertyOrder(5)]
    [Description("Power level\r\n\n")]
     public short PowerLevel
    {
      get { return powerLevel; }
      set { powerLevel = value; }
    }
    
    [PropertyOrder(6)]
    [Description("Modulation\r\n\n")]
     public short Modulation
    {
      get { return modulation; }
      set { modulation = value; }
    }
    
    [PropertyOrder(7)]
    [Description("Downlink level\r\n\n")]
public double DownlinkLevel_dBm
    {
      get { return downlinkLevel_dBm; }
      set { downlinkLevel_dBm = value; }
    }
    
    [Description("Call direction\r\n\n")]
    [PropertyOrder(8)]
    public string CallDirection
    {
      get { return callDirection; }
      set { callDirection = value; }
    }
    

    /// <summary>
    /// Read-only and constant, so every instance reports CallRequest whatever its field values are;
    /// order 0 keeps it at the top of the grid.
    /// </summary>
    [PropertyOrder(0)]
    public override SubBlockType SubBlockType
    {
      get { return SubBlockType.CallRequest; }
    }

    /// <summary>
    /// Leaves modulation at 0, downlink level at 0.0 and call direction null until they are set
    /// through their properties.
    /// </summary>
    public CallRequest(Nokia.NtaBlockLibrary.RFMode protocol, short band, string bcch, string tch, short powerLevel)
    {
      this.protocol = protocol;
      this.bcch = bcch;
      this.tch = tch;
      this.band = band;
      this.powerLevel = powerLevel;
    }

    /// <summary>
    /// Same as the five-argument form but also sets modulation; downlink level and call direction
    /// still keep their default values.
    /// </summary>
    public CallRequest(Nokia.NtaBlockLibrary.RFMode protocol, short band, string bcch, string tch, short powerLevel, short modulation)
    {
      this.protocol = protocol;
      this.bcch = bcch;
      this.tch = tch;
      this.band = band;
      this.powerLevel = powerLevel;
      this.modulation = modulation;
    }
  }
}
