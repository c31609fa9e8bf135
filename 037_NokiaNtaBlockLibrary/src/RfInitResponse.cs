/*
 * Response sub-block for RF initialisation. It reports its SubBlockType and passes status and info
 * to ResponseSubBlock, with no fields of its own.
 */
using System;
using System.ComponentModel;

using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class RfInitResponse : ResponseSubBlock
    {
        public RfInitResponse() { }
        public RfInitResponse(int status, int info) : base(status, info) { }

        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.RfInitResponse; }
        }
    }
}
