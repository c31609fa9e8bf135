/*
 * Reads device values and value domains over lockdown (no device service is started: the values
 * are read on a device connection) and writes them as property lists: values.plist and one
 * <domain>.plist per domain.
 */
using System;
using System.Collections.Generic;
using MobileDevice;
using Services.Interface;

namespace Services.LockDown
{
    public class LockDownService : ExtractionServiceBase
    {
        private const string VALUES_FILE = "values.plist";
        private const string PLIST_EXTENSION = ".plist";

        public LockDownService()
        {
            LogName = "Lock Down";
        }

        public override void Start(Device device)
        {
            try
            {
                using (new DeviceConnection(device))
                {
                }
            }
            catch (MobileDeviceException e)
            {
                throw new ServiceException("Internal device error", e);
            }
            Device = device;
        }

        protected override void ExtractInternal(IExtractionTarget target, IExtractionParameters @params, CancellationToken ct)
        {
            var parameters = @params as LockDownExtractionParameters;
            if (parameters == null)
            {
                throw new ServiceException("Extraction parameters must be specified with values and domains to extract");
            }

            using (new DeviceConnection(Device))
            {
                var values = new Dictionary<object, object>();
                foreach (var key in parameters.Values)
                {
                    ct.ThrowIfCancellationRequested();
                    var value = Device.GetValue(null, key);
                    if (value != null)
                    {
                        values[key] = value;
                    }
                }
                Write(target, VALUES_FILE, values);

                for (int i = 0; i < parameters.Domains.Count; i++)
                {
                    ct.ThrowIfCancellationRequested();
                    var domain = Device.GetValue(parameters.Domains[i], null);
                    if (domain != null)
                    {
                        Write(target, parameters.Domains[i] + PLIST_EXTENSION, domain);
                    }
                    UpdateExtractionProgress((double)(i + 1) / parameters.Domains.Count * 100);
                }
            }
        }

        private static void Write(IExtractionTarget target, string name, object value)
        {
            var data = MobileDevice.Apple.CoreFoundation.ToPlist(value, true);
            var metadata = new EntryMetadata();
            metadata.CreationTime = metadata.ModificationTime = metadata.LastAccessTime = DateTime.Now;
            using (var entry = target.NewEntry(name, metadata))
            {
                entry.Write(data, 0, data.Length);
            }
        }
    }
}
