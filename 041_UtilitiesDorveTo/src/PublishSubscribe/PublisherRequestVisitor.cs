/*
 * Turns each queued publisher request into a direct call on the wrapped publisher, passing the
 * request's fields as arguments to the matching Imp method.
 */
namespace Utilities.DorveTo.PublishSubscribe
{
	class PublisherRequestVisitor : IPublisherRequestVisitor
	{
		private readonly IPublisherInternal publisher;

		public PublisherRequestVisitor(IPublisherInternal publisher)
		{
			this.publisher = publisher;
		}

		public void Visit(PublisherSubscribeRequest request)
		{
			publisher.SubscribeImp(request.ServerID, request.Subscriber, request.EventType);
		}

		public void Visit(PublisherUnsubscribeRequest request)
		{
			publisher.UnsubscribeImp(request.ServerID, request.Subscriber, request.EventType);
		}

		public void Visit(PublisherUnsubscribeAllByIDRequest request)
		{
			publisher.UnsubscribeAllImp(request.ServerIdentifier);
		}

		public void Visit(PublisherUnsubscribeAllByIDAndSubscriberRequest request)
		{
			publisher.UnsubscribeAllImp(request.ServerIdentifier, request.Subscriber);
		}
		/// <summary>
		/// This request carries no identifier or subscriber, so the call takes no arguments.
		/// </summary>
		public void Visit(PublisherUnsubscribeAllRequest request)
		{
			publisher.UnsubscribeAllImp();
		}

		public void Visit(PublisherMultipleNotifyRequest request)
		{
			publisher.PublishImp(request.ServerIdentifier, request.EventType, request.EventArgs);
		}

		/// <summary>
		/// Unlike the multiple-notify case, the request's subscriber is passed on, so only that
		/// subscriber is targeted.
		/// </summary>
		public void Visit(PublisherSingleNotifyRequest request)
		{
			publisher.PublishImp(request.ServerIdentifier, request.Subscriber, request.EventType, request.EventArgs);
		}
	}
}
