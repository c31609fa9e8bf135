using Nokia.Chi.Connectivity.ProtocolParsers.JsonRpc_20;

namespace Nokia.Chi.Connectivity.JsonMessaging.Messages
{
    /// <summary>
    /// Class for JSON GetHwVersionMessage requests
    /// </summary>
    public class GetHwVersionMessage : JsonRpcRequest
    {
        /// <summary>
        /// Initializes a new instance of the GetHwVersionMessage class.
        /// </summary>
        public GetHwVersionMessage()
        {
            this.Method = "ReadHWVersion";
            this.Parameters = new GetHwVersionParameters();
        }
    }

    /// <summary>
    /// Sub object for GetHwVersion JSON message parameters segment.
    /// </summary>
    internal class GetHwVersionParameters
    {
        /// <summary>
        /// Initializes a new instance of the GetHwVersionParameters class.
        /// </summary>
        public GetHwVersionParameters()
        {
        }

        /// <summary>
        /// Gets message version.
        /// </summary>
        public int MessageVersion
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets AsicIndex
        /// </summary>
        public int AsicIndex
        {
            get
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Class for GetHwVersionResponse.
    /// </summary>
    public class GetHwVersionResponse : JsonRpcResponse
    {
        /// <summary>
        /// Initializes a new instance of the GetHwVersionResponse class.
        /// </summary>
        /// <param name="response">The received response.</param>
        public GetHwVersionResponse(JsonRpcResponse response)
        {
            this.Id = response.Id;
            this.Result = response.Result;
            this.Error = response.Error;
        }

        /// <summary>
        /// Parses the hardware version from the result.
        /// </summary>
        /// <returns>
        /// The hardware version string.
        /// </returns>
        public string ParseReadResult()
        {
            var json = this.Result.ToString();
            var jo = Newtonsoft.Json.Linq.JObject.Parse(json);
            return (string)jo.SelectToken("HWVersion");
        }
    }
}
