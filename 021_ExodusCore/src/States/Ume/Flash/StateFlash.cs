/*
 * Defines the flash super state as a two-step inner machine: the user selects the target device,
 * then the flash is performed. Entry marks the target side's phone features for hardware fix
 * support. InitializeStates builds the two inner states, ConfigureStates links them, and
 * GetInitialState starts at device selection.
 */
using Exodus.Connector;
using static Exodus.Connector.GenesisIni;
using Exodus.Core.Helpers;
using Exodus.Core.States.Operations;
using Exodus.Core.States.Ume.SelectDevice;
using Exodus.Types;
using System;

namespace Exodus.Core.States.Ume.Flash
{
    public class StateFlashStates : StateCollection
    {
        public StateSelectDeviceBase SelectTargetDevice;
        public StateDoFlash DoFlash;
    }

    public class StateFlash : SuperStateStalessImplementation<StateFlashStates, SuperStateConstructionData>
    {
        public StateFlash(SuperStateConstructionData stateConstructionData) : base(stateConstructionData) { }

        public override void OnStateEntry()
        {
            base.OnStateEntry();
            // Assigns rather than combines, so any features set earlier on the target side are
            // replaced on each entry.
            this.Context.TransferSetup.GetSide(Side.Target).PhoneFeatures = PhoneFeatures.Enabled | PhoneFeatures.HardwareFixIsSupported;
        }

        protected override StateFlashStates InitializeStates(SuperStateConstructionData creationData)
        {
            // Only the AreUsed flag is taken from the configuration singleton.
            PredefinedParams predefinedParams = new PredefinedParams(Exodus.Core.Configuration.PredefinedParams.Instance.AreUsed);
            CopyMemoryMaskToLocalizedStringConverter converter = new CopyMemoryMaskToLocalizedStringConverter();
            CopyMemoryMaskToLocalizedStringConverter2 converter2 = new CopyMemoryMaskToLocalizedStringConverter2();

            // The device selector works on Side.Target, with the operator and license data for the
            // target.
            var targetDeviceCreationData = new StateSelectDeviceCreationData(creationData, predefinedParams, converter.Convert, converter2.Convert,
                DataSource.GetDisabledContentMask, Side.Target, LicenseHandler.Instance.Valid, OperatorSelection.TargetOperators,
                new PhoneFamilyRepository(), new PhoneModelRepository(), new PhoneModelsContainerRepository());

            return new StateFlashStates()
            {
                SelectTargetDevice = new StateSelectDevice(targetDeviceCreationData),
                DoFlash = new StateDoFlash(creationData),
            };
        }

        protected override void ConfigureStates(StateFlashStates states)
        {
            // Any of the five selection outcomes goes straight to DoFlash. No transitions out of
            // DoFlash are configured here.
            this.SM.Configure(states.SelectTargetDevice)
                .Permit(StateSelectDeviceBase.ImplementatorSelected, states.DoFlash)
                .Permit(StateSelectDeviceBase.MemoryTypeSelected, states.DoFlash)
                .Permit(StateSelectDeviceBase.ModelSelected, states.DoFlash)
                .Permit(StateSelectDeviceBase.ModelsContainerSelected, states.DoFlash)
                .Permit(StateSelectDeviceBase.SingleSimModelAutoSelected, states.DoFlash);
        }

        protected override Func<IState> GetInitialState(StateFlashStates states)
        {
            return () => states.SelectTargetDevice;
        }
    }
}
