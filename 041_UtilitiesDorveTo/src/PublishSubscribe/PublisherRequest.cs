/*
 * Defines the request objects a publisher handles, one class per operation: subscribe,
 * unsubscribe, unsubscribe all, unsubscribe all for a server id with or without a subscriber,
 * notify all subscribers, and notify one subscriber. Each Accept calls visitor.Visit(this), so the
 * visitor overload that runs matches the concrete request type, and a receiver can hold every
 * request as a PublisherRequestBase. Fields are set once in the constructors, except in
 * PublisherSingleNotifyRequest, whose event type, arguments and server id can be changed after
 * creation.
 */
using System;
using System.Text;

namespace Utilities.DorveTo.PublishSubscribe
{
	/// <summary>
	/// Unites all events that can be triggered from P inside this module
	/// </summary>
	internal abstract class PublisherRequestBase : IPublisherRequest
	{
		/// <summary>
		/// Each subclass must override Accept with its own Visit(this) call, because the static
		/// type of this at that call decides which visitor overload is chosen.
		/// </summary>
		public abstract void Accept(IPublisherRequestVisitor visitor);
	}

	/// <summary>
	/// Represents an event of subscription to the publisher
	/// </summary>
	internal class PublisherSubscribeRequest : PublisherRequestBase
    {
        /// <summary>
        /// The constructor stores its arguments unchecked, so null values are kept as given.
        /// </summary>
        private readonly Identifier serverID;
		private readonly ISubscriberBase subscriber;
		private readonly object eventType;

        public PublisherSubscribeRequest(Identifier serverID, ISubscriberBase subscriber, object eventType)
        {
            this.serverID = serverID;
            this.subscriber = subscriber;
            this.eventType = eventType;
        }

        public Identifier ServerID
        {
            get
            {
                return this.serverID;
            }
        }

        public ISubscriberBase Subscriber
        {
            get
            {
                return this.subscriber;
            }
        }

        public object EventType
        {
            get
            {
                return this.eventType;
            }
        }

		/// <summary>
		/// Calls the subscriber's GetClientIdentifier, so a null subscriber makes ToString throw
		/// NullReferenceException.
		/// </summary>
		public override string ToString()
		{
			StringBuilder report = new StringBuilder(1024);

			report.AppendFormat("Server id: [{0}", this.serverID);
			report.AppendFormat("EventType: [{0}", this.eventType);
			report.AppendFormat("Subscriber Client id: [{0}", this.subscriber.GetClientIdentifier());
			
			return report.ToString();
		}
		
		public override void Accept(IPublisherRequestVisitor visitor)
		{
			visitor.Visit(this);
		}

	}

	/// <summary>
	/// Represents an event of un subscription from the publisher
	/// </summary>
	internal class PublisherUnsubscribeRequest : PublisherSubscribeRequest
	{
        /// <summary>
        /// Reuses all of the subscribe request's fields; only the Accept override below tells the
        /// two types apart.
        /// </summary>
        public PublisherUnsubscribeRequest(Identifier serverID, ISubscriberBase subscriber, object eventType)
            : base(serverID, subscriber, eventType)
		{
		}

		/// <summary>
		/// Without this override the inherited Accept would pass the object as a
		/// PublisherSubscribeRequest, and the visitor would run its subscribe overload for an
		/// unsubscription.
		/// </summary>
		public override void Accept(IPublisherRequestVisitor visitor)
		{
			visitor.Visit(this);
		}
	}

    /// <summary>
    /// Carries only a server identifier, with no subscriber and no event type.
    /// </summary>
    internal class PublisherUnsubscribeAllByIDRequest : PublisherRequestBase
    {
        private readonly Identifier serverIdentifier;

        public PublisherUnsubscribeAllByIDRequest(Identifier serverIdentifier)
        {
            this.serverIdentifier = serverIdentifier;
        }

        public Identifier ServerIdentifier
        {
            get { return this.serverIdentifier; }
        }

        public override void Accept(IPublisherRequestVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    /// <summary>
    /// Pairs a server identifier with one subscriber, narrowing the unsubscribe-all request to that
    /// subscriber.
    /// </summary>
    internal class PublisherUnsubscribeAllByIDAndSubscriberRequest : PublisherRequestBase
    {
        private readonly Identifier serverIdentifier;
        private readonly ISubscriberBase subscriber;

        public PublisherUnsubscribeAllByIDAndSubscriberRequest(Identifier serverIdentifier, ISubscriberBase subscriber)
        {
            this.serverIdentifier = serverIdentifier;
            this.subscriber = subscriber;
        }

        public Identifier ServerIdentifier
        {
            get 
            { 
                return this.serverIdentifier; 
            }
        }

        public ISubscriberBase Subscriber
        {
            get
            {
                return this.subscriber;
            }
        }

        public override void Accept(IPublisherRequestVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    /// <summary>
    /// Carries no data; the request type alone says what to do.
    /// </summary>
    internal class PublisherUnsubscribeAllRequest : PublisherRequestBase
    {
        public override void Accept(IPublisherRequestVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

	/// <summary>
	/// Represents an event of notifing to all subscribers
	/// </summary>
	internal class PublisherMultipleNotifyRequest : PublisherRequestBase
	{        
		private readonly object eventType;
		private readonly object eventArgs;
        private readonly Identifier serverIdentifier;
        
		public Identifier ServerIdentifier
		{
			get 
			{ 
                return serverIdentifier; 
			}
		}
	
        public PublisherMultipleNotifyRequest(Identifier serverIdentifier, object eventType, object eventArgs)
        {
            this.serverIdentifier = serverIdentifier;
            this.eventType = eventType;
            this.eventArgs = eventArgs;
        }


        public object EventType
        {
            get
            {
                return this.eventType;
            }
        }

		public object EventArgs
		{
			get
			{
				return this.eventArgs;
			}
		}

        public override void Accept(IPublisherRequestVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

	/// <summary>
	/// Represents an event of notifing to one specific subscriber
	/// </summary>
	internal class PublisherSingleNotifyRequest : PublisherRequestBase
	{
        private readonly ISubscriberBase subscriber;
		/// <summary>
		/// These fields are not readonly, unlike those of the other request classes, so the setters
		/// below can retarget or reuse a single request object.
		/// </summary>
		private object eventType;
		private object eventArgs;
        private Identifier serverIdentifier;

        public PublisherSingleNotifyRequest(Identifier serverIdentifier, ISubscriberBase subscriber, object eventType, object eventArgs)
		{
            this.subscriber = subscriber;
            this.serverIdentifier = serverIdentifier;
            this.eventType = eventType;
            this.eventArgs = eventArgs;
		}
		
		public object EventType
		{
			get
			{
				return this.eventType;
			}

			set
			{
				this.eventType = value;
			}
		}

		public object EventArgs
		{
			get
			{
				return this.eventArgs;
			}
			
			set
			{
				this.eventArgs = value;
			}
		}

        public Identifier ServerIdentifier
        {
            get
            {
                return serverIdentifier;
            }

            set
            {
                serverIdentifier = value;
            }
        }

        public ISubscriberBase Subscriber
        {
            get
            {
                return subscriber;
            }
        }

		public override void Accept(IPublisherRequestVisitor visitor)
		{
			visitor.Visit(this);
		}

	}
}
