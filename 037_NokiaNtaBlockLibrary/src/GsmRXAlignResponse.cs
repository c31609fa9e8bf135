/*
 * Response to the GSM receive alignment request. It identifies itself by SubBlockType and hands
 * status, info and an optional list of ushort data words to ResponseSubBlockData, holding no state
 * of its own.
 */
using System;
using System.Collections.Generic;

namespace Nokia.NtaBlockLibrary
{
    public sealed class GsmRXAlignResponse : ResponseSubBlockData
    {
        public GsmRXAlignResponse() { }

        public GsmRXAlignResponse(int status, int info,
                                  List<ushort> data)
            : base(status, info, data)
        {
        }
        
        public GsmRXAlignResponse(int status, int info)
            : base(status, info)
        {
        }

        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.GsmRXAlignResponse; }
        }

        public override object Clone()
        {
            throw new NotImplementedException();
        }
    }
}
