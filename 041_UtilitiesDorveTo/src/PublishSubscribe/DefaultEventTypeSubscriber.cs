/*
 * Subscriber with string event types whose default event type is named after ZEventArgs, so a
 * publisher and a subscriber of the same argument type meet without naming an event.
 */
namespace Utilities.DorveTo.PublishSubscribe
{
	public class Subscriber<ZEventArgs> : Subscriber<string, ZEventArgs>, ISubscriber<ZEventArgs>
	{
		internal Subscriber(NotificationType notificationType, SubscriberType subscriberType, Identifier clientIdentifier, ISubscriberOwner subscriberOwner, int subscriberQueueSize, int subscriberTimeOut)
			: base(notificationType, subscriberType, clientIdentifier, subscriberOwner, subscriberQueueSize, subscriberTimeOut)
		{
		}

		public static string GetDefaultEventType()
		{
			return DEFAULT_EVENT_TYPE + typeof(ZEventArgs).FullName;
		}

		public void Subscribe(SubscriberNotificationHandler<ZEventArgs> subscriberNotificationHandler)
		{
			Subscribe(GetDefaultEventType(), subscriberNotificationHandler, null);
		}

		public void Subscribe(SubscriberNotificationHandler<ZEventArgs> subscriberNotificationHandler, IPublishSubscribFilter filter)
		{
			Subscribe(GetDefaultEventType(), subscriberNotificationHandler, filter);
		}

		public void Unsubscribe()
		{
			Unsubscribe(GetDefaultEventType());
		}
	}
}
