using System;
using System.Collections.Generic;
using System.Threading;

namespace Zalvetor.Exodus.Infrastructure.Events
{
    /// <summary>
    /// Holds one instance per event type, so publishers and subscribers that never see each
    /// other meet on the same event.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();
        private readonly SynchronizationContext _synchronizationContext = SynchronizationContext.Current;

        public TEvent GetEvent<TEvent>() where TEvent : EventBase, new()
        {
            lock (_events)
            {
                EventBase existing;
                if (!_events.TryGetValue(typeof(TEvent), out existing))
                {
                    existing = new TEvent { SynchronizationContext = _synchronizationContext };
                    _events[typeof(TEvent)] = existing;
                }
                return (TEvent)existing;
            }
        }
    }
}
