/*
 * Decides which memory areas of the phone on one side are copied, either automatically or through
 * the UI. On entry it builds a fresh logic object and lists the memory types the phone offers
 * through GetPhoneMemoryTypes. It skips the UI when the transfer type, predefined parameters, a
 * single option, no option or retail mode settles the choice. Otherwise it keeps the list for the
 * UI, which reads it and answers with SetSelectionResults. Most paths pass the settled mask to
 * FinalizeMemorySelection before firing; the SIM file-system path writes the side's memory field
 * directly, and the transfer-type skip sets nothing.
 */
using Exodus.Core.States.Select_Device.StateLogic;
using Exodus.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Exodus.Core.States
{
    public class StateSelectMemory : StateWithUi
    {
        public static readonly Trigger MemoryTypeSelected = new Trigger("StateSelectMemory.MemoryTypeSelected");

        private readonly PredefinedParams _predefinedParams;
        private readonly Func<CopyMemoryMask, string> _localizer;
        private readonly Func<CopyMemoryMask, string> _localizerWithReplacement;
        protected readonly Side _side;
        private IList<CMemoryTypeDescriptor> _memoryTypesSupportedByPhone;
        private IList<CMemoryTypeDescriptor> _selectedMemoryTypes;
        protected readonly IContext _context;
        protected StateSelectMemoryCreationData _creationData;
        /// <summary>
        /// Replaced on every entry; UpdateMapperWithMemoryLogic creates one only when none exists
        /// yet.
        /// </summary>
        private IMemoryStateLogic _stateLogic;

        public StateSelectMemory(StateSelectMemoryCreationData creationData, Side side) : base(creationData)
        {
            _creationData = creationData;
            _context = creationData.Context;
            _predefinedParams = creationData.PredefinedParams;
            _localizer = creationData.Localizer;
            _localizerWithReplacement = creationData.LocalizerWithReplacement;

            _side = side;
        }

        #region State Members

        protected virtual MemoryStateLogic CreateLogic()
        {
            return new MemoryStateLogic(_creationData.GetDisabledContentMask, _side, _creationData.Context);
        }

        public void UpdateMapperWithMemoryLogic()
        {
            if (_stateLogic == null)
                _stateLogic = CreateLogic();

            _context.ContentMemoryLinkMappingController.Setter[_side].memoryLogic = _stateLogic;
        }

        public override void OnStateEntry()
        {
            base.OnStateEntry();

            _stateLogic = CreateLogic();

            // Auto detection is stopped for UFED PC while memory is chosen; OnStateExit restarts
            // it only when the state is left through Back.
            if (_stateLogic.IsUFEDPC())
                AutoDetect.Stop();

            if (_context.TransferSetup.TransferType == TransferType.FS_SIM)
            {
                // The side's memory is reset before SIM_File_System is added, so it stays
                // UNALLOCATED when the phone lacks that type.
                _context.TransferSetup.GetSide(_side).Memory = CopyMemoryMask.UNALLOCATED;
                var mask = _stateLogic.ToMemoryMask(GetPhoneMemoryTypes());
                if ((mask & CopyMemoryMask.SIM_File_System) > 0)
                {
                    var setup = _context.TransferSetup.GetSide(_side);
                    setup.Memory = setup.Memory | CopyMemoryMask.SIM_File_System;
                }

                SetNotRequiresUiAndFire(MemoryTypeSelected);
                return;
            }

            if (_stateLogic.SkipStateByTransferType(_context.TransferSetup.TransferType))
            {
                SetNotRequiresUiAndFire(MemoryTypeSelected);
                return;
            }

            var phoneMemoryTypes = GetPhoneMemoryTypes();

            // A zero mask means nothing was settled: with predefined parameters the logic may
            // still return zero, and with two or more types no default is taken.
            var memoryMask = default(CopyMemoryMask);
            if (_predefinedParams.AreUsed)
                memoryMask = _stateLogic.ToMemoryMask(phoneMemoryTypes);
            else if (phoneMemoryTypes.Count == 1)
                memoryMask = phoneMemoryTypes[0].MemoryMask;

            // With no memory types, the selection is finalized with a zero mask instead of showing
            // an empty list.
            if (memoryMask != 0 || phoneMemoryTypes.Count == 0)
            {
                // memory type supplied by default from device preference (none supplied from UFED Capabilities)
                _stateLogic.FinalizeMemorySelection(memoryMask);
                SetNotRequiresUiAndFire(MemoryTypeSelected);
                return;
            }

            if (_side == Side.Source && _context.ContentMemoryLinkMappingController.IsRetailTB)
            {
                // The retail source side takes every offered type, so types with masks A and B
                // finalize as A | B.
                var mask = phoneMemoryTypes.Aggregate(default(CopyMemoryMask), (sum, current) => sum | current.MemoryMask);
                _stateLogic.FinalizeMemorySelection(mask);
                SetNotRequiresUiAndFire(MemoryTypeSelected);
                return;
            }

            // Only here does the list reach the UI; on the automatic paths the field keeps its
            // earlier value.
            _memoryTypesSupportedByPhone = phoneMemoryTypes;
        }

        public override void OnStateExit()
        {
            if (Context.BackPressed)
            {
                if (_stateLogic.IsUFEDPC())
                    AutoDetect.Start();
            }
            base.OnStateExit();
        }

        /// <summary>
        /// Builds the menu list of every type in MemoryStateLogic.AvailableMemoryTypes that the
        /// preprocessed mask contains, in that order, and rebuilds the default selection as a side
        /// effect. The default is the first listed type, plus the first partition type (user data,
        /// user system data or Android data area) when the first type is not one. For example, a
        /// non-partition type X listed before FS_UserDataPartition gives the selection [X,
        /// FS_UserDataPartition].
        /// </summary>
        private IList<CMemoryTypeDescriptor> GetPhoneMemoryTypes()
        {
            var items = new List<CMemoryTypeDescriptor>();

            var memories = _stateLogic.PreprocessMemoryTypes();

            _selectedMemoryTypes = new List<CMemoryTypeDescriptor>();
            bool firstName = false;
            bool addFlag = true;
            bool isNotFs = true;

            // When the mask has no bits above the lowest four, names come from the replacement
            // localizer and the extra partition type is never added.
            if (((int)memories & 0xFFFFFFF0) == 0)
            {
                firstName = true;
                isNotFs = false;
            }
            foreach (var memMask in MemoryStateLogic.AvailableMemoryTypes)
            {
                if ((memMask & memories) != 0)
                {
                    Func<CopyMemoryMask, string> localizer = firstName ? _localizerWithReplacement : _localizer;
                    string memoryName = localizer(memMask);

                    var memDesc = new CMemoryTypeDescriptor(memoryName, memMask);
                    items.Add(memDesc);

                    if (addFlag)
                    {
                        addFlag = false;
                        _selectedMemoryTypes.Add(memDesc);

                        // If the first type is itself a partition type, the flag is cleared here
                        // so the check below does not add it a second time.
                        if (isNotFs && (memMask & (CopyMemoryMask.FS_UserDataPartition | CopyMemoryMask.FS_UserSystemDataPartition | CopyMemoryMask.FS_AndroidDataArea)) != 0)
                            isNotFs = false;
                    }

                    if (isNotFs && (memMask & (CopyMemoryMask.FS_UserDataPartition | CopyMemoryMask.FS_UserSystemDataPartition | CopyMemoryMask.FS_AndroidDataArea)) != 0)
                    {
                        isNotFs = false;
                        _selectedMemoryTypes.Add(memDesc);
                    }
                }
            }

            return items;
        }

        public IList<CMemoryTypeDescriptor> GetSupportedMemoryTypes()
        {
            return _memoryTypesSupportedByPhone;
        }

        public IList<CMemoryTypeDescriptor> GetSelectedMemoryTypes()
        {
            return _selectedMemoryTypes;
        }

        public void SetSelectionResults(ICollection<CMemoryTypeDescriptor> selectedList)
        {
            // Needs the list that GetPhoneMemoryTypes creates, which OnStateEntry builds on every
            // path that reaches the UI.
            _selectedMemoryTypes.Clear();
            foreach (var memDesc in selectedList)
            {
                _selectedMemoryTypes.Add(memDesc);
            }

            CopyMemoryMask mask = _stateLogic.ToMemoryMask(selectedList);
            _stateLogic.FinalizeMemorySelection(mask);

            Fire(MemoryTypeSelected);
        }
        #endregion

        /// <summary>
        /// Carries what this state needs beyond the base data: the disabled content mask source
        /// passed to the logic, and the two localizers used by GetPhoneMemoryTypes.
        /// </summary>
        public class StateSelectMemoryCreationData : StateConstructionData
        {
            public readonly PredefinedParams PredefinedParams;
            public readonly Func<EMemoryContentMask> GetDisabledContentMask;
            public readonly Func<CopyMemoryMask, string> Localizer;
            public readonly Func<CopyMemoryMask, string> LocalizerWithReplacement;
            public readonly Side Side;

            public StateSelectMemoryCreationData(StateConstructionData creationData, PredefinedParams predefinedParams,
                Func<EMemoryContentMask> getDisabledContentMask, Func<CopyMemoryMask, string> localizer, Func<CopyMemoryMask, string> localizerWithReplacement, Side side)
                : base(creationData)
            {
                PredefinedParams = predefinedParams;
                GetDisabledContentMask = getDisabledContentMask;
                Localizer = localizer;
                LocalizerWithReplacement = localizerWithReplacement;
                Side = side;
            }
        }

        /// <summary>
        /// Pairs a menu label with a memory mask; ToString gives the label, and the integer ID and
        /// key are both the mask value, so descriptors with the same mask share an ID.
        /// </summary>
        public class CMemoryTypeDescriptor : IIdable
        {
            #region Data Members

            private string m_string4Menu;
            private CopyMemoryMask m_memoryMask;

            #endregion Data Members

            #region Constructors

            public CMemoryTypeDescriptor(string name, CopyMemoryMask memMask)
            {
                m_string4Menu = name;
                m_memoryMask = memMask;
            }
            #endregion

            public override string ToString()
            {
                return this.m_string4Menu;
            }

            #region IIdable

            public int GetIntID()
            {
                return (int)this.m_memoryMask;
            }

            public int GetIntKey()
            {
                return GetIntID();
            }
            #endregion

            #region Properties

            /// <summary>
            /// Write-only: the label can be replaced, but it is read back only through ToString.
            /// </summary>
            public string String4Menu
            {
                set { this.m_string4Menu = value; }
            }

            public CopyMemoryMask MemoryMask
            {
                get
                {
                    return m_memoryMask;
                }
                set
                {
                    m_memoryMask = value;
                }
            }
            #endregion
        }
    }
}
