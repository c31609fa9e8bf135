/*
 * Shows the interaction's option items as a board of image buttons and reports the operator's
 * choice back through the caller's list and the dialog result. The constructor adapts the layout
 * to the screen, sets the title and button captions, and hides any buttons the interaction turns
 * off. OnShow then picks a large or small button converter and loads the items. Choosing a board
 * item leaves exactly that item in the list and closes with Ignore. The abort, OK and done buttons
 * empty the list and close with Abort, OK or Yes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.Types;
using Exodus.UMETouch.Properties;
using Exodus.DiagnosticsClient.Dialogs;


namespace Exodus.UMETouch.Dialogs.UserInteraction
{
    [ToolboxItem(false)]
    [DesignTimeVisible(false)]
    public partial class CheckBoxDialogRichUI : LightboxDialog
    {
        /// <summary>
        /// The caller's list is filled in place, so the caller reads the choice from its own
        /// reference after the dialog closes.
        /// </summary>
        private readonly RichUIOptionsListInteraction _interaction;
        private readonly List<OptionItem> _selectedItems;
        protected override void OnShow()
        {
            // Only the Text caption type gets large buttons; every other caption type gets small
            // ones.
            var showLargeButtons = _interaction.OptionCaptionType ==  OptionCaptionType.Text;
            buttonBoard.Converter = GetConverter(showLargeButtons);
            // Only the dictionary's values reach the board, so its keys play no part in the
            // choice.
            buttonBoard.Items = _interaction.ItemsData.Values;
        }

        public CheckBoxDialogRichUI(RichUIOptionsListInteraction interaction, List<OptionItem> selectedItems, String OKButtonTitle, int paddingTop)
        {
            InitializeComponent();
            // Runs after InitializeComponent because it resizes and moves the controls the
            // designer creates.
            AdaptResolutions(paddingTop);
            this._interaction = interaction;
            this._selectedItems = selectedItems;
            
            labelTitle.Text = interaction.DialogCaption ?? String.Empty;

            var aname = string.Empty;
            // The title only sets the OK button's Name, never its visible text. The match is
            // case-sensitive: "Ok" and "OK" give buttonOk, while "ok" or "Next" give buttonRight.
            switch (OKButtonTitle)
            {
                case "Continue":
                    aname = "buttonContinue"; break;
                case "Ok":
                case "OK":
                    aname = "buttonOk"; break;
                default:
                    aname = "buttonRight"; break;
            }

            var cname = string.Empty;
            // Same as above for the cancel button, so "cancel" in lower case falls through to
            // buttonLeft.
            switch (interaction.CancelButtonCaption)
            {
                case "Abort":
                    cname = "buttonAbort"; break;
                case "Cancel":
                    cname = "buttonCancel"; break;
                default:
                    cname = "buttonLeft"; break;
            }
            

            buttonOk.Name = aname;
            buttonAbort.Name = cname;

            // A null or empty caption hides the abort button even when CancelEnable is true.
            if (!interaction.CancelEnable || string.IsNullOrEmpty(interaction.CancelButtonCaption))
                buttonAbort.Hide();
            else
                buttonAbort.Text = interaction.CancelButtonCaption;

            // buttonOk takes the second action caption and buttonDone takes the first.
            if (interaction.ShowActionButton2)
                buttonOk.Text = interaction.ActionButton2Caption;
            else
                buttonOk.Hide();
            
            if (interaction.ShowActionButton)
                buttonDone.Text = interaction.ActionButtonCaption;
            else
                buttonDone.Hide();
        }

        private static IDoubleImageButtonsBoardConverter GetConverter(bool showLarge)
        {
            // Each call creates a new loader, which the chosen converter gets.
            var imageLoader = new WebImageLoader();
            if (showLarge)
                return new LargeDoubleImageButtonConverter(imageLoader);
            else
                return new SmallDoubleImageButtonConverter(imageLoader);

        }

        /// <summary>
        /// modifies dialog resolution and button sizes + locations for low resolution screens
        /// </summary>
        private void AdaptResolutions(int paddingTop)
        {
            LowResSupport.AdaptSizes(
                this       // set default padding and margins
                );

            LowResSupport.AdaptSizes(
                roundedDialog       // title height
                );

            LowResSupport.AdaptAnchoredLocationsAndSizes(
                new Control[]
                {
                    labelIcon,  // locations of existing elements (but possibly new sizes)
                    labelTitle,
                    roundedPanelCenter,
                    panelButtons,
                    buttonBoard
                },
                roundedDialog      // is the parent dialog for scaling
                );

            LowResSupport.AdaptRoundedCorners(
                roundedDialog, // set corner radius in dependency of screen resolution
                roundedPanelCenter
                );

            LowResSupport.AdaptRoundedDialogsTitleHeight(
                roundedDialog // set title height in dependency of screen resolution
                );

            // Comes after AdaptSizes(this) has set the default padding, so the offset adds to it
            // rather than being overwritten. For example, a top of 10 plus a paddingTop of 30
            // gives 40.
            Padding = new Padding(Padding.Left, Padding.Top + paddingTop, Padding.Right, Padding.Bottom);
        }

        private void buttonAbort_Click(object sender, EventArgs e)
        {
            // Clearing the list means every button result reaches the caller with no selection.
            _selectedItems.Clear();
            DialogResult = DialogResult.Abort;
            Close();
        }

        private void buttonDone_Click(object sender, EventArgs e)
        {
            _selectedItems.Clear();
            DialogResult = DialogResult.Yes;
            Close();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            _selectedItems.Clear();
            DialogResult = DialogResult.OK;
            Close();
        }


        private void buttonBoard_ItemSelected(object selectedItem)
        {
            _selectedItems.Clear();
            
            // If the board passes something that is not an OptionItem, the cast gives null and the
            // list ends up holding one null entry.
            var item = selectedItem as OptionItem;
            _selectedItems.Add(item);
            // Ignore is the only result that comes with a selected item.
            DialogResult = DialogResult.Ignore;
            Close();
            
        }
    }
}
