using Nokia.Chi.Connectivity.ProtocolParsers.JsonRpc_20;

namespace Nokia.Chi.Connectivity.JsonMessaging.Messages
{
    /// <summary>
    /// Class for JSON Set Device Mode requests.
    /// </summary>
    public class SetDeviceModeMessage : JsonRpcRequest
    {
        /// <summary>
        /// Initializes a new instance of the SetDeviceModeMessage class.
        /// </summary>
        public SetDeviceModeMessage(string deviceMode, string resetMethod)
        {
            this.Method = "SetDeviceMode";

            this.Parameters = new SetDeviceModeParameters(deviceMode, resetMethod);
        }
    }

    /// <summary>
    /// Sub object for SetDeviceMode JSON message parameters segment.
    /// </summary>
    internal class SetDeviceModeParameters
    {
        /// <summary>
        /// Initializes a new instance of the SetDeviceModeParameters class.
        /// </summary>
        /// <param name="deviceMode">
        /// Specifies the requested device mode.
        /// </param>
        /// <param name="resetMethod">
        /// Specifies the reset method to be used.
        /// </param>
        public SetDeviceModeParameters(string deviceMode, string resetMethod)
        {
            this.DeviceMode = deviceMode;
            this.ResetMethod = resetMethod;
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
        /// Gets or sets device mode. Possible values: Normal, PowerOff, PowerOffImmediate, Flash.
        /// </summary>
        public string DeviceMode { get; set; }

        /// <summary>
        /// Gets or sets reset method. Possible values: SwReset, HwReset.
        /// </summary>
        public string ResetMethod { get; set; }
    }
}
