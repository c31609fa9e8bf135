/*
 * Builds a kiosk page that shows content packs as multi-select image buttons, either one board per
 * category tab or placed straight on the page, next to a panel for instructions and warnings.
 * BuildGUI lays out a two-column table with the tab control on the left and the message dialog on
 * the right. AddContentCategory creates a board for each category and records it in _buttonBoards.
 * Button presses go to the state object, and after a selection every board's highlights are
 * rebuilt from the list the state returns. ClearTabs and DisconnectFromState empty the tabs and
 * the board list when the page is released from its state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Core.Helpers;
using Exodus.Core.States;
using Exodus.UMETouch.Properties;
using Timer = System.Windows.Forms.Timer;

namespace Exodus.UMETouch.Pages.Setup
{
    /// <summary>
    /// Derived pages set _useTabs, supply tab titles through BuildTabs and feed categories through
    /// AddContentCategory.
    /// </summary>
    public class PageSelectContentPackBase : UIPageBase
    {
        /// <summary>
        /// One formatter is shared by every board on every page, since it holds no state.
        /// </summary>
        private static readonly ButtonsBoardFormatter ButtonsBoardFormatterInst = new ButtonsBoardFormatter();
        /// <summary>
        /// Every board made by CreateButtonBoard is kept here, so a selection on one board can
        /// reset the highlights on all of them.
        /// </summary>
        protected readonly IList<TsButtonsBoard> _buttonBoards = new List<TsButtonsBoard>();
        protected RoundedTabControl _appsTabControl;
        protected TableLayoutPanel tableLayout;
        private RoundedDialog messagesRoundedDialog;
        private Label labelHelp;
        private AutoFontSizeLabel autoFontSizeLabelInstructions;

        // This will be true when the derived will use tabs.
        protected bool _useTabs;

        /// <summary>
        /// Only this constructor calls BuildGUI; the owner/state constructor just forwards its
        /// arguments to the base.
        /// </summary>
        public PageSelectContentPackBase()
        {
            this.BuildGUI();
        }

        public PageSelectContentPackBase(MainWindow owner, StateSelectContentPacksBase state) 
            : base(owner, state)
        {
        }

        /// <summary>
        /// Casts the base state, so an InvalidCastException is thrown if the page was given a state
        /// of another type.
        /// </summary>
        public StateSelectContentPacksBase State { get { return (StateSelectContentPacksBase)this._state; } }
        
        /// <summary>
        /// Builds one multi-select board and registers it in _buttonBoards. The button image and
        /// label rectangles are derived from the size of the pressed-button image.
        /// </summary>
        private TsButtonsBoard CreateButtonBoard(Image selectedItemImg)
        {
            var buttonsBoard = new TsButtonsBoard
            {
                Dock = DockStyle.Fill,
                ButtonTextColor = Color.FromArgb(0, 64, 128),
                ContrastTextColor = Color.White,
                Font = new Font("Tahoma", 15, FontStyle.Regular, GraphicsUnit.Point, 0),
                ForeColor = _useTabs ? Color.Black: Color.White,
                PressedButtonImage = selectedItemImg,
                ReleasedButtonImage = Resources.appButtonUnselected,
                HorizontalSpacing = 0,
                VerticalSpacing = 0,
                SelectedBadgeLocation = new Point(99, 114),
                CustomFormatter = ButtonsBoardFormatterInst,
                MultipleSelectable = true,
            };

            LowResSupport.AdaptTsButtonBoard(buttonsBoard);
            buttonsBoard.ItemSelected += tsButtonsBoard_ItemSelected;
            buttonsBoard.ItemDeselected += tsButtonsBoard_ItemDeselected;


            int buttonBarHeight;
            Rectangle buttonsImageBound;

            // Worked example at normal resolution: a 150x150 pressed image gives bounds
            // (10,10,125,125). The text bar then spans Y 100 to 135 (35 high), and the image
            // rectangle becomes (10,10,125,90), so picture and label don't overlap.
            if (LowresHelper.IsLowRes)
            {
                buttonsImageBound = new Rectangle(5, 5, buttonsBoard.PressedButtonImage.Width - 15, buttonsBoard.PressedButtonImage.Height - 15);
                buttonBarHeight = 28;
            }
            else
            {
                buttonsImageBound = new Rectangle(10, 10, buttonsBoard.PressedButtonImage.Width - 25, buttonsBoard.PressedButtonImage.Height - 25);
                buttonBarHeight = 35;
            }

            var buttonsTextBound = buttonsImageBound;
            buttonsTextBound.Y = buttonsTextBound.Bottom - buttonBarHeight;
            buttonsTextBound.Height = buttonBarHeight;
            buttonsBoard.TextRectangle = buttonsTextBound;

            var imageBound = buttonsImageBound;
            imageBound.Height -= buttonBarHeight;
            buttonsBoard.ImageRectangle = imageBound;

            this._buttonBoards.Add(buttonsBoard);
            return buttonsBoard;
        }

        /// <summary>
        /// Removes all tab pages and forgets the boards, so later selection updates don't reach
        /// boards that are no longer shown.
        /// </summary>
        protected virtual void ClearTabs()
        {
            this._appsTabControl.Controls.Clear();
            this._buttonBoards.Clear();
        }

        /// <summary>
        /// Forces a full collection and waits for finalizers after clearing, so the objects dropped
        /// by ClearTabs are finalized before the method returns.
        /// </summary>
        public override void DisconnectFromState()
        {
            base.DisconnectFromState();
            this.ClearTabs();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Call this once per category after _useTabs is set. Each call adds one more board, so
        /// calling it twice with the same packs shows them twice.
        /// </summary>
        public void AddContentCategory(string categoryName, ICollection<ContentPackEx> contentPacks, Image selectedItemImg)
        {
            var buttonsBoard = this.CreateButtonBoard(selectedItemImg);
            buttonsBoard.Items = contentPacks;

            // Check if some of the content packs are already selected
            var selected = contentPacks.Where(p => p.SelectedByUser).ToList();
            // Selection is only pushed to the board when at least one pack is already chosen;
            // otherwise the board keeps its default empty selection.
            if (selected.Count > 0)
            {
                buttonsBoard.SelectedItems = selected;
            }

            // Add button board to tabcontrol (if active).
            if (_useTabs)
            {
                var tabPage = new ExodusTabPage
                {
                    Text = categoryName,
                    Padding = new Padding(4, 4, 4, 0),
                };

                tabPage.Controls.Add(buttonsBoard);
                this._appsTabControl.Controls.Add(tabPage);
            }
            else
            {
                // Without tabs the board goes into the page's own Controls, not into the table
                // layout cell used by the tab control.
                this.Controls.Add(buttonsBoard);
            }
        }

        /// <summary>
        /// SuspendLayout and ResumeLayout wrap the whole build so the table is laid out once, after
        /// both columns are filled.
        /// </summary>
        protected void BuildGUI()
        {
            this.tableLayout = new TableLayoutPanel();
            this.messagesRoundedDialog = new RoundedDialog();
            this.tableLayout.Dock = DockStyle.Fill;
            this.tableLayout.SuspendLayout();
            this.messagesRoundedDialog.SuspendLayout();
            this.SuspendLayout();

            this.Controls.Add(this.tableLayout);
            this.tableLayout.ColumnCount = 2;
            // The left column (77%) holds the tab control and the right column (23%) holds the
            // instructions dialog.
            this.tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 77F));
            this.tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 23F));

            this.AddTabControl();

            this.messagesRoundedDialog.ContentBackColor = Color.White;
            this.messagesRoundedDialog.Dock = DockStyle.Fill;
            this.messagesRoundedDialog.Name = "intsructionsRoundedDialog";
            this.messagesRoundedDialog.RoundedCornerRadius = 10;
            this.messagesRoundedDialog.TabIndex = 21;
            this.messagesRoundedDialog.TitleBackColor = Color.WhiteSmoke;
            this.messagesRoundedDialog.TitleHeight = 32;
            this.labelHelp = new Label();
            this.labelHelp.Dock = DockStyle.Top;
            this.labelHelp.Font = TouchUI.Default.MessageText;
            this.labelHelp.ForeColor = Color.FromArgb(0, 64, 128);
            this.labelHelp.Name = "labelHelp";
            this.labelHelp.Padding = new Padding(0, 6, 0, 0);
            this.labelHelp.Height = 27;
            this.labelHelp.TabIndex = 17;
            this.labelHelp.Text = "Instructions";
            this.labelHelp.TextAlign = ContentAlignment.MiddleCenter;
            this.labelHelp.Text = Strings.Instructions;
            this.messagesRoundedDialog.Controls.Add(this.labelHelp);

            // label instructions
            {
                this.autoFontSizeLabelInstructions = new AutoFontSizeLabel();
                this.autoFontSizeLabelInstructions.BackColor = Color.White;
                this.autoFontSizeLabelInstructions.Font = new Font("Arial", 14.5F);
                this.autoFontSizeLabelInstructions.ForeColor = Color.FromArgb(0, 64, 128);
                this.autoFontSizeLabelInstructions.ImeMode = ImeMode.NoControl;
                this.autoFontSizeLabelInstructions.Location = new Point(6, 40);
                this.autoFontSizeLabelInstructions.Name = "autoFontSizeLabelInstructions";
                this.autoFontSizeLabelInstructions.Size = new Size(LowResSupport.AdaptHorizontally(203), 259);
                this.autoFontSizeLabelInstructions.TabIndex = 11;
                this.messagesRoundedDialog.Controls.Add(this.autoFontSizeLabelInstructions);
            }

            this.tableLayout.Controls.Add(this.messagesRoundedDialog, 1, 0);
            this.messagesRoundedDialog.ResumeLayout();
            this.tableLayout.ResumeLayout(false);
            this.tableLayout.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Titles only
        /// </summary>
        protected virtual void BuildTabs()
        {
        }

        /// <summary>
        /// Creates the tab control only once. On later calls it detaches the existing pages and
        /// boards, asks BuildTabs for fresh titles, then puts the control back in cell (0,0).
        /// </summary>
        protected void AddTabControl()
        {
            if (this._appsTabControl == null)
            {
                this._appsTabControl = new RoundedTabControl
                {
                    BackColor = Color.Transparent,
                    BottomBackColor = Color.White,
                    ContentBackColor = Color.White,
                    Dock = DockStyle.Fill,
                    Name = "_appsTabControl",
                    RoundedCornerRadius = 10,
                    BottomHeight = 10,
                    RightOffset = 0,
                    TabFont = new Font("Arial", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177))),
                    TabHorizontalSpacing = 1,
                    TabPadding = new Padding(3, 3, 3, 3),
                };
            }
            else
            {
                // It is useless to remove the tabs here, they should be already removed.
                foreach (var tabPage in new List<ExodusTabPage>(_appsTabControl.TabPages))
                {
                    tabPage.Parent = null;
                }
            }
            this._appsTabControl.TabIndex = 0;
            this._appsTabControl.Visible = true;

            foreach (var board in this._buttonBoards)
            {
                board.Parent = null;
            }
            this.BuildTabs();
            this.tableLayout.Controls.Add(this._appsTabControl, 0, 0);
        }

        /// <summary>
        /// Hands the pack to the state, then rebuilds the selection of every board. Each board
        /// keeps exactly those of its items that appear in the returned list, and an empty list
        /// clears every board. Example: board A holds p1 and p2, board B holds p3, and the state
        /// returns [p2, p3]; A then highlights p2 and B highlights p3.
        /// </summary>
        protected void tsButtonsBoard_ItemSelected(object selectedItem)
        {
            // Boards are only ever filled with ContentPackEx items, so any other type is treated
            // as a programming error.
            if (!(selectedItem is ContentPackEx)) throw new InvalidOperationException();
            var selectedApp = (ContentPackEx) selectedItem;
            IList<ContentPackEx> selectedApps;
            try
            {
                selectedApps = this.State.SelectContentPack(selectedApp);
            }
            catch (StateSelectContentPacks.MoreThanOneApplicationException)
            {
                throw;
            }

            foreach (var board in _buttonBoards)
            {
                var stillSelectedItems = new List<ContentPackEx>();
                if (selectedApps.Count > 0)
                {
                    foreach (ContentPackEx item in board.Items)
                    {
                        if (selectedApps.Contains(item))
                        {
                            stillSelectedItems.Add(item);
                        }
                    }
                }

                board.SelectedItems = stillSelectedItems;
            }
        }

        /// <summary>
        /// A null message is ignored and leaves the current text and colour as they were. Important
        /// messages are shown in dark red, others in the usual blue.
        /// </summary>
        protected void SetMessage(string message, bool highlyImportant = false)
        {
            if (message == null)
                return;

            if (highlyImportant)
            {
                this.autoFontSizeLabelInstructions.ForeColor = Color.DarkRed;
            }
            else
            {
                this.autoFontSizeLabelInstructions.ForeColor = Color.FromArgb(0, 64, 128);
            }
            this.autoFontSizeLabelInstructions.Text = message;
        }

        protected void ClearMessage()
        {
            this.autoFontSizeLabelInstructions.Text = string.Empty;
        }

        /// <summary>
        /// Deselection only updates the state. Unlike selection, it doesn't refresh the other
        /// boards.
        /// </summary>
        private void tsButtonsBoard_ItemDeselected(object selectedItem)
        {
            if (!(selectedItem is ContentPackEx)) throw new InvalidOperationException();
            this.State.DeselectContentPack((ContentPackEx) selectedItem);
        }

        #region Private classes

        /// <summary>
        /// Produces each button's caption and cover image from its pack.
        /// </summary>
        private class ButtonsBoardFormatter : ITsButtonsBoardCustomFormatter
        {
            public void Format(object item, out string text, out Image image)
            {
                var pack = ((ContentPackEx)item).ContentPack;
                var price = pack.Price;
                // For example, name "Maps" with price 5 gives "Maps [5]"; a null price gives just
                // "Maps". SMS-installed packs also get the localized SMS note in parentheses.
                text = price == null ? pack.Name : string.Format("{0} [{1}]", pack.Name, price);
                if (((ContentPackEx)item).SMSInstallation)
                    text += " (" + Strings.PageVerifyContentAvailability_PackSMSInstallation + ")";
                image = null;
                // The cover is loaded only if the file exists. If loading fails, the image stays
                // null and the button shows only its text.
                if (File.Exists(pack.CoverImagePath))
                {
                    try
                    {
                        image = Image.FromFile(pack.CoverImagePath);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        #endregion
    }
}
