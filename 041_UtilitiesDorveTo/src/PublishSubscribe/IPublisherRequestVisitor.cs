/*
 * Double-dispatch target for publisher requests, with one Visit overload per concrete request
 * class. Each class's Accept calls Visit(this), so a new request class needs a new overload here.
 */
using System;
using System.Security.Permissions;

namespace Utilities.DorveTo.PublishSubscribe
{
    internal interface IPublisherRequestVisitor
    {
        void Visit(PublisherSubscribeRequest request);
        void Visit(PublisherUnsubscribeRequest request);
        void Visit(PublisherUnsubscribeAllByIDRequest request);
        void Visit(PublisherUnsubscribeAllByIDAndSubscriberRequest request);
        void Visit(PublisherUnsubscribeAllRequest request);
        void Visit(PublisherMultipleNotifyRequest request);
        void Visit(PublisherSingleNotifyRequest request);
    }
}
