using System;
using System.Linq;
using Nokia.Chi.Connectivity.ProtocolParsers.JsonRpc_20;

namespace Nokia.Chi.Connectivity.JsonMessaging.Messages
{
    /// <summary>
    /// Class for WriteNVDataMessage JSON requests.
    /// </summary>
    public class WriteNVDataMessage : JsonRpcRequest
    {
        /// <summary>
        /// Initializes a new instance of the WriteNVDataMessage class.
        /// </summary>
        /// <param name="NVDataId">NVDataId whose value is specified to steer Japura towards a definite NVDataId
        /// an NV item.</param>
        /// <param name="NVdata">NVdata whose value are specified to set NVdata accordingly.</param>
        public WriteNVDataMessage(int NVDataId,byte [] NVdata)
        {        
            this.Method = "WriteNVData";
            this.Id = 1;
            this.Parameters = new WriteNVDataParameters(NVDataId,NVdata);
        }
    }

    /// <summary>
    /// Class for WriteIndexedNVDataMessage JSON requests.
    /// </summary>
    public class WriteIndexedNVDataMessage : JsonRpcRequest
    {
        /// <summary>
        /// Initializes a new instance of the WriteIndexedNVDataMessage class.
        /// </summary>
        /// <param name="NVDataId">NVDataId whose value is specified to steer Japura towards a definite NVDataId
        /// an NV item.</param>
        /// <param name="NVDataIndex">NVDataIndex whose value specifies an index of an <c>NVDataId</c>.</param>
        /// <param name="NVData">NVdata whose value are specified to set NVdata accordingly.</param>
        public WriteIndexedNVDataMessage(int NVDataId, int NVDataIndex, byte[] NVData)
        {
            this.Method = "WriteIndexedNVData";
            this.Id = 1;
            this.Parameters = new WriteIndexedNVDataParameters(NVDataId,NVDataIndex, NVData);
        }
    }
    
    /// <summary>
    /// Class for ReadNVDataMessage JSON requests.
    /// </summary>
    public class ReadNVDataMessage : JsonRpcRequest
    {
        /// <summary>
        /// Initializes a new instance of the ReadNVDataMessage class.
        /// </summary>
        /// <param name="NVDataId">NVDataId whose value is specified to steer Japura towards a definite NVDataId
        /// an NV item.
        /// </param>
        public ReadNVDataMessage(int NVDataId)
        {
            this.Method = "ReadNVData";
            this.Id = 1;
            this.Parameters = new ReadNVDataParameters(NVDataId);
        }
    }

    /// <summary>
    /// Class for ReadIndexedNVDataMessage JSON requests.
    /// </summary>
    public class ReadIndexedNVDataMessage : JsonRpcRequest
    {
        /// <summary>
        /// Initializes a new instance of the ReadIndexedNVDataMessage class.
        /// </summary>
        /// <param name="NVDataId">NVDataId whose value is specified to steer Japura towards a definite NVDataId
        /// an NV item.</param>
        /// <param name="NVDataIndex">NVDataIndex whose value specifies an index of an <c>NVDataId</c>.</param>
        public ReadIndexedNVDataMessage(int NVDataId, int NVDataIndex)
        {
            this.Method = "ReadIndexedNVData";
            this.Id = 1;
            this.Parameters = new ReadIndexedNVDataParameters(NVDataId, NVDataIndex);
        }
    }

    /// <summary>
    /// Sub object for WriteNVData JSON message parameters segment.
    /// </summary>
    internal class WriteNVDataParameters
    {
        /// <summary>
        /// Initializes a new instance of the WriteNVDataParameters class.
        /// </summary>
        /// <param name="NVDataId">NVDataId whose value is specified to steer Japura towards a definite NVDataId
        /// an NV item.</param>
        /// <param name="NVData">NVdata whose value are specified to set NVdata accordingly.</param>
        public WriteNVDataParameters(int NVDataId, byte[] NVData)
        {
            this.ID = NVDataId;
            int[] Write_NV_Data = new int[NVData.Length];
            for (int i = 0; i < NVData.Length; i++)
            {
                Write_NV_Data[i] = NVData[i];
            }
            this.NVData = Write_NV_Data;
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
        /// Gets or sets NVDataId.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Gets or sets NVData.
        /// </summary>
        public int[] NVData { get; set; }
    }

    /// <summary>
    /// Sub object for WriteIndexedNVData JSON message parameters segment.
    /// </summary>
    internal class WriteIndexedNVDataParameters
    {
        /// <summary>
        /// Initializes a new instance of the WriteIndexedNVDataParameters class.
        /// </summary>
        /// <param name="NVDataId">NVDataId whose value is specified to steer Japura towards a definite NVDataId
        /// an NV item.</param>
        /// <param name="NVDataIndex">NVDataIndex whose value specifies an index of an <c>NVDataId</c>.</param>
        /// <param name="NVData">NVdata whose value are specified to set NVdata accordingly.</param>
        public WriteIndexedNVDataParameters(int NVDataId, int NVDataIndex, byte[] NVData)
        {
            this.ID = NVDataId;
            this.Index = NVDataIndex;
            int[] Write_NV_Data = new int[NVData.Length];
            for (int i = 0; i < NVData.Length; i++)
            {
                Write_NV_Data[i] = NVData[i];
            }
            this.NVData = Write_NV_Data;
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
        /// Gets or sets NVDataId.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Gets or sets NVDataIndex.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets NVData.
        /// </summary>
        public int[] NVData { get; set; }
    }

    /// <summary>
    /// Sub object for ReadNVData JSON message parameters segment.
    /// </summary>
    internal class ReadNVDataParameters
    {
        /// <summary>
        /// Initializes a new instance of the ReadNVDataParameters class.
        /// </summary>
        /// <param name="NVDataId">NVDataId whose value is specified to steer Japura towards a definite NVDataId
        /// an NV item.
        /// </param>
        public ReadNVDataParameters(int NVDataId)
        {
            this.ID = NVDataId;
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
        /// Gets or sets NVDataId.
        /// </summary>
        public int ID { get; set; }
    }

    /// <summary>
    /// Sub object for ReadIndexedNVData JSON message parameters segment.
    /// </summary>
    internal class ReadIndexedNVDataParameters
    {
        /// <summary>
        /// Initializes a new instance of the ReadIndexedNVDataParameters class.
        /// </summary>
        /// <param name="NVDataId">NVDataId whose value is specified to steer Japura towards a definite NVDataId
        /// an NV item.</param>
        /// <param name="NVDataIndex">NVDataIndex whose value specifies an index of an <c>NVDataId</c>.</param>
        public ReadIndexedNVDataParameters(int NVDataId, int NVDataIndex)
        {
            this.ID = NVDataId;
            this.Index = NVDataIndex;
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
        /// Gets or sets NVDataId.
        /// </summary>
        public int ID { get; set; }
        
        /// <summary>
        /// Gets or sets NVDataIndex.
        /// </summary>
        public int Index { get; set; }
    }

    /// <summary>
    /// Class for WriteNVDataResponse.
    /// </summary>
    public class WriteNVDataResponse : JsonRpcResponse
    {
        /// <summary>
        /// Initializes a new instance of the WriteNVDataResponse class.
        /// </summary>
        /// <param name="response">
        /// The received Json response object.
        /// </param>
        public WriteNVDataResponse(JsonRpcResponse response)
        {
            this.Id = response.Id;
            this.Result = response.Result;
            this.Error = response.Error;
        }

        /// <summary>
        /// This method is used for parsing result string to useful parameters for CAL.
        /// </summary>
        /// <returns>
        /// Success flag.
        /// </returns>
        public string ParseReadResult()
        {
            string resultStr = Result.ToString();
            Newtonsoft.Json.Linq.JObject jsonResult = Newtonsoft.Json.Linq.JObject.Parse(resultStr);

            return (string)jsonResult.SelectToken("result");
        }
    }

    /// <summary>
    /// Class for WriteIndexedNVDataResponse.
    /// </summary>
    public class WriteIndexedNVDataResponse : JsonRpcResponse
    {
        /// <summary>
        /// Initializes a new instance of the WriteIndexedNVDataResponse class.
        /// </summary>
        /// <param name="response">
        /// The received Json response object.
        /// </param>
        public WriteIndexedNVDataResponse(JsonRpcResponse response)
        {
            this.Id = response.Id;
            this.Result = response.Result;
            this.Error = response.Error;
        }

        /// <summary>
        /// This method is used for parsing result string to useful parameters for CAL.
        /// </summary>
        /// <returns>
        /// Result.
        /// </returns>
        public string ParseReadResult()
        {
            string resultStr = Result.ToString();
            Newtonsoft.Json.Linq.JObject jsonResult = Newtonsoft.Json.Linq.JObject.Parse(resultStr);
            return (string)jsonResult.SelectToken("result");
        }
    }

    /// <summary>
    /// Class for ReadNVDataResponse.
    /// </summary>
    public class ReadNVDataResponse : JsonRpcResponse
    {
        /// <summary>
        /// Initializes a new instance of the ReadNVDataResponse class.
        /// </summary>
        /// <param name="response">
        /// This is Json response object of ReadNVDataMessage.
        /// </param>
        public ReadNVDataResponse(JsonRpcResponse response)
        {
            this.Id = response.Id;
            this.Result = response.Result;
            this.Error = response.Error;
        }

        /// <summary>
        /// This method is used for parsing Result string to byte array using LINQ. 
        /// </summary>
        /// <returns>
        /// NVData bytes.
        /// </returns>
        public byte[] ParseReadResult()
        {         
            string resultStr = Result.ToString();
            Newtonsoft.Json.Linq.JObject jsonResult = Newtonsoft.Json.Linq.JObject.Parse(resultStr);
            Newtonsoft.Json.Linq.JArray jsonArray = (Newtonsoft.Json.Linq.JArray)jsonResult.SelectToken("NVData");
            int[] Write_NV_Data = jsonArray.Select(jv => (int)jv).ToArray();    
            byte[] NVBytes = new byte[Write_NV_Data.Length];          
            
            for (int i = 0; i < jsonArray.Count; i++)    
            {
                NVBytes[i] = (byte)Write_NV_Data[i];
            }
            return NVBytes;
        }
    }

    /// <summary>
    /// Class for ReadIndexedNVDataResponse.
    /// </summary>
    public class ReadIndexedNVDataResponse : JsonRpcResponse
    {
        /// <summary>
        /// Initializes a new instance of the ReadIndexedNVDataResponse class.
        /// </summary>
        /// <param name="response">
        /// The Json response object of ReadIndexedNVData.
        /// </param>
        public ReadIndexedNVDataResponse(JsonRpcResponse response)
        {
            this.Id = response.Id;
            this.Result = response.Result;
            this.Error = response.Error;
        }

        /// <summary>
        /// This method is used for parsing result string to byte array using LINQ.
        /// </summary>
        /// <returns>
        /// Written NV bytes.
        /// </returns>
        public byte[] ParseReadResult()
        {
            string resultStr = Result.ToString();            
            Newtonsoft.Json.Linq.JObject jsonResult = Newtonsoft.Json.Linq.JObject.Parse(resultStr);
            Newtonsoft.Json.Linq.JArray jsonArray = (Newtonsoft.Json.Linq.JArray)jsonResult.SelectToken("NVData");
            int[] Write_NV_Data = jsonArray.Select(jv => (int)jv).ToArray();
            byte[] NVBytes = new byte[Write_NV_Data.Length];

            for (int i = 0; i < jsonArray.Count; i++)
            {
                NVBytes[i] =  (byte) Write_NV_Data[i];
            }
            return NVBytes;
        }
    }
}
