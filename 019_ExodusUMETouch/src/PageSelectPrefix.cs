/*
 * Shows the prefix-entry page for its workflow state and passes the operator's choice back to it.
 * On connect it sets the caption and subscribes to the state's list and text-input events, but
 * only when prefix change is enabled. It then asks the state to process the available
 * prefix-change sets, so those events are handled if the state raises them during that call. A
 * list pick returns as an index and a text entry returns with a flag for whether it was confirmed.
 * Disconnect removes both handlers.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Exodus.Connector;
using Exodus.Core.States;
using Exodus.Types;
using Zalvetor.Exodus.UI.Controls;
using Exodus.UMETouch;
using System;

namespace Exodus.UMETouch
{
	public class PageSelectPrefix : UIPageBase
	{
		private readonly StateSelectPrefix m_ownerState;
		private IContainer components = null;
		private SmoothPanel UIPanel;

		public PageSelectPrefix(MainWindow owner, StateSelectPrefix state)
			: base(owner, state)
		{
			InitializeComponent();
			m_ownerState = state;
		}

		/// <summary>
		/// UI is being activated/connected to the engine.
		/// </summary>
		public override void ConnectToState()
		{
			// Always call base!
			base.ConnectToState();

			_owner.Caption = FormatStandardCaption(DataSource.GetString(StringId.STR_OnScreenMessage_EnterPrefix), Side.None, false, false);

			if (m_ownerState.EnablePrefixChange)
			{
				m_ownerState.m_showListEvent += ShowSelectSetListBox;
				m_ownerState.m_userInput += ShowUserInputDialog;
			}
			m_ownerState.ProcessAvailableChangePrefixSets();
		}

		private void ShowSelectSetListBox(List<string> sets)
		{
			// Items keep the order of the set names, so the selected index maps straight back to
			// the state's list.
			var items = new List<GetItemFromListDialog.ListItem>(sets.Count);
			items.AddRange(from setName in sets
						   select new GetItemFromListDialog.ListItem
						   {
							   Text = setName,
							   ShowAs = GetItemFromListDialog.ListItemDisplayType.BoardItem
						   });
			var selectBoard = new GetItemFromListDialog(DataSource.GetString(StringId.STR_OnScreenMessage_EnterPrefix), true, items);
			selectBoard.Closed += OnCloseSelectSetListBox;
			// The list is shown in the owner's dialog container, while the text dialog is placed
			// inside this page's panel.
			selectBoard.ShowDialog(_owner.DialogContainer);
		}

		private void OnCloseSelectSetListBox(LightboxDialog dialog, DialogResult result)
		{
			int boardSelected = ((GetItemFromListDialog)dialog).SelectedIndex;
			// An index of -1 means nothing was picked and is treated as cancel, which returns to
			// the previous state.
			if (GetItemFromListDialog.CancelResult == boardSelected)
			{
				m_ownerState.GoToPreviousState();
			}
			else
			{
				m_ownerState.ProcessSelectedPrefixChangeSet(boardSelected);
			}
		}

		private void ShowUserInputDialog(int minLength, int maxLength, string title, string defText)
		{
			var prefixInputDialog = new GetUserTextDialog(DataSource.GetString(StringId.STR_OnScreenMessage_EnterPrefix), title, "", 1, minLength, maxLength, DataSource.GetString(StringId.STR_Buttons_Ok), DataSource.GetString(StringId.STR_Buttons_Cancel), defText);
			prefixInputDialog.Closed += OnCloseShowUserInputDialog;
			prefixInputDialog.ShowContained(UIPanel);
		}

		private void OnCloseShowUserInputDialog(Control dialog, string input, VirtualKeyFlags key)
		{
			// The input is passed even on cancel, and any closing key other than KEY_CANCEL counts
			// as accepted.
			m_ownerState.ProcessUserEnteredParameterValue(input, VirtualKeyFlags.KEY_CANCEL != key);
		}

		/// <summary>
		/// UI is being dismissed/disconnected from the engine.
		/// </summary>
		public override void DisconnectFromState()
		{
			// Remove all knowledge of the state here.
			m_ownerState.m_showListEvent -= ShowSelectSetListBox;
			m_ownerState.m_userInput -= ShowUserInputDialog;
		}

		#region Windows Form Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.UIPanel = new Zalvetor.Exodus.UI.Controls.SmoothPanel();
			this.SuspendLayout();
			// 
			// UIPanel
			// 
			this.UIPanel.BackColor = System.Drawing.Color.Transparent;
			this.UIPanel.Location = new System.Drawing.Point(130, 53);
			this.UIPanel.Name = "UIPanel";
			this.UIPanel.Size = new System.Drawing.Size(653, 325);
			this.UIPanel.TabIndex = 1;
			// 
			// PageSelectPrefix
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.UIPanel);
			this.Name = "PageSelectPrefix";
			this.Size = new System.Drawing.Size(950, 430);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
