/*
 * Runs each subscriber request on the subscriber that the visitor was built for, the counterpart
 * of PublisherRequestVisitor.
 */
namespace Utilities.DorveTo.PublishSubscribe
{
	class SubscriberRequestVisitor : ISubscriberRequestVisitor
	{
		private readonly ISubscriberInternal subscriber;

		public SubscriberRequestVisitor(ISubscriberInternal subscriber)
		{
			this.subscriber = subscriber;
		}

		public void Visit(SubscriberSubscribeRequest request)
		{
			subscriber.SubscribeImp(request.ClientID, request.SubscriberNotificationHandler, request.Filter, request.EventType);
		}

		public void Visit(SubscriberUnSubscribeRequest request)
		{
			subscriber.UnsubscribeImp(request.ClientID, request.EventType);
		}

		public void Visit(SubscriberUnSubscribeAllByClientIDRequest request)
		{
			subscriber.UnsubscribeAllImp(request.ClientID);
		}

		public void Visit(SubscriberUnSubscribeAllRequest request)
		{
			subscriber.UnsubscribeAllImp();
		}

		public void Visit(SubscribeNotifyRequest request)
		{
			subscriber.NotifyImp(request.EventType, request.EventArgs);
		}
	}
}
