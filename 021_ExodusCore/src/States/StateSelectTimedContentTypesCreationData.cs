/*
 * Creation data for the timed content-type selection state. It passes every callback except one to
 * the base creation data and keeps getItemsLocalizedName for itself. StateSelectTimedContentTypes
 * calls that callback for each checkbox's item label.
 */
namespace Exodus.Core.States
{
	using System;

	using Exodus.Types;

	public class StateSelectTimedContentTypesCreationData : StateSelectContentTypesBaseCreationData
	{
		/// <summary>
		/// May be null. In that case InitContentTypeCheckBoxIdentifier leaves ItemLocalizedText as
		/// the base set it.
		/// </summary>
		public readonly Func<EMemoryContentMask, String> GetItemsLocalizedName;

		public StateSelectTimedContentTypesCreationData(StateBase.StateConstructionData constructionData,
		                                                Func<EMemoryContentMask, String> getLocalizedName,
		                                                Func<EMemoryContentMask, String> getItemsLocalizedName,
		                                                Func<EMemoryContentMask> getDisabledContentMask,
		                                                Func<EMemoryContentMask> getDisabledMemoryContentMaskWeb,
		                                                Func<TransferSetup, IPhoneModel> getMediaPhone,
		                                                StateSelectContentTypesBase.PredefinedParams predefinedParams,
		                                                Func<String, String, UInt32, UInt32> getDWORD) : base(constructionData,
		                                                                                                       getLocalizedName,
		                                                                                                       getDisabledContentMask,
		                                                                                                       getDisabledMemoryContentMaskWeb,
		                                                                                                       getMediaPhone,
		                                                                                                       predefinedParams,
		                                                                                                       getDWORD)
		{
			// The remaining arguments are stored by the base constructor. Only this callback is
			// held here.
			GetItemsLocalizedName = getItemsLocalizedName;
		}
	}
}
