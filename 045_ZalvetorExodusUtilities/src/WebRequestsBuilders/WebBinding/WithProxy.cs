using System;
using System.ServiceModel;

namespace Zalvetor.Exodus.Utilities.WebRequestsBuilders.WebBinding
{
    /// <summary>
    /// The inner builder's binding, sent through the proxy at the given address.
    /// </summary>
    public class WithProxy : IWebBindingBuilder
    {
        private readonly NoProxy _inner;
        private readonly Uri _proxyUri;

        public WithProxy(NoProxy inner, Uri proxyUri)
        {
            if (inner == null)
            {
                throw new ArgumentNullException("inner");
            }

            if (proxyUri == null)
            {
                throw new ArgumentNullException("proxyUri");
            }

            _inner = inner;
            _proxyUri = proxyUri;
        }

        public WebHttpBinding Construct()
        {
            var binding = _inner.Construct();
            binding.UseDefaultWebProxy = false;
            binding.ProxyAddress = _proxyUri;
            binding.BypassProxyOnLocal = false;
            return binding;
        }
    }
}
