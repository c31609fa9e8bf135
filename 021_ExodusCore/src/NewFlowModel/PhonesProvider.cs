using System.Collections.Generic;
using Exodus.Connector;
using Exodus.Core.Helpers;
using Exodus.Types;

namespace Exodus.Core.NewFlowModel
{
    /// <summary>
    /// The models containers of a family for the new (readers and device tools) flow.
    /// </summary>
    public static class PhonesProvider
    {
        public static IList<IPhoneModelsContainer> GetFilteredModelsContainer(IPhoneFamily family, Side side, PhoneFeatures requiredFeatures, string operatorName, TransferType transferType)
        {
            return PhoneModelHelper.GetListOfModelsContainers(family, side, requiredFeatures, operatorName, transferType);
        }

        /// <summary>Every models container of the family, whatever the side, features, region or operator.</summary>
        public static IList<IPhoneModelsContainer> GetUnfilteredModelsContainer(IPhoneFamily family)
        {
            return DataSource.GetModelsContainersList(family, null, null, null, Side.Source, TransferType.Unspecified);
        }
    }
}
