using System;

namespace Utilities.DorveTo.PublishSubscribe
{
	/// <summary> For tests only!
	/// Should be used when creating new AppDomain in order to test PublisherSubscriber business logic. </summary>
	class AppDomainTestWrapper<T, Z> : MarshalByRefObject
	{
		public IPublisher<T, Z> GetPublisher(NotificationType notificationType, PublisherType publisherType, string publisherIdentifier, IPublisherOwner publisherOwner)
		{
			return PublishSubscribeFactory<T, Z>.GetPublisher(notificationType, publisherType, publisherIdentifier, publisherOwner);
		}
		public ISubscriber<T, Z> GetSubscriber(NotificationType notificationType, SubscriberType subscriberType, string subscriberIdentifier, ISubscriberOwner subscriberOwner)
		{
			return PublishSubscribeFactory<T, Z>.GetSubscriber(notificationType, subscriberType, subscriberIdentifier, subscriberOwner);
		}
		/// <summary>
		/// Override in order to life forever
		/// </summary>
		/// <returns></returns>
		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
}
