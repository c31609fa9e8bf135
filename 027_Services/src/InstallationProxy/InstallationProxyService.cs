using System.Collections.Generic;
using System.Linq;
using Zalvetor.Logger;
using MobileDevice;
using MobileDevice.Connections.PList;

namespace Services.InstallationProxy
{
    public class InstallationProxyService : ServiceBase
    {
        public InstallationProxyService()
        {
            Services.Add(new ServiceDescriptor()
            {
                Name = "com.apple.mobile.installation_proxy"
            });
            LogName = "Installation Proxy";
        }

        protected override void OnServiceStarted(Device device, ServiceHandle service, string serviceName)
        {
            base.OnServiceStarted(device, service, serviceName);
            connection = new PListConnection(service, true);
        }

        private const string REQUEST_COMMAND = "Command";
        private const string REQUEST_COMMAND_BROWSE = "Browse";
        private const string REQUEST_APPLICATION_TYPE = "ApplicationType";
        private const string REQUEST_CLIENT_OPTIONS = "ClientOptions";
        private const string REPLY_STATUS = "Status";
        private const string REPLY_STATUS_BROWSING = "BrowsingApplications";
        private const string REPLY_STATUS_COMPLETE = "Complete";
        private const string REPLY_CURRENT_LIST = "CurrentList";
        private const string APPLICATION_BUNDLE_NAME = "CFBundleName";
        private const string APPLICATION_DISPLAY_NAME = "CFBundleDisplayName";
        private const string APPLICATION_PATH = "Path";
        private const string APPLICATION_ID = "CFBundleIdentifier";
        private const string APPLICATION_VERSION = "CFBundleVersion";
        private const string APPLICATION_TYPE = "ApplicationType";

        private PListConnection connection;

        public IList<ApplicationDescriptor> GetInstalledApplications(ApplicationType type, CancellationToken ct)
        {
            if (connection == null)
                throw new ServiceException("Service must be started first");

            var browseCommand = new Dictionary<object, object>
            {
                {REQUEST_COMMAND, REQUEST_COMMAND_BROWSE},
                {REQUEST_CLIENT_OPTIONS, new Dictionary<object, object>
                {
                    {REQUEST_APPLICATION_TYPE, System.Enum.GetName(typeof(ApplicationType), type)}
                }}
            };
            connection.Send(browseCommand);

            var applications = new List<ApplicationDescriptor>();
            while (true)
            {
                ct.ThrowIfCancellationRequested();

                var reply = connection.Receive<IDictionary<object, object>>();

                if (!reply.ContainsKey(REPLY_STATUS))
                {
                    throw new ServiceException("Failed to browse applications");
                }

                if ((string)reply[REPLY_STATUS] == REPLY_STATUS_BROWSING)
                {
                    if (!reply.ContainsKey(REPLY_CURRENT_LIST))
                        throw new ServiceException("Failed to receive applications list");

                    var currentList = (object[])reply[REPLY_CURRENT_LIST];

                    var descriptors = GetApplications(currentList.Cast<IDictionary<object, object>>());

                    applications.AddRange(descriptors);
                }
                else if ((string)reply[REPLY_STATUS] == REPLY_STATUS_COMPLETE)
                {
                    break;
                }
                else
                    throw new ServiceException("Received unknown status: " + (string)reply[REPLY_STATUS]);
            }

            return applications;
        }

        private static IEnumerable<ApplicationDescriptor> GetApplications(IEnumerable<IDictionary<object, object>> applications)
        {
            return applications.Select(application => new ApplicationDescriptor
            {
                BundleName = application.ContainsKey(APPLICATION_BUNDLE_NAME) ? (string) application[APPLICATION_BUNDLE_NAME] : string.Empty,
                DisplayName = application.ContainsKey(APPLICATION_DISPLAY_NAME) ? (string) application[APPLICATION_DISPLAY_NAME] : string.Empty,
                Path = application.ContainsKey(APPLICATION_PATH) ? (string) application[APPLICATION_PATH] : string.Empty,
                Id = application.ContainsKey(APPLICATION_ID) ? (string) application[APPLICATION_ID] : string.Empty,
                Version = application.ContainsKey(APPLICATION_VERSION) ? (string) application[APPLICATION_VERSION] : string.Empty,
                Type = (ApplicationType) System.Enum.Parse(typeof(ApplicationType), (string) application[APPLICATION_TYPE], true)
            });
        }
    }
}
