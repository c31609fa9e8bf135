/*
 * Lets the property grid show and edit the numeric band of a transmitter request as a band name.
 * For display, it looks up the request's System, picks the matching band enumeration and names the
 * stored short. For editing, it parses a name back into that enumeration and stores it as a short.
 * When several requests are selected, the grid passes an array, and both directions first require
 * all of them to share one System.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using Nokia.NtaBlockLibrary;
using System.Linq;

namespace Nokia.NtaBlockLibrary.UISupport
{
  /// <summary>
  /// This class is type converter for RFBand in RFTXArbRequest block
  /// </summary>
  public class RFTXArbRFBandTypeConverter : TypeConverter
  {
    /// <summary>
    /// Besides what the base converter handles, only strings are accepted, because the grid edits
    /// the band as text.
    /// </summary>
    public override bool CanConvertFrom(ITypeDescriptorContext context,
                                        Type sourceType)
    {
      if (sourceType == typeof(string))
      {
        return true;
      }
      return base.CanConvertFrom(context, sourceType);
    }

    /// <summary>
    /// Band names are shown as text, so string is the only extra target.
    /// </summary>
    public override bool CanConvertTo(ITypeDescriptorContext context,
                              Type destinationType)
    {
      if (destinationType == typeof(string))
      {
        return true;
      }
      return base.CanConvertTo(context, destinationType);
    }

    #region ConvertTo

    /// <summary>
    /// This method converts RF Band to string
    /// </summary>
    public override object ConvertTo(ITypeDescriptorContext context,
        System.Globalization.CultureInfo culture, object value,
                                     Type destinationType)
    {
      // Only a short going to a string is handled here; every other case goes to the base
      // converter.
      if ((destinationType == typeof(string)) && 
              (value.GetType() == typeof(short)))
      {
        //single SubBlock
        ArbTXRequest subBlock = context.Instance as ArbTXRequest;
        if (subBlock != null)
        {
          return ConvertNumToString(value, subBlock);
        }
        //Multiple SubBlocks
        SubBlock[] subBlockList = context.Instance as SubBlock[];
        // Anything other than a single request or an array of sub blocks is rejected with
        // InvalidOperationException.
        if (subBlockList == null)
        {
            throw new System.InvalidOperationException(
            "The RFAlignRFBandConverter can be only asigned in RFTXArbRequest blocks.");
        }
        ArbTXRequest firstSubBlock = subBlockList[0] as ArbTXRequest;
        // Every selected block is compared with the first. If any has a different System, the
        // shared cell is left blank, because no single band list fits all of them.
        for (int i = 1; i < subBlockList.Count(); i++)
        {
          ArbTXRequest otherSubBlock = subBlockList[i] as ArbTXRequest;
          if (firstSubBlock.System != otherSubBlock.System)
          {
            // can not select RF band on different protocols
            return "";
          }
        }
        // All selected SubBlocks are from the same protocol
        return ConvertNumToString(value, subBlockList[0] as ArbTXRequest);
      }
      else
      {
        return base.ConvertTo(context, culture, value, destinationType);
      }
    }

    /// <summary>
    /// This method converts short to corresponding Band.
    /// </summary>
    private static string ConvertNumToString(object value, ArbTXRequest subBlock)
    {
      string retValue = "";
      short[] allValues = null;
      switch (subBlock.System)
      {
        case RFMode.GSM:
          {
            // The result of Enum.GetValues is read as short values, so the raw band number can be
            // tested with Contains before the cast.
            allValues = (short[])(object)Enum.GetValues(typeof(GsmBand));
            GsmBand rfBand;
            if (allValues.Contains((short)value))
            {
               rfBand = (GsmBand)(UInt16)(short)value;
            }
            else
            {
                rfBand = GsmBand.GSM850;
            }
            retValue = rfBand.ToString();
            break;
          }
        case RFMode.WCDMA:
          {
            allValues = (short[])(object)Enum.GetValues(typeof(WcdmaBand));
            WcdmaBand rfBand;
            if (allValues.Contains((short)value))
            {
                rfBand = (WcdmaBand)(UInt16)(short)value;
            }
            else
            {
                rfBand = WcdmaBand.I;
            }
            retValue = rfBand.ToString();
            break;
          }
        case RFMode.TDSCDMA:
          {
            allValues = (short[])(object)Enum.GetValues(typeof(TdScdmaBand));
            TdScdmaBand rfBand;
            if (allValues.Contains((short)value))
            {
                rfBand = (TdScdmaBand)(UInt16)(short)value;
            }
            else
            {
                rfBand = TdScdmaBand.I;
            }
            retValue = rfBand.ToString();
            break;
          }
        case RFMode.CDMA2K:
          {
            allValues = (short[])(object)Enum.GetValues(typeof(Cdma2kBand));
            Cdma2kBand rfBand;
            if (allValues.Contains((short)value))
            {
                rfBand = (Cdma2kBand)(UInt16)(short)value;
            }
            else
            {
                rfBand = Cdma2kBand.Cdma0;
            }
            retValue = rfBand.ToString();
            break;
          }
        case RFMode.LTE:
          {
            allValues = (short[])(object)Enum.GetValues(typeof(LteBand));
            LteBand rfBand;
            if (allValues.Contains((short)value))
            {
                rfBand = (LteBand)(UInt16)(short)value;
            }
            else
            {
                rfBand = LteBand.Band1;
            }
            retValue = rfBand.ToString();
            break;
          }
        // Any other System yields an empty string, so the cell shows nothing.
        default:
          break;
      }
      return retValue;
    }
    #endregion

    #region ConvertFrom
    /// <summary>
    /// This method converts string to corresponding system specific RF Band
    /// i.e. GsmRFbandEditor.
    /// </summary>
    public override object ConvertFrom(ITypeDescriptorContext context,
        System.Globalization.CultureInfo culture, object value)
    {
      if (value.GetType() == typeof(string))
      {
        //Single Subblock
        ArbTXRequest subBlock = context.Instance as ArbTXRequest;
        if (subBlock != null)
        {
          return StringValueToNumber(value, subBlock);   
        }
        //Multiple SubBlock
        SubBlock[] subBlockList = context.Instance as SubBlock[];
        if (subBlockList == null)
        {
            throw new System.InvalidOperationException(
            "The RFAlignRFBandConverter can be only asigned in RFTXArbRequest blocks.");
        }
        // Unlike display, editing across mixed protocols throws instead of returning a blank, so
        // the edit fails as a whole.
        ArbTXRequest firstSubBlock = subBlockList[0] as ArbTXRequest;
        for (int i = 1; i < subBlockList.Count(); i++)
            
        {
          ArbTXRequest otherSubBlock = subBlockList[i] as ArbTXRequest;
          if (firstSubBlock.System != otherSubBlock.System)
          {
              throw new System.InvalidOperationException(
            "The selected blocks are for different RF Modes. Band info can not be modified on differnt protocols.");
          }
        }
        // All selected SubBlocks are from the same protocol
        return StringValueToNumber(value, firstSubBlock);
      }
      else
      {
        return base.ConvertFrom(context, culture, value);
      }
    }

    /// <summary>
    /// This method converts string to corresponding RF Band identifier
    /// </summary>
    private static object StringValueToNumber(object value, ArbTXRequest subBlock)
    {
      // The cast relies on ConvertFrom having already checked that the value is a string.
      string selString = (string)value;
      try
      {
        switch (subBlock.System)
        {
          case RFMode.GSM:
            {
              // Enum.Parse ignores case and also accepts numeric text, so "gsm850" and a plain
              // number both parse, and the number does not have to be a defined member.
              GsmBand rfBand = (GsmBand)Enum.Parse(typeof(GsmBand), selString, true);
              // Converting through UInt16 keeps the bits, so a member value above 32767, if there
              // is one, is stored as a negative short; the display side reverses this cast.
              return (short)((UInt16)rfBand);
            }
          case RFMode.WCDMA:
            {
              WcdmaBand rfBand = (WcdmaBand)Enum.Parse(typeof(WcdmaBand), selString, true);
              return (short)((UInt16)rfBand);
            }
          case RFMode.TDSCDMA:
            {
              TdScdmaBand rfBand = (TdScdmaBand)Enum.Parse(typeof(TdScdmaBand), selString, true);
              return (short)((UInt16)rfBand);
            }
          case RFMode.CDMA2K:
            {
              Cdma2kBand rfBand = (Cdma2kBand)Enum.Parse(typeof(Cdma2kBand), selString, true);
              return (short)((UInt16)rfBand);
            }
          case RFMode.LTE:
            {
              LteBand rfBand = (LteBand)Enum.Parse(typeof(LteBand), selString, true);
              return (short)((UInt16)rfBand);
            }
          default:
            break;
        }
      }
      catch (Exception e) { System.Diagnostics.Debug.WriteLine(e.ToString()); throw; }
      // Reached for an unknown System; a parse failure is written to debug output and passed on
      // so the edit is refused. For an unknown System the band becomes 0.
      return (short)0;
    }
    #endregion
  }
}
