using System.ServiceModel;

namespace Zalvetor.Exodus.Utilities.WebRequestsBuilders.WebBinding
{
    /// <summary>
    /// A web binding that goes straight to the server, without the system's default proxy.
    /// </summary>
    public class NoProxy : IWebBindingBuilder
    {
        public virtual WebHttpBinding Construct()
        {
            return new WebHttpBinding
            {
                UseDefaultWebProxy = false,
                MaxReceivedMessageSize = int.MaxValue
            };
        }
    }
}
