namespace Nokia.NtaBlockLibrary
{
    using System;
    using Nokia.NtaBlockLibrary.UISupport;

    /// <summary>
    /// Cdma2kTXDbmResponse subblock.
    /// </summary>
    public sealed class Cdma2kTXDbmResponse : Cdma2kResponseSubBlock
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Cdma2kTXDbmResponse"/> class.
        /// </summary>
        public Cdma2kTXDbmResponse()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Cdma2kTXDbmResponse"/> class.
        /// </summary>
        /// <param name="rfBand">RF Band.</param>
        /// <param name="channel">Channel.</param>
        public Cdma2kTXDbmResponse(Cdma2kBand rfBand, string channel)
            : base(rfBand, channel)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Cdma2kTXDbmResponse"/> class.
        /// </summary>
        /// <param name="status">Status.</param>
        /// <param name="info">Info field.</param>
        public Cdma2kTXDbmResponse(int status, int info)
            : base(status, info)
        {
        }

        /// <summary>
        /// Gets SubBlockType.
        /// </summary>
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.Cdma2kTXDbmResponse; }
        }

        /// <summary>
        /// Clones the object.
        /// </summary>
        /// <returns>Response object.</returns>
        public override object Clone()
        {
            throw new NotImplementedException();
        }
    }
}
