/*
 * UFED memory selection that keeps the base flow and only supplies UfedMemoryStateLogic, which
 * every logic object the base creates then uses.
 */
using Exodus.Core.States.Select_Device.StateLogic;
using Exodus.Core.States.Ufed.StateSupporters;
using Exodus.Types;

namespace Exodus.Core.States.Ufed
{
    public class StateSelectMemory : Core.States.StateSelectMemory
    {
        public StateSelectMemory(StateSelectMemoryCreationData creationData, Side side) : base(creationData, side) { }
        protected override MemoryStateLogic CreateLogic()
        {
            return new UfedMemoryStateLogic(_creationData.GetDisabledContentMask, _side, _creationData.Context);
        }
    }
}
