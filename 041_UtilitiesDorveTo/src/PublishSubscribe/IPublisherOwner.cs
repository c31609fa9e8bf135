/*
 * Callbacks an owner receives when the publisher cannot deliver a notification to a subscriber, or
 * cannot complete a subscription or unsubscription. Each callback names the client Identifier and
 * carries PublishSubscribeFailureEventArgs.
 */
namespace Utilities.DorveTo.PublishSubscribe
{
    public interface IPublisherOwner
    {
        /// <summary>
        /// Notification could not be delivered to the subscriber
        /// </summary>
        void OnNotificationFail(Identifier clientIdentifer, PublishSubscribeFailureEventArgs eventArgs);

        /// <summary>
        /// Suscription could not be delivered to the publisher
        /// </summary>
        void OnSubscriptionFail(Identifier clientIdentifer, PublishSubscribeFailureEventArgs eventArgs);

        /// <summary>
        /// Unsunscription could not be delivered to the publisher
        /// </summary>
        void OnUnsubscriptionFail(Identifier clientIdentifer, PublishSubscribeFailureEventArgs eventArgs);
    }
}
