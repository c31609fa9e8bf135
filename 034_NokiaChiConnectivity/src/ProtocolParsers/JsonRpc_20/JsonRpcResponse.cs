using Newtonsoft.Json;

namespace Nokia.Chi.Connectivity.ProtocolParsers.JsonRpc_20
{
    /// <summary>
    /// Class for Response wrapper
    /// </summary>
    public class JsonRpcResponse
    {
        /// <summary>
        /// Gets Json RPC version, currently "2.0"
        /// </summary>
        [JsonProperty("jsonrpc")]
        public string JsonRpc { get { return "2.0"; } }

        /// <summary>
        /// Gets or sets the result
        /// </summary>
        [JsonProperty("result", NullValueHandling = NullValueHandling.Ignore)]
        public object Result { get; set; }

        /// <summary>
        /// Gets or sets error response
        /// </summary>
        [JsonProperty("error", NullValueHandling = NullValueHandling.Ignore)]
        public object Error { get; set; }

        /// <summary>
        /// Gets or sets Id, which relates to rpc query made by client
        /// </summary>
        [JsonProperty("id")]
        public object Id { get; set; }
    }
}
