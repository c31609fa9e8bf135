/*
 * Blocks the calling thread until the AutoResetEvent is signalled, checking it every 10 ms. Once
 * the application is about to close or the timeout has elapsed, it closes the lightbox dialog on
 * the parent control's thread through Invoke and then runs the result callback.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Zalvetor.Exodus.Utilities;
using log4net;

namespace Exodus.UMETouch.Helpers
{
  public class DialogHelper
  {
    ILog _log;
    AutoResetEvent _autoResetEvent;
    int _timeout;
    TimeoutInterval _timeoutInterval;
    Control _parentForm;
    LightboxDialog _lightboxDialog;
    Action _setOnCloseResult;

    public DialogHelper(AutoResetEvent autoResetEvent, int timeout, Control parentForm, LightboxDialog lightboxDialog, Action setOnCloseResult)
    {
      _log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
      _autoResetEvent = autoResetEvent;
      _timeout = timeout;
      _timeoutInterval = new TimeoutInterval(_timeout);
      _parentForm = parentForm;
      _lightboxDialog = lightboxDialog;
      _setOnCloseResult = setOnCloseResult;
    }

    public void CloseOnTimeoutOrOnApplicationClosing()
    {
      Action action = null;
      // The timeout is counted from this call, not from construction.
      _timeoutInterval.StartNow();

      // Check every 10ms lets the App to close the dialog,
      // even if the timeout has elapsed (from App Closing)
      while (!_autoResetEvent.WaitOne(10))
      {
        // Shutdown is checked first, so it closes the dialog even before the timeout has elapsed.
        if (!ApplicationState.Instance.AboutToClose)
        {
          if (!_timeoutInterval.Elapsed)
            continue;
        }

        _log.Debug("Application closing or timeout - closing the dialog automatically");
        // The closing lambda is created once and reused through action. If the event is still not
        // signalled, the close and the result callback repeat on every 10 ms pass.
        _parentForm.Invoke(action ?? (action = () =>
        {
          //Close the dialog

          try
          {
            _lightboxDialog.Close();
          }
          catch(Exception e)
          {
            _log.Error("Error closing the dialog.", e);
          }
          
        }));

        //Set the dialog's result

        _setOnCloseResult();
      }
    }
  }
}
