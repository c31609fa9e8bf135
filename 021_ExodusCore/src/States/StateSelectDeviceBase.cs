namespace Exodus.Core.States
{
    using System;
    using Exodus.Configuration;
    using Exodus.Core.Helpers;
    using Exodus.Types;

    /// <summary>
    /// The sub-states of device selection.
    /// </summary>
    public class StateSelectDeviceStates : StateCollection
    {
        public StateSelectOperator SelectOperator;
        public StateSelectFamilyBase SelectFamily;
        public StateSelectModel SelectModel;
        public StateSelectRecentlyUsedModel SelectRecentlyUsedModel;
        public StateSelectCustomListModel SelectCustomListModel;
        public StateAutodetectModel AutodetectModel;
        public StateSelectSubModel SelectSubModel;
        public StateSelectLink SelectLink;
        public StateSelectMemory SelectMemory;
        public StateSelectImplementator SelectImplementator;
        public StateJoin MemoryDone;
        public StateJoin DeviceDone;
        public StateJoin ModelsContainerDone;
    }

    /// <summary>
    /// Data for construction of a device selection super-state.
    /// </summary>
    public class StateSelectDeviceCreationData : SuperStateConstructionData
    {
        public readonly PredefinedParams PredefinedParams;
        public readonly Func<CopyMemoryMask, string> Localizer;
        public readonly Func<CopyMemoryMask, string> LocalizerWithReplacement;
        public readonly Func<EMemoryContentMask> GetDisabledContentMask;
        public readonly Side Side;
        public readonly Func<bool> GetLicenseFileValid;
        public readonly string Operators;
        public readonly IPhoneFamilyRepository PhoneFamilyRepository;
        public readonly IPhoneModelRepository PhoneModelRepository;
        public readonly IPhoneModelsContainerRepository PhoneModelsContainerRepository;

        public StateSelectDeviceCreationData(SuperStateConstructionData baseData, PredefinedParams predefinedParams,
            Func<CopyMemoryMask, string> localizer, Func<CopyMemoryMask, string> localizerWithReplacement,
            Func<EMemoryContentMask> getDisabledContentMask, Side side, Func<bool> getLicenseFileValid, string operators,
            IPhoneFamilyRepository phoneFamilyRepository, IPhoneModelRepository phoneModelRepository,
            IPhoneModelsContainerRepository phoneModelsContainerRepository)
            : base(baseData)
        {
            PredefinedParams = predefinedParams;
            Localizer = localizer;
            LocalizerWithReplacement = localizerWithReplacement;
            GetDisabledContentMask = getDisabledContentMask;
            Side = side;
            GetLicenseFileValid = getLicenseFileValid;
            Operators = operators;
            PhoneFamilyRepository = phoneFamilyRepository;
            PhoneModelRepository = phoneModelRepository;
            PhoneModelsContainerRepository = phoneModelsContainerRepository;
        }
    }

    /// <summary>
    /// Super-state in which the phone of one side is selected: operator, family, model (by list, recently used,
    /// custom list or autodetection), sub-model, link, memory and, for the physical dumps, implementator. Each
    /// step moves on by itself where there is nothing to choose. The selection is written to the side's transfer
    /// setup; the state is left with MemoryTypeSelected or ImplementatorSelected (or ModelsContainerSelected where
    /// a container is the whole selection).
    /// </summary>
    public abstract class StateSelectDeviceBase : SuperStateStalessImplementation<StateSelectDeviceStates, StateSelectDeviceCreationData>
    {
        public static readonly Trigger DeviceSelected = new Trigger("StateSelectDeviceBase.DeviceSelected");
        public static readonly Trigger ImplementatorSelected = new Trigger("StateSelectDeviceBase.ImplementatorSelected");
        public static readonly Trigger MemoryTypeSelected = new Trigger("StateSelectDeviceBase.MemoryTypeSelected");
        public static readonly Trigger ModelSelected = new Trigger("StateSelectDeviceBase.ModelSelected");
        public static readonly Trigger ModelsContainerSelected = new Trigger("StateSelectDeviceBase.ModelsContainerSelected");
        public static readonly Trigger SingleSimModelAutoSelected = new Trigger("StateSelectDeviceBase.SingleSimModelAutoSelected");

        /// <summary>
        /// The side whose device is selected.
        /// </summary>
        protected Side _side;

        private string _operators;

        protected StateSelectDeviceBase(StateSelectDeviceCreationData creationData)
            : base(creationData)
        {
        }

        protected abstract StateSelectFamilyBase CreateStateSelectFamily(StateSelectFamilyCreationData stateCreationData);

        protected virtual StateSelectMemory CreateStateSelectMemory(StateSelectMemory.StateSelectMemoryCreationData creationData, Side side)
        {
            return new StateSelectMemory(creationData, side);
        }

        protected virtual StateSelectLink CreateStateSelectLink(StateConstructionData stateConstructionData, Side side)
        {
            return new StateSelectLink(stateConstructionData, side);
        }

        protected override StateSelectDeviceStates InitializeStates(StateSelectDeviceCreationData creationData)
        {
            _side = creationData.Side;
            _operators = creationData.Operators;

            var side = creationData.Side;
            var context = creationData.Context;
            var autodetectProcessSubscriber = new AutodetectProcessSubscriber(side, context.Settings.UsbSwitchComPort > 0,
                () => context.TransferSetup.TransferType,
                () => context.TransferSetup.GetSide(side).PhoneFeatures);
            var substateData = new SelectDeviceSubstateBaseCreationData(creationData,
                () => StateMachineFirstPageUtils.IsUfedPhysicalOperation(context),
                creationData.GetLicenseFileValid,
                autodetectProcessSubscriber,
                side);
            var familyData = new StateSelectFamilyCreationData(substateData, creationData.PhoneFamilyRepository,
                creationData.PhoneModelRepository, creationData.PhoneModelsContainerRepository);
            var memoryData = new StateSelectMemory.StateSelectMemoryCreationData(creationData, creationData.PredefinedParams,
                creationData.GetDisabledContentMask, creationData.Localizer, creationData.LocalizerWithReplacement, side);

            return new StateSelectDeviceStates
            {
                SelectOperator = new StateSelectOperator(substateData, creationData.Operators),
                SelectFamily = CreateStateSelectFamily(familyData),
                SelectModel = new StateSelectModel(familyData),
                SelectRecentlyUsedModel = new StateSelectRecentlyUsedModel(familyData),
                SelectCustomListModel = new StateSelectCustomListModel(familyData),
                AutodetectModel = new StateAutodetectModel(substateData),
                SelectSubModel = new StateSelectSubModel(substateData, null),
                SelectLink = CreateStateSelectLink(creationData, side),
                SelectMemory = CreateStateSelectMemory(memoryData, side),
                SelectImplementator = new StateSelectImplementator(substateData),
                MemoryDone = new StateJoin(creationData, MemoryTypeSelected),
                DeviceDone = new StateJoin(creationData, ImplementatorSelected),
                ModelsContainerDone = new StateJoin(creationData, ModelsContainerSelected)
            };
        }

        protected override void ConfigureStates(StateSelectDeviceStates states)
        {
            SM.Configure(states.SelectOperator)
                .Permit(StateSelectOperator.OperatorSelected, states.SelectFamily);

            SM.Configure(states.SelectFamily)
                .Permit(StateSelectFamilyBase.FamilySelected, states.SelectModel);

            var modelChoosers = new SelectDeviceSubstateBase[]
            {
                states.SelectOperator, states.SelectFamily, states.SelectModel, states.SelectRecentlyUsedModel,
                states.SelectCustomListModel, states.AutodetectModel
            };

            foreach (var substate in modelChoosers)
            {
                var chooser = substate;
                var configuration = SM.Configure(chooser)
                    .PermitDynamic(SelectDeviceSubstateBase.ModelSelected, () => OnModelSelected(chooser.PhoneModel, states))
                    .PermitDynamic(SelectDeviceSubstateBase.ModelsContainerSelected, () => OnModelsContainerSelected(chooser.ModelsContainer, states));

                PermitUnlessSame(configuration, chooser, SelectDeviceSubstateBase.ShowRecentlyUsed, states.SelectRecentlyUsedModel);
                PermitUnlessSame(configuration, chooser, SelectDeviceSubstateBase.ShowCustomList, states.SelectCustomListModel);
                PermitUnlessSame(configuration, chooser, SelectDeviceSubstateBase.AutodetectModel, states.AutodetectModel);
            }

            SM.Configure(states.SelectSubModel)
                .PermitDynamic(SelectDeviceSubstateBase.ModelSelected, () => OnModelSelected(states.SelectSubModel.PhoneModel, states));

            SM.Configure(states.SelectLink)
                .Permit(StateSelectLink.LinkSelected, states.SelectMemory);

            // The implementator (the dump method) is chosen for the physical dumps only.
            SM.Configure(states.SelectMemory)
                .PermitDynamic(StateSelectMemory.MemoryTypeSelected, () => IsDump(Context.TransferSetup.TransferType)
                    ? (IState)states.SelectImplementator
                    : states.MemoryDone);

            SM.Configure(states.SelectImplementator)
                .Permit(StateSelectImplementator.ImplementatorSelected, states.DeviceDone);
        }

        protected override Func<IState> GetInitialState(StateSelectDeviceStates states)
        {
            return () =>
            {
                var sideSetup = Context.TransferSetup.GetSide(_side);
                if (string.IsNullOrEmpty(sideSetup.OperatorFilter) && StateSelectOperator.IsSelectionNeeded(_operators))
                {
                    return states.SelectOperator;
                }

                return states.SelectFamily;
            };
        }

        private static bool IsDump(TransferType transferType)
        {
            return transferType == TransferType.MemoryDump || transferType == TransferType.FileDump ||
                   transferType == TransferType.ExtractPasswords;
        }

        private static void PermitUnlessSame(Stateless.StateMachine<IState, Trigger>.StateConfiguration configuration, IState from, Trigger trigger, IState to)
        {
            if (from != to)
            {
                configuration.Permit(trigger, to);
            }
        }

        /// <summary>
        /// A model was chosen (by a sub-state that may not have written it to the setup yet): it becomes the side's
        /// model, then its link is chosen.
        /// </summary>
        private IState OnModelSelected(IPhoneModel model, StateSelectDeviceStates states)
        {
            if (model != null)
            {
                var transferSetup = Context.TransferSetup;
                var sideSetup = transferSetup.GetSide(_side);

                sideSetup.Family = model.Family;
                if (sideSetup.ModelsContainer == null)
                {
                    sideSetup.ModelsContainer = model.ModelContainer;
                }
                sideSetup.Model = model;
                sideSetup.Region = GenesisSettings.Region;
                sideSetup.Link = model.DefaultLink;

                model.SelectedTransferType = transferSetup.TransferType;
                model.SelectedLink = model.DefaultLink.LinkType;
            }

            return states.SelectLink;
        }

        /// <summary>
        /// A models container was chosen: where containers are the selection (UC3, already written to the setup)
        /// the device is selected, otherwise the model is chosen from the container.
        /// </summary>
        private IState OnModelsContainerSelected(IPhoneModelsContainer modelsContainer, StateSelectDeviceStates states)
        {
            if (Context.Settings.ApplicationType == ApplicationType.UC3)
            {
                return states.ModelsContainerDone;
            }

            if (modelsContainer != null)
            {
                var sideSetup = Context.TransferSetup.GetSide(_side);
                sideSetup.ModelsContainer = modelsContainer;
                if (sideSetup.Family == null)
                {
                    sideSetup.Family = modelsContainer.DefaultModel.Family;
                }
            }

            return states.SelectSubModel;
        }
    }
}
