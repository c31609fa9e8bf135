/*
 * Contracts for a message queue: a processor is handed each arriving message and is told when
 * processing one times out. Queue progress is reported as QueueState, and
 * MessageChangedEventHandler carries message changes.
 */
namespace Utilities.DorveTo
{
    public interface IMessageProcessor<T>
    {
        void OnMessageArrive(T message);
        void OnMessageProcessingTO(T message);
    }

    public delegate void MessageChangedEventHandler(object sender, MessageChangedEventHandlerArgs args);

    public enum QueueState
    {
        NotStarted = 0,
        WaitingForMessage = 1,
        ProcessingMessage = 2,
        ProcessingTimout = 3,
        Stoped = 4,
    }

    public delegate void StateChangeHandler(QueueState state);
}
