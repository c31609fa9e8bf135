/*
 * Checks whether the selected content packs can be reached, and moves on or lets the operator
 * retry or continue. On connect, the page subscribes to the state's verification-finished and pack
 * select/unselect events, clears its cached pack list, builds the GUI, then shows a non-cancelable
 * progress dialog and starts verification. When verification finishes, the dialog is closed. If no
 * pack is unavailable, the page advances straight to the next state. Otherwise it shows one tab
 * listing only the missing packs, shows a retry-or-continue message, and enables Start only when
 * some selected pack is available. Retry reruns the same verification, and Start always advances.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Exodus.Types;
using Exodus.Core;
using Exodus.Core.Helpers;
using Exodus.Core.States;

namespace Exodus.UMETouch.Pages.Setup
{
    public class PageVerifyContentAvailability : PageSelectContentPackBase
    {
        #region members

        /// <summary>
        /// Created lazily by RunAvailabilityVerification and set back to null when verification
        /// finishes, so each run after a finished one gets a fresh dialog.
        /// </summary>
        private WaitDialog waitDialog;       

        #endregion

        #region IPage

        public PageVerifyContentAvailability(MainWindow owner, StateSelectContentPacksBase state) : base(owner, state)
        {
            InitializeComponent();
            // The cast uses "as", so a state of another type leaves this field null, and the first
            // access in ConnectToState throws.
            _stateVerifyContentAvailability = state as StateVerifyContentAvailability;
            ShowBackButton = true;
            ShowStartButton = true;
            ShowRetryButton = true;
            StartButton.Enabled = true;
            _useTabs = true;
           
        }

        public override void ConnectToState()
        {
            base.ConnectToState();
            // When the state asks to go back, the page skips the caption, the subscriptions and
            // the verification. DisconnectFromState tests the same flag, so subscribing and
            // unsubscribing stay paired while the flag is unchanged.
            if (_stateVerifyContentAvailability.ShouldGoToPreviousState == true)
                return;
            
            _owner.Caption = FormatStandardCaption(Strings.PageVerifyContentAvailability_Caption);
            _stateVerifyContentAvailability.OnVerificationFinished += new Action<System.Collections.Generic.IList<ContentPackEx>>(_state_OnVerificationFinished);
            _stateVerifyContentAvailability.OnPackSelectUnselect += new StateVerifyContentAvailability.PackSelectUnselectHandler(_state_OnPackSelectUnselect);

            // BuildTabs returns early while this is null, so tabs from an earlier visit are not
            // rebuilt before the new result arrives.
            _contentPacks = null;
            BuildGUI();

            //run availability verification in a background thread (on line probing)
            RunAvailabilityVerification();

        }

        public override void DisconnectFromState()
        {
            if (_stateVerifyContentAvailability.ShouldGoToPreviousState == true)
                return;

            base.DisconnectFromState();
            // Removing a freshly created delegate works because delegate removal matches by target
            // and method, not by delegate instance.
            _stateVerifyContentAvailability.OnVerificationFinished -= new Action<System.Collections.Generic.IList<ContentPackEx>>(_state_OnVerificationFinished);
            _stateVerifyContentAvailability.OnPackSelectUnselect -= new StateVerifyContentAvailability.PackSelectUnselectHandler(_state_OnPackSelectUnselect);

        }
       
        protected override void ClearTabs()
        {
            // Keeps the existing tabs when the page is leaving towards the previous state.
            if (_stateVerifyContentAvailability.ShouldGoToPreviousState == true)
                return;
            
            base.ClearTabs();
        }

        protected override void OnRetryClicked()
        {
            RunAvailabilityVerification();
        }

        
        #endregion

        #region Private methods

        /// <summary>
        /// Runs availability verification in a background thread
        /// </summary>
        private void RunAvailabilityVerification()
        {
            // A dialog that still exists from an unfinished run is reused instead of being
            // stacked.
            if (waitDialog == null)
            {
                waitDialog = new WaitDialog();
                waitDialog.ShowProgress = true;
                waitDialog.Message = Strings.PageVerifyContentAvailability_ItemsProgressBar;
                waitDialog.Cancelable = false;
            }

            // The dialog is shown before verification starts so progress is visible from the first
            // item. It is closed only in _state_OnVerificationFinished.
            waitDialog.ShowDialog(_owner.DialogContainer);
            _stateVerifyContentAvailability.VerifyContentAvailability();           
        }

        private void EnableDisableStartButton()
        {
            // For example, with two selected packs of which one is missing, Start is enabled; with
            // none available or nothing selected, it is disabled.
            StartButton.Enabled = (ContentPackHelper.SelectedContentPacks.Count > 0 
                                      && ContentPackHelper.SelectedContentPacks.Any(p => p.Available));

        }

        private void ShowHideRetryButton()
        {
            if (ContentPackHelper.NumOfUnavailablePacks > 0)
                buttonRetry.Visible = true;
            else
                buttonRetry.Visible = false;
        }

        private void UpdateMessage()
        {
            if (ContentPackHelper.NumOfUnavailablePacks > 0)
                SetMessage(Strings.Missing_packs_selected + System.Environment.NewLine + System.Environment.NewLine + Strings.Missing_Packs_Retry_Continue, true);
            else
                ClearMessage();
        }

        #endregion

        #region Events Handlers

        void _state_OnPackSelectUnselect()
        {
            EnableDisableStartButton();
            UpdateMessage();
        }

        void _state_OnVerificationFinished(System.Collections.Generic.IList<ContentPackEx> contentPacks)
        {            
            //close the wait dialog
            if (waitDialog != null)
            {
                waitDialog.Close();
                waitDialog = null;
            }

            // The global unavailable count decides whether to skip ahead, not the list passed with
            // the event.
            if (ContentPackHelper.NumOfUnavailablePacks == 0)
            {
                //if all the packs are available, we dont have to display the success message
                //go to the next state
                _stateVerifyContentAvailability.GoNextState();
            }
            else
            {
                //display the content categories of the unavailable packs
                if (contentPacks != null && contentPacks.Count > 0)
                {
                    // The cached list is replaced only when the event brings a non-empty list.
                    // Otherwise the previous tabs stay as they were.
                    _contentPacks = contentPacks;
                    BuildTabs();
                }

                UpdateMessage();

                EnableDisableStartButton();

                ShowHideRetryButton();
            }
        }

        protected override void BuildTabs()
        {
            if (_contentPacks == null)
                return;


            ClearTabs();

            // For example, with five packs of which two have Available false, one category holding
            // those two packs is added. With none missing, the tabs stay cleared.
            var unavailablePacks = _contentPacks.Where(p => p.Available == false).ToList();
            
            //show tabs of the unavailable content packs only
            if (unavailablePacks.Count > 0)
                AddContentCategory(Strings.PageVerifyContentAvailability_PackMissing, unavailablePacks, Properties.Resources.appButtonSelected);
            
        }

        /// <summary>
        /// Sets progress of availability verification of items
        /// </summary>
        /// <param name="currentItemIndex"></param>
        /// <param name="itemsCount"></param>
        protected void SetPrepareItemsProgress(int currentItemIndex, int itemsCount)
        {
            if (waitDialog != null && itemsCount != 0)
            {
                // Integer percentage: item 3 of 8 gives 300 / 8 = 37. The itemsCount check
                // prevents division by zero.
                waitDialog.Progress = currentItemIndex * 100 / itemsCount;
            }
        }
        
        protected override void OnStartClicked()
        {
            // Advances even when some selected packs are missing; only the available ones count
            // towards enabling Start.
            _stateVerifyContentAvailability.GoNextState();
        }
        
        #endregion

        #region IContainer

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
			AutoScaleMode = AutoScaleMode.None;
        }

        #endregion

        #endregion

        #region members

        private readonly StateVerifyContentAvailability _stateVerifyContentAvailability;

        /// <summary>
        /// Holds the last non-empty verification result, which BuildTabs filters for display.
        /// </summary>
        private System.Collections.Generic.IList<ContentPackEx> _contentPacks = null;

        #endregion        
    }
}
