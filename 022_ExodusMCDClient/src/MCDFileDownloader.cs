/*
 * Extends FileDownloader so that both constructors, one for a queued file request and one for a
 * bare URL, add a Cookie header made of a fixed prefix followed by the given cookie text.
 */
using System.Net;
using Zalvetor.Exodus.Utilities.WebRequestsBuilders;

namespace Exodus.MCDClient
{
    internal class MCDFileDownloader : FileDownloader
    {
        private const string CookiePrefix = "ZalvetorId=";

        private void AddCookieHeader(string cookie)
        {
            AddHeaders(HttpRequestHeader.Cookie, CookiePrefix + cookie);
        }

        public MCDFileDownloader(IWebClientBuilder webClientBuilder, FileDownloadRequest fileDownloadRequest, string cookie)
            : base(webClientBuilder, fileDownloadRequest)
        {
            AddCookieHeader(cookie);
        }

        public MCDFileDownloader(IWebClientBuilder webClientBuilder, string url, string cookie) : base(webClientBuilder, url)
        {
            AddCookieHeader(cookie);
        }
    }
}
