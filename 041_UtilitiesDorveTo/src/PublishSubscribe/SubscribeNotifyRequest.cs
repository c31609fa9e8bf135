/*
 * Asks the publisher to notify subscribers of an event. It carries the event type and its
 * arguments, both untyped and fixed in the constructor, and Accept passes it to the visitor.
 */
namespace Utilities.DorveTo.PublishSubscribe
{
    /// <summary>
    /// Message for notification request 
    /// </summary>
    internal class SubscribeNotifyRequest : SubscriberRequestBase
    {
        private readonly object eventType;
        private readonly object eventArgs;
        
        public SubscribeNotifyRequest(object eventType, object eventArgs)
        {
            this.eventType = eventType;
            this.eventArgs = eventArgs;
        }

        public object EventType 
        { 
            get
            { 
                return eventType; 
            }
        }

        public object EventArgs
        {
            get 
            { 
                return eventArgs; 
            }
        }

        public override void Accept(ISubscriberRequestVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
