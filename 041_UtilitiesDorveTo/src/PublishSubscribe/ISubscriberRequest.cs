/*
 * Subscriber-side request whose Accept passes it to the matching Visit overload of
 * ISubscriberRequestVisitor.
 */
using System;
using System.Security.Permissions;

namespace Utilities.DorveTo.PublishSubscribe
{
    [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.Infrastructure)]
    internal interface ISubscriberRequest
    {
        void Accept(ISubscriberRequestVisitor visitor);
    }
}
