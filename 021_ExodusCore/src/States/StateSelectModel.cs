namespace Exodus.Core.States
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Exodus.Core.Configuration;
    using Exodus.Core.Helpers;
    using Exodus.Types;

    /// <summary>
    /// Sub-state of device selection in which the model (models container) of the selected family is chosen.
    /// </summary>
    public class StateSelectModel : SelectDeviceSubstateBase
    {
        private readonly IPhoneModelsContainerRepository _phoneModelsContainerRepository;

        public StateSelectModel(StateSelectFamilyCreationData creationData)
            : base(creationData)
        {
            _phoneModelsContainerRepository = creationData.PhoneModelsContainerRepository;
        }

        protected IPhoneModelsContainerRepository PhoneModelsContainerRepository
        {
            get { return _phoneModelsContainerRepository; }
        }

        protected TransferSideSetup SideSetup
        {
            get { return Context.TransferSetup.GetSide(Side); }
        }

        /// <summary>
        /// The family whose models are offered.
        /// </summary>
        public IPhoneFamily CurrentFamily
        {
            get { return SideSetup.Family; }
        }

        /// <summary>
        /// The models containers to choose from.
        /// </summary>
        public virtual IList<IPhoneModelsContainer> GetAllowedModelsContainers()
        {
            var sideSetup = SideSetup;
            return ToList(_phoneModelsContainerRepository.GetListOfModelsContainers(CurrentFamily, Side, sideSetup.PhoneFeatures,
                sideSetup.OperatorFilter, false, Context.TransferSetup.TransferType));
        }

        /// <summary>
        /// The user chose a models container: a container of one model selects that model.
        /// </summary>
        public void ChoosePhoneModelsContainer(IPhoneModelsContainer modelsContainer)
        {
            if (modelsContainer == null)
            {
                throw new ArgumentNullException("modelsContainer");
            }

            mLog.InfoFormat("Models container {0} is chosen for side {1}", modelsContainer.Name, Side);
            AutodetectPhone(modelsContainer);
        }

        protected static IList<IPhoneModelsContainer> ToList(IList<IPhoneModelsContainer> modelsContainers)
        {
            return modelsContainers == null ? new List<IPhoneModelsContainer>() : modelsContainers.ToList();
        }
    }

    /// <summary>
    /// Model selection from the models used recently for this transfer type and side.
    /// </summary>
    public class StateSelectRecentlyUsedModel : StateSelectModel
    {
        public StateSelectRecentlyUsedModel(StateSelectFamilyCreationData creationData)
            : base(creationData)
        {
        }

        public override IList<IPhoneModelsContainer> GetAllowedModelsContainers()
        {
            var transferType = Context.TransferSetup.TransferType;
            var store = RecentlyUsedStore.GetStore(transferType, Side);
            return ToList(PhoneModelsContainerRepository.GetFilteredContainersOfStoredModels(store.models, SideSetup.PhoneFeatures, Side,
                SideSetup.OperatorFilter, transferType));
        }
    }

    /// <summary>
    /// Model selection from the shop's custom list of models.
    /// </summary>
    public class StateSelectCustomListModel : StateSelectModel
    {
        public StateSelectCustomListModel(StateSelectFamilyCreationData creationData)
            : base(creationData)
        {
        }

        public override IList<IPhoneModelsContainer> GetAllowedModelsContainers()
        {
            var store = CustomListStore.GetStore();
            return ToList(PhoneModelsContainerRepository.GetFilteredContainersOfStoredModels(store.GetSide(Side), SideSetup.PhoneFeatures, Side,
                SideSetup.OperatorFilter, Context.TransferSetup.TransferType));
        }
    }
}
