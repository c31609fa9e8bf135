/*
 * Typed public contracts for a publisher. The two-parameter interface lets a subscriber register
 * per event type, unsubscribe from one type or from all, and check membership. It inherits
 * Publish, UnsubscribeAll, subscriber counting and the report from IPublisherBase. The
 * one-parameter interface fixes the event type to string through its base and adds channel-wide
 * Subscribe, Unsubscribe, IsSubscribed and Publish calls that take no event type.
 */
using System;
using System.Linq;

namespace Utilities.DorveTo.PublishSubscribe
{
    /// <summary>
    /// Because it derives from IPublisher&lt;string, ZEventArgs&gt;, an implementer must supply
    /// both the string-keyed members and the keyless ones; listing IPublisherBase and IDisposable
    /// again adds no members. Its subscriber parameters are ISubscriber&lt;ZEventArgs&gt;, which
    /// itself derives from ISubscriber&lt;string, ZEventArgs&gt;, so the same subscriber also fits
    /// the string-keyed overloads.
    /// </summary>
    public interface IPublisher<ZEventArgs>: IPublisher<string, ZEventArgs>, IPublisherBase<string, ZEventArgs>, IDisposable
    {
        /// <summary>
        /// subscribe this chanell-notify this chanell for notification of this chanell.
        /// (only if the subscriber is component - use ContractHandle to serialize it)
        /// </summary>
        /// <param name="subscriberNotificationHandler">
        /// subscriber that as of the signiture of subscriberNotificationHandler and
        /// that is marshal by ref object(interface that inhereate from marshalbyref
        /// or class that inhereate from marshal by ref).
        /// </param>
        void Subscribe(ISubscriber<ZEventArgs> subscriber);

        /// <summary>
        /// remove the subscriber from this chanell
        /// </summary>
        /// <param name="subscriberNotificationHandler">
        /// subscriber for which notification is removed.
        /// </param>
        void Unsubscribe(ISubscriber<ZEventArgs> subscriber);

        /// <summary>
        /// Is the subsriber are subscribe
        /// </summary>
        /// <param name="subscriber">
        /// if subscribe this param is null.
        /// </param>
        /// <returns>
        /// true if the subscriber subscribe for this publisher else false
        /// </returns>
        bool IsSubscribed(ISubscriber<ZEventArgs> subscriber);

        /// <summary>
        /// notify all the subscriber that subscribe this chanell with the eventArgs 
        /// (if the object is null do nothing).
        /// </summary>
        void Publish(ZEventArgs eventArguments);

        /// <summary>
        /// notify all the subscriber that subscribe this chanell with the eventArgs 
        /// (if the object is null do nothing).
        /// </summary>
        void Publish(ISubscriber<ZEventArgs> subscriber, ZEventArgs eventArguments);
    }

    /// <summary>
    /// The publisher interface class, provide functionality for notification for events.
    /// It enables publisher to subscribe, unsubscribe, notify, etc.
    /// </summary>
    /// <typeparam name="TEventType"> The event type - it can be of any type, used to categoriese the event to notify</typeparam>
    /// <typeparam name="ZEventArgs"> The event aruments, className or an Enum as long as it can be transmitted at .net remoting.</typeparam>
    public interface IPublisher<TEventType, ZEventArgs>: IPublisherBase<TEventType, ZEventArgs>, IDisposable
    {
        /// <summary>
        /// subscribe this chanell-notify this chanell for notification of this chanell.
        /// (only if the subscriber is component - use ContractHandle to serialize it)
        /// </summary>
        /// <param name="subscriberNotificationHandler">
        /// subscriber that as of the signiture of subscriberNotificationHandler and
        /// that is marshal by ref object(interface that inhereate from marshalbyref
        /// or class that inhereate from marshal by ref).
        /// </param>
        void Subscribe(ISubscriber<TEventType, ZEventArgs> subscriber, TEventType eventType);

        /// <summary>
        /// remove the subscriber from this chanell
        /// </summary>
        /// <param name="subscriberNotificationHandler">
        /// subscriber for which notification is removed.
        /// </param>
        void Unsubscribe(ISubscriber<TEventType, ZEventArgs> subscriber, TEventType eventType);

        /// <summary>
        /// remove the subscriber from this chanell
        /// </summary>
        /// <param name="subscriberNotificationHandler">
        /// subscriber for which notification is removed.
        /// </param>
        void Unsubscribe(ISubscriber<TEventType, ZEventArgs> subscriber);

        /// <summary>
        /// Is the subsriber are subscribe
        /// </summary>
        /// <param name="subscriber">
        /// if subscribe this param is null.
        /// </param>
        /// <returns>
        /// true if the subscriber subscribe for this publisher else false
        /// </returns>
        bool IsSubscribed(ISubscriber<TEventType, ZEventArgs> subscriber, TEventType eventType);
                
    }
}
