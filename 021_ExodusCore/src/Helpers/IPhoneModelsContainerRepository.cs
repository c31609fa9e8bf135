/*
 * Declares lookups that return lists of phone model containers, either for a family or for a list
 * of stored models, filtered by side, required phone features and transfer type. Two overloads
 * also take an operator name, and the family one adds a cable-filter flag.
 */
using System.Collections.Generic;
using Exodus.Types;
using Exodus.Core.Configuration;

namespace Exodus.Core.Helpers
{
    public interface IPhoneModelsContainerRepository
    {
        IList<IPhoneModelsContainer> GetListOfModelsContainers(IPhoneFamily family, Side side, PhoneFeatures requiredFeatures, TransferType trType);

        IList<IPhoneModelsContainer> GetListOfModelsContainers(IPhoneFamily family, Side side, PhoneFeatures requiredFeatures, string operatorName, bool filterCables, TransferType trType);

        IList<IPhoneModelsContainer> GetContainersOfStoredModels(IList<StoredModelInfo> storedModels, PhoneFeatures requiredFeatures, Side phoneSide, 
            TransferType trType);

        IList<IPhoneModelsContainer> GetFilteredContainersOfStoredModels(IList<StoredModelInfo> storedModels, PhoneFeatures requiredFeatures,
            Side phoneside, string selectedOperator, TransferType trType);
    }
}
