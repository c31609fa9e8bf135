/*
 * Lists phone model containers in one of three modes, chosen by the state's runtime type: custom
 * list, recently used, or by family. Each mode sets its own caption and button formatter, and only
 * the by-family list is sorted. Before display, every mode drops models that the user's SIM
 * permissions forbid. After display, the first model ending in "- AUTORUN" is chosen at once. A
 * clear-recently-used button is added hidden and shown only in recently-used mode when the state
 * offers it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvetor.UFEDPermissionManager.Managers;
using Exodus.Connector;
using Exodus.Core.Helpers;
using Exodus.Types;
using Exodus.Controls;
using System.Drawing;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Core.Helpers.Controls;
using Exodus.Core.States;
using Exodus.UMETouch.Properties;

namespace Exodus.UMETouch
{
    public class PageSelectModel : ListSelector<IPhoneModelsContainer>
    {
        #region Members
        private readonly ITsButtonsBoardCustomFormatter buttonsBoardFormatterFamliyAndModel;
        private readonly ExodusButton buttonClearRecentlyUsed;
        #endregion

        #region Constructor

        public PageSelectModel(MainWindow owner, StateSelectModel state)
            : base(owner, state, false)
        {
            // Retail builds get the generic-profile highlight and the formatter that always
            // prefixes the family name. Every other application type gets the formatter that
            // leaves out the family name for SIM reader families.
            if (Settings.Default.ApplicationType == ApplicationType.Retail)
            {
                tsButtonsBoard.HighlightFormatter = new DefaultHighlightFormatter();
                buttonsBoardFormatterFamliyAndModel = new ButtonsBoardFormatterFamilyAndModel();
            }
            else
            {
                buttonsBoardFormatterFamliyAndModel = new RetailButtonsBoardFormatterFamilyAndModel();
            }

            // Added to the button panel hidden; ConnectToState is the only place that shows it.
            buttonClearRecentlyUsed = new ExodusButton
            {
                AutoSize = true,
                Text = Strings.PageSelectModel_Button_ClearRecentlyUsed,
                Name = "buttonClearRecentlyUsed",
                Visible = false
            };
            buttonClearRecentlyUsed.Click += buttonClearRecentlyUsed_Click;
            panelButtons.Controls.Add(buttonClearRecentlyUsed);
        }

        private StateSelectModel State
        {
            get
            {
                return (StateSelectModel) base.State;
            }
        }

        private void buttonClearRecentlyUsed_Click(object sender, EventArgs e)
        {
            State.ClearRecentlyUsed();
        }
        
        #endregion

        #region Overrides

        public override void ConnectToState()
        {
            base.ConnectToState();
            List<IPhoneModelsContainer> phoneModels;

            bool isSortRequired = false;

            // The custom-list check comes first, then recently used; any other StateSelectModel is
            // treated as by-family and is the only mode that sets isSortRequired.
            if (State is StateSelectCustomListModel)
            {
                tsButtonsBoard.CustomFormatter = buttonsBoardFormatterFamliyAndModel;
                _owner.Caption =
                    FormatStandardCaption(
                        Strings.PageSelectModel_Caption_Custom,
                        State.Side,
                        false,
                        false);
            }
            else if (State is StateSelectRecentlyUsedModel)
            {
                tsButtonsBoard.CustomFormatter = buttonsBoardFormatterFamliyAndModel;
                _owner.Caption =
                    FormatStandardCaption(
                        Strings.PageSelectModel_Caption_RecentlyUsed,
                        State.Side,
                        false,
                        false);
                if (State.ShowClearRecentlyUsedOption)
                {
                    buttonClearRecentlyUsed.Visible = true;
                }
            }
            else
            {
                isSortRequired = true;
                tsButtonsBoard.CustomFormatter = buttonsBoardFormatter;
                string selectedFamilyName = CaptionHelper.GetFamilyCaption(State.CurrentFamily, State.CurrentOperator);
                _owner.Caption =
                    FormatStandardCaption(
                        String.Format(Strings.PageSelectModel_Caption_ByFamily, selectedFamilyName),
                        State.Side,
                        false,
                        false);
            }

            // GetAllowedModelsContainers must return a List<IPhoneModelsContainer>, because the
            // as-cast yields null for any other list type.
            phoneModels = State.GetAllowedModelsContainers() as List<IPhoneModelsContainer>;
            // Filtering happens before sorting and before the AUTORUN scan, so a model the user
            // may not use is never shown or auto-chosen.
            phoneModels = phoneModels.Where(IsPhoneModelAllowed).ToList();

            if (isSortRequired)
            {
                PhoneModelHelper.SortModelsList(phoneModels);
            }
            DataItems = phoneModels;

            // Only the first AUTORUN model is chosen; the items are already set, so the list stays
            // visible.
            foreach (var phoneModel in phoneModels)
            {
                if (phoneModel.Name.EndsWith("- AUTORUN"))
                {
                    this.SetSetupItem(phoneModel);
                    break;
                }
            }		
        }
        /// <summary>
        /// Restricts models only for SIM card data extraction. AutoPk 1 needs the SIMCard
        /// permission and AutoPk 2 needs the IdenSIM permission; every other AutoPk, and every
        /// other transfer type, is allowed. For example, a container with AutoPk 2 is hidden when
        /// IdenSIM is not allowed.
        /// </summary>
        bool IsPhoneModelAllowed(IPhoneModelsContainer phoneModel)
        {
            if (State.Context.TransferSetup.TransferType == TransferType.SimCardDataExtraction)
            {
                switch (phoneModel.DefaultModel.AutoPk)
                {
                    case 1:
                        return UsersManager.Current.PermissionsCache.SIMDataExtraction_SIMCard.IsAllowed;
                    case 2:
                        return UsersManager.Current.PermissionsCache.SIMDataExtraction_IdenSIM.IsAllowed;
                    default:
                        break;
                }
            }
            return true;
        }

        protected override void SetSetupItem(IPhoneModelsContainer modelsContainer)
        {
            State.ChoosePhoneModelsContainer(modelsContainer);
        }

        #endregion

        private static readonly ButtonsBoardFormatter buttonsBoardFormatter = new ButtonsBoardFormatter();

        private class DefaultHighlightFormatter : ITsButtonsBoardHighlightFormatter
        {
            /// <summary>
            /// A clone, so the highlight holds its own Font instance rather than sharing
            /// GlobalUI's.
            /// </summary>
            private Font _defaultFont = (Font)GlobalUI.Default.MessageText.Clone();
            private Color _defaultForeColor = Color.Black;

            public void Format(object item, ref HighlightInfo highlightData)
            {
                // Only concrete PhoneModelsContainer items are highlighted. For any other item,
                // and for models without a generic profile, highlightData is left as it came in.
                if (!(item is PhoneModelsContainer))
                {
                    return;
                }

                PhoneModelsContainer phoneModel = item as PhoneModelsContainer;
                if (phoneModel.DefaultModel.GenericProfile)
                {
                    highlightData = new HighlightInfo()
                    {
                        Active = true,
                        PressedImage = Resources.tsButtonOnGeneric,
                        ReleasedImage = Resources.tsButtonOffGeneric,
                        Font = _defaultFont, ForeColor = _defaultForeColor
                    };
                }
            }
        }

        private class ButtonsBoardFormatter : ITsButtonsBoardCustomFormatter
        {
            public void Format(object item, out string text, out Image image)
            {
                // Items that are not model containers fall back to their ToString(), so the button
                // still gets a label.
                IPhoneModelsContainer modelsContainer = item as IPhoneModelsContainer;
                text = modelsContainer != null
                    ? modelsContainer.Name : item.ToString();
                image = null;
            }
        }

        private class ButtonsBoardFormatterFamilyAndModel : ITsButtonsBoardCustomFormatter
        {
            public void Format(object item, out string text, out Image image)
            {
                var modelsContainer = item as IPhoneModelsContainer;
                // Trim removes the gap left when the family display name is empty, so "" with
                // "X200" gives "X200" and not " X200".
                text = modelsContainer != null ? 
                    string.Format("{0} {1}", modelsContainer.FamilyDisplayName, modelsContainer.Name).Trim()
                    : item.ToString();
                image = null;
            }
        }

        private class RetailButtonsBoardFormatterFamilyAndModel : ITsButtonsBoardCustomFormatter
        {
            public void Format(object item, out string text, out Image image)
            {
                var modelsContainer = item as IPhoneModelsContainer;
                if (modelsContainer == null)
                {
                    text = item.ToString();
                }
                else if (modelsContainer.DefaultModel.Family.IsSimReaderFamily())
                {
                    text = string.Format("{0}", modelsContainer.Name).Trim();
                }
                else
                {
                    text = string.Format("{0} {1}", modelsContainer.FamilyDisplayName, modelsContainer.Name).Trim();
                }
                image = null;
            }
        }
    }
}
