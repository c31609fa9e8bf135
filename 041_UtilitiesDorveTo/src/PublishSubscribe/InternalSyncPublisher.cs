/*
 * Runs subscription changes through a CallbackQueue but delivers events on the caller's thread.
 * Each subscribe or unsubscribe call is wrapped in a request and enqueued; the queue hands
 * requests back through OnMessageArrive, where the base class's visitor dispatches them. Publish
 * waits on this object's monitor until QueueStateChange has seen the queue waiting for messages
 * with nothing queued, so an event goes out only after pending requests have drained.
 */
using System;
using System.Threading;
using System.Collections.Generic;
namespace Utilities.DorveTo.PublishSubscribe
{
    internal class InternalSyncPublisher : InternalPublisherBase, IMessageProcessor<PublisherRequestBase>
    {

        private readonly CallbackQueue<PublisherRequestBase> queue;
        /// <summary>
        /// Gate for Publish; it is read and written only under lock(this).
        /// </summary>
        private bool canNotify;

        /// <summary>
        /// The queue size must be above 1 and the timeout above 0. canNotify starts false, so
        /// Publish blocks until a qualifying state change arrives.
        /// </summary>
        internal InternalSyncPublisher(Identifier publisherID, int publisherQueueSize, int publisherTimeOut)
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

            canNotify = false;

            queue = new CallbackQueue<PublisherRequestBase>(publisherQueueSize, publisherTimeOut,
                                                            this, ThreadPriority.Normal, "Queue for InternalSyncPublisher with identifer [" + publisherID + "]", false,
                                                            "Internal Sync Publisher Queue");
            queue.Start();
            queue.OnStateChange += QueueStateChange;
        }

        public override void Publish(Identifier serverIdentifier, Object eventType, Object eventArguments)
        {

            //Block until the queue is empty
            lock (this)
            {
                // Loops because Monitor.Wait can return after a PulseAll that left canNotify
                // false. The monitor is released before PublishImp, so delivery does not hold it.
                while (!canNotify)
                {
                    Monitor.Wait(this);
                }
            }

            PublishImp(serverIdentifier, eventType, eventArguments);
        }

        public override void Publish(Identifier serverIdentifier, ISubscriberBase subscriber, Object eventType, Object eventArguments)
        {

            //Block until the queue is empty
            lock (this)
            {
                while (!canNotify)
                {
                    Monitor.Wait(this);
                }
            }

            PublishImp(serverIdentifier, subscriber, eventType, eventArguments);
        }

        public override void Subscribe(Identifier serverIdentifier, ISubscriberBase subscriber, Object eventType)
        {
            var publisherData = BuildSubscribeData(serverIdentifier, subscriber, eventType);
            queue.Enqueue(publisherData);
        }

        public override void Unsubscribe(Identifier serverIdentifier, ISubscriberBase subscriber, Object eventType)
        {
            var publisherData = BuildUnsubscribeData(serverIdentifier, subscriber, eventType);
            queue.Enqueue(publisherData);
        }

        public override void UnsubscribeAll(Identifier serverIdentifier)
        {
            var publisherData = BuildUnsubscribeAllData(serverIdentifier);
            queue.Enqueue(publisherData);
        }

        public override void UnsubscribeAll(Identifier serverIdentifier, ISubscriberBase subscriber)
        {
            var publisherData = BuildUnsubscribeAllData(serverIdentifier, subscriber);
            queue.Enqueue(publisherData);
        }

        public override void UnsubscribeAll()
        {
            var publisherData = new PublisherUnsubscribeAllRequest();
            queue.Enqueue(publisherData);
        }

        /// <summary>
        /// Clears the registry and leaves the static registry before the queue is stopped.
        /// </summary>
        public override void Dispose()
        {
            DisposeImp();
            queue.Stop();
        }

        /// <summary>
        /// Called for each dequeued request; Accept passes it to the visitor that the base
        /// constructor built over this instance.
        /// </summary>
        public void OnMessageArrive(PublisherRequestBase message)
        {
            message.Accept(publisherRequestVisitor);
        }

        public void OnMessageProcessingTO(PublisherRequestBase message)
        {
            //DO nothing
        }

        /// <summary>
        /// Recomputed on every state change and followed by PulseAll, so every waiting Publish
        /// re-checks the flag. Any state other than waiting with an empty queue closes the gate
        /// again.
        /// </summary>
        private void QueueStateChange(QueueState state)
        {

            lock (this)
            {
                if (state == QueueState.WaitingForMessage && queue.Size == 0)
                {
                    canNotify = true;
                }
                else
                {
                    canNotify = false;
                }
                Monitor.PulseAll(this);
            }

        }
    }
}
