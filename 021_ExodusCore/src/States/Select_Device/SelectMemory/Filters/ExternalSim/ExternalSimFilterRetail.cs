/*
 * Keeps the SIM bit only in one narrow case. The incoming mask must be exactly SIM, and the
 * model's first link must be of type SIM_Bypass. All other bits pass through unchanged.
 */
using Exodus.Types;

namespace Exodus.Core.States.Select_Device.SelectMemory.Filters.ExternalSim
{
    public class ExternalSimFilterRetail : IMemoryFilter
    {
        private readonly IPhoneModel _model;

        public ExternalSimFilterRetail(IPhoneModel model)
        {
            _model = model;
        }

        public CopyMemoryMask Filter(CopyMemoryMask supportedMemory)
        {

            CopyMemoryMask filteredMemory = supportedMemory;

            // Equality tests the whole mask, so with SIM|PHONE, isSim is false and SIM is cleared,
            // leaving PHONE.
            bool isSim = supportedMemory.Equals(CopyMemoryMask.SIM);
            if (!isSim) 
            {
                filteredMemory &= ~CopyMemoryMask.SIM;   
            }

            // Only the first link is checked, which assumes the model has at least one link.
            var isExternalSim = _model.Links[0].LinkType.Equals(LinkType.SIM_Bypass);
            if (!isExternalSim)
            {
                filteredMemory &= ~CopyMemoryMask.SIM;
            }

            return filteredMemory;
        }
    }
}
