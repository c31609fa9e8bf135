/*
 * Common base for subscriber requests; each subclass hands itself to the visitor's matching Visit
 * overload.
 */
namespace Utilities.DorveTo.PublishSubscribe
{
    /// <summary>
    /// A private request from subscriber to publisher
    /// </summary>
    internal abstract class SubscriberRequestBase : ISubscriberRequest
    {
        public abstract void Accept(ISubscriberRequestVisitor visitor);
    }
}
