/*
 * Response sub-block for LTE receive alignment that carries a list of ushort data, with optional
 * status and info, through ResponseSubBlockData. It adds only its SubBlockType.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Nokia.NtaBlockLibrary.Utility;


namespace Nokia.NtaBlockLibrary
{
    public sealed class LteRXAlignResponse : ResponseSubBlockData
    {
        #region Public Constructors
        //      Constructors

        public LteRXAlignResponse() { }

        public LteRXAlignResponse(List<ushort> data)
            : base(data)
        { }

        public LteRXAlignResponse(int status, int info, List<ushort> data)
            : base(status, info, data)
        { }

        public LteRXAlignResponse(int status, int info)
            : base(status, info)
        { }

        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.LteRXAlignResponse; }
        }

        #endregion
    }
}
