/*
 * Response to the GSM transmit alignment request. It reports its SubBlockType and passes status,
 * info and ushort data words to ResponseSubBlockData, with one constructor taking only the data
 * and another taking only status and info.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    public sealed class GsmTXAlignResponse : ResponseSubBlockData
    {
        public GsmTXAlignResponse() { }

        public GsmTXAlignResponse(List<ushort> data) : base(data) { }

        public GsmTXAlignResponse(int status, int info, List<ushort> data)
            : base(status, info, data)
        { }

        public GsmTXAlignResponse(int status, int info)
            : base(status, info) 
        { }

        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.GsmTXAlignResponse; }
        }
    
        public override object Clone()
        {
            throw new NotImplementedException();
        }
    }
}
