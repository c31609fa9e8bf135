/*
 * Publisher-side request whose Accept passes the request to its own Visit overload on the visitor.
 */
using System;
using System.Security.Permissions;

namespace Utilities.DorveTo.PublishSubscribe
{
    internal interface IPublisherRequest
    {
        void Accept(IPublisherRequestVisitor visitor);
    }
}
