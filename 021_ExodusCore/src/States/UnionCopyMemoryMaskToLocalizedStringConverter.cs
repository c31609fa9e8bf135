/*
 * Collapses SIM 1, phone and their combination onto one label, and answers the memory card value
 * from the Strings resource. Everything else passes down the converter chain.
 */
using Exodus.Types;
using DataSource = Exodus.Connector.DataSource;
namespace Exodus.Core.States
{
	public class UnionCopyMemoryMaskToLocalizedStringConverter: CopyMemoryMaskToLocalizedStringConverter2
	{
		public override string Convert( CopyMemoryMask mask )
		{
			StringId stringIdMask;
			switch( mask )
			{
				case CopyMemoryMask.CopyMemoryAvailableSim1:
				case CopyMemoryMask.CopyMemoryAvailablePhone:
				// The combined value needs its own case because matching is by exact value.
				case CopyMemoryMask.CopyMemoryAvailableSim1 | CopyMemoryMask.CopyMemoryAvailablePhone:
					stringIdMask = StringId.CopyMemoryMaskPreferredSim1;
					break;
				case CopyMemoryMask.CopyMemoryAvailableMemoryCard:
					return Strings.CopyMemoryMask_MemoryCard;
				default:
					return base.Convert( mask );
			}
			return DataSource.GetString( stringIdMask );
		}
	}
}
