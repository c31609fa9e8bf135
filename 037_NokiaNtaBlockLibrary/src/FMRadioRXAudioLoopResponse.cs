/*
 * Response sub-block for the FM radio audio loop. It only reports its SubBlockType and passes
 * status and info to ResponseSubBlock, adding no fields of its own.
 */
using System;

namespace Nokia.NtaBlockLibrary
{
    public sealed class FMRadioRXAudioLoopResponse : ResponseSubBlock
    {
        public FMRadioRXAudioLoopResponse() { }
        public FMRadioRXAudioLoopResponse(int status, int info) : base(status, info) { }

        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.FMRadioRXAudioLoopResponse; }
        }

        public override object Clone()
        {
            throw new NotImplementedException();
        }
    }
}
