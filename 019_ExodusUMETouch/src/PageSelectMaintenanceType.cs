/*
 * Drives the choice of a maintenance type: on connect it sets the caption and opens a checkbox
 * list of the state's type names, then reports the outcome to the state. The refurbish path turns
 * the picked entries into a _maintenance_type flag set and asks the state to accept it. If the
 * state accepts, two confirmation dialogs follow, and only two Yes answers call
 * MaintenanceSelected. A refusal shows an error whose closing reopens the type list; any No or
 * Cancel goes home or back a state.
 */
using Zalvetor.Exodus.UI.Controls;
using Exodus.Connector;
using Exodus.Core.Helpers;
using Exodus.Core.States;
using Exodus.Types;
using Exodus.UMETouch.GenesisUI;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

namespace Exodus.UMETouch
{
    public class PageSelectMaintenanceType : UIPageBase
    {
        private StateSelectMaintenanceType m_baseState;
        private IContainer components;
        /// <summary>
        /// Holds which refurbish targets are offered (phone, card) and the indexes the user picked;
        /// the list starts empty.
        /// </summary>
        private PageSelectMaintenanceType._refurbish m_refurbishHelper = new PageSelectMaintenanceType._refurbish();

        public PageSelectMaintenanceType(MainWindow owner, StateSelectMaintenanceType state)
          : base(owner, state)
        {
            this.InitializeComponent();
            this.m_baseState = state;
        }

        public override void ConnectToState()
        {
            // When the state's Backfired flag is set, the page neither connects to the state nor
            // shows the list.
            if (this.m_baseState.Backfired)
                return;
            base.ConnectToState();
            this._owner.Caption = this.FormatStandardCaption(DataSource.GetString(StringId.TEXT_SELECT_MAINTENANCE_TYPE), Side.Bottom, false, false);
            this.SelectMaintenanceTypes();
        }

        private void SelectMaintenanceTypes()
        {
            // A null name list means no maintenance types, so an error is shown instead; an empty
            // but non-null list still opens the dialog.
            if (this.m_baseState.m_menuTypesNames == null)
            {
                this.ShowError("Phone doesn't support maintenance.");
            }
            else
            {
                // The state's name list and its m_selectedItems list are handed straight to the
                // dialog.
                CheckBoxDialog checkBoxDialog = new CheckBoxDialog(DataSource.GetString(StringId.TEXT_SELECT_MAINTENANCE_TYPE), this.m_baseState.m_menuTypesNames, this.m_baseState.m_selectedItems, false, true, DataSource.GetString(StringId.LABEL_CANCEL), DataSource.GetString(StringId.LABEL_OK), 0);
                checkBoxDialog.Closed += new LightboxDialog.CloseHandler(this.SelectTypeList_Closed);
                checkBoxDialog.ShowDialog(this._owner.DialogContainer);
            }
        }

        private void SelectTypeList_Closed(LightboxDialog dialog, DialogResult result)
        {
            // Passes true for every result other than OK, so the state sees a cancel flag rather
            // than the dialog result.
            this.m_baseState.ProcessMaintenanceTypeSelected(DialogResult.OK != result);
        }

        private void SelectRefurbishList_Closed(LightboxDialog dialog, DialogResult result)
        {
            // Any result other than OK returns to the previous state without building a selection.
            if (result != DialogResult.OK)
            {
                this.m_baseState.GoToPreviousState();
            }
            else
            {
                // Starts with no flags; if nothing was picked it stays 0 and goes to the state
                // unchanged.
                _maintenance_type maintenanceType = 0;
                if (this.m_refurbishHelper.m_selectRefurbish.Count > 0)
                {
                    // When both targets are offered, two picks give phone and card flags together,
                    // and a single pick maps index 0 to phone and 1 to card; for example a list of
                    // [1] gives mtRefurbishCard.
                    if (this.m_refurbishHelper.m_refPhone && this.m_refurbishHelper.m_refCard)
                    {
                        // Only the count is checked here, not which indexes the two entries hold.
                        if (2 == this.m_refurbishHelper.m_selectRefurbish.Count)
                        {
                            maintenanceType = _maintenance_type.mtRefurbishPhone;
                            maintenanceType |= _maintenance_type.mtRefurbishCard;
                        }
                        else if (this.m_refurbishHelper.m_selectRefurbish[0] == 0)
                        {
                            maintenanceType = _maintenance_type.mtRefurbishPhone;
                        }
                        else if (1 == this.m_refurbishHelper.m_selectRefurbish[0])
                        {
                            maintenanceType = _maintenance_type.mtRefurbishCard;
                        }
                    }
                    else if (this.m_refurbishHelper.m_refPhone)
                    {
                        maintenanceType = _maintenance_type.mtRefurbishPhone;
                    }
                    else
                    {
                        maintenanceType = _maintenance_type.mtRefurbishCard;
                    }
                }
                // When the state rejects the selection, the error box is shown, and closing it
                // reopens the maintenance-type list.
                if (!this.m_baseState.ProcessRefurbishSelection(maintenanceType))
                    this.ShowErrorSelectRefurbishMessage("Please select at least one service");
                else
                    this.ConfirmRefurbishProcessFase1();
            }
        }

        /// <summary>
        /// First of two confirmations: Yes moves to the second prompt, any other answer sends the
        /// flow home.
        /// </summary>
        private void ConfirmRefurbishProcessFase1()
        {
            YesNoDialog yesNoDialog = new YesNoDialog();
            yesNoDialog.Caption = DataSource.GetString(StringId.TEXT_REFURBISHING_TYPE);
            yesNoDialog.Message = DataSource.GetString(StringId.MSG_START_REFURBISHING);
            yesNoDialog.ButtonYesText = DataSource.GetString(StringId.LABEL_OK);
            yesNoDialog.ButtonNoText = DataSource.GetString(StringId.LABEL_CANCEL);
            yesNoDialog.Closed += (d, r) =>
            {
                if (r == DialogResult.Yes)
                {
                    this.ConfirmRefurbishProcessFase2();
                }
                else
                {
                    this.m_baseState.GoHome();
                }
            };
            yesNoDialog.ShowDialog(this._owner.DialogContainer);
        }

        /// <summary>
        /// Second confirmation: only Yes commits through MaintenanceSelected; anything else goes
        /// home.
        /// </summary>
        private void ConfirmRefurbishProcessFase2()
        {
            YesNoDialog yesNoDialog = new YesNoDialog();
            yesNoDialog.Caption = DataSource.GetString(StringId.LABEL_CONFIRM);
            yesNoDialog.Message = DataSource.GetString(StringId.MSG_ARE_YOU_SURE_KEEP_PHONE_PLUGED);
            yesNoDialog.Closed += (d, r) =>
            {
                if (r == DialogResult.Yes)
                {
                    this.m_baseState.MaintenanceSelected();
                }
                else
                {
                    this.m_baseState.GoHome();
                }
            };
            yesNoDialog.ShowDialog(this._owner.DialogContainer);
        }

        /// <summary>
        /// The box fills the dialog container, and its close handler returns to the type list
        /// rather than the refurbish list.
        /// </summary>
        public void ShowErrorSelectRefurbishMessage(string errorMessage)
        {
            MessageBoxDialog messageBoxDialog = new MessageBoxDialog();
            messageBoxDialog.Caption = DataSource.GetString(StringId.CAPTION_INVALID_SELECTION);
            messageBoxDialog.Message = errorMessage;
            messageBoxDialog.Dock = DockStyle.Fill;
            messageBoxDialog.Closed += new LightboxDialog.CloseHandler(this.OnErrorSelectRefurbishMessageClosed);
            messageBoxDialog.ShowDialog(this._owner.DialogContainer);
        }

        private void OnErrorSelectRefurbishMessageClosed(LightboxDialog dialog, DialogResult result)
        {
            this.SelectMaintenanceTypes();
        }

        public override void DisconnectFromState()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.None;
            this.Name = "PageSelectMaintenanceType";
            this.Size = new Size(832, 451);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Holder for the refurbish options offered and the indexes picked; m_selectRefurbish
        /// starts empty and is never null.
        /// </summary>
        private class _refurbish
        {
            public bool m_refPhone;
            public bool m_refCard;
            public List<int> m_selectRefurbish;

            public _refurbish()
            {
                this.m_selectRefurbish = new List<int>();
            }
        }
    }
}
