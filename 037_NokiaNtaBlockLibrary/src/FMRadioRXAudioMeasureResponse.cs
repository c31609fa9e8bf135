/*
 * Carries the result of an FM radio receive audio measurement: a list of AudioPoint values plus a
 * list of extra ushort data, with a count derived from each list. The status/info constructor
 * hands those codes to ResponseSubBlock and leaves both lists null, as the default constructor
 * does.
 */
using System;
using System.Collections.Generic;

namespace Nokia.NtaBlockLibrary
{
    public sealed class FMRadioRXAudioMeasureResponse : ResponseSubBlock
    {
        private List<AudioPoint> audioPoints;
        private List<ushort> additionalData;

        public FMRadioRXAudioMeasureResponse() { }

        public FMRadioRXAudioMeasureResponse(int status, int info) : base(status, info) { }

        public FMRadioRXAudioMeasureResponse(List<AudioPoint> audioPoints, List<ushort> additionalData)
        {
            AudioPoints = audioPoints;
            AdditionalData = additionalData;
        }

        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.FMRadioRXAudioMeasureResponse; }
        }


        public override object Clone()
        {
            throw new NotImplementedException();
        }

        public ushort DataLength
        {
            // A null list counts as zero. This covers instances from the default or status/info
            // constructor, whose lists are never set; otherwise the count is cast to ushort.
            get { return (ushort) (additionalData == null ? 0 : additionalData.Count); }
        }

        public List<ushort> AdditionalData
        {
            get { return additionalData; }
            set { additionalData = value; }
        }

        public ushort NumberOfAudioPoints
        {
            get { return (ushort) (audioPoints == null ? 0 : audioPoints.Count); }
        }

        public List<AudioPoint> AudioPoints
        {
            get { return audioPoints; }
            set { audioPoints = value; }
        }
    }
}
