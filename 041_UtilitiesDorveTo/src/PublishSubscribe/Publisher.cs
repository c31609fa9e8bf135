using System;
using System.ServiceModel;

namespace Utilities.DorveTo.PublishSubscribe
{
	public class Publisher<TEventType, ZEventArgs> : MarshalByRefObject, IPublisher<TEventType, ZEventArgs>, IServicePublisher<TEventType, ZEventArgs>
	{
		/// <summary> C'TOR </summary>
		internal Publisher(NotificationType notificationType, PublisherType publisherType, Identifier serverIdentifier, IPublisherOwner publisherOwner, int publisherQueueSize, int publisherTimeOut)
		{
			if (serverIdentifier == null) throw new ArgumentNullException("serverIdentifier");
			if (publisherOwner == null) throw new ArgumentNullException("publisherOwner");

			this.serverIdentifier = serverIdentifier;
			publisherImp = InternalPublisherFactory.GetPublisher(notificationType, publisherType, this.serverIdentifier, publisherOwner, publisherQueueSize, publisherTimeOut);
			this.publisherType = publisherType;
		}
		private readonly Identifier serverIdentifier;
		private readonly IPublisherInternal publisherImp;
		private readonly PublisherType publisherType;

		/// <summary> Specific EventTYpe of all subscribers will be attached to this publisher </summary>
		public void Subscribe(ISubscriber<TEventType, ZEventArgs> subscriber, TEventType eventType)
		{
			publisherImp.Subscribe(serverIdentifier, subscriber, eventType);
		}

		/// <summary> Unsubscribe a specific evnetType </summary>
		public void Unsubscribe(ISubscriber<TEventType, ZEventArgs> subscriber, TEventType eventType)
		{
			publisherImp.Unsubscribe(serverIdentifier, subscriber, eventType);
		}

		/// <summary> Unsubscribe all that was                                                                                  subscribe.</summary>
		public void UnsubscribeAll()
		{
			publisherImp.UnsubscribeAll(serverIdentifier);
		}

		/// <summary> Unsubscribe all subscribers for this subscriber </summary>
		public void Unsubscribe(ISubscriber<TEventType, ZEventArgs> subscriber)
		{
			publisherImp.UnsubscribeAll(serverIdentifier, subscriber);
		}

		public void Publish(TEventType eventType, ZEventArgs eventArguments)
		{
			publisherImp.Publish(serverIdentifier, eventType, eventArguments);
		}

		public void Publish(ISubscriber<TEventType, ZEventArgs> subscriber, TEventType eventType, ZEventArgs eventArguments)
		{
			publisherImp.Publish(serverIdentifier, subscriber, eventType, eventArguments);
		}

		/// <summary>
		/// Returns the number of subscribers in the publisher
		/// </summary>
		/// <returns></returns>
		public int GetNumberOfSubscribers()
		{
			return publisherImp.GetNumberOfSubscribers(serverIdentifier);
		}

		/// <summary>
		/// Inherited 
		/// </summary>
		public string GetInternalPublisherReport()
		{
			return publisherImp.GetInternalPublisherReport();
		}

		public bool IsSubscribed(ISubscriber<TEventType, ZEventArgs> subscriber, TEventType eventType)
		{
			return publisherImp.IsSubscribed(serverIdentifier, subscriber.GetClientIdentifier(), eventType);
		}

		/// <summary> Special implementation if the subscriber is a behavior service subscribe using the eventType only</summary>
		public void Subscribe(TEventType eventType)
		{
			var callbackChannel = OperationContext.Current.GetCallbackChannel<ISubscriber<TEventType, ZEventArgs>>();
			Subscribe(callbackChannel, eventType);
		}

		/// <summary> Special implementation if the subscriber is behavior service</summary>
		public void Unsubscribe(TEventType eventType)
		{
			var callbackChannel = OperationContext.Current.GetCallbackChannel<ISubscriber<TEventType, ZEventArgs>>();
			Unsubscribe(callbackChannel, eventType);
		}

		/// <summary> Special implementation if the subscriber is behavior service</summary>
		public void Unsubscribe()
		{
			var callbackChannel = OperationContext.Current.GetCallbackChannel<ISubscriber<TEventType, ZEventArgs>>();
			Unsubscribe(callbackChannel);
		}

		public bool IsSubscribed(TEventType eventType)
		{
			var callbackChannel = OperationContext.Current.GetCallbackChannel<ISubscriber<TEventType, ZEventArgs>>();
			return IsSubscribed(callbackChannel, eventType);
		}

		/// <summary>
		///	When using using the publisher, there is no need to dispose it.
		///	Unless you declare the publisher inside the using scope and use it as shared (factory related).
		///	in that case you should dispose it.
		/// </summary>
		public void Dispose()
		{
			if (publisherType == PublisherType.Private)
			{
				//If the publisher is a private one  then I should dispose all i did 
				publisherImp.Dispose();
			}
			else
			{
				//If the publisher is a shared one then unsubscribe all my subscribers.
				UnsubscribeAll();
				//And remove my owner.
				publisherImp.RemoveOwner(serverIdentifier);
			}
		}
	}

	public class Publisher<ZEventArgs> : Publisher<string, ZEventArgs>, IPublisher<ZEventArgs>, IServicePublisher<ZEventArgs>
	{
		/// <summary> temp </summary>
		public Publisher(NotificationType notificationType, PublisherType publisherType, Identifier serverIdentifier, IPublisherOwner publisherOwner, int publisherQueueSize, int publisherTimeOut)
			: base(notificationType, publisherType, serverIdentifier, publisherOwner, publisherQueueSize, publisherTimeOut)
		{
		}

		/// <summary> See IPublisher interface </summary>
		public void Subscribe(ISubscriber<ZEventArgs> subscriber)
		{
			Subscribe(subscriber, Subscriber<ZEventArgs>.GetDefaultEventType()); // Default event type is used
		}

		/// <summary> See IPublisher interface </summary>
		public void Unsubscribe(ISubscriber<ZEventArgs> subscriber)
		{
			Unsubscribe(subscriber, Subscriber<ZEventArgs>.GetDefaultEventType()); // Default event type is used
		}

		/// <summary> See IPublisher interface </summary>
		public bool IsSubscribed(ISubscriber<ZEventArgs> subscriber)
		{
			return IsSubscribed(subscriber, Subscriber<ZEventArgs>.GetDefaultEventType()); // Default event type is used
		}

		/// <summary> See IPublisher interface </summary>
		public void Publish(ZEventArgs eventArguments)
		{
			Publish(Subscriber<ZEventArgs>.GetDefaultEventType(), eventArguments); // Default event type is used
		}

		/// <summary> see interface for documentation </summary>
		public void Publish(ISubscriber<ZEventArgs> subscriber, ZEventArgs eventArguments)
		{
			Publish(subscriber, Subscriber<ZEventArgs>.GetDefaultEventType(), eventArguments); // Default event type is used
		}

		///<summary>
		/// Special implementation if the subscriber is a behavior service subscribe using the eventType only
		///</summary>
		public void Subscribe()
		{
			Subscribe(Subscriber<ZEventArgs>.GetDefaultEventType());
		}

		///<summary>
		/// Special implementation if the subscriber is behavior service
		///</summary>
		public bool IsSubscribed()
		{
			return IsSubscribed(Subscriber<ZEventArgs>.GetDefaultEventType());
		}
	}
}
