/*
 * Empty response to the FM radio RF trigger request: it only identifies its block type and passes
 * a status and info code to ResponseSubBlock.
 */
using System;

namespace Nokia.NtaBlockLibrary
{
    public sealed class FMRadioRXRFTriggerResponse : ResponseSubBlock
    {
        public FMRadioRXRFTriggerResponse() { }

        public FMRadioRXRFTriggerResponse(int status, int info) : base(status, info) { }

        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.FMRadioRXRFTriggerResponse; }
        }

        public override object Clone()
        {
            throw new NotImplementedException();
        }
    }
}
