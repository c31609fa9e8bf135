/*
 * Asks the publisher to remove one client's subscription to one event type; the pair is set in the
 * constructor, read through properties, and Accept dispatches the request to the visitor.
 */
using System.Text;

namespace Utilities.DorveTo.PublishSubscribe
{
    /// <summary>
    /// Asks the publisher to process an unsubscribe request
    /// </summary>
    internal class SubscriberUnSubscribeRequest : SubscriberRequestBase
    {
        /// <summary>
        /// Unlike in the subscribe request, these fields are protected and not readonly, so derived
        /// types can change them after construction.
        /// </summary>
        protected Identifier clientID;
        protected object eventType;

        public SubscriberUnSubscribeRequest(Identifier clientID, object eventType)
        {
            this.clientID = clientID;
            this.eventType = eventType;
        }

        public override string ToString()
        {
            StringBuilder toString = new StringBuilder(1024);
            toString.AppendFormat("Client id: [{0}", clientID);
            toString.AppendFormat("EventType: [{0}", eventType);
            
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

        public override void Accept(ISubscriberRequestVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
