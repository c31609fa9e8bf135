/*
 * Carries the response to an arbitrary transmit request. All data handling lives in
 * ResponseSubBlockData, and this class only fixes the sub block type.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
  /// <summary>
  /// This sub block carries the measurement response information for ARB_TX_REQ
  /// </summary>
  [TypeConverter(typeof(Nokia.NtaBlockLibrary.UISupport.PropertySorter))]
  public sealed class ArbTXResponse: ResponseSubBlockData
  {
    

    /// <summary>
    /// A default constructor
    /// </summary>
    public ArbTXResponse()
    {
    }

    /// <summary>
    /// Each constructor passes its status, info and data arguments unchanged to the base, so any
    /// defaults for omitted values come from there.
    /// </summary>
    public ArbTXResponse(List<ushort> data):base(data)
    {
      
    }

    public ArbTXResponse( int status, int info, List<ushort> data):base(status, info, data)
    {
    }


    public ArbTXResponse(int status, int info):base(status, info)
    {
    }

    public override SubBlockType SubBlockType
    {
      get
      {
        return SubBlockType.ArbTXResponse;
      }
    }

  }
}
