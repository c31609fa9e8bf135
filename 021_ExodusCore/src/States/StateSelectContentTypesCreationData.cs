namespace Exodus.Core.States
{
    using System;
    using Exodus.Types;

    /// <summary>
    /// Data for construction of StateSelectContentTypes.
    /// </summary>
    public class StateSelectContentTypesCreationData : StateSelectContentTypesBaseCreationData
    {
        public StateSelectContentTypesCreationData(StateBase.StateConstructionData constructionData,
                                                   Func<EMemoryContentMask, string> getLocalizedName,
                                                   Func<EMemoryContentMask> getDisabledContentMask,
                                                   Func<EMemoryContentMask> getDisabledMemoryContentMaskWeb,
                                                   Func<TransferSetup, IPhoneModel> getMediaPhone,
                                                   StateSelectContentTypesBase.PredefinedParams predefinedParams,
                                                   Func<string, string, uint, uint> getDWORD)
            : base(constructionData, getLocalizedName, getDisabledContentMask, getDisabledMemoryContentMaskWeb, getMediaPhone,
                   predefinedParams, getDWORD)
        {
        }
    }
}
