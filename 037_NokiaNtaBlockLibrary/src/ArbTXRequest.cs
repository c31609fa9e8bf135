/*
 * Holds a transmitter request for forward isolation or ACLR measurement: protocol, band, channel,
 * signal path, step timing, a config pattern and a list of 16-bit data words with a length entered
 * on its own. The band is a raw short whose meaning depends on System, so its converter and editor
 * read System to name it. Reading DataArray also publishes the list's count to DataLengthEditor,
 * which lets the grid flag a DataLength that differs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
  /// <summary>
  /// This sub block carries the information needed for tx forward isolation (WCDMA only) and ACLR (TDSCDMA, CDMA2K, GSM, WCDMA, LTE, AMPS) measurements
  /// </summary>
  [TypeConverter(typeof(Nokia.NtaBlockLibrary.UISupport.PropertySorter))]
public sealed class ArbTXRequest: SubBlock
  {

    [NonSerialized]
    private RFMode system;
    private short rfBand;
    private RFSignalPath rfSignalPath;
    private string channel;
    private short stepDuration;
    private ushort numberOfSteps;
    private ushort dataLength;
    /// <summary>
    /// Starts as an empty list, so DataArray can be read and counted before anything is assigned.
    /// </summary>
    private List<ushort> dataArray = new List<ushort>();
    private ushort configPattern;
    

    [PropertyOrder(1)]
    public RFMode System
    {
      get { return system; }
      set { system = value; }

    }

    /// <summary>
    /// The same short means a different band for each System. If System changes and this value does
    /// not, the value is read against the new protocol's band list.
    /// </summary>
    [TypeConverter(typeof(Nokia.NtaBlockLibrary.UISupport.RFTXArbRFBandTypeConverter))]
    [PropertyOrder(2)]
    [Editor(typeof(RFTXArbRFBandEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public short RFBand
    {
      get { return rfBand; }
      set { rfBand = value; }
    }

    [PropertyOrder(3)]
    public string Channel
    {
      get { return channel; }
      set { channel = value; }
    }

    [PropertyOrder(4)]
    public RFSignalPath RFSignalPath
    {
      get { return rfSignalPath; }
      set { rfSignalPath = value; }
    }

    [PropertyOrder(5)]
    public short StepDuration
    {
      get { return stepDuration; }
      set { stepDuration = value; }
    }

    [PropertyOrder(6)]
    public ushort NumberOfSteps
    {
      get { return numberOfSteps; }
      set { numberOfSteps = value; }
    }

    [PropertyOrder(7)]
    public ushort ConfigPattern
    {
      get { return configPattern; }
      set { configPattern = value; }
    }

    /// <summary>
    /// Represents a field that has data length of the data array
    /// </summary>
    [PropertyOrder(8)]
    [Editor(typeof(DataLengthEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [Description("User can enter any value between 0 to 65535. \n\r Red mark indicates that it is not matching with DataArray count.")]
    public ushort DataLength
    {
      get { return dataLength; }
      set { dataLength = value; }
    }

    [PropertyOrder(9)]
    [Editor(typeof(CustomArrayEditor),
      typeof(System.Drawing.Design.UITypeEditor))]
    public List<ushort> DataArray
    {
      get 
      {
        // The count goes into a static field shared by all requests and is cut to 16 bits, so it
        // reflects whichever request's list was read last.
        DataLengthEditor.dataArrayCount = (ushort)global::System.Linq.Enumerable.Count<ushort>(dataArray);
        return dataArray; 
      }
      set { dataArray = value; }
    }

    public ArbTXRequest()
    {

    }

    /// <summary>
    /// DataLength, signal path, step count and config pattern are not set here and keep their
    /// defaults; the list reference is stored as given.
    /// </summary>
    public ArbTXRequest(RFMode system, short band, string channel, short time, List<ushort> dataArray)
    {
      this.System = system;
      RFBand = band;
      Channel = channel;
      StepDuration = time;
      DataArray = dataArray;
    }

    [PropertyOrder(0)]
    public override SubBlockType SubBlockType
    {
      get { return SubBlockType.ArbTXRequest; }
    }
  }
}
