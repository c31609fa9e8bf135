/*
 * Request objects for the subscriber side, one per ISubscriberRequestVisitor overload. Each stores
 * its arguments in private fields set only by the constructor and exposes them read-only. In
 * Accept it hands itself to the visitor, where overload resolution on the class picks which Visit
 * runs.
 */
using System;

namespace Utilities.DorveTo.PublishSubscribe
{
	/// <summary>
	/// Bundles everything needed to register a handler: the client Identifier, the subscriber, the
	/// notification delegate, the publisher, an optional filter and the event type. These are the
	/// arguments of ISubscriberInternal.Subscribe plus the subscriber and the publisher.
	/// </summary>
	internal class SubscriberSubscribeRequest:ISubscriberRequest
	{
        private ISubscriberBase m_SubscriberClient;
        private Identifier m_clientID;
		private Delegate m_Notification;
		private IPublisherInternal m_publisher;
        private IPublishSubscribFilter m_filter;
        private object _eventType;

		private SubscriberSubscribeRequest(){}

        internal SubscriberSubscribeRequest(Identifier clientID, ISubscriberBase client, Delegate notification, IPublisherInternal publisher, IPublishSubscribFilter filter, object eventType)
		{
            m_clientID = clientID;
			m_SubscriberClient = client;
			m_Notification = notification;
			m_publisher = publisher;
            m_filter = filter;
            _eventType = eventType;
		}

		public ISubscriberBase SubscriberClient
		{
			get{ return m_SubscriberClient;}
		}

		public Delegate Notification
		{
			get{ return m_Notification;}
		}
		public IPublisherInternal Publisher
		{
			get{ return m_publisher;}
		}

        public Identifier ClientID
        {
            get { return m_clientID; }
        }

        public IPublishSubscribFilter Filter
        {
            get { return m_filter; }
        }

        public object EventType
        {
            get { return _eventType; }
        }

		#region ISubscriberRequest Members

		public void Accept(ISubscriberRequestVisitor visitor)
		{
			visitor.Visit(this);
		}

		#endregion
	}

	/// <summary>
	/// Removes one client's subscription to one event type at the given publisher; it needs only
	/// the client Identifier, not a subscriber object.
	/// </summary>
	internal class SubscriberUnSubscribeRequest:ISubscriberRequest
	{
        private Identifier m_clientID;
        private IPublisherInternal m_publisher;
        private object _eventType;

		private SubscriberUnSubscribeRequest(){}

		public SubscriberUnSubscribeRequest(Identifier clientID, IPublisherInternal publisher, object eventType)
		{
            m_clientID = clientID; 
			m_publisher = publisher;
            _eventType = eventType;
		}

		public IPublisherInternal Publisher
		{
			get{ return m_publisher; }
		}

        public Identifier ClientID
        {
            get { return m_clientID; }
        }

        public object EventType
        {
            get { return _eventType; }
        }

		#region ISubscriberRequest Members

		public void Accept(ISubscriberRequestVisitor visitor) 
		{
			visitor.Visit(this);
		}

		#endregion
	}

	/// <summary>
	/// Holds only a client Identifier, matching UnsubscribeAll(clientID) on ISubscriberInternal.
	/// </summary>
	internal class SubscriberUnSubscribeAllByClientIDRequest:ISubscriberRequest
	{
        private Identifier m_clientID;

		private SubscriberUnSubscribeAllByClientIDRequest(){}
        public SubscriberUnSubscribeAllByClientIDRequest(Identifier clientID)
		{
            m_clientID = clientID; 
		}

        public Identifier ClientID
        {
            get { return m_clientID; }
        }

		#region ISubscriberRequest Members

		public void Accept(ISubscriberRequestVisitor visitor) 
        {
			visitor.Visit(this);
		}

		#endregion
	}

    /// <summary>
    /// Carries no data and has the default public constructor; the request type alone selects
    /// Visit(SubscriberUnSubscribeAllRequest).
    /// </summary>
    internal class SubscriberUnSubscribeAllRequest : ISubscriberRequest
    {
        #region ISubscriberRequest Members

        public void Accept(ISubscriberRequestVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }

    /// <summary>
    /// Delivers one notification to a subscriber. It holds no publisher or client Identifier, only
    /// the event type, the arguments and the target, which the constructor takes in that order.
    /// </summary>
    internal class SubscribeNotifyRequest : ISubscriberRequest
    {
        private ISubscriberBase m_subscriber;
        private object _eventType, m_notificationArgs;

        private SubscribeNotifyRequest() { }
        public SubscribeNotifyRequest(object EventType, object notificationArgs, ISubscriberBase subscriber)
        {
            _eventType = EventType;
            m_notificationArgs = notificationArgs;
            m_subscriber = subscriber;
        }

        public object EventType
        {
            get { return _eventType; }
        }

        public object NotificationArgs { get { return m_notificationArgs; } }

        public ISubscriberBase Subscriber
        {
            get { return m_subscriber; }
        }
        #region ISubscriberRequest Members

        public void Accept(ISubscriberRequestVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }
}
