using System;
using System.Net;
using Zalvetor.Exodus.Utilities.WebRequestsBuilders.Proxy;

namespace Zalvetor.Exodus.Utilities.WebRequestsBuilders
{
    /// <summary>
    /// A WebClient whose requests go through the proxy the proxy builder makes.
    /// </summary>
    public class WebClientWithProxyBuilder : WebClientBuilder
    {
        private readonly IWebProxyBuilder _proxyBuilder;

        public WebClientWithProxyBuilder(IWebProxyBuilder proxyBuilder)
        {
            if (proxyBuilder == null)
            {
                throw new ArgumentNullException("proxyBuilder");
            }

            _proxyBuilder = proxyBuilder;
        }

        public override WebClient Construct()
        {
            var client = base.Construct();
            client.Proxy = _proxyBuilder.Construct();
            return client;
        }
    }
}
