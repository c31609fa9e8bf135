using System;
using System.Net;

namespace Zalvetor.Exodus.Utilities.WebRequestsBuilders.Proxy
{
    /// <summary>
    /// A proxy at the given address that needs no credentials.
    /// </summary>
    public class WebProxyBuilder : IWebProxyBuilder
    {
        protected readonly Uri ProxyUri;

        public WebProxyBuilder(Uri proxyUri)
        {
            if (proxyUri == null)
            {
                throw new ArgumentNullException("proxyUri");
            }

            ProxyUri = proxyUri;
        }

        public virtual IWebProxy Construct()
        {
            return new WebProxy(ProxyUri);
        }
    }
}
