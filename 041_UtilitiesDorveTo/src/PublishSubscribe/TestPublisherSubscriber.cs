/*
 * Drives a publish/subscribe library through its factories and checks how publishers and
 * subscribers behave together: sync and async delivery, private and shared instances, several key
 * types, filters, handlers that throw, and duplicate subscriptions. For the remote cases the
 * publisher is built inside a separate AppDomain through AppDomainTestWrapper, while the
 * subscribers stay local. This object is passed as owner to every publisher and subscriber, so
 * failure callbacks land in its fields, and TestEnded plus the publisher failure callbacks set
 * flags under lock(this) and PulseAll so that waiting test methods resume. Call InitAllTests once,
 * then InitTest before each test and CleanTest after it.
 */
using System;
using System.Threading;
using System.Reflection;
using Microsoft.Win32;
namespace Utilities.DorveTo.PublishSubscribe
{
    /// <summary>
    /// Implements both owner interfaces so the library can report publisher-side and
    /// subscriber-side failures back to this object; deriving from MarshalByRefObject lets it be
    /// passed by reference as owner to a publisher living in another AppDomain.
    /// </summary>
    public class TestPublisherSubscriber : MarshalByRefObject, IPublisherOwner, ISubscriberOwner
    {
        #region Constants
        /// <summary>
        /// All four counts are 10. testSubscribers is sized from NUMBER_OF_PUBLISHERS, but loops
        /// index it up to NUMBER_OF_SUBSCRIBERS and NUMBER_OF_CLIENTS, so these values must stay
        /// equal or those loops run past the array.
        /// </summary>
        private static readonly int NUMBER_OF_PUBLISHERS = 10;
        private static readonly int NUMBER_OF_SUBSCRIBERS = 10;
        private static readonly int NUMBER_OF_SERVERS = 10;
        private static readonly int NUMBER_OF_CLIENTS = 10;
        #endregion

        #region variables    
        /// <summary>
        /// Indicates whether a test is ended or not.
        /// </summary>
        private Boolean testEnded = false;

        /// <summary>
        /// Counts the number of Subscriber notification failures
        /// </summary>
        private int numOfSubscriberNotificationFailures = 0;

        /// <summary>
        /// Counts the number of Publisher notification failures
        /// </summary>
        private int numOfPublisherNotificationFailures = 0;

        /// <summary>
        /// These four arrays stay null until InitAllTests allocates them, so InitTest, CleanTest
        /// and every test that touches testSubscribers or clientIDs require InitAllTests to run
        /// first.
        /// </summary>
        IPublisher<TestEnum, int>[] testPublishers = null;        
        ISubscriber<TestEnum, int>[] testSubscribers = null;
        String[] serversIDs = null;
        String[] clientIDs = null;
        /// <summary>
        /// Static variable for testing notification order from publisher to subscribers
        /// </summary>
        private static int intVal = 0;
        /// <summary>
        /// Static variable for testing number of notifications getting from publisher to subscribers
        /// </summary>
        private static int numOfNotifications = 0;
        /// <summary>
        /// Indicates if subscription failed
        /// </summary>
        private Boolean wasPublisherSubscriptionFail = false;
        /// <summary>
        /// Indicates if unsubscription failed
        /// </summary>
        private Boolean wasPublisherUnsubscriptionFail = false;
        #endregion

        #region Common Test Methods
        /// <summary>
        /// One-time setup. It allocates the per-test arrays and builds fixed IDs such as "Server
        /// #3" and "Subscriber #3"; clientIDs later become the subscriber IDs in TestMessageOrder
        /// and TestPublisher.
        /// </summary>
        public void InitAllTests()
        {
            this.testPublishers = new IPublisher<TestEnum, int>[NUMBER_OF_PUBLISHERS];
            // Sized by NUMBER_OF_PUBLISHERS yet filled by index up to NUMBER_OF_SUBSCRIBERS, which
            // holds only because both constants are 10.
            this.testSubscribers = new ISubscriber<TestEnum, int>[NUMBER_OF_PUBLISHERS];
            this.serversIDs = new String[NUMBER_OF_SERVERS];
            this.clientIDs = new String[NUMBER_OF_SUBSCRIBERS];
            for (int i = 0; i < NUMBER_OF_SERVERS; i++)
            {
                this.serversIDs[i] = "Server #" + i;
            }
            for (int i = 0; i < NUMBER_OF_SUBSCRIBERS; i++)
            {
                this.clientIDs[i] = "Subscriber #" + i;
            }
        }
        /// <summary>
        /// Does nothing, so the arrays from InitAllTests stay allocated.
        /// </summary>
        public void ClearAllTests() {}
        /// <summary>
        /// Per-test reset of flags and of the static counters. Slots are only nulled here, never
        /// disposed, so CleanTest must run after each test or anything left in a slot is dropped
        /// without Dispose.
        /// </summary>
        public void InitTest()
        {
            this.testEnded = false;
            for (int i = 0; i < NUMBER_OF_PUBLISHERS; i++)
            {
                this.testPublishers[i] = null;
            }
            for (int i = 0; i < NUMBER_OF_SUBSCRIBERS; i++)
            {
                this.testSubscribers[i] = null;
            }
            // These counters are static, so one reset here clears them for every instance of the
            // class.
            TestPublisherSubscriber.intVal = 0;
            TestPublisherSubscriber.numOfNotifications = 0;
            this.wasPublisherSubscriptionFail = false;
            this.wasPublisherUnsubscriptionFail = false;
        }
        /// <summary>
        /// Resets the failure counters and then disposes publishers before subscribers.
        /// DisposeSubscribers is what releases the subscribers that TestMessageOrder, TestPublisher
        /// and TestSubscriber leave in testSubscribers.
        /// </summary>
        public void CleanTest()
        {
            this.numOfPublisherNotificationFailures = 0;
            this.numOfSubscriberNotificationFailures = 0;
            this.DisposePublishers();            
            this.DisposeSubscribers();
        }

        /// <summary>
        /// Skips empty slots and nulls each slot after disposing it, so a second call does not
        /// dispose the same subscriber twice.
        /// </summary>
        private void DisposeSubscribers()
        {
            for (int i = 0; i < NUMBER_OF_SUBSCRIBERS; i++)
            {
                if (this.testSubscribers[i] != null)
                {
                    this.testSubscribers[i].Dispose();
                }
                this.testSubscribers[i] = null;
            }  
        }

        /// <summary>
        /// Same pattern as DisposeSubscribers. The tests shown here never fill testPublishers, so
        /// this loop usually finds only nulls.
        /// </summary>
        private void DisposePublishers()
        {
            for (int i = 0; i < NUMBER_OF_PUBLISHERS; i++)
            {
                if (this.testPublishers[i] != null)
                {
                    this.testPublishers[i].Dispose();
                }
                this.testPublishers[i] = null;
            }
        }
        #endregion

        #region Tests functions        
        /// <summary>
        /// Runs two identical rounds against one publisher and one subscriber. Each round publishes
        /// Ev1, blocks until the client sets RequestIsDone, then publishes Ev2 and TestDone and
        /// blocks until TestIsDone is set. The client must set each flag and pulse its own monitor;
        /// neither wait has a timeout, so a missing pulse hangs the test. shouldTestSubscriber
        /// picks whether the client exercises subscriber requests or publisher requests during a
        /// notification.
        /// </summary>
        private void TestSubscriberOrPublisherRequestsDuringNotification(bool isSyncPublisher, bool isSyncSubscriber, bool shouldTestSubscriber)
        {
            NotificationType pubNotificationType = isSyncPublisher ? NotificationType.Synchronous : NotificationType.ASynchronous;
            NotificationType subNotificationType = isSyncSubscriber ? NotificationType.Synchronous : NotificationType.ASynchronous;
            IPublisher<TestEnum, object> publisher = PublishSubscribeFactory<TestEnum, object>.GetPublisher(pubNotificationType, PublisherType.Private, "TestSubscriberOrPublisherRequestsDuringNotification tester", this);
            // A synchronous subscriber is created Private and an asynchronous one Shared. The same
            // mapping is used in TestMessageOrder.
            SubscriberType subType = (subNotificationType == NotificationType.Synchronous) ? SubscriberType.Private : SubscriberType.Shared;
            ISubscriber<TestEnum, object> subscriber = PublishSubscribeFactory<TestEnum, object>.GetSubscriber(subNotificationType, subType, "TestSubscriberOrPublisherRequestsDuringNotification Subscriber", this);
            TestSubscribeUnsubscribeDuringNotificationClient esc;
            try
            {
                // The client gets both ends of the connection so that its handlers can issue
                // requests while a notification is still in progress.
                esc = new TestSubscribeUnsubscribeDuringNotificationClient(subscriber, publisher, shouldTestSubscriber);
                subscriber.Subscribe(TestEnum.Ev1, new SubscriberNotificationHandler<object>(esc.OnEvent));
                if (!shouldTestSubscriber) // in this case, subscriber sends message which leads publisher to call a request
                {
                    subscriber.Subscribe (TestEnum.Ev2, new SubscriberNotificationHandler<object> (esc.OnSecondEvent));
                }
                publisher.Subscribe (subscriber, TestEnum.Ev1);

                subscriber.Subscribe(TestEnum.TestDone, new SubscriberNotificationHandler<object>(esc.OnTestDone));
                // TestDone goes through the same pair as Ev1, so its handler runs only after the
                // publisher has registered this subscriber for it.
                publisher.Subscribe(subscriber, TestEnum.TestDone);

                // call for the first request
                publisher.Publish (TestEnum.Ev1, null);
                // Locks on the client object, which is the monitor the client pulses. The while
                // loop re-checks the flag, so a flag set before Wait is reached, or a wakeup with
                // no real signal, is handled.
                lock(esc)
                {
                    while (!esc.RequestIsDone)
                    {
                        Monitor.Wait(esc);
                    }
                    // Cleared while the lock is still held so that the second round's wait cannot
                    // pass on the first round's signal.
                    esc.RequestIsDone = false;
                }

                // Ev2 and TestDone are published back to back; only the TestDone wait below orders
                // this round against the next.
                publisher.Publish(TestEnum.Ev2, null); 
                publisher.Publish(TestEnum.TestDone, null);
                lock(esc)
                {
                    while (!esc.TestIsDone)
                    {
                        Monitor.Wait(esc);
                    }
                    // Reset for the same reason as RequestIsDone: the second round must see a
                    // fresh signal.
                    esc.TestIsDone = false;
                }
                // call for the second request
                publisher.Publish(TestEnum.Ev1, null);
                lock(esc)
                {
                    while (!esc.RequestIsDone)
                    {
                        Monitor.Wait(esc);
                    }
                    esc.RequestIsDone = false;
                }
                publisher.Publish(TestEnum.Ev2, null);

                publisher.Publish(TestEnum.TestDone, null);
                lock(esc)
                {
                    while (!esc.TestIsDone)
                    {
                        Monitor.Wait(esc);
                    }
                    esc.TestIsDone = false;
                }
            }
            finally
            {
                // Runs on both success and exception. The subscriber is disposed before the
                // publisher, and the client object holds no resources that need releasing.
                subscriber.Dispose();
                publisher.Dispose();
            }
        }

        /// <summary>
        /// Tests notification order for a specific publisher-subscriber type
        /// </summary>
        /// <param name="useRemote">Shows if we should use a remote publisher or local publisher</param>
        /// <param name="isSyncPublisher">Shows if publisher is synchronous or asnychronous </param>
        /// <param name="isSyncSubscriber">Shows if subscriber is synchronous or asnychronous </param>
        private void TestMessageOrder(bool useRemote, bool isSyncPublisher, bool isSyncSubscriber)
        {
            // Stays null in the local case; the finally block unloads it only when a remote domain
            // was actually created.
            AppDomain remoteDomain = null;
            
            NotificationType pubNotificationType = isSyncPublisher ? NotificationType.Synchronous : NotificationType.ASynchronous;
            NotificationType subNotificationType = isSyncSubscriber ? NotificationType.Synchronous : NotificationType.ASynchronous;
            try
            {
                IPublisher<TestEnum, int> publisher;                
                String publisherId = "TestMessageOrder tester";
                if (!useRemote)
                {
                    publisher = PublishSubscribeFactory<TestEnum, int>.GetPublisher(pubNotificationType, PublisherType.Private, publisherId, this);
                }
                else
                {
                    // The wrapper runs in a new AppDomain, so the publisher lives there and calls
                    // back into the local subscribers and into this owner across the domain
                    // boundary.
                    AppDomainTestWrapper<TestEnum, int> appDomainWrapper = this.GetAppDomainTestWrapper<TestEnum, int>("TestMessageOrderAppDomain", out remoteDomain);
                    publisher = appDomainWrapper.GetPublisher(pubNotificationType, PublisherType.Private, publisherId, this);
                }

                SubscriberType subType = (subNotificationType == NotificationType.Synchronous) ? SubscriberType.Private : SubscriberType.Shared;

                // Each TestClient gets its index, and every subscriber is registered for Ev1 on
                // both sides: the handler inside the subscriber and the subscription on the
                // publisher.
                TestClient[] cls = new TestClient[NUMBER_OF_SUBSCRIBERS];
                for (int i = 0; i < NUMBER_OF_SUBSCRIBERS; i++)
                {
                    cls[i] = new TestClient(i);
                    // Stored in the instance array rather than a local, so CleanTest disposes
                    // these subscribers; this method disposes only the publisher.
                    testSubscribers[i] = PublishSubscribeFactory<TestEnum, int>.GetSubscriber(subNotificationType, subType, this.clientIDs[i], this);
                    testSubscribers[i].Subscribe(TestEnum.Ev1, new SubscriberNotificationHandler<int>(cls[i].ClientHandlerForMsgOrder));
                    publisher.Subscribe(testSubscribers[i], TestEnum.Ev1);
                }                
                // Publishes the values 0 to 49 in order with a 5 ms pause between them, roughly
                // 250 ms in total, so handlers receive an ordered sequence they can check.
                for (int i = 0; i < 50; i++)
                {
                    publisher.Publish(TestEnum.Ev1, i);
                    Thread.Sleep(5);
                }
                for (int i = 0; i < NUMBER_OF_SUBSCRIBERS; i++)
                {
                }

                // Disposed inside the try, so an exception earlier in the method skips this call,
                // though the domain is still unloaded below.
                publisher.Dispose();
            }
            finally
            {
                // Unloading the domain also tears down the remote publisher along with the
                // wrapper.
                if (useRemote)
                {
                    if (remoteDomain != null)
                    {
                        AppDomain.Unload(remoteDomain);
                    }                    
                }
            }
        }

        private AppDomainTestWrapper<T, Z> GetAppDomainTestWrapper<T, Z> (String appDomainName, out AppDomain ad) {
            ad = AppDomain.CreateDomain(appDomainName);
            Assembly asmb = Assembly.GetExecutingAssembly();
            // CodeBase is a file URI; Uri.LocalPath turns it into the plain file-system path that
            // CreateInstanceFromAndUnwrap expects.
            String path = new Uri(asmb.CodeBase).LocalPath;
            // FullName of the closed generic type includes its type arguments, so the instance is
            // created with the same T and Z as requested.
            Type t = typeof(AppDomainTestWrapper<T, Z>);
            String typeName = t.FullName;
            return (AppDomainTestWrapper<T, Z>)ad.CreateInstanceFromAndUnwrap(path, typeName);
        }
        
        /// <summary>
        /// Tests remote/local synchronous/asynchronous publishers with synchronous subscribers
        /// </summary>
        /// <param name="useRemote">Shows if we should use a remote publisher or local publisher</param>
        /// <param name="isSyncPublisher">Shows if publisher is synchronous or asnychronous </param>
        /// <param name="isSyncSubscriber">Shows if subscriber is synchronous or asnychronous </param>
        private void TestPublisher(bool useRemote, bool isSyncPublisher, bool isSyncSubscriber)
        {
            // Builds ten private subscribers, registers one of them for Ev1 and the rest for Ev2,
            // tries two unsubscriptions on subscriber 0, and then attaches Ev1 handlers to every
            // subscriber. It publishes Ev1, registers subscriber 1 for TestDone and blocks with no
            // timeout until TestEnded runs.
            AppDomain remoteDomain = null;
            NotificationType pubNotificationType = isSyncPublisher ? NotificationType.Synchronous : NotificationType.ASynchronous;
            NotificationType subNotificationType = isSyncSubscriber ? NotificationType.Synchronous : NotificationType.ASynchronous;
            IPublisher<TestEnum, int> publisher = null;
            try
            {
                // Subscribers are created before the publisher and get IDs "Subscriber #0" through
                // "Subscriber #9" from clientIDs.
                for (int i = 0; i < NUMBER_OF_SUBSCRIBERS; i++)
                {
                    testSubscribers[i] = PublishSubscribeFactory<TestEnum, int>.GetSubscriber(subNotificationType, SubscriberType.Private, this.clientIDs[i], this);
                }
                String publisherId = "TestPublisher tester";
                if (!useRemote)
                {
                    publisher = PublishSubscribeFactory<TestEnum, int>.GetPublisher(pubNotificationType, PublisherType.Private, publisherId, this);
                }
                else
                {
                    AppDomainTestWrapper<TestEnum, int> appDomainWrapper = this.GetAppDomainTestWrapper<TestEnum, int>("TestSynchronicPublisherAppDomain", out remoteDomain);
                    publisher = appDomainWrapper.GetPublisher(pubNotificationType, PublisherType.Private, publisherId, this);                    
                }

                // Subscribers subscribe for this publisher
                for (int i = 0; i < NUMBER_OF_SUBSCRIBERS; i++)
                {
                    // Only index 1 is registered for Ev1; every other index, including 0, is
                    // registered for Ev2.
                    if (i == 1)
                    {
                        publisher.Subscribe(testSubscribers[i], TestEnum.Ev1);
                    }
                    else
                    {
                        publisher.Subscribe(testSubscribers[i], TestEnum.Ev2);
                    }
                }
                // A fixed one-second pause. Only timing, not any signal, places the following
                // unsubscriptions after the subscriptions.
                Thread.Sleep(1000);

                // First subscriber unSubscribe two event types
                publisher.Unsubscribe(testSubscribers[0], TestEnum.Ev1);
                // Subscriber 0 was never registered for Ev1, so this waits up to 10 s for
                // OnUnsubscriptionFail to set the flag and pulse. The check is an if rather than a
                // loop, so a timeout just lets the test continue.
                lock(this)
                {
                    if (!this.wasPublisherUnsubscriptionFail)
                    {
                        Monitor.Wait(this, 10000);
                    }
                }
                // Ev2 is the type subscriber 0 actually holds, so this unsubscription matches an
                // existing registration.
                publisher.Unsubscribe(testSubscribers[0], TestEnum.Ev2);
                Thread.Sleep(1000);

                // Every subscriber gets a handler on a fresh TestClient, but at the publisher only
                // subscriber 1 is registered for Ev1. The loop indexes testSubscribers by
                // NUMBER_OF_CLIENTS.
                for (int i = 0; i < NUMBER_OF_CLIENTS; i++)
                {
                    TestClient cl = new TestClient(i);
                    testSubscribers[i].Subscribe(TestEnum.Ev1, new SubscriberNotificationHandler<int>(cl.ClientHandler));
                }
                int intValue = 1;

                // if publisher is synchronous, the following call return afther messgae is
                // delivered to the subscribers
                publisher.Publish(TestEnum.Ev1, intValue);

                // wait for an event notifies that it's ended EventDone variable will be updated
                testSubscribers[1].Subscribe(TestEnum.TestDone, new SubscriberNotificationHandler<int>(this.TestEnded));
                // The TestDone wiring is added only after Ev1 has been published, and only on
                // subscriber 1, whose handler is TestEnded.
                publisher.Subscribe(testSubscribers[1], TestEnum.TestDone);
                publisher.Publish(TestEnum.TestDone, 0);
                // Blocks until TestEnded sets testEnded under the same lock and pulses. There is
                // no timeout, so an undelivered TestDone leaves the test waiting.
                lock (this)
                {
                    while (!this.testEnded)
                    {
                        Monitor.Wait(this);
                    }
                }
            }
            finally
            {
                // The publisher is null if its creation threw, so the null check keeps the finally
                // block from failing on top of the original exception.
                if (publisher != null)
                {
                    // dispose for all synchronous publishers
                    publisher.Dispose();
                }
                if (useRemote)
                {
                    if (remoteDomain != null)
                    {
                        AppDomain.Unload(remoteDomain);
                    }
                }
            }
        }

        /// <summary>
        ///  Tests remote/local synchronous/asynchronous subscribers with synchronous publishers
        /// </summary> 
        /// <param name="useRemote">Shows if we should use a remote publisher or local publisher</param>
        /// <param name="isSyncPublisher">Shows if publisher is synchronous or asnychronous </param>
        /// <param name="isSyncSubscriber">Shows if subscriber is synchronous or asnychronous </param>
        private void TestSubscriber(bool useRemote, bool isSyncPublisher, bool isSyncSubscriber)
        {
            // Splits ten subscribers between Ev1 and Ev2 by index and registers all of them for
            // TestDone. It runs two rounds, each publishing one event type and then TestDone, and
            // polls the static numOfNotifications until it reaches NUMBER_OF_CLIENTS before
            // resetting it for the next round.
            AppDomain remoteDomain = null;
            NotificationType pubNotificationType = isSyncPublisher ? NotificationType.Synchronous : NotificationType.ASynchronous;
            NotificationType subNotificationType = isSyncSubscriber ? NotificationType.Synchronous : NotificationType.ASynchronous;
            IPublisher<TestEnum, int> publisher = null;
            try
            {
                if (!useRemote)
                {
                    publisher = PublishSubscribeFactory<TestEnum, int>.GetPublisher(pubNotificationType, PublisherType.Private, "TestSubscriber server tester", this);
                }
                else
                {
                    AppDomainTestWrapper<TestEnum, int> appDomainWrapper = this.GetAppDomainTestWrapper<TestEnum, int>("TestSynchronicPublisherAppDomain", out remoteDomain);
                    publisher = appDomainWrapper.GetPublisher(pubNotificationType, PublisherType.Private, "TestSubscriber tester", this);
                }
                // Running sums of the indices in each group. With ten clients, indices 0, 3, 6 and
                // 9 go to Ev1 for a sum of 18, and indices 1, 2, 4, 5, 7 and 8 go to Ev2 for a sum
                // of 45.
                int intValOfEv1 = 0, intValOfEv2 = 0;
                for (int i = 0; i < NUMBER_OF_CLIENTS; i++)
                {
                    TestClient cl = new TestClient(i);
                    // Each subscriber gets a unique ID of the form "TestSubscriber client
                    // tester_<i>".
                    testSubscribers[i] = PublishSubscribeFactory<TestEnum, int>.GetSubscriber(subNotificationType, SubscriberType.Private, "TestSubscriber client tester_" + i, this);
                    // i % 3 == 0 selects 4 of the 10 indices for Ev1; the other 6 get Ev2.
                    if (i % 3 == 0)
                    {
                        testSubscribers[i].Subscribe(TestEnum.Ev1, new SubscriberNotificationHandler<int>(cl.ClientHandler));
                        publisher.Subscribe(testSubscribers[i], TestEnum.Ev1);
                        intValOfEv1 += i;
                    }
                    else
                    { 
                        testSubscribers[i].Subscribe(TestEnum.Ev2, new SubscriberNotificationHandler<int>(cl.ClientHandler));
                        publisher.Subscribe(testSubscribers[i], TestEnum.Ev2);
                        intValOfEv2 += i;
                    }
                    // TestDone goes to every subscriber whatever its group, so each round should
                    // bring exactly ten TestDone notifications.
                    testSubscribers[i].Subscribe(TestEnum.TestDone, new SubscriberNotificationHandler<int>(cl.EventDone));
                    publisher.Subscribe(testSubscribers[i], TestEnum.TestDone);
                }

                // first round - only subscribers of ev1 get the notifications            
                publisher.Publish(TestEnum.Ev1, 1);

                // if publisher is synchronous call below won't exit until EventDone is increased
                // but for asynchronous publisher there's no guarantee...
                publisher.Publish(TestEnum.TestDone, 0);

                // Polls every 10 ms with no timeout. In this class only IncreaseNumOfNotifications
                // raises the counter, and the test uses exact equality, so a count that skips past
                // 10 keeps it spinning.
                while (numOfNotifications != NUMBER_OF_CLIENTS)
                {
                    Thread.Sleep(10);
                }

                // Both statics are cleared so the second round starts counting and accumulating
                // from zero.
                numOfNotifications = 0;
                intVal = 0;

                // Second round - only subscribers of ev2 get the notification
                publisher.Publish(TestEnum.Ev2, 1);
                publisher.Publish(TestEnum.TestDone, 0);
                // Same wait as the first round, now for the TestDone notifications that follow
                // Ev2.
                while (numOfNotifications != NUMBER_OF_CLIENTS)
                {
                    Thread.Sleep(10);
                }
                numOfNotifications = 0;
                // Prints the library's report of its internal subscriber list once both rounds are
                // done.
                Console.WriteLine (InternalSubscriberBase.GetInternalSubscriberListReport());
            }
            finally
            {
                if (publisher != null)
                {
                    publisher.Dispose();
                }
                if (useRemote)
                {
                    if (remoteDomain != null)
                    {
                        AppDomain.Unload(remoteDomain);
                    }
                }
            }
            
            
        }        
        
        /// <summary>
        /// Tests publisher callbacks to subscribers (not for remote publishers)
        /// The test includes publish with no event type and publish with event type function
        /// with no parameters.
        /// </summary>
        public void TestSimpleCallbackStyle()
        {
            // Wires two synchronous subscribers, one Private and one Shared created with the same
            // ID string, to the same EventDone handler. It then publishes TestDone once to all
            // registered subscribers and once more through the overload that targets subs1 alone.
            TestClient client = new TestClient(0);
            IPublisher<TestEnum, int> publ1 = PublishSubscribeFactory<TestEnum, int>.GetPublisher(NotificationType.Synchronous, PublisherType.Private, "TestSimpleCallbackStylePublisher tester", this);
            ISubscriber<TestEnum, int> subs1 = PublishSubscribeFactory<TestEnum, int>.GetSubscriber(NotificationType.Synchronous, SubscriberType.Private, "TestSimpleCallbackStyleSubscriber tester", this);
            ISubscriber<TestEnum, int> subs2 = PublishSubscribeFactory<TestEnum, int>.GetSubscriber(NotificationType.Synchronous, SubscriberType.Shared, "TestSimpleCallbackStyleSubscriber tester", this);
            try
            {
                //************************No filter: Check publish separately to two subscribers************
                subs1.Subscribe(TestEnum.TestDone, new SubscriberNotificationHandler<int>(client.EventDone));
                subs2.Subscribe(TestEnum.TestDone, new SubscriberNotificationHandler<int>(client.EventDone));
                publ1.Subscribe(subs1, TestEnum.TestDone);
                publ1.Subscribe(subs2, TestEnum.TestDone);
                publ1.Publish(TestEnum.TestDone, 2);
                // The overload that takes a subscriber aims the second value 2 at subs1 only, as
                // opposed to the broadcast on the line above.
                publ1.Publish(subs1, TestEnum.TestDone, 2);
            }
            finally
            {
                // Disposes the publisher first and then both subscribers, whether or not
                // publishing threw.
                publ1.Dispose();
                subs1.Dispose();
                subs2.Dispose();
            }
        }

		/// <summary>
		/// Uses the generics with no event-type parameter: the subscriber attaches a handler
		/// together with an OddMessageFilter, and the publisher sends one even value and one odd
		/// value so that each outcome of the filter is exercised.
		/// </summary>
		public void TestSimpleFilterMessages() 
		{
			TestClient client = new TestClient(0);
            IPublisher<int> publ1 = PublishSubscribeFactory<int>.GetPublisher(NotificationType.Synchronous, PublisherType.Private, "TestFilterMessagesPublisher tester", this);
			ISubscriber<int> subs1 = PublishSubscribeFactory<int>.GetSubscriber(NotificationType.Synchronous, SubscriberType.Private, "TestFilterMessagesSubscriber tester", this);
            try
            {
                IPublishSubscribFilter filter = new OddMessageFilter();
                // The filter is passed when the handler is attached inside the subscriber, not
                // when the publisher registers the subscriber.
                subs1.Subscribe(new SubscriberNotificationHandler<int>(client.EventDone), filter);
                publ1.Subscribe (subs1);
                publ1.Publish(2);
                publ1.Publish(3);
            }
            finally
            {
                subs1.Dispose();
                publ1.Dispose();
            }
		}

		/// <summary>
		/// Tests Publisher Sbuscriber interaction. The test includes publish with no event type and publish with event type function call
		/// </summary>
		public void TestSimpleActivationOfPubSubWithNoEventType()
		{
            // Uses the short factory overload that takes only an ID and an owner. Its handler is
            // TestEnded, so delivery of the single published value 8 is what releases the wait
            // below.
            ISubscriber<int> subs1 = PublishSubscribeFactory<int>.GetSubscriber("TestSimpleActivationOfPubSubWithNoEventType subscriber", this);
            subs1.Subscribe(new SubscriberNotificationHandler<int>(this.TestEnded));
            
            // An asynchronous Shared publisher, so Publish may return before delivery; the lock
            // and wait below cover that gap.
            IPublisher<int> publ1 = PublishSubscribeFactory<int>.GetPublisher(NotificationType.ASynchronous, PublisherType.Shared, "TestSimpleActivationOfPubSubWithNoEventType publisher",this);

            try
            {
                publ1.Subscribe(subs1);
                publ1.Publish(8);
                // Waits without a timeout until TestEnded sets testEnded and pulses under this
                // same lock.
                lock (this)
                {
                    while (!this.testEnded)
                    {
                        Monitor.Wait(this);
                    }
                }
            }
            finally
            {
                subs1.Dispose();
                publ1.Dispose();
            }
			
		}

        /// <summary>
        /// Two Shared subscribers with different IDs route Ev1 to the same client method. The first
        /// publish reaches both; subs2 is then removed on both sides before a second publish.
        /// </summary>
        public void TestTwoSubscriptionWithTheSameInnerSubscriber()
        {
            IPublisher<TestEnum, object> publ1 = PublishSubscribeFactory<TestEnum, object>.GetPublisher(NotificationType.Synchronous, PublisherType.Private, "TestTwosubscriptionWithTheSameInnerSubscriber tester", this);
            ISubscriber<TestEnum, object> subs1 = PublishSubscribeFactory<TestEnum, object>.GetSubscriber(NotificationType.Synchronous, SubscriberType.Shared, "First TestTwosubscriptionWithTheSameInnerSubscriber Subscriber", this);
            ISubscriber<TestEnum, object> subs2 = PublishSubscribeFactory<TestEnum, object>.GetSubscriber(NotificationType.Synchronous, SubscriberType.Shared, "Second TestTwosubscriptionWithTheSameInnerSubscriber Subscriber", this);
            try
            {
                TestExceptionClient esc = new TestExceptionClient(false);
                subs1.Subscribe(TestEnum.Ev1, new SubscriberNotificationHandler<object>(esc.OnEvent));
                subs2.Subscribe(TestEnum.Ev1, new SubscriberNotificationHandler<object>(esc.OnEvent));
                publ1.Subscribe(subs1, TestEnum.Ev1);
                publ1.Subscribe(subs2, TestEnum.Ev1);
                publ1.Publish(TestEnum.Ev1, null);
                // The handler inside subs2 is removed first and the publisher's registration
                // second, the reverse of the order in which they were set up.
                subs2.Unsubscribe(TestEnum.Ev1);
                publ1.Unsubscribe(subs2, TestEnum.Ev1);
                publ1.Publish(TestEnum.Ev1, null);  
            }
            finally
            {
                subs1.Dispose();
                subs2.Dispose();
                publ1.Dispose();
            }
        }

        /// <summary>
        /// Arguments are (isSyncPublisher, isSyncSubscriber, shouldTestSubscriber); these four
        /// wrappers pass true as the last argument to cover the subscriber-request cases.
        /// </summary>
        public void TestSubscriberRequestsDuringNotificationSyncSubscriberSyncPublisher()
        {
            TestSubscriberOrPublisherRequestsDuringNotification(true, true, true);
        }
        public void TestSubscriberRequestsDuringNotificationASyncSubscriberSyncPublisher()
        {
            TestSubscriberOrPublisherRequestsDuringNotification(true, false, true);
        }
        public void TestSubscriberRequestsDuringNotificationSyncSubscriberASyncPublisher()
        {
            TestSubscriberOrPublisherRequestsDuringNotification(false, true, true);
        }
        public void TestSubscriberRequestsDuringNotificationASyncSubscriberASyncPublisher()
        {
            TestSubscriberOrPublisherRequestsDuringNotification(false, false, true);
        }

        /// <summary>
        /// These four wrappers pass false as the last argument, which also makes the helper
        /// subscribe the Ev2 handler OnSecondEvent.
        /// </summary>
        public void TestPublisherRequestsDuringNotificationSyncSubscriberSyncPublisher()
        {
            TestSubscriberOrPublisherRequestsDuringNotification(true, true, false);
        }
        public void TestPublisherRequestsDuringNotificationSyncSubscriberASyncPublisher()
        {
            TestSubscriberOrPublisherRequestsDuringNotification(false, true, false);
        }
        public void TestPublisherRequestsDuringNotificationASyncSubscriberASyncPublisher()
        {
            TestSubscriberOrPublisherRequestsDuringNotification(false, false, false);
        }

        public void TestPublisherRequestsDuringNotificationASyncSubscriberSyncPublisher()
        {
            TestSubscriberOrPublisherRequestsDuringNotification(true, false, false);
        }

        /// <summary>
        /// Uses three subscriber/publisher pairs keyed by TestEnum, Identifier and int, all
        /// asynchronous and Shared. Each subscriber registers two keys, each publisher publishes
        /// both, and a separate TestDone pair then calls TestEnded so the method has a point to
        /// wait on.
        /// </summary>
        public void TestMultipleEventTypes ()
        {
            TestExceptionClient esc = new TestExceptionClient(false);
            // create 3 diferent subscribers with 3 diferent types 
            ISubscriber<TestEnum, object> subscriber1 = PublishSubscribeFactory<TestEnum, object>.GetSubscriber (NotificationType.ASynchronous, SubscriberType.Shared, "S1", this);
            ISubscriber<Identifier, object> subscriber2 = PublishSubscribeFactory<Identifier, object>.GetSubscriber (NotificationType.ASynchronous, SubscriberType.Shared, "S2", this);
            ISubscriber<int, object> subscriber3 = PublishSubscribeFactory<int, object>.GetSubscriber (NotificationType.ASynchronous, SubscriberType.Shared, "S3", this);
            // create 3 diferent publishers with 3 diferent types 
            IPublisher<TestEnum, object> publisher1 = PublishSubscribeFactory<TestEnum, object>.GetPublisher (NotificationType.ASynchronous, PublisherType.Shared, "P1", this);
            IPublisher<Identifier, object> publisher2 = PublishSubscribeFactory<Identifier, object>.GetPublisher (NotificationType.ASynchronous, PublisherType.Shared, "P2", this);
            IPublisher<int, object> publisher3 = PublishSubscribeFactory<int, object>.GetPublisher (NotificationType.ASynchronous, PublisherType.Shared, "P3", this);
            
            try
            {
                // Subscribe to messages
                subscriber1.Subscribe (TestEnum.Ev1, new SubscriberNotificationHandler<object> (esc.OnEvent));
                subscriber1.Subscribe (TestEnum.Ev2, new SubscriberNotificationHandler<object> (esc.OnEvent));
                // The same Identifier instances are used for the subscriber handler, the publisher
                // registration and Publish, so all three calls see the same key object.
                Identifier s2Event1 = new Identifier ("s2Event1");
                subscriber2.Subscribe (s2Event1, new SubscriberNotificationHandler<object> (esc.OnEvent));
                Identifier s2Event2 = new Identifier ("s2Event2");
                subscriber2.Subscribe (s2Event2, new SubscriberNotificationHandler<object> (esc.OnEvent));
                subscriber3.Subscribe (444, new SubscriberNotificationHandler<object> (esc.OnEvent));
                subscriber3.Subscribe (777, new SubscriberNotificationHandler<object> (esc.OnEvent));
                
                
                // Trigger messages
                publisher1.Subscribe (subscriber1, TestEnum.Ev1);
                publisher1.Subscribe (subscriber1, TestEnum.Ev2);
                
                publisher2.Subscribe (subscriber2, s2Event1);
                publisher2.Subscribe (subscriber2, s2Event2);
                
                publisher3.Subscribe (subscriber3, 444);
                publisher3.Subscribe (subscriber3, 777);
                
                publisher1.Publish (TestEnum.Ev1, "aaa");
                publisher1.Publish (TestEnum.Ev2, "aaa");
                publisher2.Publish (s2Event1, "aaa");
                publisher2.Publish (s2Event2, "aaa");
                publisher3.Publish (444, "aaa");
                publisher3.Publish (777, "aaa");
                
                // Create new publisher to finish the test
                IPublisher<TestEnum, int> testEndPublisher = PublishSubscribeFactory<TestEnum, int>.GetPublisher (NotificationType.ASynchronous, PublisherType.Shared, "TestMultipleEventTypes test end publisher", this);
                ISubscriber<TestEnum, int> testEndSubscriber = PublishSubscribeFactory<TestEnum, int>.GetSubscriber (NotificationType.ASynchronous, SubscriberType.Shared, "TestMultipleEventTypes test end subsc", this);
                testEndSubscriber.Subscribe (TestEnum.TestDone, new SubscriberNotificationHandler<int> (this.TestEnded));
                testEndPublisher.Subscribe (testEndSubscriber, TestEnum.TestDone);
                testEndPublisher.Publish (TestEnum.TestDone, 444);

                // Blocks without a timeout until TestEnded has run on the end-of-test subscriber.
                lock (this)
                {
                    while (!this.testEnded)
                    {
                        Monitor.Wait(this);
                    }
                }
                // The end-of-test pair is disposed inside the try, so an exception above skips
                // disposing it; the six main objects are disposed in the finally.
                testEndSubscriber.Dispose();
                testEndPublisher.Dispose();
            }
            finally
            {
                subscriber1.Dispose();
                subscriber2.Dispose();
                subscriber3.Dispose();
                publisher1.Dispose();
                publisher2.Dispose();
                publisher3.Dispose();
            }
        }


        /// <summary>
        /// This function checks order of messages from publishers to local subscribers 
        /// </summary>
        public void TestMessageOrderLocalSyncPublisherSyncSubscriber()
        {
            // Arguments to TestMessageOrder are (useRemote, isSyncPublisher, isSyncSubscriber);
            // the local variants pass false first.
            this.TestMessageOrder(false, true, true);
        }

        public void TestMessageOrderLocalASyncPublisherSyncSubscriber()
        {
            this.TestMessageOrder(false, false, true);
        }

        public void TestMessageOrderLocalSyncPublisherASyncSubscriber()
        {
            this.TestMessageOrder(false, true, false);
        }

        public void TestMessageOrderLocalASyncPublisherASyncSubscriber()
        {
            this.TestMessageOrder(false, false, false);
        }

        /// <summary>
        /// This function checks order of messages from publishers to remote subscribers 
        /// </summary>
        public void TestMessageOrderRemoteSyncPublisherSyncSubscriber()
        {
            // The remote variants pass true first, so the publisher is created in a separate
            // AppDomain that is unloaded at the end.
            this.TestMessageOrder(true, true, true);
        }

        public void TestMessageOrderRemoteASyncPublisherSyncSubscriber()
        {
            this.TestMessageOrder(true, false, true);
        }

        public void TestMessageOrderRemoteSyncPublisherASyncSubscriber()
        {
            this.TestMessageOrder(true, true, false);
        }

        public void TestMessageOrderRemoteASyncPublisherASyncSubscriber()
        {
            this.TestMessageOrder(true, false, false);
        }
        
        /// <summary>
        /// Tests a case wherein subscriber function raises an exception
        /// </summary>
        public void TestClientException()
        {
            // Two synchronous subscribers listen for Ev1; the handler on the first is built to
            // throw. Ev1 is published twice so that the run also shows whether delivery continues
            // after a handler has thrown.
            String subscriberID = "TestClientException tester1";
            String subscriberID2 = "TestClientException tester2";

            // test client that throws an exception on event callback
            TestExceptionClient ebaseWithException = new TestExceptionClient(true);
            // test client that does not throw an exception
            TestExceptionClient ebase = new TestExceptionClient(false);
            ISubscriber<TestEnum, object> subsc1 = PublishSubscribeFactory<TestEnum, object>.GetSubscriber(NotificationType.Synchronous, SubscriberType.Private, subscriberID,this);
            ISubscriber<TestEnum, object> subsc2 = PublishSubscribeFactory<TestEnum, object>.GetSubscriber(NotificationType.Synchronous, SubscriberType.Private, subscriberID2,this);
            IPublisher<TestEnum, object> publ1 = PublishSubscribeFactory<TestEnum, object>.GetPublisher(NotificationType.Synchronous, PublisherType.Private, "TestClientException publisher",this);
            try
            {
                subsc1.Subscribe(TestEnum.Ev1, new SubscriberNotificationHandler<object>(ebaseWithException.OnEvent));
                subsc2.Subscribe(TestEnum.Ev1, new SubscriberNotificationHandler<object>(ebase.OnEvent));
                publ1.Subscribe(subsc1, TestEnum.Ev1);
                publ1.Subscribe(subsc2, TestEnum.Ev1);
                publ1.Publish(TestEnum.Ev1, null);
                // The second publish repeats the first, checking behaviour after the earlier
                // exception rather than only on first contact.
                publ1.Publish(TestEnum.Ev1, null);
            }
            finally
            {
                publ1.Dispose();
                subsc1.Dispose();
                subsc2.Dispose();
            }
        }
        
        /// <summary>
        /// Tests a case wherein publisher function raises an exception
        /// </summary>
        public void TestSubscriberException()
        {
            // The throwing side moves from the handler to the subscriber object: both clients get
            // false, while the first SyncSubscriberForExceptionTest is created with true and the
            // second with false. The rest of the flow matches TestClientException.
            Identifier subscriberID = new Identifier("TestClientException tester1");
            Identifier subscriberID2 = new Identifier("TestClientException tester2");

            TestExceptionClient ebaseWithException = new TestExceptionClient(false);
            // test client that does not throw an exception
            TestExceptionClient ebase = new TestExceptionClient(false);
            // Constructed directly instead of through the factory, taking an Identifier ID rather
            // than a string.
            ISubscriber<TestEnum, object> subsc1 = new SyncSubscriberForExceptionTest(true, subscriberID, this);
            ISubscriber<TestEnum, object> subsc2 = new SyncSubscriberForExceptionTest(false, subscriberID2, this);
            IPublisher<TestEnum, object> publ1 = PublishSubscribeFactory<TestEnum, object>.GetPublisher(NotificationType.Synchronous, PublisherType.Private, "TestClientException publisher", this);
            try
            {
                subsc1.Subscribe(TestEnum.Ev1, new SubscriberNotificationHandler<object>(ebaseWithException.OnEvent));
                subsc2.Subscribe(TestEnum.Ev1, new SubscriberNotificationHandler<object>(ebase.OnEvent));
                publ1.Subscribe(subsc1, TestEnum.Ev1);
                publ1.Subscribe(subsc2, TestEnum.Ev1);
                publ1.Publish(TestEnum.Ev1, null);
                publ1.Publish(TestEnum.Ev1, null);

            }
            finally
            {
                publ1.Dispose();
                subsc1.Dispose();
                subsc2.Dispose();
            }
        }

        /// <summary>
        /// This function checks whether local synchronous publisher publishes events to various
        /// synchronous subscribers
        /// </summary>              
		public void TestLocalSyncPublisherSyncSubscriber()
		{
            // Arguments to TestPublisher are (useRemote, isSyncPublisher, isSyncSubscriber).
            this.TestPublisher(false, true, true);
		}

		public void TestLocalASyncPublisherSyncSubscriber()
		{
            this.TestPublisher(false, false, true);
		}
		
		public void TestLocalSyncPublisherASyncSubscriber()
		{
            this.TestPublisher(false, true, false);
		}
		
		public void TestLocalASyncPublisherASyncSubscriber()
		{
            this.TestPublisher(false, false, false);
		}

		public void TestLocalSyncSubscriberSyncPublisher()
		{
            // Arguments to TestSubscriber are (useRemote, isSyncPublisher, isSyncSubscriber), the
            // same order as for TestPublisher.
            this.TestSubscriber(false, true, true);
		}

		public void TestLocalASyncSubscriberSyncPublisher()
		{
            this.TestSubscriber(false, false, true);
		}

		public void TestLocalSyncSubscriberASyncPublisher()
		{
            this.TestSubscriber(false, true, false);
		}

		public void TestLocalASyncSubscriberASyncPublisher()
		{
            this.TestSubscriber(false, false, false);
		}

		public void TestRemoteSyncPublisherSyncSubscriber()
		{
            this.TestPublisher(true, true, true);
		}

		public void TestRemoteASyncPublisherSyncSubscriber()
		{
            this.TestPublisher(true, false, true);
		}
		
		public void TestRemoteSyncPublisherASyncSubscriber()
		{
            this.TestPublisher(true, true, false);
		}
		
		public void TestRemoteASyncPublisherASyncSubscriber()
		{
            this.TestPublisher(true, false, false);
		}

		public void TestRemoteSyncSubscriberSyncPublisher()
		{
            this.TestSubscriber(true, true, true);
		}

		public void TestRemoteASyncSubscriberSyncPublisher()
		{
            this.TestSubscriber(true, false, true);
		}

		public void TestRemoteSyncSubscriberASyncPublisher()
		{
            this.TestSubscriber(true, true, false);
		}

		public void TestRemoteASyncSubscriberASyncPublisher()
		{
            this.TestSubscriber(true, false, false);
		}

        /// <summary>
        /// Tests duplicate subscriber attempt
        /// </summary>
        public void TestDuplicateSubscriptionAttempts()
        {
            /* Publish server */
            String publisherID = "TestDuplicateSubscriptionAttempts server tester";     
            // Registers the same subscriber for Ev1 twice on one synchronous publisher and then
            // waits for the publisher owner's OnSubscriptionFail callback.
            IPublisher<TestEnum, int> publ = PublishSubscribeFactory<TestEnum, int>.GetPublisher(NotificationType.Synchronous, PublisherType.Private, publisherID,this);
            /* subscriber - should be local one if we want to test the FailureCallback function */
            String subscriberID = "TestDuplicateSubscriptionAttempts client teser";
            ISubscriber<TestEnum, int> subs = PublishSubscribeFactory<TestEnum, int>.GetSubscriber(NotificationType.Synchronous, SubscriberType.Private,subscriberID,this);
            try
            {
                publ.Subscribe(subs, TestEnum.Ev1);

                // The duplicate registration; it is expected to reach
                // IPublisherOwner.OnSubscriptionFail, which sets wasPublisherSubscriptionFail.
                publ.Subscribe(subs, TestEnum.Ev1);
                // wait for the subscription failure notification
                lock(this)
                {
                    // A single bounded Wait of 10 s guarded by an if. If the flag was set before
                    // this point the wait is skipped; on timeout the test just proceeds to
                    // disposal.
                    if (!this.wasPublisherSubscriptionFail)
                    {
                        Monitor.Wait(this, 10000);
                    }
                }
            }
            finally
            {
                publ.Dispose();
                subs.Dispose(); 
            }
        }
        #endregion

        #region helper functions
        /// <summary>
        /// This function is used to check order of messages delivery
        /// In this methos, event int value given to first argument (same function can be used to check both)
        /// </summary>
        /// <param name="val"></param>
        public static void IncreaseIntVal(int val)
        {
            // Adds to the static intVal, which InitTest resets and TestSubscriber clears between
            // its rounds.
            TestPublisherSubscriber.intVal += val;
        }
        /// <summary>
        /// Event handler for final event - updates testEnded
        /// </summary>
        /// <param name="num">integer</param>
        void TestEnded(int num)
        {
            // The num argument is ignored. The flag is set before PulseAll under the same lock the
            // waiters hold, so a waiter that had not yet reached Monitor.Wait still sees it in its
            // while check.
            lock (this)
            {
                this.testEnded = true;
                Monitor.PulseAll(this);
            }
        }

        /// <summary>
        /// Increase number of notification
        /// </summary>
        public static void IncreaseNumOfNotifications()
        {
            // Locks on the Type object because the counter is static and may be raised from
            // several delivery threads at once.
            lock (typeof(TestPublisherSubscriber))
            {
                // TestSubscriber polls this value until it equals NUMBER_OF_CLIENTS.
                TestPublisherSubscriber.numOfNotifications ++;
            }
        }

        #endregion

        #region Callback funtions
        void IPublisherOwner.OnNotificationFail (Identifier clientID, PublishSubscribeFailureEventArgs eventArgs)
        {
            // Counted without a lock; CleanTest resets it to zero after each test.
            this.numOfPublisherNotificationFailures ++;
        }

        /// <summary>
        /// Failures reported to the subscriber owner are ignored; only the publisher-owner callback
        /// wakes TestDuplicateSubscriptionAttempts.
        /// </summary>
        void ISubscriberOwner.OnSubscriptionFail (Identifier clientID, PublishSubscribeFailureEventArgs eventArgs)
        {
        }

        /// <summary>
        /// Likewise ignored; TestPublisher waits on the publisher-owner version of this callback.
        /// </summary>
        void ISubscriberOwner.OnUnsubscriptionFail (Identifier clientID, PublishSubscribeFailureEventArgs eventArgs)
        {

        }

        void ISubscriberOwner.OnNotificationFail (Identifier clientID, PublishSubscribeFailureEventArgs eventArgs)
        {
            // CleanTest resets this counter together with the publisher one.
            this.numOfSubscriberNotificationFailures ++;
        }

        /// <summary>
        /// Handles subscription fail event.
        /// </summary>
        /// <param name="clientIdentifer">Client Identifer</param>
        /// <param name="eventArgs">Event arguments</param>
        void IPublisherOwner.OnSubscriptionFail(Identifier clientIdentifer, PublishSubscribeFailureEventArgs eventArgs)
        {
            // Sets the flag and wakes every thread waiting on this object, which releases the
            // bounded wait in TestDuplicateSubscriptionAttempts.
            lock (this)
            {
                this.wasPublisherSubscriptionFail = true;
                Monitor.PulseAll(this);
            }
        }

        /// <summary>
        /// Handles unsubscription fail event.
        /// </summary>
        /// <param name="clientIdentifer">Client Identifer</param>
        /// <param name="eventArgs">Event arguments</param>
        void IPublisherOwner.OnUnsubscriptionFail(Identifier clientIdentifer, PublishSubscribeFailureEventArgs eventArgs)
        {
            // Releases the bounded wait in TestPublisher that follows the unsubscription of an
            // event type subscriber 0 never held.
            lock (this)
            {
                this.wasPublisherUnsubscriptionFail = true;
                Monitor.PulseAll(this);
            }
        }
        #endregion
    }
}
