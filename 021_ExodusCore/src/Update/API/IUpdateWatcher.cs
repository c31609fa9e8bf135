using System;
using Exodus.Core.Update.Contracts;

namespace Exodus.Core.Update.API
{
    /// <summary>
    /// Watches for newer versions of the application and its packages
    /// </summary>
    public interface IUpdateWatcher
    {
        bool IsEnabled { get; }

        bool NewerVersionAvailable { get; }

        bool NewerPackageVersionAvailable<T>() where T : PackageVersion;

        bool QueryingNewVersion { get; }

        UpdateManifest PendingUpdateData { get; }

        UpdateStatus LastCheckStatus { get; }
    }

    /// <summary>
    /// Watches for updates published on the update server
    /// </summary>
    public interface IWebUpdateWatcher : IUpdateWatcher
    {
        bool ForcedUpdateEnabled { get; }

        bool LimitForcedUpdateToTimeWindow { get; }

        void QueryServerForUpdateData();

        DateTime LastRefreshTime { get; }
    }
}
