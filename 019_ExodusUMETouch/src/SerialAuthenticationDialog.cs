/*
 * Shows a modal lightbox saying that the connected hub failed serial authentication. The
 * constructor subscribes to HubIdProvider's invalid-serial and valid-serial events and to the
 * hub-disconnected event, so the dialog appears on an invalid serial and hides on a valid serial
 * or a disconnect. The static _dialogLock is reset whenever a show starts and set again in
 * HideDialog, and IsVisible reads it. Before showing, the dialog waits on
 * PageAutodetect.ShowingLock, either at once or on a background thread that posts the show to the
 * parent's thread.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Zalvetor.Exodus.Utilities;
using Exodus.Core;
using Exodus.Types;
using Exodus.UMETouch.Properties;
using Microsoft.Practices.Unity;

namespace Exodus.UMETouch
{
    public partial class SerialAuthenticationDialog : LightboxDialog
    {
        private readonly log4net.ILog _log;
        private Control _parent;
        private MessageBoxDialog _restartDialog;
        private bool _isLoaded;
        /// <summary>
        /// Static, so its state is shared by every instance; it is unsignalled while a show is
        /// pending or the dialog is up.
        /// </summary>
        private static readonly AutoResetEvent _dialogLock = new AutoResetEvent(true);

        /// <summary>
        /// True when the lock cannot be taken without waiting.
        /// </summary>
        public static bool IsVisible => !(_dialogLock.WaitOne(0) && _dialogLock.Set());

        public SerialAuthenticationDialog(Control parent)
        {
            InitializeComponent();
            _log = log4net.LogManager.GetLogger(GetType());
            _parent = parent;

            HubIdProvider.InvalidSerialDetected += OnInvalidSerialDetected;
            HubIdProvider.ValidSerialDetected += HideDialog;

            // The disconnect event is delivered on the UI thread, so HideDialog can work on the
            // form directly there.
            Unity.Instance.Resolve<Zalvetor.Exodus.Infrastructure.Events.IEventAggregator>()
                 .GetEvent<Zalvetor.Exodus.Devices.Hub.Events.ZalvetorHubDisconnected>()
                 .Subscribe((args) => HideDialog(),
                            Zalvetor.Exodus.Infrastructure.Events.ThreadOption.UIThread);
            Load += OnLoad;
        }

        private void HideDialog()
        {
            Refresh();
            // The lock is set before Hide so that IsVisible reports false as the dialog goes away.
            _dialogLock.Set();
            Hide();
        }

        private void OnInvalidSerialDetected()
        {
            // Before Load has run, the dialog is first shown directly, which triggers OnLoad to
            // fill in the texts.
            if (!_isLoaded)
            {
                ShowDialog(_parent);
            }

            // Invoke runs the block on the dialog's thread and waits for it; the last ShowDialog
            // does nothing if the dialog is already Visible.
            Invoke(new Action(() => 
            {
                if (_restartDialog != null)
                {
                    if (_restartDialog.Visible)
                    {
                        _restartDialog.Hide();
                    }
                    _restartDialog = null;
                }
                BringToFront();
                roundedDialog.Show();
                roundedDialog.BringToFront();
                Refresh();
                ShowDialog(_parent);
            }));
        }

        private void OnLoad(object sender, EventArgs e)
        {
            _isLoaded = true;
            Caption = Strings.SerialAuthenticationFailedDialog_Caption;
            // UFED application types get their own message text; the caption is the same for both.
            if (Settings.Default.ApplicationType == ApplicationType.UFED)
            {
                Message = Strings.SerialAuthenticationFailedDialog_UFED_SerialAuthenticationFailed_Message;
            }
            else
            {
                Message = Strings.SerialAuthenticationFailedDialog_SerialAuthenticationFailed_Message;
            }
        }

        public string Caption
        {
            get
            {
                return labelCaption.Text;
            }
            set
            {
                labelCaption.Text = value;
            }
        }

        public string Message
        {
            get
            {
                return labelMessage.Text;
            }
            set
            {
                labelMessage.Text = value;
            }
        }

        public void ShowDialog()
        {
            ShowDialog(_parent);
        }

        public override void ShowDialog(Control parent)
        {
            if (!Visible)
            {
                // Resetting before the wait means IsVisible already reports true while the show is
                // still waiting for ShowingLock.
                _dialogLock.Reset();
                // If ShowingLock is free it is taken and the dialog is shown through the parent's
                // Invoke. Otherwise a background thread blocks on the lock and then posts the show
                // to the parent's thread through BeginInvoke.
                if (PageAutodetect.ShowingLock.WaitOne(0))
                {
                    _parent.Invoke(new Action(() => RunShowDialog(parent)));
                }
                else
                {
                    new Thread(() =>
                    {
                        try
                        {
                            PageAutodetect.ShowingLock.WaitOne();
                            _parent.BeginInvoke(new Action(() =>
                            {
                                try
                                {
                                    RunShowDialog(parent);
                                }
                                catch (Exception ee)
                                {
                                    // A failure on the posted show or on the waiting thread is
                                    // logged and sets the dialog lock again.
                                    _log.Error("Error on SerialAuthenticationDialog ShowDialog Post thread", ee);
                                    _dialogLock.Set();
                                }
                            }));
                        }
                        catch (Exception ee)
                        {
                            _log.Error("Error on SerialAuthenticationDialog ShowDialog thread", ee);
                            _dialogLock.Set();
                        }
                    })
                    { IsBackground = true }.Start();
                } 
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void RunShowDialog(Control parent)
        {
            base.ShowDialog(parent);
        }
    }
}
