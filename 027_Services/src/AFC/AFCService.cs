/*
 * Copies the device's media file system (AFC service) into the extraction target.
 */
using MobileDevice;
using MobileDevice.Connections.File;
using Services.Interface;
using Services.Util.FileSystem;

namespace Services.AFC
{
    public class AFCService : ExtractionServiceBase
    {
        public enum Version
        {
            v1,
            v2,
        }

        public AFCService(Version version)
            : this(version == Version.v1 ? "com.apple.afc" : "com.apple.afc2", "AFC")
        {
        }

        protected AFCService(string serviceName, string logName)
        {
            Services.Add(new ServiceDescriptor { Name = serviceName });
            LogName = logName;
        }

        protected override void ExtractInternal(IExtractionTarget target, IExtractionParameters @params, CancellationToken ct)
        {
            var connection = new FileConnection(ServiceHandle);
            connection.Open();
            try
            {
                var extractor = new Extractor(connection) { Logger = Logger };
                extractor.ExtractionProgressUpdate += (o, e) => UpdateExtractionProgress(e.Progress);
                extractor.ExtractRoot(target, ct, Extractor.DefaultFilter);
            }
            finally
            {
                connection.Close();
            }
        }
    }
}
