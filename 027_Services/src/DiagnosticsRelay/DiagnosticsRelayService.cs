using System;
using System.Collections.Generic;
using System.Linq;
using Zalvetor.Logger;
using MobileDevice;
using MobileDevice.Connections.PList;
using Services.Interface;
using Services.Util.PList;

namespace Services.DiagnosticsRelay
{
    public class DiagnosticsRelayService : ExtractionServiceBase
    {
        public DiagnosticsRelayService()
        {
            Services.Add(new ServiceDescriptor
            {
                Name = "com.apple.mobile.diagnostics_relay",
            });

            Services.Add(new ServiceDescriptor
            {
                Name = "com.apple.iosdiagnostics.relay",
            });
            
            LogName = "Diagnostics";
        }

        protected override void OnServiceStarted(Device device, ServiceHandle service, string serviceName)
        {
            base.OnServiceStarted(device, service, serviceName);
            connection = new PListConnection(service, true);
        }

        private const string PLIST_EXTENSION = ".plist";

        private const string REPLY_STATUS = "Status";
        private const string REPLY_STATUS_SUCESS = "Success";

        PListConnection connection;

        protected override void ExtractInternal(IExtractionTarget target, IExtractionParameters @params, CancellationToken ct)
        {
            var extractionParameters = @params as DiagnosticsRelayExtractionParameters;
            if (extractionParameters == null)
            {
                throw new ServiceException("Extraction parameters must be specified with sources to extract");
            }

            extractedFiles = (extractionParameters.DiagnosticsSources == DiagnosticsType.None ? 0 : 1) + GetIORegSourceNames(extractionParameters.IORegSources).Count();
            extractedFilesComplete = 0;

            ExtractDiagnostics(target, extractionParameters.DiagnosticsSources, ct);
            ExtractIOReg(target, extractionParameters.IORegSources, ct);
            
            extractedFiles = default(int);
            extractedFilesComplete = default(int);
        }

        public void ExtractDiagnostics(IExtractionTarget target, DiagnosticsType sources, CancellationToken ct)
        {
            if (sources == DiagnosticsType.None)
                return;

            ct.ThrowIfCancellationRequested();

            var diagnosticsRequest = new Dictionary<object, object>
            {
                {"Request", System.Enum.GetName(typeof (DiagnosticsType), sources)}
            };

            connection.Send(diagnosticsRequest);
            try
            {
                ReadData(target, ct, "diagnostics.plist");
            }
            catch (ServiceException)
            {
                LogError("Failed to query diagnostics");
            }
        }

        public void ExtractIOReg(IExtractionTarget target, IORegType sources, CancellationToken ct)
        {
            var sourcesNames = GetIORegSourceNames(sources);
            foreach (var source in sourcesNames)
            {
                ct.ThrowIfCancellationRequested();
                
                var ioregRequest = new Dictionary<object, object>
                {
                    {"Request", "IORegistry"},
                    {"CurrentPlane", source}
                };
                connection.Send(ioregRequest);
                
                try
                {
                    ReadData(target, ct, source + PLIST_EXTENSION);
                }
                catch (ServiceException)
                {
                    LogError("Failed to query IOReg source: {0}", source);
                }
            }
        }

        private void ReadData(IExtractionTarget target, CancellationToken ct, string fileName)
        {
            var extractor = new Extractor(connection);

            var metadata = new EntryMetadata();
            metadata.CreationTime = metadata.ModificationTime = metadata.LastAccessTime = DateTime.Now;

            using (var entry = target.NewEntry(fileName, metadata))
            {
                try
                {
                    bool first = true;

                    foreach (var result in extractor.ReceiveRaw(ct, 4096))
                    {
                        var data = result.Data;

                        if (first && result.Finished)
                        {
                            if (!CheckReply(data))
                            {
                                throw new ServiceException("Failed to read data");
                            }
                        }
                        first = false;

                        entry.Write(data, 0, data.Length);
                        UpdateFileProgress(result.Progress);
                    }
                }
                finally
                {
                    UpdateFileProgress(100);
                    extractedFilesComplete++;
                }
            }
        }

        private int extractedFiles;
        private int extractedFilesComplete;

        private void UpdateFileProgress(double fileProgress)
        {
            if (extractedFiles > 0)
            {
                double completePerFile = 100.0 / extractedFiles;
                double complete = completePerFile * extractedFilesComplete + (fileProgress / 100) * completePerFile;
                UpdateExtractionProgress(complete);
            }
        }

        private static bool CheckReply(byte[] reply)
        {
            var result = (IDictionary<object, object>)MobileDevice.Apple.CoreFoundation.FromPlist(reply);
            return result.ContainsKey(REPLY_STATUS) && ((string)result[REPLY_STATUS] == REPLY_STATUS_SUCESS);
        }

        private IEnumerable<string> GetIORegSourceNames(IORegType sources)
        {
            return from int value in System.Enum.GetValues(typeof(IORegType))
                             where (value != (int)IORegType.All) && ((sources & (IORegType)value) != IORegType.None)
                             select System.Enum.GetName(typeof(IORegType), value);
        }
    }
}
