/*
 * Shows the progress and outcome of the shared UrsUpdater's upload or ping: a moving marquee bar
 * and text while it runs, then a tick or cross with a message. The host calls ConnectToUpdater to
 * attach to the updater's events and DisconnectFromUpdater to detach. It can listen to
 * UpdateOrPingSucceeded or UpdateOrPingFailed to react after the display has been updated.
 */
using System.Drawing;
using System.Windows.Forms;
using Exodus.Connector;
using Exodus.Core;
using Exodus.Types;
using Zalvetor.Exodus.UI.Controls;
using Exodus.UMETouch.Properties;
using MethodInvoker = Zalvetor.Exodus.Utilities.MethodInvoker;

namespace Exodus.UMETouch
{
    public partial class UrsUpdaterControl : UserControl
    {
        /// <summary>
        /// Milliseconds between marquee steps while busy. The designer starts the bar at 0, which
        /// keeps it still until processing begins.
        /// </summary>
        private const int MAX_MARQUEE_ANIMATION_SPEED = 50;

        #region - Events -

        public event System.Windows.Forms.MethodInvoker UpdateOrPingSucceeded;
        public event System.Windows.Forms.MethodInvoker UpdateOrPingFailed;

        #endregion

        #region - Constructors -

        public UrsUpdaterControl()
        {
            InitializeComponent();
            labelStatusIndication.Text = string.Empty;
        }

        #endregion
        #region - Public Properties -
        
        /// <summary>
        /// Returns false in the designer so design-time hosting never touches the updater. It is
        /// also false when no updater instance exists.
        /// </summary>
        public bool InProgress
        {
            get
            {
                if (DesignMode)
                {
                    return false;
                }

                return UrsUpdater.Instance != null && UrsUpdater.Instance.InProgress;
            }
        }

        #endregion
        #region - Public Methods -

        /// <summary>
        /// Does nothing when no updater exists, and then no progress will show. Calling it twice
        /// subscribes twice, so each event is handled twice. Pair it with DisconnectFromUpdater so
        /// the updater keeps no reference to a disposed control.
        /// </summary>
        public void ConnectToUpdater()
        {
            if (UrsUpdater.Instance != null)
            {
                UrsUpdater.Instance.OnProcessing += _updater_Processing;
                UrsUpdater.Instance.OnFinished += _updater_OnFinished;
            }
        }

        public void DisconnectFromUpdater()
        {
            if (UrsUpdater.Instance != null)
            {
                UrsUpdater.Instance.OnProcessing -= _updater_Processing;
                UrsUpdater.Instance.OnFinished -= _updater_OnFinished;
            }
        }

        #endregion

        #region - Private Methods -

        /// <summary>
        /// Sets the icon and message first and raises the host's event last, so subscribers see the
        /// final state. A null or empty reason becomes an empty string in the error text.
        /// </summary>
        private void _updater_OnFinished(bool pingOnly, bool success, string errorReason)
        {
            this.GUI(() =>
                {
                    if (success)
                    {
                        FinishProcessing(Resources.green_tick);
                        labelStatusIndication.Text = Strings.UrsUpdater_Success;
                        if (UpdateOrPingSucceeded != null)
                        {
                            UpdateOrPingSucceeded();
                        }
                    }
                    else
                    {
                        FinishProcessing(Resources.red_x);
                        labelStatusIndication.Text = string.Format(Strings.UrsUpdater_Error,
                                                                   string.IsNullOrEmpty(errorReason) ? string.Empty : errorReason);
                        if (UpdateOrPingFailed != null)
                        {
                            UpdateOrPingFailed();
                        }
                    }
                }
                );
        }

        /// <summary>
        /// Hides any earlier result icon and restarts the marquee, so a second run does not keep
        /// showing the previous tick or cross.
        /// </summary>
        private void _updater_Processing()
        {
            this.GUI(() =>
                {
                    pictureResult.Visible = false;
                    labelStatusIndication.Visible = true;
                    labelStatusIndication.Text = Strings.UrsUpdater_InProgress;
                    progressbarFake.Style = ProgressBarStyle.Marquee;
                    progressbarFake.MarqueeAnimationSpeed = MAX_MARQUEE_ANIMATION_SPEED;
                }
                );
        }

        /// <summary>
        /// Switching back to Blocks with value 0 stops the marquee and leaves an empty bar next to
        /// the result icon.
        /// </summary>
        private void FinishProcessing(Image image)
        {
            pictureResult.Image = image;
            pictureResult.Visible = true;
            progressbarFake.Style = ProgressBarStyle.Blocks;
            progressbarFake.Value = 0;
        }

        #endregion
    }
}
