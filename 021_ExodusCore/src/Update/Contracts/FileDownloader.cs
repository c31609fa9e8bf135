using System;
using System.IO;
using System.Net;
using log4net;

namespace Exodus.Core.Update.Contracts
{
    /// <summary>
    /// Downloads a file through the configured web client (proxy and credentials) to a local path.
    /// </summary>
    public class FileDownloader
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(FileDownloader));

        private readonly WebClient _webClient;

        public FileDownloader(WebClient webClient)
        {
            _webClient = webClient;
        }

        /// <summary>
        /// Downloads <paramref name="serverUrl"/> into <paramref name="localUri"/>. The local file is
        /// replaced only when the whole download succeeded.
        /// </summary>
        public bool TryDownload(Uri serverUrl, Uri localUri)
        {
            string localPath = localUri.LocalPath;
            string tempPath = localPath + ".download";
            try
            {
                lock (_webClient)
                {
                    _webClient.DownloadFile(serverUrl, tempPath);
                }
                if (File.Exists(localPath))
                {
                    File.Delete(localPath);
                }
                File.Move(tempPath, localPath);
                return true;
            }
            catch (Exception ex)
            {
                _log.WarnFormat("Download of '{0}' failed: {1}", serverUrl, ex.Message);
                try
                {
                    if (File.Exists(tempPath))
                    {
                        File.Delete(tempPath);
                    }
                }
                catch (IOException)
                {
                }
                return false;
            }
        }
    }
}
