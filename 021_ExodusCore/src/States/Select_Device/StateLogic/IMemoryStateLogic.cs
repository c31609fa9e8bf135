/*
 * Declares the logic for the memory-selection step: preprocessing yields a CopyMemoryMask,
 * selected descriptors convert to a mask, a mask can be adjusted against a side setup, and the
 * final mask is passed in to finish the selection.
 */
using System.Collections.Generic;
using Exodus.Core.States.Select_Device.SelectMemory;
using Exodus.Types;

namespace Exodus.Core.States.Select_Device.StateLogic
{
    public interface IMemoryStateLogic
    {
        bool IsUFEDPC();
        CopyMemoryMask PreprocessMemoryTypes();
        void FinalizeMemorySelection(CopyMemoryMask memMask);
        CopyMemoryMask ToMemoryMask(IEnumerable<StateSelectMemory.CMemoryTypeDescriptor> selectedMemoryTypes);
        bool SkipStateByTransferType(TransferType transferType);
        CopyMemoryMask AssureMmPhoneSelected(TransferSideSetup sideSetup, CopyMemoryMask memMask);
    }
}
