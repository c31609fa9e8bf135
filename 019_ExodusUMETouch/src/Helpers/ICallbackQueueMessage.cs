/*
 * A message of the callback queue (see CallbackQueueMessageProcessor): the work it carries, run on
 * the processing thread, and the text logged when it is not processed in time.
 */
namespace Exodus.UMETouch.Helpers
{
    public interface ICallbackQueueMessage
    {
        void HandleMessage();

        string TimeOutMessage { get; }
    }
}
