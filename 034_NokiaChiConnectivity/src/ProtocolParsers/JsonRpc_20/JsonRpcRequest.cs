using Newtonsoft.Json;

namespace Nokia.Chi.Connectivity.ProtocolParsers.JsonRpc_20
{
    /// <summary>
    /// Class for JSON data, which is the object that represents a single JSON request.
    /// </summary>
    public class JsonRpcRequest
    {
        /// <summary>
        /// Initializes a new instance of the JsonRpcRequest class.
        /// </summary>
        public JsonRpcRequest()
        {
        }
        
        public JsonRpcRequest(string method)
        {
            this.Method = method;
        }
        /// <summary>
        /// Gets the Json RPC version, currently "2.0".
        /// </summary>
        [JsonProperty("jsonrpc")]
        public string JsonRpc { get { return "2.0"; } }

        /// <summary>
        /// Gets or sets the request id.
        /// </summary>
        [JsonProperty("id")]
        public object Id { get; set; }

        /// <summary>
        /// Gets or sets the requested method.
        /// </summary>
        [JsonProperty("method")]
        public string Method { get; set; }

        /// <summary>
        /// Gets or sets the request parameters, if applicable.
        /// </summary>
        [JsonProperty("params")]
        public object Parameters { get; set; }
    }
}
