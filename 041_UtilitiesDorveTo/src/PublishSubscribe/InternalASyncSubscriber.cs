using System;
using System.Threading;

namespace Utilities.DorveTo.PublishSubscribe
{
    /// <summary>
    /// Internal Asyncron Subscriber, used for implementation of internal parts of the library.
    /// </summary>
    internal class InternalASyncSubscriber : InternalSubscriberBase, IMessageProcessor<SubscriberRequestBase>
    {
        CallbackQueue<SubscriberRequestBase> queue;

        #region Con/Destructors
       
        /// <summary>
        /// Ctor which takes 3 arguments subscriber identifier, queue size, and time out. 
        /// </summary>
        /// <param name="subscriberID">subscriber identifier.</param>
        /// <param name="subscriberQueueSize">Subscriber queue size.</param>
        /// <param name="subscriberTimeOut">Message processing time out.</param>
        public InternalASyncSubscriber(Identifier subscriberID, int subscriberQueueSize, int subscriberTimeOut)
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

            // queue creation
            queue = new CallbackQueue<SubscriberRequestBase>(Enum.GetValues(typeof(PublishSubscribeQueueDefs.PublishSubscribeQueuePrioirties)).Length,
                                                            subscriberQueueSize,
                                                            subscriberTimeOut,
                                                            this,
                                                            ThreadPriority.Normal,
                                                            string.Format("Queue for InternalASyncSubscriber with identifer [{0}]", subscriberID),
                                                            false,
                                                            "Internal ASync Subscriber Queue");

            queue.Start();

        }
        #endregion
       
        #region InternalIPublisher implementation
       
        /// <summary>
        /// Internal Method to notify subscribers.
        /// </summary>
        /// <param name="eventType">eventType.</param>
        /// <param name="eventArgs">Event arguments.</param>
        public override void Notify(object eventType, object eventArgs)
        {
            if (eventType == null)
            {
                throw new ArgumentNullException("eventType");
            }

            queue.Enqueue(new SubscribeNotifyRequest(eventType, eventArgs), 1);
        }

        /// <summary>
        /// Internal Method to subscribe with the publisher.
        /// </summary>
        /// <param name="clientID">Client Identifier.</param>
        /// <param name="subscriberNotificationHandler">Subscriber method to process ntoification.</param>
        /// <param name="eventType">EventType that the subscriber would like wants to subscribe to.</param>
        public override void Subscribe(Identifier clientID, Delegate subscriberNotificationHandler, IPublishSubscribFilter filter, object eventType)
        {
            SubscriberSubscribeRequest subReq = BuildSubscribeData(clientID,
                                                                   subscriberNotificationHandler,
                                                                   filter,
                                                                   eventType);
            queue.Enqueue(subReq, 0);
        }

        /// <summary>
        /// Internal Method to unsubscribe from the publisher.
        /// </summary>
        /// <param name="clientID">Client Identifier.</param>
        /// <param name="eventType">EventType that the subscriber would like wants to unsubscribe to.</param>
        public override void Unsubscribe(Identifier clientID, object eventType)
        {
            SubscriberUnSubscribeRequest unsubReq = BuildUnsubscribeData(clientID, eventType);
            queue.Enqueue(unsubReq, 0);
        }

        /// <summary>
        /// Internal Method to unsubscribe from all events that belongs to the subscriber.
        /// </summary>
        public override void UnsubscribeAll()
        {
            SubscriberUnSubscribeAllRequest unsubReq = new SubscriberUnSubscribeAllRequest();
            queue.Enqueue(unsubReq, 0);
        }

        /// <summary>
        /// Internal Method to unsubscribe from all events that belongs to the subscriber.
        /// Client identifier will be supplied in order to be sure that there is no conflict with his ID and 
        /// with his subscribes ID, Usefull mainly for distributed tier when there is a need to unsubscribe
        /// all subscribes from a domain that will now longer be available.
        /// </summary>
        public override void UnsubscribeAll(Identifier clientID)
        {
            SubscriberUnSubscribeAllByClientIDRequest unsubReq = BuildUnsubscribeAll(clientID);
            queue.Enqueue(unsubReq, 0);
        }
        #endregion

        #region IDisposable Implementation

        /// <summary>
        /// Internal Method to release all unmanaged resources created by the publisher.
        /// </summary>
        public override void Dispose()
        {
            base.DisposeImp();

            queue.Stop();
        }
        #endregion

        #region IMessageProcessor


        public void OnMessageArrive(SubscriberRequestBase message)
        {
           message.Accept(subscriberRequestVisitor);
        }

        public void OnMessageProcessingTO(SubscriberRequestBase message)
        {
            // Intentional empty code
        }

        #endregion
    }
}
