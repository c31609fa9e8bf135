/*
 * Acts only on the write side. When PHONE is the only bit left outside evidence card, SIM, SIM2
 * and MCD, it removes PHONE and sets TargetSupportsPhoneMmOnly. Once set, that flag stays true for
 * the life of the instance.
 */
using Exodus.Types;

namespace Exodus.Core.States.Select_Device.SelectMemory.Filters.Multimedia
{
    public class TargetPhoneSupportFilter : IMemoryFilter
    {
        public TargetPhoneSupportFilter(MemoryAccessMask sideMask)
        {
            _sideMask = sideMask;
        }

        public CopyMemoryMask Filter(CopyMemoryMask supportedMemory)
        {
            if (MemoryAccessMask.Write != _sideMask)
            {
                return supportedMemory;
            }

            // The excluded card and SIM bits are masked out before the comparison. For example,
            // PHONE|SIM reduces to PHONE and matches. PHONE|MM does not match and passes through
            // unchanged.
            bool isMediaPhoneOnly = (long)CopyMemoryMask.PHONE == ((long)supportedMemory & (long)(CopyMemoryMask.ALL & ~(CopyMemoryMask.EVIDENCECARD | CopyMemoryMask.SIM | CopyMemoryMask.SIM2 | CopyMemoryMask.MCD)));
            if (!isMediaPhoneOnly)
            {
                return supportedMemory;
            }

            CopyMemoryMask filteredMemory = supportedMemory & ~CopyMemoryMask.PHONE;

            TargetSupportsPhoneMmOnly = (true);

            return filteredMemory;
        }

        public bool TargetSupportsPhoneMmOnly { get; private set; }

        private readonly MemoryAccessMask _sideMask;
    }
}
