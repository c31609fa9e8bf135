/*
 * Internal contract for a publisher in the PublishSubscribe framework. Every per-call operation
 * takes the server Identifier first, and subscribe, unsubscribe, unsubscribe-all, publish and
 * dispose each pair a public method with an Imp method of the same parameters. Unsubscribe-all
 * comes in three scopes: by server Identifier, by server Identifier and subscriber, and with no
 * arguments; subscriber counts come per event type, per server Identifier or overall. The
 * publisher request classes bundle these same arguments with the IPublisherInternal they target.
 * Owners added through AddOwner implement IPublisherOwner and receive the failure callbacks.
 */
using System;
using System.Linq;
using System.Security.Permissions;
using System.Runtime.Remoting;

namespace Utilities.DorveTo.PublishSubscribe
{
	internal interface IPublisherInternal:IDisposable
	{
        /// <summary>
        /// subscribe this chanell-notify this chanell for notification of this chanell.
        /// </summary>
        /// <param name="subscriber">
        /// the subscriber that implement the notify handler.
        /// </param>
        /// <param name="eventType">
        /// the event 
        /// </param>
        void Subscribe(Identifier serverIdentifier, ISubscriberBase subscriber, object eventType);

        /// <summary>
        /// subscribe this chanell-notify this chanell for notification of this chanell.
        /// </summary>
        /// <param name="subscriber">
        /// the subscriber that implement the notify handler.
        /// </param>
        /// <param name="eventType">
        /// the event 
        /// </param>
        void SubscribeImp(Identifier serverIdentifier, ISubscriberBase subscriber, object eventType);

        /// <summary>
		/// remove the subscriber from this chanell
		/// </summary>
        /// <param name="subscriber">
		/// subscriber for which notification is removed.
		/// </param>
        void Unsubscribe(Identifier serverIdentifier, ISubscriberBase subscriber, object eventType);

        /// <summary>
        /// Actual implementation of unsubscription
        /// </summary>
        /// <param name="subscriber">
        /// subscriber for which notification is removed.
        /// </param>
        void UnsubscribeImp(Identifier serverIdentifier, ISubscriberBase subscriber, object eventType);

        /// <summary>
		/// remove all the the subscriber from all their chanells.
		/// </summary>
        void UnsubscribeAll(Identifier serverIdentifier);

        /// <summary>
        /// remove all the the subscriber from all their chanells.
        /// </summary>
        void UnsubscribeAllImp(Identifier serverIdentifier);

        /// <summary>
        /// remove the subscriber from all the chanells that he subscribe to.
        /// </summary>
        /// <param name="subscriber">
        /// the subscriber for which the client.
        /// </param> 
        void UnsubscribeAll(Identifier serverIdentifier, ISubscriberBase subscriber);

        /// <summary>
        /// remove the subscriber from all the chanells that he subscribe to.
        /// </summary>
        /// <param name="subscriber">
        /// the subscriber for which the client.
        /// </param> 
        void UnsubscribeAllImp(Identifier serverIdentifier, ISubscriberBase subscriber);

        /// <summary>
        /// remove all the the subscriber from all their chanells.
        /// </summary>
        void UnsubscribeAll();

        /// <summary>
        /// remove all the the subscriber from all their chanells.
        /// </summary>
        void UnsubscribeAllImp();

        /// <summary>
        /// notify all the subscriber that subscribe this chanell with the eventArgs 
        /// (if the object is null do nothing).
        /// </summary>
        bool IsSubscribed(Identifier serverIdentifier, Identifier clientIdentifier, object eventType);

        /// <summary>
		/// notify all the subscriber that subscribe this chanell with the eventArgs 
		/// (if the object is null do nothing).
		/// </summary>
        void Publish(Identifier serverIdentifier, object eventType, object eventArguments);

        /// <summary>
		/// notify all the subscriber that subscribe this chanell with the eventArgs 
		/// (if the object is null do nothing).
		/// </summary>
        void Publish(Identifier serverIdentifier, ISubscriberBase subscriber, object eventType, object eventArguments);
        
        /// <summary>
		/// notify all the subscriber that subscribe this chanell with the eventArgs 
		/// (if the object is null do nothing).
		/// </summary>
        void PublishImp(Identifier serverIdentifier, object eventType, object eventArguments);

        /// <summary>
		/// notify all the subscriber that subscribe this chanell with the eventArgs 
		/// (if the object is null do nothing).
		/// </summary>
        void PublishImp(Identifier serverIdentifier, ISubscriberBase subscriber, object eventType, object eventArguments);

        /// <summary>
        /// Return number of subscribers for this event category 
        /// </summary>
        /// <returns>
        /// Number of subscribers that subscribe to this event category in this publisher.
        /// </returns>
        int GetNumberOfSubscribers(Identifier serverIdentifier, object eventType);

        /// <summary>
        /// Return number of subscribers for this publisher 
        /// </summary>
        /// <returns>
        /// Number of subscribers that subscribe to this event category.
        /// </returns>
        int GetNumberOfSubscribers(Identifier serverIdentifier);

        /// <summary>
        /// Return number of subscribers for this publisher 
        /// </summary>
        /// <returns>
        /// Number of subscribers that subscribe to this event category.
        /// </returns>
        int GetNumberOfSubscribers();

        /// <summary>
		/// Returns pubisher identifier.
		/// </summary>
		Identifier PublisherIdentifier{get;}

        /// <summary>
        ///  return the report of all the internal state of the publisher per category
        /// </summary>
		string GetInternalPublisherReport();

        /// <summary>
        /// Add owner - to be used mainly for private publishers
        /// </summary>
        void AddOwner(Identifier serverIdentifier, IPublisherOwner publisherOwner);

        /// <summary>
        /// Notify that the owner was removed - so this publisher is not needed anymore
        /// </summary>
        void RemoveOwner(Identifier serverIdentifier);

        /// <summary>
        /// Clean up internal state of the object
        /// </summary>
        void DisposeImp();
    }
}
