/*
 * Extends the copy-memory label mapping with the preferred SIM 1 to 3 values and leaves every
 * other value to the base converter.
 */
using Exodus.Types;
using DataSource = Exodus.Connector.DataSource;
namespace Exodus.Core.States
{
	public class CopyMemoryMaskToLocalizedStringConverter2: CopyMemoryMaskToLocalizedStringConverter
	{
		public override string Convert( CopyMemoryMask mask )
		{
			StringId stringIdMask;
			switch( mask )
			{
				case CopyMemoryMask.CopyMemoryPreferredSim1:
					stringIdMask = StringId.CopyMemoryMaskPreferredSim1;
					break;
				case CopyMemoryMask.CopyMemoryPreferredSim2:
					stringIdMask = StringId.CopyMemoryMaskPreferredSim2;
					break;
				case CopyMemoryMask.CopyMemoryPreferredSim3:
					stringIdMask = StringId.CopyMemoryMaskPreferredSim3;
					break;
				// This includes flag combinations, which the base then turns into an empty string.
				default:
					return base.Convert( mask );
			}
			return DataSource.GetString( stringIdMask );
		}
	}
}
