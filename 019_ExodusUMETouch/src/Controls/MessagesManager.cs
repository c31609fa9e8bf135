/*
 * Periodically downloads banner HTML from a configured URL on a background thread and raises
 * RefreshMessage whenever non-empty text differs from the last seen value. The constructor does
 * all setup and starts the thread, but only when the banner feature setting is on; otherwise no
 * thread runs and LastHtml stays null. Dispose clears the enabled flag so the loop ends after its
 * current pass. RefreshMessage is raised on the worker thread, so handlers must marshal to the UI
 * themselves.
 */
using System;
using System.Net;
using System.Threading;
using log4net;

namespace Exodus.UMETouch.Controls
{
  public class MessagesManager : IDisposable
  {
    #region Logger

    private static readonly ILog _log = LogManager.GetLogger(typeof (MessagesManager));

    #endregion

    #region Properties

    private readonly TimeSpan _refreshInterval;
    private readonly string _messagesUrl;
    private bool _isEnabled;

    #endregion

    #region Events

    public event Action<string> RefreshMessage;

    #endregion

    #region Constructors

    public MessagesManager(Action<string> onRefreshMessage)
    {
      _isEnabled = Properties.Settings.Default.AllowFeature_MainScreenBanner;
      if (_isEnabled)
      {
        _refreshInterval = Properties.Settings.Default.MainScreenBannerRefreshInterval;
        _messagesUrl = string.Format(
          Properties.Settings.Default.MainScreenBannerUrl,
          Exodus.Core.DeviceIdProvider.Instance.AsString,
          Properties.Settings.Default.Customer);

        // Seeding from the saved value means a download identical to the stored HTML raises no
        // event.
        LastHtml = Properties.Settings.Default.MainScreenBannerLastHtml;

        _log.InfoFormat(
          "MainScreenMessages feature is enabled. Interval='{0}'. Url='{1}'",
          _refreshInterval,
          _messagesUrl);

        // Assigned before RefreshMessageHtml starts the thread, so the first changed download
        // reaches the handler.
        RefreshMessage = onRefreshMessage;
        RefreshMessageHtml();
      }
      else
      {
        _log.Info("MainScreenMessages feature is disabled");
      }
    }

    #endregion

    #region Methods

    private void RefreshMessageHtml()
    {
      var client = new WebClient();
      DateTime? lastDownloadTime = null;

      var thread = new Thread(() =>
      {
        Thread.Sleep(5000);
        try
        {
          // Each pass downloads when nothing has been downloaded yet or the interval has elapsed,
          // and otherwise sleeps one second; with a 5-minute interval, about 300 such sleeps
          // separate downloads. Because the check is at the bottom, one pass still runs even if
          // Dispose was called during the initial 5-second wait.
          do
          {
            var tempHtml = default(string);

            try
            {
              if (lastDownloadTime == null || (DateTime.Now - lastDownloadTime.Value) >= _refreshInterval)
              {
                _log.DebugFormat("Refreshing, Refresh interval is {0}", _refreshInterval);
                _log.InfoFormat("Refreshing main screen message from '{0}'...", _messagesUrl);

                // Stamped before the download, so a failed request also waits a full interval
                // before retrying.
                lastDownloadTime = DateTime.Now;
                tempHtml = client.DownloadString(_messagesUrl);

                
              }
              else
              {
                Thread.Sleep(1000);
              }
            }
            catch (Exception ex)
            {
              _log.Error(string.Format("Error refreshing messages from url '{0}'", _messagesUrl), ex);
            }

            if (!string.IsNullOrEmpty(tempHtml) && !tempHtml.Equals(LastHtml))
            {
              _log.InfoFormat("Main screen message html was changed to {0}", tempHtml);
              LastHtml = tempHtml;

              var handler = RefreshMessage;
              if (handler != null)
              {
                handler(tempHtml);
              }
            }
          } while (_isEnabled);
        }
        catch (Exception ex)
        {
          _log.Error("Error on RefreshMessageHtml", ex);
        }
        finally
        {
          client.Dispose();
        }
      }){IsBackground = true, Name = "RefreshMessageHtml"};
      thread.Start();
    }

    #endregion

    #region IDisposable Members

    public void Dispose()
    {
      _isEnabled = false;
    }

    #endregion

    #region Public Properties

    public string LastHtml { get; private set; }

    #endregion
  }
}
