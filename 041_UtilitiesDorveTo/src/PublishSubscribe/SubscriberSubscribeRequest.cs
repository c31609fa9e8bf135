/*
 * Carries what a publisher needs to register a subscription: the client identifier, the event
 * type, the delegate to call on notification and an optional filter. All four values are fixed in
 * the constructor and exposed through read-only properties, and Accept passes the request to the
 * visitor for processing.
 */
using System;
using System.Text;

namespace Utilities.DorveTo.PublishSubscribe
{
    /// <summary>
    /// Asks the publisher to process a subscribe request
    /// </summary>
    internal class SubscriberSubscribeRequest : SubscriberRequestBase
    {
        private readonly Identifier clientID;
        private readonly object eventType;
        private readonly Delegate subscriberNotificationHandler;
        private readonly IPublishSubscribFilter filter;

        public SubscriberSubscribeRequest(Identifier clientID, 
                                          Delegate subscriberNotificationHandler, 
                                          object eventType,
                                          IPublishSubscribFilter filter)
        {   
            this.clientID = clientID;
            this.subscriberNotificationHandler = subscriberNotificationHandler;
            this.eventType = eventType;
            this.filter = filter;
        }

        public override string ToString()
        {
            StringBuilder toString = new StringBuilder(1024);
            // Segments are appended with no separator, e.g. "Client id: [7]EventType:
            // [Saved]Filter: [True]", and the filter shows only whether one is set.
            toString.AppendFormat("Client id: [{0}]", clientID);
            toString.AppendFormat("EventType: [{0}]", eventType);
            toString.AppendFormat("Filter: [{0}]", filter != null);
            
            return toString.ToString();
        }

        public Identifier ClientID
        {
            get
            {
                return clientID;
            }
        }

        public object EventType
        {
            get
            {
                return eventType;
            }
        }

        public Delegate SubscriberNotificationHandler
        {
            get
            {
                return subscriberNotificationHandler;
            }
        }

        public IPublishSubscribFilter Filter
        {
            get
            {
                return filter;
            }
        }

        public override void Accept(ISubscriberRequestVisitor visitor)
        {
            // Because this is typed as SubscriberSubscribeRequest, overload resolution selects the
            // visitor's Visit overload for this exact type.
            visitor.Visit(this);
        }
    }
}
