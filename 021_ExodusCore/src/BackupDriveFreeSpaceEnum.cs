namespace Exodus.Core
{
	/// <summary>
	/// Describes the state of the free space on a certain drive
	/// </summary>
	public enum BackupDriveFreeSpaceEnum
	{
		/// <summary>
		/// The check found enough free space
		/// </summary>
		Free = 0,

		/// <summary>
		/// The check found limited free space
		/// </summary>
		AlmostFull = 1,

		/// <summary>
		/// The check found no free space
		/// </summary>
		Full = 2
	}
}
