using System.Net;

namespace Zalvetor.Exodus.Utilities.WebRequestsBuilders
{
    /// <summary>
    /// A WebClient with no proxy: requests go straight to the server.
    /// </summary>
    public class WebClientBuilder : IWebClientBuilder
    {
        public virtual WebClient Construct()
        {
            return new WebClient { Proxy = null };
        }
    }
}
