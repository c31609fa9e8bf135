/*
 * Bundles the result of a web update check for display: the status, a localized message and the
 * update manifest. The manifest getter asserts that Status is Update and that a manifest was
 * stored, so Status must be set before Manifest is read. The setter performs no check, so a
 * builder can assign Status first and the manifest afterwards.
 */
using Exodus.Core.Update.API;
using Exodus.Core.Update.Contracts;

namespace Exodus.UMETouch.Settings2.Model
{
    /// <summary>
    /// package much needed information about a web update
    /// </summary>
    public class UpdateCheckResult
    {
        /// <summary>
        /// whether an update is available
        /// </summary>
        public UpdateStatus Status { get; set; }
        
        /// <summary>
        /// localized string for displaying update details to the user or indicate no updates available
        /// </summary>
        public string FriendlyMessage { get; set; }

        /// <summary>
        /// the update manifest. available only when Status indicates there's an update available.
        /// </summary>
        public UpdateManifest Manifest 
        {
            get
            {
                System.Diagnostics.Trace.Assert(Status == UpdateStatus.UpdateAvailable, "Should not request manifest when update is not available");
                System.Diagnostics.Trace.Assert(_manifest != null, "update status is UpdateAvailable, but manifest is null ");
                return _manifest;
            }

            set
            {
                _manifest = value;
            }
        }

        /// <summary>
        /// the underlying manifest
        /// </summary>
        private UpdateManifest _manifest;
    }
}
