using System;
using System.Collections.Generic;
using System.Linq;
using Zalvetor.Logger;
using MobileDevice;
using MobileDevice.Connections.File;
using MobileDevice.Connections.PList;
using Services.Interface;
using Services.Util.FileSystem;

namespace Services.HouseArrest
{
    public class HouseArrestService : ExtractionServiceBase
    {
        public HouseArrestService()
        {
            Services.Add(new ServiceDescriptor()
            {
                Name = "com.apple.mobile.house_arrest"
            });
            LogName = "House Arrest";
        }

        private const string REQUEST_COMMAND = "Command";
        private const string REQUEST_VEND_CONTAINER = "VendContainer";
        private const string REQUEST_COMMAND_IDENTIFIER = "Identifier";
        private const string REPLY_STATUS = "Status";
        private const string REPLY_STATUS_COMPLETE = "Complete";

        public Bundle GetBundle(string bundle)
        {
            var connection = new PListConnection(ServiceHandle, true);

            var request = new Dictionary<object, object>
            {
                {REQUEST_COMMAND, REQUEST_VEND_CONTAINER},
                {REQUEST_COMMAND_IDENTIFIER, bundle}
            };
            connection.Send(request);

            var reply = connection.Receive<IDictionary<object, object>>();

            if (!reply.ContainsKey(REPLY_STATUS) || (string) reply[REPLY_STATUS] != REPLY_STATUS_COMPLETE)
            {
                LogError("Failed to start house arrest for bundle {0}", bundle);
                throw new ServiceException("Failed to start house arrest for bundle " + bundle);
            }

            var fileConnection = new FileConnection(ServiceHandle);
            fileConnection.Open();
            return new Bundle(fileConnection);
        }

        protected override void ExtractInternal(IExtractionTarget target, IExtractionParameters @params, CancellationToken ct)
        {
            var extractionParameters = @params as HouseArrestExtractionParameters;
            if (extractionParameters == null)
            {
                throw new ServiceException("Extraction parameters must be specified with bundles to extract");
            }

            for (int i = 0; i < extractionParameters.Bundles.Count; i++)
            {
                var bundle = extractionParameters.Bundles[i];

                if (i > 0)
                {
                    Restart();
                }

                ct.ThrowIfCancellationRequested();

                LogInfo("Extracting bundle {0}", bundle);
                try
                {
                    using (Bundle localBundle = GetBundle(bundle))
                    {
                        var extractor = new Extractor(localBundle.FileConnection) { Logger = Logger };

                        var current = i;
                        extractor.ExtractionProgressUpdate += (o, e) => UpdateProgress(extractionParameters.Bundles.Count, current, e.Progress);

                        var filter = Extractor.DefaultFilter;
                        filter = filter.Concat(new[] { new Filter("//iTunesMetadata.plist", Filter.Type.Exclude) } );

                        if (extractionParameters.ExcludeAppFolder)
                        {
                            filter = filter.Concat(new[] { new Filter("//*.app/*", Filter.Type.Exclude) });
                        }

                        extractor.LocalRoot = bundle;
                        extractor.ExtractRoot(target, ct, filter);
                    }
                }
                catch (MobileDeviceException e)
                {
                    throw new ServiceException("Internal device error", e);
                }
            }
        }

        private void UpdateProgress(int bundles, int current, double progress)
        {
            double complete = (double) current/bundles*100 + 100.0/bundles*progress/100;
            UpdateExtractionProgress(complete);
        }
    }
}
