/*
 * Empty response to the FM radio transmit DAC request: it only identifies its block type and hands
 * a status and info code to ResponseSubBlock.
 */
using System;

namespace Nokia.NtaBlockLibrary
{
    public sealed class FMRadioTXDacResponse : ResponseSubBlock
    {
        public FMRadioTXDacResponse() { }

        public FMRadioTXDacResponse(int status, int info) : base(status, info) { }

        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.FMRadioTXDacResponse; }
        }


        public override object Clone()
        {
            throw new NotImplementedException();
        }
    }
}
