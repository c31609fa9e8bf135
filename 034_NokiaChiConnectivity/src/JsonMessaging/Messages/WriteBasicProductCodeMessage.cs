using Nokia.Chi.Connectivity.ProtocolParsers.JsonRpc_20;

namespace Nokia.Chi.Connectivity.JsonMessaging.Messages
{
    /// <summary>
    /// Class for WriteBasicProductCodeMessage JSON requests.
    /// </summary>
    public class WriteBasicProductCodeMessage : JsonRpcRequest
    {
        /// <summary>
        /// Initializes a new instance of the WriteBasicProductCodeMessage class.
        /// </summary>
        /// <param name="WriteBasicProductCode">
        /// Basic product code to be written.
        /// </param>
        public WriteBasicProductCodeMessage(string WriteBasicProductCode)
        {
            this.Method = "WriteBasicProductCode";
            this.Parameters = new WriteBasicProductCodeParameters(WriteBasicProductCode);
        }
    }

    /// <summary>
    /// Sub object for WriteBasicProductCode JSON message parameters segment.
    /// </summary>
    internal class WriteBasicProductCodeParameters
    {
        /// <summary>
        /// Initializes a new instance of the WriteBasicProductCodeParameters class. 
        /// </summary>
        /// <param name="basicProductCode">
        /// Specifies the basic product code to be written.
        /// </param>
        public WriteBasicProductCodeParameters(string basicProductCode)
        {
            this.BasicProductCode = basicProductCode;
        }

        /// <summary>
        /// Gets the message version.
        /// </summary>
        public int MessageVersion
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets or sets the basic product code to be written.
        /// </summary>
        public string BasicProductCode { get; set; }
    }
}
