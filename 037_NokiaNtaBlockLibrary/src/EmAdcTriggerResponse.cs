/*
 * Response sub-block for the ADC trigger request that carries only the status and info of
 * ResponseSubBlock under its own sub-block type, and whose Clone always throws NtaBlockException.
 */
using System;

namespace Nokia.NtaBlockLibrary
{
    public sealed class EmAdcTriggerResponse : ResponseSubBlock
    {
        public EmAdcTriggerResponse()
        {
        }

        public EmAdcTriggerResponse(Int32 status, Int32 info)
            : base(status, info)
        {
        }

        public override SubBlockType SubBlockType
        {
            get
            {
                return SubBlockType.EmAdcTriggerResponse;
            }
        }

        public override object Clone()
        {
            throw new NtaBlockException("Not yet implemented");
        }
    }
}
