/*
 * Declares a composite event type and an argument type with no data, so handlers learn only that
 * the event fired.
 */
using System;
using Zalvetor.Exodus.Infrastructure.Events;

namespace Exodus.Core.States.HomeState
{
    internal class OnHomeStateEntry : CompositeEvent<OnHomeStateEntryEventArgs>
    {
        public OnHomeStateEntry()
        {
        }
    }

    public class OnHomeStateEntryEventArgs : EventArgs
    {
        public OnHomeStateEntryEventArgs()
        {

        }
    }
}
