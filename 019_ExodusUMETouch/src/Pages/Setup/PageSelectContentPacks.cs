/*
 * Lists content packs as tabs grouped by category and controls when the operator can move on. The
 * state-taking constructor shows either Next or Start, depending on whether media content
 * distribution is enabled. ConnectToState subscribes to the state's select/unselect event and
 * builds the GUI, and DisconnectFromState removes that subscription. During a migration, BuildTabs
 * sets the starting enable state from the selection count, and the event handler keeps the visible
 * button in step afterwards. Next and Start both advance the state.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Exodus.Core.Helpers;
using Exodus.Core.States;
using Exodus.Types;
using Exodus.UMETouch.Properties;

namespace Exodus.UMETouch.Pages.Setup
{
    /// <summary>
    /// Page that lets the user pick the content packs to transfer
    /// </summary>
    public class PageSelectContentPacks : PageSelectContentPackBase
    {
        private IContainer components;

        /// <summary>
        /// Builds only the layout: no state is attached and no buttons are shown.
        /// </summary>
        public PageSelectContentPacks()
        {
            InitializeComponent();
        }

        public PageSelectContentPacks(
            MainWindow owner,
            StateSelectContentPacks state)
            : base(owner,state)
        {
            InitializeComponent();
            ShowBackButton = true;

            // Exactly one of Next or Start is shown, and the select/unselect handler relies on
            // this to choose which button to toggle.
            if (ContentPackHelper.MediaContentDistributionEnabled)
            {
                ShowNextButton = true;
            }
            else
            {
                ShowStartButton = true;
            }

            _useTabs = true;
        }

        public override void ConnectToState()
        {
            base.ConnectToState();

            ((StateSelectContentPacks)_state).OnPackSelectUnselect += _state_OnPackSelectUnselect;

            BuildGUI();
            
            SetMessage(Strings.PageSelectContentPack_Instruction);
            _owner.Caption = FormatStandardCaption(Exodus.UMETouch.Properties.Strings.PageSelectContentPack_Caption, Side.Target);
        }

        protected override void BuildTabs()
        {
            var iconsByCategory = ((StateSelectContentPacks)_state).ContentPacksByCategory;
            // Clearing first means a repeated build starts from an empty set of boards.
            _buttonBoards.Clear();
            if (iconsByCategory != null)
            {
                  foreach (var iconByCategory in iconsByCategory)
                  {
                    var contentCategory = iconByCategory.Key;
                    var contentPacksEx=    iconByCategory.Value ;
                    var contentPacksList =  new List<ContentPackEx>();
                    foreach (var c in contentPacksEx)
                    {
                        // A pack is kept only if it has content or applications. An auto-install
                        // pack is also dropped unless manual selection is enabled; for example, an
                        // auto-install pack with content is hidden when manual selection is off.
                        if (c.ContentPack.HasContent || c.ContentPack.HasApplications) 
                        {
                            if (c.ContentPack.AutoInstall==false  || ContentPackHelper.ManualContentSelectionEnabled==true)
                            contentPacksList.Add(c);
                        }
                    }
                    // A category left empty after filtering gets no tab.
                    if (contentPacksList.Count>0)
                        AddContentCategory(contentCategory.Name, contentPacksList, Resources.appButtonSelected);
                }
            }

            // Other transfer types leave the button's enable state as it is.
            if (_state.Context.TransferSetup.TransferType == TransferType.Migration)
            {
                buttonNext.Enabled = ContentPackHelper.SelectedContentPacks.Count > 0;
                if (ShowStartButton)
                    buttonStart.Enabled = ContentPackHelper.SelectedContentPacks.Count > 0;
            }
        }

        public override void DisconnectFromState()
        {
            // Removing the handler stops a disconnected page from reacting to later selections.
            base.DisconnectFromState();
            ((StateSelectContentPacks)_state).OnPackSelectUnselect -= _state_OnPackSelectUnselect;
        }

        protected override void OnStartClicked()
        {
            ((StateSelectContentPacks)_state).GoNextState();
        }

        protected override void OnNextClicked()
        {
            ((StateSelectContentPacks)_state).GoNextState();
        }

        void _state_OnPackSelectUnselect()
        {
            if (_state.Context.TransferSetup.TransferType != TransferType.Migration)
                return;
            // Selecting any pack enables the visible button, and going from one selected pack to
            // zero disables it.
            if (ContentPackHelper.SelectedContentPacks.Count > 0)
            {
                if (ShowNextButton)
                    buttonNext.Enabled = true;
                else if (ShowStartButton)
                    buttonStart.Enabled = true;
            }
            else
            {
                if (ShowNextButton)
                    buttonNext.Enabled = false;
                else if (ShowStartButton)
                    buttonStart.Enabled = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit dispose and only if it exists.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets a fixed 950x430 size with autoscaling turned off.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            Name = "PageSelectContentPacks";
            Size = new Size(950, 430);
            ResumeLayout(false);
        }
    }
}
