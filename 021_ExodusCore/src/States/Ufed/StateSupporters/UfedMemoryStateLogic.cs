/*
 * Adds UFED-specific behaviour to the shared memory-selection logic. Model initialization never
 * skips the memory state, other transfer types use the base rule, and external SIM filtering uses
 * the UFED filter for the given model.
 */
namespace Exodus.Core.States.Ufed.StateSupporters
{
    using System;
    using Exodus.Core.States.Select_Device.SelectMemory.Filters;
    using Exodus.Core.States.Select_Device.StateLogic;
    using Exodus.Types;
    using log4net;
    using Exodus.Core.States.Select_Device.SelectMemory.Filters.ExternalSim;

    /// <summary>
    ///  This class extends the memory-state-logic with the specific UFED behavior
    /// </summary>
    internal class UfedMemoryStateLogic : MemoryStateLogic, IUfedMemoryStateLogic
    {
        public UfedMemoryStateLogic(Func<EMemoryContentMask> getDisabledContentMask, Side side, IContext context) : base(getDisabledContentMask, side, context)
        {
        }

        public override bool SkipStateByTransferType(TransferType transferType)
        {
            // Model initialization keeps the memory state whatever the base rule would decide for
            // it.
            if (transferType == TransferType.ModelInitialization )
            {
                return false;
            }
            return base.SkipStateByTransferType(transferType);
        }

        /// <summary>
        /// Replaces the base external SIM filter with the UFED variant for this model.
        /// </summary>
        protected override IMemoryFilter GetExternalSimFilter(IPhoneModel model)
        {
            return new ExternalSimFilterUfed(model);
        }
    }
}
