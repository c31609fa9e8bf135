/*
 * Processes callback queue messages by running each message's own HandleMessage and, when the
 * queue reports a timeout, logging the message's TimeOutMessage as an error. Both paths catch and
 * log every exception, so a failing callback or message text never propagates to the caller that
 * delivers the message.
 */
using System;
using Utilities.DorveTo;
using log4net;

namespace Exodus.UMETouch.Helpers
{
  /// <summary>
  /// A message processor that handles messages with callback methods
  /// that run on the processing thread.
  /// </summary>
  public class CallbackQueueMessageProcessor : IMessageProcessor<ICallbackQueueMessage>
  {
    private readonly ILog _log;

    public CallbackQueueMessageProcessor()
    {
      _log = LogManager.GetLogger(GetType());
    }

    public void OnMessageArrive(ICallbackQueueMessage message)
    {
      try
      {
        message.HandleMessage();
      }
      catch (Exception e)
      {
        _log.Error("OnMessageArrive failed", e);
      }
    }

    public void OnMessageProcessingTO(ICallbackQueueMessage message)
    {
      // Reading TimeOutMessage can itself throw, for example if a CallbackQueueMessage holds a
      // null action, which is why the read sits inside the try.
      try
      {
        //Process timeout message
        _log.Error(message.TimeOutMessage);
      }
      catch (Exception e)
      {
        _log.Error("OnMessageProcessingTO failed", e);
      }
    }
  }
}
