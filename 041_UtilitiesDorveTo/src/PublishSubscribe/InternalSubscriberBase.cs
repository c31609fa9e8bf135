/*
 * Keeps, for each subscriber instance, a table from event type to the clients registered for it,
 * each with a handler delegate and an optional filter, and delivers events to those clients.
 * Subclasses supply Subscribe, Unsubscribe, UnsubscribeAll, Notify and Dispose; they turn calls
 * into request objects through the Build methods, while the Imp methods make the actual table
 * changes and deliveries. Duplicate subscriptions, unknown unsubscriptions and throwing handlers
 * do not raise exceptions; they are reported to the owner registered for that client through
 * AddOwner. Each instance also sits in a static registry keyed by its identifier from construction
 * until DisposeImp. Code that needs both locks takes the handler table first and the owner table
 * second.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Utilities.DorveTo.PublishSubscribe
{
    /// <summary>
    /// Base class that implements the common logic of Synchronous and asynchronous internal subscribers
    /// </summary>
    internal abstract class InternalSubscriberBase : ISubscriberInternal
    {
        /// <summary>
        /// Key of this subscriber in the static registry, also printed in error messages and
        /// reports.
        /// </summary>
        protected Identifier subscriberIdentifier;
        /// <summary>
        /// Maps event type to (client id to ClientData), so a client has at most one entry per
        /// event type. An inner dictionary stays after its last client leaves; only the
        /// parameterless UnsubscribeAllImp removes them. The outer dictionary is also the lock
        /// object for every read or write of this table.
        /// </summary>
        protected Dictionary<object, Dictionary<Identifier, ClientData>> subscriberNotificationHandlerList;
        /// <summary>
        /// Maps each client id to the single owner that is told about that client's failures; the
        /// dictionary is also its own lock.
        /// </summary>
        private readonly Dictionary<Identifier, ISubscriberOwner> subscriberOwnerList;

        /// <summary>
        /// Process-wide registry of live subscribers, filled by the constructor and emptied entry
        /// by entry by DisposeImp; every access locks on the dictionary itself.
        /// </summary>
        private static readonly Dictionary<Identifier, ISubscriberInternal> subscriberList;

        /// <summary>
        /// Receives request objects through their Accept method; one is created per instance, bound
        /// to this subscriber.
        /// </summary>
        protected ISubscriberRequestVisitor subscriberRequestVisitor;

        /// <summary>
        /// Auxilary class that holds the client subscriber identifier, the client subscriber handle and the client subscriber filter
        /// Each client can has its own private client data
        /// </summary>
        protected class ClientData
        {
            /// <summary>
            /// Set once in the constructor and never changed, so changing a client's handler or
            /// filter means unsubscribing it and subscribing it again.
            /// </summary>
            private readonly Identifier clientID;
            private readonly Delegate subscriberNotificationHandler;
            private readonly IPublishSubscribFilter filter;

            /// <summary>
            /// No checks here: SubscribeImp has already rejected a null client id and a null
            /// handler, and a null filter means the client gets every event of its type.
            /// </summary>
            public ClientData(Identifier clientID, Delegate subscriberNotificationHandler, IPublishSubscribFilter filter)
            {
                this.clientID = clientID;
                this.subscriberNotificationHandler = subscriberNotificationHandler;
                this.filter = filter;
            }

            public Identifier ClientID
            {
                get
                {
                    return this.clientID;
                }
            }

            public Delegate SubscriberNotificationHandler
            {
                get
                {
                    return this.subscriberNotificationHandler;
                }
            }

            public IPublishSubscribFilter Filter
            {
                get
                {
                    return this.filter;
                }
            }
        }

        /// <summary>
        /// Joins the static registry last, after all instance tables exist. Dictionary.Add throws
        /// ArgumentException if a live subscriber already uses the same identifier, so an
        /// identifier can be reused only after DisposeImp has removed the earlier one.
        /// </summary>
        internal InternalSubscriberBase(Identifier subscriberIdentifier)
        {
            if (subscriberIdentifier == null)
            {
                throw new ArgumentNullException("subscriberIdentifier");
            }

            this.subscriberIdentifier = subscriberIdentifier;
            this.subscriberNotificationHandlerList = new Dictionary<object, Dictionary<Identifier, ClientData>>();
            this.subscriberOwnerList = new Dictionary<Identifier, ISubscriberOwner>();
            // The visitor receives a reference to this instance before the constructor has
            // finished.
            this.subscriberRequestVisitor = new SubscriberRequestVisitor(this);

            lock (subscriberList)
            {
                subscriberList.Add(this.subscriberIdentifier, this);
            }
        }

        /// <summary>
        /// Runs before any instance is built or any static member is used, so subscriberList is
        /// never null when locked.
        /// </summary>
        static InternalSubscriberBase()
        {
            subscriberList = new Dictionary<Identifier, ISubscriberInternal>();
        }

        /// <summary>
        /// Holds the registry lock for the whole walk, so subscribers cannot join or leave during
        /// the report. Each subscriber appends its own section through GetInternalSubscriberReport,
        /// which also takes that subscriber's table lock. For example, two live subscribers give a
        /// count line of 2 followed by two sections.
        /// </summary>
        public static string GetInternalSubscriberListReport()
        {
            StringBuilder report = new StringBuilder(2000);
            report.AppendLine("Internal Subscriber list details");
            report.AppendLine("--------------------------------");

            lock (subscriberList)
            {
                report.AppendFormat("Total number of Internal subscriber is {0}\n", subscriberList.Keys.Count);
                foreach (ISubscriberInternal subscriber in subscriberList.Values)
                {
                    report.Append(subscriber.GetInternalSubscriberReport());
                }
            }

            return report.ToString();
        }

        /// <summary>
        /// Create a subscription request to subscriber of type P
        /// </summary>
        public virtual void SubscribeImp(Identifier clientID, Delegate subscriberNotificationHandler, IPublishSubscribFilter filter, object eventType)
        {
            // A null client id, handler or event type throws; a null filter is allowed.
            if (clientID == null)
            {
                throw new ArgumentNullException("clientID");
            }

            if (subscriberNotificationHandler == null)
            {
                throw new ArgumentNullException("subscriberNotificationHandler");
            }

            if (eventType == null)
            {
                throw new ArgumentNullException("eventType");
            }

            string errorMsg;
            lock (this.subscriberNotificationHandlerList)
            {
                // The client dictionary for an event type is created on its first subscription and
                // kept afterwards.
                if (!this.subscriberNotificationHandlerList.ContainsKey(eventType))
                {
                    this.subscriberNotificationHandlerList.Add(eventType, new Dictionary<Identifier, ClientData>());
                }

                // A second subscription of the same client to the same event type keeps the first
                // handler and filter and does not throw; the owner gets OnSubscriptionFail
                // instead. That callback runs while the handler table is still locked.
                if (this.subscriberNotificationHandlerList[eventType].ContainsKey(clientID))
                {
                    errorMsg = "Cannot register the same client [" + clientID + "] twice to the same event type [" + eventType + "]";
                    this.NotifyOwnersAboutNotificationFailures(clientID, errorMsg, null, SubscriberFailureType.Subscribe);
                }
                else
                {
                    this.subscriberNotificationHandlerList[eventType].Add(clientID, new ClientData(clientID, subscriberNotificationHandler, filter));
                }
            }
        }

        /// <summary>
        /// Removes one client from one event type. An unknown event type and an unknown client both
        /// end in the owner's OnUnsubscriptionFail instead of an exception, and that report is made
        /// after the table lock is released.
        /// </summary>
        public virtual void UnsubscribeImp(Identifier clientID, object eventType)
        {
            if (clientID == null)
            {
                throw new ArgumentNullException("clientID");
            }

            if (eventType == null)
            {
                throw new ArgumentNullException("eventType");
            }

            bool wasRemoved = false;
            lock (this.subscriberNotificationHandlerList)
            {
                if (this.subscriberNotificationHandlerList.ContainsKey(eventType))
                {
                    //if the id does not exist in the list - this will do nothing (no error)
                    wasRemoved = this.subscriberNotificationHandlerList[eventType].Remove(clientID);
                }
            }

            if (!wasRemoved)
            {
                string errorMsg = "Client with ID [" + clientID + "] was NOT removed from registering to event type [" + eventType + "]" + 
                                  " of Subscriber [" + this.subscriberIdentifier + "] since it was not registered to it";
                this.NotifyOwnersAboutNotificationFailures(clientID, errorMsg, null, SubscriberFailureType.UnSubscribe);
            }
            return;
        }

        /// <summary>
        /// Removes the client from every event type it is registered for. Event types where it was
        /// absent are skipped without any owner report, and the client dictionaries it leaves empty
        /// are kept.
        /// </summary>
        public virtual void UnsubscribeAllImp(Identifier clientID)
        {
            if (clientID == null)
            {
                throw new ArgumentNullException("clientID");
            }

            lock (this.subscriberNotificationHandlerList)
            {
                foreach (Dictionary<Identifier, ClientData> clientsList in this.subscriberNotificationHandlerList.Values)
                {
                    clientsList.Remove(clientID);
                }
            }
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the client already has an owner, so call
        /// RemoveOwner before replacing one.
        /// </summary>
        public void AddOwner(Identifier clientIdentifier, ISubscriberOwner subscriberOwner)
        {
            if (clientIdentifier == null)
            {
                throw new ArgumentNullException("clientIdentifier");
            }

            if (subscriberOwner == null)
            {
                throw new ArgumentNullException("subscriberOwner");
            }

            lock (this.subscriberOwnerList)
            {
                this.subscriberOwnerList.Add(clientIdentifier, subscriberOwner);
            }
        }

        /// <summary>
        /// Does nothing for a client that has no owner.
        /// </summary>
        public void RemoveOwner(Identifier clientIdentifier)
        {
            if (clientIdentifier == null)
            {
                throw new ArgumentNullException("clientIdentifier");
            }

            lock (this.subscriberOwnerList)
            {
                if (this.subscriberOwnerList.ContainsKey(clientIdentifier))
                {
                    this.subscriberOwnerList.Remove(clientIdentifier);
                }
            }
        }

        /// <summary>
        /// This is a destructive method: it will empty the entire list
        /// </summary>
        public virtual void UnsubscribeAllImp()
        {
            // Owners are kept here, whereas DisposeImp clears them as well.
            lock (this.subscriberNotificationHandlerList)
            {
                this.subscriberNotificationHandlerList.Clear();
            }
        }

        /// <summary>
        /// Lists every event type with its client count, including types whose client dictionary is
        /// now empty, and then each client id with a note on its filter. The table lock is held for
        /// the whole walk.
        /// </summary>
        public string GetInternalSubscriberReport()
        {
            StringBuilder report = new StringBuilder();

            lock (this.subscriberNotificationHandlerList)
            {
                report.AppendLine("Internal Subscriber info");
                report.AppendLine("------------------------");
                report.AppendFormat("Internal Subscriber Identifier: [{0}]\n", this.subscriberIdentifier);
                report.AppendFormat("This subscriber is registered to [{0}] event types.\n", this.subscriberNotificationHandlerList.Count);

                foreach (KeyValuePair<object, Dictionary<Identifier, ClientData>> subscriber in this.subscriberNotificationHandlerList)
                {
                    report.AppendFormat("Subscriber to event type [{0}] have [{1}] clients\n", subscriber.Key, subscriber.Value.Count);

                    if (subscriber.Value.Count > 0)
                    {
                        report.AppendFormat("Subscriber to event type [{0}] clients are:\n", subscriber.Key);

                        foreach (KeyValuePair<Identifier, ClientData> client in subscriber.Value)
                        {
                            report.AppendFormat("Client id: [{0}] has {1} filter\n", client.Key, client.Value.Filter == null ? "no" : string.Empty);
                        }
                    }
                }
            }

            return report.ToString();
        }

        public Identifier GetClientIdentifier()
        {
            throw new NotImplementedException("This method shoud not be impelemented. We should not get here in the code");
        }

        public Identifier GetInternalSubscriberIdentifer()
        {
            throw new NotImplementedException("We should not get here");
        }

        /// <summary>
        /// Notify all the client subcribers about a specific event.
        /// If a client cause exception in the notification handler, it will be removed from the notification list so that it will not notified in the future
        /// </summary>
        public virtual void NotifyImp(object eventType, object eventArguments)
        {
            if (eventType == null)
            {
                throw new ArgumentNullException("eventType");
            }

            // Clients whose handler threw are collected here and removed only after the loop.
            // Removing them from clientSubscribersRegistry while its Keys are being enumerated
            // would make the enumerator throw InvalidOperationException.
            List<Identifier> faultIdentifierList = new List<Identifier>();
            lock (this.subscriberNotificationHandlerList)
            {
                try
                {
                    // An event type that nobody subscribed to is a silent no-op.
                    if (this.subscriberNotificationHandlerList.ContainsKey(eventType))
                    {
                        Dictionary<Identifier, ClientData> clientSubscribersRegistry = this.subscriberNotificationHandlerList[eventType];

                        foreach (Identifier clientIdentifier in clientSubscribersRegistry.Keys)
                        {
                            Delegate subscriberHandler = clientSubscribersRegistry[clientIdentifier].SubscriberNotificationHandler;
                            IPublishSubscribFilter filter = clientSubscribersRegistry[clientIdentifier].Filter;
                            bool passFilter = true;
                            // A null filter passes every event. A throwing filter is outside the
                            // inner try, so its exception leaves NotifyImp after the finally
                            // block, and the remaining clients for this event are not notified.
                            if (filter != null && !filter.PassFilter(eventArguments))
                            {
                                passFilter = false;
                            }

                            if (passFilter)
                            {
                                try
                                {
                                    // The handler is called by reflection with eventArguments as
                                    // its only argument, so it must take exactly one parameter of
                                    // a compatible type. An exception it throws arrives wrapped in
                                    // TargetInvocationException. All of this runs under the table
                                    // lock, so the Imp methods and reports on this instance wait
                                    // until the handler returns.
                                    subscriberHandler.Method.Invoke(subscriberHandler.Target, new object[] { eventArguments});
                                }
                                catch (Exception exception)
                                {
                                    string errorMsg = "Notification for event type [" + eventType + "] for client [" 
                                                    + clientIdentifier + "] from subscriber [" + this.subscriberIdentifier 
                                                    + "] has failed with exception [" + exception + "]. Client will not be notified again";

                                    // The owner learns of the failure at once, one report for each
                                    // failed call.
                                    this.NotifyOwnersAboutNotificationFailures(clientIdentifier, errorMsg, exception, SubscriberFailureType.Notification);
                                    faultIdentifierList.Add(clientIdentifier);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // Runs even if a filter threw, so clients already known to have failed are
                    // still removed. Removal goes through the abstract Unsubscribe, so the
                    // subclass decides when it takes effect. Example: clients A, B and C are on
                    // event X and B's handler throws; A and C are still called, B's owner gets
                    // OnNotificationFail, and B is then unsubscribed from X only.
                    foreach (Identifier faultIdentifier in faultIdentifierList)
                    {
                        this.Unsubscribe(faultIdentifier, eventType);
                    }
                }
            }
        }

        /// <summary>
        /// Get the identifier of this subscriber. Since this is a unique identifer there is no need to compare the owner as well
        /// </summary>
        public Identifier SubscriberIdentifier
        {
            get
            {
                return this.subscriberIdentifier;
            }
        }

        /// <summary>
        /// Clears subscriptions through the abstract UnsubscribeAll, then the owners, then leaves
        /// the static registry so the identifier can be reused. The owner table is locked inside
        /// the handler-table lock, the same order NotifyImp uses when it reports failures; keep
        /// that order in any code that takes both locks.
        /// </summary>
        public virtual void DisposeImp()
        {
            lock (this.subscriberNotificationHandlerList)
            {
                this.UnsubscribeAll();
                lock (this.subscriberOwnerList)
                {
                    this.subscriberOwnerList.Clear();
                }
            }

            lock (subscriberList)
            {
                subscriberList.Remove(this.subscriberIdentifier);
            }
        }

        /// <summary>
        /// check if the filter has DataContractAttribute attribute defined on it
        /// </summary>
        /// <param name="filter"></param>
        /// <returns>true if the attribute exist, false otherwise</returns>
        private bool CheckIfFilterIsSerializable(IPublishSubscribFilter filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }

            // check if the DataContract attribute is defined on the filter object which is a mendatory attribute
            // if this attribute is not defined the serialization will fail
            if (filter.GetType().IsSerializable)
            {
                return true;
            }

            // GetCustomAttributes(false) reads only the filter's own class, so a DataContract
            // attribute declared on a base class is not found.
            object[] attributes = filter.GetType().GetCustomAttributes(false);
            foreach (object att in attributes)
            {
                if (att is System.Runtime.Serialization.DataContractAttribute)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Selects which owner callback NotifyOwnersAboutNotificationFailures invokes.
        /// </summary>
        private enum SubscriberFailureType 
        {
            Notification,
            Subscribe,
            UnSubscribe,
        }

        /// <summary>
        /// tell the subscriber owners which of their clients has registration problems
        /// </summary>
        private void NotifyOwnersAboutNotificationFailures(Identifier clientID, string msg, Exception exception, SubscriberFailureType failureType)
        {
            // If the client has no owner, the dictionary indexer throws KeyNotFoundException and
            // the empty catch swallows it, so the failure goes unreported. An exception thrown by
            // the owner's own callback is swallowed in the same way.
            try
            {
                ISubscriberOwner subscriberOwner;
                lock (this.subscriberOwnerList)
                {
                    // Only the lookup is done under the owner lock; the callback runs outside it.
                    subscriberOwner = this.subscriberOwnerList[clientID];
                }
                PublishSubscribeFailureEventArgs eventArgs = new PublishSubscribeFailureEventArgs(msg, exception);

                if (failureType == SubscriberFailureType.Notification)
                {
                    subscriberOwner.OnNotificationFail(clientID, eventArgs);
                }
                else if (failureType == SubscriberFailureType.Subscribe)
                {
                    subscriberOwner.OnSubscriptionFail(clientID, eventArgs);
                }
                else if (failureType == SubscriberFailureType.UnSubscribe)
                {
                    subscriberOwner.OnUnsubscriptionFail(clientID, eventArgs);
                }
            }
            catch (Exception)
            {
                // this protects from cases in which a client is deleted for example and the map this[clientID] will fail
            }
        }

        /// <summary>
        /// Checks a subscription and packs it into a request object without touching the table; the
        /// subclass passes that object on. A non-null filter must pass CheckIfFilterIsSerializable,
        /// or a plain Exception is thrown to the caller right away, unlike the owner-reported
        /// failures of SubscribeImp.
        /// </summary>
        protected virtual SubscriberSubscribeRequest BuildSubscribeData(Identifier clientID, Delegate subscriberNotificationHandler, IPublishSubscribFilter filter, object eventType)
        {
            if (clientID == null)
            {
                throw new ArgumentNullException("clientID");
            }

            if (subscriberNotificationHandler == null)
            {
                throw new ArgumentNullException("subscriberNotificationHandler");
            }

            if (eventType == null)
            {
                throw new ArgumentNullException("eventType");
            }

            if (filter != null && !CheckIfFilterIsSerializable(filter))
            {
                string errorMessage = "Cannot register client [" + clientID + "] to event type [" + eventType + "]" +
                                      " because its filter is not" +
                                      " decorated with" + " DataContract";

                throw new Exception(errorMessage);
            }

            return new SubscriberSubscribeRequest(clientID, subscriberNotificationHandler, eventType, filter);

        }

        /// <summary>
        /// Uses the same null checks as UnsubscribeImp, but they throw at call time, before any
        /// request exists.
        /// </summary>
        protected virtual SubscriberUnSubscribeRequest BuildUnsubscribeData(Identifier clientID, object eventType)
        {
            if (clientID == null)
            {
                throw new ArgumentNullException("clientID");
            }

            if (eventType == null)
            {
                throw new ArgumentNullException("eventType");
            }

            return new SubscriberUnSubscribeRequest(clientID, eventType);
        }

        /// <summary>
        /// Rejects a null client id before building the request that removes the client from every
        /// event type.
        /// </summary>
        protected virtual SubscriberUnSubscribeAllByClientIDRequest BuildUnsubscribeAll(Identifier clientID)
        {
            if (clientID == null)
            {
                throw new ArgumentNullException("clientID");
            }

            return new SubscriberUnSubscribeAllByClientIDRequest(clientID);
        }
        

        #region IDisposable Members

        public abstract void Dispose();

        #endregion

        #region ISubscriber Members

        /// <summary>
        /// Each concrete subscriber decides how these calls reach the Imp methods, either directly
        /// or through request objects.
        /// </summary>
        public abstract void Subscribe(Identifier clientID, Delegate subscriberNotificationHandler, IPublishSubscribFilter filter, object eventType);

        public abstract void Unsubscribe(Identifier clientID, object eventType);

        public abstract void UnsubscribeAll(Identifier clientID);

        public abstract void UnsubscribeAll();

        #endregion

        #region IPublishSubscribe Members

        public abstract void Notify(object eventType, object eventArgs);

        #endregion
    }
}
