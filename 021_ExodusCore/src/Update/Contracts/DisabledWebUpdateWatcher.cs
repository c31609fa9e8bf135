using System;
using Exodus.Core.Update.API;

namespace Exodus.Core.Update.Contracts
{
    /// <summary>
    /// The update watcher used when updates can't be checked (feature off, no valid licence):
    /// it never queries a server and always reports the status it was made with.
    /// </summary>
    public class DisabledWebUpdateWatcher : IWebUpdateWatcher
    {
        private readonly UpdateStatus _status;

        public DisabledWebUpdateWatcher(UpdateStatus status)
        {
            _status = status;
        }

        public bool IsEnabled { get { return false; } }

        public bool NewerVersionAvailable { get { return false; } }

        public bool NewerPackageVersionAvailable<T>() where T : PackageVersion
        {
            return false;
        }

        public bool QueryingNewVersion { get { return false; } }

        public UpdateManifest PendingUpdateData { get { return null; } }

        public UpdateStatus LastCheckStatus { get { return _status; } }

        public bool ForcedUpdateEnabled { get { return false; } }

        public bool LimitForcedUpdateToTimeWindow { get { return false; } }

        public void QueryServerForUpdateData()
        {
        }

        public DateTime LastRefreshTime { get { return DateTime.MinValue; } }
    }
}
