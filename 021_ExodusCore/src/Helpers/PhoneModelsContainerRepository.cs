/*
 * Serves model container lookups for the repository interface by passing each request on to static
 * helpers. Filtered lookups go to a different provider in ReadersDevTools mode.
 */
using System.Collections.Generic;

using Exodus.Types;
using Exodus.Core.Configuration;
using Exodus.Core.Properties;
using Exodus.Core.NewFlowModel;
using Exodus.Configuration;
using log4net;

namespace Exodus.Core.Helpers
{
    public class PhoneModelsContainerRepository : IPhoneModelsContainerRepository
    {
        public IList<IPhoneModelsContainer> GetListOfModelsContainers(IPhoneFamily family, Side side, PhoneFeatures requiredFeatures, TransferType transferType)
        {
            // No operator is passed in, so the default operator configured for the side is used.
            return PhoneModelHelper.GetListOfModelsContainers(family, side, requiredFeatures, GenesisSettings.GetDefaultOperatorBySide(side), transferType);
        }

        public IList<IPhoneModelsContainer> GetListOfModelsContainers(IPhoneFamily family, Side side, PhoneFeatures requiredFeatures, string operatorName, bool filterCables, TransferType trType)
        {
            // In ReadersDevTools mode, PhonesProvider handles the request and filterCables is not
            // passed on.
            if (Settings.Default.ApplicationType == ApplicationType.ReadersDevTools)
            {
                return PhonesProvider.GetFilteredModelsContainer(family, side, requiredFeatures, operatorName, trType);
            }
            return PhoneModelHelper.GetListOfModelsContainers(family, side, requiredFeatures, operatorName, filterCables, trType);
        }

        public IList<IPhoneModelsContainer> GetContainersOfStoredModels(IList<StoredModelInfo> storedModels, PhoneFeatures requiredFeatures, Side phoneSide, TransferType trType)
        {
            return PhoneModelHelper.GetContainersOfStoredModels(storedModels, requiredFeatures, phoneSide, trType);
        }

        public IList<IPhoneModelsContainer> GetFilteredContainersOfStoredModels(IList<StoredModelInfo> storedModels, PhoneFeatures requiredFeatures, Side phoneside, string selectedOperator, TransferType trType)
        {
            return PhoneModelHelper.GetFilteredContainersOfStoredModels(storedModels, requiredFeatures, phoneside, selectedOperator, trType);
        }
    }
}
