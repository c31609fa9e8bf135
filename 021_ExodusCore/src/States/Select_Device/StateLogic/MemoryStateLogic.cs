/*
 * Computes which memory types one side of a transfer can offer, and later stores the chosen
 * selection on that side. PreprocessMemoryTypes ORs the model's memory types that allow the side's
 * access, Read for the source and Write otherwise. It then applies the configuration, target-phone
 * and external-SIM filters in that order and keeps the target-phone flag. FinalizeMemorySelection
 * uses that flag to force PHONE into the selection. PreprocessMemoryTypes must therefore run first
 * on the same instance, or the flag stays false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Exodus.Core.States.Select_Device.SelectMemory.Filters;
using Exodus.Core.States.Select_Device.SelectMemory.Filters.ExternalSim;
using Exodus.Core.States.Select_Device.SelectMemory.Filters.Multimedia;
using Exodus.Types;

namespace Exodus.Core.States.Select_Device.StateLogic
{
    public class MemoryStateLogic: IMemoryStateLogic
    {
        private readonly Side _side;
        private readonly IContext _context;
        /// <summary>
        /// Passed to ConfigurationFilter, which calls it on each filtering, so it always sees the
        /// current disabled-content configuration.
        /// </summary>
        protected readonly Func<EMemoryContentMask> GetDisabledContentMask;
        /// <summary>
        /// Set only by PreprocessMemoryTypes from TargetPhoneSupportFilter; false until that method
        /// runs.
        /// </summary>
        private bool _onlyPhoneMmTarget;

        /// <summary>
        /// Fixed list of eight single memory-type bits, shared by all instances.
        /// </summary>
        public static readonly IEnumerable<CopyMemoryMask> AvailableMemoryTypes = new CopyMemoryMask[]
                                                              {
                                                                  CopyMemoryMask.EVIDENCECARD,
                                                                  CopyMemoryMask.SIM2,
                                                                  CopyMemoryMask.SIM,
                                                                  CopyMemoryMask.MCD,
                                                                  CopyMemoryMask.MCU,
                                                                  CopyMemoryMask.PHONE,
                                                                  CopyMemoryMask.MM,
                                                                  CopyMemoryMask.Efi
                                                              };

        public MemoryStateLogic(Func<EMemoryContentMask> getDisabledContentMask, Side side, IContext context)
        {
            GetDisabledContentMask = getDisabledContentMask;
            _side = side;
            _context = context;
        }

        /// <summary>
        /// Returns the configuration, target-phone and retail external-SIM filters in that order;
        /// derived classes may override it.
        /// </summary>
        protected virtual IEnumerable<IMemoryFilter> GetMemoryFilters(IPhoneModel model, MemoryAccessMask sideMask)
        {
            var configFilter = new ConfigurationFilter(GetDisabledContentMask);
            var targetPhoneFilter = new TargetPhoneSupportFilter(sideMask);
            var externalSimFilter = new ExternalSimFilterRetail(model);

            return new List<IMemoryFilter>{configFilter, targetPhoneFilter, externalSimFilter};
        }


        public CopyMemoryMask PreprocessMemoryTypes()
        {
            IPhoneModel model = _context.TransferSetup.GetSide(_side).Model;

            // Without a model for this side there is nothing to filter, so the method throws
            // instead of returning an empty mask.
            if (model == null)
            {
                throw new ArgumentNullException("Select memory types: phone model not found");
            }

            // Any side other than Source is treated as a write target.
            MemoryAccessMask sideMask = _side == Side.Source ? MemoryAccessMask.Read : MemoryAccessMask.Write;

            // A memory type counts only if its Access holds every bit of sideMask. For example,
            // Read|Write passes for a Write side. The seed is 0, so a model with no matching types
            // yields an empty mask.
            CopyMemoryMask backupPossibleMemory =

                    (from field in model.MemoryTypes
                     where sideMask == (field.Access & sideMask)
                     select field).Aggregate((CopyMemoryMask) 0,
                                             (current, field) => current | field.CopyMemoryMask
                    );
            var configFilter = new ConfigurationFilter(GetDisabledContentMask);
            var targetPhoneFilter = new TargetPhoneSupportFilter(sideMask);
            // Virtual hook; the default is the retail SIM filter, and derived classes may
            // substitute another.
            IMemoryFilter  externalsimFilter = GetExternalSimFilter(model);
            
            // Order matters. The target-phone filter sees the mask after configuration filtering,
            // so if configuration already removed PHONE, the phone-only case cannot match and the
            // flag stays false.
            backupPossibleMemory = configFilter.Filter(backupPossibleMemory);
            backupPossibleMemory = targetPhoneFilter.Filter(backupPossibleMemory);
            backupPossibleMemory = externalsimFilter.Filter(backupPossibleMemory);
            
            _onlyPhoneMmTarget = targetPhoneFilter.TargetSupportsPhoneMmOnly;
            
            return backupPossibleMemory;
        }

        public CopyMemoryMask ToMemoryMask(IEnumerable<StateSelectMemory.CMemoryTypeDescriptor> selectedMemoryTypes)
        {
            // ORs each descriptor's mask together; an empty selection gives 0.
            return selectedMemoryTypes.Aggregate((CopyMemoryMask)0, (current, memDesc) => current | memDesc.MemoryMask);
        }

        public void FinalizeMemorySelection(CopyMemoryMask memMask)
        {
            TransferSideSetup sideSetup = _context.TransferSetup.GetSide(_side);

            // PHONE may be added here even though the user did not pick it, before the mask is
            // written to the side setup.
            memMask = AssureMmPhoneSelected(sideSetup, memMask);

            sideSetup.Memory = memMask;

        }

        public CopyMemoryMask AssureMmPhoneSelected(TransferSideSetup sideSetup, CopyMemoryMask memMask)
        {
            // PHONE is added when the model has no multimedia memory types, or when the
            // target-phone filter removed PHONE earlier. This restores PHONE in the final
            // selection although it was not offered.
            if ((!sideSetup.Model.HasMultimediaMemoryTypes) || _onlyPhoneMmTarget)
            {
                memMask |= CopyMemoryMask.PHONE;
            };

            return memMask;
        }

        /// <summary>
        /// Depends only on the static hardware descriptor, not on the side or the context.
        /// </summary>
        public bool IsUFEDPC()
        {
            return HardwareDescriptor.IsOneshot || HardwareDescriptor.HardwareType == HardwareType.UFED_PC;
        }

        /// <summary>
        /// Returns false (do not skip) only for Backup, Extraction, PhoneToPhone and SimExtraction;
        /// every other transfer type skips the state.
        /// </summary>
        public virtual bool SkipStateByTransferType(TransferType transferType)
        {
            if (TransferType.Backup == transferType || TransferType.Extraction == transferType
                || TransferType.PhoneToPhone == transferType || TransferType.SimExtraction == transferType)
            {
                return false;
            }
            return true;

        }


        /// <summary>
        /// Default external-SIM filter; overriding this changes the third filter applied by
        /// PreprocessMemoryTypes.
        /// </summary>
        protected virtual IMemoryFilter GetExternalSimFilter(IPhoneModel model)
        {
            return new ExternalSimFilterRetail(model);
        }
    }
}
