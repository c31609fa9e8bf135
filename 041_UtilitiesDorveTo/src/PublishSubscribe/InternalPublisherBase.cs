/*
 * Keeps a registry per publisher that maps each server identifier to its event types, and each
 * event type to its subscriber records keyed by client identifier, and delivers events to the
 * subscribers registered under a server and event type. Subclasses implement the public Subscribe,
 * Unsubscribe, Publish and Dispose operations on top of the ...Imp methods, directly or through
 * request objects from the Build... methods. Registry access is guarded by a lock on
 * subscribersList, and owner lookups by a lock on publisherOwnerList. Subscribe, unsubscribe and
 * notification problems go to the server's IPublisherOwner instead of being thrown. Each instance
 * also sits in a static registry until DisposeImp.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace Utilities.DorveTo.PublishSubscribe
{
    internal abstract class InternalPublisherBase : IPublisherInternal, IDisposable
    {
        /// <summary>
        /// Selects which IPublisherOwner callback NotifyOwnersAboutNotificationFailures invokes:
        /// OnNotificationFail, OnSubscriptionFail or OnUnsubscriptionFail.
        /// </summary>
        private enum PublihserFailureType
        {
            Notification,
            Subscribe,
            UnSubscribe
        }

        /// <summary>
        /// Record stored per subscription: the subscriber plus the two identifiers read from it
        /// once, when the record is built. Equality and hashing use only the client identifier, so
        /// records for different subscriber objects that share a client identifier compare equal.
        /// </summary>
        private class SubscriberData
        {

            private readonly ISubscriberBase subscriber;
            private readonly Identifier internalSubscriberIdentifier;
            private readonly Identifier clientIdentifier;

            public SubscriberData(ISubscriberBase subscriber, Identifier internalSubscriberIdentifier, Identifier clientIdentifier)
            {

                this.subscriber = subscriber;
                this.internalSubscriberIdentifier = internalSubscriberIdentifier;
                this.clientIdentifier = clientIdentifier;
            }

            public Identifier ClientIdentifier
            {
                get
                {
                    return clientIdentifier;
                }
            }

            public ISubscriberBase Subscriber
            {
                get
                {
                    return subscriber;
                }
            }

            public Identifier InternalSubscriberIdentifier
            {
                get
                {
                    return internalSubscriberIdentifier;
                }
            }

            /// <summary>
            /// Hashes on the client identifier alone, consistent with Equals below, so equal
            /// records hash alike.
            /// </summary>
            public override int GetHashCode()
            {
                return clientIdentifier.GetHashCode();
            }

            public override bool Equals(Object other)
            {
                return other is SubscriberData && clientIdentifier == (other as SubscriberData).clientIdentifier;
            }
        }

        #region Members

        /// <summary>
        /// Key of this instance in the static publisherList and the identifier shown in failure
        /// messages and reports; the constructor rejects null.
        /// </summary>
        protected Identifier publisherIdentifier;

        //map of server id to map of event type to event subscribers list
        private readonly Dictionary<Identifier, Dictionary<Object, Dictionary<Identifier, SubscriberData>>> subscribersList;

        //map from server id to publisher owner 
        private readonly Dictionary<Identifier, IPublisherOwner> publisherOwnerList;

        //list of all the publishers
        private static readonly Dictionary<Identifier, IPublisherInternal> publisherList;

        /// <summary>
        /// Visitor constructed over this instance; InternalSyncPublisher passes it to each queued
        /// request's Accept when the request comes off its queue.
        /// </summary>
        protected IPublisherRequestVisitor publisherRequestVisitor;

        #endregion 

        #region Abstract Methods

        /// <summary>
        /// Public operations left to subclasses; the ...Imp methods below hold the shared registry
        /// logic they call.
        /// </summary>
        public abstract void Subscribe(Identifier serverIdentifier, ISubscriberBase subscriber, Object eventType);
        public abstract void Unsubscribe(Identifier serverIdentifier, ISubscriberBase subscriber, Object eventType);

        public abstract void UnsubscribeAll(Identifier serverIdentifier);
        public abstract void UnsubscribeAll(Identifier serverIdentifier, ISubscriberBase subscriber);
        public abstract void UnsubscribeAll();

        public abstract void Publish(Identifier serverIdentifier, Object eventType, Object eventArguments);
        public abstract void Publish(Identifier serverIdentifier, ISubscriberBase subscriber, Object eventType, Object eventArguments);

        public abstract void Dispose();

        #endregion

        /// <summary>
        /// Creates the process-wide publisher registry once, before any instance is constructed;
        /// every access to it locks on the dictionary itself.
        /// </summary>
        static InternalPublisherBase()
        {
            publisherList = new Dictionary<Identifier, IPublisherInternal>();
        }

        /// <summary>
        /// All fields are assigned before the instance is added to publisherList. Dictionary.Add
        /// throws ArgumentException when a live publisher already uses the same identifier, so
        /// construction fails until that publisher's DisposeImp has removed it.
        /// </summary>
        internal InternalPublisherBase(Identifier publisherIdentifier)
        {
            if (publisherIdentifier == null)
            {
                throw new ArgumentNullException("publisherIdentifier");
            }

            this.publisherIdentifier = publisherIdentifier;

            subscribersList = new Dictionary<Identifier, Dictionary<Object, Dictionary<Identifier, SubscriberData>>>();
            publisherOwnerList = new Dictionary<Identifier, IPublisherOwner>();

            publisherRequestVisitor = new PublisherRequestVisitor(this);

            lock (publisherList)
            {
                publisherList.Add(publisherIdentifier, this);
            }
        }

        /// <summary>
        /// Holds the registry lock for the whole loop, so constructors and DisposeImp cannot add or
        /// remove publishers mid-report; each publisher's section comes from
        /// GetInternalPublisherReport, which also takes that publisher's subscribersList lock.
        /// </summary>
        public static string GetInternalPublisherListReport()
        {
            var sb = new StringBuilder(2000);
            sb.AppendLine("Internal Publisher list details");
            sb.AppendLine("-------------------------------");

            lock (publisherList)
            {
                sb.AppendFormat("Total number of internal publishers is {0}\n", publisherList.Keys.Count);
                foreach (var pub in publisherList.Values)
                {
                    sb.Append(pub.GetInternalPublisherReport());
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Adds one subscription for the server, the event type and the subscriber's client
        /// identifier, creating the server and event-type levels on first use. A repeated subscribe
        /// under the same server and event type keeps the existing record and is reported to the
        /// server's owner as a Subscribe failure instead of throwing.
        /// </summary>
        public virtual void SubscribeImp(Identifier serverIdentifier, ISubscriberBase subscriber, Object eventType)
        {
            if (serverIdentifier == null)
            {
                throw new ArgumentNullException("serverIdentifier");
            }
            if (subscriber == null)
            {
                throw new ArgumentNullException("subscriber");
            }
            if (eventType == null)
            {
                throw new ArgumentNullException("eventType");
            }

            // The identifiers are read from the subscriber before the lock is taken, so the
            // subscriber's own code runs outside the registry lock.
            var subsData = new SubscriberData(subscriber, subscriber.GetInternalSubscriberIdentifer(), subscriber.GetClientIdentifier());

            lock (subscribersList)
            {
                //handle registration of server id
                if (!subscribersList.ContainsKey(serverIdentifier))
                {
                    subscribersList.Add(serverIdentifier, new Dictionary<Object, Dictionary<Identifier, SubscriberData>>());
                }

                //handle registration of event types of this server
                var subsListForServer = subscribersList[serverIdentifier];
                if (!subsListForServer.ContainsKey(eventType))
                {
                    subsListForServer.Add(eventType, new Dictionary<Identifier, SubscriberData>());
                }

                //handle registration of subscriber
                var subsListForEvent = subsListForServer[eventType];
                // Example: subscribing client C twice to event E of server S keeps the first
                // record, so GetNumberOfSubscribers(S, E) stays 1, and the owner of S, if one is
                // registered, receives OnSubscriptionFail.
                if (subsListForEvent.ContainsKey(subsData.ClientIdentifier))
                {
                    string msg = String.Format(
                        "Subscriber [{0}] is already subscribed to event id [{1}] provided by server [{2}] in publisher [{3}]",
                        subsData.ClientIdentifier, eventType,
                        serverIdentifier, publisherIdentifier);

                    NotifyOwnersAboutNotificationFailures(serverIdentifier, msg, null, subsData.ClientIdentifier, PublihserFailureType.Subscribe);
                }
                else
                {
                    subsListForEvent.Add(subsData.ClientIdentifier, subsData);                    
                }
            }
        }

        /// <summary>
        /// Removes the subscription keyed by the subscriber's client identifier. A missing server,
        /// event type or client becomes an UnSubscribe failure report from the private Unsubscribe.
        /// The lock is taken here because that helper indexes subscribersList directly.
        /// </summary>
        public virtual void UnsubscribeImp(Identifier serverIdentifier, ISubscriberBase subscriber, Object eventType)
        {
            if (serverIdentifier == null)
            {
                throw new ArgumentNullException("serverIdentifier");
            }
            if (subscriber == null)
            {
                throw new ArgumentNullException("subscriber");
            }
            if (eventType == null)
            {
                throw new ArgumentNullException("eventType");
            }

            lock (subscribersList)
            {
                Unsubscribe(serverIdentifier, subscriber.GetClientIdentifier(), eventType);
            }
        }

        /// <summary>
        /// Checks the three levels with ContainsKey, so a missing server or event type yields false
        /// instead of KeyNotFoundException. eventType is not null-checked: a null event type makes
        /// ContainsKey throw ArgumentNullException once the server is found. Monitor locks are
        /// reentrant, so the private Unsubscribe can call this while already holding the lock.
        /// </summary>
        public bool IsSubscribed(Identifier serverIdentifier, Identifier clientIdentifier, Object eventType)
        {
            if (serverIdentifier == null)
            {
                throw new ArgumentNullException("serverIdentifier");
            }
            if (clientIdentifier == null)
            {
                throw new ArgumentNullException("clientIdentifier");
            }

            bool flag = false;
            lock (subscribersList)
            {
                if (subscribersList.ContainsKey(serverIdentifier) && subscribersList[serverIdentifier].ContainsKey(eventType)
                    && subscribersList[serverIdentifier][eventType].ContainsKey(clientIdentifier))
                {
                    flag = true;
                }
            }

            return flag;
        }

        /// <summary>
        /// Drops every event type and subscription under one server in a single Remove; an unknown
        /// server is ignored and owners are not notified.
        /// </summary>
        public virtual void UnsubscribeAllImp(Identifier serverIdentifier)
        {
            if (serverIdentifier == null)
            {
                throw new ArgumentNullException("serverIdentifier");
            }

            lock (subscribersList)
            {
                if (subscribersList.ContainsKey(serverIdentifier))
                {
                    subscribersList.Remove(serverIdentifier);
                }
            }
        }

        /// <summary>
        /// Removes one client from every event type of the server and leaves the event-type entries
        /// in place even when they become empty. Only the inner dictionaries change while the outer
        /// Keys collection is enumerated, so the foreach does not throw.
        /// </summary>
        public virtual void UnsubscribeAllImp(Identifier serverIdentifier, ISubscriberBase subscriber)
        {
            if (serverIdentifier == null)
            {
                throw new ArgumentNullException("serverIdentifier");
            }
            if (subscriber == null)
            {
                throw new ArgumentNullException("subscriber");
            }

            lock (subscribersList)
            {
                var clientIdentifier = subscriber.GetClientIdentifier();
                if (subscribersList.ContainsKey(serverIdentifier))
                {
                    foreach (object evType in subscribersList[serverIdentifier].Keys)
                    {
                        var subscribersListPerType = subscribersList[serverIdentifier][evType];
                        if (subscribersListPerType.ContainsKey(clientIdentifier))
                        {
                            subscribersListPerType.Remove(clientIdentifier);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears subscriptions for every server; registered owners are kept.
        /// </summary>
        public virtual void UnsubscribeAllImp()
        {
            lock (subscribersList)
            {
                subscribersList.Clear();
            }
        }

        /// <summary>
        /// Returns 0 when the server or event type is missing. As in IsSubscribed, a null eventType
        /// throws from ContainsKey when the server is known.
        /// </summary>
        public int GetNumberOfSubscribers(Identifier serverIdentifier, Object eventType)
        {
            if (serverIdentifier == null)
            {
                throw new ArgumentNullException("serverIdentifier");
            }
            int numOfSubscribers = 0;
            lock (subscribersList)
            {
                if (subscribersList.ContainsKey(serverIdentifier) && subscribersList[serverIdentifier].ContainsKey(eventType))
                {
                    numOfSubscribers = subscribersList[serverIdentifier][eventType].Count;
                }
            }

            return numOfSubscribers;
        }

        /// <summary>
        /// Sums over every event type of the server, so a client subscribed to several types counts
        /// once per type. Example: type A with 2 subscribers and type B with 3 gives 5.
        /// </summary>
        public int GetNumberOfSubscribers(Identifier serverIdentifier)
        {
            if (serverIdentifier == null)
            {
                throw new ArgumentNullException("serverIdentifier");
            }
            int numOfSubscribers = 0;
           
            lock (subscribersList)
            {
                if (subscribersList.ContainsKey(serverIdentifier))
                {
                    var eventsToSubs = subscribersList[serverIdentifier];
                    foreach (var evType in eventsToSubs.Keys)
                    {
                        numOfSubscribers += eventsToSubs[evType].Count;
                    }
                }
            }
            return numOfSubscribers;
        }

        /// <summary>
        /// Totals subscriptions across all servers and event types, counted per event type like the
        /// per-server overload.
        /// </summary>
        public int GetNumberOfSubscribers()
        {
            int cnt = 0;
            lock (subscribersList)
            {
                foreach (var eventsToSubs in subscribersList.Values)
                {
                    foreach (var subs in eventsToSubs.Values)
                    {
                        cnt += subs.Count;
                    }
                }
            }

            return cnt;
        }

        /// <summary>
        /// Formats this publisher's registry under its lock: the server count, then per server the
        /// event-type count, per event type the subscriber count, then each subscriber's own
        /// report. An exception from a subscriber's identifier or report is swallowed, so one
        /// subscriber cannot abort the dump, and text appended before the exception stays in the
        /// output.
        /// </summary>
        public string GetInternalPublisherReport()
        {
            var sb = new StringBuilder();
            lock (subscribersList)
            {
                sb.Append("Internal Publisher info\n");
                sb.Append("-----------------------\n");
                sb.AppendFormat("Internal Publisher Identifier: '{0}'\n", publisherIdentifier);
                sb.AppendFormat("Number of servers is: {0}\n", subscribersList.Count);

                foreach (var serverToEventsPair in subscribersList)
                {
                    sb.AppendFormat("Server [{0}] have [{1}] events registered\n", serverToEventsPair.Key, serverToEventsPair.Value.Count);
                    foreach (var eventTypeToSubscribersPair in serverToEventsPair.Value)
                    {
                        sb.AppendFormat("Dumping data for event type [{0}]\n", eventTypeToSubscribersPair.Key);
                        sb.AppendFormat("Event type [{0}] has [{1}] internal subscribers\n", eventTypeToSubscribersPair.Key, eventTypeToSubscribersPair.Value.Count);
                        var subsersForType = eventTypeToSubscribersPair.Value;
                        foreach (var subsDetails in subsersForType.Values)
                        {
                            try
                            {
                                sb.AppendFormat("Dumping data for internal subscriber identifier [{0}]\n", subsDetails.InternalSubscriberIdentifier);
                                sb.AppendLine(subsDetails.Subscriber.GetInternalSubscriberReport());
                            }
                            catch (Exception)
                            {
                            }

                        }
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Registers the owner that receives failure callbacks for a server. Dictionary.Add throws
        /// ArgumentException when the server already has an owner, so RemoveOwner must run first to
        /// replace it.
        /// </summary>
        public void AddOwner(Identifier serverIdentifier, IPublisherOwner publisherOwner)
        {
            if (serverIdentifier == null)
            {
                throw new ArgumentNullException("serverIdentifier");
            }
            if (publisherOwner == null)
            {
                throw new ArgumentNullException("publisherOwner");
            }

            lock (publisherOwnerList)
            {
                publisherOwnerList.Add(serverIdentifier, publisherOwner);
            }
        }

        /// <summary>
        /// Unknown servers are ignored. After removal, failures for that server are dropped
        /// silently because NotifyOwnersAboutNotificationFailures finds no owner.
        /// </summary>
        public void RemoveOwner(Identifier serverIdentifier)
        {
            if (serverIdentifier == null)
            {
                throw new ArgumentNullException("serverIdentifier");
            }

            lock (publisherOwnerList)
            {
                if (publisherOwnerList.ContainsKey(serverIdentifier))
                {
                    publisherOwnerList.Remove(serverIdentifier);
                }
            }
        }

        public Identifier PublisherIdentifier
        {
            get
            {
                return publisherIdentifier;
            }
        }

        /// <summary>
        /// Clears subscriptions and owners while nested inside the subscribersList lock, then
        /// removes this instance from the static registry. After that it no longer appears in
        /// GetInternalPublisherListReport, and a new publisher can use its identifier.
        /// </summary>
        public virtual void DisposeImp()
        {
            lock (subscribersList)
            {
                UnsubscribeAllImp();
                lock (publisherOwnerList)
                {
                    publisherOwnerList.Clear();
                }
            }

            lock (publisherList)
            {
                publisherList.Remove(publisherIdentifier);
            }
        }

        /// <summary>
        /// Notifies the subscribers of one server and event type while holding the registry lock,
        /// so subscription changes wait until delivery ends. When a subscriber throws,
        /// NotifySingleSubscriber reports it to the owner, the exception is absorbed here, and the
        /// client identifier is collected for removal. Removal waits for the finally block because
        /// changing subsList inside its foreach would make the enumerator throw.
        /// </summary>
        public virtual void PublishImp(Identifier serverIdentifier, Object eventType, Object eventArguments)
        {
            if (serverIdentifier == null)
            {
                throw new ArgumentNullException("serverIdentifier");
            }

            bool subsFound = false;
            // Filled inside the loop and used only in the finally block below.
            var failedSubscribers = new List<Identifier>();
            lock (subscribersList)
            {
                try
                {
                    //create list of all the subscribers that were notified, so we wont notify them again.
                    var subscribers = new List<Identifier>();

                    if (subscribersList.ContainsKey(serverIdentifier))
                    {
                        var evToSubsList = subscribersList[serverIdentifier];
                        if (evToSubsList.ContainsKey(eventType))
                        {
                            var subsList = evToSubsList[eventType];
                            if (subsList.Count > 0)
                            {
                                subsFound = true;
                                foreach (var subsData in subsList.Values)
                                {
                                    if (!subscribers.Contains(subsData.InternalSubscriberIdentifier))
                                    {
                                        try
                                        {
                                            NotifySingleSubscriber(subsData, serverIdentifier, eventArguments, eventType);
                                        }
                                        catch (Exception)
                                        {
                                            failedSubscribers.Add(subsData.ClientIdentifier);
                                        }
                                        // Added even when notification failed, so a failing
                                        // internal subscriber is not tried again under another
                                        // client identifier in the same call.
                                        subscribers.Add(subsData.InternalSubscriberIdentifier);
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // Runs even if the loop throws. It removes each failed client from this event
                    // type through the private Unsubscribe, which needs the lock that is still
                    // held here.
                    foreach (var clientId in failedSubscribers)
                    {
                        Unsubscribe(serverIdentifier, clientId, eventType);
                    }
                }
            }

            if (!subsFound)
            {
                string.Format("Will not publish event id [{0}] for server [{1}] in publisher [{2}] because subscribers for server is empty", eventType, serverIdentifier, publisherIdentifier);
            }
        }

        /// <summary>
        /// Delivers one event straight to the given subscriber without consulting the registry, so
        /// the subscriber need not be registered. If Notify throws, NotifySingleSubscriber has
        /// already told the owner, and the subscriber's subscription to this event type is removed.
        /// When no such subscription exists, the private Unsubscribe reports an UnSubscribe failure
        /// instead.
        /// </summary>
        public void PublishImp(Identifier serverIdentifier, ISubscriberBase subscriber, Object eventType, Object eventArguments)
        {
            if (serverIdentifier == null)
            {
                throw new ArgumentNullException("serverIdentifier");
            }
            if (subscriber == null)
            {
                throw new ArgumentNullException("subscriber");
            }

            var subsData = new SubscriberData(subscriber, subscriber.GetInternalSubscriberIdentifer(), subscriber.GetClientIdentifier());
            try
            {
                NotifySingleSubscriber(subsData, serverIdentifier, eventArguments, eventType);
            }
            catch (Exception)
            {
                lock (subscribersList)
                {
                    Unsubscribe(serverIdentifier, subsData.ClientIdentifier, eventType);
                }
            }
        }

        /// <summary>
        /// Calls the subscriber's Notify. On failure it reports a Notification failure, with the
        /// exception, to the server's owner and then rethrows, so both PublishImp overloads can
        /// drop the subscription.
        /// </summary>
        private void NotifySingleSubscriber(SubscriberData subsData, Identifier serverIdentifier, Object eventArguments, Object eventType)
        {
            if (subsData == null)
            {
                throw new ArgumentNullException("subsData");
            }
            if (serverIdentifier == null)
            {
                throw new ArgumentNullException("serverIdentifier");
            }
            try
            {
                subsData.Subscriber.Notify(eventType, eventArguments);
            }
            catch (Exception ex)
            {
                string msg = string.Format("Notification for event type [{0}] for subscriber [{1}] from publihser [{2}] has failed with exception [{3}]. Subscriber will not be notified again", 
                    eventType, subsData.ClientIdentifier, publisherIdentifier, ex);
                NotifyOwnersAboutNotificationFailures(serverIdentifier, msg, ex, subsData.ClientIdentifier, PublihserFailureType.Notification);
                throw;
            }            
        }

        /// <summary>
        /// The caller must hold the subscribersList lock, because the Remove indexes the registry
        /// directly after IsSubscribed has released its own nested lock. A missing entry becomes an
        /// UnSubscribe failure report instead of an exception.
        /// </summary>
        private void Unsubscribe(Identifier serverIdentifier, Identifier clientIdentifier, Object eventType)
        {
            if (IsSubscribed(serverIdentifier, clientIdentifier, eventType))
            {
                subscribersList[serverIdentifier][eventType].Remove(clientIdentifier);
            }
            else
            {
                string msg = string.Format("Cannot unsubscribe subscriber [{0}] from Server [{1}] with event type [{2}] in publisher [{3}]. Either Server doesn't exist or subscriber isn't registered to it", 
                    clientIdentifier, serverIdentifier, eventType, publisherIdentifier);
                NotifyOwnersAboutNotificationFailures(serverIdentifier, msg, null, clientIdentifier, PublihserFailureType.UnSubscribe);
            }
        }

        /// <summary>
        /// Looks up the server's owner under publisherOwnerList and calls the callback that matches
        /// failureType after that lock is released. Any exception is swallowed, including
        /// KeyNotFoundException when no owner is registered and anything thrown by the owner's
        /// callback, so reporting a failure cannot interrupt a subscribe, unsubscribe or publish.
        /// </summary>
        private void NotifyOwnersAboutNotificationFailures(Identifier serverIdentifier, string msg, Exception exception, Identifier clientIdentifer, PublihserFailureType failureType)
        {
            try
            {
                IPublisherOwner owner;
                lock (publisherOwnerList)
                {
                    owner = publisherOwnerList[serverIdentifier];
                }
                var args = new PublishSubscribeFailureEventArgs(msg, exception);

                if (failureType == PublihserFailureType.Notification)
                {
                    owner.OnNotificationFail(clientIdentifer, args);
                }
                else if (failureType== PublihserFailureType.Subscribe)
                {
                    owner.OnSubscriptionFail(clientIdentifer, args);
                }
                else if (failureType == PublihserFailureType.UnSubscribe)
                {
                    owner.OnUnsubscriptionFail(clientIdentifer, args);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Validates the arguments the same way SubscribeImp does and wraps them in a request;
        /// InternalSyncPublisher enqueues such requests instead of changing the registry on the
        /// calling thread. Being virtual, subclasses can return derived request types.
        /// </summary>
        protected virtual PublisherSubscribeRequest BuildSubscribeData(Identifier serverIdentifier, ISubscriberBase subscriber, Object eventType)
        {

            if (serverIdentifier == null)
            {
                throw new ArgumentNullException("serverIdentifier");
            }
            if (subscriber == null)
            {
                throw new ArgumentNullException("subscriber");
            }
            if (eventType == null)
            {
                throw new ArgumentNullException("eventType");
            }

            return new PublisherSubscribeRequest(serverIdentifier, subscriber, eventType);

        }

        /// <summary>
        /// Same validation as UnsubscribeImp, wrapped as an unsubscribe request.
        /// </summary>
        protected virtual PublisherUnsubscribeRequest BuildUnsubscribeData(Identifier serverIdentifier, ISubscriberBase subscriber, Object eventType)
        {

            if (serverIdentifier == null)
            {
                throw new ArgumentNullException("serverIdentifier");
            }
            if (subscriber == null)
            {
                throw new ArgumentNullException("subscriber");
            }
            if (eventType == null)
            {
                throw new ArgumentNullException("eventType");
            }


            return new PublisherUnsubscribeRequest(serverIdentifier, subscriber, eventType);
        }

        /// <summary>
        /// Request form of an unsubscribe-all for a single server.
        /// </summary>
        protected virtual PublisherUnsubscribeAllByIDRequest BuildUnsubscribeAllData(Identifier serverIdentifier)
        {

            if (serverIdentifier == null)
            {
                throw new ArgumentNullException("serverIdentifier");
            }

            return new PublisherUnsubscribeAllByIDRequest(serverIdentifier);
        }

        /// <summary>
        /// Request form of removing one subscriber from every event type of a server; only the
        /// server and subscriber are checked, since no event type is involved.
        /// </summary>
        protected virtual PublisherUnsubscribeAllByIDAndSubscriberRequest BuildUnsubscribeAllData(Identifier serverIdentifier, ISubscriberBase subscriber)
        {

            if (serverIdentifier == null)
            {
                throw new ArgumentNullException("serverIdentifier");
            }
            if (subscriber == null)
            {
                throw new ArgumentNullException("subscriber");
            }

            return new PublisherUnsubscribeAllByIDAndSubscriberRequest(serverIdentifier, subscriber);

        }
    }
}
