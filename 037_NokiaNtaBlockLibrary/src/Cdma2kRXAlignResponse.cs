using System;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Represents the CDMA2K Alignment response sub block.
    /// </summary>
    public sealed class Cdma2kRXAlignResponse : ResponseSubBlockData
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public Cdma2kRXAlignResponse()
        {
        }

        /// <summary>
        /// Constructor for Cdma2kRXAlignResponse.
        /// </summary>
        /// <param name="status">status code of operation</param>
        /// <param name="info">additional status information</param>
        public Cdma2kRXAlignResponse(Int32 status, Int32 info)
            : base(status, info)
        {
        }

        /// <summary>
        /// Indicates type of sub block.
        /// </summary>
        public override SubBlockType SubBlockType
        {
            get
            {
                return SubBlockType.Cdma2kRXAlignResponse;
            }
        }
    }
}
