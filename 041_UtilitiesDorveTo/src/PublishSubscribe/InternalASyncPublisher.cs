using System;
using System.Threading;
using System.Collections.Generic;

namespace Utilities.DorveTo.PublishSubscribe
{
    /// <summary>
    /// Internal Asyncron publisher, used for Internal PublishSubscribe interaction .
    /// </summary>
    internal class InternalASyncPublisher : InternalPublisherBase, IMessageProcessor<PublisherRequestBase>
    {
        CallbackQueue<PublisherRequestBase> queue;

        #region Con/Destructors

        /// <summary>
        /// Ctor that taking the publisher identifier, queue size and a time out as arguments.
        /// </summary>
        /// <param name="publisherID">Publisher identifier.</param>
        /// <param name="publisherQueueSize">Queue size to be used in the underline queue.</param>
        /// <param name="publisherTimeOut">Time out to be used in the underline queue.</param>
        public InternalASyncPublisher(Identifier publisherID, int publisherQueueSize, int publisherTimeOut)
            : base(publisherID)
        {
            if (publisherQueueSize <= 1)
            {
                throw new ArgumentException("publisherQueueSize must be greater than 1 in InternalASyncPublisher c'tor");
            }

            if (publisherTimeOut <= 0)
            {
                throw new ArgumentException("publisherTimeOut must be greater than 0 in InternalASyncPublisher c'tor");
            }

            // queue creation
            queue = new CallbackQueue<PublisherRequestBase>(Enum.GetValues(typeof(PublishSubscribeQueueDefs.PublishSubscribeQueuePrioirties)).Length,
                                                            publisherQueueSize,
                                                            publisherTimeOut,
                                                            this,
                                                            ThreadPriority.Normal,
                                                            string.Format("Queue for InternalASyncPublisher with identifer [{0}]", publisherID),
                                                            false,
                                                            "Internal ASync Publisher Queue");
            queue.Start();
        }
        #endregion

        #region IPublisher implementation

        /// <summary>
        /// Method to publish events to subscribers, The method will notify all subscribers that have subscribed to this
        /// particular eventType, The notification will be in an Async way, meaning the publish thread is not blocked until
        /// the notification is completed.
        /// </summary>
        /// <param name="eventType">Event Type that you would like to publish.</param>
        /// <param name="eventArguments">Event arguments for this eventType.</param>
        public override void Publish(Identifier serverIdentifier, object eventType, object eventArguments)
        {
            if (serverIdentifier == null)
            {
                throw new ArgumentNullException("serverIdentifier");
            }
                    
            PublisherMultipleNotifyRequest publisherRequest = new PublisherMultipleNotifyRequest(serverIdentifier,
                                                                                                 eventType,
                                                                                                 eventArguments);

            queue.Enqueue(publisherRequest, 1);
        }
        

        /// <summary>
        /// Method to publish events to subscribers, The method will notify a specific subscriber that has subscribed to this
        /// particular eventType, The notification will be in an Async way, meaning the publish thread is not blocked until
        /// the notification is completed.
        /// </summary>
        /// <param name="subscriber">Subscriber instance that you would like to notify.</param>
        /// <param name="eventType">Event Type that you would like to publish.</param>
        /// <param name="eventArguments">Event arguments for this eventType.</param>
        public override void Publish(Identifier serverIdentifier, ISubscriberBase subscriber, object eventType, object eventArguments)
        {
            if (serverIdentifier == null)
            {
                throw new ArgumentNullException("serverIdentifier");
            }

            if (subscriber == null)
            {
                throw new ArgumentNullException("subscriber");
            }

            PublisherSingleNotifyRequest publisherRequest = new PublisherSingleNotifyRequest(serverIdentifier,
                                                                                             subscriber,
                                                                                             eventType,
                                                                                             eventArguments);
            queue.Enqueue(publisherRequest, 1);
        }
        #endregion

        #region IPublisher Subscriptions methods implementation

        /// <summary>
        /// Method to subscribe with the publisher.
        /// </summary>
        /// <param name="subscriber">Subscriber that would like to subscribe.</param>
        /// <param name="eventType">EventType that the subscriber would like wants to subscribe to.</param>
        public override void Subscribe(Identifier serverIdentifier, ISubscriberBase subscriber, object eventType)
        {
            PublisherSubscribeRequest publisherRequest = BuildSubscribeData(serverIdentifier, subscriber, eventType);
            queue.Enqueue(publisherRequest, 0);
        }

        /// <summary>
        /// Method to unsubscribe from the publisher.
        /// </summary>
        /// <param name="subscriber">Subscriber that would like to unsubscribe.</param>
        /// <param name="eventType">EventType that the subscriber would like wants to unsubscribe to.</param>
        public override void Unsubscribe(Identifier serverIdentifier, ISubscriberBase subscriber, object eventType)
        {
            PublisherUnsubscribeRequest publisherRequest = BuildUnsubscribeData( serverIdentifier, subscriber, eventType);
            queue.Enqueue(publisherRequest,
                          0);
        }

        /// <summary>
        /// Method to unsubscribe all subscribes from the publisher.
        /// </summary>
        public override void UnsubscribeAll()
        {
            PublisherUnsubscribeAllRequest publisherRequest = new PublisherUnsubscribeAllRequest();
            queue.Enqueue(publisherRequest,
                          0);
        }

        /// <summary>
        /// Method to unsubscribe all subscribes from the publisher.
        /// - This method is usefull mainly for the distributed tier where we need to unsubscribe
        /// all the subscribers of a foreign domain
        /// </summary>
        public override void UnsubscribeAll(Identifier serverIdentifier)
        {
            PublisherUnsubscribeAllByIDRequest publisherRequest = BuildUnsubscribeAllData(serverIdentifier);
            queue.Enqueue(publisherRequest, 0);
        }

        /// <summary>
        /// Method to unsubscribe specific subscriber from the publisher mapping.
        /// - This method is usefull mainly for the distributed tier where we need to unsubscribe
        /// all the subscribers of a foreign domain
        /// </summary>
        public override void UnsubscribeAll(Identifier serverIdentifier, ISubscriberBase subscriber)
        {
            PublisherUnsubscribeAllByIDAndSubscriberRequest publisherRequest = BuildUnsubscribeAllData( serverIdentifier,subscriber);
            queue.Enqueue(publisherRequest, 0);
        }
        #endregion

        #region IDisposable Implementation

        /// <summary>
        /// Method to release all unmanaged resources created by the publisher.
        /// </summary>
        public override void Dispose()
        {
            base.DisposeImp();
            queue.Stop();
        }
        #endregion


        #region IMessageProcessor

        public void OnMessageArrive(PublisherRequestBase message)
        {
            message.Accept(publisherRequestVisitor);            
        }

        public void OnMessageProcessingTO(PublisherRequestBase message)
        {
            // Intentional empty code
        }

        #endregion
    }
}
