/*
 * Builds the additional-connection page for the source side, with Skip and Continue buttons and a
 * popup of instructions. The popup text is composed once in the constructor from the transfer
 * setup and the state's continue link. The popup is shown each time the page connects and closed
 * when it disconnects. Continue and Skip go straight to the state, and other buttons go to the
 * base page.
 */
namespace Exodus.UMETouch.Pages.Connection
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    using Exodus.Controls.Dialogs;
    using Exodus.Controls.MetaData;
    using Exodus.Core;
    using Exodus.Core.States;
    using Exodus.Core.States.Connect;
    using Exodus.Types;
    using Exodus.UMETouch.Properties;

    /// <summary>
    /// An evaluate link type page.
    /// </summary>
    public class PageEvaluateLinkType : UIPageBase
    {
        /// <summary>
        /// The continue button.
        /// </summary>
        private readonly ButtonMetadata _buttonContinue;

        /// <summary>
        /// The skip button.
        /// </summary>
        private readonly ButtonMetadata _buttonSkip;

        /// <summary>
        /// The _user instructions.
        /// </summary>
        private readonly PopupDialog _userInstructions;

        /// <summary>
        /// Initializes a new instance of the <see cref="PageEvaluateLinkType"/> class.
        /// </summary>
        /// <param name="owner">
        /// The owner window.
        /// </param>
        /// <param name="state">
        /// The state object.
        /// </param>
        public PageEvaluateLinkType(MainWindow owner, StateEvaluateLinkType state)
            : base(owner, state)
        {
            _buttonContinue = new ButtonMetadata("_buttonContinue", Strings.ButtonContinue_Text + " »", true, true);
            _buttonSkip = new ButtonMetadata("_buttonSkip", Strings.PageConnection_Skip + " »", true, true);

            // The popup is built here, so its text reflects the transfer setup at construction
            // time, not at each later connection.
            _userInstructions = CreateUserInstructions();
        }

        /// <summary>
        /// Gets a casted instance of the state object.
        /// </summary>
        private StateEvaluateLinkType State { get { return (StateEvaluateLinkType)_state; } }

        /// <summary>
        /// Creates the user instructions popup dialog.
        /// </summary>
        /// <returns>The user instructions <see cref="PopupDialog"/> instance.</returns>
        private PopupDialog CreateUserInstructions()
        {
            string translatedContentToTransfer = TranslateContent(_state.Context.TransferSetup.ContentToTransfer);
            // The format fills {0} with the source-side label, {1} with the state's continue link
            // and {2} with the comma-separated list of content being transferred.
            string bodyText = string.Format(
                Strings.PageConnection_AdditionalConnectionRequired_Text,
                Strings.PageConnection_SourceSide,
                State.GetContinueLink(),
                translatedContentToTransfer);

            // Copy transfers get an extra line after a newline saying two backup folders will be
            // created; other transfer types keep the plain text.
            if (_state.Context.TransferSetup.TransferType == TransferType.Copy)
            {
                bodyText = string.Format(
                    "{0}{1}{2}",
                    bodyText,
                    Environment.NewLine,
                    Strings.PageConnection_TwoBackupFoldersWillBeCreated);
            }

            // Add margin to prevent the text to overlap the image on the right
            TextBlock userInstructionsText = new TextBlock
                                                 {
                                                     Text = bodyText,
                                                     FontSize = Exodus.Controls.Converters.FontSizeProvider.MessageFontSize,
                                                     TextWrapping = TextWrapping.Wrap
                                                 };
            if (HardwareDescriptor.HardwareType == HardwareType.Touch)
            {
                userInstructionsText.Margin = new Thickness(0, 0, 40, 0);
            }

            return new PopupDialog(userInstructionsText, Strings.PageConnection_AdditionalConnectionRequired_Title);
        }

        /// <summary>
        /// Translates the content.
        /// </summary>
        /// <param name="contentToTranslate">
        /// The content to translate.
        /// </param>
        /// <returns>
        /// Comma separated translated string.
        /// </returns>
        private string TranslateContent(EMemoryContentMask contentToTranslate)
        {
            var converter = new EMemoryContentMaskToLocalizedStringConverter();

            // Keeps every existing content type whose bits all lie within contentToTranslate,
            // because (mask & content) == mask. For example, masks 1, 2 and 4 against content 3
            // keep 1 and 2 (1&3=1, 2&3=2) and drop 4 (4&3=0). A zero mask would always pass. Order
            // follows ExistingContentTypeMask.
            List<string> translatedSubfields = App.GetAppContext().ContentMemoryLinkMappingController
                .SideSharedData.ExistingContentTypeMask.Where(mask => (mask & contentToTranslate) == mask).Select(converter.Convert).ToList();

            // When no type matches, the result is an empty string, which leaves {2} blank in the
            // instructions.
            return string.Join(", ", translatedSubfields);
        }

        /// <summary>
        /// Connects to the state.
        /// </summary>
        public override void ConnectToState()
        {
            // The base connects first, then the caption and buttons are set up, and the
            // instructions popup is shown last, after the page behind it is ready.
            base.ConnectToState();
            InitializeCaption();
            AddButtons();
            ShowUserInstructions();
        }

        /// <summary>
        /// Initializes page caption.
        /// </summary>
        private void InitializeCaption()
        {
            // The caption always names the source side, whatever side the state carries.
            _owner.Caption = FormatStandardCaption(Strings.PageConnection_AdditionalConnectionRequired_Title, Side.Source);
        }

        /// <summary>
        /// Adds navigation buttons.
        /// </summary>
        private void AddButtons()
        {
            // Skip is added before Continue, which fixes their order among the right-hand
            // controls.
            _owner.AddRightControl(_buttonSkip);
            _owner.AddRightControl(_buttonContinue);
        }

        /// <summary>
        /// Handles navigation buttons.
        /// </summary>
        /// <param name="navigationButtonMetadata">
        /// Navigation button metadata.
        /// </param>
        public override void HandleNavigationButton(ButtonMetadata navigationButtonMetadata)
        {
            // Buttons are matched by reference to the instances created in the constructor.
            if (navigationButtonMetadata == _buttonContinue)
            {
                State.Continue();
            }
            else if (navigationButtonMetadata == _buttonSkip)
            {
                State.Skip();
            }
            else
            {
                base.HandleNavigationButton(navigationButtonMetadata);
            }
        }

        /// <summary>
        /// Shows user instructions.
        /// </summary>
        private void ShowUserInstructions()
        {
            // A failure to show the popup is logged and swallowed, so the page stays connected and
            // its buttons still work without the instructions.
            try
            {
                _userInstructions.ShowDialog(_owner.MainContainerHost);
            }
            catch (Exception exception)
            {
                _log.Error("Failed showing Additional connection required instructions.", exception);
            }
        }

        /// <summary>
        /// Disconnect from page.
        /// </summary>
        public override void DisconnectFromState()
        {
            // Closing the popup here covers the case where the state moves on while the
            // instructions are still showing.
            if (_userInstructions != null)
            {
                _userInstructions.Close();
            }
            
            base.DisconnectFromState();
        }
    }
}
