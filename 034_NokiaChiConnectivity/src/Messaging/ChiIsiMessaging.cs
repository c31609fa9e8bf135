using System;
using System.Collections.Generic;
using System.Threading;
using Nokia.Connectivity.Messaging;
using Nokia.Connectivity.Messaging.Messages;
using Nokia.Marvin.Utilities;

namespace Nokia.Chi.Connectivity.Messaging
{
    /// <summary>
    /// ISI messaging over one connection.
    /// </summary>
    public interface IChiIsiMessaging : IInitializable, IReleasable
    {
        IsiMessage SendAndReceive(IsiMessage message, TimeSpan timeSpan);

        IsiMessage WaitInd(TimeSpan timeSpan);
    }

    /// <summary>
    /// ISI messaging, one shared and reference-counted instance per connection id.
    /// </summary>
    public class ChiIsiMessaging : IChiIsiMessaging
    {
        private static readonly Dictionary<string, ChiIsiMessaging> Instances = new Dictionary<string, ChiIsiMessaging>();

        private static readonly object InstancesLock = new object();

        private readonly string connectionId;

        private readonly IBaseMessaging baseMessaging;

        private bool initialized;

        private int referenceCount;

        protected ChiIsiMessaging(IChiConnection chiConnection)
        {
            var fuseConnection = chiConnection as IChiFuseConnection;
            if (fuseConnection == null)
            {
                throw new WrongConnectionTypeException();
            }

            this.connectionId = chiConnection.GetConnectionId();
            this.baseMessaging = fuseConnection.CreateMessaging();
        }

        public static IChiIsiMessaging CreateInstance(IChiConnection chiConnection)
        {
            if (chiConnection == null)
            {
                throw new ArgumentNullException("chiConnection");
            }

            if (!Monitor.TryEnter(InstancesLock, 5000))
            {
                throw new SimultaneousResourceHandlingException("The method is being called simultaneously.");
            }

            try
            {
                ChiIsiMessaging messaging;
                if (!Instances.TryGetValue(chiConnection.GetConnectionId(), out messaging))
                {
                    messaging = new ChiIsiMessaging(chiConnection);
                    Instances[chiConnection.GetConnectionId()] = messaging;
                }

                messaging.referenceCount++;
                return messaging;
            }
            finally
            {
                Monitor.Exit(InstancesLock);
            }
        }

        public void Initialize()
        {
            if (this.initialized)
            {
                return;
            }

            this.baseMessaging.Initialize(true, false);
            this.initialized = true;
        }

        public void Release()
        {
            lock (InstancesLock)
            {
                if (--this.referenceCount > 0)
                {
                    return;
                }

                Instances.Remove(this.connectionId);
            }

            var releasable = this.baseMessaging as IReleasable;
            if (releasable != null)
            {
                releasable.Release();
            }

            this.initialized = false;
        }

        public IsiMessage SendAndReceive(IsiMessage message, TimeSpan timeSpan)
        {
            return new IsiMessage(this.baseMessaging.SendAndReceive(message, timeSpan));
        }

        public IsiMessage WaitInd(TimeSpan timeSpan)
        {
            return new IsiMessage(this.baseMessaging.Wait(timeSpan));
        }
    }
}
