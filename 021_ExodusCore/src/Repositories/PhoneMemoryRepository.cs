/*
 * Works out which memory areas a phone model offers for reading or writing and turns them into
 * localized descriptors for memory selection. GetMemorySupportedByPhone combines the model's
 * memory types whose access covers the requested side, then removes areas by fixed rules.
 * GetPhoneMemoryTypes calls it and keeps the configured available types that overlap the result.
 * Each GetMemorySupportedByPhone call resets OnlyPhoneMmTarget, so the property reflects the
 * latest call.
 */
using Exodus.Core.States;
using Exodus.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Exodus.Core.Repositories
{
    public class PhoneMemoryRepository : IPhoneMemoryRepository
    {
        private readonly IList<CopyMemoryMask> _availableMemoryTypes;
        private readonly Func<EMemoryContentMask> _getDisabledContentMask;
        private IList<StateSelectMemory.CMemoryTypeDescriptor> _selectedMemoryTypes;

        private readonly Func<CopyMemoryMask, string> _localizer;
        private readonly Func<CopyMemoryMask, string> _localizerWithReplacement;

        public PhoneMemoryRepository(IList<CopyMemoryMask> availableMemoryTypes, Func<EMemoryContentMask> getDisabledContentMask, Func<CopyMemoryMask, string> localizer, Func<CopyMemoryMask, string> localizerWithReplacement)
        {
            _availableMemoryTypes = availableMemoryTypes;
            _getDisabledContentMask = getDisabledContentMask;
            _localizer = localizer;
            _localizerWithReplacement = localizerWithReplacement;
        }

        public CopyMemoryMask GetMemorySupportedByPhone(IPhoneModel model, MemoryAccessMask sideMask)
        {
            OnlyPhoneMmTarget = false;
            // Keeps only fields whose Access includes every bit of sideMask and ORs their
            // CopyMemoryMask values together; an empty MemoryTypes list gives 0.
            CopyMemoryMask supportedMemory = model.MemoryTypes.Where(field => sideMask == (field.Access & sideMask)).
                Aggregate((CopyMemoryMask)0, (current, field) => current | field.CopyMemoryMask);
            // Media is removed only when all four low bits of the disabled-content mask are set;
            // if only three of them are set, media stays.
            if (15 == ((int)_getDisabledContentMask() & 15))
            {
                supportedMemory &= ~CopyMemoryMask.PhoneMediaAny;
            }

            // For writing, when the block bits equal exactly PhoneMediaCard, the card is removed
            // and OnlyPhoneMmTarget records that it was the only target.
            if ((MemoryAccessMask.Write == sideMask) && (((int)supportedMemory & (int)CopyMemoryMask.BlockMasks) == (int)CopyMemoryMask.PhoneMediaCard))
            {
                supportedMemory &= ~CopyMemoryMask.PhoneMediaCard;
                OnlyPhoneMmTarget = true;
            }

            // PhoneApplications is kept only when it is the sole supported bit and the model's
            // first link is Mmi; reaching this branch reads Links[0], so the model needs at least
            // one link.
            if (supportedMemory == CopyMemoryMask.PhoneApplications)
            {
                if (model.Links[0].LinkType != LinkType.Mmi)
                {
                    supportedMemory &= ~CopyMemoryMask.PhoneApplications;
                }
            }
            else
            {
                supportedMemory &= ~CopyMemoryMask.PhoneApplications;
            }
            return supportedMemory;
        }

        public IList<StateSelectMemory.CMemoryTypeDescriptor> GetPhoneMemoryTypes(IPhoneModel model, MemoryAccessMask sideMask)
        {
            var items = new List<StateSelectMemory.CMemoryTypeDescriptor>();
            CopyMemoryMask memories = GetMemorySupportedByPhone(model, sideMask);
            _selectedMemoryTypes = new List<StateSelectMemory.CMemoryTypeDescriptor>();
            // firstName is true when memories has no bits above the low four, and then every
            // descriptor uses the replacement localizer.
            bool firstName = ((int)memories & 0xFFFFFFF0) == 0;
            foreach (var memMask in _availableMemoryTypes.Where(memMask => (memMask & memories) != 0))
            {
                Func<CopyMemoryMask, string> localizer = firstName ? _localizerWithReplacement : _localizer;
                var memDesc = new StateSelectMemory.CMemoryTypeDescriptor(localizer(memMask), memMask);
                items.Add(memDesc);
                // Only the first matching descriptor goes into _selectedMemoryTypes, which every
                // call replaces with a new list.
                if (_selectedMemoryTypes.Count == 0)
                {
                    _selectedMemoryTypes.Add(memDesc);
                }
            }
            return items;
        }

        public bool OnlyPhoneMmTarget { get; private set; }

        public IEnumerable<CopyMemoryMask> AvailableMemoryTypes { get { return _availableMemoryTypes; } }
    }
}
