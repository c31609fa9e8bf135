/*
 * Internal subscriber contract and the counterpart of IPublisherInternal: subscribe, unsubscribe,
 * unsubscribe-all, notify and dispose each pair a public method with an Imp method of the same
 * parameters. A subscription binds a client Identifier to a Delegate handler, an optional
 * IPublishSubscribFilter and an event type passed as object. Because the handler is a plain
 * Delegate, its parameter type is not checked at compile time here. The subscriber request classes
 * carry these arguments to ISubscriberRequestVisitor through Accept. Owners added through AddOwner
 * implement ISubscriberOwner.
 */
using System;
using System.Linq;
using System.Security.Permissions;
using System.Runtime.Remoting;

namespace Utilities.DorveTo.PublishSubscribe
{
    internal interface ISubscriberInternal: ISubscriberBase, IDisposable
    {
        /// <summary>
        /// notification subscriberNotificationHandler - that implements NotificationMethod form
        /// the PublishSubscribe framework
        /// </summary>
        /// <param name="subscriberNotificationHandler">
        /// delagate that implement that signitures of the subscriberNotificationHandler
        /// </param>
        /// <param name="publisher">
        /// the publisher that publish this notification handler 
        /// </param>
        void Subscribe(Identifier clientID, Delegate subscriberNotificationHandler, IPublishSubscribFilter filter, object eventType);

        /// <summary>
        /// notification subscriberNotificationHandler - that implements NotificationMethod form
        /// the PublishSubscribe framework
        /// </summary>
        /// <param name="subscriberNotificationHandler">
        /// delagate that implement that signitures of the subscriberNotificationHandler
        /// </param>
        /// <param name="publisher">
        /// the publisher that publish this notification handler 
        /// </param>
        void SubscribeImp(Identifier clientID, Delegate subscriberNotificationHandler, IPublishSubscribFilter filter, object eventType);

        /// <summary>
        /// unsubscriber this notification handler from the this publisher
        /// </summary>
        /// <param name="subscriberNotificationHandler">
        /// delagate to remove from this publisher
        /// </param>
        /// <param name="publisher">
        /// the publisher that publish this notification handler 
        /// </param>
        void Unsubscribe(Identifier clientID, object eventType);

        /// <summary>
        /// unsubscriber this notification handler from the this publisher
        /// </summary>
        /// <param name="subscriberNotificationHandler">
        /// delagate to remove from this publisher
        /// </param>
        /// <param name="publisher">
        /// the publisher that publish this notification handler 
        /// </param>
        void UnsubscribeImp(Identifier clientID, object eventType);

        /// <summary>
        /// remove this subscriber from all the publisher that subscribe to
        /// </summary>
        void UnsubscribeAll();

        /// <summary>
        /// remove this subscriber from all the publisher that subscribe to
        /// </summary>
        void UnsubscribeAllImp();

        /// <summary>
        /// remove this subscriber from publisher that subscribe to that publisher ID
        /// </summary>

        void UnsubscribeAll(Identifier clientID);

        /// <summary>
        /// remove this subscriber from publisher that subscribe to that publisher ID
        /// </summary>
        void UnsubscribeAllImp(Identifier clientID);


        /// <summary>
        /// Add owner - to be used mainly for private subscribers
        /// </summary>
        void AddOwner(Identifier clientIdentifier, ISubscriberOwner subscriberOwner);

        /// <summary>
        /// Notify that the owner was removed - so this subscriber is not needed anymore
        /// </summary>
        void RemoveOwner(Identifier clientIdentifier);

        /// <summary>
        /// Get subscriber identifier
        /// </summary>
        Identifier SubscriberIdentifier { get; }

        /// <summary>
        /// Clean up internal state of the object
        /// </summary>
        /// <remarks>
        /// The reason to have this method is beacuse of MarshalByRef objects.
        /// Dispose method is ment for use of the interface, and MarhalByRef objects
        /// refuse to answer to any calls on Dispose() method 
        /// </remarks>
        void DisposeImp();

        /// <summary>
        /// Implementation of Notify
        /// </summary>
        void NotifyImp(object eventType, object eventArgs);
        
    }

    
}
