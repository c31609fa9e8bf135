/*
 * Hands out publisher implementations. One synchronous and one asynchronous shared publisher are
 * built once in the static constructor with the default queue size and time-out, while private
 * publishers are built new on each request. Either way, the caller's identifier and owner are
 * registered on the result before it is returned.
 */
using System;

namespace Utilities.DorveTo.PublishSubscribe
{
	class InternalPublisherFactory
	{
		/// <summary>
		/// These two instances are returned for every Shared request of their notification type, so
		/// all callers asking for shared publishing use the same object and its subscriptions.
		/// </summary>
		private static readonly IPublisherInternal sharedSyncPublisher;
		private static readonly IPublisherInternal sharedASyncPublisher;
		
		private static readonly Identifier syncPublisherID;
		private static readonly Identifier aSyncPublisherID;

		static InternalPublisherFactory()
		{
			aSyncPublisherID = new Identifier("Shared InternalASyncPublisher");
			sharedASyncPublisher = new InternalASyncPublisher(aSyncPublisherID, PublishSubscribeQueueDefs.QUEUE_SIZE, PublishSubscribeQueueDefs.QUEUE_TIME_OUT);

			syncPublisherID = new Identifier("Shared InternalSyncPublisher");
			sharedSyncPublisher = new InternalSyncPublisher(syncPublisherID, PublishSubscribeQueueDefs.QUEUE_SIZE, PublishSubscribeQueueDefs.QUEUE_TIME_OUT);
		}

		public static Identifier SyncPublisherID
		{
			get { return syncPublisherID; }
		}

		public static Identifier ASyncPublisherID
		{
			get { return aSyncPublisherID; }
		}

		/// <summary> Get a shared publisher, no need to call addowner to subscriber 
		/// since default parameters are used for publisherQueueSize and publisherTimeOut. </summary>
		public static IPublisherInternal GetPublisher(NotificationType notificationType, Identifier publisherIdentifier, IPublisherOwner publisherOwner)
		{
			// Passing 0 and 0 does not fail here, because the Shared branch never reads the queue
			// size or time-out; only the private path checks them.
			return GetPublisher(notificationType, PublisherType.Shared, publisherIdentifier, publisherOwner, 0, 0);
		}

		public static IPublisherInternal GetPublisher(NotificationType notificationType, PublisherType publisherType, Identifier publisherIdentifier, IPublisherOwner publisherOwner, int publisherQueueSize, int publisherTimeOut)
		{
			if (publisherIdentifier == null) throw new ArgumentNullException("publisherIdentifier");

			IPublisherInternal iPublisherInternal;

			if (publisherType == PublisherType.Shared)
			{
				iPublisherInternal = GetSharedPublisher(notificationType);
			}
			else if (publisherType == PublisherType.Private)
			{
				iPublisherInternal = GetNewPrivateInstancePublisher(notificationType, publisherIdentifier, publisherQueueSize, publisherTimeOut);
			}
			else
			{
				throw new ArgumentException("Not supported PublisherTypeEnum");
			}

			// The owner is added for shared and private publishers alike, so a shared publisher
			// collects one owner per caller; Publisher.Dispose removes its own owner through
			// RemoveOwner when shared.
			iPublisherInternal.AddOwner(publisherIdentifier, publisherOwner);
			return iPublisherInternal;
		}

		private static IPublisherInternal GetNewPrivateInstancePublisher(NotificationType notificationType, Identifier publisherIdentifier, int publisherQueueSize, int publisherTimeOut)
		{
			if (publisherIdentifier == null) throw new ArgumentNullException("publisherIdentifier");
			// A queue size of 1 or a time-out of 0 throws here; the defaults of 1000 and 300000 ms
			// pass both checks.
			if (publisherQueueSize <= 1)
				throw new ArgumentException("publisherQueueSize must be greater than 1 in InternalASyncPublisher c'tor");
			if (publisherTimeOut <= 0)
				throw new ArgumentException("publisherTimeOut must be greater than 0 in InternalASyncPublisher c'tor");

			IPublisherInternal iPublisherInternal;
			// Only Synchronous and ASynchronous are accepted, here and in GetSharedPublisher; any
			// other value throws ArgumentException.
			switch (notificationType)
			{
				case NotificationType.ASynchronous:
					iPublisherInternal = new InternalASyncPublisher(publisherIdentifier, publisherQueueSize, publisherTimeOut);
					break;
				case NotificationType.Synchronous:
					iPublisherInternal = new InternalSyncPublisher(publisherIdentifier, publisherQueueSize, publisherTimeOut);
					break;
				default:
					throw new ArgumentException("Not Supported Publisher Type");
			}
			return iPublisherInternal;
		}

		private static IPublisherInternal GetSharedPublisher(NotificationType notificationType)
		{
			IPublisherInternal iPublisherInternal;
			switch (notificationType)
			{
				case NotificationType.Synchronous:
					iPublisherInternal = sharedSyncPublisher;
					break;
				case NotificationType.ASynchronous:
					iPublisherInternal = sharedASyncPublisher;
					break;
				default:
					throw new ArgumentException("Not Supported Publisher Type");
			}
			return iPublisherInternal;
		}
	}
}
