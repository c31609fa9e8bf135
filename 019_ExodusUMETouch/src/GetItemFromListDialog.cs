/*
 * Offers a list of choices, each shown either as a tile on a button board or as a separate button,
 * and reports the chosen item's position in the caller's list through SelectedIndex. Tiles carry
 * that position in a BoardItem and buttons carry it in their Tag, so both give the same numbering.
 * The full constructor starts SelectedIndex at CancelResult, so Cancel, or closing without a
 * choice, reports -1.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Core.Helpers;
using Exodus.Types;

namespace Exodus.UMETouch
{
    public partial class GetItemFromListDialog : LightboxDialog
    {
        public class ListItem
        {
            public String Text { get; set; }
            public ListItemDisplayType ShowAs { get; set; }
        }

        /// <summary>
        /// Pairs a tile's text with its position in the caller's list: ToString gives the text
        /// shown on the tile, and both id methods return the position.
        /// </summary>
        protected class BoardItem : IIdable
        {
            public string name;
            public readonly int index;

            public BoardItem(string name, int index)
            {
                this.name = name;
                this.index = index;
            }

            public override string ToString()
            {
                return name;
            }

            public int GetIntID()
            {
                return index;
            }

            public int GetIntKey()
            {
                return GetIntID();
            }
        }
        
        public enum ListItemDisplayType
        {
            BoardItem, 
            Button
        };

        /// <summary>
        /// No real item has this index, since positions start at 0.
        /// </summary>
        public const int CancelResult = -1;

        protected List<BoardItem> boardItems = new List<BoardItem>();

        /// <summary>
        /// This constructor only builds the controls: it adds no items, does no resolution
        /// adaptation, and leaves SelectedIndex at 0 rather than CancelResult.
        /// </summary>
        public GetItemFromListDialog()
        {
            InitializeComponent();
        }

        public string InfoLabel
        {
            set
            {
                // Null or empty leaves the current text unchanged.
                if (!string.IsNullOrEmpty(value))
                {
                    infoLabel.Text = value;
                }
            }
        }

        public GetItemFromListDialog(string title, bool cancelEnabled, IEnumerable<ListItem> items)
        {
            InitializeComponent();

            AdaptResolutions();

            labelTitle.Text = title;
            buttonCancel.Visible = cancelEnabled;

            // i counts every item, whichever way it is shown, so indexes match the caller's list:
            // for [tile A, button B, tile C] the tiles get 0 and 2 and the button gets 1.
            int i = 0;
            foreach (ListItem item in items)
            {
                switch (item.ShowAs)
                {
                    case ListItemDisplayType.BoardItem:
                        boardItems.Add(new BoardItem(item.Text, i));
                        break;

                    case ListItemDisplayType.Button:
                        var button = new ExodusButton
                                         {
                                             AutoSize = true,
                                             Text = item.Text,
                                             Tag = i,
                                             Name = "button1",
                                         };
                        button.Click += button_Click;
                        buttonPanel.Controls.Add(button);
                        break;
                }
                i++;
            }

            // The board receives only the tile items, in list order, each still carrying its
            // original position.
            tsButtonsBoard.Items = boardItems;

            // Set last, so a dialog closed without any choice reports CancelResult.
            SelectedIndex = CancelResult;
        }

        protected string ButtonCancelTitle
        {
            set { buttonCancel.Text = value; }
        }

        private void AdaptResolutions()
        {
            // Sizes and locations
            LowResSupport.AdaptSizes(new[] { roundedDialog1 });
            LowResSupport.AdaptAnchoredLocationsAndSizes(
                 new Control[] { buttonPanel, labelTitle, infoLabel },
                 roundedDialog1);
            LowResSupport.AdaptTsButtonBoard(tsButtonsBoard);
            LowResSupport.AdaptRoundedDialogsTitleHeight(new[] { roundedDialog1 });
            LowResSupport.AdaptRoundedCorners(new[] { roundedDialog1 });

            //Cut down ts buttons board.
            if (LowresHelper.IsLowRes)
            {
                // The following calcs are quite complicated since tsButtonsBoard is actually more than one buttonsBoard,
                // And the not-so-obvious centering algorithm of ts_buttons_board, are all messing things up.
                var horizontalMargin = tsButtonsBoard.Location.X;
                tsButtonsBoard.Top = roundedDialog1.TitleHeight + horizontalMargin;       
                tsButtonsBoard.Height = 235;
                tsButtonsBoard.Width = roundedDialog1.Width - horizontalMargin * 2;
            }
        }

        public int SelectedIndex { get; protected set; }

        private void button_Click(object sender, EventArgs e)
        {
            var button = (ExodusButton)sender;
            // Tag holds the boxed position set in the constructor.
            SelectedIndex = (int)button.Tag;
            Close();
        }

        private void tsButtonsBoard_ItemSelected(object selectedItem)
        {
            // Tiles report their BoardItem, whose index is the position in the caller's list.
            SelectedIndex = ((BoardItem)selectedItem).index;
            Close();
        }


        private void buttonCancel_Click(object sender, EventArgs e)
        {
            SelectedIndex = CancelResult;
            Close();
        }
    }
}
