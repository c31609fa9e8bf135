/*
 * Lists the operators that StateSelectOperator prepares asynchronously, showing progress while
 * they load, and passes the tapped one back through ChooseOperator. An added "All models" button
 * makes the state ignore the operator instead. The auto-detect provider is connected before
 * preparation starts, begins handling events once the list is ready, and is disconnected first on
 * leaving.
 */
using Exodus.Connector;
using Exodus.Core;
using Exodus.Core.States;
using System.Collections.Generic;
using Exodus.Types;
using System.Windows.Forms;
using Exodus.Controls;
using Zalvetor.Exodus.UI.Controls;
using log4net;
using Exodus.UMETouch.Helpers.AutoDetectGuiProvider;

namespace Exodus.UMETouch
{
    public class PageSelectOperator : ListSelectorEx<StateSelectOperator.OperatorDescriptor>
    {
        #region Members
        private readonly ExodusButton _buttonAllModels;
        private readonly IAutoDetectGuiProvider _autoDetectGuiProvider;
        #endregion

        #region Constructor

        public PageSelectOperator(MainWindow owner, StateSelectOperator state)
            : base(owner, state, false)
        {
            // Only the button setup is guarded: a failure is logged through UIPageBase._log, and
            // construction goes on to create the provider.
            try
            {
            _buttonAllModels = new ExodusButton
            {
                AutoSize = true,
                Text = Strings.PageSelectOperator_Button_AllModels,
                Name = "buttonAllModels"
            };
                _buttonAllModels.Click += (sender, e) => State.IgnoreOperator();
            panelButtons.Controls.Add(_buttonAllModels);
            }
            catch (System.Exception ex)
            {
                UIPageBase._log.Error("Error on PageSelectOperator", ex);
            }
            // Unlike the family page, the provider is hosted on the owner's page container and
            // always gets false for its last argument.
            _autoDetectGuiProvider = AutoDetectGuiProviderFactory.CreateAutoDetectGuiProvider(_owner.PageContainer, State, false);
        }
        
        #endregion

        private StateSelectOperator State
        {
            get
            {
                return (StateSelectOperator)base.State;
            }
        }

        #region Operator Handling

        #region Overrides

        public override void ConnectToState()
        {
            base.ConnectToState();
            State.AllowedOperatorsReady += State_OnAllowedOperatorsReady;
            State.Progress += State_OnGeneratingAllowedOperatorsProgress;

            _owner.Caption =
                FormatStandardCaption(Strings.PageSelectOperator_Caption,
                State.Side,
                false,
                false);
            // The provider and the handlers are in place before StartPrepareAllowedOperators, so
            // no ready or progress event raised during preparation is lost.
            _autoDetectGuiProvider.ConnectToState();

            State.StartPrepareAllowedOperators();
        }

        protected override void SetSetupItem(StateSelectOperator.OperatorDescriptor selectedItem)
        {
            State.ChooseOperator(selectedItem);
        }

        /// <summary>
        /// Releases the provider first and then the two handlers, mirroring ConnectToState before
        /// the base class disconnects.
        /// </summary>
        public override void DisconnectFromState()
        {
            _autoDetectGuiProvider.DisconnectFromState();
            State.Progress -= State_OnGeneratingAllowedOperatorsProgress;
            State.AllowedOperatorsReady -= State_OnAllowedOperatorsReady;
            base.DisconnectFromState();
        }

        #endregion

        void State_OnGeneratingAllowedOperatorsProgress(ProgressInfo progressInfo)
        {
            SetPrepareItemsProgress(progressInfo);
        }

        /// <summary>
        /// Unlike the family page, no AUTORUN scan happens here; auto-detect event handling always
        /// starts once the operators are shown.
        /// </summary>
        void State_OnAllowedOperatorsReady(IList<StateSelectOperator.OperatorDescriptor> operators)
        {
            SetItems(operators);
            _autoDetectGuiProvider.StartHandlingEvents();
        }

        #endregion

        #region Implementation of ListSelectorExBase

        /// <summary>
        /// These texts reuse the family page's strings, so both pages show the same button labels.
        /// </summary>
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

        #endregion
    }
}
