/*
 * Shows server-supplied HTML in a rounded banner that starts hidden and becomes visible when a
 * message with real content arrives. At run time a MessagesManager feeds it new HTML. The hide
 * button stores the currently shown HTML in settings so the manager treats it as already seen
 * after a restart, while each newly displayed message clears that stored value.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using log4net;

namespace Exodus.UMETouch.Controls
{
  public partial class ZalvetorBanner : UserControl
  {
    #region Logger + Messages Manager

    protected static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    private MessagesManager _messagesManager;

    #endregion

    #region Constructors

    public ZalvetorBanner()
    {
      InitializeComponent();
      Visible = false;  

      if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
      {
        InitializeMessagesManager();  
      }   
    }

    #endregion

    #region Methods

    private void InitializeMessagesManager()
    {
      _messagesManager = new MessagesManager(html =>
      {
        // The handler runs on the manager's worker thread; Invoke runs the browser update on the
        // UI thread and blocks until it finishes, so the settings are cleared only afterwards.
        Invoke((Action) (() =>
          {
            try
            {
              webBrowserMessage.Navigate("about:blank");
              // Lets the pending navigation be processed before the Document is opened and
              // written.
              Application.DoEvents();
              webBrowserMessage.Document.OpenNew(true);
              webBrowserMessage.Document.Write(html);
              Application.DoEvents();

              _log.DebugFormat(
                "On new html from server: Got: \r\n{0}\r\nSet:\r\n{1}", 
                html, 
                webBrowserMessage.DocumentText);

              //Set visibility based on whether or not document contains valid html
              Visible = !IsEmptyHtml(webBrowserMessage.DocumentText);

              _log.DebugFormat("Calculating banner visibility - {0}", Visible);
            }
            catch (Exception ex)
            {
              _log.Error("Error on InitializeMessagesManager", ex);
            }
          }
        ));
        Properties.Settings.Default.MainScreenBannerLastHtml = null;
        Properties.Settings.Default.Save();
      });
    }

    private void buttonHide_Click(object sender, EventArgs e)
    {
      Visible = false;
      Properties.Settings.Default.MainScreenBannerLastHtml = _messagesManager.LastHtml;
      Properties.Settings.Default.Save();
    }

    private static bool IsEmptyHtml(string html)
    {
      if (!string.IsNullOrEmpty(html))
      {
        var processedHtml = html.ToLower();
        // For example, "<HTML></HTML>" lowercases to "<html></html>" and counts as empty; null or
        // "" also counts as empty.
        return processedHtml.StartsWith("<html></html>") ||
               processedHtml.StartsWith("<html/>");
      }

      return true;
    } 

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);

      // Stops the download loop after its current pass.
      if (_messagesManager != null)
      {
        _messagesManager.Dispose();
        _messagesManager = null;
      }
    }

    #endregion
  }
}
