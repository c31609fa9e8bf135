/*
 * Device backup: starts the backup service (protocol 2 where the device has it, else protocol 1)
 * and runs the matching protocol into the extraction target; also changes the backup password.
 */
using MobileDevice;
using Services.Interface;

namespace Services.Backup
{
    public class BackupService : ExtractionServiceBase
    {
        private const string SERVICE_V2 = "com.apple.mobilebackup2";
        private const string SERVICE_V1 = "com.apple.mobilebackup";

        private BackupProtocol protocol;

        public BackupService()
        {
            Services.Add(new ServiceDescriptor { Name = SERVICE_V2, UnlockEscrowBag = true });
            Services.Add(new ServiceDescriptor { Name = SERVICE_V1, UnlockEscrowBag = true });
            LogName = "Backup";
        }

        protected override void OnServiceStarted(Device device, ServiceHandle service, string serviceName)
        {
            base.OnServiceStarted(device, service, serviceName);

            protocol = serviceName == SERVICE_V2
                ? (BackupProtocol)new BackupProtocol2(device, service)
                : new BackupProtocol1(device, service);
            protocol.Logger = Logger;
            protocol.ExtractionProgressUpdate += (o, e) => UpdateExtractionProgress(e.Progress);
            protocol.Init();
        }

        protected override void ExtractInternal(IExtractionTarget target, IExtractionParameters @params, CancellationToken ct)
        {
            if (protocol == null)
            {
                throw new ServiceException("Service must be started first");
            }
            protocol.Backup(target, ct);
        }

        public void ChangePassword(string oldPassword, string newPassword, CancellationToken ct)
        {
            if (protocol == null)
            {
                throw new ServiceException("Service must be started first");
            }
            try
            {
                protocol.ChangePassword(oldPassword, newPassword, ct);
            }
            catch (MobileDeviceException e)
            {
                throw new ServiceException("Internal device error", e);
            }
        }
    }
}
