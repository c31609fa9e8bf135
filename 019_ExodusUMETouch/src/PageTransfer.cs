/*
 * Shows the progress of a phone copy, backup, imaging or test operation and lets the user cancel
 * it. The constructor picks one of two nested UserInteraction kinds and makes it the state's Ui.
 * From then on the state drives the embedded progress dialogs, prompts and cancel polling through
 * that object. ConnectToState fills in the device cards and captions, then starts one of two
 * sources of remaining time: a one-second timer that polls TimeEstimator, or a registered window
 * message for image transfers. Cancel works by polling: the button only sets a flag, and
 * GetLastPressedKey hands the state a cancel key until ContinueDontCancel or ResetCancellation
 * clears it. DisconnectFromState must undo the timer and event hooks, and it disposes the
 * interaction.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using log4net;
using Exodus.Types;
using Exodus.Core;
using Exodus.Core.Helpers;
using Exodus.Core.States;
using Exodus.Connector;
using Exodus.Controls.Dialogs;
using Exodus.Controls.ExtensionMethods;
using Exodus.Core.States.Operations;
using Exodus.Core.States.Diagnostics;
using Exodus.Core.States.Ufed;
using ApplicationType = Exodus.Types.ApplicationType;
using Exodus.Controls;
using Exodus.UMETouch.Dialogs.UserInteraction;
using Exodus.UMETouch.GenesisUI;
using Exodus.UMETouch.Helpers;
using Exodus.UMETouch.Properties;
using Zalvetor.Exodus.Utilities;
using Zalvetor.Exodus.UI.Controls;


namespace Exodus.UMETouch
{
    /// <summary>
    /// The page is bound to one StateOperationBase for its lifetime. Source and target progress
    /// dialogs are docked into panelSourceSpace and panelTargetSpace by the interaction object, not
    /// by the page.
    /// </summary>
    public class PageTransfer : UIPageBase
    {
        /// <summary>
        /// Shown for image transfers until a remaining-time message arrives, and again whenever a
        /// message arrives with a nonzero LParam.
        /// </summary>
        private const string intialTimeLeft = "--:--:--";
        private static readonly System.Drawing.Color LabelForeColor = Exodus.UMETouch.Properties.Settings.Default.LabelForeColor;

        private System.Windows.Forms.Timer _timer;
        /// <summary>
        /// Set only by WndProc. It decides time-left visibility only when there is no timer, which
        /// is the image-transfer mode.
        /// </summary>
        private bool firstMsgHasArrived = false;
        /// <summary>
        /// Set by UpdatePendingContents when any pending content type lies outside AllMediaMask. On
        /// non-Touch builds it keeps the Cancel button visible. ConnectToState clears it.
        /// </summary>
        private bool _nonMultimediaWriteInProgress = false;

        /// <summary>
        /// True only when the state is StateDoPhoneToPhone and content counters are enabled. It
        /// selects UserInteractionWithContentTypes and keeps the time-left labels hidden.
        /// </summary>
        private bool enableContentCounters = false;
        private readonly UserInteraction _userInteraction;

        private bool _cancelRequested = false;
        /// <summary>
        /// Registered message id, assigned only for the two image transfer types in ConnectToState.
        /// </summary>
        private uint msgWmDumpRemainingTime;

        /// <summary>
        /// Held only while the timed content selection may still appear.
        /// TransferStartedAfterContentSelected unhooks it and sets it to null.
        /// </summary>
        Core.States.Operations.StateDoPhoneToPhone stateDoPhoneToPhone;
        PageSelectTimedContentType pageTimedContentType;

        private System.ComponentModel.IContainer components;
        private SmoothPanel panelTargetSpace;
        private RoundedPanel panelTargetInfo;
        private DoubleBufferedTableLayoutPanel tableLayoutTarget;
        private System.Windows.Forms.PictureBox pictureTarget;
        private AutoFontSizeLabel labelTargetName;
        private RoundedDialog roundedDialogTarget;
        private System.Windows.Forms.Label labelTargetSpace;
        private System.Windows.Forms.PictureBox pictureBoxArrow;
        private RoundedPanel panelSourceInfo;
        private DoubleBufferedTableLayoutPanel tableLayoutSource;
        private System.Windows.Forms.PictureBox pictureSource;
        private AutoFontSizeLabel labelSourceName;
        private RoundedDialog roundedDialogSource;
        private System.Windows.Forms.Label labelSourceSpace;
        private SmoothPanel panelSourceSpace;
        private System.Windows.Forms.Label labelTimeLeft;
        private System.Windows.Forms.Label labelTimeLeftCaption;
        private ExodusButton buttonCancel;
        private DoubleBufferedTableLayoutPanel tableLayoutPanel1;

        public bool SourceIsInContent { get; set; }

        public bool TargetIsInContent { get; set; }

        /// <summary>
        /// Counts the cancel keys GetLastPressedKey has handed to the state. IsCancellationStarted
        /// compares it against 1, and ResetCancellation sets it back to zero.
        /// </summary>
        public int CancellationsReturned { get; set; }

        public PageTransfer(MainWindow owner, StateOperationBase state)
            : base(owner, state)
        {
            InitializeComponent();

            labelSourceName.ForeColor = LabelForeColor;
            labelSourceSpace.ForeColor = LabelForeColor;
            labelTargetName.ForeColor = LabelForeColor;
            labelTargetSpace.ForeColor = LabelForeColor;

            // The time-left labels are hidden for this path, and UpdateTimeLeftVisibility never
            // shows them again while enableContentCounters is true.
            if (state is StateDoPhoneToPhone && Exodus.Core.Properties.Settings.Default.EnableContentCounters)
            {
                stateDoPhoneToPhone = state as StateDoPhoneToPhone;
                stateDoPhoneToPhone.TransferStarted += TransferStarted;
                stateDoPhoneToPhone.TransferEnded += TransferEnded;

                labelTimeLeft.Visible = false;
                labelTimeLeftCaption.Visible = false;
                enableContentCounters = true;
            }

            // This must come after the block above, because GetUserInteraction chooses its class
            // from enableContentCounters. Assigning State.Ui routes the state's prompts, progress,
            // counters and cancel polling through this object.
            _userInteraction = GetUserInteraction();
            State.Ui = _userInteraction;
        }

        /// <summary>
        /// Throttle for WndProc label updates. lastUpdate starts at MinValue, so the first message
        /// with a time always updates the label.
        /// </summary>
        private readonly TimeSpan oneSecond = TimeSpan.FromSeconds(1);
        private DateTime lastUpdate = DateTime.MinValue;

        /// <summary>
        /// Every write refreshes the Cancel button text and state. GetLastPressedKey reads this
        /// flag on each poll from the state.
        /// </summary>
        public bool CancelRequested
        {
            get { return _cancelRequested; }
            set
            {
                _cancelRequested = value;
                UpdateCancelButton();
            }
        }

        StateOperationBase State
        {
            get { return (StateOperationBase)_state; }
        }

        #region Create UI Interaction
        /// <summary>
        /// UserInteractionRegular.GetInstance builds a new object on every call. SetPanels ties
        /// each side's dialogs to the matching panel on this page and to the owner's dialog
        /// container.
        /// </summary>
        private UserInteraction GetUserInteraction()
        {
            UserInteraction userInteraction = null;

            if (enableContentCounters)
            {
                userInteraction = new UserInteractionWithContentTypes (this, State);
            }
            else
            {
                userInteraction = UserInteractionRegular.GetInstance (this, State);
            }

            userInteraction.SetPanels(_owner.DialogContainer, panelSourceSpace, panelTargetSpace);

            return userInteraction;
        }

        #endregion

        #region State Connection
        public override void ConnectToState()
        {
            base.ConnectToState();
            // Clears any cancel flag and counter left from a previous connection before the state
            // can poll again.
            ResetCancellation();
            _nonMultimediaWriteInProgress = false;

            var installContentState = State as StateDoInstallContent;
            if (installContentState != null)
            {
                installContentState.OnShowInstructions +=
                    installContentState_OnShowInstructions;
            }

            TransferSetup transferSetup = State.Context.TransferSetup;

            // Automatic actions show whichever phone is connected on the source card. They look at
            // the target side for PhoneToExtractionsProcessor and at the source side otherwise.
            // The source space label copies the target's text.
            if (State is StateRunAutomaticActions2)
            {
                Side side = transferSetup.TransferType == TransferType.PhoneToExtractionsProcessor 
                    ? Side.TargetSide 
                    : Side.SourceSide;
                labelSourceSpace.Text = labelTargetSpace.Text;
                pictureSource.Image = transferSetup.GetAnyConnectedPhoneImage(side);
                labelSourceName.Text = GetAnyConnectedPhoneCaption(transferSetup, side);    
            }

            else if (State is StateDoTool)
            {
                pictureSource.Image = ((StateDoTool)State).GetToolImage();
                labelSourceName.Text = GetDeviceCaption(Side.SourceSide, true);
            }
            else
            {
                pictureSource.Image = transferSetup.GetPhoneImage(Side.SourceSide);
                labelSourceName.Text = GetDeviceCaption(Side.SourceSide, true);
            }

            pictureTarget.Image = transferSetup.GetPhoneImage(Side.TargetSide);
            labelTargetName.Text = GetDeviceCaption(Side.TargetSide, true);
            bool dColapse;
            TransferType type = transferSetup.TransferType;
            switch (type)
            {
                case TransferType.None:
                case TransferType.ToolOnly:
                    dColapse = false;
                    break;
                case TransferType.Tool:
                    dColapse = true;
                    break;
                default:
                    dColapse = true;
                    break;
            }
            pictureBoxArrow.Visible = dColapse;
            panelSourceInfo.Visible = roundedDialogSource.Visible = dColapse;


            // The final visibility comes from the state's ShowSource and ShowTarget flags. The
            // arrow shows only when both cards are visible.
            panelSourceSpace.Visible = State.ShowSource;
            panelSourceInfo.Visible = roundedDialogSource.Visible = State.ShowSource;

            // The target card stays hidden when the data location is a NullPhoneDataLocation, even
            // if the state asks to show it.
            bool targetVisible = !(transferSetup.PhoneDataLocation is NullPhoneDataLocation) &&
                State.ShowTarget;

            panelTargetSpace.Visible = targetVisible;
            panelTargetInfo.Visible = roundedDialogTarget.Visible = targetVisible;

            pictureBoxArrow.Visible = State.ShowSource && targetVisible;

            if (type == TransferType.PhoneToExtractionsProcessor)
                _owner.Caption = FormatStandardCaption(Strings.Running_Tests, Side.TargetSide, false, false);
            else if (type == TransferType.Tool)
                _owner.Caption = FormatStandardCaption(Strings.PageTransfer_ToolCaption, Side.MacScan, false, false);     
            else
                _owner.Caption = FormatStandardCaption(Strings.PageTransfer_Caption, Side.MacScan, false, false); 



            // Image transfers get their remaining time from a window message, so _timer stays
            // null. UpdateTimeLeftVisibility uses that null to tell the two modes apart. Every
            // other type polls the estimator every 1000 ms.
            switch (type)
            {
                case TransferType.ImageToExtractionsProcessor:
                case TransferType.ImageToMacScan:
                    msgWmDumpRemainingTime = WindowsMessagesRegistrar.GetMessage("WM_DUMP_REMAINING_TIME");
                    labelTimeLeft.Visible = false;
                    labelTimeLeft.Text = intialTimeLeft;
                    break;
                default:
                    _timer = new Timer { Interval = 1000 };
                    _timer.Tick += _timer_Tick;
                    _timer.Start();
                    break;
            }
        }

        void _timer_Tick(object sender, EventArgs e)
        {
            // Exceptions are swallowed so a failing estimate never escapes the tick handler, and
            // the timer keeps ticking.
            try
            {
                UpdateTimeLeftVisibility();

                TimeSpan timeLeft = TimeEstimator.Instance.TimeLeft;
                // For 1:02:03.456, ToString gives "01:02:03.4560000", and splitting at '.' keeps
                // "01:02:03". A span of a day or more would start with "d." and the split would
                // keep only the day count, so it is shown as "24:00:00" instead.
                labelTimeLeft.Text = timeLeft.Days > 0 ? "24:00:00" : timeLeft.ToString().Split('.')[0];
            }
            catch
            {
            }
        }

        protected override void WndProc(ref Message m)
        {
            // The base handler runs first, so normal message processing is never skipped.
            base.WndProc(ref m);

            if (DesignMode)
            {
                return;
            }

            // A nonzero LParam resets the label to the placeholder and hides it. A zero LParam
            // marks a valid message. A nonzero WParam carries the seconds left, and the label
            // changes at most once per second.
            if (m.Msg == msgWmDumpRemainingTime)
            {
                if (m.LParam != IntPtr.Zero)
                {
                    firstMsgHasArrived = false;
                    labelTimeLeft.Text = intialTimeLeft;
                }
                else
                {
                    firstMsgHasArrived = true;
                }

                if (m.WParam != IntPtr.Zero)
                {
                    DateTime currentTime = DateTime.Now;
                    if (currentTime.Subtract(lastUpdate) >= oneSecond)
                    {
                        lastUpdate = currentTime;
                        labelTimeLeft.Text = ParseWmDumpRemainingTimeMsg(ref m);
                    }
                }

                UpdateTimeLeftVisibility();
            }
        }

        /// <summary>
        /// WParam 3725 gives "01:02:05". Unlike the timer path there is no cap, so 90000 seconds
        /// gives "1.01:00:00".
        /// </summary>
        public static string ParseWmDumpRemainingTimeMsg(ref Message m)
        {
            var timeSpan = TimeSpan.FromSeconds(m.WParam.ToInt32());
            return timeSpan.ToString();
        }

        public override void DisconnectFromState()
        {
            // The timer exists only in polling mode, so it is null for image transfers.
            if (_timer != null)
            {
                _timer.Stop();
                _timer.Dispose();
            }

            var installContentState = State as StateDoInstallContent;
            if (installContentState != null)
            {
                installContentState.OnShowInstructions -=
                    installContentState_OnShowInstructions;
            }

            base.DisconnectFromState();

            // The interaction is disposed after the base disconnect, so its dialogs outlive the
            // state's last callbacks through Ui.
            _userInteraction.Dispose();
        }
        #endregion

        #region UI

        /// <summary>
        /// Empty on purpose: layout comes entirely from the designer resources.
        /// </summary>
        protected override void AdaptResolutions()
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Detaches the interaction's parent-changed handlers even when DisconnectFromState was
            // never called.
            _userInteraction.UnregisterEvents();

            base.Dispose(disposing);
        }

        void installContentState_OnShowInstructions(StateDoInstallContent.InstructionsId instructionsId, string applicationName)
        {
            string unformattedMessage;
            // Each platform has its own instruction text, and any other id throws.
            // Strings.Content_Pack fills placeholder {0} of the chosen text.
            switch (instructionsId)
            {
                case StateDoInstallContent.InstructionsId.Blackberry:
                    unformattedMessage = Strings.PageTransfer_AppInstall_Instructions_Blackberry;
                    break;
                case StateDoInstallContent.InstructionsId.WindowsMobileBluetooth:
                    unformattedMessage = Strings.PageTransfer_AppInstall_Instructions_WindowsMobile_Bluetooth;
                    break;
                case StateDoInstallContent.InstructionsId.WindowsMobileUsb:
                    unformattedMessage = Strings.PageTransfer_AppInstall_Instructions_WindowsMobile;
                    break;
                case StateDoInstallContent.InstructionsId.Symbian:
                    unformattedMessage = Strings.PageTransfer_AppInstall_Instructions_Symbian;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("instructionsId");
            }

            var instructionsDialog = new MessageBoxDialog()
            {
                Caption = Strings.PageTransfer_AppInstall_Instructions_Caption,
                Message = string.Format(unformattedMessage, Strings.Content_Pack),
                Dock = DockStyle.Fill
            };
            // The Closed handler reports back to the install state however the dialog is closed.
            instructionsDialog.Closed += instructionsDialog_Closed;
            instructionsDialog.ShowDialog(_owner.DialogContainer);
        }

        /// <summary>
        /// The dialog result is ignored: any close counts as dismissal of the post-install
        /// instructions.
        /// </summary>
        void instructionsDialog_Closed(LightboxDialog dialog, DialogResult result)
        {
            var installContentState = State as StateDoInstallContent;
            if (installContentState != null)
            {
                installContentState.UserDismissedPostInstallInstructions();
            }
        }

        /// <summary>
        /// Marshalled through InvokeIfRequired because it is called from interaction callbacks as
        /// well as from the UI. Only incremental extraction, custom, conflict and device-update
        /// transfers can show Cancel.
        /// </summary>
        void UpdateCancelButton()
        {
            _owner.InvokeIfRequired(() =>
            {
                switch (State.Context.TransferSetup.TransferType)
                {
                    case TransferType.IncrementalDeviceExtraction:
                    case TransferType.Custom:
                    case TransferType.Conflict:
                    case TransferType.DeviceUpdate:


                        // On Touch, the button is visible when the transfer includes any media
                        // type, and UpdateTimeLeftVisibility sets whether it is enabled. Elsewhere
                        // it is visible while either side's dialog is hosted or a non-media write
                        // is pending, and it is disabled once cancel is requested.
                        if (Exodus.UMETouch.Properties.Settings.Default.ApplicationType == ApplicationType.Touch)
                        {
                            buttonCancel.Visible = EMemoryContentMask.AllMediaMask.IsAnySet(
                                State.Context.TransferSetup.ContentToTransfer);
                        }
                        else
                        {
                            buttonCancel.Visible = SourceIsInContent || TargetIsInContent || _nonMultimediaWriteInProgress;
                            buttonCancel.Enabled = !CancelRequested;
                        }
                        buttonCancel.Text = CancelRequested ? "Cancelling..." : "Cancel";
                        break;

                    case TransferType.None:
                    case TransferType.Analyzer:
                    default:
                        buttonCancel.Visible = false;
                        break;
                }
            });
        }

        /// <summary>
        /// Does nothing when time estimation is turned off in settings. Timer mode needs a nonzero
        /// estimate and at least one hosted progress dialog. Message mode needs a valid message to
        /// have arrived.
        /// </summary>
        void UpdateTimeLeftVisibility()
        {
            if (!Exodus.UMETouch.Properties.Settings.Default.ShowTimeEstimation)
                return;

            bool newValue;
            if (_timer != null)
            {
                newValue = TimeEstimator.Instance.TimeLeft != TimeSpan.Zero && (SourceIsInContent || TargetIsInContent);
            }
            else
            {
                newValue = firstMsgHasArrived;
            }

            if (!enableContentCounters)
            {
                labelTimeLeft.Visible = newValue;
                labelTimeLeftCaption.Visible = newValue;

                // On Touch the Cancel button is enabled exactly when the time-left labels would be
                // visible.
                if (Exodus.UMETouch.Properties.Settings.Default.ApplicationType == ApplicationType.Touch)
                    buttonCancel.Enabled = newValue;
            }
        }


        /// <summary>
        /// Only raises the flag. The operation stops when the state next polls GetLastPressedKey.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            CancelRequested = true;
        }

        #endregion

        #region Content Selection Callbacks

        /// <summary>
        /// Raised by the phone-to-phone state, possibly off the UI thread. It lays a transparent
        /// PageSelectTimedContentType over this page. When that page closes, control returns to
        /// TransferStartedAfterContentSelected.
        /// </summary>
        void TransferStarted()
        {
            if (stateDoPhoneToPhone == null)
                return;

            _owner.InvokeIfRequired(() =>
            {
                pageTimedContentType = new PageSelectTimedContentType(_owner, stateDoPhoneToPhone.StateSelectTimedContentTypes)
                {
                    Dock = DockStyle.Fill
                };
                pageTimedContentType.Close += TransferStartedAfterContentSelected;

                _owner.SetCurrentPage(pageTimedContentType, true, true);
                _owner.PageContainer.Controls.Add(pageTimedContentType);
                pageTimedContentType.BringToFront();
            });
        }

        /// <summary>
        /// Closes the selection page early if the transfer ends before the user decides.
        /// </summary>
        void TransferEnded()
        {
            if (pageTimedContentType == null)
                return;

            pageTimedContentType.ForceClose();
        }

        /// <summary>
        /// One-shot: both state events are unhooked, so the selection can appear only once for this
        /// page. The cast below is valid because stateDoPhoneToPhone is set only when
        /// enableContentCounters chose UserInteractionWithContentTypes.
        /// </summary>
        void TransferStartedAfterContentSelected(bool cancel)
        {
            try
            {
                if (stateDoPhoneToPhone != null)
                {
                    stateDoPhoneToPhone.TransferStarted -= TransferStarted;
                    stateDoPhoneToPhone.TransferEnded -= TransferEnded;
                }

                if (pageTimedContentType != null)
                {
                    pageTimedContentType.Close -= TransferStartedAfterContentSelected;

                    _owner.InvokeIfRequired(() => _owner.PageContainer.Controls.Remove(pageTimedContentType));
                }

                // Cancelling the selection cancels the whole operation. Otherwise the confirmed
                // content list goes to both progress dialogs.
                if (cancel)
                {
                    CancelRequested = true;
                }
                else
                {
                    ((UserInteractionWithContentTypes) _userInteraction).SetContentTypes(State.Context.TransferSetup.ContentToTransferFullData);
                    UpdateCancelButton();
                }

            }
            finally
            {
                // Runs even if the steps above throw, so this page always becomes current again
                // and the references are always released.
                stateDoPhoneToPhone = null;
                pageTimedContentType = null;
                _owner.SetCurrentPage(this, false, true);
            }
        }

        /// <summary>
        /// If the pending records mix media with any type outside AllMediaMask, the flag becomes
        /// true. The flag becomes false only when every record is a media type.
        /// </summary>
        void UpdatePendingContents(IEnumerable<EMemoryContentMask> contents)
        {
            _nonMultimediaWriteInProgress = contents.Any(c => !EMemoryContentMask.AllMediaMask.IsSet(c));
            UpdateCancelButton();
        }

        /// <summary>
        /// Reached through the interaction when the operation decides to keep running. The button
        /// goes back to "Cancel" and the counter restarts.
        /// </summary>
        void ContinueDontCancel()
        {
            ResetCancellation();
        }

        void ResetCancellation()
        {
            CancelRequested = false;
            CancellationsReturned = 0;
        }       

        internal bool IsContentTypeSelectionActive()
        {
            return enableContentCounters;
        }
        #endregion

        #region Designer

        /// <summary>
        /// Grid layout: the source card is at (0,0) and (1,0), and the target card at (0,2) and
        /// (1,2), each spanning two rows. The arrow is at (2,1), the time caption and value at
        /// (3,1) and (3,2), and Cancel at (2,3) across two columns.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(PageTransfer));
            panelTargetSpace = new SmoothPanel();
            panelTargetInfo = new RoundedPanel();
            tableLayoutTarget = new DoubleBufferedTableLayoutPanel();
            pictureTarget = new System.Windows.Forms.PictureBox();
            labelTargetName = new AutoFontSizeLabel();
            roundedDialogTarget = new RoundedDialog();
            labelTargetSpace = new System.Windows.Forms.Label();
            pictureBoxArrow = new System.Windows.Forms.PictureBox();
            panelSourceInfo = new RoundedPanel();
            tableLayoutSource = new DoubleBufferedTableLayoutPanel();
            pictureSource = new System.Windows.Forms.PictureBox();
            labelSourceName = new AutoFontSizeLabel();
            roundedDialogSource = new RoundedDialog();
            labelSourceSpace = new System.Windows.Forms.Label();
            panelSourceSpace = new SmoothPanel();
            labelTimeLeft = new System.Windows.Forms.Label();
            labelTimeLeftCaption = new System.Windows.Forms.Label();
            buttonCancel = new ExodusButton();
            tableLayoutPanel1 = new DoubleBufferedTableLayoutPanel();
            panelTargetInfo.SuspendLayout();
            tableLayoutTarget.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureTarget).BeginInit();
            roundedDialogTarget.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxArrow).BeginInit();
            panelSourceInfo.SuspendLayout();
            tableLayoutSource.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureSource).BeginInit();
            roundedDialogSource.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // panelTargetSpace
            // 
            resources.ApplyResources(panelTargetSpace, "panelTargetSpace");
            panelTargetSpace.BackColor = System.Drawing.Color.Transparent;
            panelTargetSpace.Name = "panelTargetSpace";
            // 
            // panelTargetInfo
            // 
            panelTargetInfo.Controls.Add(tableLayoutTarget);
            resources.ApplyResources(panelTargetInfo, "panelTargetInfo");
            panelTargetInfo.Name = "panelTargetInfo";
            panelTargetInfo.RoundedCornerBackColor = System.Drawing.Color.White;
            panelTargetInfo.RoundedCornerRadius = 10;
            tableLayoutPanel1.SetRowSpan(panelTargetInfo, 2);
            // 
            // tableLayoutTarget
            // 
            tableLayoutTarget.Controls.Add(pictureTarget, 0, 0);
            tableLayoutTarget.Controls.Add(labelTargetName, 0, 1);
            resources.ApplyResources(tableLayoutTarget, "tableLayoutTarget");
            tableLayoutTarget.Name = "tableLayoutTarget";
            // 
            // pictureTarget
            // 
            resources.ApplyResources(pictureTarget, "pictureTarget");
            pictureTarget.Name = "pictureTarget";
            pictureTarget.TabStop = false;
            // 
            // labelTargetName
            // 
            resources.ApplyResources(labelTargetName, "labelTargetName");
            labelTargetName.BackColor = System.Drawing.Color.Transparent;
            labelTargetName.Font = TouchUI.Default.MessageText;
            labelTargetName.ForeColor = System.Drawing.Color.FromArgb(0, 64, 128);
            labelTargetName.Name = "labelTargetName";
            // 
            // roundedDialogTarget
            // 
            roundedDialogTarget.ContentBackColor = System.Drawing.Color.White;
            roundedDialogTarget.Controls.Add(labelTargetSpace);
            roundedDialogTarget.Controls.Add(panelTargetSpace);
            resources.ApplyResources(roundedDialogTarget, "roundedDialogTarget");
            roundedDialogTarget.Name = "roundedDialogTarget";
            roundedDialogTarget.RoundedCornerRadius = 10;
            tableLayoutPanel1.SetRowSpan(roundedDialogTarget, 2);
            roundedDialogTarget.TitleBackColor = System.Drawing.Color.WhiteSmoke;
            roundedDialogTarget.TitleHeight = 25;
            // 
            // labelTargetSpace
            // 
            resources.ApplyResources(labelTargetSpace, "labelTargetSpace");
            labelTargetSpace.Font = TouchUI.Default.MessageText;
            labelTargetSpace.ForeColor = System.Drawing.Color.FromArgb(0, 64, 128);
            labelTargetSpace.Name = "labelTargetSpace";
            // 
            // pictureBoxArrow
            // 
            pictureBoxArrow.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(pictureBoxArrow, "pictureBoxArrow");
            pictureBoxArrow.Image = Exodus.UMETouch.Properties.Resources.transfer_progress_source_target_arrow;
            pictureBoxArrow.Name = "pictureBoxArrow";
            tableLayoutPanel1.SetRowSpan(pictureBoxArrow, 2);
            pictureBoxArrow.TabStop = false;
            // 
            // panelSourceInfo
            // 
            panelSourceInfo.Controls.Add(tableLayoutSource);
            resources.ApplyResources(panelSourceInfo, "panelSourceInfo");
            panelSourceInfo.Name = "panelSourceInfo";
            panelSourceInfo.RoundedCornerBackColor = System.Drawing.Color.White;
            panelSourceInfo.RoundedCornerRadius = 10;
            tableLayoutPanel1.SetRowSpan(panelSourceInfo, 2);
            // 
            // tableLayoutSource
            // 
            tableLayoutSource.Controls.Add(pictureSource, 0, 0);
            tableLayoutSource.Controls.Add(labelSourceName, 0, 1);
            resources.ApplyResources(tableLayoutSource, "tableLayoutSource");
            tableLayoutSource.Name = "tableLayoutSource";
            // 
            // pictureSource
            // 
            resources.ApplyResources(pictureSource, "pictureSource");
            pictureSource.Name = "pictureSource";
            pictureSource.TabStop = false;
            // 
            // labelSourceName
            // 
            resources.ApplyResources(labelSourceName, "labelSourceName");
            labelSourceName.BackColor = System.Drawing.Color.Transparent;
            labelSourceName.Font = TouchUI.Default.MessageText;
            labelSourceName.ForeColor = System.Drawing.Color.FromArgb(0, 64, 128);
            labelSourceName.Name = "labelSourceName";
            // 
            // roundedDialogSource
            // 
            roundedDialogSource.ContentBackColor = System.Drawing.Color.White;
            roundedDialogSource.Controls.Add(labelSourceSpace);
            roundedDialogSource.Controls.Add(panelSourceSpace);
            resources.ApplyResources(roundedDialogSource, "roundedDialogSource");
            roundedDialogSource.Name = "roundedDialogSource";
            roundedDialogSource.RoundedCornerRadius = 10;
            tableLayoutPanel1.SetRowSpan(roundedDialogSource, 2);
            roundedDialogSource.TitleBackColor = System.Drawing.Color.WhiteSmoke;
            roundedDialogSource.TitleHeight = 25;
            // 
            // labelSourceSpace
            // 
            resources.ApplyResources(labelSourceSpace, "labelSourceSpace");
            labelSourceSpace.Font = TouchUI.Default.MessageText;
            labelSourceSpace.ForeColor = System.Drawing.Color.FromArgb(0, 64, 128);
            labelSourceSpace.Name = "labelSourceSpace";
            // 
            // panelSourceSpace
            // 
            resources.ApplyResources(panelSourceSpace, "panelSourceSpace");
            panelSourceSpace.BackColor = System.Drawing.Color.Transparent;
            panelSourceSpace.Name = "panelSourceSpace";
            // 
            // labelTimeLeft
            // 
            resources.ApplyResources(labelTimeLeft, "labelTimeLeft");
            labelTimeLeft.BackColor = System.Drawing.Color.Transparent;
            labelTimeLeft.Font = TouchUI.Default.MessageText;
            labelTimeLeft.ForeColor = System.Drawing.Color.White;
            labelTimeLeft.Name = "labelTimeLeft";
            labelTimeLeft.UseMnemonic = false;
            // 
            // labelTimeLeftCaption
            // 
            resources.ApplyResources(labelTimeLeftCaption, "labelTimeLeftCaption");
            labelTimeLeftCaption.BackColor = System.Drawing.Color.Transparent;
            labelTimeLeftCaption.Font = TouchUI.Default.MessageText;
            labelTimeLeftCaption.ForeColor = System.Drawing.Color.White;
            labelTimeLeftCaption.Name = "labelTimeLeftCaption";
            labelTimeLeftCaption.UseMnemonic = false;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            tableLayoutPanel1.SetColumnSpan(buttonCancel, 2);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Click += buttonCancel_Click;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(panelTargetInfo, 0, 2);
            tableLayoutPanel1.Controls.Add(panelSourceInfo, 0, 0);
            tableLayoutPanel1.Controls.Add(roundedDialogTarget, 1, 2);
            tableLayoutPanel1.Controls.Add(roundedDialogSource, 1, 0);
            tableLayoutPanel1.Controls.Add(labelTimeLeft, 3, 2);
            tableLayoutPanel1.Controls.Add(pictureBoxArrow, 2, 1);
            tableLayoutPanel1.Controls.Add(labelTimeLeftCaption, 3, 1);
            tableLayoutPanel1.Controls.Add(buttonCancel, 2, 3);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // PageTransfer
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            Controls.Add(tableLayoutPanel1);
            Name = "PageTransfer";
            resources.ApplyResources(this, "$this");
            panelTargetInfo.ResumeLayout(false);
            tableLayoutTarget.ResumeLayout(false);
            tableLayoutTarget.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureTarget).EndInit();
            roundedDialogTarget.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)pictureBoxArrow).EndInit();
            panelSourceInfo.ResumeLayout(false);
            tableLayoutSource.ResumeLayout(false);
            tableLayoutSource.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureSource).EndInit();
            roundedDialogSource.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        #region User Interactions
        /// <summary>
        /// Bridge between the state's BasicUi calls and this page. Subclasses supply the per-side
        /// dialogs. This base captures audit summaries, answers cancel polls, and forwards counters
        /// and selections to the state.
        /// </summary>
        public abstract class UserInteraction : BasicUi
        {
            /// <summary>
            /// Caption string ids compared against UIString.StringId. Messages with these titles
            /// are stored on the state instead of being shown.
            /// </summary>
            private const int BackupAuditsCaptionId = 370;
            private const int TransferAuditCaptionId = 1050;
            private const int SeverityExtendedCaptionId = 629;
            /// <summary>
            /// Key codes returned to the state: OkKey acknowledges a captured summary,
            /// CancelProcessKey is sent while cancel is pending, and InvalidKey is returned
            /// otherwise.
            /// </summary>
            private const int OkKey = -242;
            private const int CancelProcessKey = -243;
            private const int InvalidKey = -1;

            protected UserInteraction()
            {
                // A subclass raises these events when its progress dialog is added to or removed
                // from a panel, which keeps the page's in-content flags current.
                SourceParentChanged += OnSourceDialogParentChanged;
                TargetParentChanged += OnTargetDialogParentChanged;
            }

            public PageTransfer Page { get; set; }
            public StateOperationBase State { get; set; }

            public override VirtualKey ShowMessageBox(Side side, UIString title, UIString message, ButtonInfo[] keys, Exodus.Connector.HelpProvider helpProvider, bool beep)
            {
                // An audit message with at most one button is stored as TransferSummaryMessage and
                // answered with OkKey without being displayed. With more buttons it is shown
                // normally.
                if (((int)title.StringId == BackupAuditsCaptionId)
                    || ((int)title.StringId == TransferAuditCaptionId))
                {
                    if (keys.Length <= 1)
                    {
                        State.TransferSummaryMessage = message.ToString();
                        return unchecked((VirtualKey)OkKey);
                    }
                }

                // Titles equal to "Passwords" have colon plus line break joined, so "User:\r\nabc"
                // becomes "User:abc".
                if (title.ToString().Equals("Passwords"))
                {
                    message = new UIString(message.ToString().Replace(":\r\n", ":"));
                }

                return base.ShowMessageBox(side, title, message, keys, helpProvider, beep);
            }

            public override void ShowMessageBox(Side side, UIString title, UIString message, int showDuration, bool beep)
            {
                // The timed overload also captures the severity-extended caption, whatever the
                // duration.
                if (((int)title.StringId == BackupAuditsCaptionId)
                    || ((int)title.StringId == TransferAuditCaptionId)
                    || ((int)title.StringId == SeverityExtendedCaptionId))
                {
                    State.TransferSummaryMessage = message.ToString();
                    return;
                }
                base.ShowMessageBox(side, title, message, showDuration, beep);
            }

            private void OnTargetDialogParentChanged()
            {
                OnDialogParentChanged(GetTargetDialog, (page, value) => page.TargetIsInContent = value);
            }

            private void OnSourceDialogParentChanged()
            {
                OnDialogParentChanged(GetSourceDialog, (page, value) => page.SourceIsInContent = value);
            }

            /// <summary>
            /// A dialog counts as in content when it has a parent control. Both page indicators are
            /// refreshed after the flag changes.
            /// </summary>
            private void OnDialogParentChanged(Func<Control> getDialog, Action<PageTransfer, bool> setIsInContent)
            {
                setIsInContent(Page, getDialog() .Parent != null);
                Page.UpdateCancelButton();
                Page.UpdateTimeLeftVisibility();
            }

            protected override void Dispose(bool disposing)
            {
                UnregisterEvents();

                base.Dispose(disposing);
            }

            /// <summary>
            /// Each poll while cancel is pending raises the counter by one. With no cancel pending
            /// it returns InvalidKey.
            /// </summary>
            public override VirtualKey GetLastPressedKey()
            {
                if (Page.CancelRequested)
                {
                    // Here we emulate continuing while the user has pressed Cancel. Since this
                    // is the only way states could stop before a process is done, sometimes the driver
                    // will interpret this new prompt as the cancellation command and return reasonable error codes.
                    // Otherwise, we answer "Keep Cancelling!" until the driver realizes what we're trying to do :)

                    Page.CancellationsReturned++;
                    return unchecked((VirtualKey)CancelProcessKey);
                }

                return unchecked((VirtualKey)InvalidKey);
            }

            public override void UpdateContentCounters(EMemoryContentMask eContentMask, long count, long totalSize)
            {
                State.UpdateContentCounters(eContentMask, count, totalSize);
            }

            public override void SetTargetFreeSpace(ulong freeSpace)
            {
                State.SetTargetFreeSpace(freeSpace);
            }

            public override void ContinueDontCancel()
            {
                Page.ContinueDontCancel();
            }

            /// <summary>
            /// After Cancel, the first poll makes the count 1 and this returns false. The second
            /// poll makes it 2 and this returns true.
            /// </summary>
            public override bool IsCancellationStarted()
            {
                return Page.CancellationsReturned > 1;
            }

            internal virtual void UnregisterEvents()
            {
                SourceParentChanged -= OnSourceDialogParentChanged;
                TargetParentChanged -= OnTargetDialogParentChanged;
            }
        }

        /// <summary>
        /// Keeps separate phonebook, async and multimedia dialogs for each side. Only the
        /// multimedia dialogs feed the in-content flags, through ParentChanged.
        /// </summary>
        public class UserInteractionRegular : UserInteraction
        {
            PhonebookOperationDialog _phonebookSourceDlg;
            PhonebookOperationDialog _phonebookTargetDlg;
            AsyncDialog _asyncSourceDlg;
            AsyncDialog _asyncTargetDlg;
            MultimediaOperationDialog _multimediaSourceDlg;
            MultimediaOperationDialog _multimediaTargetDlg;

            static UserInteractionRegular _instance;
            /// <summary>
            /// Clears the static field and always returns a new object. Page and State are set by
            /// the initializer after the private constructor runs.
            /// </summary>
            public static UserInteractionRegular GetInstance(PageTransfer page, StateOperationBase state)
            {
                _instance = null;

                return new UserInteractionRegular() { Page = page, State = state };
            }

            private UserInteractionRegular()
            {
                _phonebookSourceDlg = new PhonebookOperationDialog { Owner = this };
                _phonebookTargetDlg = new PhonebookOperationDialog { Owner = this };
                _asyncSourceDlg = new AsyncDialog { Owner = this };
                _asyncTargetDlg = new AsyncDialog { Owner = this };
                _multimediaSourceDlg = new MultimediaOperationDialog(Side.SourceSide) { Owner = this };
                _multimediaTargetDlg = new MultimediaOperationDialog(Side.TargetSide) { Owner = this };

                _multimediaSourceDlg.ParentChanged += _multimediaSourceDlg_ParentChanged;
                _multimediaTargetDlg.ParentChanged += _multimediaTargetDlg_ParentChanged;
            }

            void _multimediaTargetDlg_ParentChanged(object sender, EventArgs e)
            {
                OnTargetParentChanged();
            }

            void _multimediaSourceDlg_ParentChanged(object sender, EventArgs e)
            {
                OnSourceParentChanged();
            }

            /// <summary>
            /// Registers all six dialogs with their side's panel, after the base call has received
            /// the containers.
            /// </summary>
            public override void SetPanels(Control parentForm, Control source, Control target)
            {
                base.SetPanels(parentForm, source, target);

                _dialogToContainer.Add(_asyncSourceDlg, source);
                _dialogToContainer.Add(_asyncTargetDlg, target);
                _dialogToContainer.Add(_phonebookSourceDlg, source);
                _dialogToContainer.Add(_phonebookTargetDlg, target);
                _dialogToContainer.Add(_multimediaSourceDlg, source);
                _dialogToContainer.Add(_multimediaTargetDlg, target);
            }

            public override Control GetSourceDialog()
            {
                return _multimediaSourceDlg;
            }

            public override Control GetTargetDialog()
            {
                return _multimediaTargetDlg;
            }

            /// <summary>
            /// Any side other than source or target, such as MacScan, throws.
            /// </summary>
            public override IPhoneBookOperationDialog GetPBOperationDialog(Side side)
            {
                switch (side)
                {
                    case Side.SourceSide: return _phonebookSourceDlg;
                    case Side.TargetSide: return _phonebookTargetDlg;
                }

                throw new ArgumentOutOfRangeException("side");
            }

            public override IMultimediaOperationDialog GetMMOperationDialog(Side side)
            {
                switch (side)
                {
                    case Side.SourceSide: return _multimediaSourceDlg;
                    case Side.TargetSide: return _multimediaTargetDlg;
                }

                throw new ArgumentOutOfRangeException("side");
            }

            public override IAsyncIndicationDialog GetAsyncOperationDialog(Side side)
            {
                switch (side)
                {
                    case Side.SourceSide: return _asyncSourceDlg;
                    case Side.TargetSide: return _asyncTargetDlg;
                }

                throw new ArgumentOutOfRangeException("side");
            }

            protected override void Dispose(bool disposing)
            {
                // The dialogs are disposed through _asyncSourceDlg.GUI. A failure is logged rather
                // than thrown, and base disposal still runs.
                _asyncSourceDlg.GUI(() =>
                {
                    try
                    {
                        _asyncSourceDlg.Dispose();
                        _asyncTargetDlg.Dispose();
                        _phonebookSourceDlg.Dispose();
                        _phonebookTargetDlg.Dispose();
                        _multimediaSourceDlg.Dispose();
                        _multimediaTargetDlg.Dispose();
                    }
                    catch (Exception e)
                    {
                        _log.Error("Error on Regular Dispose", e);
                    }
                });

                base.Dispose(disposing);
            }


            /// <summary>
            /// Selection changes are ignored on this path.
            /// </summary>
            public override void UpdateContentSelection(EMemoryContentMask contentType, bool isSelected)
            {
                //IGNORE    
            }
        }

        /// <summary>
        /// One TransferProgressDialog per side acts as that side's phonebook, multimedia and async
        /// dialog together.
        /// </summary>
        public class UserInteractionWithContentTypes : UserInteraction
        {
            private readonly TransferProgressDialog _transferSourceDlg;
            private readonly TransferProgressDialog _transferTargetDlg;

            public UserInteractionWithContentTypes(PageTransfer page, StateOperationBase state)
            {
                Page = page;
                State = state;

                _transferSourceDlg = new TransferProgressDialog(this, Side.SourceSide);
                _transferTargetDlg = new TransferProgressDialog(this, Side.TargetSide);

                _transferSourceDlg.ParentChanged += (sender, args) => OnSourceParentChanged();
                _transferTargetDlg.ParentChanged += (sender, args) => OnTargetParentChanged();

            }

            public override void SetPanels(Control parentForm, Control source, Control target)
            {
                base.SetPanels(parentForm, source, target);

                _dialogToContainer.Add(_transferSourceDlg, source);
                _dialogToContainer.Add(_transferTargetDlg, target);
            }

            public override Control GetSourceDialog()
            {
                return _transferSourceDlg;
            }

            public override Control GetTargetDialog()
            {
                return _transferTargetDlg;
            }

            public override IPhoneBookOperationDialog GetPBOperationDialog(Side side)
            {
                switch (side)
                {
                    case Side.SourceSide: return _transferSourceDlg;
                    case Side.TargetSide: return _transferTargetDlg;
                }

                throw new ArgumentOutOfRangeException("side");
            }

            public override IMultimediaOperationDialog GetMMOperationDialog(Side side)
            {
                switch (side)
                {
                    case Side.SourceSide: return _transferSourceDlg;
                    case Side.TargetSide: return _transferTargetDlg;
                }

                throw new ArgumentOutOfRangeException("side");
            }

            public override IAsyncIndicationDialog GetAsyncOperationDialog(Side side)
            {
                switch (side)
                {
                    case Side.SourceSide: return _transferSourceDlg;
                    case Side.TargetSide: return _transferTargetDlg;
                }

                throw new ArgumentOutOfRangeException("side");
            }

            /// <summary>
            /// Called once the user confirms the timed selection, so both sides show the same list.
            /// </summary>
            public void SetContentTypes(IEnumerable<ContentTypeCheckBoxIdentifier> contentTypes)
            {
                _transferSourceDlg.SetContentTypes(contentTypes);
                _transferTargetDlg.SetContentTypes(contentTypes);
            }

            public override bool GetContentTypeSelection(ContentTypeInfo[] records)
            {
                // Updates the page's pending-write flag before the state decides on the selection.
                Page.UpdatePendingContents(records.Select(r => (EMemoryContentMask)r.type));

                return State.GetContentTypeSelection(records);
            }

            protected override void Dispose(bool disposing)
            {
                // The base call unregisters the parent-changed handlers before the dialogs are
                // disposed on the GUI thread.
                base.Dispose(disposing);

                _transferSourceDlg.GUI(() =>
                {
                    try
                    {
                        _transferSourceDlg.Dispose();
                        _transferTargetDlg.Dispose();
                    }
                    catch (Exception e)
                    {
                        _log.Error("Error on WithContentTypes Dispose", e);
                    }
                });
            }


            /// <summary>
            /// Forwards each change straight to the state.
            /// </summary>
            public override void UpdateContentSelection(EMemoryContentMask contentType, bool isSelected)
            {
                State.UpdateContentSelection(contentType, isSelected);
            }
        }
        #endregion
    }
}
