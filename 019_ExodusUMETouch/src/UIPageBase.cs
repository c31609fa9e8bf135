/*
 * Provides the shared behaviour of kiosk pages: the navigation buttons, page and device captions,
 * and error and message dialogs. A page is built with its owner window and state; the Show*Button
 * flags a subclass sets decide which button metadata ConnectToState places on the owner's left and
 * right button areas. When one of those buttons is pressed, HandleNavigationButton matches it by
 * reference and calls the handler for that button. Captions are read from the state's
 * TransferSetup: the transfer type, the current phone model and link for each side, and the phone
 * data location. Error dialogs either send the state home when closed or leave the page as it is.
 * Message boxes pass the pressed key to a callback that travels in their Tag.
 */
namespace Exodus.UMETouch
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;

    using Zalvetor.Exodus.UI.Controls;
    using Zalvetor.Exodus.Utilities.Events;

    using Exodus.Connector;
    using HelpProvider = Exodus.Connector.HelpProvider;
    using Exodus.Controls.MetaData;
    using Exodus.Core.Helpers.Controls;
    using Exodus.Core.States;
    using Exodus.Types;
    using Exodus.UMETouch.GenesisUI;
    using Exodus.UMETouch.Properties;

    using log4net;

    /// <summary>
    ///     Represents common base page functionality for all pages within Genesis
    /// </summary>
    [ToolboxItem(false)]
    [DesignTimeVisible(false)]
    public partial class UIPageBase : UserControl, IUIPage
    {
        /// <summary>
        /// The state that drives this page: caption builders read its Context.TransferSetup, and
        /// navigation calls GoHome and GoToPreviousState on it. Only the two-argument constructor
        /// sets it, so it is null after the parameterless one.
        /// </summary>
        protected readonly StateBase _state;

        /// <summary>
        /// The window that receives the navigation buttons and hosts the error dialogs through its
        /// DialogContainer.
        /// </summary>
        protected readonly MainWindow _owner;

        /// <summary>
        /// Navigation button descriptors, one per button kind, all built in the two-argument
        /// constructor. HandleNavigationButton recognises them by reference, so the same instances
        /// must be the ones handed to the owner window.
        /// </summary>
        protected readonly ButtonMetadata buttonBack;

        protected readonly ButtonMetadata buttonNext;

        protected readonly ButtonMetadata buttonStart;

        protected readonly ButtonMetadata buttonSubmit;

        protected readonly ButtonMetadata buttonRetry;

        protected readonly ButtonMetadata buttonCancel;
        /// <summary>
        /// Flags that subclasses set before ConnectToState runs. Each one decides whether its
        /// button is placed. ShowBackButton also enables the Escape shortcut in OnKeyUp.
        /// </summary>
        protected bool ShowBackButton;

        protected bool ShowNextButton;

        protected bool ShowStartButton;

        protected bool ShowSubmitButton;

        protected bool ShowRetryButton;

        protected bool ShowCancelButton;

        /// <summary>
        /// Set once AdaptResolutions has run, so DoAdaptResolutions does the adaptation only once
        /// per page instance.
        /// </summary>
        private bool _resolutionsAdapted;

        /// <summary>
        /// Static and resolved in UIPageBase's own type initializer, so every subclass shares one
        /// logger named after UIPageBase.
        /// </summary>
        protected static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Raised by OnOpenKeyboard with this page as the sender and a hint about the kind of
        /// keyboard wanted.
        /// </summary>
        public event OpenKeyboardDelegate OpenKeyboard;

        /// <summary>
        /// Leaves the state, the owner and all button metadata null. The two-argument constructor
        /// chains through this one before it fills them in.
        /// </summary>
        protected UIPageBase()
        {
        }

        /// <summary>
        ///     Gets the main Window instance.
        /// </summary>
        public MainWindow MainWindow
        {
            get
            {
                // Reads the application-wide window from App, not the _owner passed to the
                // constructor.
                return App.MainWindow;
            }
        }

        /// <summary>
        /// Force refresh the MainWindow and its content.
        /// </summary>
        protected void ForceRefresh()
        {
            // Does nothing when there is no main window yet, so calling it early is harmless.
            if (this.MainWindow != null)
            {
                this.MainWindow.InvalidateArrange();
            }
        }

        /// <summary>
        /// Allows elements of a page to disconnect from the state and remove dependence with state or its fields/properties
        /// </summary>
        public virtual void DisconnectFromState()
        {
        }

        protected void OnOpenKeyboard(Zalvetor.Exodus.Utilities.Events.KeyboardHintEnum hint)
        {
            // With no subscribers the request is dropped silently.
            if (this.OpenKeyboard != null)
            {
                this.OpenKeyboard(this, hint);
            }
        }

        /// <summary>
        /// Initializes a new instance of the UIPageBase class.
        /// </summary>
        /// <param name="state">The state.</param>
        protected UIPageBase(MainWindow owner, StateBase state)
            : this()
        {
            // The owner and the state are stored before anything else, because the rest of the
            // page reads them without null checks.
            _owner = owner;
            this._state = state;

            // Selectable lets the page take focus, so it can receive the key events that OnKeyUp
            // handles. AllPaintingInWmPaint together with OptimizedDoubleBuffer paints through a
            // buffer to avoid flicker.
            this.SetStyle(ControlStyles.Selectable | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // Anchoring all four edges makes the page stretch with its container.
            this.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom);

            // Back gets a leading « and forward actions get a trailing ». The Start text is only a
            // default, because ConnectToState replaces it when a transfer type is set.
            this.buttonBack = new ButtonMetadata("buttonBack", "« " + Strings.UIPageBase_Back, true, true);
            this.buttonNext = new ButtonMetadata("buttonNext", Strings.UIPageBase_Next + " »", true, true);
            this.buttonStart = new ButtonMetadata("buttonStart", Strings.UIPageBase_Start + " »", true, true);
            this.buttonSubmit = new ButtonMetadata("buttonSubmit", Strings.UIPageBase_Submit + " »", true, true);
            this.buttonRetry = new ButtonMetadata("buttonRetry", Strings.UIPageBase_Retry, true, true);
            this.buttonCancel = new ButtonMetadata("buttonCancel", Strings.Cancel, true, true);
        }

        /// <summary>
        /// Formats the standard page caption.
        /// </summary>
        /// <param name="captionClause">The caption clause.</param>
        /// <param name="side">The side to use. Set to side Both if not applicable (default)</param>
        /// <param name="useVendorModelPrefix">if set to <c>true</c> [use vendor model prefix].</param>
        /// <param name="useVendorModelTransferTypePrefix">if set to <c>true</c> [use vendor model transfer type prefix].</param>
        /// <returns>System.String.</returns>
        protected string FormatStandardCaption(string captionClause, Side side = Side.Both, bool useVendorModelPrefix = false, bool useVendorModelTransferTypePrefix = false)
        {
            IList<string> captionParts = new List<string>();

            // RapidProliferation builds the prefix from the vendor and model; every other
            // application type builds it from the transfer type and the side.
            if (Settings.Default.ApplicationType == ApplicationType.RapidProliferation)
            {
                // When both flags are true, the vendor/model prefix wins and the transfer-type
                // variant is skipped. When neither is true, the caption is the clause alone.
                if (useVendorModelPrefix)
                    CaptionHelper.AddVendorModel(captionParts, _state.Context.TransferSetup);
                else if (useVendorModelTransferTypePrefix)
                    CaptionHelper.AddVendorModelTransferType(captionParts, _state.Context.TransferSetup);
            }
            else
            {
                // A transfer type of None adds no part, so the caption may start with the side
                // name or with the clause itself.
                TransferType transferType = _state.Context.TransferSetup.TransferType;
                if (transferType != TransferType.None)
                    captionParts.Add(CaptionHelper.GetTransferTypeName(transferType));
                // Side.Both is the default and means the page belongs to neither side, so no side
                // part is added.
                if (side != Exodus.Types.Side.Both)
                    captionParts.Add(CaptionHelper.GetPageCaptionSide(side));
            }

            // The clause always comes last. For example, a Transfer on the Left side with the
            // clause "Select" gives "<transfer name> » <left side> » Select". With no prefix parts
            // the result is the clause unchanged.
            captionParts.Add(captionClause);
            return string.Join(" » ", captionParts);
        }

        /// <summary>
        /// Show an error dialog.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        public void ShowError(string errorMessage)
        {
            MessageBoxDialog dialog = new MessageBoxDialog
            {
                Caption = DataSource.GetString(StringId.Error),
                Message = errorMessage,
                Dock = DockStyle.Fill
            };
            // Closing the error dialog always sends the state home, whatever DialogResult it
            // returns.
            dialog.Closed += this.OnErrorDialogDismissed;

            // The dialog is hosted in the owner's container, not in App.MainWindow, which
            // ShowMessage uses.
            dialog.ShowDialog(_owner.DialogContainer);
        }

        private void OnErrorDialogDismissed(LightboxDialog dialog, DialogResult result)
        {
            _state.GoHome();
        }

        private void messageBox_VkPressed(Exodus.UMETouch.GenesisUI.MessageBox messageBox, Exodus.Types.VirtualKey vk)
        {
            // The box is closed and disposed before the callback runs, so the callback sees the
            // dialog already gone.
            messageBox.Close();
            messageBox.Dispose();

            // Tag holds the closeHandler given to ShowMessage. A null handler means the key press
            // only closes the box.
            if (messageBox.Tag != null)
            {
                Action<Exodus.Types.VirtualKey> act = (Action<Exodus.Types.VirtualKey>)messageBox.Tag;
                act(vk);
            }
        }

        /// <summary>
        /// Shows a message box with specified caption, message and buttons.
        /// </summary>
        /// <param name="side">The page's side</param>
        /// <param name="title">The caption.</param>
        /// <param name="message">The message.</param>
        /// <param name="closeHandler">Callback to process close request.</param>
        /// <param name="buttons">The set of clickable buttons.</param>
        public void ShowMessage(Side side, string title, string message, System.Collections.Generic.ICollection<ButtonInfo> buttons, Action<VirtualKey> closeHandler, ILog log, string caller)
        {
            try
            {
                // A null HelpProvider is passed, and the title and message are wrapped in
                // UIString. The close handler rides along in Tag until messageBox_VkPressed reads
                // it back.
                var mb = new Exodus.UMETouch.GenesisUI.MessageBox(side, new UIString(title),
                                                                  new UIString(message),
                                                                  buttons, (HelpProvider)null
                    , true)
                {
                    Tag = closeHandler
                };
                // Every key press on the box goes through messageBox_VkPressed, which closes the
                // box and then calls the stored handler.
                mb.VkPressed += new Exodus.UMETouch.GenesisUI.MessageBox.VkPressedEventHandler(messageBox_VkPressed);
                // Unlike ShowError, this uses the application-wide main window's dialog container.
                mb.ShowDialog(App.MainWindow.DialogContainer);
            }
            catch (Exception ex)
            {
                // Any exception from building or showing the box is caught and never rethrown. It
                // is logged only when a logger is passed. For example, caller "Page1" gives the
                // entry "ShowMessage from Page1: Exception: ...", while a null or empty caller
                // leaves out the " from" part.
                if (log != null)
                {
                    var wherefrom = string.IsNullOrEmpty(caller) ? string.Empty : " from " + caller;
                    log.Error("ShowMessage" + wherefrom + ": Exception: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Show an error dialog.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        public void ShowErrorAndStay(string errorMessage)
        {
            MessageBoxDialog dialog = new MessageBoxDialog
            {
                Caption = DataSource.GetString(StringId.Error),
                Message = errorMessage,
                Dock = DockStyle.Fill
            };
            // No Closed handler is attached, so dismissing this dialog leaves the state and the
            // page unchanged.
            dialog.ShowDialog(_owner.DialogContainer);
        }

        private bool ShouldSerializeBackColor()
        {
            // Returning false follows the WinForms ShouldSerialize naming convention, so the
            // designer never writes a BackColor value into generated code.
            return false;
        }

        /// <summary>
        /// Returns a color representing transparency that is applied to this control.
        /// </summary>
        /// <value>The back color.</value>
        /// <returns>A <see cref="T:System.Drawing.Color"></see> that represents the background color of the control. The default is the value of the <see cref="P:System.Windows.Forms.Control.DefaultBackColor"></see> property.</returns>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Bindable(false)]
        public override Color BackColor
        {
            get
            {
                // The page is dark blue in the designer so it stays visible; at run time it is
                // always Transparent. Values assigned through the setter are stored but never
                // returned by this getter.
                if (DesignMode)
                {
                    return Color.DarkBlue;
                }

                return Color.Transparent;
            }

            set { base.BackColor = value; }
        }

        /// <summary>
        /// Gets or sets the background image.
        /// </summary>
        /// <value>The background image.</value>
        /// <returns>An <see cref="T:System.Drawing.Image"></see> that represents the image to display in the background of the control.</returns>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Bindable(false)]
        public override Image BackgroundImage
        {
            get
            {
                return base.BackgroundImage;
            }

            set
            {
                base.BackgroundImage = value;
            }
        }

        /// <summary>
        /// Indicates the layout of the background image.
        /// </summary>
        /// <value>The background image layout.</value>
        /// <returns>One of the <see cref="T:System.Windows.Forms.ImageLayout"></see> values. The default is Tile.</returns>
        /// <exception cref="T:System.ComponentModel.InvalidEnumArgumentException">The assigned value is not one of the <see cref="T:System.Windows.Forms.ImageLayout"></see> values. </exception>
        [Bindable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override ImageLayout BackgroundImageLayout
        {
            get
            {
                return base.BackgroundImageLayout;
            }

            set
            {
                base.BackgroundImageLayout = value;
            }
        }

        protected string GetAnyConnectedPhoneCaption(TransferSetup transferSetup, Side side)
        {
            // Both sides are looked up first so the fallback order below can be applied.
            IPhoneModel leftPhoneModel = transferSetup.GetCurrentModel(Side.Left);
            IPhoneModel rightPhoneModel = transferSetup.GetCurrentModel(Side.Right);

            // The requested side is used if a phone is connected there; otherwise the left phone,
            // then the right phone. If neither is connected, the requested side is used anyway,
            // which yields a data-location caption. A request for Side.Both with no phones makes
            // GetDeviceCaption throw.
            if (side == Side.Left && leftPhoneModel != null)
                return this.GetDeviceCaption(Side.Left);
            if (side == Side.Right && rightPhoneModel != null)
                return this.GetDeviceCaption(Side.Right);
            if (leftPhoneModel != null)
                return this.GetDeviceCaption(Side.Left);
            return rightPhoneModel != null ? this.GetDeviceCaption(Side.Right) : this.GetDeviceCaption(side);
        }

        protected string GetDeviceCaption(Side side, bool appenLinkInfo = true)
        {
            var transferSetup = this._state.Context.TransferSetup;
            TransferType transferType = transferSetup.TransferType;

            // Fastboot custom name caption to display
            if (transferType == TransferType.FastbootScript)
            {
                // Fastboot scripts are captioned by the selected tool's name, translated to the
                // local language. An empty name gives an empty caption, and no phone lookup is
                // done.
                var descr = this._state.Context.TransferSetup.SelectedToolDescriptor.ToolName;
                if (!string.IsNullOrEmpty(descr))
                    return DataSource.TranslateToLocalLanguage(descr, true);
                return string.Empty;
            }

            // Build caption definitions
            string deviceCaption = string.Empty;
            var phoneModel = this._state.Context.TransferSetup.GetCurrentModel(side);
            // With a connected model the caption describes the phone. Without one it describes the
            // backup source or destination for that side.
            if (phoneModel != null)
            {
                LinkInfo linkInfo = this._state.Context.TransferSetup.GetCurrentLink(side);
                // Simulated links show only the raw model name, with no family prefix and no link
                // line.
                if (linkInfo.LinkType == LinkType.Simulation)
                {
                    // Report name for simulation purposes
                    return phoneModel.RawName;
                }

                StringBuilder phoneCaption = new StringBuilder();

                // The family short name comes first, then the raw name, separated by a space.
                phoneCaption.AppendFormat("{0} {1}", phoneModel.Family.ShortName, phoneModel.RawName);

                // With appenLinkInfo true, the link is placed on a second line through the format
                // string; false keeps the caption to one line.
                if (appenLinkInfo)
                {
                    phoneCaption.AppendLine();
                    phoneCaption.AppendFormat(Strings.CaptionHelper_GetCaptionForSide_usingLink, linkInfo);
                }

                deviceCaption = phoneCaption.ToString();
            }
            else
            {
                // This location decides the caption for sides without a phone. If no branch below
                // matches, the caption stays empty.
                var phoneDataLocation = this._state.Context.TransferSetup.PhoneDataLocation;

                switch (side)
                {
                    // On the left side, a non-temporary location with an instance folder name
                    // takes priority over the location-type checks and shows the backup folder as
                    // the restore source.
                    case Side.Left:
                        // DataSources
                        if (!(phoneDataLocation is TemporaryPhoneDataLocation) && phoneDataLocation != null &&
                            !string.IsNullOrEmpty(phoneDataLocation.InstanceFolderName))
                        {
                            var backupFolder = string.Format(Strings.CaptionHelper_GetCaptionForSide_Restore_fromBackupPath, phoneDataLocation.InstanceFolderName);
                            deviceCaption = GetPhoneDataLocationCaption(Strings.CaptionHelper_GetCaptionForSide_Restore, backupFolder);
                        }
                        else if (phoneDataLocation is RemovablePhoneDataLocation)
                            deviceCaption = GetPhoneDataLocationCaption(Strings.CaptionHelper_GetCaptionForSide_Restore, Strings.CaptionHelper_GetCaptionForSide_Restore_fromRemovableDrive);
                        else if (phoneDataLocation is LocalPhoneDataLocation)
                            deviceCaption = GetPhoneDataLocationCaption(Strings.CaptionHelper_GetCaptionForSide_Restore, Strings.CaptionHelper_GetCaptionForSide_Restore_fromLocalDrive);
                        else if (phoneDataLocation is WebPhoneDataLocation)
                            deviceCaption = GetPhoneDataLocationCaption(Strings.CaptionHelper_GetCaptionForSide_Restore, Strings.CaptionHelper_GetCaptionForSide_Restore_fromWeb);

                        break;
                    // On the right side, the Restore stage takes priority over the location type.
                    // A NullPhoneDataLocation gives the display-only caption with an empty
                    // location.
                    case Side.Right:
                        // Data transfers
                        if (transferSetup.TransferStage == TransferStage.Restore)
                            deviceCaption = GetPhoneDataLocationCaption(Strings.CaptionHelper_GetCaptionForSide_Restore, Strings.CaptionHelper_GetCaptionForSide_Backup_toRemovableDrive);
                        else if (phoneDataLocation is NullPhoneDataLocation)
                            deviceCaption = GetPhoneDataLocationCaption(Strings.CaptionHelper_GetCaptionForSide_DisplayOnly, true, string.Empty);
                        else if (phoneDataLocation is RemovablePhoneDataLocation)
                            deviceCaption = GetPhoneDataLocationCaption(Strings.CaptionHelper_GetCaptionForSide_Backup, Strings.CaptionHelper_GetCaptionForSide_Backup_toRemovableDrive);
                        else if (phoneDataLocation is LocalPhoneDataLocation)
                            deviceCaption = GetPhoneDataLocationCaption(Strings.CaptionHelper_GetCaptionForSide_Backup, Strings.CaptionHelper_GetCaptionForSide_Backup_toLocalDrive);
                        else if (phoneDataLocation is ComputerPhoneDataLocation)
                            deviceCaption = GetPhoneDataLocationCaption(Strings.CaptionHelper_GetCaptionForSide_Backup, Strings.CaptionHelper_GetCaptionForSide_Backup_toLocalComputer);
                        else if (phoneDataLocation is WebPhoneDataLocation)
                            deviceCaption = GetPhoneDataLocationCaption(Strings.CaptionHelper_GetCaptionForSide_Backup, Strings.CaptionHelper_GetCaptionForSide_Backup_toWeb);
                        break;
                    // Side.Both, or any other value, reaches here only when no model was found,
                    // and it throws.
                    default:
                        throw new ArgumentOutOfRangeException("side");
                }
            }

            return deviceCaption;
        }

        private string GetPhoneDataLocationCaption(string captionForSide, string phoneDataLocation)
        {
            return GetPhoneDataLocationCaption(captionForSide, true, phoneDataLocation);
        }

        private string GetPhoneDataLocationCaption(string captionForSide, bool shouldUseNewLine, string phoneDataLocation)
        {
            // The newline separates the action caption from the location text. Without it, both
            // parts run together on one line.
            string newLine = Environment.NewLine;
            if (!shouldUseNewLine)
            {
                newLine = string.Empty;
            }

            // The shared format receives three arguments in order: the caption, the separator and
            // the location.
            return string.Format(Strings.CaptionHelper_GetCaptionForSide_Format, captionForSide, newLine, phoneDataLocation);
        }

        private static string GetStartCaption(TransferType transferType, TransferStage transferStage)
        {
            // A Backup or Restore stage decides the caption before the transfer type is looked at,
            // so a Transfer in its Restore stage shows the restore caption.
            switch (transferStage)
            {
                case TransferStage.Backup:
                    return Strings.UIPageBase_StartBackup;
                case TransferStage.Restore:
                    return Strings.UIPageBase_StartRestore;
            }

            // With no deciding stage, the transfer type picks the caption.
            switch (transferType)
            {
                case TransferType.Transfer:
                    return Strings.UIPageBase_StartTransfer;
                case TransferType.Backup:
                    return Strings.UIPageBase_StartBackup;
                case TransferType.Restore:
                    return Strings.UIPageBase_StartRestore;
                case TransferType.UploadApplication:
                    return Strings.UIPageBase_StartUploadApp;
                case TransferType.InstallContent:
                    return Strings.UIPageBase_StartInstallContent;
            }

            // Any other type, None included, throws. ConnectToState avoids this by calling only
            // when the type is not None.
            throw new ArgumentOutOfRangeException("transferType");
        }

        /// <summary>
        /// Connects to the state attached.
        /// </summary>
        public virtual void ConnectToState()
        {
            // Left-area buttons are added Back first, then Cancel. Right-area buttons are added
            // Next, Start, Submit, then Retry.
            if (this.ShowBackButton)
            {
                this._owner.AddLeftControl(this.buttonBack);
            }

            if (this.ShowCancelButton)
            {
                this._owner.AddLeftControl(this.buttonCancel);
            }

            if (this.ShowNextButton)
            {
                this._owner.AddRightControl(this.buttonNext);
            }

            if (this.ShowStartButton)
            {
                var transferSetup = this._state.Context.TransferSetup;

                // With no transfer type the Start button keeps its default text from the
                // constructor.
                if (transferSetup.TransferType != TransferType.None)
                {
                    this.buttonStart.Text = GetStartCaption(transferSetup.TransferType, transferSetup.TransferStage);
                }

                this._owner.AddRightControl(this.buttonStart);
            }

            if (this.ShowSubmitButton)
            {
                this._owner.AddRightControl(this.buttonSubmit);
            }

            if (this.ShowRetryButton)
            {
                this._owner.AddRightControl(this.buttonRetry);
            }
        }

        public void DoAdaptResolutions()
        {
            // The flag is set only after AdaptResolutions returns. If that method throws, the flag
            // stays false and the next call runs it again.
            if (!this._resolutionsAdapted)
            {
                this.AdaptResolutions();
                this._resolutionsAdapted = true;
            }
        }

        /// <summary>
        /// Allows the control to react to resolution changes.
        /// </summary>
        protected virtual void AdaptResolutions()
        {
        }

        /// <summary>
        /// Gets the UI control.
        /// </summary>
        /// <value>The UI control.</value>
        public Control UIControl
        {
            get 
            { 
                return this; 
            }
        }

        /// <summary>
        /// Processes all up key messages.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            var keyCode = e.KeyCode;
            switch (keyCode)
            {
                // Escape acts as Back only when the Back button is shown, so a page without Back
                // ignores it.
                case Keys.Escape:
                    // Back button shortcut
                    if (this.ShowBackButton)
                    {
                        this._state.GoToPreviousState();
                    }

                    break;
                default:
                    break;
            }

            // The base handler always runs after the shortcut, so KeyUp subscribers still receive
            // every key, Escape included.
            base.OnKeyUp(e);
        }

        /// <summary>
        /// Handles the back button click.
        /// </summary>
        private void OnBackClicked()
        {
            this._state.GoToPreviousState();
        }

        /// <summary>
        /// Allows for page to close dialogs and invoke more UI tasks after activation is complete and page is visible.
        /// </summary>
        public virtual void PostPageActivation()
        {
        }
        
        public virtual void HandleNavigationButton(ButtonMetadata navigationButtonMetadata)
        {
            // Buttons are compared by reference against this page's own metadata. Any other
            // instance matches nothing and the call has no effect. Subclasses may override to
            // handle their own buttons.
            if (navigationButtonMetadata == this.buttonBack)
            {
                this.OnBackClicked();
            }
            else if (navigationButtonMetadata == this.buttonCancel)
            {
                this.OnCancelClicked();
            }
            else if (navigationButtonMetadata == this.buttonNext)
            {
                this.OnNextClicked();
            }
            else if (navigationButtonMetadata == this.buttonRetry)
            {
                this.OnRetryClicked();
            }
            else if (navigationButtonMetadata == this.buttonStart)
            {
                this.OnStartClicked();
            }
            else if (navigationButtonMetadata == this.buttonSubmit)
            {
                this.OnSubmitClicked();
            }
        }
    }
}
