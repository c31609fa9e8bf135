/*
 * Turns memory-content masks into localized labels. Convert names a single content category, while
 * ConvertToItemsString gives item-count wording and falls back to Convert for the remaining
 * category values.
 */
using Exodus.Types;
using DataSource = Exodus.Connector.DataSource;
namespace Exodus.Core.States
{
	public class EMemoryContentMaskToLocalizedStringConverter
	{
		public virtual string Convert( EMemoryContentMask mask )
		{
			StringId stringIdMask;
			// Exact-value match: a mask made of several flags hits no case unless it equals one
			// listed value exactly, and then gives an empty string.
			switch( mask )
			{
				default:
					return string.Empty;
				case EMemoryContentMask.ECopyMemoryContentSingle:
					stringIdMask = StringId.EMemoryContentMaskSingleItem;
					break;
				case EMemoryContentMask.ECopyMemoryContentAll:
					stringIdMask = StringId.EMemoryContentMaskAll;
					break;
				case EMemoryContentMask.ECopyMemoryContentAudio:
					stringIdMask = StringId.EMemoryContentMaskAudio;
					break;
				case EMemoryContentMask.ECopyMemoryContentMessages:
					stringIdMask = StringId.EMemoryContentMaskMessages;
					break;
				case EMemoryContentMask.ECopyMemoryContentPhonebook:
					stringIdMask = StringId.EMemoryContentMaskPhonebook;
					break;
				case EMemoryContentMask.ECopyMemoryContentPicture:
					stringIdMask = StringId.EMemoryContentMaskPictures;
					break;
				case EMemoryContentMask.ECopyMemoryContentVideo:
					stringIdMask = StringId.EMemoryContentMaskVideo;
					break;
				case EMemoryContentMask.ECopyMemoryContentPersonalInformationManager:
					stringIdMask = StringId.EMemoryContentMaskPersonalInformationManager;
					break;
				case EMemoryContentMask.ECopyMemoryContentCallLogs:
					stringIdMask = StringId.EMemoryContentMaskCallLogs;
					break;
				case EMemoryContentMask.ECopyMemoryContentApplications:
					stringIdMask = StringId.EMemoryContentMaskApplications;
					break;
				case EMemoryContentMask.ECopyMemoryContentOtherFile:
					stringIdMask = StringId.EMemoryContentMaskOtherFiles;
					break;
			}
			return DataSource.GetString( stringIdMask );
		}

		#region public virtual string ConvertToItemsString( EMemoryContentMask mask )

		/// <summary>
		/// Converts the specified mask into items string.
		/// </summary>
		/// <param name="mask">The mask.</param>
		/// <returns>proper localized string for items string</returns>
		public virtual string ConvertToItemsString( EMemoryContentMask mask )
		{
			StringId stringIdMask;

			// Any bit shared with ContentGroupMemoryCard selects the generic Items wording. This
			// test runs before the switch, so such a mask never reaches the Single or All cases.
			if( ( mask & EMemoryContentMask.ContentGroupMemoryCard ) != 0 )
			{
				stringIdMask = StringId.ECopyMemoryContent_Items;
			}
			else
			{
				switch ( mask )
				{
					case EMemoryContentMask.ECopyMemoryContentSingle:
						stringIdMask = StringId.ECopyMemoryContent_Item;
						break;
					case EMemoryContentMask.ECopyMemoryContentAll:
						stringIdMask = StringId.ECopyMemoryContent_Everything;
						break;
					default:
						// Convert is virtual, so a subclass override supplies the label here. With
						// the base Convert, combined masks outside the memory-card group end up as
						// an empty string.
						return Convert( mask );
				}
			}
			return DataSource.GetString( stringIdMask );
		}
		#endregion // public virtual string ConvertToItemsString( EMemoryContentMask mask )
	}
}
