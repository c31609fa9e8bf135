using System.Net;

namespace Zalvetor.Exodus.Utilities.WebRequestsBuilders
{
    /// <summary>
    /// Makes the WebClient that downloads go through, set up for the configured proxy.
    /// </summary>
    public interface IWebClientBuilder
    {
        WebClient Construct();
    }
}
