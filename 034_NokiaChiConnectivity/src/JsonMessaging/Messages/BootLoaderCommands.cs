using System;
using Newtonsoft.Json;
using Nokia.Chi.Connectivity.ProtocolParsers.JsonRpc_20;

namespace Nokia.Chi.Connectivity.JsonMessaging.Messages
{
    /// <summary>
    /// JSON commands of the boot manager (flash mode): leave it, start the main OS, switch its timeouts off,
    /// reboot to the phone info application and read the product serial number.
    /// </summary>
    public class BootLoaderCommands
    {
        private readonly IJsonMessaging jsonMessaging;

        public BootLoaderCommands(IJsonMessaging jsonMessaging)
        {
            if (jsonMessaging == null)
            {
                throw new ArgumentNullException("jsonMessaging");
            }

            this.jsonMessaging = jsonMessaging;
        }

        public void ContinueBoot(TimeSpan timeSpan)
        {
            this.jsonMessaging.Send(new BootLoaderMessage("ContinueBoot"), timeSpan);
        }

        public void MmosStartCommand(TimeSpan timeSpan)
        {
            this.jsonMessaging.Send(new BootLoaderMessage("MmosStart"), timeSpan);
        }

        public void DisableTimeouts(TimeSpan timeSpan)
        {
            this.jsonMessaging.Send(new BootLoaderMessage("DisableTimeouts"), timeSpan);
        }

        public void RebootToPhoneInfoAppReq(TimeSpan timeSpan)
        {
            this.jsonMessaging.Send(new BootLoaderMessage("RebootToPhoneInfoApp"), timeSpan);
        }

        public string ReadPsn(TimeSpan timeSpan)
        {
            return new ReadPsn(this.jsonMessaging).GetPsn(timeSpan);
        }
    }

    /// <summary>
    /// A boot manager request without arguments.
    /// </summary>
    public class BootLoaderMessage : JsonRpcRequest
    {
        public BootLoaderMessage(string method) : base(method)
        {
            this.Parameters = new BootLoaderParameters();
        }
    }

    /// <summary>
    /// Parameters segment of a request without arguments.
    /// </summary>
    internal class BootLoaderParameters
    {
        public int MessageVersion
        {
            get { return 0; }
        }
    }

    /// <summary>
    /// Reads the product serial number (PSN) over JSON.
    /// </summary>
    public class ReadPsn
    {
        private readonly IJsonMessaging jsonMessaging;

        public ReadPsn(IJsonMessaging jsonMessaging)
        {
            this.jsonMessaging = jsonMessaging;
        }

        public string GetPsn(TimeSpan timeSpan)
        {
            var response = this.jsonMessaging.SendAndReceive(new BootLoaderMessage("ReadPsn"), timeSpan);
            if (response.Result == null)
            {
                throw new ChiDeviceException("ReadPsn failed: " + JsonConvert.SerializeObject(response.Error));
            }

            var jo = Newtonsoft.Json.Linq.JObject.Parse(response.Result.ToString());
            return (string)jo.SelectToken("Psn");
        }
    }
}
