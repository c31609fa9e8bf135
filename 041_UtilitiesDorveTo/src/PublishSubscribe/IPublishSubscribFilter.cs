/*
 * Filter contract: PassFilter answers whether the given arguments pass, and subscriptions may take
 * one.
 */
namespace Utilities.DorveTo.PublishSubscribe
{
    public interface IPublishSubscribFilter
    {
        bool PassFilter(object args);
    }
}
