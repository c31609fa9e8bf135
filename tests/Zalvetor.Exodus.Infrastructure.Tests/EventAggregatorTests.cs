using System;
using System.Collections.Generic;
using System.Threading;
using Xunit;
using Zalvetor.Exodus.Infrastructure.Events;

namespace Zalvetor.Exodus.Infrastructure.Tests
{
    public class DeviceArrived : CompositeEvent<string> { }

    public class EventAggregatorTests
    {
        private sealed class RecordingContext : SynchronizationContext
        {
            public int Posts;

            public override void Post(SendOrPostCallback d, object state)
            {
                Posts++;
                d(state);
            }
        }

        [Fact]
        public void Publish_ReachesTheSubscribersOfTheSameEventUntilTheyUnsubscribe()
        {
            IEventAggregator aggregator = new EventAggregator();
            var byAction = new List<string>();
            var byToken = new List<string>();
            var filtered = new List<string>();
            Action<string> handler = byAction.Add;

            aggregator.GetEvent<DeviceArrived>().Subscribe(handler);
            var token = aggregator.GetEvent<DeviceArrived>().Subscribe(byToken.Add, ThreadOption.PublisherThread, true);
            aggregator.GetEvent<DeviceArrived>().Subscribe(filtered.Add, path => path.StartsWith("usb"));

            aggregator.GetEvent<DeviceArrived>().Publish("usb1");
            aggregator.GetEvent<DeviceArrived>().Publish("net1");
            aggregator.GetEvent<DeviceArrived>().Unsubscribe(handler);
            aggregator.GetEvent<DeviceArrived>().Unsubscribe(token);
            aggregator.GetEvent<DeviceArrived>().Publish("usb2");

            Assert.Equal(new[] { "usb1", "net1" }, byAction);
            Assert.Equal(new[] { "usb1", "net1" }, byToken);
            Assert.Equal(new[] { "usb1", "usb2" }, filtered);
        }

        [Fact]
        public void Publish_CallsEachSubscriberOnTheThreadItAskedFor()
        {
            var uiContext = new RecordingContext();
            SynchronizationContext.SetSynchronizationContext(uiContext);
            try
            {
                var aggregator = new EventAggregator();
                var publisherThread = Thread.CurrentThread.ManagedThreadId;
                int uiThread = 0, backgroundThread = 0;
                var backgroundDone = new ManualResetEventSlim();
                aggregator.GetEvent<DeviceArrived>().Subscribe(p => uiThread = Thread.CurrentThread.ManagedThreadId, ThreadOption.UIThread);
                aggregator.GetEvent<DeviceArrived>().Subscribe(p => { backgroundThread = Thread.CurrentThread.ManagedThreadId; backgroundDone.Set(); }, ThreadOption.BackgroundThread);

                aggregator.GetEvent<DeviceArrived>().Publish("usb1");

                Assert.True(backgroundDone.Wait(5000));
                Assert.Equal(1, uiContext.Posts);
                Assert.Equal(publisherThread, uiThread);
                Assert.NotEqual(publisherThread, backgroundThread);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(null);
            }
        }
    }
}
