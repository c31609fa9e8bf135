/*
 * Shows the phone families allowed for the current operator and side as picture buttons, and hands
 * the tapped family to the state. Connecting waits for a valid license and then runs the rest
 * through this.GUI. That step subscribes to the state's ready and progress events, sets the
 * caption and asks the state to start building the list. The list arrives later through
 * AllowedFamiliesReady, where a family ending in "- AUTORUN" is chosen at once; otherwise the
 * auto-detect provider starts handling events. EnableAutoDetect is subscribed in the
 * constructor and again on each connect, and is removed in DisconnectFromState.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zalvetor.Exodus.Devices;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Connector;
using Exodus.Controls;
using Exodus.Core;
using Exodus.Core.Helpers;
using Exodus.Core.Helpers.Controls;
using Exodus.Core.States;
using Exodus.Types;
using Exodus.Core.Properties;
using log4net;
using Exodus.UMETouch.Helpers.AutoDetectGuiProvider;

namespace Exodus.UMETouch
{
    public class PageSelectFamily : ListSelectorEx<IPhoneFamily>
    {
        #region Members

        ILog _log;
        /// <summary>
        /// Static and stateless, so one formatter instance serves every family page.
        /// </summary>
        private static readonly ButtonsBoardFormatter _buttonsBoardFormatter = new ButtonsBoardFormatter();
        private IAutoDetectGuiProvider _autoDetectGuiProvider;
        
        #endregion

        #region Constructor

        public PageSelectFamily(MainWindow owner, StateSelectFamilyBase state)
            : base(owner, state, false)
        {
            // Any exception during setup is logged and swallowed, so the page is still created
            // with only the steps that ran before the failure.
            try
            {
                _log = LogManager.GetLogger(this.GetType());

                tsButtonsBoard.CustomFormatter = _buttonsBoardFormatter;
                // Both rectangles are inset from the pressed-button image, text by 10 px and image
                // by 15 px per side. For example, a 200x100 image gives a text area of
                // (10,10,180,80) and an image area of (15,15,170,70).
                tsButtonsBoard.TextRectangle = new System.Drawing.Rectangle(
                    10,
                    10,
                    tsButtonsBoard.PressedButtonImage.Width - 20,
                    tsButtonsBoard.PressedButtonImage.Height - 20);
                tsButtonsBoard.ImageRectangle = new System.Drawing.Rectangle(
                    15,
                    15,
                    tsButtonsBoard.PressedButtonImage.Width - 30,
                    tsButtonsBoard.PressedButtonImage.Height - 30);
                State.EnableAutoDetect += State_EnableAutoDetect;

                // The provider is hosted on this page and is told whether the application is
                // Retail; the same flag also hides the back button on Retail.
                _autoDetectGuiProvider = AutoDetectGuiProviderFactory.CreateAutoDetectGuiProvider(this, State, Settings.Default.ApplicationType == ApplicationType.Retail);

                ShowBackButton = (Settings.Default.ApplicationType != ApplicationType.Retail);
            }
            catch (Exception ex)
            {
                _log.Error("Error on PageSelectFamily", ex);
            }
        }

        /// <summary>
        /// Disarms and then re-arms the PnP manager's one-shot with FakeMode.All before showing the
        /// prompt, so each prompt pairs with a freshly armed one-shot.
        /// </summary>
        void State_EnableAutoDetect()
        {
            PnpManager.Instance.DisarmOneshot();
            PnpManager.Instance.ArmOneshot(FakeMode.All);
            _autoDetectGuiProvider.ShowUIPrompt();
        }

        #endregion

        public override void ConnectToState()
        {
            // Nothing else in connecting happens until LicenseHandler reports a valid license: no
            // events are subscribed, no caption is set and no list preparation starts.
            LicenseHandler.ExecuteWhenLicenseValid(() => this.GUI(() => ContinueConnectToState()));
           
        }

        private void ContinueConnectToState()
        {
            base.ConnectToState();
            State.EnableAutoDetect -= State_EnableAutoDetect;
            State.EnableAutoDetect += State_EnableAutoDetect;
            State.AllowedFamiliesReady += State_AllowedFamiliesReady;
            State.Progress += State_OnGeneratingAllowedFamiliesProgress;

            _owner.Caption =
                FormatStandardCaption(
                    CaptionHelper.GetFamilyCaption(
                        State.CurrentOperator),
                        State.Side,
                        false,
                        false);
            _log.Debug("ConnectToState()");
            // The provider and the event handlers are hooked up before
            // StartPrepareAllowedFamilies, so a ready or progress event raised during preparation
            // is not missed.
            _autoDetectGuiProvider.ConnectToState();
            State.StartPrepareAllowedFamilies();
        }

        /// <summary>
        /// Removes every handler that ConnectToState added, plus the constructor's EnableAutoDetect
        /// handler, before the base class disconnects.
        /// </summary>
        public override void DisconnectFromState()
        {
            _log.Debug("DisconnectFromState()");
            _autoDetectGuiProvider.DisconnectFromState();
            State.EnableAutoDetect -= State_EnableAutoDetect;
            State.AllowedFamiliesReady -= State_AllowedFamiliesReady;
            State.Progress -= State_OnGeneratingAllowedFamiliesProgress;
            base.DisconnectFromState();
        }

        #region Implementation of ListSelectorExBase

        protected override string RecentlyUsedText
        {
            get 
            { 
                return Strings.PageSelectFamily_Button_RecentlyUsed; 
            }
        }

        protected override string CustomListText
        {
            get 
            { 
                return Strings.PageSelectFamily_Button_CustomList; 
            }
        }

        protected override string AutoDetectText
        {
            get 
            { 
                return Strings.PageSelectFamily_Button_Autodetect; 
            }
        }

        protected override void SetSetupItem(IPhoneFamily selectedItem)
        {
            State.ChooseFamily(selectedItem);
        }

        /// <summary>
        /// Choosing a family has no setup value to undo, so clearing is a no-op here.
        /// </summary>
        protected override void ClearSetupItem()
        {
            // Do nothing
        }

        #endregion

        /// <summary>
        /// The buttons are filled before the scan, so the list is shown even when a family is
        /// auto-chosen. For families "Generic" and "Demo - AUTORUN", Demo is chosen and the return
        /// skips StartHandlingEvents, so auto-detection is not started.
        /// </summary>
        private void State_AllowedFamiliesReady(IList<IPhoneFamily> families)
        {
            SetItems(families);
            foreach (IPhoneFamily family in families)
            {
                if (family.TableName.EndsWith("- AUTORUN"))
                {
                    this.SetSetupItem(family);
                    return;
                }
            }

            _autoDetectGuiProvider.StartHandlingEvents();
        }

        void State_OnGeneratingAllowedFamiliesProgress(ProgressInfo progressInfo)
        {
            SetPrepareItemsProgress(progressInfo);
        }

        public override string ToString()
        {
            return string.Format(
                "{0}(features={1})",
                base.ToString(),
                State.PhoneFeatures);
        }

        #region Implementation of ButtonsBoardFormatter

        private class ButtonsBoardFormatter : ITsButtonsBoardCustomFormatter
        {
            #region Implementation of ITsButtonsBoardCustomFormatter

            /// <summary>
            /// When the helper finds an image, the text is left empty so the button shows only the
            /// picture; otherwise the family's table name is used. In both cases the image is
            /// passed on exactly as the helper returned it.
            /// </summary>
            public void Format(object item, out string text, out System.Drawing.Image image)
            {
                IPhoneFamily family = (IPhoneFamily)item;
                Image familyImage;
                
                if (PhoneFamilyHelper.GetFamilyImage(family, out familyImage))
                {
                    text = string.Empty;
                }
                else 
                {
                    text = family.TableName;
                }
                image = familyImage;
            }
            #endregion
        }
        #endregion        

        #region Properties

        /// <summary>
        /// Narrows base.State to the type the constructor requires, so the cast holds for every
        /// page built through that constructor.
        /// </summary>
        private StateSelectFamilyBase State
        {
            get
            {
                return (StateSelectFamilyBase)base.State;
            }
        }

        #endregion
    }
}
