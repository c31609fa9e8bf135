using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Zalvetor.Exodus.Infrastructure.Events
{
    /// <summary>
    /// An event with a payload of type <typeparamref name="TPayload"/>. Subscribers are called on
    /// the thread their <see cref="ThreadOption"/> names, and only when their filter accepts the
    /// payload. Subscribers are held by strong references, whatever keepSubscriberReferenceAlive says.
    /// </summary>
    public class CompositeEvent<TPayload> : EventBase
    {
        private sealed class Subscription
        {
            public SubscriptionToken Token;
            public Action<TPayload> Action;
            public ThreadOption ThreadOption;
            public Predicate<TPayload> Filter;
            public SynchronizationContext Context;
        }

        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return Add(action, ThreadOption.PublisherThread, null);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            return Add(action, threadOption, null);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            return Add(action, threadOption, null);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, Predicate<TPayload> filter)
        {
            return Add(action, ThreadOption.PublisherThread, filter);
        }

        private SubscriptionToken Add(Action<TPayload> action, ThreadOption threadOption, Predicate<TPayload> filter)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            var subscription = new Subscription
            {
                Token = new SubscriptionToken(),
                Action = action,
                ThreadOption = threadOption,
                Filter = filter,
                Context = SynchronizationContext.Current ?? SynchronizationContext
            };
            lock (_subscriptions)
            {
                _subscriptions.Add(subscription);
            }
            return subscription.Token;
        }

        public void Unsubscribe(Action<TPayload> subscriber)
        {
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => s.Action.Equals(subscriber));
            }
        }

        public void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => s.Token.Equals(token));
            }
        }

        /// <summary>
        /// Calls every subscriber whose filter accepts the payload. Subscribers may unsubscribe
        /// while being called: the list is copied first.
        /// </summary>
        public virtual void Publish(TPayload payload)
        {
            Subscription[] subscriptions;
            lock (_subscriptions)
            {
                subscriptions = _subscriptions.ToArray();
            }

            foreach (var subscription in subscriptions)
            {
                if (subscription.Filter != null && !subscription.Filter(payload))
                {
                    continue;
                }

                var action = subscription.Action;
                switch (subscription.ThreadOption)
                {
                    case ThreadOption.BackgroundThread:
                        Task.Factory.StartNew(() => action(payload));
                        break;
                    case ThreadOption.UIThread:
                    case ThreadOption.Forms:
                        if (subscription.Context != null)
                        {
                            subscription.Context.Post(state => action(payload), null);
                        }
                        else
                        {
                            action(payload);
                        }
                        break;
                    default:
                        action(payload);
                        break;
                }
            }
        }
    }
}
