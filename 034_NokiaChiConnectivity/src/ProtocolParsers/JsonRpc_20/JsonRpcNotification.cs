using Newtonsoft.Json;

namespace Nokia.Chi.Connectivity.ProtocolParsers.JsonRpc_20
{
    /// <summary>
    /// Class for notification object.
    /// </summary>
    public class JsonRpcNotification
    {
        public JsonRpcNotification()
        {
            Parameters = new System.Collections.Generic.List<object>();
        }
        
        /// <summary>
        /// Gets the Json RPC version, currently "2.0".
        /// </summary>
        [JsonProperty("jsonrpc")]
        public string JsonRpc { get { return "2.0"; } }

        /// <summary>
        /// Gets or sets the requested method.
        /// </summary>
        [JsonProperty("method")]
        public string Method { get; set; }

        /// <summary>
        /// Gets or sets the request parameters, if applicable.
        /// </summary>
        [JsonProperty("params")]
        public System.Collections.Generic.List<object> Parameters { get; set; }
    }
}
