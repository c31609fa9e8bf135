/*
 * Maps the MemoryCard, SoftWipe and HardWipe masks to their localized strings and defers every
 * other mask to the base converter.
 */
namespace Exodus.Core.States.Ufed
{
	using Exodus.Core;
	using Exodus.Types;
	using Connector;

	public class EMemoryContentMaskToLocalizedStringConverter : Exodus.Core.States.EMemoryContentMaskToLocalizedStringConverter
	{
		public override string Convert(EMemoryContentMask mask)
		{
			StringId id;
			switch (mask)
			{
				case EMemoryContentMask.MemoryCard:
					id = StringId.EMemoryCard;
					break;
				case EMemoryContentMask.SoftWipe:
					id = StringId.ESoftWipe;
					break;
				case EMemoryContentMask.HardWipe:
					id = StringId.EHardWipe;
					break;
				default:
					// Returns the base result directly, so no second DataSource lookup happens for
					// other masks.
					return base.Convert(mask);
			}

			return DataSource.GetString(id);
		}

	}
}
