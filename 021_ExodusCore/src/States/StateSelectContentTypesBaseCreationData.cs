/*
 * Bundles what a content-type selection state needs on top of the common state construction data:
 * localized names, two disabled-mask providers, a media phone factory, predefined selection params
 * and a DWORD configuration reader. StateSelectContentTypesBase copies each field once in its
 * constructor.
 */
namespace Exodus.Core.States
{
	using System;
	using Exodus.Types;

    public abstract class StateSelectContentTypesBaseCreationData : StateBase.StateConstructionData
    {
        #region Fields
        
        public readonly Func<EMemoryContentMask, string> GetLocalizedName;
        public readonly Func<EMemoryContentMask> GetDisabledContentMask;
        public readonly Func<EMemoryContentMask> GetDisabledMemoryContentMaskWeb;
        public readonly Func<TransferSetup, IPhoneModel> GetMediaPhone;
        public readonly StateSelectContentTypesBase.PredefinedParams PredefinedParams;
        /// <summary>
        /// Called by the state with a section, a value name and a default, as in ("Configuration",
        /// "QuestionOverwriteTarget", 0).
        /// </summary>
        public readonly Func<string, string, uint, uint> GetDWORD;

        #endregion

        #region Constructor

        /// <summary>
        /// Protected, so only derived creation data types build it, and every argument is stored as
        /// given without null checks.
        /// </summary>
        protected StateSelectContentTypesBaseCreationData(StateBase.StateConstructionData constructionData,
            Func<EMemoryContentMask, string> getLocalizedName, 
            Func<EMemoryContentMask> getDisabledContentMask, 
            Func<EMemoryContentMask> getDisabledMemoryContentMaskWeb, 
            Func<TransferSetup, IPhoneModel> getMediaPhone, 
            StateSelectContentTypesBase.PredefinedParams predefinedParams,
            Func<string, string, uint, uint> getDWORD) 
            : base(constructionData)
        {
            GetLocalizedName = getLocalizedName;
            GetDisabledContentMask = getDisabledContentMask;
            GetDisabledMemoryContentMaskWeb = getDisabledMemoryContentMaskWeb;
            GetMediaPhone = getMediaPhone;
            PredefinedParams = predefinedParams;
            GetDWORD = getDWORD;
        }

        #endregion
    }
}
