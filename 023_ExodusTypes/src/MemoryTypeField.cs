using System;

namespace Exodus.Types
{
	/// <summary>
	/// Contains parsed data about memory types
	/// </summary>
	public class MemoryTypeField
	{
		/// <summary>
		/// Creates a <see cref="MemoryTypeField"/> from its string representation
		/// </summary>
		/// <param name="str">Memory type string in the format CSA, where
		/// C is either 'P' (Phone) or 'M' (Multimedia)
		/// S is either 'P' (Phone), 'C' (Sd/memory card), 'D' (External disk), 'S' (Internal SIM), 'E' (External SIM), 'M' (Memory card) or 'H' (Hard drive)
		/// A is either 'R' (Read) or 'W' (Write), missing value mean both 'R' and 'W' access</param>
		public static MemoryTypeField Parse( string str )
		{
			if( str.Length != 2 && str.Length != 3 )
				throw new FormatException( "Memory type string must consist of 2 or 3 characters." );

			MemoryContentType contentType = MemoryContentType.Phone;
			MemoryStorageType storageType = MemoryStorageType.Phone;
			MemoryAccessMask access = MemoryAccessMask.Read | MemoryAccessMask.Write;

			switch( str[0] )
			{
				case 'P':
					contentType = MemoryContentType.Phone;
					break;

				case 'M':
					contentType = MemoryContentType.Multimedia;
					break;

				default:
					throw new FormatException( string.Format( "Unknown content type {0} in memory type {1}.", str[0], str ) );
			}

			switch( str[1] )
			{
				case 'P':
					storageType = MemoryStorageType.Phone;
					break;
				case 'S':
					storageType = MemoryStorageType.InternalSim;
					break;
				case 'E':
					storageType = MemoryStorageType.ExternalSim;
					break;
				case 'C':
					storageType = MemoryStorageType.SdCard;
					break;
				case 'D':
					storageType = MemoryStorageType.UsbFlashDrive;
					break;
				case 'M':
					storageType = MemoryStorageType.MemoryCard;
					break;
				case 'H':
					storageType = MemoryStorageType.HardDrive;
					break;
				default:
					throw new FormatException( string.Format( "Unknown storage type {0} in memory type {1}.", str[1], str ) );
			}

			if( str.Length == 3 )
			{
				switch( str[2] )
				{
					case 'R':
						access = MemoryAccessMask.Read;
						break;

					case 'W':
						access = MemoryAccessMask.Write;
						break;

					default:
						throw new FormatException( string.Format( "Unknown access type {0} in memory type {1}.", str[2], str ) );
				}
			}

			return new MemoryTypeField( contentType, storageType, access );
		}

		public MemoryTypeField( MemoryContentType content, MemoryStorageType storage, MemoryAccessMask access )
		{
			Content = content;
			Storage = storage;
			Access = access;
		}

		public MemoryTypeField( MemoryContentType content, MemoryStorageType storage )
		{
			Content = content;
			Storage = storage;
			Access = MemoryAccessMask.Read | MemoryAccessMask.Write;
		}

		/// <summary>
		/// Gets the memory content type
		/// </summary>
		public MemoryContentType Content
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the memory storage type
		/// </summary>
		public MemoryStorageType Storage
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the memory access type
		/// </summary>
		public MemoryAccessMask Access
		{
			get;
			private set;
		}

		/// <summary>
		/// Returns a memory type mask corresponding to <see cref="MemoryContentType"/> and <see cref="MemoryStorageType"/> values
		/// </summary>
		public CopyMemoryMask CopyMemoryMask
		{
			get
			{
				switch( Content )
				{
					case MemoryContentType.Phone:
						switch( Storage )
						{
							case MemoryStorageType.Phone:
								return CopyMemoryMask.mtPhoneMask;
							case MemoryStorageType.InternalSim:
								return CopyMemoryMask.mtSimMask;
							case MemoryStorageType.ExternalSim:
								return CopyMemoryMask.mtExternalSimMask;
						}
						break;

					case MemoryContentType.Multimedia:
						switch( Storage )
						{
							case MemoryStorageType.Phone:
								return CopyMemoryMask.mtPhoneMMMask;
							case MemoryStorageType.MemoryCard:
								return CopyMemoryMask.mtMemoryCardMask;
							case MemoryStorageType.HardDrive:
								return CopyMemoryMask.mtHardDiskMask;
							case MemoryStorageType.SdCard:
								return CopyMemoryMask.mtSDCard;
							case MemoryStorageType.UsbFlashDrive:
								return CopyMemoryMask.mtDiskOnKey;
						}
						break;
				}

				return CopyMemoryMask.mtNoMask;
			}
		}

		public override string ToString()
		{
			return string.Format( Strings.MemoryTypes_ToStringFormat, Content, Storage, Access );
		}

	}
}
