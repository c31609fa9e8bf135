/*
 * One Visit overload per subscriber request class; each Accept calls Visit(this), so the overload
 * is picked at compile time from that class.
 */
using System;
using System.Security.Permissions;

namespace Utilities.DorveTo.PublishSubscribe
{
    internal interface ISubscriberRequestVisitor
    {
        void Visit(SubscriberSubscribeRequest request);
        void Visit(SubscriberUnSubscribeRequest request);
        void Visit(SubscriberUnSubscribeAllByClientIDRequest request);
        void Visit(SubscriberUnSubscribeAllRequest request);
        void Visit(SubscribeNotifyRequest request);
    }
}
