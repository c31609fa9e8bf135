/*
 * Defines session-state exceptions. StartSessionException carries the reason a session did not
 * start; when wrapping another exception, it reuses that exception's message, which must not be
 * null, and sets the reason to General.
 */
using System;
using Exodus.DiagnosticsClient.DiagnosticsSessionService;

namespace Exodus.Core.Helpers
{
    public class NoSessionException : Exception
    {
    }

    public class InSessionException : Exception
    {
    }

    public class StartSessionException : Exception
    {
        public SessionNotStartedReason Reason { get; set; }

        public StartSessionException(Exception inner)
            : base(inner.Message, inner)
        {
            Reason = SessionNotStartedReason.General;
        }

        public StartSessionException(SessionNotStartedReason reason)
        {
            Reason = reason;
        }
    }

}
