/*
 * Mirrors the state of the shared UrsUpdater.Instance on screen. The host calls ConnectToUpdater
 * to subscribe to the updater's processing and finished events. Each handler moves onto the UI
 * thread through Dispatcher.Invoke. While a run is active the panel shows an indeterminate
 * progress bar, and when it ends it shows a green check or a red X with a message, then raises
 * UpdateOrPingSucceeded or UpdateOrPingFailed. DisconnectFromUpdater detaches from the singleton.
 */
using System;
using System.Windows.Controls;
using Zalvetor.Exodus.Utilities;
using System.ComponentModel;
using System.Windows;
using PackageInstaller;
using Exodus.Core;

namespace Exodus.UMETouch.Controls
{
    /// <summary>
    /// Interaction logic for UrsUpdaterUC.xaml
    /// </summary>
    public partial class UrsUpdaterUC : UserControl
    {
        #region Constructor
        public UrsUpdaterUC()
        {
            InitializeComponent();
            // At run time all indicators start hidden so nothing shows before the updater reports,
            // while the designer still shows them for layout.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                RedX.Visibility = System.Windows.Visibility.Collapsed;
                GreenV.Visibility = System.Windows.Visibility.Collapsed;
                progressbarFake.Visibility = System.Windows.Visibility.Collapsed;
                labelStatusIndication.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        #endregion

        #region Accessors

        /// <summary>
        /// Reads the live state of the singleton, not what the panel currently displays, and
        /// returns false when no updater instance exists.
        /// </summary>
        public bool InProgress
        {
            get
            {
                if (DesignerProperties.GetIsInDesignMode(this))
                    return false;

                return (UrsUpdater.Instance != null && UrsUpdater.Instance.InProgress);
            }
        }
        #endregion

        public event System.Windows.Forms.MethodInvoker UpdateOrPingSucceeded;
        public event System.Windows.Forms.MethodInvoker UpdateOrPingFailed;

        public void ConnectToUpdater()
        {
            // If the instance is null at this point nothing is subscribed, and the panel stays
            // hidden even if an updater appears later; calling this twice adds each handler twice,
            // so every event would fire twice.
            if (UrsUpdater.Instance != null)
            {
                UrsUpdater.Instance.OnProcessing += new Zalvetor.Exodus.Utilities.MethodInvoker(_updater_Processing);
                UrsUpdater.Instance.OnFinished += new UrsUpdater.UrsFinishedDelegate(_updater_OnFinished);
            }
        }

        public void DisconnectFromUpdater()
        {
            if (UrsUpdater.Instance != null)
            {
                // Removal works with fresh delegate objects because delegates compare equal by
                // target and method; without it the singleton keeps referencing and updating this
                // control.
                UrsUpdater.Instance.OnProcessing -= new Zalvetor.Exodus.Utilities.MethodInvoker(_updater_Processing);
                UrsUpdater.Instance.OnFinished -= new UrsUpdater.UrsFinishedDelegate(_updater_OnFinished);
            }
        }

        private void _updater_OnFinished(bool pingOnly, bool success, string errorReason)
        {
            // Invoke blocks the calling thread until the UI changes and the host's handlers have
            // run.
            Dispatcher.Invoke(new Action(() =>
            {
                // Resets the bar to zero before hiding it, so the next run starts clean.
                progressbarFake.IsIndeterminate = false;
                progressbarFake.Value = 0;
                progressbarFake.Visibility = System.Windows.Visibility.Collapsed;

                if (success)
                {
                    GreenV.Visibility = System.Windows.Visibility.Visible;
                    RedX.Visibility = System.Windows.Visibility.Collapsed;
                    labelStatusIndication.Visibility = System.Windows.Visibility.Visible;
                    labelStatusIndication.Text = Strings.UrsUpdater_Success;

                    if (UpdateOrPingSucceeded != null)
                        UpdateOrPingSucceeded();

                }
                else
                {
                    GreenV.Visibility = System.Windows.Visibility.Collapsed;
                    RedX.Visibility = System.Windows.Visibility.Visible;
                    labelStatusIndication.Visibility = System.Windows.Visibility.Visible;
                    // A null or empty reason is passed as an empty string, so the message shows
                    // without a reason.
                    labelStatusIndication.Text = String.Format(Strings.UrsUpdater_Error, string.IsNullOrEmpty(errorReason) ? string.Empty : errorReason);

                    if (UpdateOrPingFailed != null)
                        UpdateOrPingFailed();
                }

            }));

        }


        private void _updater_Processing()
        {
            Dispatcher.Invoke(new Action(() =>
            {
                // Clears any check or X left from an earlier run so a stale result is never shown
                // next to a new run.
                progressbarFake.IsIndeterminate = true;
                progressbarFake.Visibility = System.Windows.Visibility.Visible;
                GreenV.Visibility = System.Windows.Visibility.Collapsed;
                RedX.Visibility = System.Windows.Visibility.Collapsed;
                labelStatusIndication.Visibility = System.Windows.Visibility.Collapsed;
            }));
        }

        /// <summary>
        /// Touches the controls directly without Dispatcher, so it must run on the UI thread.
        /// </summary>
        private void FinishProcessing(Image image)
        {
            progressbarFake.IsIndeterminate = false;
            progressbarFake.Value = 0;
            progressbarFake.Visibility = System.Windows.Visibility.Collapsed;
        }

    }
}
