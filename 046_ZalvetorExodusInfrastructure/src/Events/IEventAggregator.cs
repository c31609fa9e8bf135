namespace Zalvetor.Exodus.Infrastructure.Events
{
    public interface IEventAggregator
    {
        /// <summary>
        /// Returns the single instance of the event type, creating it on first use.
        /// </summary>
        TEvent GetEvent<TEvent>() where TEvent : EventBase, new();
    }
}
