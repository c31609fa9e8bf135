/*
 * Subscriber-side request whose Accept passes it to the matching Visit overload of
 * ISubscriberRequestVisitor.
 */
using System;
using System.Security.Permissions;

namespace Utilities.DorveTo.PublishSubscribe
{
    internal interface ISubscriberRequest
    {
        void Accept(ISubscriberRequestVisitor visitor);
    }
}
