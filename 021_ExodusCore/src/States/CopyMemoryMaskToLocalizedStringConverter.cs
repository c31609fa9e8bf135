/*
 * Maps a single copy-memory mask value to its localized label through a DataSource string id.
 */
using Exodus.Types;
using DataSource = Exodus.Connector.DataSource;
namespace Exodus.Core.States
{
	public class CopyMemoryMaskToLocalizedStringConverter
	{
		public virtual string Convert( CopyMemoryMask mask )
		{
			StringId stringIdMask;
			// The mask is matched by exact value. A combination of flags, or any value not listed,
			// falls to default and yields an empty string without a lookup.
			switch( mask )
			{
				default:
					return string.Empty;
				case CopyMemoryMask.CopyMemoryAvailableSim1:
					stringIdMask = StringId.CopyMemoryMaskAvailableSim1;
					break;
				case CopyMemoryMask.CopyMemoryAvailableSim2:
					stringIdMask = StringId.CopyMemoryMaskAvailableSim2;
					break;
				case CopyMemoryMask.CopyMemoryAvailableSim3:
					stringIdMask = StringId.CopyMemoryMaskAvailableSim3;
					break;
				case CopyMemoryMask.CopyMemoryAvailableSim4:
					stringIdMask = StringId.CopyMemoryMaskAvailableSim4;
					break;
				case CopyMemoryMask.CopyMemoryAvailableSim5:
					stringIdMask = StringId.CopyMemoryMaskAvailableSim5;
					break;
				case CopyMemoryMask.CopyMemoryAvailablePhone:
					stringIdMask = StringId.CopyMemoryMaskAvailablePhone;
					break;
				case CopyMemoryMask.CopyMemoryAvailableMemoryCard:
					stringIdMask = StringId.CopyMemoryMaskAvailableMemoryCard;
					break;
				// The file-type flag uses the PreferredFile string id, unlike the Available ids
				// used for the other entries.
				case CopyMemoryMask.CopyMemoryTypeFile:
					stringIdMask = StringId.CopyMemoryMaskPreferredFile;
					break;
			}
			return DataSource.GetString( stringIdMask );
		}
	}
}
