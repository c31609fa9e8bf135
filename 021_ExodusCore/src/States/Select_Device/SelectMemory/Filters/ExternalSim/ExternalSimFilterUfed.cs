/*
 * Clears the SIM bit unless the model's "IsSIM" integer is present and nonzero, and leaves every
 * other bit untouched.
 */
using Exodus.Types;

namespace Exodus.Core.States.Select_Device.SelectMemory.Filters.ExternalSim
{
    public class ExternalSimFilterUfed : IMemoryFilter
    {
        private readonly IPhoneModel _model;

        public  ExternalSimFilterUfed(IPhoneModel model) 
        {
            _model = model;
        }
        public CopyMemoryMask Filter(CopyMemoryMask supportedMemory)
        {
            int? isSim = _model.GetInt("IsSIM");
            // A missing value (null) counts the same as 0, so SIM is removed.
            if (isSim == null || isSim == 0)
            {
                supportedMemory &= ~CopyMemoryMask.SIM;
            }

            return supportedMemory;
        }
    }
}
