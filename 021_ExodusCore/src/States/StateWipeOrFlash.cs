/*
 * Coordinates a source-side wipe as a sub-state machine: the user selects a device, confirms in a
 * decisions state and connects the phone, and then either a wipe or a direct flash runs before a
 * join state. After connection, Decide picks wipe or flash from the model's FlashAsWipe setting
 * and remembers that state, which then supplies TransferSummaryMessage, Success and Exception.
 * While this state is active, the source side's phone features are set to wipe and diagnostics
 * screen saver suppression is on.
 */
namespace Exodus.Core.States
{
    using System;
    using System.Windows.Forms;
    using Exodus.Connector;
    using Exodus.Core.Helpers;
    using Exodus.Core.States.Connect;
    using Exodus.Core.States.Operations;
    using Exodus.Core.States.Ume.SelectDevice;
    using Exodus.Types;
    using Exodus.Core.Configuration;
    using log4net;
    using Zalvetor.Exodus.Activation;

    /// <summary>
    /// State that is coordinates phone wipe flow.
    /// </summary>
    public class StateWipeOrFlash : SuperStateStalessImplementation<StateWipeOrFlashStates, StateWipeOrFlashData>, IStateOperationBase
    {
        /// <summary>
        /// The trigger that is fired when this state has completed its work.
        /// </summary>
        public static readonly Trigger Done = new Trigger("StateWipeOrFlash.Done");

        /// <summary>
        /// The state that reports the operation results.
        /// </summary>
        private IStateOperationBase _reportingState;

        /// <summary>
        /// Initializes a new instance of the <see cref="StateWipeOrFlash"/> class.
        /// </summary>
        /// <param name="stateConstructionData">The state construction data.</param>
        public StateWipeOrFlash(StateWipeOrFlashData stateConstructionData) : base(stateConstructionData)
        {
        }

        /// <summary>
        /// State initialization
        /// </summary>
        protected override StateWipeOrFlashStates InitializeStates(StateWipeOrFlashData stateConstructionData)
        {
            // A single creation data object, fixed to the source side and built with new
            // repositories, is shared by the select-device and decisions sub-states, so both use
            // the same converters, license check and source operator list.
            var predefinedParams = new PredefinedParams(Configuration.PredefinedParams.Instance.AreUsed);
            var copyMemoryMaskToLocalizedStringConverter1 = new CopyMemoryMaskToLocalizedStringConverter();
            var copyMemoryMaskToLocalizedStringConverter2 = new CopyMemoryMaskToLocalizedStringConverter2();
            var stateSelectDeviceCreationData = new StateSelectDeviceCreationData(
                stateConstructionData,
                predefinedParams,
                copyMemoryMaskToLocalizedStringConverter1.Convert,
                copyMemoryMaskToLocalizedStringConverter2.Convert,
                DataSource.GetDisabledContentMask,
                Side.Source,
                LicenseHandler.Instance.Valid,
                GenesisIni.OperatorSelection.SourceOperators,
                new PhoneFamilyRepository(),
                new PhoneModelRepository(),
                new PhoneModelsContainerRepository());

            // The connect state gets a callback that reads the diagnostics phone manager's
            // connection result each time it is invoked, not a value captured here.
            return new StateWipeOrFlashStates
            {       
                SelectDevice = new Ume.SelectDevice.StateSelectDevice(stateSelectDeviceCreationData),
                Decisions = new StateWipeDecisions(stateSelectDeviceCreationData, TransferType.Wipe),
                Connect = new StateConnect(stateConstructionData, () => stateConstructionData.DiagnosticsPhoneManager.PhoneConnectionSucceeded),
                DoWipe = new StateDoPhoneWipe(stateConstructionData),
                DirectFlash = new StateDirectFlash(stateConstructionData),
                Join = new StateJoin(stateConstructionData, Done)
            };

        }

        protected override void ConfigureStates(StateWipeOrFlashStates states)
        {
            // All five selection triggers lead to the same decisions state, whether an
            // implementator, memory type, model or models container was picked, or a single SIM
            // model was chosen automatically.
            SM.Configure(states.SelectDevice)
                .Permit(StateSelectDeviceBase.ImplementatorSelected, states.Decisions)
                .Permit(StateSelectDeviceBase.MemoryTypeSelected, states.Decisions)
                .Permit(StateSelectDeviceBase.ModelSelected, states.Decisions)
                .Permit(StateSelectDeviceBase.ModelsContainerSelected, states.Decisions)
                .Permit(StateSelectDeviceBase.SingleSimModelAutoSelected, states.Decisions);
            SM.Configure(states.Decisions).Permit(StateWipeDecisions.UserAgreed, states.Connect);
            // The state after connection is not fixed: Decide runs only when DevicesConnected
            // fires, so it reads the model that was selected earlier in the flow.
            SM.Configure(states.Connect).PermitDynamic(StateConnect.DevicesConnected, () => Decide(states));
            SM.Configure(states.DoWipe).Permit(StateDoPhoneWipe.PhoneWipeCompleted, states.Join);
            SM.Configure(states.DirectFlash).Permit(StateDirectFlash.Done, states.Join);
        }

        private IState Decide(StateWipeOrFlashStates states)
        {
            var transferType = this.Context.TransferSetup.GetSide(global::Exodus.Types.Side.Source).Family;

            // The reporting state is assigned together with the result, so the IStateOperationBase
            // properties describe whichever operation actually runs.
            _reportingState = states.DoWipe;
            IState result = states.DoWipe;

            // if its a wipe and FlashAsWipe=1 ---> than flash instead of wipe.
            var flashAsWipe = this.Context.TransferSetup.Source.Model.GetInt("FlashAsWipe");
            // Example: FlashAsWipe of 1 selects DirectFlash, while 0 or a missing setting (null)
            // keeps DoWipe.
            if (flashAsWipe != null)
            {
                if (flashAsWipe.GetValueOrDefault() != 0 || !flashAsWipe.HasValue)
                {
                    _reportingState = states.DirectFlash;
                    result = states.DirectFlash;
                }
            }

            return result;
        }

        private void PrepareForWipe()
        {
            this.Context.TransferSetup.GetSide(global::Exodus.Types.Side.Source).PhoneFeatures = PhoneFeatures.Wipe;
        }

        protected override Func<IState> GetInitialState(StateWipeOrFlashStates states)
        {
            return () => states.SelectDevice;
        }

        #region StateBase implementation

        public override void OnStateEntry()
        {
            base.OnStateEntry();
            // Sets the source side's phone features to wipe on every entry into this state.
            this.PrepareForWipe();
            ScreenSaverSuppressor.DiagnosticsRequiresSupression = true;
        }

        public override void OnStateExit()
        {
            // Suppression is cleared before base exit, the reverse of entry, where it is set after
            // base entry.
            ScreenSaverSuppressor.DiagnosticsRequiresSupression = false;
            base.OnStateExit();
        }

        #endregion

        #region IStateOperationBase implementation

        public string TransferSummaryMessage
        {
            get
            {
                // Until Decide has run there is no reporting state, so the summary is empty,
                // Success is false and Exception is null.
                return this._reportingState == null ? string.Empty : this._reportingState.TransferSummaryMessage;
            }
        }

        public bool Success
        {
            get
            {
                return this._reportingState != null && this._reportingState.Success;
            }
        }

        public Exception Exception
        {
            get
            {
                return this._reportingState == null ? null : this._reportingState.Exception;
            }
        }

        #endregion
    }
}
