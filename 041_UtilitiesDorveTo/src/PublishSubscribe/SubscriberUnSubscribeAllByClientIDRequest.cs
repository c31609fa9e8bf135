/*
 * Asks the publisher to drop every subscription held by one client identifier, which is fixed at
 * construction; Accept routes the request to the visitor's matching Visit overload.
 */
namespace Utilities.DorveTo.PublishSubscribe
{
    /// <summary>
    /// Represents an internal request to remove all subscriptions from given Client Id
    /// </summary>
    internal class SubscriberUnSubscribeAllByClientIDRequest : SubscriberRequestBase
    {
        private readonly Identifier clientID;

        /// <summary>
        /// Represents a request to remove all subscription by a given Client ID
        /// </summary>
        /// <param name="clientID">The client ID we should remove all subscriptions for</param>
        public SubscriberUnSubscribeAllByClientIDRequest(Identifier clientID)
        {
            this.clientID = clientID;
        }

        public Identifier ClientID
        {
            get
            {
                return clientID;
            }
        }

        public override string ToString()
        {
            // Concatenation calls ToString on clientID, and a null identifier yields just "Client
            // ID ".
            return "Client ID " + clientID;
        }

        public override void Accept(ISubscriberRequestVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
