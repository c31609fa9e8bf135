namespace Exodus.Core.States
{
    using System;
    using System.ComponentModel;
    using Zalvetor.Exodus.Devices;
    using Zalvetor.Exodus.Utilities;
    using Exodus.Configuration;
    using Exodus.Core.Configuration;
    using Exodus.Core.Helpers;
    using Exodus.Core.Properties;
    using Exodus.Types;
    using Zalvetor.Exodus.Activation;


    /// <summary>
    /// Base class for all select devices sub-states. Provides a lot of common methods for those sub-states and
    /// defined all common fro each of them trigger identifiers.
    /// </summary>
    public abstract class SelectDeviceSubstateBase : StateWithUi
    {
        #region Triggers

        /// <summary>
        /// The trigger that is fired when the custom list should be shown.
        /// </summary>
        public static readonly Trigger ShowCustomList = new Trigger("SelectDeviceSubstateBase.ShowCustomList");

        /// <summary>
        /// The trigger that is fired when the recently used list should be shown.
        /// </summary>
        public static readonly Trigger ShowRecentlyUsed = new Trigger("SelectDeviceSubstateBase.ShowRecentlyUsed");

        /// <summary>
        /// The trigger that is fired when current model should be autodetected.
        /// </summary>
        public static readonly Trigger AutodetectModel = new Trigger("SelectDeviceSubstateBase.AutodetectModel");

        /// <summary>
        /// The trigger that is fired when current models container was explicitly selected.
        /// </summary>
        public static readonly Trigger ModelsContainerSelected = new Trigger("SelectDeviceSubstateBase.ModelsContainerSelected");

        /// <summary>
        /// The trigger that is fired when current model was selected.
        /// </summary>
        public static readonly Trigger ModelSelected = new Trigger("SelectDeviceSubstateBase.ModelSelected");

        #endregion Triggers

        private readonly IAutodetectProcessSubscriber _autodetectProcessSubscriber;
        private readonly Func<bool> _getIsUfedPhysicalOperation;
        private readonly Func<bool> _getLicenseFileValid;

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectDeviceSubstateBase"/> state.
        /// </summary>
        /// <param name="creationData">Set of data needed for construction of the state.</param>
        protected SelectDeviceSubstateBase(SelectDeviceSubstateBaseCreationData creationData)
            : base(creationData)
        {
            this._getIsUfedPhysicalOperation = creationData.GetIsUfedPhysicalOperation;
            this._getLicenseFileValid = creationData.GetLicenseFileValid;
            this._autodetectProcessSubscriber = creationData.AutodetectProcessSubscriber;
            this.Side = creationData.Side;
        }

        /// <summary>
        /// Parameter that determines which of devices transfer is it part of: source/target.
        /// </summary>
        public Side Side
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the associated autodetect process subscriber.
        /// </summary>
        public IAutodetectProcessSubscriber AutodetectProcessSubscriber
        {
            get
            {
                return this._autodetectProcessSubscriber;
            }
        }

        /// <summary>
        /// Gets a value indicating whether autodetect functionality is supported or not.
        /// </summary>
        public bool SupportAutodetect
        {
            get
            {
                return !this._getIsUfedPhysicalOperation() && this._getLicenseFileValid();
            }
        }

        /// <summary>
        /// Gets currently selected operator or null.
        /// </summary>
        public virtual StateSelectOperator.OperatorDescriptor CurrentOperator
        {
            get
            {
                var transferSetup = this.Context.TransferSetup;

                if (string.IsNullOrEmpty(transferSetup.GetSide(this.Side).OperatorFilter))
                {
                    return null;
                }

                return new StateSelectOperator.OperatorDescriptor
                {
                    DatasourceName = transferSetup.GetSide(this.Side).OperatorFilter,
                    DisplayName =
                        this.Context.Settings.GetOperatorDisplayName(transferSetup.GetSide(this.Side).OperatorFilter)
                };
            }
        }

        /// <summary>
        /// Method that is triggered when state is entered.
        /// </summary>
        public sealed override void OnStateEntry()
        {
            base.OnStateEntry();
            this._autodetectProcessSubscriber.Subscribe();
            this.OnSubstateEntry();

            var transferSetup = this.Context.TransferSetup;

            if (transferSetup.PhoneAutoDetected)
            {
                transferSetup.PhoneAutoDetected = false;
                this.AutodetectPhone();
            }
        }


        public IPhoneModelsContainer ModelsContainer {  get;  set; }

        /// <summary>
        /// Gets or sets a value indicating whether it uses single usb link by configuration.
        /// </summary>
        public bool UseSingleUsbLinkByConfigurationP { get; set; }

        protected virtual void OnSubstateEntry() {}

        /// <summary>
        /// Method that is triggered when state was exited.
        /// </summary>
        public sealed override void OnStateExit()
        {
            this._autodetectProcessSubscriber.Unsubscribe();
            this.OnSubstateExit();
            base.OnStateExit();
        }

        protected virtual void OnSubstateExit() {}

        /// <summary>
        /// Method that is triggered when UI was connected by the UI mediator.
        /// </summary>
        public override void AfterUIConnected()
        {
            base.AfterUIConnected();

            var phoneModelsContainers = AutoDetect.GetResults(this.Context.TransferSetup, this.Side);
            if (phoneModelsContainers != null)
            {
                this._autodetectProcessSubscriber.DeviceAutodetected(phoneModelsContainers);
            }
            else
            {
                if (!AutoDetect.IsBusy(this.Side))
                {
                    this._autodetectProcessSubscriber.DeviceDisconnected();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether need to show "choose from recently used" button.
        /// </summary>
        public bool ShowRecentlyUsedOption
        {
            get
            {
                var transferSetup = this.Context.TransferSetup;

                bool result = PhoneModelHelper.IsRecentlyUsedListNoneEmpty(
                    this.Side, transferSetup.GetSide(this.Side).PhoneFeatures,
                    GenesisSettings.GetDefaultOperatorBySide(this.Side),
                    transferSetup.TransferType);
                result = result && LicenseHandler.Instance.Valid();

                return result;
            }
        }

        /// <summary>
        /// Gets a value indicating whether to allow clearing the item list.
        /// </summary>
        public bool ShowClearRecentlyUsedOption
        {
            get { return true; }
        }

        /// <summary>
        /// Method called when user requested UI user interaction to choose from currently available recently used
        /// items.
        /// </summary>
        public void ChooseFromRecentlyUsed()
        {
            this.Fire(ShowRecentlyUsed);
        }

        /// <summary>
        /// Clears the recently used list.
        /// </summary>
        public void ClearRecentlyUsed()
        {
            var store = RecentlyUsedStore.GetStore(this.Context.TransferSetup.TransferType, this.Side);
            store.Clear();
            this.GoToPreviousState();
        }


        /// <summary>
        /// Gets a value indicating whether need to show "choose from custom list" button.
        /// </summary>
        public bool ShowCustomListOption
        {
            get
            {
                if (!LicenseHandler.Instance.Valid())
                {
                    return false;
                }

                var transferType = this.Context.TransferSetup.TransferType;

                if (transferType == TransferType.ExtractData ||
                    transferType == TransferType.ModelInitialization ||
                    transferType == TransferType.Flash_hex)
                {
                    return false;
                }

                var store = CustomListStore.GetStore();
                return store.GetSide(this.Side).Count > 0;
            }
        }

        /// <summary>
        /// Method called when user requested UI user interaction to choose from currently available custom list
        /// items.
        /// </summary>
        public void ChooseFromCustomList()
        {
            this.Fire(ShowCustomList);
        }

        /// <summary>
        /// Event that is fired when the user clicked on autodetect button.
        /// </summary>
        public event Action EnableAutoDetect;

        /// <summary>
        /// Method that is called when user clicked on autodetect button.
        /// </summary>
        public void AutoDetectButtonClicked()
        {
            if (this.EnableAutoDetect != null)
            {
                this.EnableAutoDetect();
            }
        }

        /// <summary>
        /// Method that is called when user requested to autodetect the phone.
        /// </summary>
        public void AutodetectPhone()
        {
           
            var phoneModels = AutoDetect.GetResults(this.Context.TransferSetup, this.Side);

            #region OneShot-CAP-0158

            if (HardwareDescriptor.IsOneshot)
            {
                if ((phoneModels == null) || (phoneModels.Count == 0))
                {
                    //no need to close the pnp because it was already closed before.
                    PnpManager.Instance.DisarmOneshot();
                    PnpManager.Instance.ArmOneshot(Zalvetor.Exodus.Devices.FakeMode.NoPhone);
                }
            }
            #endregion OneShot-CAP-0158

            if (phoneModels != null && phoneModels.Count == 1)
            {
                this.AutodetectPhone(phoneModels[0]);
            }
            else
            {
                this.Fire(AutodetectModel);
            }
        }

        /// <summary>
        /// Method that sets currently autodetected phone model.
        /// </summary>
        /// <param name="phoneModelsContainer">Detected phone models.</param>
        public void AutodetectPhone(IPhoneModelsContainer phoneModelsContainer)
        {
            if (Settings.Default.ApplicationType == ApplicationType.UC3)
            {
                this.Context.SetCurrentModelsContainer(phoneModelsContainer);
                this.Fire(ModelsContainerSelected);
            }
            else if (phoneModelsContainer.PhoneModels.Count == 1)
            {
                this.PhoneModel = phoneModelsContainer.PhoneModels[0];
                this.Fire(ModelSelected);
            }
            else
            {
                this.ModelsContainer = phoneModelsContainer;
                this.Fire(ModelsContainerSelected);
            }
        }

        /// <summary>
        /// Gets or sets the selected model.
        /// </summary>
        public IPhoneModel PhoneModel
        {
            get;
            set;
        }

        /// <summary>
        /// Method that determines whether only one USB link should be used for specific transfer type.
        /// </summary>
        /// <returns>True if only one dual-direction USB link should be used. False otherwise.</returns>
        protected bool UseSingleUsbLinkByConfiguration()
        {
            var transferType = this.Context.TransferSetup.TransferType;
            return transferType == TransferType.SaveImage || transferType == TransferType.ExtractImage
                   || this.Context.Settings.AutomaticallySelectUsbLink;
        }
    }
}
