/*
 * Removes the multimedia-related memory bits when configuration disables user multimedia content.
 * The delegate is evaluated on each Filter call, so the current setting is used rather than the
 * one at construction.
 */
using System;
using Exodus.Types;

namespace Exodus.Core.States.Select_Device.SelectMemory.Filters.Multimedia
{
    public class ConfigurationFilter : IMemoryFilter
    {
        private readonly Func<EMemoryContentMask> _getDisabledContentMask;

        public ConfigurationFilter(Func<EMemoryContentMask> getDisabledContentMask)
        {
            _getDisabledContentMask = getDisabledContentMask;
        }

        public CopyMemoryMask Filter(CopyMemoryMask supportedMemory)
        {
            var filteredMemory = supportedMemory;

            // The test passes only when every bit of UserMultimedia is set in the disabled mask.
            // In that case the MM, PHONE and Efi bits are all cleared together, and the remaining
            // bits are returned unchanged.
            if ((int)EMemoryContentMask.UserMultimedia == ((int)EMemoryContentMask.UserMultimedia & (int)_getDisabledContentMask()))
            {
                filteredMemory &= ~(CopyMemoryMask.MM | CopyMemoryMask.PHONE | CopyMemoryMask.Efi);
            }

            return filteredMemory;
        }
    }
}
