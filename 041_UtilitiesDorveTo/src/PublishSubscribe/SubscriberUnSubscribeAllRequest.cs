/*
 * A message with no fields that asks the publisher to remove all subscriptions; Accept hands it to
 * the visitor's matching overload.
 */
namespace Utilities.DorveTo.PublishSubscribe
{
    /// <summary>
    /// Represents an internal request to remove all subscriptions
    /// </summary>
    internal class SubscriberUnSubscribeAllRequest : SubscriberRequestBase
    {
        public override void Accept(ISubscriberRequestVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
