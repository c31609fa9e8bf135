/*
 * Hands out the internal subscribers, the counterpart of InternalPublisherFactory: one shared
 * synchronous and one shared asynchronous subscriber, or a new private one per call. The owner is
 * added to the subscriber that is returned.
 */
using System;

namespace Utilities.DorveTo.PublishSubscribe
{
	class InternalSubscriberFactory
	{
		private static readonly ISubscriberInternal sharedSyncSubscriber;
		private static readonly ISubscriberInternal sharedASyncSubscriber;

		static InternalSubscriberFactory()
		{
			sharedASyncSubscriber = new InternalASyncSubscriber(new Identifier("Shared InternalASyncSubscriber"), PublishSubscribeQueueDefs.QUEUE_SIZE, PublishSubscribeQueueDefs.QUEUE_TIME_OUT);
			sharedSyncSubscriber = new InternalSyncSubscriber(new Identifier("Shared InternalSyncSubscriber"), PublishSubscribeQueueDefs.QUEUE_SIZE, PublishSubscribeQueueDefs.QUEUE_TIME_OUT);
		}

		public static ISubscriberInternal GetSubscriber(NotificationType notificationType, SubscriberType subscriberType, Identifier clientIdentifier, ISubscriberOwner subscriberOwner, int subscriberQueueSize, int subscriberTimeOut)
		{
			if (clientIdentifier == null) throw new ArgumentNullException("clientIdentifier");

			ISubscriberInternal subscriber;
			if (subscriberType == SubscriberType.Shared)
			{
				subscriber = notificationType == NotificationType.Synchronous ? sharedSyncSubscriber : sharedASyncSubscriber;
			}
			else if (subscriberType == SubscriberType.Private)
			{
				var subscriberID = new Identifier("Private subscriber of " + clientIdentifier);
				switch (notificationType)
				{
					case NotificationType.ASynchronous:
						subscriber = new InternalASyncSubscriber(subscriberID, subscriberQueueSize, subscriberTimeOut);
						break;
					case NotificationType.Synchronous:
						subscriber = new InternalSyncSubscriber(subscriberID, subscriberQueueSize, subscriberTimeOut);
						break;
					default:
						throw new ArgumentException("Not Supported Subscriber Type");
				}
			}
			else
			{
				throw new ArgumentException("Not supported SubscriberType");
			}

			subscriber.AddOwner(clientIdentifier, subscriberOwner);
			return subscriber;
		}
	}
}
