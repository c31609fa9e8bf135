using System;

namespace Exodus.Core.Helpers
{
    /// <summary>
    /// The arguments of ShutdownTimeoutExpiredEventHandler: the automatic shutdown time has come.
    /// </summary>
    public class ShutdownTimeoutExpiredEventArgs : EventArgs
    {
    }
}
