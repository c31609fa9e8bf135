/*
 * Request objects for the publisher side, one class per IPublisherRequestVisitor overload. Each
 * holds the target IPublisherInternal, the server Identifier and whatever else its operation
 * needs, and exposes them through read-only properties. In Accept it calls visitor.Visit(this),
 * where overload resolution on the compile-time type picks the matching Visit. Fields are set only
 * in the constructor, so a request cannot change once built; reference arguments are held as the
 * same objects.
 */
namespace Utilities.DorveTo.PublishSubscribe
{
    /// <summary>
    /// Carries one subscriber's subscription to one event type; because the event type is object,
    /// any type passes here.
    /// </summary>
    internal class PublisherSubscribeRequest: IPublisherRequest
    {
        private IPublisherInternal m_publisher;
        private ISubscriberBase m_subscriber;
        private Identifier m_serverIdentifier;
        private object _eventType;

        /// <summary>
        /// The private parameterless constructor stops other code from building a request with no
        /// data; the two notify request classes have no such constructor.
        /// </summary>
        private PublisherSubscribeRequest() {}
        public PublisherSubscribeRequest(Identifier serverIdentifier, IPublisherInternal publisher, ISubscriberBase subscriber, object eventType)
        {
            m_publisher = publisher;
            m_subscriber = subscriber;
            m_serverIdentifier = serverIdentifier;
            _eventType = eventType;
        }

        public ISubscriberBase Subscriber
        {
            get { return m_subscriber; }
        }

        public IPublisherInternal Publisher
        {
            get { return m_publisher; }
        }

        public Identifier ServerIdentifier
        {
            get { return m_serverIdentifier; }
        }

        public object EventType
        {
            get { return _eventType; }
        }

        #region IPublisherRequest Members

        /// <summary>
        /// Visit(this) binds at compile time to Visit(PublisherSubscribeRequest), so copying this
        /// method into a new class works only if the visitor has an overload for that class.
        /// </summary>
        public void Accept(IPublisherRequestVisitor visitor)
        {
            visitor.Visit(this);
        }
        #endregion
    }

    /// <summary>
    /// Same fields as the subscribe request; only the Visit overload it reaches differs.
    /// </summary>
    internal class PublisherUnsubscribeRequest: IPublisherRequest
    {
        private IPublisherInternal m_publisher;
        private ISubscriberBase m_subscriber;
        private Identifier m_serverIdentifier;
        private object _eventType;

        private PublisherUnsubscribeRequest() {}
        public PublisherUnsubscribeRequest(Identifier serverIdentifier, IPublisherInternal publisher, ISubscriberBase subscriber, object eventType)
        {
            m_publisher = publisher;
            m_subscriber = subscriber;
            m_serverIdentifier = serverIdentifier;
            _eventType = eventType;
        }

        public ISubscriberBase Subscriber
        {
            get { return m_subscriber; }
        }

        public IPublisherInternal Publisher
        {
            get { return m_publisher; }
        }

        public Identifier ServerIdentifier
        {
            get { return m_serverIdentifier; }
        }

        public object EventType
        {
            get { return _eventType; }
        }

        #region IPublisherRequest Members

        public void Accept(IPublisherRequestVisitor visitor)
        {
            visitor.Visit(this);
        }
        #endregion
    }

    /// <summary>
    /// Holds no subscriber or event type, only the server Identifier, matching the arguments of
    /// UnsubscribeAll(serverIdentifier) on the publisher.
    /// </summary>
    internal class PublisherUnsubscribeAllByIDRequest: IPublisherRequest
    {
        private IPublisherInternal m_publisher;
        private Identifier m_serverIdentifier;

        private PublisherUnsubscribeAllByIDRequest() {}
        public PublisherUnsubscribeAllByIDRequest(Identifier serverIdentifier, IPublisherInternal publisher)
        {
            m_publisher = publisher;
            m_serverIdentifier = serverIdentifier;
        }

        public IPublisherInternal Publisher
        {
            get { return m_publisher; }
        }

        public Identifier ServerIdentifier
        {
            get { return m_serverIdentifier; }
        }
        #region IPublisherRequest Members

        public void Accept(IPublisherRequestVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }

    /// <summary>
    /// Adds a subscriber to the server Identifier, matching the arguments of
    /// UnsubscribeAll(serverIdentifier, subscriber).
    /// </summary>
    internal class PublisherUnsubscribeAllByIDAndSubscriberRequest : IPublisherRequest
    {
        private IPublisherInternal m_publisher;
        private ISubscriberBase m_subscriber;
        private Identifier m_serverIdentifier;

        private PublisherUnsubscribeAllByIDAndSubscriberRequest() { }

        public PublisherUnsubscribeAllByIDAndSubscriberRequest(Identifier serverIdentifier, IPublisherInternal publisher, ISubscriberBase subscriber)
        {
            m_publisher = publisher;
            m_serverIdentifier = serverIdentifier;
            m_subscriber = subscriber;
        }

        public IPublisherInternal Publisher
        {
            get { return m_publisher; }
        }

        public ISubscriberBase Subscriber
        {
            get { return m_subscriber; }
        }

        public Identifier ServerIdentifier
        {
            get { return m_serverIdentifier; }
        }
        #region IPublisherRequest Members

        public void Accept(IPublisherRequestVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }

    /// <summary>
    /// Holds the same data as PublisherUnsubscribeAllByIDRequest; the two differ only in which
    /// Visit overload handles them, so a caller must build the class whose handling it wants.
    /// </summary>
    internal class PublisherUnsubscribeAllRequest: IPublisherRequest
    {
        private IPublisherInternal m_publisher;
        private Identifier m_serverIdentifier;

        private PublisherUnsubscribeAllRequest() {}
        public PublisherUnsubscribeAllRequest(Identifier serverIdentifier, IPublisherInternal publisher)
        {
            m_publisher = publisher;
            m_serverIdentifier = serverIdentifier;
        }



        public IPublisherInternal Publisher
        {
            get { return m_publisher; }
        }

        public Identifier ServerIdentifier
        {
            get { return m_serverIdentifier; }
        }
        #region IPublisherRequest Members

        public void Accept(IPublisherRequestVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }

    /// <summary>
    /// Holds no subscriber, matching the arguments of Publish(serverIdentifier, eventType,
    /// eventArguments) on the publisher.
    /// </summary>
    internal class PublisherMultipleNotifyRequest : IPublisherRequest
    {
        private IPublisherInternal m_publisher;
        private object _eventType, m_notificationArgs;
        private Identifier m_serverIdentifier;

        /// <summary>
        /// notificationArgs may be any object and is stored exactly as given.
        /// </summary>
        public PublisherMultipleNotifyRequest(Identifier serverIdentifier, IPublisherInternal publisher, object eventType, object notificationArgs)
        {
            m_publisher = publisher;
            _eventType = eventType;
            m_notificationArgs = notificationArgs;
            m_serverIdentifier = serverIdentifier;
        }

        public IPublisherInternal Publisher
        {
            get { return m_publisher; }
        }

        public object EventType
        {
            get { return _eventType; }
        }

        public object NotificationArgs
        {
            get { return m_notificationArgs; }
        }

        public Identifier ServerIdentifier
        {
            get { return m_serverIdentifier; }
        }

        #region IPublisherRequest Members

        public void Accept(IPublisherRequestVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }

    /// <summary>
    /// Targets a single subscriber. Its constructor takes the subscriber last, while
    /// IPublisherInternal.Publish takes it second, so the arguments must be reordered when moving
    /// between the two.
    /// </summary>
    internal class PublisherSingleNotifyRequest : IPublisherRequest
    {
        private IPublisherInternal m_publisher;
        private object _eventType, m_notificationArgs;
        private Identifier m_serverIdentifier;
        private ISubscriberBase m_subscriber;

        public PublisherSingleNotifyRequest(Identifier serverIdentifier, IPublisherInternal publisher, object eventType, object notificationArgs, ISubscriberBase subscriber)
        {
            m_publisher = publisher;
            _eventType = eventType;
            m_notificationArgs = notificationArgs;
            m_serverIdentifier = serverIdentifier;
            m_subscriber = subscriber;
        }

        public IPublisherInternal Publisher
        {
            get { return m_publisher; }
        }

        public object EventType
        {
            get { return _eventType; }
        }

        public object NotificationArgs
        {
            get { return m_notificationArgs; }
        }

        public ISubscriberBase Subscriber
        {
            get { return m_subscriber; }
        }

        public Identifier ServerIdentifier
        {
            get { return m_serverIdentifier; }
        }

        #region IPublisherRequest Members

        public void Accept(IPublisherRequestVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }
}
