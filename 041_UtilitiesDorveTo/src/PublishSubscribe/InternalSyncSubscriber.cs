using System;
using System.Threading;

namespace Utilities.DorveTo.PublishSubscribe
{
	/// <summary>
	/// Represnets a subscriber that does not create a new thread when notifing clients.
	/// The notifing is executed by the same thread one after another.
	/// </summary>
	internal class InternalSyncSubscriber : InternalSubscriberBase, IMessageProcessor<SubscriberRequestBase>
    {
        private readonly CallbackQueue<SubscriberRequestBase> queue;
        private bool canNotify;
        
        internal InternalSyncSubscriber(Identifier subscriberID, int subscriberQueueSize, int subscriberTimeOut)
            : base(subscriberID)
		{
			if (subscriberQueueSize <= 1)
			{
				throw new ArgumentException("publisherQueueSize must be greater than 1 in InternalASyncPublisher c'tor");
			}

			if (subscriberTimeOut <= 0)
			{
				throw new ArgumentException("publisherTimeOut must be greater than 0 in InternalASyncPublisher c'tor");
			}

	        this.canNotify = false;
	        this.queue = new CallbackQueue<SubscriberRequestBase>(subscriberQueueSize, subscriberTimeOut, this, 
																	ThreadPriority.Normal, "Queue for InternalSyncSubscriber with identifer [" + subscriberID + "]", 
																	false, "Internal Sync Subscriber Queue");
			this.queue.Start();

			this.queue.OnStateChange += new StateChangeHandler(QueueStateChange);
		}

		// IPublishSubscribe Members
        public override void Notify(object eventType, object eventArgs)
        {
            if (eventType == null)
            {
                throw new ArgumentNullException("eventType");
            }

            lock (this)
            {
                while (!this.canNotify)
                {
                    Monitor.Wait(this);
                }
            }
            this.NotifyImp(eventType, eventArgs);
        }

		/// <summary>
		/// Create a subscription request to queue to process
		/// </summary>
		public override void Subscribe(Identifier clientID, Delegate subscriberNotificationHandler, IPublishSubscribFilter filter, object eventType)
		{
            //build the subscription request and enqueue it to the queue for processing
            SubscriberSubscribeRequest subscribeRequest = this.BuildSubscribeData(clientID, subscriberNotificationHandler, filter, eventType);
			this.queue.Enqueue(subscribeRequest);
		}

		public override void Unsubscribe(Identifier clientID, object eventType)
		{
            //build the un subscription request and enqueue it to the queue for processing
		    SubscriberUnSubscribeRequest unsubscribeRequest = this.BuildUnsubscribeData(clientID, eventType);
			this.queue.Enqueue(unsubscribeRequest);
		}

		public override void UnsubscribeAll()
		{
            //build the un subscription request and enqueue it to the queue for processing
		    SubscriberUnSubscribeAllRequest unsubscribeAllRequest = new SubscriberUnSubscribeAllRequest();
			this.queue.Enqueue(unsubscribeAllRequest);
		}

        public override void UnsubscribeAll(Identifier clientID)
        {
            //build the un subscription request and enqueue it to the queue for processing
            SubscriberUnSubscribeAllByClientIDRequest unsubscribeAll = this.BuildUnsubscribeAll(clientID);
            this.queue.Enqueue(unsubscribeAll);
        }

        // IDisposable Members
		public override void Dispose()
		{
            this.DisposeImp();
			this.queue.Stop();
		}

        public void OnMessageArrive(SubscriberRequestBase message)
        {
            message.Accept(this.subscriberRequestVisitor);
        }

        public void OnMessageProcessingTO(SubscriberRequestBase message)
        {
        }

        private void QueueStateChange(QueueState state)
        {
            lock (this)
            {
                if (state == QueueState.WaitingForMessage && this.queue.Size == 0)
                {
                    this.canNotify = true;
                }
                else
                {
                    this.canNotify = false;
                }
                Monitor.PulseAll(this);
            }
        }
    }
}
