using Nokia.Chi.Connectivity.ProtocolParsers.JsonRpc_20;
using Newtonsoft.Json;

namespace Nokia.Chi.Connectivity.JsonMessaging.Messages
{
    /// <summary>
    /// Class for JSON ReadBasicProductCodeMessage requests.
    /// </summary>
    public class ReadBasicProductCodeMessage : JsonRpcRequest
    {
        /// <summary>
        /// Initializes a new instance of the ReadBasicProductCodeMessage class.
        /// </summary>
        public ReadBasicProductCodeMessage()
        {
            this.Method = "ReadBasicProductCode";
            this.Parameters = new ReadBasicProductCodeParameters();
        }
    }

    /// <summary>
    /// Sub object for ReadBasicProductCode JSON message parameters segment.
    /// </summary>
    internal class ReadBasicProductCodeParameters
    {
        /// <summary>
        /// Initializes a new instance of the ReadBasicProductCodeParameters class.
        /// </summary>
        public ReadBasicProductCodeParameters()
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
    /// Class for ReadBasicProductCodeResponse.
    /// </summary>
    public class ReadBasicProductCodeResponse : JsonRpcResponse
    {
        /// <summary>
        /// Initializes a new instance of the ReadBasicProductCodeResponse class.
        /// </summary>
        /// <param name="response">
        /// This is the Json response object.
        /// </param>
        public ReadBasicProductCodeResponse(JsonRpcResponse response)
        {
            this.Id = response.Id;
            this.Result = response.Result;
            this.Error = response.Error;
        }

        /// <summary>
        /// This method is used for parsing result string to useful parameters for CAL.
        /// </summary>
        /// <returns>
        /// Current basic product code which is obtained from the device.
        /// </returns>
        public string ParseReadResult()
        {
            string resultStr = Result.ToString();
            Newtonsoft.Json.Linq.JObject jsonResult = Newtonsoft.Json.Linq.JObject.Parse(resultStr);
            return (string)jsonResult.SelectToken("BasicProductCode");
        }
    }
}
