/*
 * Test handler that changes Ev2 subscriptions from inside a notification. The first event
 * subscribes the subscriber to Ev2 on the publisher, and later events unsubscribe it, through the
 * subscriber or through the publisher depending on shouldTestSubscriber. Each request, and the end
 * of the test, is signalled by setting a flag and pulsing this object.
 */
using System;
using System.Threading;

namespace Utilities.DorveTo.PublishSubscribe
{
	class TestSubscribeUnsubscribeDuringNotificationClient
	{
		private readonly ISubscriber<TestEnum, object> subscriber;
		private readonly IPublisher<TestEnum, object> publisher;
		private int numOfTimesSecondEventWasCalled;
		private bool firstEvent;

		private bool requestIsDone;
		private bool testIsDone;
		private readonly bool shouldTestSubscriber;

		public TestSubscribeUnsubscribeDuringNotificationClient(ISubscriber<TestEnum, object> subscriber, IPublisher<TestEnum, object> publisher, bool shouldTestSubscriber)
		{
			this.subscriber = subscriber;
			this.publisher = publisher;
			numOfTimesSecondEventWasCalled = 0;
			firstEvent = true;
			requestIsDone = false;
			testIsDone = false;
			this.shouldTestSubscriber = shouldTestSubscriber;
		}

		public void OnEvent(object eventArguments)
		{
			if (firstEvent)
			{
				firstEvent = false;
				// When shouldTestSubscriber is false, no Ev2 handler is attached on the
				// subscriber; only the publisher-side subscription is made.
				if (shouldTestSubscriber)
				{
					subscriber.Subscribe(TestEnum.Ev2, OnSecondEvent);
				}
				publisher.Subscribe(subscriber, TestEnum.Ev2);
			}
			else
			{
				if (shouldTestSubscriber)
				{
					subscriber.Unsubscribe(TestEnum.Ev2);
				}
				else
				{
					publisher.Unsubscribe(subscriber, TestEnum.Ev2);
				}
			}

			// The flag is set under the lock on this, and PulseAll wakes any thread waiting on
			// this object with Monitor.Wait.
			lock (this)
			{
				requestIsDone = true;
				Monitor.PulseAll(this);
			}
		}

		public void OnTestDone(object eventArguments)
		{
			lock (this)
			{
				testIsDone = true;
				Monitor.PulseAll(this);
			}
		}

		public void OnSecondEvent(object eventArguments)
		{
			numOfTimesSecondEventWasCalled++;
		}

		public int NumOfTimesSecondEventWasCalled
		{
			get { return numOfTimesSecondEventWasCalled; }
		}

		public bool TestIsDone
		{
			get
			{
				return testIsDone;
			}
			set
			{
				testIsDone = value;
			}
		}

		public bool RequestIsDone
		{
			get
			{
				return requestIsDone;
			}
			// The setter lets a test reset the flag before triggering the next event.
			set
			{
				requestIsDone = value;
			}
		}
	}
}
