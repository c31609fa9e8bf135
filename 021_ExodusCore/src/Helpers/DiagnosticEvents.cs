/*
 * Publishes static session start and end events. Each internal raise method copies the handler to
 * a local first, so an unsubscribe between the null check and the call can't cause a null
 * invocation.
 */
using System;
using Exodus.Types;

namespace Exodus.Core.Helpers
{
    public static class DiagnosticEvents
    {
        public static event Action SessionStarted;
        public static event Action SessionEnded;

        internal static void OnSessionStarted()
        {
            var sessionStarted = SessionStarted;
            if (sessionStarted != null)
            {
                sessionStarted();
            }
        }
        
        internal static void OnSessionEnded()
        {
            var sessionEnded = SessionEnded;
            if (sessionEnded != null)
            {
                sessionEnded();
            }
        }
    }
}
