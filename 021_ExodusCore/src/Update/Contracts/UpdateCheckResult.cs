using Exodus.Core.Update.API;

namespace Exodus.Core.Update.Contracts
{
    /// <summary>
    /// Outcome of an update check; the manifest is set when an update is available.
    /// </summary>
    public class UpdateCheckResult
    {
        public UpdateCheckResult(UpdateStatus status, UpdateManifest manifest = null)
        {
            Status = status;
            Manifest = manifest;
        }

        public UpdateStatus Status { get; private set; }

        public UpdateManifest Manifest { get; private set; }
    }
}
