using System.ServiceModel;

namespace Zalvetor.Exodus.Utilities.WebRequestsBuilders.WebBinding
{
    /// <summary>
    /// Makes the binding of the REST (WebHttp) channels, set up for the configured proxy.
    /// </summary>
    public interface IWebBindingBuilder
    {
        WebHttpBinding Construct();
    }
}
