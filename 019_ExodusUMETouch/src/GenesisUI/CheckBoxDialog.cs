/*
 * Shows a title and a board of items, and writes the chosen item positions back into a list the
 * caller supplies. The private constructor does the shared setup: layout, title, button names and
 * button visibility. The two public constructors then fill the board with CBoxItem entries whose
 * ID is the item's position in the input, and preselect the caller's indices only in multi-select
 * mode. In single-select mode the OK button is hidden and picking an item closes the dialog at
 * once with OK. In multi-select mode OK copies every selected item's ID, and the other button
 * clears the list and closes with Abort.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Data;
using Exodus.Core;
using Zalvetor.Exodus.UI.Controls;
using Exodus.UMETouch.Properties;
using Exodus.Types;

namespace Exodus.UMETouch.GenesisUI
{
  [ToolboxItem(false)]
  [DesignTimeVisible(false)]
	public class CheckBoxDialog : LightboxDialog
	{
		/// <summary>
		/// A board entry holding a display title, a position-based ID and an optional integer key;
		/// when built with the two-argument constructor, its key stays int.MinValue.
		/// </summary>
		public class CBoxItem : IIdable
		{
    	private readonly int _keyId = int.MinValue;
      
      public CBoxItem(string title, int id)
      {
        Title = title;
        ID = id;
      }

      public CBoxItem(string title, int id, int keyId)
      {
        Title = title;
        ID = id;
        _keyId = keyId;
      }

			public override string ToString()
			{
				return Title;
			}

      #region Props
      
      public string Title { get; set; }
			public int ID { get; set; }
		
			#endregion

			#region Members

      public int GetIntID()
      {
      	return ID;
      }

      public int GetIntKey()
      {
        return _keyId;
      }

			#endregion
		}

		#region Designer members

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private RoundedDialog roundedDialog;
		private RoundedPanel roundedPanelCenter;
		private Label labelIcon;
		private DoubleBufferedFlowLayoutPanel panelButtons;
		private Label labelTitle;
		private ExodusButton buttonOk;
		private ExodusButton buttonAbort;
		private TsButtonsBoard buttonBoard;

		#endregion

		#region Non Public .Ctor stuff, and Init & WndProc

		private CheckBoxDialog(string title, IList<int> selectedItems, bool enableMultipleSelection,
		                         bool enableCancel, string cancelButtonTitle, string OKButtonTitle, int paddintTop)
			: base()
		{
      
			InitializeComponent();
			// Extra top padding is added after the size adaptation.
			AdaptResolutions(paddintTop);			

			buttonBoard.MultipleSelectable = enableMultipleSelection;
			m_selectedItems = selectedItems;
      
			labelTitle.Text = title;
      
			#region определяем имена контролов
			string rightButton;
      // Maps the OK title to a control name: "OK" or "Ok" give buttonOk, "Continue" gives
      // buttonContinue, and any other text, such as a translated title, gives buttonRight.
      switch (OKButtonTitle)
      {
      	case "OK":
					rightButton = "buttonOk";
      		break;
        case "Ok":
          rightButton = "buttonOk";
          break;
        case "Continue":
          rightButton = "buttonContinue";
          break;
        default:
      		rightButton = "buttonRight";
      		break;
      }

			string leftButton;
      // The left button follows the same rule: "Abort" gives buttonAbort, "Cancel" gives
      // buttonCancel, and anything else gives buttonLeft.
      switch (cancelButtonTitle)
      {
      	case "Abort":
					leftButton = "buttonAbort";
      		break;
      	case "Cancel":
					leftButton = "buttonCancel";
      		break;
      	default:
      		leftButton = "buttonLeft";
      		break;
      }
			buttonOk.Name = rightButton;
			buttonAbort.Name = leftButton;
			#endregion

			// Only multi-select needs OK, since single-select closes on the first pick; in that
			// case the designer's "OK" text is replaced by the given title.
			if (buttonBoard.MultipleSelectable)
			{
				buttonOk.Text = OKButtonTitle;
			}
			else
				buttonOk.Hide();

			// A null or empty cancel title hides the left button even when enableCancel is true.
			if (enableCancel && !String.IsNullOrEmpty(cancelButtonTitle))
			{
				buttonAbort.Text = cancelButtonTitle;
			}
			else
				buttonAbort.Hide();
		}

		public CheckBoxDialog(string title, IEnumerable<string> vectItems, IList<int> selectedItems,
		                         bool enableMultipleSelection,
		                         bool enableCancel, string cancelButtonTitle, string OKButtonTitle, int paddintTop)
			: this(title, selectedItems, enableMultipleSelection, enableCancel, cancelButtonTitle, OKButtonTitle, paddintTop)
		{
			// IDs are zero-based positions, so items "a", "b" and "c" get IDs 0, 1 and 2.
			List<CBoxItem> itemsList = vectItems.Select((t, i) => new CBoxItem(t, i)).ToList();
			
			buttonBoard.Items = itemsList;

			// In single-select mode the caller's indices are ignored and nothing starts selected.
			if (!enableMultipleSelection)
				return;
			// Indices at or beyond the item count are dropped: with three items, {0, 5} preselects
			// only item 0.
			buttonBoard.SelectedItems =
				selectedItems.Where(i => i < itemsList.Count).Select(i => itemsList[i]).ToList();
		}

		public CheckBoxDialog(string title, Dictionary<long, string> vectItems, List<int> selectedItems,
			bool enableMultipleSelection,
			bool enableCancel, string cancelButtonTitle, string OKButtonTitle, int paddintTop)
			: this(title, selectedItems, enableMultipleSelection, enableCancel, cancelButtonTitle, OKButtonTitle, paddintTop)
		{
			// The ID is still the enumeration position, not the dictionary key; the key is cast to
			// int and kept for GetIntKey, so the results written back are positions.
			List<CBoxItem> itemsList = vectItems.Select((item, i) => new CBoxItem(item.Value, i, (int) item.Key)).ToList();

			buttonBoard.Items = itemsList;

			if (!enableMultipleSelection) return;

			buttonBoard.SelectedItems =
				selectedItems.Where(i => i < itemsList.Count).Select(i => itemsList[i]).ToList();
		}
		
		private void AdaptResolutions(int paddingTop)
		{
			LowResSupport.AdaptSizes(new Control[] { this });
			LowResSupport.AdaptSizes(new Control[] {roundedDialog });
      LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { labelIcon, labelTitle, roundedPanelCenter, panelButtons, buttonBoard }, roundedDialog);
      LowResSupport.AdaptRoundedCorners(new IControlWithRoundedCorners[] { roundedDialog, roundedPanelCenter });
      LowResSupport.AdaptRoundedDialogsTitleHeight(new RoundedDialog[] { roundedDialog });

      LowResSupport.AdaptTsButtonBoard(buttonBoard);
      // Adds paddingTop to the current top padding, so 10 plus 30 gives 40, and leaves the other
      // sides unchanged.
      Padding = new System.Windows.Forms.Padding(Padding.Left, Padding.Top + paddingTop, Padding.Right, Padding.Bottom);
		}
    #endregion

		#region Internals
		#region Handlers

		#region Dialog buttons
		private void buttonOk_Click(object sender, EventArgs e)
		{
      // The caller's list is cleared before it is refilled, so the input indices are replaced by
      // the selected items' IDs.
      m_selectedItems.Clear();
      foreach (CBoxItem cbItem in buttonBoard.SelectedItems)
        m_selectedItems.Add(cbItem.ID);

			DialogResult = DialogResult.OK;
			Close();
		}

    private void buttonAbort_Click(object sender, EventArgs e)
    {
      // An abort leaves the caller's list empty, so its preselection is lost as well.
      m_selectedItems.Clear();

			DialogResult = DialogResult.Abort;
      Close();
    }
    #endregion

    // for single selection, set result and close dialog upon item is selected
    private void buttonBoard_ItemSelected(object selectedItem)
    {
    	// In multi-select mode a pick only toggles the item; the result is collected by
    	// buttonOk_Click.
    	if (buttonBoard.MultipleSelectable)
        return;
      m_selectedItems.Clear();
      CBoxItem cbItem = (CBoxItem)selectedItem;
      m_selectedItems.Add(cbItem.ID);
       DialogResult = DialogResult.OK;
      Close();
    }
		#endregion

		#region Consts and privates
    /// <summary>
    /// The caller's own list, held by reference: it supplies the initial indices and receives the
    /// result, which the caller reads after the dialog closes.
    /// </summary>
    private readonly IList<int> m_selectedItems;
		#endregion
		#endregion

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.roundedDialog = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
			this.roundedPanelCenter = new Zalvetor.Exodus.UI.Controls.RoundedPanel();
			this.buttonBoard = new Zalvetor.Exodus.UI.Controls.TsButtonsBoard();
			this.labelIcon = new System.Windows.Forms.Label();
			this.panelButtons = new Zalvetor.Exodus.UI.Controls.DoubleBufferedFlowLayoutPanel();
			this.buttonAbort = new Zalvetor.Exodus.UI.Controls.ExodusButton();
			this.buttonOk = new Zalvetor.Exodus.UI.Controls.ExodusButton();
			this.labelTitle = new System.Windows.Forms.Label();
			this.roundedDialog.SuspendLayout();
			this.roundedPanelCenter.SuspendLayout();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// roundedDialog
			// 
			this.roundedDialog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			            | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.roundedDialog.ContentBackColor = System.Drawing.Color.White;
			this.roundedDialog.Controls.Add(this.roundedPanelCenter);
			this.roundedDialog.Controls.Add(this.labelIcon);
			this.roundedDialog.Controls.Add(this.panelButtons);
			this.roundedDialog.Controls.Add(this.labelTitle);
			this.roundedDialog.Location = new System.Drawing.Point(69, 16);
			this.roundedDialog.Name = "roundedDialog";
			this.roundedDialog.RoundedCornerRadius = 20;
			this.roundedDialog.Size = new System.Drawing.Size(651, 486);
			this.roundedDialog.TabIndex = 1;
			this.roundedDialog.TitleBackColor = System.Drawing.Color.WhiteSmoke;
			this.roundedDialog.TitleHeight = 40;
			// 
			// roundedPanelCenter
			// 
			this.roundedPanelCenter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.roundedPanelCenter.Controls.Add(this.buttonBoard);
			this.roundedPanelCenter.Location = new System.Drawing.Point(19, 51);
			this.roundedPanelCenter.Name = "roundedPanelCenter";
			this.roundedPanelCenter.RoundedCornerBackColor = System.Drawing.Color.FromArgb(230, 230, 230);
			this.roundedPanelCenter.RoundedCornerRadius = 20;
			this.roundedPanelCenter.Size = new System.Drawing.Size(612, 338);
			this.roundedPanelCenter.TabIndex = 9;
			// 
			// buttonBoard
			// 
			this.buttonBoard.AutoSize = true;
			this.buttonBoard.ContrastTextColor = System.Drawing.Color.White;
			this.buttonBoard.CurrentPage = 0;
			this.buttonBoard.CustomFormatter = null;
			this.buttonBoard.EnableEnterKeySelect = false;
			this.buttonBoard.EnableRollover = true;
			this.buttonBoard.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonBoard.HighlightFormatter = null;
			this.buttonBoard.Location = new System.Drawing.Point(7, 16);
			this.buttonBoard.Margin = new System.Windows.Forms.Padding(4);
			this.buttonBoard.MultipleSelectable = true;
			this.buttonBoard.Name = "buttonBoard";
			this.buttonBoard.Size = new System.Drawing.Size(535, 300);
			this.buttonBoard.TabIndex = 0;
			this.buttonBoard.ItemSelected += new Zalvetor.Exodus.UI.Controls.TsButtonsBoard.ItemEventHandler(this.buttonBoard_ItemSelected);
			// 
			// labelIcon
			// 
			this.labelIcon.Image = global::Exodus.UMETouch.Properties.Resources.icon_info;
			this.labelIcon.Location = new System.Drawing.Point(16, 15);
			this.labelIcon.Name = "labelIcon";
			this.labelIcon.Size = new System.Drawing.Size(16, 16);
			this.labelIcon.TabIndex = 8;
			// 
			// panelButtons
			// 
			this.panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.panelButtons.BackColor = System.Drawing.Color.Transparent;
			this.panelButtons.Controls.Add(this.buttonAbort);
			this.panelButtons.Controls.Add(this.buttonOk);
			this.panelButtons.Location = new System.Drawing.Point(19, 405);
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new System.Drawing.Size(612, 57);
			this.panelButtons.TabIndex = 7;
			this.panelButtons.WrapContents = false;
			// 
			// buttonAbort
			// 
			this.buttonAbort.AutoSize = true;
			this.buttonAbort.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.buttonAbort.Location = new System.Drawing.Point(3, 0);
			this.buttonAbort.Name = "buttonAbort";
			this.buttonAbort.Size = new System.Drawing.Size(88, 53);
			this.buttonAbort.TabIndex = 1;
			this.buttonAbort.Text = "Abort";
			this.buttonAbort.Click += new System.EventHandler(this.buttonAbort_Click);
			// 
			// buttonOk
			// 
			this.buttonOk.AutoSize = true;
			this.buttonOk.ButtonStyle = Zalvetor.Exodus.UI.Controls.ExodusButtonStyle.Highlighted;
			this.buttonOk.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.buttonOk.Location = new System.Drawing.Point(97, 0);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(63, 53);
			this.buttonOk.TabIndex = 0;
			this.buttonOk.Text = "OK";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// labelTitle
			// 
			this.labelTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.labelTitle.Font = TouchUI.Default.Titles;
			this.labelTitle.Location = new System.Drawing.Point(39, 0);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(569, 39);
			this.labelTitle.TabIndex = 0;
			this.labelTitle.Text = "abcdefghijklmnopqrstvwxyz";
			this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelTitle.UseMnemonic = false;
			// 
			// CheckBoxDialog
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.roundedDialog);
			this.Name = "CheckBoxDialog";
			this.Size = new System.Drawing.Size(789, 513);
			this.roundedDialog.ResumeLayout(false);
			this.roundedPanelCenter.ResumeLayout(false);
			this.roundedPanelCenter.PerformLayout();
			this.panelButtons.ResumeLayout(false);
			this.panelButtons.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
