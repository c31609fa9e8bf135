using System;
using System.ServiceModel;

namespace Utilities.DorveTo.PublishSubscribe
{
	/// <summary>
	/// The callback handler for the subscriber doesn't have to be synchronized using finer locking than ServiceBehavior itself, and handling notifications on a separate thread can cause a timing window where exceptions are raised on the subscriber service.
	/// </summary>
	[CallbackBehavior(UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Multiple)]
	public class Subscriber<TEventType, ZEventArgs> : MarshalByRefObject, ISubscriber<TEventType, ZEventArgs>
	{
		/// <summary> C'TOR </summary>
		internal Subscriber(NotificationType notificationType, SubscriberType subscriberType, Identifier clientIdentifier, ISubscriberOwner subscriberOwner, int subscriberQueueSize, int subscriberTimeOut)
		{
			if (clientIdentifier == null) throw new ArgumentNullException("clientIdentifier");
			if (subscriberOwner == null) throw new ArgumentNullException("subscriberOwner");
			if (subscriberQueueSize <= 1)
				throw new ArgumentException("publisherQueueSize must be greater than 1 in InternalASyncPublisher c'tor");
			if (subscriberTimeOut <= 0)
				throw new ArgumentException("publisherTimeOut must be greater than 0 in InternalASyncPublisher c'tor");
			
			this.clientIdentifier = clientIdentifier;
			subscriberImp = InternalSubscriberFactory.GetSubscriber(notificationType, subscriberType, clientIdentifier, subscriberOwner, subscriberQueueSize, subscriberTimeOut);
			this.subscriberType = subscriberType;
		}

		/// <summary> The TEventTYpe should be a default KEY IN implementation. </summary>
		public const string DEFAULT_EVENT_TYPE = "DummyEventType_";

		private readonly Identifier clientIdentifier;
		private readonly ISubscriberInternal subscriberImp;
		private readonly SubscriberType subscriberType;
		#region interface implementation

		/// <summary> Inherited from ISubscriber. </summary>
		public virtual void Notify(object eventType, object eventArgs)
		{
			subscriberImp.Notify(eventType, eventArgs);
		}

		/// <summary> Inherited </summary>
		public string GetInternalSubscriberReport()
		{
			return subscriberImp.GetInternalSubscriberReport();
		}

		/// <summary> Inherited from ISubscriberBase </summary>
		public Identifier GetClientIdentifier()
		{
			return clientIdentifier;
		}

		/// <summary> Referring to the Subscriber implementation which can be
		/// a unique object per instance or a shared one. </summary>
		public Identifier GetInternalSubscriberIdentifer()
		{
			return subscriberImp.SubscriberIdentifier;
		}

		/// <summary> Inherited from ISubscriber </summary>
		public void Subscribe(TEventType eventType, SubscriberNotificationHandler<ZEventArgs> subscriberNotificationHandler)
		{
			Subscribe(eventType, subscriberNotificationHandler, null);
		}

		/// <summary> Inherited from intarface ISubscriber </summary>
		public void Subscribe(TEventType eventType, SubscriberNotificationHandler<ZEventArgs> subscriberNotificationHandler, IPublishSubscribFilter filter)
		{
			subscriberImp.Subscribe(clientIdentifier, subscriberNotificationHandler, filter, eventType);

		}
		public void Unsubscribe(TEventType eventType)
		{
			subscriberImp.Unsubscribe(clientIdentifier, eventType);
		}

		/// <summary> Inherited </summary>
		public void UnsubscribeAll()
		{
			subscriberImp.UnsubscribeAll(clientIdentifier);
		}

		/// <summary>
		/// Override in order to life forever
		/// </summary>
		/// <returns></returns>
		public override object InitializeLifetimeService()
		{
			return null;
		}
		#endregion

		/// <summary>
		///	For ISubscriber<string,ZEventArgs>
		/// </summary>
		public void Dispose()
		{
			if (subscriberType == SubscriberType.Private)
			{
				//If the subscriber is a private one  then I should dispose all i did
				subscriberImp.Dispose();
			}
			else
			{
				//If the subscriber is a shared one then unsubscribe all my events.
				UnsubscribeAll();
				//And remove my owner.
				subscriberImp.RemoveOwner(clientIdentifier);
			}
		}
	}
}
