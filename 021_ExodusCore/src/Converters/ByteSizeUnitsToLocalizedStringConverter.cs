/*
 * Maps each byte-size unit to its localized display name by looking up the matching string id in
 * DataSource. Only the five listed units are accepted.
 */
using System;
using Exodus.Core.Helpers;
using Exodus.Connector;
using Exodus.Types;
namespace Exodus.Core.Converters
{
	public static class ByteSizeUnitsToLocalizedStringConverter
	{
		public static string Convert( ByteSizeUnits source )
		{
			switch( source )
			{
				case ByteSizeUnits.bytes:
					return DataSource.GetString( StringId.LocalizedBytes );
				case ByteSizeUnits.KB:
					return DataSource.GetString( StringId.LocalizedKB );
				case ByteSizeUnits.MB:
					return DataSource.GetString( StringId.LocalizedMB );
				case ByteSizeUnits.GB:
					return DataSource.GetString( StringId.LocalizedGB );
				case ByteSizeUnits.TB:
					return DataSource.GetString( StringId.LocalizedTB );
				// Any other value, such as an undefined numeric cast, throws instead of returning
				// a label.
				default:
					throw new ApplicationException( "Unsupported size unit " + source );
			}
		}
	}
}
