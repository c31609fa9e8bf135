/*
 * Shows a modal waiting dialog with a message, an optional progress bar and a cancel button. It
 * can appear after a delay and can close itself after a timeout. With a nonzero delay, ShowDialog
 * stores the parent and starts a Windows Forms timer; its first tick stops the timer and shows the
 * dialog, and OnClose disposes that timer. Setting Timeout starts a background thread that sleeps
 * and then runs the cancel handler on the UI thread, so a timeout and a tap both raise Canceled
 * and then dispose the dialog.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Timer = System.Windows.Forms.Timer;

namespace Exodus.UMETouch
{
internal partial class WaitDialog : LightboxDialog
{
    /// <summary>
    /// Used both as the state the constructor applies and as the DefaultValue attribute of
    /// ShowProgress, so the two cannot disagree.
    /// </summary>
    private const bool DefaultShowProgress = false;
    private Timer _waitTimer;
    /// <summary>
    /// Holds the parent between the delayed ShowDialog call and the timer tick that actually shows
    /// the dialog.
    /// </summary>
    private Control _delayedParentForm;

    private TimeSpan? _timeout;

    public ProgressBarStyle ProgressBarStyle
    {
        set { progressBar.Style = value; }
    }

    public TimeSpan? Timeout
    {
        get { return _timeout; }
        // Each non-null assignment starts its own thread; assigning null starts none and does not
        // stop a thread started earlier.
        set
        {
            _timeout = value;
            if (value.HasValue)
            {
                new Thread(() =>
                               {
                                   Thread.Sleep(_timeout.Value);
                                   // Skips the cancel when the dialog was already disposed; any
                                   // exception thrown by Invoke is swallowed.
                                   if (!IsDisposed)
                                   {
                                       try
                                       {
                                           // Invoke runs the handler on the UI thread, so a
                                           // timeout takes the same path as a tap on the cancel
                                           // button. Before the dialog is shown (during the show
                                           // delay) it has no handle yet, so its parent invokes.
                                           (IsHandleCreated ? this : _delayedParentForm ?? Parent).Invoke((Action)(() => buttonCancel_Click(this, EventArgs.Empty)));
                                       }
                                       catch (Exception)
                                       {
                                       }
                                   }
                               })
                    { IsBackground = true }.Start();
            }
        }
    }

    public WaitDialog()
    {
        // Layout stays suspended while the designer code builds the controls and ShowProgress
        // resizes the rows, and resumes once at the end.
        SuspendLayout();
        InitializeComponent();

        ShowProgress = DefaultShowProgress;
        ResumeLayout();

        AdaptResolutions();
    }

    private void AdaptResolutions()
    {
        LowResSupport.AdaptSizes(new Control[] { roundedPanel, tableLayoutPanel});
        LowResSupport.AdaptAnchoredLocationsAndSizes(new[] {buttonCancel}, roundedPanel);
    }

    public bool Cancelable
    {
        get { return buttonCancel.Visible; }
        set
        {
            if (Visible && value == buttonCancel.Visible) return;

            buttonCancel.Visible = value;
        }
    }

    public string Message
    {
        get { return labelMessage.Text; }
        set
        {
            if (value == labelMessage.Text) return;

            labelMessage.Text = value;
        }
    }

    [DefaultValue(DefaultShowProgress)]
    public bool ShowProgress
    {
        get { return progressBar.Visible; }
        set
        {
            if (Visible && value == progressBar.Visible) return;

            progressBar.Visible = value;

            // Example: if AdaptVertically(100) returns 100, showing the bar gives the message row
            // 50 and the bar row 50, and hiding it gives 100 and 0.
            tableLayoutPanel.RowStyles[tableLayoutPanel.GetRow(labelMessage)].Height = value ? TableLayoutPanelSize / 2 : TableLayoutPanelSize;
            tableLayoutPanel.RowStyles[tableLayoutPanel.GetRow(progressBar)].Height = value ? TableLayoutPanelSize / 2 : 0;
        }
    }

    private static int TableLayoutPanelSize
    {
        // Recomputed on every read, so the row heights follow the current resolution adaptation.
        get { return LowResSupport.AdaptVertically(100); }
    }

    public int Progress
    {
        get { return progressBar.Value; }
        set { progressBar.Value = value; }
    }

    public void ShowDialog(Control parent, int waitIntervalBeforeShowing)
    {
        if (parent == null) throw new ArgumentNullException("parent");

        // A zero delay shows the dialog at once; other values become the timer interval in
        // milliseconds.
        if (waitIntervalBeforeShowing == 0)
        {
            ShowDialog(parent);
            return;
        }

        _delayedParentForm = parent;
        _waitTimer = new Timer { Interval = waitIntervalBeforeShowing };
        _waitTimer.Tick += waitTimer_Tick;
        _waitTimer.Start();
    }

    private void waitTimer_Tick(object sender, EventArgs e)
    {
        // The timer is stopped first so the dialog is shown only on the first tick; a dialog
        // canceled by its timeout during the delay is not shown.
        _waitTimer.Stop();
        if (IsDisposed) return;
        ShowDialog(_delayedParentForm);
    }

    protected override void OnClose()
    {
        // _waitTimer is null when the dialog was shown without a delay.
        if (_waitTimer != null)
            _waitTimer.Dispose();
    }

    public event EventHandler Canceled;

    private void buttonCancel_Click(object sender, EventArgs e)
    {
        // Canceled is raised before Dispose, so handlers still see a live dialog.
        if (Canceled != null)
            Canceled(this, null);

        Dispose();
    }
}
}
