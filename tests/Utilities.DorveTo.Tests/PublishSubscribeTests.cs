using System;
using System.Collections.Generic;
using System.Threading;
using Utilities.DorveTo;
using Utilities.DorveTo.PublishSubscribe;
using Xunit;

namespace Utilities.DorveTo.Tests
{
    public class PublishSubscribeTests : IPublisherOwner, ISubscriberOwner
    {
        public void OnNotificationFail(Identifier clientIdentifer, PublishSubscribeFailureEventArgs eventArgs) { }
        public void OnSubscriptionFail(Identifier clientIdentifer, PublishSubscribeFailureEventArgs eventArgs) { }
        public void OnUnsubscriptionFail(Identifier clientIdentifer, PublishSubscribeFailureEventArgs eventArgs) { }

        [Theory]
        [InlineData(NotificationType.Synchronous)]
        [InlineData(NotificationType.ASynchronous)]
        public void PublishedEvent_ReachesSubscriberOfThatType_Only(NotificationType notificationType)
        {
            var publisher = PublishSubscribeFactory<string, int>.GetPublisher(notificationType, PublisherType.Private, "server " + notificationType, this, 10, 5000);
            var subscriber = PublishSubscribeFactory<string, int>.GetSubscriber(notificationType, SubscriberType.Private, "client " + notificationType, this, 10, 5000);
            var received = new List<int>();
            var arrived = new ManualResetEventSlim();
            subscriber.Subscribe("saved", v => { lock (received) received.Add(v); arrived.Set(); });
            publisher.Subscribe(subscriber, "saved");
            publisher.Subscribe(subscriber, "deleted");

            publisher.Publish("deleted", 1);
            publisher.Publish("saved", 2);

            Assert.True(arrived.Wait(5000));
            Thread.Sleep(200);
            lock (received) Assert.Equal(new[] { 2 }, received);
            publisher.Dispose();
            subscriber.Dispose();
        }
    }

    public class CallbackQueueTests : IMessageProcessor<string>
    {
        private readonly List<string> _arrived = new List<string>();
        private readonly List<string> _timedOut = new List<string>();
        private readonly ManualResetEventSlim _release = new ManualResetEventSlim();

        public void OnMessageArrive(string message)
        {
            if (message == "block")
                _release.Wait(5000);
            lock (_arrived) _arrived.Add(message);
        }

        public void OnMessageProcessingTO(string message)
        {
            lock (_timedOut) _timedOut.Add(message);
            _release.Set();
        }

        [Fact]
        public void HigherPriorityFirst_AndSlowMessageReportedAsTimedOut()
        {
            var queue = new CallbackQueue<string>(2, 10, 100, this, ThreadPriority.Normal, "test", false, "test thread");
            queue.Start();
            queue.Enqueue("block", 1);
            Thread.Sleep(20);
            queue.Enqueue("low", 1);
            queue.Enqueue("high", 0);

            var deadline = DateTime.Now.AddSeconds(5);
            while (queue.Size > 0 || queue.State != QueueState.WaitingForMessage)
            {
                Assert.True(DateTime.Now < deadline);
                Thread.Sleep(10);
            }
            queue.Stop();

            Assert.Equal(new[] { "block", "high", "low" }, _arrived);
            Assert.Equal(new[] { "block" }, _timedOut);
        }
    }
}
