#region Using directives


#endregion

namespace Exodus.Core.Helpers
{
    /// <summary>
    /// The ShutdownTimeoutExpiredEventHandler.
    /// </summary>
    public delegate void ShutdownTimeoutExpiredEventHandler(object sender, ShutdownTimeoutExpiredEventArgs e);
}
