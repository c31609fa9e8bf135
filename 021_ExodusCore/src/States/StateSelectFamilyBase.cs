namespace Exodus.Core.States
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using Exodus.Core.Helpers;
    using Exodus.Core.NewFlowModel;
    using Exodus.Core.PortIndication;
    using Exodus.Core.Properties;
    using Exodus.Core.Reporting;
    using Exodus.Core.TaskUtils;
    using Exodus.Types;
    using Zalvetor.Exodus.Devices;

    /// <summary>
    /// Base class for all implementations of select family UI.
    /// </summary>
    public abstract class StateSelectFamilyBase : SelectDeviceSubstateBase
    {
        #region Constants
        /// <summary>
        /// Name of SIM reader family. This constant is used for devision between flashing via Serial and via SIM-reader.
        /// </summary>
        public const string SIM_READER_FAMILY_NAME = "SIM reader";
        #endregion Constants

        #region Triggers

        /// <summary>
        /// The trigger that is fired when family was selected.
        /// </summary>
        public static readonly Trigger FamilySelected = new Trigger("StateSelectFamily.FamilySelected");

        #endregion Triggers

        private readonly IPhoneFamilyRepository _phoneFamilyRepository;
        private readonly IPhoneModelRepository _phoneModelRepository;
        private readonly IPhoneModelsContainerRepository _phoneModelsContainerRepository;

        /// <summary>
        /// Event that is raised when information is ready.
        /// </summary>
        public event Action<IList<IPhoneFamily>> AllowedFamiliesReady;

        /// <summary>
        /// Event that is raised for reporting progress.
        /// </summary>
        public event Action<ProgressInfo> Progress;

        /// <summary>
        /// Collection of families that are possible to select according with transfer type..
        /// </summary>
        private IList<IPhoneFamily> _allowedFamilies;

        /// <summary>
        /// Initializes a new instance of the <see cref="StateSelectFamilyBase"/> class.
        /// </summary>
        /// <param name="creationData">Set of data needed for construction of the object.</param>
        public StateSelectFamilyBase(StateSelectFamilyCreationData creationData)
            : base(creationData)
        {
            _phoneFamilyRepository = creationData.PhoneFamilyRepository;
            _phoneModelRepository = creationData.PhoneModelRepository;
            this._phoneModelsContainerRepository = creationData.PhoneModelsContainerRepository;
        }

        /// <summary>
        /// Gets the features exchange that is needed for this family.
        /// </summary>
        public PhoneFeatures PhoneFeatures
        {
            get
            {
                return this.Context.TransferSetup.GetSide(this.Side).PhoneFeatures;
            }
        }

        /// <summary>
        /// Prepares collection of allowed families in resources free way.
        /// </summary>
        public void StartPrepareAllowedFamilies()
        {
            var task = new Task(this.PrepareAllowedFamilies, () =>
                    {
                        this.AllowedFamiliesReady.Raise(_allowedFamilies);
                    }, error =>
                    {
                        mLog.Error("Failed to prepare allowed families: " + error);
                        this.AllowedFamiliesReady.Raise(new List<IPhoneFamily>());
                    });
            this.Start(task);
        }

        /// <summary>
        /// Prepares collection of families that correspond with requested transfer type and allowed phone features.
        /// </summary>
        private void PrepareAllowedFamilies(Action<Action> syncedPublisher)
        {
            Action<ProgressInfo> progressHandler = progress => syncedPublisher(() => Progress.Raise(progress));

            this._phoneFamilyRepository.Progress += progressHandler;

            try
            {
                var transferSideSetup = Context.TransferSetup.GetSide(Side);
                bool hideSimReaderFamily = GetShouldHideSimReaderFamily();

                _allowedFamilies = _phoneFamilyRepository.GetFilteredFamilies(transferSideSetup.PhoneFeatures, Side,
                    Context.TransferSetup.GetSide(Side).OperatorFilter, hideSimReaderFamily);

                var simReaderFamily = _allowedFamilies.FirstOrDefault(f => f.IsSimReaderFamily());
                if (simReaderFamily != null)
                {
                    _allowedFamilies.Remove(simReaderFamily);

                    // Check hideSimReaderFamily to prevent leaking of the family's name.
                    if (!hideSimReaderFamily)
                    {
                        // Place SIM reader the first in families' list.
                        _allowedFamilies.Insert(0, simReaderFamily);
                    }
                }

                if (Settings.Default.ApplicationType == ApplicationType.UC3)
                {
                    var deviceToolsFamily = _allowedFamilies.FirstOrDefault(f => f.IsDeviceToolsFamily());
                    if (deviceToolsFamily != null) // unexpected in UC3 but may occur if License file is bad.
                    {
                        _allowedFamilies.Remove(deviceToolsFamily);

                        if (PhoneFamilyDeviceTools.IsDeviceToolsSupported())
                        {
                            _allowedFamilies.Insert(0, deviceToolsFamily);
                        }
                    }
                }

                Trace.Assert(_allowedFamilies != null);
                mLog.Info("Allowed families count = " + _allowedFamilies.Count);
            }
            finally
            {
                this._phoneFamilyRepository.Progress -= progressHandler;
            }
        }

        protected virtual bool GetShouldHideSimReaderFamily()
        {
            return false;
        }

        /// <summary>
        /// Method that should be used by UI for choosing a specific family.
        /// </summary>
        /// <param name="family">Family to choose.</param>
        public void ChooseFamily(IPhoneFamily family)
        {
            if (family == null)
            {
                throw new ArgumentNullException("family");
            }

            mLog.InfoFormat("StateSelectFamily.ChooseFamily family {0} is chosen for side {1}.", family.Name, this.Side);

            if (_allowedFamilies == null)
            {
                throw new ApplicationException("Collection of allowed families has not been initialized yet.");
            }

            if (!_allowedFamilies.Contains(family))
            {
                throw new ArgumentOutOfRangeException("family", "Selected family is not allowed.");    
            }

            var setup = Context.TransferSetup.GetSide(Side);

            setup.Family = family;

			if (Settings.Default.ApplicationType == Exodus.Types.ApplicationType.UC3 && family.IsDeviceToolsFamily())
            {
                Context.TransferSetup.TransferType = TransferType.RunFromExport;
                Fire(StateSelectTransferTypeTriggersUfed.RunTool);
                return;
            }

            Fire(FamilySelected);
        }

        private IndicatedPort IndicatedPortSide
        {
            get
            {
                switch (this.Side)
                {
                    case Side.Source:
                    return IndicatedPort.UsbSource;

                    case Side.Target:
                    return IndicatedPort.UsbTarget;
                    
                    default:
                    throw new ArgumentException(string.Format("the provided side '{0}' is invalid", Side));
                }
            }
        }

        public override bool GoToPreviousState()
        {
            var result = base.GoToPreviousState();

            var transferSide = Context.TransferSetup.GetSide(this.Side);
            mLog.Debug("State Family going back, shut led off.");
            PortIndicatorFactory.GetDefaultPortIndicator().SetPortIndicationStatus(PortIndicationStatus.Off,
                                   PnpManager.Instance.IsPortsAreSwapped,
                                   this.IndicatedPortSide
                                   );
            return result;
        }
    }
}
