using System;
using System.Linq;

namespace Utilities.DorveTo.PublishSubscribe
{
    /// <summary>
    /// The publisher interface class, provide functionality for notification for events.
    /// It enables publisher to subscribe, unsubscribe, notify, etc.
    /// </summary>
    /// <typeparam name="TEventType"> The event type - it can be of any type, used to categoriese the event to notify</typeparam>
    /// <typeparam name="ZEventArgs"> The event aruments, className or an Enum as long as it can be transmitted at .net remoting.</typeparam>
    public interface IPublisherBase<TEventType, ZEventArgs>:IDisposable
    {
        /// <summary>
        /// Remove all the the subscribers from all their chanells.
        /// </summary>
        void UnsubscribeAll();

        /// <summary>
        /// notify all the subscriber that subscribe this eventType with the eventArguments 
        /// (if the object is null do nothing).
        /// </summary>
        void Publish(TEventType eventType, ZEventArgs eventArguments);

        /// <summary>
        /// notify all the subscribers that subscribe this eventType with the eventArguments
        /// (if the object is null do nothing).
        /// </summary>
        void Publish(ISubscriber<TEventType, ZEventArgs> subscriber, TEventType eventType, ZEventArgs eventArguments);

        /// <summary>
        /// Returns number of subscribers that subscribe to this publisher.
        /// </summary>
        /// <returns>Number of subscribers that subscribe to this publisher</returns>
        int GetNumberOfSubscribers();

        /// <summary>
        /// Returns a string which describes all the subscribers to this publisher (per event type)
        /// </summary>
        /// <returns>A string describing all the subscribers (per event type) that subscribe to this publisher.</returns>
        string GetInternalPublisherReport();
    }
}
