using System.Net;

namespace Zalvetor.Exodus.Utilities.WebRequestsBuilders.Proxy
{
    public interface IWebProxyBuilder
    {
        IWebProxy Construct();
    }
}
