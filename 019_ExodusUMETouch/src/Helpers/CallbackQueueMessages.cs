/*
 * Queue messages that each wrap a delegate: HandleMessage invokes it, and TimeOutMessage fills the
 * {0} of the base template with the delegate's method name. There is a parameterless form and a
 * one-argument form.
 */
using System;

namespace Exodus.UMETouch.Helpers
{
  public abstract class BaseCallbackQueueMessage : ICallbackQueueMessage
  {
    public abstract void HandleMessage();

    public virtual string TimeOutMessage
    {
      // The base version returns the template unformatted; subclasses pass it to string.Format.
      get { return "Queue timed out for message: {0}."; }
    }
  }

  /// <summary>
  /// A queue message meant for the UMETouch's callback queue.
  /// It holds 'Action' delegate with no parameters.
  /// </summary>
  public class CallbackQueueMessage : BaseCallbackQueueMessage
  {
    private readonly Action _action;

    public CallbackQueueMessage(Action action)
    {
      _action = action;
    }

    public override void HandleMessage()
    {
      // A null action makes the message do nothing instead of throwing.
      if (_action == null)
      {
        return;
      }
      _action();
    }

    public override string TimeOutMessage
    {
      // An action bound to a method named Refresh gives "Queue timed out for message: Refresh.".
      get { return string.Format(base.TimeOutMessage, _action.Method.Name); }
    }
  }

  /// <summary>
  /// A queue message meant for the UMETouch's callback queue.
  /// It holds 'Action' delegate with one parameter.
  /// </summary>
  public class CallbackQueueMessageWithParameter<TParameter>
    : BaseCallbackQueueMessage where TParameter : class
  {
    private readonly TParameter _parameter;
    private readonly Action<TParameter> _action;

    public CallbackQueueMessageWithParameter(Action<TParameter> action, TParameter parameter)
    {
      _parameter = parameter;
      _action = action;
    }

    public override void HandleMessage()
    {
      // The class constraint on TParameter allows the null check; a null parameter skips the call
      // entirely.
      if (_action == null || _parameter == null)
      {
        return;
      }
      _action(_parameter);
    }

    public override string TimeOutMessage
    {
      get { return string.Format(base.TimeOutMessage, _action.Method.Name); }
    }
  }
}
