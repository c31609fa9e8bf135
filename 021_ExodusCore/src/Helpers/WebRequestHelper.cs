using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using log4net;

namespace Exodus.Core.Helpers
{
    /// <summary>
    /// Raised when a web request can't be built or its response can't be read.
    /// </summary>
    public class WebRequestHelperException : Exception
    {
        public WebRequestHelperException(string message)
            : base(message)
        {
        }

        public WebRequestHelperException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Builds and runs the HTTP requests that the licence, shop matching, MCD and update code send.
    /// </summary>
    public static class WebRequestHelper
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(WebRequestHelper));

        private const string XmlContentType = "text/xml; charset=utf-8";
        private const string CredentialsCookieName = "ZalvetorId";
        private const int DownloadBufferSize = 64 * 1024;

        /// <summary>
        /// One request: address, method, body and its content type, timeout (ms), and the unit's
        /// serial, application version and protocol version that go with it as a cookie.
        /// </summary>
        public class RequestParams
        {
            public readonly string url;
            public readonly string method;
            public readonly string data;
            public readonly string contentType;
            public readonly int timeout;
            public readonly string serial;
            public readonly string appVersion;
            public readonly string protocolVersion;

            public RequestParams(string url, string method, string data, string contentType, int timeout,
                string serial, string appVersion, string protocolVersion)
            {
                this.url = url;
                this.method = method;
                this.data = data;
                this.contentType = contentType;
                this.timeout = timeout;
                this.serial = serial;
                this.appVersion = appVersion;
                this.protocolVersion = protocolVersion;
            }
        }

        /// <summary>
        /// A POST of <paramref name="xml"/> to <paramref name="address"/>, ready for GetResponse.
        /// </summary>
        public static HttpWebRequest ConstructXmlRequest(string address, string xml)
        {
            var request = (HttpWebRequest)WebRequest.Create(address);
            request.Method = "POST";
            request.ContentType = XmlContentType;
            WriteBody(request, xml);
            return request;
        }

        /// <summary>
        /// Builds the XML POST on a worker thread and hands it to <paramref name="requestCreated"/>;
        /// null is handed on when the server could not be reached. An address that is no valid
        /// URI throws at once.
        /// </summary>
        public static void ConstructXmlRequestAsync(string address, string xml, Action<HttpWebRequest> requestCreated)
        {
            try
            {
                new Uri(address);
            }
            catch (UriFormatException ex)
            {
                throw new WebRequestHelperException("Invalid server address '" + address + "'", ex);
            }
            catch (ArgumentNullException ex)
            {
                throw new WebRequestHelperException("No server address", ex);
            }

            ThreadPool.QueueUserWorkItem(_ =>
            {
                HttpWebRequest request = null;
                try
                {
                    request = ConstructXmlRequest(address, xml);
                }
                catch (Exception ex)
                {
                    _log.Error("Failed to construct XML request to " + address, ex);
                }
                requestCreated(request);
            });
        }

        /// <summary>
        /// Ends the request begun with BeginGetResponse(callback, request) and reads its body.
        /// </summary>
        public static string ResponseToString(IAsyncResult asyncResult)
        {
            try
            {
                var request = (WebRequest)asyncResult.AsyncState;
                using (WebResponse response = request.EndGetResponse(asyncResult))
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                throw new WebRequestHelperException("Failed to read the server response", ex);
            }
        }

        /// <summary>
        /// The GET of the update setup, for BeginGetResponse.
        /// </summary>
        public static WebRequest ConstructUpdateRequest(string url)
        {
            WebRequest request = WebRequest.Create(url);
            request.Method = "GET";
            return request;
        }

        /// <summary>
        /// Sends the request and waits for its response; null when it failed (the failure is logged
        /// under the calling action's name).
        /// </summary>
        public static WebResponse HttpBlockingRequest(string callingActionName, string description, RequestParams requestParams)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(requestParams.url);
                request.Method = requestParams.method;
                request.Timeout = requestParams.timeout;
                request.Headers.Add(HttpRequestHeader.Cookie, CredentialsCookieName + "=" + Uri.EscapeDataString(
                    string.Join(";", requestParams.serial, requestParams.appVersion, requestParams.protocolVersion)));
                if (requestParams.data != null)
                {
                    request.ContentType = requestParams.contentType;
                    WriteBody(request, requestParams.data);
                }
                return request.GetResponse();
            }
            catch (WebException ex)
            {
                _log.ErrorFormat("{0}: {1} failed ({2}): {3}", callingActionName, description, requestParams.url, ex.Message);
                var response = ex.Response as HttpWebResponse;
                if (response != null)
                {
                    response.Close();
                }
                return null;
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("{0}: {1} failed ({2}): {3}", callingActionName, description, requestParams.url, ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Downloads <paramref name="url"/> to <paramref name="localPath"/>, reporting the percentage
        /// done against the expected size. Setting <paramref name="stop"/> cancels it. The file is
        /// written only when the download completes.
        /// </summary>
        public static DownloadResult DownloadFile(string callingActionName, string url, string localPath, string description,
            ContentPackHelper.WaitProgressHandler onWaitProgress, long expectedFileSize, ManualResetEvent stop)
        {
            string tempPath = localPath + ".part";
            try
            {
                var request = WebRequest.Create(url);
                using (WebResponse response = request.GetResponse())
                using (Stream input = response.GetResponseStream())
                {
                    long total = response.ContentLength > 0 ? response.ContentLength : expectedFileSize;
                    string folder = Path.GetDirectoryName(localPath);
                    if (!string.IsNullOrEmpty(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }
                    using (var output = File.Create(tempPath))
                    {
                        var buffer = new byte[DownloadBufferSize];
                        long done = 0;
                        int read;
                        while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            if (stop != null && stop.WaitOne(0))
                            {
                                _log.InfoFormat("{0}: {1} of {2} cancelled", callingActionName, description, url);
                                return DownloadResult.Failure;
                            }
                            output.Write(buffer, 0, read);
                            done += read;
                            if (onWaitProgress != null && total > 0)
                            {
                                onWaitProgress((int)Math.Min(100, done * 100 / total));
                            }
                        }
                    }
                }
                if (File.Exists(localPath))
                {
                    File.Delete(localPath);
                }
                File.Move(tempPath, localPath);
                return DownloadResult.Ok;
            }
            catch (WebException ex)
            {
                _log.ErrorFormat("{0}: {1} of {2} failed: {3}", callingActionName, description, url, ex.Message);
                var response = ex.Response as HttpWebResponse;
                if (response != null)
                {
                    var status = (int)response.StatusCode;
                    response.Close();
                    return status >= 500 ? DownloadResult.ServerError : DownloadResult.ServerUnavailable;
                }
                if (ex.Status == WebExceptionStatus.NameResolutionFailure)
                {
                    return DownloadResult.NetworkUnavailable;
                }
                return ex.Status == WebExceptionStatus.ConnectFailure ? DownloadResult.ServerUnavailable : DownloadResult.Failure;
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("{0}: {1} of {2} failed: {3}", callingActionName, description, url, ex.Message);
                return DownloadResult.Failure;
            }
            finally
            {
                if (File.Exists(tempPath))
                {
                    try
                    {
                        File.Delete(tempPath);
                    }
                    catch (IOException)
                    {
                    }
                }
            }
        }

        private static void WriteBody(WebRequest request, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            request.ContentLength = bytes.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(bytes, 0, bytes.Length);
            }
        }
    }
}
