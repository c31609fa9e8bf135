namespace Exodus.Core.States
{
    using Exodus.Core.Helpers;

    /// <summary>
    /// Data for construction of the family and model selection sub-states: the repositories they read the
    /// families and models from.
    /// </summary>
    public class StateSelectFamilyCreationData : SelectDeviceSubstateBaseCreationData
    {
        public readonly IPhoneFamilyRepository PhoneFamilyRepository;

        public readonly IPhoneModelRepository PhoneModelRepository;

        public readonly IPhoneModelsContainerRepository PhoneModelsContainerRepository;

        public StateSelectFamilyCreationData(SelectDeviceSubstateBaseCreationData creationData,
            IPhoneFamilyRepository phoneFamilyRepository,
            IPhoneModelRepository phoneModelRepository,
            IPhoneModelsContainerRepository phoneModelsContainerRepository)
            : base(creationData)
        {
            PhoneFamilyRepository = phoneFamilyRepository;
            PhoneModelRepository = phoneModelRepository;
            PhoneModelsContainerRepository = phoneModelsContainerRepository;
        }
    }
}
