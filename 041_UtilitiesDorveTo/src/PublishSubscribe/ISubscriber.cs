/*
 * Typed subscriber contracts, plus the enums and the delegate they use. The two-parameter
 * interface registers a SubscriberNotificationHandler per event type, optionally with a filter,
 * and removes one type or all of them. The one-parameter interface fixes the event type to string
 * through that base and adds registration for all events. Both are WCF service contracts that
 * inherit Notify and the identifier operations from ISubscriberBase.
 */
using System;
using System.Linq;
using System.ServiceModel;

namespace Utilities.DorveTo.PublishSubscribe
{
    /// <summary>
    /// Interface that reflect that handle notification from publishers.
    /// </summary>
    [ServiceContract]
    public interface ISubscriber<ZEventArgs>:ISubscriber<string, ZEventArgs>, ISubscriberBase, IDisposable
    {
        /// <summary>
        /// notification - subscribing to all events
        /// </summary>
        /// <param name="subscriberNotificationHandler">
        /// delegate to be notified
        /// </param>
        /// <param name="publisher">
        /// the publisher that publish this notification handler 
        /// </param>
        void Subscribe(SubscriberNotificationHandler<ZEventArgs> subscriberNotificationHandler);

        /// <summary>
        /// notification - subscribing to all events
        /// </summary>
        /// <param name="subscriberNotificationHandler">
        /// delegate to be notified
        /// </param>
        /// <param name="publisher">
        /// the publisher that publish this notification handler 
        /// </param>
        void Subscribe(SubscriberNotificationHandler<ZEventArgs> subscriberNotificationHandler, IPublishSubscribFilter filter);


        /// <summary>
        /// unsubscribe from the to all events
        /// </summary>
        /// <param name="subscriberNotificationHandler">
        /// delegate to be notified
        /// </param>
        /// <param name="publisher">
        /// the publisher that publish this notification handler 
        /// </param>
        void Unsubscribe();
    }

    /// <summary>
    /// Interface that reflect that handle notification from publishers.
    /// </summary>
    [ServiceContract]
    public interface ISubscriber<TEventType, ZEventArgs>: ISubscriberBase, IDisposable
    {
        /// <summary>
        /// notification - subscribing to this event only
        /// </summary>
        /// <param name="subscriberNotificationHandler">
        /// delegate to be notified
        /// </param>
        /// <param name="publisher">
        /// the publisher that publish this notification handler 
        /// </param>
        void Subscribe(TEventType eventType, SubscriberNotificationHandler<ZEventArgs> subscriberNotificationHandler);

        /// <summary>
        /// notification - subscribing to this event only
        /// </summary>
        /// <param name="subscriberNotificationHandler">
        /// delegate to be notified
        /// </param>
        /// <param name="publisher">
        /// the publisher that publish this notification handler 
        /// </param>
        void Subscribe(TEventType eventType, SubscriberNotificationHandler<ZEventArgs> subscriberNotificationHandler, IPublishSubscribFilter filter);

        /// <summary>
        /// unsubscribe from the to all events
        /// </summary>
        /// <param name="subscriberNotificationHandler">
        /// delegate to be notified
        /// </param>
        /// <param name="publisher">
        /// the publisher that publish this notification handler 
        /// </param>
        void Unsubscribe(TEventType eventType);

        /// <summary>
        /// Takes no event type, unlike Unsubscribe(eventType); the one-parameter interface also
        /// declares its own parameterless Unsubscribe.
        /// </summary>
        void UnsubscribeAll();
    }

    /// <summary>
    /// IsSynch = true -> notification will be delivered: Synchronously
    /// IsSynch = false -> notification will be delivered: Asynchronously
    /// </summary>
    public enum NotificationType
    {
        /// <summary>
        /// ASynchronous is 0, so an uninitialized NotificationType means asynchronous delivery.
        /// </summary>
        ASynchronous=0,
        Synchronous=1
    }

    /// <summary>
    /// Shared - there will be one publication center for events - will be closed if noone uses it anymore
    /// Private - owner will have its own publication center
    /// </summary>
    public enum PublisherType
    {
        /// <summary>
        /// Shared is 0, so default(PublisherType) is Shared.
        /// </summary>
        Shared=0,
        Private=1
    }

    /// <summary>
    /// The handler receives only the arguments and not the event type, so a handler registered for
    /// several types learns which one fired only if the arguments carry it.
    /// </summary>
    public delegate void SubscriberNotificationHandler<ZEventArgs>(ZEventArgs eventArguments);


    /// <summary>
    /// Shared - there will be one publication center for events - will be closed if noone uses it anymore
    /// Private - owner will have its own publication center
    /// </summary>
    public enum SubscriberType
    {
        /// <summary>
        /// As with PublisherType, Shared is 0 and is therefore the default.
        /// </summary>
        Shared=0,
        Private=1
    }
}
