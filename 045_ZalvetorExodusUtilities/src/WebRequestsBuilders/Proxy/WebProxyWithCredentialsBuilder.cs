using System;
using System.Net;

namespace Zalvetor.Exodus.Utilities.WebRequestsBuilders.Proxy
{
    /// <summary>
    /// A proxy at the given address that logs in with a user name and password.
    /// </summary>
    public class WebProxyWithCredentialsBuilder : WebProxyBuilder
    {
        private readonly string _userName;
        private readonly string _password;

        public WebProxyWithCredentialsBuilder(Uri proxyUri, string userName, string password)
            : base(proxyUri)
        {
            _userName = userName;
            _password = password;
        }

        public override IWebProxy Construct()
        {
            var proxy = base.Construct();
            proxy.Credentials = new NetworkCredential(_userName, _password);
            return proxy;
        }
    }
}
