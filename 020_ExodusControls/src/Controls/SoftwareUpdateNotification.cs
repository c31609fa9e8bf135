/*
 * Shows an update banner when the view model reports a newer version and collapses it otherwise.
 * It becomes visible only when a show request is pending and CanShow is true. When CanShow turns
 * true with nothing pending, it asks the view model to query the server, and the answer comes back
 * through the availability event. Visibility and the pending-request flag change together under
 * one lock. A user close blocks any show request for one day from the moment of the close.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Zalvetor.Exodus.Utilities.Commands;
using Exodus.Controls.ExtensionMethods;
using Exodus.Types;

namespace Exodus.Controls.Controls
{
    /// <summary>
    /// Class which handles the update notifications sent by the UpdateService through the UpdateNotificationViewModel
    /// It will display an message in the app notifying the user that a new version is available, and give him/her the option to close it,
    /// download it (display the download dialog), or check in a subsequent execution later.
    /// By default, the text notifying the user about the update displaying is hidden, and same thing goes for the component. The software of the client
    /// determines when the notification can be shown, using the CanShow property.
    /// </summary>
    public class SoftwareUpdateNotification : Control
    {
        /// <summary>
        /// Remembers that a show was asked for while CanShow may be false, so that setting CanShow
        /// true later displays the banner without querying again. Hide clears it, and so does a
        /// show that falls inside the one-day window after a close.
        /// </summary>
        private bool _showRequested;
        /// <summary>
        /// Guards _showRequested and Visibility so that Show and Hide change the two together.
        /// </summary>
        private readonly object _showHideLock;
        /// <summary>
        /// Handler currently attached to the view model, kept so it can be detached later.
        /// </summary>
        private Action<bool> _onNewerVersionAvailabilityChanged;
        /// <summary>
        /// Time after a user close during which show requests are dropped; the static constructor
        /// sets it to one day.
        /// </summary>
        private static readonly TimeSpan _canShowAfterUserCloseTimeout;

        #region Dependency properties

        // Declaring Dependency Properties
        // UpdateCommand
        public static readonly DependencyPropertyKey UpdateCommandProperty =
            DependencyProperty.RegisterReadOnly("UpdateCommand", typeof(System.Windows.Input.ICommand), typeof(SoftwareUpdateNotification), new UIPropertyMetadata(null));
        // CloseCommand
        public static readonly DependencyPropertyKey CloseCommandProperty =
            DependencyProperty.RegisterReadOnly("CloseCommand", typeof(System.Windows.Input.ICommand), typeof(SoftwareUpdateNotification), new UIPropertyMetadata(null));
        // Text
        public static readonly DependencyPropertyKey TextProperty =
            DependencyProperty.RegisterReadOnly("Text", typeof(string), typeof(SoftwareUpdateNotification), new UIPropertyMetadata(null));
        // UpdateNotificationViewModel
        public static readonly DependencyProperty UpdateNotificationViewModelProperty =
            DependencyProperty.Register("UpdateNotificationViewModel", typeof(IUpdateNotificationViewModel), typeof(SoftwareUpdateNotification),
              new UIPropertyMetadata(null, OnUpdateNotificationViewModelChanged));

        // CanShow
        public static readonly DependencyProperty CanShowProperty =
            DependencyProperty.Register("CanShow", typeof(bool), typeof(SoftwareUpdateNotification),
              new UIPropertyMetadata(false, OnCanShowChanged));

        // AllowClose
        public static readonly DependencyProperty AllowCloseProperty =
          DependencyProperty.Register("AllowClose", typeof(bool), typeof(SoftwareUpdateNotification),
            new UIPropertyMetadata(true));

        // Properties to access the properties above
        public System.Windows.Input.ICommand UpdateCommand
        {
            // The three command and text properties are registered read-only, so the setters need
            // the key and only this class can assign them. The getters read through the key's
            // DependencyProperty.
            get { return (System.Windows.Input.ICommand)GetValue(UpdateCommandProperty.DependencyProperty); }
            set { SetValue(UpdateCommandProperty, value); }
        }

        public System.Windows.Input.ICommand CloseCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(CloseCommandProperty.DependencyProperty); }
            set { SetValue(CloseCommandProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty.DependencyProperty); }
            set { SetValue(TextProperty, value); }
        }

        public IUpdateNotificationViewModel UpdateNotificationViewModel
        {
            get { return (IUpdateNotificationViewModel)GetValue(UpdateNotificationViewModelProperty); }
            set { SetValue(UpdateNotificationViewModelProperty, value); }
        }

        public bool CanShow
        {
            get { return (bool)GetValue(CanShowProperty); }
            set { SetValue(CanShowProperty, value); }
        }

        public bool AllowClose
        {
            get { return (bool)GetValue(AllowCloseProperty); }
            set { SetValue(AllowCloseProperty, value); }
        }

        #endregion

        // Constructor
        static SoftwareUpdateNotification()
        {
            // Register the control with its default style
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SoftwareUpdateNotification),
              new FrameworkPropertyMetadata(typeof(SoftwareUpdateNotification)));

            // Worked example: a close at 10:00 UTC drops a request at 09:59 the next day. A
            // request at 10:00 or later passes, because Show compares with a strict less-than.
            _canShowAfterUserCloseTimeout = TimeSpan.FromDays(1);
        }

        /// <summary>
        /// Stays null until the first user close, so Show imposes no delay before then.
        /// </summary>
        private DateTime? _lastClosedByUser = null;

        public SoftwareUpdateNotification()
        {
            // The lock must exist before the Hide call below, which enters it.
            _showHideLock = new object();
            CloseCommand = new DelegateCommand(Close);
            UpdateCommand = new DelegateCommand(Update);
            // The banner starts collapsed with no request pending, which matches the default
            // CanShow of false.
            Hide();
        }

        private void Close()
        {
            // Stored in UTC and compared with DateTime.UtcNow in Show, so local time-zone offset
            // changes do not shift the one-day window.
            _lastClosedByUser = DateTime.UtcNow;
            Hide();
        }

        private void Update()
        {
            // Opens the Download dialog provided by the UpdateNotificationViewModel
            if (UpdateNotificationViewModel != null)
            {
                // Without a view model the command does nothing.
                UpdateNotificationViewModel.ShowDownloadDialog();
            }
        }

        private static void OnUpdateNotificationViewModelChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var updateNotification = sender as SoftwareUpdateNotification;

            IUpdateNotificationViewModel iupdateNotification = null;
            // The lambda captures the local variable iupdateNotification, not its current value.
            // When the event fires, NewerVersionMessage is read from whatever that variable holds
            // by then, which after this method returns is the new view model. The body goes
            // through InvokeIfRequired before it touches dependency properties.
            Action<bool> onNewerVersionAvailabilityChanged = (isAvailable) =>
                updateNotification.InvokeIfRequired(() =>
                {
                    if (isAvailable)
                    {
                        updateNotification.Text = iupdateNotification.NewerVersionMessage;
                        updateNotification.Show();
                    }
                    else
                    {
                        updateNotification.Text = null;
                        updateNotification.Hide();
                    }
                });

            // Detaches from the previous view model before attaching to the new one.
            if (e.OldValue != null)
            {
                iupdateNotification = e.OldValue as IUpdateNotificationViewModel;
                if (iupdateNotification != null)
                    iupdateNotification.NewerVersionAvailabilityChanged -= updateNotification._onNewerVersionAvailabilityChanged;
            }
            updateNotification._onNewerVersionAvailabilityChanged = onNewerVersionAvailabilityChanged;

            // The assignment inside the condition is what points the captured variable at the new
            // view model.
            if ((iupdateNotification = e.NewValue as IUpdateNotificationViewModel) != null)
            {
                iupdateNotification.NewerVersionAvailabilityChanged += onNewerVersionAvailabilityChanged;
                // Detaches the handler when the control unloads. Each change of view model adds
                // another Unloaded handler.
                updateNotification.Unloaded += (s, arg) =>
                {
                    iupdateNotification.NewerVersionAvailabilityChanged -= onNewerVersionAvailabilityChanged;
                };
                // Reattaches the current handler when the control loads again.
                updateNotification.Loaded += (s, arg) =>
                {
                    if (updateNotification._onNewerVersionAvailabilityChanged == onNewerVersionAvailabilityChanged)
                    {
                        iupdateNotification.NewerVersionAvailabilityChanged -= onNewerVersionAvailabilityChanged;
                        iupdateNotification.NewerVersionAvailabilityChanged += onNewerVersionAvailabilityChanged;
                    }
                };
            }
        }

        private static void OnCanShowChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var self = sender as SoftwareUpdateNotification;

            // A pending request is shown at once. With nothing pending, the server is queried, and
            // a positive answer arrives through the availability event, which calls Show.
            if ((bool)e.NewValue)
            {
                if (self._showRequested)
                    self.Show();
                else if (self.UpdateNotificationViewModel != null)
                    self.UpdateNotificationViewModel.QueryServerForUpdateData();
            }
            else
            {
                // Clearing CanShow also drops the pending request, so setting it true again
                // triggers a new server query.
                self.Hide();
            }
        }


        private void Show()
        {
            // Inside the window the request is discarded rather than kept pending, so a later
            // CanShow change will not show it.
            if (_lastClosedByUser != null && (DateTime.UtcNow).Subtract(_lastClosedByUser.Value) < _canShowAfterUserCloseTimeout)
                _showRequested = false;
            else
            {
                var lockTaken = false;
                try
                {
                    // The ref flag makes the finally block exit only a lock that was actually
                    // acquired.
                    Monitor.Enter(_showHideLock, ref lockTaken);
                    _showRequested = true;
                    // With CanShow false only the request is recorded, and OnCanShowChanged shows
                    // it later.
                    if (CanShow)
                        Visibility = Visibility.Visible;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(_showHideLock);
                }
            }
        }

        private void Hide()
        {
            var lockTaken = false;
            try
            {
                Monitor.Enter(_showHideLock, ref lockTaken);
                _showRequested = false;
                // Collapsed rather than Hidden, so the banner takes no layout space.
                Visibility = Visibility.Collapsed;
            }
            finally
            {
                if (lockTaken) Monitor.Exit(_showHideLock);
            }
        }
    }
}
