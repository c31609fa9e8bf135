using Nokia.Chi.Connectivity.ProtocolParsers.JsonRpc_20;
using Newtonsoft.Json;

namespace Nokia.Chi.Connectivity.JsonMessaging.Messages
{
    /// <summary>
    /// Class for JSON GetImeiMessage requests.
    /// </summary>
    public class GetImeiMessage : JsonRpcRequest
    {
        /// <summary>
        /// Initializes a new instance of the GetImeiMessage class.
        /// </summary>
        public GetImeiMessage()
        {
            this.Method = "ReadSerialNumber";
            this.Parameters = new GetImeiParameters();
        }
    }

    /// <summary>
    /// Sub object for GetImei JSON message parameters segment.
    /// </summary>
    internal class GetImeiParameters
    {
        /// <summary>
        /// Initializes a new instance of the GetImeiParameters class. 
        /// </summary>
        public GetImeiParameters()
        {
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
    }

    /// <summary>
    /// Class for GetImeiResponse.
    /// </summary>
    public class GetImeiResponse : JsonRpcResponse
    {
        /// <summary>
        /// Initializes a new instance of the GetImeiResponse class.
        /// </summary>
        /// <param name="response">
        /// The Json response object.
        /// </param>
        public GetImeiResponse(JsonRpcResponse response)
        {
            this.Id = response.Id;
            this.Result = response.Result;
            this.Error = response.Error;
        }

        /// <summary>
        /// This method is used for parsing result string to useful parameters for CAL.
        /// </summary>
        /// <returns>
        /// The serial number string.
        /// </returns>
        public string ParseReadResult()
        {
            var json = this.Result.ToString();
            var jo = Newtonsoft.Json.Linq.JObject.Parse(json);
            return (string)jo.SelectToken("SerialNumber");
        }
    }
}
