/*
 * Builds a SetDeviceMode request from two enum values and sends it through the supplied
 * IJsonMessaging, turning any send failure into a false return instead of an exception.
 */
using System;
using Nokia.Chi.Connectivity.ProtocolParsers.JsonRpc_20;

namespace Nokia.Chi.Connectivity.JsonMessaging.Messages
{
    public class DeviceModeChange
    {
        private IJsonMessaging jsonMessaging;

        public enum DeviceMode
        {
            Flash,
            Normal,
            Test,
            PowerOff,
            PowerOffImmediate
        }

        public enum ResetMethod
        {
            SwReset,
            HwReset,
        }
        /// <summary>
        /// Constructor for Device Mode Change
        /// </summary>
        public DeviceModeChange(IJsonMessaging jsonMessaging)
        {
            // The field is still null here, so the argument is always stored; a null argument only
            // surfaces later, when Set throws.
            if (this.jsonMessaging == null)
            {
                this.jsonMessaging = jsonMessaging;
            }
        }

        public bool Set(DeviceMode deviceMode, ResetMethod resetMethod, TimeSpan timeSpan)
        {
            if (jsonMessaging==null)
            {
                throw (new Exception("Invalid jsonMessaging!"));
            }
            // Enum names go on the wire as strings, e.g. DeviceMode.Flash becomes "Flash" and
            // ResetMethod.HwReset becomes "HwReset".
            JsonRpcRequest request = new SetDeviceModeMessage(deviceMode.ToString(), resetMethod.ToString());
            try
            {
               // The reply is not inspected, so true means only that Send threw nothing.
               jsonMessaging.Send(request, timeSpan);
            }
            catch (Exception ex) {
                Console.WriteLine("DeviceModeChange error:" + ex.Message);
                return false;
                
            }
            
            Console.WriteLine("SetDeviceMode successful");
            return true;
        }


    }
}
