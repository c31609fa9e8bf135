/*
 * Shows a wait dialog while no phone is on the chosen port, then lists the detected model
 * containers as touch buttons, or shows an error and goes back to the previous state.
 * ConnectToState attaches handlers to the state's autodetect subscriber and to both dialogs, and
 * rebuilds the view from the current phase. DisconnectFromState detaches everything and closes
 * both dialogs. Every handler runs its work through ControlExtension.GUI on this control.
 * Cancel is the single way back: it is reached from the wait dialog's cancel, from closing the
 * error dialog, and from a device disconnect on oneshot hardware while the PnpManager is armed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Zalvetor.Exodus.Utilities;
using Exodus.Connector;
using Exodus.Core;
using Exodus.Core.Helpers;
using Exodus.Core.PortIndication;
using Exodus.Core.States;
using Exodus.Types;
using Exodus.UMETouch.Properties;
using PnpManager = Zalvetor.Exodus.Devices.PnpManager;

namespace Exodus.UMETouch
{
    public partial class PageAutodetect : ListSelector<IPhoneModelsContainer>
    {
        // Some autodetection processes occur from parallel threads (such as plug monitoring),
        // while possibly meanwhile master state demands to stop autodetection by performing Disconnect from
        // this page. In order to make disconnect synchronous (with respect to actully displaying
        // autodetection in progress), we use ShowingLock.
        public static readonly ManualResetEvent ShowingLock = new ManualResetEvent(true);
        /// <summary>
        /// Cancelable wait dialog, reused for every waiting message; its Canceled event leads to
        /// Cancel.
        /// </summary>
        private readonly WaitDialog _connectWaitDlg;

        /// <summary>
        /// Auto-reset and initially signaled. ShowWaitDialog takes it with a zero timeout, so a
        /// second request that comes while a dialog is showing skips showing. It is set again in
        /// ShowWaitDialog's finally, in Cancel and in DisconnectFromState.
        /// </summary>
        private readonly static AutoResetEvent _singleShowAtATimeLock = new AutoResetEvent(true);
        private readonly BasePortIndicator _PortIndicator;
        /// <summary>
        /// Static, but each constructor assigns a new dialog, so the most recently built page's
        /// dialog is the one every instance uses.
        /// </summary>
        private static MessageBoxDialog _errorDialog;
        /// <summary>
        /// Holds no state, so one instance serves every page.
        /// </summary>
        private static readonly ButtonsBoardFormatter ButtonsBoardFormatterInstance = new ButtonsBoardFormatter();

        public PageAutodetect(MainWindow owner, StateAutodetectModel state) : base(owner, state)
        {
            tsButtonsBoard.PressedButtonImage = Resources.appButtonSelected;
            tsButtonsBoard.ReleasedButtonImage = Resources.appButtonUnselected;
            // The board is twice as tall as one button image.
            tsButtonsBoard.Height = Resources.appButtonSelected.Height * 2;
            tsButtonsBoard.PressedOffset = new System.Drawing.Point(1, 1);
            tsButtonsBoard.CustomFormatter = ButtonsBoardFormatterInstance;
            tsButtonsBoard.SelectedBadgeLocation = new System.Drawing.Point(102, 151);
            // Inner area inset 10 px, 25 px smaller than the button image. For a 200x200 image it
            // is (10,10,175,175), whose Bottom is 185. The text strip then covers y 150 to 185 and
            // the image area y 10 to 150.
            var imgBounds = new System.Drawing.Rectangle(10, 10,
                                                         tsButtonsBoard.PressedButtonImage.Width - 25,
                                                         tsButtonsBoard.PressedButtonImage.Height - 25);
            var textRect = imgBounds;
            textRect.Y = textRect.Bottom - 35;
            textRect.Height = 35;
            tsButtonsBoard.TextRectangle = textRect;
            var imgRect = imgBounds;
            imgRect.Height -= 35;
            tsButtonsBoard.ImageRectangle = imgRect;

            _connectWaitDlg = new WaitDialog { Cancelable = true };

            _errorDialog = new MessageBoxDialog { Caption = DataSource.GetString(StringId.SelectDevice_ErrorCaption) };

            _PortIndicator = PortIndicatorFactory.GetDefaultPortIndicator();
        }

        /// <summary>
        /// Casts the base state to the autodetect model that the constructor received.
        /// </summary>
        private new StateAutodetectModel State
        {
            get { return (StateAutodetectModel) base.State; }
        }

        public override void ConnectToState()
        {
            base.ConnectToState();
            // Handlers are attached before the current phase is read, so a change that happens
            // after the read still reaches this page.
            State.AutodetectProcessSubscriber.SingleAutodetectFit += State_OnSingleAutodetectFit;
            State.AutodetectProcessSubscriber.MultipleAutodetectFit += State_OnMultipleAutodetectFit;
            State.AutodetectProcessSubscriber.SingleAutodetectUnfit += State_OnSingleAutodetectUnfit;
            State.AutodetectProcessSubscriber.MultipleAutodetectUnfit += State_OnMultipleAutodetectUnfit;
            State.AutodetectProcessSubscriber.DetectingConnectedDevice += State_OnDetectingConnectedDevice;
            State.AutodetectProcessSubscriber.AutodetectDeviceDisconnected += State_AutodetectDeviceDisconnected;
            // Cancelling the wait dialog leaves the page through Cancel.
            _connectWaitDlg.Canceled += OnWaitDialogCancel;
            // However the error dialog is closed, Cancel runs, so every unfit error ends by going
            // back a state.
            _errorDialog.Closed += ErrorDialogOnClosed;

            // Rebuilds the view for a page that is re-entered. Idle is handled as a disconnected
            // device (waiting). Detecting shows the wait dialog. DetectedFinished lights the port
            // and lists the earlier results. Any other phase throws.
            switch (State.AutodetectState)
            {
                case StateAutodetectModel.State.Idle:
                    State_AutodetectDeviceDisconnected();
                    break;
                case StateAutodetectModel.State.Detecting:
                    ShowWaitDialog(Strings.PageAutoDetect_WaitWhileDetecting);
                    break;
                case StateAutodetectModel.State.DetectedFinished:
                    ShowConnectedPortIndication(State.Side);
                    ShowFitModelsContainers(State.DetectedModelsContainers);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            _owner.Caption = FormatStandardCaption(Strings.PageAutoDetect_Caption, State.Side, false, false);
        }

        public override void DisconnectFromState()
        {
            State.AutodetectProcessSubscriber.SingleAutodetectFit -= State_OnSingleAutodetectFit;
            State.AutodetectProcessSubscriber.MultipleAutodetectFit -= State_OnMultipleAutodetectFit;
            State.AutodetectProcessSubscriber.SingleAutodetectUnfit -= State_OnSingleAutodetectUnfit;
            State.AutodetectProcessSubscriber.MultipleAutodetectUnfit -= State_OnMultipleAutodetectUnfit;
            State.AutodetectProcessSubscriber.DetectingConnectedDevice -= State_OnDetectingConnectedDevice;
            State.AutodetectProcessSubscriber.AutodetectDeviceDisconnected -= State_AutodetectDeviceDisconnected;
            // Canceled is detached before Close, so this page's cancel handling cannot run while
            // the page is leaving.
            _connectWaitDlg.Canceled -= OnWaitDialogCancel;
            _connectWaitDlg.Close();
            //Allow monitoring thread to announce detection EVEN after we moved past it - obviously ignored
            _singleShowAtATimeLock.Set();
            // Closed is detached before Close, so closing the dialog here cannot trigger Cancel
            // and a second move back.
            _errorDialog.Closed -= ErrorDialogOnClosed;
            _errorDialog.Close();
            base.DisconnectFromState();

            // port indication should be hidden if disconnect occured due to backward traveling
            // from this page (that is, to the previous page).
            if (State.Context.BackPressed)
            {
                // Leaving forward keeps the port lit for later pages; only going back clears it.
                HidePortIndication();
            }
        }

        /// <summary>
        /// Only Left and Right map to a port; any other value throws ArgumentException.
        /// </summary>
        private static IndicatedPort ConvertSideToIndicatedPort(Side side)
        {
            switch (side)
            {
                case Side.Left:
                    return IndicatedPort.Left;
                case Side.Right:
                    return IndicatedPort.Right;
                default:
                    throw new ArgumentException(string.Format("the provided side '{0}' is invalid", side));
            }
        }

        /// <summary>
        /// Amber-style "waiting for device" status on the state's side. Like the other two helpers,
        /// it passes PortsSwapped along to the indicator.
        /// </summary>
        private void ShowWaitingPortIndication()
        {
            _PortIndicator.SetPortIndicationStatus(PortIndicationStatus.Waiting,
                                                   State.PortsSwapped, ConvertSideToIndicatedPort(State.Side));
        }

        private void ShowConnectedPortIndication(Side stateSide)
        {
            _PortIndicator.SetPortIndicationStatus(PortIndicationStatus.Detected,
                                                   State.PortsSwapped, ConvertSideToIndicatedPort(stateSide));
        }

        private void HidePortIndication()
        {
            _PortIndicator.SetPortIndicationStatus(PortIndicationStatus.None,
                                                   State.PortsSwapped, ConvertSideToIndicatedPort(State.Side));
        }

        private void State_OnSingleAutodetectFit(IPhoneModelsContainer modelsContainer)
        {
            // A single fit is wrapped in a one-item list so it takes the same display path as
            // several fits.
            ControlExtension.GUI(this, () =>
                ShowFitModelsContainers(new List<IPhoneModelsContainer> {modelsContainer}));
        }

        private void State_OnMultipleAutodetectFit(IList<IPhoneModelsContainer> modelsContainers)
        {
            ControlExtension.GUI(this, () =>
                ShowFitModelsContainers(modelsContainers));
        }

        private void State_OnSingleAutodetectUnfit(UnfitReason reason, IPhoneModelsContainer unfitModelsContainer)
        {
            ControlExtension.GUI(this, () =>
                ShowUnfitModelErrorAndExit(reason, unfitModelsContainer));
        }

        private void State_OnMultipleAutodetectUnfit(UnfitReason reason,
            IList<IPhoneModelsContainer> unfitModelsContainers)
        {
            // Only the first container's name reaches the message. An empty list passes null.
            ControlExtension.GUI(this, () =>
                ShowUnfitModelErrorAndExit(reason, unfitModelsContainers.Count > 0 ? unfitModelsContainers[0] : null));
        }

        private void State_OnDetectingConnectedDevice()
        {
            ControlExtension.GUI(this, () =>
                {
                    // The port is marked as detected before the wait dialog appears for the
                    // detection step.
                    ShowConnectedPortIndication(State.Side);
                    ShowWaitDialog(Strings.PageAutoDetect_WaitWhileDetecting);
                });
        }

        private void State_AutodetectDeviceDisconnected()
        {
            ControlExtension.GUI(this, () =>
            {
                ShowWaitingPortIndication();
                // On oneshot hardware, a disconnect while the PnpManager is armed calls Cancel,
                // which moves back to the previous state, and shows nothing more on this page.
                if (HardwareDescriptor.IsOneshot)
                {
                    if (PnpManager.Instance.IsArmed)
                    {
                        Cancel();
                        return;
                    }
                }
                string message = HardwareDescriptor.IsOneshot
                    ? Strings.PageAutoDetect_WaitingForDevice_Oneshot
                    : Strings.PageAutoDetect_WaitingForDevice;
                ShowWaitDialog(message);
                // Removes any error still shown for a phone that has now been unplugged.
                _errorDialog.Hide();
            });
        }

        /// <summary>
        /// The reverse of ShowWaitDialog: it hides the wait dialog, fills the list and restores the
        /// board, the search label and the back button.
        /// </summary>
        private void ShowFitModelsContainers(IList<IPhoneModelsContainer> modelsContainers)
        {
            _connectWaitDlg.Hide();
            DataItems = modelsContainers;
            tsButtonsBoard.Show();
            labelSearch.Show();
            buttonBack.Visible = true;
        }

        private void ShowUnfitModelErrorAndExit(UnfitReason reason, IPhoneModelsContainer unfitModelsContainer)
        {
            _connectWaitDlg.Hide();
            string errorMessage;
            // NoModel uses fixed text without a name. Every other reason formats the template with
            // the container name and a reason-specific suffix. NotSupported and PassCodeLocked
            // share the same suffix. An unknown reason throws.
            switch (reason)
            {
                case UnfitReason.NoModel:
                    errorMessage = Strings.PageAutoDetect_UnableToDetect;
                    break;
                case UnfitReason.NotLoaded:
                    errorMessage = string.Format(Strings.PageAutoDetect_DeviceUnfitTemplate,
                        unfitModelsContainer.Name, Strings.PageAutoDetect_DeviceUnfit_UploadApp);
                    break;
                case UnfitReason.NotInstalled:
                    errorMessage = string.Format(Strings.PageAutoDetect_DeviceUnfitTemplate,
                        unfitModelsContainer.Name, Strings.PageAutoDetect_DeviceUnfit_InstallContent);
                    break;
                case UnfitReason.NotInFlashMode:
                    errorMessage = string.Format(Strings.PageAutoDetect_DeviceUnfitTemplate,
                        unfitModelsContainer.Name, Strings.PageAutoDetect_DeviceUnfit_Flash);
                    break;
                case UnfitReason.NotSupported:
                    errorMessage = string.Format(Strings.PageAutoDetect_DeviceUnfitTemplate,
                        unfitModelsContainer.Name, Strings.PageAutoDetect_DeviceUnfit);
                    break;
                case UnfitReason.PassCodeLocked:
                    errorMessage = string.Format(Strings.PageAutoDetect_DeviceUnfitTemplate,
                        unfitModelsContainer.Name, Strings.PageAutoDetect_DeviceUnfit);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("reason");
            }
            _errorDialog.Message = errorMessage;
            // Closing this dialog runs ErrorDialogOnClosed, which calls Cancel.
            _errorDialog.ShowDialog(_owner.DialogContainer);
        }

        private void ShowWaitDialog(string message)
        {
            _connectWaitDlg.Message = message;

            // Empties the list and hides the back button and board, so while waiting the user can
            // leave only through the dialog's cancel.
            DataItems = new IPhoneModelsContainer[0];
            buttonBack.Visible = false;
            tsButtonsBoard.Hide();
            labelSearch.Hide();

            // If we are in phonedump it is possible that reconnect psc dialog and wait dialog
            // will be launched at the same time. To prevent this phenomenon we check if reconnect psc dialog is visible
            // If not we give wait dialog permission to show itself.
            if (HardwareDescriptor.HardwareType != HardwareType.PsdDotNet || (HardwareDescriptor.HardwareType == HardwareType.PsdDotNet && !ReconnectPcBoxDialog.IsVisible))
            {
                // Zero timeout never blocks. If another show holds the lock, this call only
                // updates the message and returns.
                if (_singleShowAtATimeLock.WaitOne(0))
                {
                    // ShowingLock stays reset for as long as the dialog is on screen, so code
                    // waiting on it blocks until the finally block sets it.
                    ShowingLock.Reset();
                    try
                    {
                        _connectWaitDlg.ShowDialog(_owner.DialogContainer);
                    }
                    finally
                    {
                        // Both events are restored even if ShowDialog throws; otherwise no later
                        // wait dialog could be shown.
                        ShowingLock.Set();
                        _singleShowAtATimeLock.Set();
                    }
                }
            }
        }

        /// <summary>
        /// Shared exit for the cancel button, error-dialog close and oneshot disconnect. It
        /// releases the show lock, clears the port indicator and moves the state back one step.
        /// </summary>
        private void Cancel()
        {
            //Allow monitoring thread to announce detection EVEN after we moved past it - obviously ignored
            _singleShowAtATimeLock.Set();
            HidePortIndication();
            State.GoToPreviousState();
        }

        private void OnWaitDialogCancel(object sender, EventArgs e)
        {
            Cancel();
        }

        /// <summary>
        /// The dialog result is ignored; any close goes back.
        /// </summary>
        private void ErrorDialogOnClosed(LightboxDialog dialog, DialogResult result)
        {
            Cancel();
        }

        protected override void SetSetupItem(IPhoneModelsContainer modelsContainer)
        {
            // SetSetupItem is called when going back from later pages in order to reselect
            // model by invoking ChooseModelsContainer. The side needs to be saved
            // before ChooseModelsContainer since that may void the selection.

            var savedStateSide = State.Side;
            // The saved side is used below because this call may change State.Side.
            State.ChooseModelsContainer(modelsContainer);
            // We do not want to see server detected instead of our detected.
            if (_PortIndicator.GetPortIndicationStatus(State.PortsSwapped, ConvertSideToIndicatedPort(savedStateSide)) == PortIndicationStatus.Waiting)
            {
                ShowConnectedPortIndication(savedStateSide);
            }
        }

        /// <summary>
        /// Nothing is kept per item, so there is nothing to clear.
        /// </summary>
        protected override void ClearSetupItem() { }

        /// <summary>
        /// Turns a model container into button content: the name and, on a second line, the family
        /// in parentheses. For example, name "A" and family "B" give "A", a line break, then "(B)".
        /// The image comes from PhoneModelHelper, and the file name it returns is discarded.
        /// </summary>
        private class ButtonsBoardFormatter : ITsButtonsBoardCustomFormatter
        {
            public void Format(object obj, out string text, out Image image)
            {
                var container = (IPhoneModelsContainer) obj;
                text = string.Format("{0}{1}({2})", container.Name, Environment.NewLine, container.FamilyDisplayName);
                string imageFilename;
                image = PhoneModelHelper.GetPhoneModelsContainerImage(container, out imageFilename);
            }
        }
    }
}
