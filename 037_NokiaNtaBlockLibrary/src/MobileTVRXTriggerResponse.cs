/*
 * Response sub-block with no data of its own beyond the status and info of ResponseSubBlock,
 * identified as SubBlockType.MobileTVRXTriggerResponse.
 */
using System;
using System.ComponentModel;

namespace Nokia.NtaBlockLibrary
{
    [Serializable()]
    [TypeConverter(typeof(UISupport.PropertySorter))]
    public sealed class MobileTVRXTriggerResponse : ResponseSubBlock
    {

        public MobileTVRXTriggerResponse()
            : base()
        {
        }

        public MobileTVRXTriggerResponse(int status,
                                    int info)
            : base(status, info)
        {
            return;
        }

        public override SubBlockType SubBlockType
        {
            get { return (SubBlockType.MobileTVRXTriggerResponse); }
        }
    }
}
