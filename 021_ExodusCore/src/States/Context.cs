/*
 * Holds the changing state of one transfer session: the settings, a TransferSetup rebuilt by
 * Reset, the selected transfer type, and a memory-link mapping controller bound to the current
 * setup. Back-press and last-trigger values come from callbacks given at construction, so each
 * read reflects the caller's state at that moment. Model-selection methods write into
 * TransferSetup.Source. Counterpart lookups search the family's unfiltered containers for a
 * default model that shares a GUID but has the other extraction type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Exodus.Configuration;
using Exodus.Core.Helpers;
using Exodus.Core.Properties;
using Exodus.Types;

namespace Exodus.Core.States
{
    public class Context : IContext
    {
        public event EventHandler PostReset;

        /// <summary>Gets and sets the type of the transfer type selection.</summary>
        /// <value>The type of the transfer type selection.</value>
        public TransferTypeSelection TransferTypeSelection
        {
            get;
            set;
        }

        /// <summary>Gets the transfer setup.</summary>
        /// <value>The transfer setup.</value>
        public TransferSetup TransferSetup
        {
            get;
            private set;
        }

        /// <summary>Gets the settings.</summary>
        /// <value>The settings.</value>
        public Settings Settings
        {
            get;
            private set;
        }
        public IDeviceIdProvider DeviceIdProvider
        {
            get;
            set;
        }

        /// <summary>
        /// Calls the constructor's delegate on every read, so the value is never cached.
        /// </summary>
        public bool BackPressed => _backPressed();

        private readonly Func<bool> _backPressed;

        private readonly Func<TriggerTypes> _lastFireType;

        public TriggerTypes LastFireType => _lastFireType();

        /// <summary>
        /// Reset runs here, so TransferSetup and the controller exist before any caller uses them;
        /// PostReset has no subscribers yet, so construction raises nothing.
        /// </summary>
        public Context(Settings settings, Func<bool> backPressed, Func<TriggerTypes> lastFireType)
        {
            this.Settings = settings;

            _backPressed = backPressed;
            _lastFireType = lastFireType;

            Reset();
        }

        /// <summary>Resets this instance.</summary>
        public void Reset()
        {
            // A new TransferSetup replaces the old one each time, with versions, BIOS date and
            // hardware type read again at reset time.
            TransferSetup = new TransferSetup()
            {
                ApplicationSettings = Configuration.ApplicationSettingsBuilder.Create(),
                UmeVersionSettings = new UmeVersionSettings()
                {
                    FullImageVersion = StateInitialize.ImageVersion, 
                    TinyImageVersion = Zalvetor.Exodus.Utilities.RegistrySettings.TinyImageVersion,
                    SoftwareVersion = Connector.GenesisIni.SoftwareVersion
                },
                mBiosDate = StateInitialize.GetBiosDate(),
                ApplicationType = this.Settings.ApplicationType,
                HardwareType = HardwareDescriptor.HardwareType
            };

            // Rebuilt after the new setup so the controller refers to the current TransferSetup
            // rather than the discarded one.
            ContentMemoryLinkMappingController = new ControllerMemoryLinkMapping.ContentMemoryLinkMappingController(TransferSetup);
            
            TransferTypeSelection = null;
            // Raised last, after the setup, the controller and the selection have all been reset.
            PostReset?.Invoke(this, new EventArgs());
        }

        /// <summary>Gets the model set by SetCurrentModel.</summary>
        /// <returns>The model.</returns>
        public IPhoneModel GetCurrentModel()
        {
            return TransferSetup.Source.Model;
        }

        public IPhoneModel FindPhysicalCounterpart(IPhoneModel logicalModel)
        {
            // A failed assertion is reported through the Trace listeners; the search still runs.
            System.Diagnostics.Trace.Assert(logicalModel.ExtractionType == PhoneExtractionType.Logical);
            return FindCounterpart(logicalModel, PhoneExtractionType.Physical);
        }

        public IPhoneModel FindLogicalCounterpart(IPhoneModel physicalModel)
        {
            System.Diagnostics.Trace.Assert(physicalModel.ExtractionType == PhoneExtractionType.Physical);
            return FindCounterpart(physicalModel, PhoneExtractionType.Logical);
        }

        /// <summary>
        /// Returns the default model of the first qualifying container, in enumeration order, or
        /// null if none qualifies.
        /// </summary>
        private IPhoneModel FindCounterpart(IPhoneModel phone, PhoneExtractionType required_extraction_type)
        {
            var modelsContainers = NewFlowModel.PhonesProvider.GetUnfilteredModelsContainer(phone.Family);
            foreach (var modelContainer in modelsContainers)
            {
                if (IsProperCounterpart(phone, modelContainer.DefaultModel, required_extraction_type))
                {
                    return modelContainer.DefaultModel;
                }
            }
            return null;
        }

        /// <summary>
        /// True when the candidate shares at least one Guid value with the phone, is not the same
        /// object, and has the required extraction type. For example, phone GUIDs {A,B} and a
        /// Physical candidate with {B} give true for required Physical. Matching compares the Guid
        /// values, not the GuidData objects.
        /// </summary>
        private bool IsProperCounterpart(IPhoneModel phone, IPhoneModel candidate, PhoneExtractionType required_extraction_type)
        {
            foreach (var guid in phone.Guids)
            {
                HashSet<GuidData> guids = new HashSet<GuidData>(candidate.Guids);
                if (guids.Select(g => g.Guid).Contains(guid.Guid) &&
                    !ReferenceEquals(phone, candidate) &&
                    candidate.ExtractionType == required_extraction_type)
                {
                    return true;
                }
            }
            return false;
        }

        public void SetCurrentModelsContainer(IPhoneModelsContainer modelsContainer)
        {
            TransferSideSetup sourceSetup = TransferSetup.Source;

            // With a single model, the container is set to null and that model is used; otherwise
            // the container is kept and its DefaultModel is selected. Family is filled in only if
            // it is still unset.
            if (modelsContainer.PhoneModels.Count == 1)
            {
                //MemoryLinkSelection - we mark the container to null in case the model has only one linking process.
                sourceSetup.ModelsContainer = null;
                sourceSetup.Model = modelsContainer.PhoneModels[0];
            }
            else
            {
                sourceSetup.ModelsContainer = modelsContainer;
                sourceSetup.Model = modelsContainer.DefaultModel;
            }

            if (sourceSetup.Family == null)
                sourceSetup.Family = sourceSetup.Model.Family;
        }

        public void SetCurrentModel(IPhoneModel model)
        {
            TransferSideSetup sourceSetup = TransferSetup.Source;

            sourceSetup.Family = model.Family;

            // A container that is already set is kept; after a single-model selection it is null,
            // so the model's own container is used here.
            if (sourceSetup.ModelsContainer == null)
                sourceSetup.ModelsContainer = model.ModelContainer;

            sourceSetup.Model = model;

            sourceSetup.Region = GenesisSettings.Region;

            sourceSetup.Link = model.DefaultLink;

            // Copies the setup's transfer type and the default link type onto the model.
            model.SelectedTransferType = TransferSetup.TransferType;
            model.SelectedLink = model.DefaultLink.LinkType;
        }

        public ControllerMemoryLinkMapping.IContentMemoryLinkMappingController ContentMemoryLinkMappingController { get; private set; }
    }
}
