/*
 * Response for GSM receive sync with no fields of its own. It derives from ResponseSubBlockData,
 * which receives the status and info codes.
 */
using System;

namespace Nokia.NtaBlockLibrary
{
   public sealed class GsmRXSyncResponse : ResponseSubBlockData
    {
       public GsmRXSyncResponse() { }

       public GsmRXSyncResponse(int status, int info) : base(status, info) { }
       public override SubBlockType SubBlockType
       {
           get { return SubBlockType.GsmRXSyncResponse; }
       }



       public override object Clone()
       {
           throw new NotImplementedException();
       }
    }
}
