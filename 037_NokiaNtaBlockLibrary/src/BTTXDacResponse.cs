using System;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Response sub-block for BTTXDAC.
    /// </summary>
    /// <remarks>
    /// This sub-block is used as responce to BTTXDAC request,
    /// it contains detected power in dBm (Q8) by power meter.
    /// </remarks>
    
    public sealed class BTTXDacResponse : ResponseSubBlock
    {
        /// <summary>
        /// Detected Bluetooth power [dBm].
        /// </summary>
        private Int32 detectedPower;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public BTTXDacResponse()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="status">per StatusCode definition.</param>
        /// <param name="info">additional status information.</param>
        public BTTXDacResponse(Int32 status, Int32 info)
            : base(status, info)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="detectedPower">Detected power [dBm].</param>
        public BTTXDacResponse(Int32 detectedPower)
        {
            this.DetectedPower = detectedPower;
        }

        /// <summary>
        /// Indicates type of sub block.
        /// </summary>
        public override SubBlockType SubBlockType
        {
            get
            {
                return SubBlockType.BTTXDacResponse;
            }
        }

        /// <summary>
        /// Detected Bluetooth power [dBm].
        /// </summary>
        public Int32 DetectedPower
        {
            get { return detectedPower; }
            set { detectedPower = value; }
        }
    }
}
