/*
 * Publisher contracts for a service that acts as its own subscriber. The subscribe, unsubscribe
 * and membership calls take no subscriber argument, because the implementing instance is the
 * notification target. As with IPublisher, the one-parameter form fixes the event type to string
 * through its two-parameter base and adds calls that take no event type. Publishing to everyone,
 * or to one named subscriber, comes from IPublisherBase and the extra Publish overloads.
 */
using System;
using System.Linq;
using System.Security.Permissions;
using System.ServiceModel;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Contexts;

namespace Utilities.DorveTo.PublishSubscribe
{
    /// <summary>
    /// This interface enables publication of notifications by a derivation from a
    /// singleton server or any other server that can share objects to serveral clients
    /// Unlike publisher that returns an StPublisher interface this interface reflects
    /// the actual implementation that content a publisher in order for the PublishSubscribe framework
    /// to serializing it in order to be used in .net remoting.
    /// if publisher return this interface it can't be contained in a ContextBoundObject class
    /// derivations that are also MarshalByRefObject and it can't be serialize in the PublishSubscribe framework
    /// for remote caliing.
    /// </summary>
    public interface IServicePublisher<ZEventArgs> : IServicePublisher<string, ZEventArgs>, IPublisherBase<string, ZEventArgs>, IDisposable
    {
        /// <summary>
        /// subscribe-this instance is the notification handler to be notified.
        /// The object should be derivation from ContextBoundObject.
        /// </summary>
        void Subscribe();

        /// <summary>
        /// return true if the notification of this instance is currently subscribe to the publisher.
        /// </summary>
        /// <returns>
        /// true if subscribe else false
        /// </returns>
        bool IsSubscribed();

        /// <summary>
        /// notify all the subcribers for this publisher with eventArgs 
        /// (if the object is null do nothing).
        /// </summary>
        void Publish(ZEventArgs eventArguments);

        /// <summary>
        /// notify all the subcribers for this publisher for this publisher with eventArgs 
        /// (if the object is null do nothing).
        /// </summary>
        void Publish(ISubscriber<ZEventArgs> subscriber, ZEventArgs eventArguments);
    }

    /// <summary>
    /// Two-parameter form: Subscribe, Unsubscribe and IsSubscribed take an event type, while
    /// Unsubscribe() takes none. The remaining members, including Publish and UnsubscribeAll, come
    /// from IPublisherBase.
    /// </summary>
    public interface IServicePublisher<TEventType, ZEventArgs> : IPublisherBase<TEventType, ZEventArgs>, IDisposable
    {
        /// <summary>
        /// subscribe-this instance is the notification handler to be notified.
        /// The object should be derivation from ContextBoundObject.
        /// </summary>
        void Subscribe(TEventType eventType);

        /// <summary>
        /// subscribe-this instance is the notification handler to be notified.
        /// The object should be derivation from ContextBoundObject.
        /// </summary>
        void Unsubscribe(TEventType eventType);

        /// <summary>
        /// subscribe-this instance is the notification handler to be notified.
        /// The object should be derivation from ContextBoundObject.
        /// </summary>
        void Unsubscribe();

        /// <summary>
        /// return true if the notification of this instance is currently subscribe to the publisher.
        /// </summary>
        /// <returns>
        /// true if subscribe else false
        /// </returns>
        bool IsSubscribed(TEventType eventType);
    }
}
