namespace Utilities.DorveTo.PublishSubscribe
{
    /// <summary>
    /// Factory for creating publisher and subscriber objects.
    /// </summary>
    /// <typeparam name="TEventType">Event Type.</typeparam>
    /// <typeparam name="ZEventArgs">Event Argument.</typeparam>
    public static class PublishSubscribeFactory<TEventType, ZEventArgs>
    {
       
        /// <summary>
        /// Returns a ISubscriber object of the designated type.
        /// </summary>
        /// <param name="clientIdentifier">Client Identifier.</param>
        /// <param name="subscriberOwner">ISubscriberOwner instance.</param>
        public static ISubscriber<TEventType, ZEventArgs> GetSubscriber(string clientIdentifier, ISubscriberOwner subscriberOwner)
        {
            return new Subscriber<TEventType, ZEventArgs>(NotificationType.ASynchronous, SubscriberType.Shared,
                                                   new Identifier(clientIdentifier), subscriberOwner, PublishSubscribeQueueDefs.QUEUE_SIZE, PublishSubscribeQueueDefs.QUEUE_TIME_OUT);
        }

        /// <summary>
        /// Returns a ISubscriber object of the designated type.
        /// </summary>
        /// <param name="notificationType">NotificationType type.</param>
        /// <param name="subscriberType">SubscriberType type.</param>
        /// <param name="subscriberOwner">ISubscriberOwner instance.</param>
        /// <param name="subscriberQueueSize">The size queue to be used in the Publish Subscribe module.</param>
        /// <param name="subscriberTimeOut">The time out that will be used in the Publish Subscribe module.</param>
        /// <param name="clientIdentifier">Client Identifier.</param>
        public static ISubscriber<TEventType, ZEventArgs> GetSubscriber(NotificationType notificationType, SubscriberType subscriberType,
                                                 string clientIdentifier, ISubscriberOwner subscriberOwner,
                                                 int subscriberQueueSize, int subscriberTimeOut)
        {
            return new Subscriber<TEventType, ZEventArgs>(notificationType,
                                      subscriberType,
                                      new Identifier(clientIdentifier),
                                      subscriberOwner,
                                      subscriberQueueSize,
                                      subscriberTimeOut);
        }

        /// <summary>
        /// Returns a ISubscriber object of the designated type.
        /// </summary>
        /// <param name="subscriberOwner">ISubscriberOwner instance.</param>
        /// <param name="clientIdentifier">Client Identifier.</param>
        /// <param name="notificationType">NotificationType type.</param>
        /// <param name="subscriberType">SubscriberType type.</param>
        public static ISubscriber<TEventType, ZEventArgs> GetSubscriber(NotificationType notificationType, SubscriberType subscriberType,
                                                 string clientIdentifier, ISubscriberOwner subscriberOwner)
        {
            return GetSubscriber(notificationType,
                                 subscriberType,
                                 clientIdentifier, subscriberOwner,
                                 PublishSubscribeQueueDefs.QUEUE_SIZE,
                                 PublishSubscribeQueueDefs.QUEUE_TIME_OUT);
        }

       
        /// <summary>
        /// Returns a IPublisher object of the designated type.
        /// </summary>
        /// <param name="serverIdentifier">serverIdentifier identifier.</param>
        /// <param name="publisherOwner">IPublisherOwner instance.</param>
        public static IPublisher<TEventType, ZEventArgs> GetPublisher(string serverIdentifier,
                                              IPublisherOwner publisherOwner)
        {
            return new Publisher<TEventType, ZEventArgs>(NotificationType.ASynchronous,
                                     PublisherType.Shared,
                                     new Identifier(serverIdentifier),
                                     publisherOwner,
                                     PublishSubscribeQueueDefs.QUEUE_SIZE,
                                     PublishSubscribeQueueDefs.QUEUE_TIME_OUT);
        }

        /// <summary>
        /// Returns a IPublisher object of the designated type.
        /// </summary>
        /// <param name="notificationType">NotificationType type.</param>
        /// <param name="publisherType">PublisherType type.</param>
        /// <param name="serverIdentifier">serverIdentifier identifier.</param>
        /// <param name="publisherOwner">IPublisherOwner instance.</param>
        /// <param name="publisherQueueSize">The size queue to be used in the Publish Subscribe module.</param>
        /// <param name="publisherTimeOut">The time out that will be used in the Publish Subscribe module.</param>
        public static IPublisher<TEventType, ZEventArgs> GetPublisher(NotificationType notificationType, PublisherType publisherType,
                                              string serverIdentifier, IPublisherOwner publisherOwner, 
                                              int publisherQueueSize, int publisherTimeOut)
        {
            return new Publisher<TEventType, ZEventArgs>(notificationType,
                                     publisherType,
                                     new Identifier(serverIdentifier),
                                     publisherOwner,
                                     publisherQueueSize,
                                     publisherTimeOut);
        }

        /// <summary>
        /// Returns a IPublisher object of the designated type.
        /// </summary>
        /// <param name="notificationType">NotificationType type.</param>
        /// <param name="publisherType">PublisherType type.</param>
        /// <param name="serverIdentifier">serverIdentifier identifier.</param>
        /// <param name="publisherOwner">IPublisherOwner instance.</param>
        public static IPublisher<TEventType, ZEventArgs> GetPublisher(NotificationType notificationType, PublisherType publisherType,
                                              string serverIdentifier, IPublisherOwner publisherOwner)
        {
            return GetPublisher(notificationType,
                                publisherType,
                                serverIdentifier,
                                publisherOwner,
                                PublishSubscribeQueueDefs.QUEUE_SIZE,
                                PublishSubscribeQueueDefs.QUEUE_TIME_OUT);
        }

        /// <summary>
        /// Returns a IServicePublisher object of the designated type.
        /// </summary>
        /// <param name="serverIdentifier">serverIdentifier identifier.</param>
        /// <param name="publisherOwner">IPublisherOwner instance.</param>
        public static IServicePublisher<TEventType, ZEventArgs> GetServicePublisher(string serverIdentifier,
                                                     IPublisherOwner publisherOwner)
        {
            return GetPublisher(serverIdentifier, publisherOwner) as IServicePublisher<TEventType, ZEventArgs>;
        }

        /// <summary>
        /// Returns a IServicePublisher object of the designated type.
        /// </summary>
        /// <param name="notificationType">NotificationType type.</param>
        /// <param name="publisherType">PublisherType type.</param>
        /// <param name="serverIdentifier">serverIdentifier identifier.</param>
        /// <param name="publisherOwner">IPublisherOwner instance.</param>
        /// <param name="publisherQueueSize">The size queue to be used in the Publish Subscribe module.</param>
        /// <param name="publisherTimeOut">The time out that will be used in the Publish Subscribe module.</param>
        public static IServicePublisher<TEventType, ZEventArgs> GetServicePublisher(NotificationType notificationType, PublisherType publisherType,
                                                     string serverIdentifier, IPublisherOwner publisherOwner,
                                                     int publisherQueueSize, int publisherTimeOut)
        {
            return GetPublisher(notificationType,
                                publisherType,
                                serverIdentifier,
                                publisherOwner,
                                publisherQueueSize,
                                publisherTimeOut) as IServicePublisher<TEventType, ZEventArgs>;
        }

        
        /// <summary>
        /// Returns a IServicePublisher object of the designated type.
        /// </summary>
        /// <param name="notificationType">NotificationType type.</param>
        /// <param name="publisherType">PublisherType type.</param>
        /// <param name="serverIdentifier">serverIdentifier identifier.</param>
        /// <param name="publisherOwner">IPublisherOwner instance.</param>
        public static IServicePublisher<TEventType, ZEventArgs> GetServicePublisher(NotificationType notificationType, PublisherType publisherType,
                                                     string serverIdentifier, IPublisherOwner publisherOwner)
        {
            return GetPublisher(notificationType,
                                publisherType,
                                serverIdentifier,
                                publisherOwner) as IServicePublisher<TEventType, ZEventArgs>;
        }

    }

    /// <summary>
    /// Factory for creating publisher and subscriber objects.
    /// </summary>
    /// <typeparam name="ZEventArgs">Event Argument.</typeparam>
    public static class PublishSubscribeFactory<ZEventArgs>
    {
        
        /// <summary>
        /// Returns a ISubscriber object of the designated type.
        /// </summary>
        /// <param name="clientIdentifier">Client Identifier.</param>
        /// <param name="subscriberOwner">ISubscriberOwner instance.</param>
        public static ISubscriber<ZEventArgs> GetSubscriber(string clientIdentifier, ISubscriberOwner subscriberOwner)
        {
            return new Subscriber<ZEventArgs>(NotificationType.ASynchronous, SubscriberType.Shared,
                                              new Identifier(clientIdentifier), subscriberOwner, PublishSubscribeQueueDefs.QUEUE_SIZE, PublishSubscribeQueueDefs.QUEUE_TIME_OUT);
           
        }

        /// <summary>
        /// Returns a ISubscriber object of the designated type.
        /// </summary>
        /// <param name="notificationType">NotificationType type.</param>
        /// <param name="subscriberType">SubscriberType type.</param>
        /// <param name="subscriberOwner">ISubscriberOwner instance.</param>
        /// <param name="subscriberQueueSize">The size queue to be used in the Publish Subscribe module.</param>
        /// <param name="subscriberTimeOut">The time out that will be used in the Publish Subscribe module.</param>
        /// <param name="clientIdentifier">Client Identifier.</param>
        public static ISubscriber<ZEventArgs> GetSubscriber(NotificationType notificationType, SubscriberType subscriberType,
                                                 string clientIdentifier, ISubscriberOwner subscriberOwner,
                                                 int subscriberQueueSize, int subscriberTimeOut)
        {
            return new Subscriber<ZEventArgs>(notificationType,
                                      subscriberType,
                                      new Identifier(clientIdentifier),
                                      subscriberOwner,
                                      subscriberQueueSize,
                                      subscriberTimeOut);
            
        }

        /// <summary>
        /// Returns a ISubscriber object of the designated type.
        /// </summary>
        /// <param name="subscriberOwner">ISubscriberOwner instance.</param>
        /// <param name="clientIdentifier">Client Identifier.</param>
        /// <param name="notificationType">NotificationType type.</param>
        /// <param name="subscriberType">SubscriberType type.</param>
        public static ISubscriber<ZEventArgs> GetSubscriber(NotificationType notificationType, SubscriberType subscriberType,
                                                 string clientIdentifier, ISubscriberOwner subscriberOwner)
        {
            return GetSubscriber(notificationType,
                                 subscriberType,
                                 clientIdentifier, subscriberOwner,
                                 PublishSubscribeQueueDefs.QUEUE_SIZE,
                                 PublishSubscribeQueueDefs.QUEUE_TIME_OUT);
        }

        
        /// <summary>
        /// Returns a IPublisher object of the designated type.
        /// </summary>
        /// <param name="serverIdentifier">serverIdentifier identifier.</param>
        /// <param name="publisherOwner">IPublisherOwner instance.</param>
        public static IPublisher<ZEventArgs> GetPublisher(string serverIdentifier,
                                        IPublisherOwner publisherOwner)
        {
            return new Publisher<ZEventArgs>(NotificationType.ASynchronous,
                                                PublisherType.Shared,
                                                new Identifier(serverIdentifier),
                                                  publisherOwner,
                                                  PublishSubscribeQueueDefs.QUEUE_SIZE,
                                                  PublishSubscribeQueueDefs.QUEUE_TIME_OUT);
        }

        /// <summary>
        /// Returns a IPublisher object of the designated type.
        /// </summary>
        /// <param name="notificationType">NotificationType type.</param>
        /// <param name="publisherType">PublisherType type.</param>
        /// <param name="serverIdentifier">serverIdentifier identifier.</param>
        /// <param name="publisherOwner">IPublisherOwner instance.</param>
        /// <param name="publisherQueueSize">The size queue to be used in the Publish Subscribe module.</param>
        /// <param name="publisherTimeOut">The time out that will be used in the Publish Subscribe module.</param>
        public static IPublisher<ZEventArgs> GetPublisher(NotificationType notificationType, PublisherType publisherType,
                                        string serverIdentifier, IPublisherOwner publisherOwner, 
                                        int publisherQueueSize, int publisherTimeOut)
        {
            return new Publisher< ZEventArgs>(notificationType,
                                                publisherType,
                                                new Identifier(serverIdentifier),
                                                  publisherOwner,
                                                  publisherQueueSize,
                                                  publisherTimeOut);
        }

        /// <summary>
        /// Returns a IPublisher object of the designated type.
        /// </summary>
        /// <param name="notificationType">NotificationType type.</param>
        /// <param name="publisherType">PublisherType type.</param>
        /// <param name="serverIdentifier">serverIdentifier identifier.</param>
        /// <param name="publisherOwner">IPublisherOwner instance.</param>
        public static IPublisher<ZEventArgs> GetPublisher(NotificationType notificationType, PublisherType publisherType,
                                        string serverIdentifier, IPublisherOwner publisherOwner)
        {
            return GetPublisher(notificationType,
                                publisherType,
                                serverIdentifier,
                                publisherOwner,
                                PublishSubscribeQueueDefs.QUEUE_SIZE,
                                PublishSubscribeQueueDefs.QUEUE_TIME_OUT);
        }

        
        /// <summary>
        /// Returns a IServicePublisher object of the designated type.
        /// </summary>
        /// <param name="serverIdentifier">serverIdentifier identifier.</param>
        /// <param name="publisherOwner">IPublisherOwner instance.</param>
        public static IServicePublisher<ZEventArgs> GetServicePublisher(string serverIdentifier,
                                               IPublisherOwner publisherOwner)
        {
            return GetPublisher(serverIdentifier, publisherOwner) as IServicePublisher<ZEventArgs>;
        }

        /// <summary>
        /// Returns a IServicePublisher object of the designated type.
        /// </summary>
        /// <param name="notificationType">NotificationType type.</param>
        /// <param name="publisherType">PublisherType type.</param>
        /// <param name="serverIdentifier">serverIdentifier identifier.</param>
        /// <param name="publisherOwner">IPublisherOwner instance.</param>
        /// <param name="publisherQueueSize">The size queue to be used in the Publish Subscribe module.</param>
        /// <param name="publisherTimeOut">The time out that will be used in the Publish Subscribe module.</param>
        public static IServicePublisher<ZEventArgs> GetServicePublisher(NotificationType notificationType, PublisherType publisherType,
                                               string serverIdentifier, IPublisherOwner publisherOwner,
                                               int publisherQueueSize, int publisherTimeOut)
        {
            return GetPublisher(notificationType,
                                publisherType,
                                serverIdentifier,
                                publisherOwner,
                                publisherQueueSize,
                                publisherTimeOut) as IServicePublisher<ZEventArgs>;
        }

        /// <summary>
        /// Returns a IServicePublisher object of the designated type.
        /// </summary>
        /// <param name="notificationType">NotificationType type.</param>
        /// <param name="publisherType">PublisherType type.</param>
        /// <param name="serverIdentifier">serverIdentifier identifier.</param>
        /// <param name="publisherOwner">IPublisherOwner instance.</param>
        public static IServicePublisher<ZEventArgs> GetServicePublisher(NotificationType notificationType, PublisherType publisherType,
                                                      string serverIdentifier, IPublisherOwner publisherOwner)
        {
            return GetPublisher(notificationType,
                                publisherType,
                                serverIdentifier,
                                publisherOwner) as IServicePublisher<ZEventArgs>;
        }
    }
}
