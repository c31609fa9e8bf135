/*
 * Defines parameterless, serializable exception types that the dongle fetcher throws to separate a
 * missing driver or failed communication from an absent dongle. Only NoDongleConnectedException is
 * public; the others are internal.
 */
using System;

namespace Exodus.Core.License.Fetchers
{
    [Serializable]
    class DongleNotFoundException : Exception
    {
        public DongleNotFoundException() : base()
        { }
    }

    [Serializable]
    public class NoDongleConnectedException : Exception
    {
        public NoDongleConnectedException() : base()
        { }
    }

    [Serializable]
    class DongleCommunicationException : Exception
    {
        public DongleCommunicationException() : base()
        { }
    }

    [Serializable]
    class DongleCannotBeEvalutedInDevModeException :Exception
    {
        public DongleCannotBeEvalutedInDevModeException() : base()
        { }
    }


}
