/*
 * Subscriber-side twin of IPublisherOwner: the owner is told when a notification, subscription or
 * unsubscription could not be delivered, with the client Identifier and
 * PublishSubscribeFailureEventArgs.
 */
namespace Utilities.DorveTo.PublishSubscribe
{
    public interface ISubscriberOwner
    {
        /// <summary>
        /// Notification could not be delivered to the subscriber
        /// </summary>
        void OnNotificationFail(Identifier clientID, PublishSubscribeFailureEventArgs eventArgs);

        /// <summary>
        /// Suscription could not be delivered to the publisher
        /// </summary>
        void OnSubscriptionFail(Identifier clientID, PublishSubscribeFailureEventArgs eventArgs);

        /// <summary>
        /// Unsunscription could not be delivered to the publisher
        /// </summary>
        void OnUnsubscriptionFail(Identifier clientID, PublishSubscribeFailureEventArgs eventArgs);
    }
}
