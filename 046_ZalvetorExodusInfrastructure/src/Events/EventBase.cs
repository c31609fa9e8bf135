using System.Threading;

namespace Zalvetor.Exodus.Infrastructure.Events
{
    /// <summary>
    /// Base of every event that <see cref="IEventAggregator.GetEvent{TEvent}"/> hands out.
    /// </summary>
    public abstract class EventBase
    {
        /// <summary>
        /// The context of the thread that made the aggregator; UI-thread subscribers made on a
        /// thread without a context of their own are posted here.
        /// </summary>
        public SynchronizationContext SynchronizationContext { get; set; }
    }
}
