/*
 * Demonstrates the publish/subscribe library with a simulated gate. GateClientTester creates its
 * own GateServerTester, gets a shared asynchronous subscriber from the factory, binds OnOpenEvent
 * to the Open event, and registers that subscriber with the server's publisher. Test1 then has the
 * server publish Open with the current time, the event OnOpenEvent is bound to receive. Both
 * testers act as owners and print notification failures to the console.
 */
using System;
using log4net;
using Utilities.DorveTo.PublishSubscribe;
using System.Text;

namespace Utilities.DorveTo.UnitTests
{
    #region The Following is a simulation of a "gate" to show how to use PublishSubscribe
    /// <summary>
    /// This class and GateEventArgs are both marked Serializable; the args object is what the
    /// publisher passes to handlers.
    /// </summary>
    [Serializable]
    public class TestPublishSubscribeClientServer
    {
        /// <summary>
        /// Building the client also builds the server and wires up the subscription, so a single
        /// DoSomething call is enough to publish.
        /// </summary>
        public void Test1()
        {
            GateClientTester clientTester = new GateClientTester();
            clientTester.Server.DoSomething();
        }
    }

    //eventArgs
    [Serializable]
    public class GateEventArgs
    {
        /// <summary>
        /// Moment of the event, fixed when the arguments are created.
        /// </summary>
        private readonly DateTime time;
        public GateEventArgs(DateTime time)
        {
            this.time = time;
        }
        public DateTime Time
        {
            get
            {
                return time;
            }
        }
    }

    //server
    public class GateServerTester : IPublisherOwner
    {
        /// <summary>
        /// Publisher for GateEvents carrying GateEventArgs, obtained in the constructor as a shared
        /// asynchronous publisher with this object as its owner.
        /// </summary>
        readonly IPublisher<GateEvents, GateEventArgs> publisher;
        /// <summary>
        /// Name handed to the factory when the publisher is created.
        /// </summary>
        readonly string identifier = "GateServer tester";

        public GateServerTester()
        {
            // create a publisher of type GateEvents
            publisher = PublishSubscribeFactory<GateEvents, GateEventArgs>.GetPublisher(
                NotificationType.ASynchronous, PublisherType.Shared, identifier, this);
        }

        /// <summary>
        /// Registers a whole subscriber for one event type; the subscriber binds its own handlers
        /// separately.
        /// </summary>
        public void Register(ISubscriber<GateEvents, GateEventArgs> subs, GateEvents evType)
        {
            // subscribe the client to an event
            publisher.Subscribe(subs, evType);
        }

        /// <summary>
        /// Publishes Open with DateTime.Now on every call.
        /// </summary>
        public void DoSomething()
        {
            // notify subscribers of an event
            publisher.Publish(GateEvents.Open, new GateEventArgs(DateTime.Now));
        }

        public void UnRegister(ISubscriber<GateEvents, GateEventArgs> subscriber, GateEvents eventType)
        {
            // unsubscribe from an event
            publisher.Unsubscribe(subscriber, eventType);
        }

        #region IPublisherOwner Members

        /// <summary>
        /// Explicit interface implementation, reachable only through IPublisherOwner; it prints the
        /// failure description and the exception.
        /// </summary>
        void IPublisherOwner.OnNotificationFail(Identifier clientID, PublishSubscribeFailureEventArgs eventArgs)
        {
            StringBuilder msg = new StringBuilder(1024);
            msg.Append("GateServerTester error: got error from GateServerTester subscriber. ");
            msg.AppendFormat("The error is [{0}]. The original exeption is [{1}]", eventArgs.Description, eventArgs.Exception);
            Console.WriteLine(msg);
        }

        public void OnSubscriptionFail(Identifier clientIdentifer, PublishSubscribeFailureEventArgs eventArgs)
        {
            throw new NotImplementedException();
        }

        public void OnUnsubscriptionFail(Identifier clientIdentifer, PublishSubscribeFailureEventArgs eventArgs)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    //client
    public class GateClientTester : ISubscriberOwner
    {
        readonly string identifier = "GateClient tester";
        /// <summary>
        /// Field initializers run before the constructor body, so the server and its publisher
        /// already exist when the constructor registers with it.
        /// </summary>
        readonly GateServerTester server = new GateServerTester();

        public GateClientTester()
        {
            //create a subscriber
            ISubscriber<GateEvents, GateEventArgs> subscriber =  PublishSubscribeFactory<GateEvents, GateEventArgs>.GetSubscriber(
                    NotificationType.ASynchronous, SubscriberType.Shared, identifier, this);

            // subscribe to an event: OnOpenEvent
            subscriber.Subscribe(GateEvents.Open, new SubscriberNotificationHandler<GateEventArgs>(OnOpenEvent));
            
            // The subscriber is registered with the server only after its handler has been bound
            // to Open.
            server.Register(subscriber, GateEvents.Open);
        }

        /// <summary>
        /// Receives the arguments built in DoSomething and prints the time stamped at publish.
        /// </summary>
        private void OnOpenEvent(GateEventArgs eventArguments)
        {
            //handler for notification from publisher
            Console.WriteLine("got notification from gate server");
            Console.WriteLine("gate opened on {0}",eventArguments.Time);
        }
        
        public GateServerTester Server
        {
            get
            {
                return server;
            }
        }

        #region ISubscriberOwner Members

        /// <summary>
        /// Reached through ISubscriberOwner when delivery to this client fails; prints the
        /// description and the exception.
        /// </summary>
        void ISubscriberOwner.OnNotificationFail(Identifier clientID, PublishSubscribeFailureEventArgs eventArgs)
        {
            StringBuilder msg = new StringBuilder(1024);
            msg.Append("GateClientTester error: got error from GateClientTester client. ");
            msg.AppendFormat("The error is [{0}]. The original exeption is [{1}]", eventArgs.Description, eventArgs.Exception);
            Console.WriteLine(msg);
        }

        void ISubscriberOwner.OnSubscriptionFail(Identifier clientID, PublishSubscribeFailureEventArgs eventArgs)
        {
            throw new NotImplementedException();
        }

        void ISubscriberOwner.OnUnsubscriptionFail(Identifier clientID, PublishSubscribeFailureEventArgs eventArgs)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    #endregion
}
