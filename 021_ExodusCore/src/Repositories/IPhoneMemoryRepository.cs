using System.Collections.Generic;

using Exodus.Core.States;
using Exodus.Types;


namespace Exodus.Core.Repositories {
	public interface IPhoneMemoryRepository
	{
	    /// <summary>
        /// Gets if source side contains only phone MM settings.<br />
        /// Use this after TransferSetup has been populated.<br />
        /// </summary>
        /// <returns>true if source contains phone project only</returns>
        bool OnlyPhoneMmTarget { get; }

		/// <summary>
		/// Gets the phone memory types.<br />
		/// </summary>
		/// <param name="model">The model.</param>
		/// <param name="sideMask">Defines the side to perform the action on</param>
		/// <returns>List of memory types names</returns>
        IList<StateSelectMemory.CMemoryTypeDescriptor> GetPhoneMemoryTypes(IPhoneModel model, MemoryAccessMask sideMask);
	}
}
