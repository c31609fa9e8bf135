/*
 * Announces a restart and then restarts the kiosk application. The state constructor subscribes
 * OnRestart to the state's Restart event. ConnectToState shows a restarting message and then asks
 * the state to restart. When the state raises Restart, OnRestart performs the actual restart
 * through App. DisconnectFromState removes the subscription again.
 */
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using Exodus.Core.States.InitializationStates;

namespace Exodus.UMETouch
{
  // ReSharper disable InconsistentNaming
  public class PageRestartTheApplication : UIPageBase
  {
    private StateRestartTheApplication _stateRestartTheApplication;

    /// <summary>
    /// This constructor leaves _stateRestartTheApplication null. Only the two-argument constructor
    /// prepares the page for ConnectToState and DisconnectFromState.
    /// </summary>
    public PageRestartTheApplication()
    {
      InitializeComponent();
    }

    public PageRestartTheApplication(MainWindow owner, StateRestartTheApplication state)
      : base(owner, state)
    {
      InitializeComponent();
      // In design mode, neither the event subscription nor the caption is set.
      if (DesignMode)
        return;
      
      _stateRestartTheApplication = state;
      _stateRestartTheApplication.Restart += OnRestart;
      _owner.Caption = Strings.PageRestartTheApplication_RestartingNow;
    }

    private void OnRestart()
    {
      // The state only raises Restart. The process restart itself happens here.
      App.RestartTheApplication();
    }

    protected override void AdaptResolutions()
    {
      base.AdaptResolutions();

      // Invalidate makes the page repaint at the adapted resolution.
      Invalidate();
    }

    public override void ConnectToState()
    {
      base.ConnectToState();

      // Show a confirmation message.
      // The user may click OK (the only dialog button) or the message might close due to timeout.
      // In either case, the Application will restart!
      var msgbox = new MessageBoxDialog
      {
        IgnoreButtonClick = true,
        Caption = Strings.PageRestartTheApplication_RestartingNow,
        Message = Strings.PageRestartTheApplication_PleaseWaitRestarting
      };
      msgbox.ShowDialog(_owner.DialogContainer);
      
      // This actually restarts the application, soon enough...
      _stateRestartTheApplication.RestartTheApplication();
    }

    public override void DisconnectFromState()
    {
      base.DisconnectFromState();

      // Unsubscribing keeps a later Restart event from calling into a page that is no longer
      // connected.
      _stateRestartTheApplication.Restart -= OnRestart;
    }


    #region Designer

    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // PageRestartTheApplication
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.Name = "PageRestartTheApplication";
      this.Size = new System.Drawing.Size(950, 430);
      this.ResumeLayout(false);

    }

    #endregion Designer
  }
}
