using System;
using Zalvetor.Exodus.Utilities;

namespace Exodus.Types
{
	/// <summary>
	/// Converts Source/Target flags from PhoneFeatures into Side value
	/// </summary>
	public static class PhoneFeaturesUtils
	{
		/// <summary>
		/// Converts Source/Target flags from PhoneFeatures into Side value
		/// </summary>
		/// <param name="features">PhoneFeatures value</param>
		/// <returns>Side value</returns>
		public static Side ConvertToSide( PhoneFeatures features )
		{
			if( FlagUtilities.IsSet( features, PhoneFeatures.Source ) )
			{
				if( FlagUtilities.IsSet( features, PhoneFeatures.Target ) )
					throw new ArgumentException( "Cannot specify Source and Target together.", "features" );

				return Side.Source;
			}

			if( FlagUtilities.IsSet( features, PhoneFeatures.Target ) )
				return Side.Target;

			throw new ArgumentException( "Must specify Source or Target.", "features" );
		}
	}
}
