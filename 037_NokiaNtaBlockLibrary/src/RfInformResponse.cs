/*
 * Response to the RF inform request. It only reports its SubBlockType and passes status and info
 * to ResponseSubBlock.
 */
using System;

namespace Nokia.NtaBlockLibrary
{
    public sealed class RfInformResponse : ResponseSubBlock
    {
        public RfInformResponse() { }
        public RfInformResponse(int status, int info) : base(status, info) { }

        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.RfInformResponse; }
        }

        public override Object Clone()
        {
            throw new NotImplementedException();
        }
    }
}
