using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Principal;

using log4net.Core;

using Microsoft.Practices.Unity;

using log4net;

using Zalvetor.Exodus.Activation;
using Zalvetor.Exodus.Devices;
using Zalvetor.Exodus.Devices.Common.Helpers;
using Zalvetor.Exodus.Devices.Connectivity.Events;
using Zalvetor.Exodus.Infrastructure.Events;
using Zalvetor.Exodus.Utilities;
using Zalvetor.Interop;

using Exodus.Connector;
using Exodus.Core.Helpers;
using Exodus.Core.PortIndication;
using SetupApi;

using Exodus.Types;

using IndicatedPort = Exodus.Core.PortIndication.IndicatedPort;

using Settings = Exodus.Core.Properties.Settings;
using System.Runtime.InteropServices;

namespace Exodus.Core.States.Connect
{
    public class StateConnect : StateWithUi
    {
        #region Events

        public const long DRIVE_FULL = 1024L;
        public const long DRIVE_ALMOST_FULL = 1048576L;

        public static readonly Trigger DevicesConnected = new Trigger("StateConnect.DevicesConnected");
        public static readonly Trigger DeviceConnectionCanceled = new Trigger("StateConnect.DeviceConnectionCanceled");

        #endregion

        #region Private data
        private readonly ILog _log = LogManager.GetLogger("StateConnect");
        private readonly ILog _logTempLogging = LogManager.GetLogger("OnDeviceInterfaceArrivalLogger");

        private readonly Queue<Device> _connectionQueue = new Queue<Device>();
        private readonly List<Device> _connectedDevices = new List<Device>();

        private RapiWatcher _rapiWatcher;
        private string _waitingForRemoveDevIface;
        private readonly Func<bool> _getIsDiagnosticsPhoneReady4Work;

        private Device _currentDevice;
        private bool _handlingDeviceArrival;
        private bool _lookForUSBToken;

        private IEventAggregator _eventAggregator = null;
        private IDevicesHelper _devicesHelper;
        #endregion

        #region Constructors, etc.

        static StateConnect()
        {
            Trace.Assert(DRIVE_FULL < DRIVE_ALMOST_FULL, "invalid free disk constants");
        }

        public StateConnect(StateConstructionData stateConstructionData, Func<bool> getIsDiagnosticsPhoneReader4Work) :
            base(stateConstructionData)
        {
            _getIsDiagnosticsPhoneReady4Work = getIsDiagnosticsPhoneReader4Work;
            _eventAggregator = Unity.Instance.Resolve<IEventAggregator>();
            _devicesHelper = Unity.Instance.Resolve<IDevicesHelper>();
        }

        public override void OnStateEntry()
        {
            base.OnStateEntry();

            ContentPackHelper.LockRefresh();

            HardwareDescriptor.HardwareTypeChangedEvent += this.UpdateHelpOnHardwareChange;

            if (Exodus.Core.Properties.Settings.Default.ApplicationType == Exodus.Types.ApplicationType.UFED)
            {
                HardwareDescriptor.HardwareTypeChangedEvent += this.HardwareTypeChangedEvent;

                if (HardwareDescriptor.IsOneshot)
                {
                    try
                    {
                        if (PnpManager.Instance.IsArmed)
                        {
                            PnpManager.Instance.SetupFaking(Side.Source, FakeMode.UsbZalvetorDevice);
                        }
                        else
                        {
                            PnpManager.Instance.ArmOneshot(FakeMode.UsbZalvetorDevice);
                        }
                    }
                    catch (Exception ex)
                    {
                        _log.ErrorFormat("Error while trying to Arm/SetupFaking, arm : {0}, message : {1}, stackTrace : {2} ", PnpManager.Instance.IsArmed, ex.Message, ex.StackTrace);
                    }
                }
            }

            if (this.Context.TransferSetup.TransferType == TransferType.UsbToUsbFormatConverter ||
                this.Context.TransferSetup.TransferType == TransferType.NativeToExodusPack)
            {
                if (this._getIsDiagnosticsPhoneReady4Work())
                {
                    this.SetNotRequiresUiAndFire(DevicesConnected);
                }
            }
        }

        private void UpdateHelpOnHardwareChange()
        {
            this.UpdateHardwareType();

            if (null == this._currentDevice)
            {
                return;
            }

            if (this._currentDevice.deviceType == StateConnect.DeviceType.UsbFlashDrive
                || this._currentDevice.deviceType == StateConnect.DeviceType.Bluetooth)
            {
                return;
            }

            if (null != this.OnUpdatePhoneHelp)
            {
                TransferManager.SetStateResults(this.Context.TransferSetup);
                this.OnUpdatePhoneHelp(this._currentDevice.side, this._currentDevice.deviceType);
            }
        }

        private void HardwareTypeChangedEvent()
        {
            if (Exodus.Core.Properties.Settings.Default.ApplicationType == Exodus.Types.ApplicationType.UFED
                && Ufed.StateRequireHub.IsWaitForZalvetorHwConnect(Context))
            {
                //we are connect to hub and hardware change
                this.GoToPreviousState();
                return;
            }
            if (HardwareDescriptor.IsOneshot)
            {
                //ReArm whenever hardware type changed
                PnpManager.Instance.ClearOneshotPortFake();
                PnpManager.Instance.ArmOneshot(FakeMode.UsbZalvetorDevice);
                return;
            }

            if (HardwareDescriptor.HardwareType == HardwareType.Wm7CradleWithFlash && this._currentDevice != null)
            {
                //Connect WM/CradleWithFlash ActiveSync
                this._currentDevice.pnp = null;
            }
        }

        public IndicatedPort[] IndicatedPorts
        {
            get
            {
                if (_currentDevice == null)
                {
                    throw new ApplicationException("StateConnect.Side: device is null");
                }
                return _currentDevice.GetPortsToIndicate(Context.Settings, Context.TransferSetup.RestoreStageType);
            }
        }

        private void UpdateHardwareType()
        {
            StateInitialize.SetDataSourceHardware();

            UpdateHardwareTypeInPhone(Side.Source);
            UpdateHardwareTypeInPhone(Side.Target);
        }

        private void UpdateHardwareTypeInPhone(Side side)
        {
            TransferSideSetup sideSetup = (Side.Source == side) ? Context.TransferSetup.Source : Context.TransferSetup.Target;
            if ((sideSetup != null) && (sideSetup.Model != null))
            {
                sideSetup.Model.UpdateHardwareType();
            }
        }

        public void Start()
        {
            AutoDetect.Stop();

            _eventAggregator.GetEvent<UsbDeviceArrival>().Subscribe(OnDeviceInterfaceArrival, ThreadOption.UIThread);
            _eventAggregator.GetEvent<UsbDeviceRemoval>().Subscribe(OnDeviceInterfaceRemoval, ThreadOption.UIThread);

            _eventAggregator.GetEvent<UsbFlashArrival>().Subscribe(OnDeviceInterfaceArrival, ThreadOption.UIThread);
            _eventAggregator.GetEvent<UsbFlashRemoval>().Subscribe(OnDeviceInterfaceRemoval, ThreadOption.UIThread);

            _rapiWatcher = new RapiWatcher();

            TransferSetup transferSetup = this.Context.TransferSetup;

            UpdateHardwareType();

            TransferManager.SetStateResults(transferSetup);

            try
            {
                PrepareConnectionQueue();
                SetAdditionalPortsUsage();

                if (DoesQueueContainActiveSync() && IsOtherUserRunningActiveSync())
                {
                    if (null != OnShowEmphasizedErrorMessageBox)
                    {
                        OnShowEmphasizedErrorMessageBox(new ConnectException(ConnectError.OtherUserRunningActiveSync));
                    }

                    return;
                }

            }
            catch (InvalidOperationException ex)
            {
                if (null != OnShowEmphasizedErrorMessageBox)
                {
                    OnShowEmphasizedErrorMessageBox(new ConnectException(ConnectError.General, ex));
                }

                return;
            }

            if (transferSetup.TransferType == TransferType.LocalPhoneData)
            {
                PhoneDataLocation phoneDataLocation = transferSetup.PhoneDataLocation;
                if (PhoneDataLocation.InstanceNamingType.FolderSelection == phoneDataLocation.InstanceNaming)
                {
                    FinalizeFolderSelection();
                }
                else if (phoneDataLocation is LocalPhoneDataLocation)
                {
                    PseudoModalShowFoldersList();
                }
                else
                {
                    ConnectNextDevice();
                }
            }
            else
            {
                ConnectNextDevice();
            }
        }

        private void SetAdditionalPortsUsage()
        {
            PnpManager.Instance.ResetAdditionalPortsUsage();
            foreach (Device device in _connectionQueue)
            {
                if (device.deviceType == DeviceType.UsbZalvetorDevice)
                {
                    switch (device.side)
                    {
                        case Side.Source:
                            PnpManager.Instance.UseAdditionalPortsOnSource = false;
                            break;
                        case Side.Target:
                            PnpManager.Instance.UseAdditionalPortsOnTarget = false;
                            break;
                    }
                }
            }
        }

        private void PrepareConnectionQueue()
        {
            _currentDevice = null;
            _connectedDevices.Clear();
            _connectionQueue.Clear();

            TransferSetup transferSetup = Context.TransferSetup;

            if ((transferSetup.TransferType == TransferType.DeviceToDevice) ||
               transferSetup.TransferType == TransferType.ExodusPackFormatConverter)
            {
                TransferStage transferStage = transferSetup.TransferStage;
                if (transferStage == TransferStage.Backup)
                {
                    EnqueuDevicesForStageTransfer(transferSetup);
                }
                else if (transferStage == TransferStage.Transfer)
                {
                    EnqueueSourceDeviceForBackup(transferSetup);
                }
                else if (transferStage == TransferStage.Restore)
                {
                    if (transferSetup.RestoreStageType == RestoreStageType.UsbFlashItUp)
                    {
                        _connectionQueue.Enqueue(new Device { deviceType = DeviceType.UsbFlashDrive, side = Side.Target });
                    }
                    else
                    {
                        _connectionQueue.Enqueue(MakeQueuedDevice(Side.Target));
                    }
                }
            }
            else if (transferSetup.TransferType == TransferType.LocalPhoneData)
            {
                if (transferSetup.PhoneDataLocation is RemovablePhoneDataLocation)
                {
                    _connectionQueue.Enqueue(new Device { deviceType = DeviceType.UsbFlashDrive, side = Side.Source });
                }
                _connectionQueue.Enqueue(MakeQueuedDevice(Side.Target));
            }
            else if (transferSetup.TransferType == TransferType.Backup ||
                        transferSetup.TransferType == TransferType.BackupViaLANSG ||
                        transferSetup.TransferType == TransferType.LANBackupWithSDP ||
                        transferSetup.TransferType == TransferType.BackupToClearPassword ||
                        transferSetup.TransferType == TransferType.BackupToExtPassword ||
                        transferSetup.TransferType == TransferType.NativeToPackages ||
                        transferSetup.TransferType == TransferType.NativeToExodusPack)
            {
                EnqueueDevicesForBackup(transferSetup);
            }
            else if (transferSetup.TransferType == TransferType.Restore ||
                     transferSetup.TransferType == TransferType.P2PByPackages ||
                     transferSetup.TransferType == TransferType.P2PByFilesystem)
            {
                _connectionQueue.Enqueue(MakeQueuedDevice(Side.Target));
            }
            else if (transferSetup.TransferType == TransferType.PacketsToFilesystem)
            {
                EnqueueSourceDeviceForBackup(transferSetup);
            }
            else if (transferSetup.TransferType == TransferType.UsbToUsbFormatConverter)
            {
                if (transferSetup.TransferStage == TransferStage.Transfer)
                {
                    EnqueueSourceDeviceForBackup(transferSetup);
                }
                else if (transferSetup.TransferStage == TransferStage.Restore)
                {
                    if (transferSetup.RestoreStageType == RestoreStageType.UsbFlashItUp)
                    {
                        _connectionQueue.Enqueue(new Device { deviceType = DeviceType.UsbFlashDrive, side = Side.Target });
                    }
                    else
                    {
                        _connectionQueue.Enqueue(MakeQueuedDevice(Side.Target));
                    }
                }
                else
                {
                    _connectionQueue.Enqueue(MakeQueuedDevice(Side.Target));
                }

            }
            else
            {
                throw new InvalidOperationException("Unsupported transfer type.");
            }
        }

        protected virtual void EnqueueDevicesForBackup(TransferSetup transferSetup)
        {
            EnqueueSourceDeviceForBackup(transferSetup);
            EnqueueTargetDeviceForBackup(transferSetup);
        }

        protected void EnqueueSourceDeviceForBackup(TransferSetup transferSetup)
        {
            _connectionQueue.Enqueue(MakeQueuedDevice(Side.Source));
        }

        protected void EnqueueTargetDeviceForBackup(TransferSetup transferSetup)
        {
            if (transferSetup.PhoneDataLocation is RemovablePhoneDataLocation)
            {
                _connectionQueue.Enqueue(new Device { deviceType = DeviceType.UsbFlashDrive, side = Side.Target });
            }
        }

        protected virtual void EnqueuDevicesForStageTransfer(TransferSetup transferSetup)
        {
            EnqueueSourceDeviceForBackup(transferSetup);
            EnqueuTargetDeviceForStageTransfer(transferSetup);
        }

        protected void EnqueuTargetDeviceForStageTransfer(TransferSetup transferSetup)
        {
            if (!transferSetup.BothSidesUseSmartCardReader)
            {
                _connectionQueue.Enqueue(MakeQueuedDevice(Side.Target));
            }
        }

        private Device MakeQueuedDevice(Side side)
        {
            Exodus.Types.TransferSideSetup transferSide = this.Context.TransferSetup.GetSide(side);
            DeviceType deviceType = GetDeviceTypeForSide(side);
            if (deviceType == DeviceType.None)
            {
                throw new InvalidOperationException(
                    String.Format("Unable to connect {0} device over {1} link.", side, transferSide.Link));
            }

            return new Device { side = side, deviceType = deviceType };
        }

        private bool DoesQueueContainActiveSync()
        {
            return _connectionQueue.Any(item => item.deviceType == DeviceType.UsbActiveSync);
        }

        private static bool IsOtherUserRunningActiveSync()
        {
            using (WindowsIdentity currentIdentity = WindowsIdentity.GetCurrent())
            {
                if (currentIdentity == null)
                {
                    return false;
                }

                Process[] activeSyncProcesses = Process.GetProcessesByName("WCESMgr");
                if (activeSyncProcesses.Any(process => WmiHelpers.GetProcessOwnerSid(process.Id) != currentIdentity.User))
                {
                    return true;
                }
            }

            return false;
        }

        public override void OnStateExit()
        {
            ContentPackHelper.UnlockRefresh();

            HardwareDescriptor.HardwareTypeChangedEvent -= UpdateHelpOnHardwareChange;
            if (Exodus.Core.Properties.Settings.Default.ApplicationType == Exodus.Types.ApplicationType.UFED)
            {
                HardwareDescriptor.HardwareTypeChangedEvent -= this.HardwareTypeChangedEvent;
            }

            if ((Exodus.Types.TransferType.UsbToUsbFormatConverter == this.Context.TransferSetup.TransferType)
                && this._getIsDiagnosticsPhoneReady4Work())
            {
                return;
            }

            _eventAggregator.GetEvent<UsbDeviceArrival>().Unsubscribe(OnDeviceInterfaceArrival);
            _eventAggregator.GetEvent<UsbDeviceRemoval>().Unsubscribe(OnDeviceInterfaceRemoval);

            _eventAggregator.GetEvent<UsbFlashArrival>().Unsubscribe(OnDeviceInterfaceArrival);
            _eventAggregator.GetEvent<UsbFlashRemoval>().Unsubscribe(OnDeviceInterfaceRemoval);

            PortIndicationStatus status = (this.Context.BackPressed)
                                              ? PortIndicationStatus.ConnectionCanceled
                                              : PortIndicationStatus.Connected;

            if (_currentDevice != null)
            {
                ShowPortIndication(
                    status, _currentDevice.GetPortsToIndicate(Context.Settings, Context.TransferSetup.RestoreStageType));
            }
            else
            {
                var indicatedPorts = this.GetSerialPortsToIndicate();
                if (0 < indicatedPorts.Count)
                {
                    this.ShowPortIndication(status, indicatedPorts.ToArray());
                }
            }

            if (this.Context.BackPressed)
            {
                ClearInstanceFolderName();

                if (this.OnHideProgressDialog != null)
                {
                    this.OnHideProgressDialog();
                }

                StopRapiWatcher();

                //		Make sure all ports are faked on all individual ports
                try
                {
                    if (HardwareDescriptor.IsOneshot)
                    {
                        PnpManager.Instance.DisarmOneshot();
                        PnpManager.Instance.ClearOneshotPortFake();                  
                    }
                    else
                    {
                        PnpManager.Instance.SetPersistentFakingOnAllPorts(FakeMode.UsbZalvetorDevice);
                    }

                    if ( (!HardwareDescriptor.IsOneshot) && (HardwareDescriptor.HardwareType != HardwareType.Wm7CradleWithFlash)) //[#16469]
                    {
                        //Start from USB disconnect
                        AutoDetect.Start();
                    }
                }
                catch (Exception ex)
                {
                    string message = ExceptionHelper.GetMessage(ex);
                    mLog.ErrorFormat("StateConnect.OnStateExit - SetPersistentFakingOnAllPorts failed, msg: {0}, stack trace : {1}", message, ex.StackTrace);
                }
            }
            else
            {
                InitTimeEstimator();
            }

            base.OnStateExit();
        }

        private IList<IndicatedPort> GetSerialPortsToIndicate()
        {
            var serialPortsToIndicate = new List<IndicatedPort>(2);

            try
            {
                if (LinkType.SeriaLink == this.Context.TransferSetup.GetCurrentLink(Side.Source).LinkType)
                {
                    serialPortsToIndicate.Add(IndicatedPort.SerialSource);
                }
            }
            catch (Exception ex)
            {
                this._log.Error(ex);
            }

            try
            {
                if (LinkType.SeriaLink == this.Context.TransferSetup.GetCurrentLink(Side.Target).LinkType)
                {
                    serialPortsToIndicate.Add(IndicatedPort.SerialTarget);
                }
            }
            catch (Exception ex)
            {
                this._log.Error(ex);
            }

            return serialPortsToIndicate;
        }

        private void ClearInstanceFolderName()
        {
            mLog.Info("ClearInstanceFolderName was called");
            PhoneDataLocation phoneDataLocation = this.Context.TransferSetup.PhoneDataLocation;

            if (phoneDataLocation != null)
            {
                if (phoneDataLocation.InstanceNaming.Value != PhoneDataLocation.InstanceNamingType.FolderSelection)
                {
                    phoneDataLocation.InstanceFolderName = null;
                }
            }
        }

        private void InitTimeEstimator()
        {
            TransferSetup t = this.Context.TransferSetup;

            switch (t.TransferType)
            {
                case TransferType.Backup:
                case TransferType.LocalPhoneData:
                case TransferType.DeviceToDevice:
                case TransferType.ExodusPackFormatConverter:
                    break;
                default:
                    return;
            }

            TransferSideSetup sourceSetup = t.Source;
            PhoneDataLocation sourceLocation = t.PhoneDataLocation;

            if (sourceSetup.Model != null && t.TransferStage != TransferStage.Restore)
            {
                TimeEstimator.Instance.SourceId =
                    sourceSetup.Model.Family.FamilyID + "-" + sourceSetup.Model.AutoPk + "-" + sourceSetup.Link.LinkType.FirstName() + "-MM-R";
            }
            else if (sourceLocation != null)
            {
                if (sourceLocation is RemovablePhoneDataLocation)
                {
                    TimeEstimator.Instance.SourceId = "USB-R";
                }
                else
                {
                    TimeEstimator.Instance.SourceId = "HD-R";
                }
            }

            TransferSideSetup targetSetup = t.Target;

            if (targetSetup.Model != null && t.TransferStage != TransferStage.Transfer)
            {
                TimeEstimator.Instance.TargetId =
                    targetSetup.Model.Family.FamilyID + "-" + targetSetup.Model.AutoPk + "-" + targetSetup.Link.LinkType.FirstName() + "-MM-W";
            }
            else if (sourceLocation != null)
            {
                if (sourceLocation is RemovablePhoneDataLocation)
                {
                    TimeEstimator.Instance.TargetId = "USB-W";
                }
                else
                {
                    TimeEstimator.Instance.TargetId = "HD-W";
                }
            }
        }
        #endregion

        #region Device connections

        protected void ConnectNextDevice()
        {
            DeviceConnectResult result;
            bool forceShow = true;

            // Outer loop is required for bluetooth patch
            // The device is disconnected without unplugging.
            do
            {
                if (_currentDevice != null)
                {
                    _connectedDevices.Add(_currentDevice);
                    var indicatedPorts = _currentDevice.GetPortsToIndicate(Context.Settings,
                        Context.TransferSetup.RestoreStageType);
                    var disconnectionStatus = _currentDevice.deviceType == DeviceType.Bluetooth
                        ? PortIndicationStatus.WaitForConnection
                        : PortIndicationStatus.Connected;

                    ShowPortIndication(disconnectionStatus, indicatedPorts);
                    _currentDevice = null;
                }

                if (_connectionQueue.Count == 0)
                {
                    ShowPortIndication(PortIndicationStatus.Off, new IndicatedPort[0]);
                    Fire(DevicesConnected);
                    break;
                }

                if (this.OnHideWarningPanel != null)
                {
                    this.OnHideWarningPanel();
                }

                if (this.OnHideProgressDialog != null)
                {
                    this.OnHideProgressDialog();
                }

                _currentDevice = _connectionQueue.Dequeue();

                try
                {
                    // Clean up the HTML help (if there is one)
                    if (null != this.OnCleanUpHTMLHelp)
                    {
                        this.OnCleanUpHTMLHelp();
                    }

                    var mTransferSetup = Context.TransferSetup;
                    var mTransferSide = mTransferSetup.GetSide(_currentDevice.side);
                    var mSettings = Context.Settings;
                    var mRestoreStageType = mTransferSetup.RestoreStageType;

                    if (_currentDevice.deviceType == DeviceType.UsbFlashDrive)
                    {
                        if (this.OnShowUsbFlashDriveInfo != null)
                        {
                            this.OnShowUsbFlashDriveInfo(_currentDevice.side, mSettings.UseSdCard && (RestoreStageType.UsbFlashItUp != mRestoreStageType));
                        }
                    }
                    else if (_currentDevice.deviceType != DeviceType.Bluetooth)
                    {
                        if (this.OnShowNormalDeviceInfo != null)
                        {
                            this.OnShowNormalDeviceInfo(
                                _currentDevice.side, PnpManager.Instance.IsPortsAreSwapped,
                                _currentDevice.deviceType, mTransferSide.Model.RawName, mTransferSide.Link);
                        }
                    }

                    if (mTransferSide.Link.LinkType == LinkType.NetLink || mTransferSide.Link.LinkType == LinkType.SmartCardLink
                        || mTransferSide.Link.LinkType == LinkType.SeriaLink || _currentDevice.deviceType == DeviceType.UsbFlashDrive)
                    {
                        IndicatedPort[] indicatedPorts = _currentDevice.GetPortsToIndicate(Context.Settings, Context.TransferSetup.RestoreStageType);

                        ShowPortIndication(PortIndicationStatus.WaitForConnection, indicatedPorts);

                        if (mSettings.UsbSwitchComPort > 0)
                        {
                            try
                            {
                                UsbSwitchController.IndicateDeviceDisconnected(_currentDevice.side);
                            }
                            catch (UsbSwitchController.UsbSwitchControllerException)
                            {
                                // Ignore errors (that may happen when LEDs are not installed).
                            }
                        }
                    }

                    result = ConnectCurrentDevice();
                    if (result == DeviceConnectResult.Connected)
                    {
                        if (_currentDevice.deviceType != DeviceType.BuiltinSmartCardReader)
                        {
                            forceShow = false;
                        }
                        DeviceConnected(forceShow);
                        forceShow = false;
                    }

                    if (VHandleBluetoothPatch())
                    {
                        break;
                    }

                }
                catch (Exception ex)
                {
                    if (this.OnShowErrorMessageBox != null)
                    {
                        this.OnShowErrorMessageBox(new ConnectException(ConnectError.DeviceConnect, ex));
                    }

                    GoToPreviousState();
                    break;
                }

            } while (result == DeviceConnectResult.Skip);
        }

        protected virtual bool VHandleBluetoothPatch()
        {
            return false;
        }

        protected bool HandleBluetoothPatch()
        {
            this._connectedDevices.Add(this._currentDevice);

            TransferSetup t = Context.TransferSetup;
            TransferSideSetup sideSetup = t.GetSide(_currentDevice.side);

            if (this.OnShowNormalDeviceInfo != null)
            {
                this.OnShowNormalDeviceInfo(
                    this._currentDevice.side, PnpManager.Instance.IsPortsAreSwapped,
                    this._currentDevice.deviceType, sideSetup.Model.RawName, sideSetup.Link);
            }

            if (null != this.OnDeviceConnected)
            {
                this.OnDeviceConnected();
            }

            IndicatedPort[] indicatedPorts = this._currentDevice
                .GetPortsToIndicate(this.Context.Settings, this.Context.TransferSetup.RestoreStageType);

            ShowPortIndication(PortIndicationStatus.WaitForConnection, indicatedPorts);
            _currentDevice = null;

            return true;
        }

        private void StopRapiWatcher()
        {
            try
            {
                _rapiWatcher.Cancel();
            }
            catch (RapiNotInitializedException)
            {
                // Ignore, sometimes RAPI is not initialized.
            }
        }

        private bool ShouldShowConnectLaterButton()
        {
            if (Context.Settings.ConnectLaterDisabled)
            {
                return false;
            }

            TransferSetup t = Context.TransferSetup;

            if (t.TransferStage == TransferStage.Restore)
            {
                return false;
            }

            if (_currentDevice.side == Side.Source)
            {
                return false;
            }

            if (t.TransferType != TransferType.DeviceToDevice)
            {
                return false;
            }

            if (t.Source.Model == null)
            {
                // Connect to source phone hasn't completed yet.
                return false;
            }

            switch (_currentDevice.deviceType)
            {
                case DeviceType.UsbSerialPort:
                case DeviceType.UsbSmartCardReader:
                    if (IsCurrentDeviceTypeAlreadyConnected())
                    {
                        return true;
                    }
                    break;
            }

            switch (t.Target.Link.LinkType)
            {
                case LinkType.SeriaLink:
                case LinkType.NetLink:
                    if (t.Source.Link == t.Target.Link)
                    {
                        return true;
                    }
                    break;
            }

            return false;
        }

        private bool IsCurrentDeviceTypeAlreadyConnected()
        {
            return _connectedDevices.Any(device => device.deviceType == _currentDevice.deviceType);
        }

        private WaitForActiveSyncRemoveResult WaitForActiveSyncRemove()
        {
            return WaitForActiveSyncRemoveResult.NotRequired;
        }

        private DeviceConnectResult ConnectCurrentDevice()
        {
            if (OnWaitingForDevice != null)
            {
                OnWaitingForDevice(ShouldShowConnectLaterButton());
            }

            DeviceConnectResult result = DeviceConnectResult.NotConnected;

            if (!HardwareDescriptor.IsOneshot)
            {
                SetupFaking();
            }

            // If there is a device which currently uses ActiveSync,
            // we should wait until it is removed and then connect the current device.
            if (WaitForActiveSyncRemove() == WaitForActiveSyncRemoveResult.Waiting)
            {
                return DeviceConnectResult.NotConnected;
            }

            //if IsNoWaitConnectionPhone is true we go to next device connection without waiting to the conncted indication in target phone
            //only for testing with padwork and arial
            if (IsNoWaitConnectionPhone())
            {
                return DeviceConnectResult.Connected;
            }


            switch (_currentDevice.deviceType)
            {
                case DeviceType.UsbFlashDrive:
                case DeviceType.UsbZalvetorDevice:
                case DeviceType.UsbSerialPort:
                case DeviceType.UsbActiveSync:
                case DeviceType.UsbSmartCardReader:
                    result = ScanConnectedDevices();
                    break;

                case DeviceType.BuiltinSerialPort:
                    PnpManager.Instance.SetSerialPortName(_currentDevice.side, GetBuiltinSerialPortName());
                    result = DeviceConnectResult.Connected;
                    break;

                case DeviceType.BuiltinSmartCardReader:
                    result = DeviceConnectResult.Connected;
                    break;

                case DeviceType.Bluetooth:
                    result = DeviceConnectResult.Skip;
                    break;
            }

            if (result != DeviceConnectResult.Skip)
            {
                StartWaiting(false);
                if (result == DeviceConnectResult.NotConnected && !HardwareDescriptor.IsOneshot)
                {
                    // Force Windows to query device driver
                    PnpManager.Instance.CyclePorts(_currentDevice.side);
                }
            }
            return result;
        }

        private bool IsNoWaitConnectionPhone() 
        {
            try
            {
                TransferSetup transferSetup = this.Context.TransferSetup;
                TransferSideSetup side = (Side.Source == _currentDevice.side) ? transferSetup.Source : transferSetup.Target;

                string implemantator = side.Link.Implementator;
                //for avoid Wirless and like Padworks wait :) 
                if (!string.IsNullOrEmpty(implemantator))
                {
                    if (implemantator.ToLower() == "simulatedchannel.dll")
                    {
                        return true;
                    }

                    FileVersionInfo fileInfo = FileVersionInfo.GetVersionInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, implemantator));
                    string originalName = fileInfo.OriginalFilename;
                    if (!string.IsNullOrEmpty(originalName) && originalName.ToLower() == "simulatedchannel.dll")
                    {
                        return true;
                    }
                }

                if (null == side.Model)
                {
                    return false;
                }

                string setting = null;
                var type = transferSetup.TransferType;
                
                if (   (type == TransferType.BackupToClearPassword)
                    || (type == TransferType.BackupToExtPassword)
                    || (type == TransferType.NativeToPackages))
                {
                    if (Side.Source == _currentDevice.side)
                    {
                        if (type == TransferType.BackupToClearPassword)
                        {
                            setting = "MemDumpNoConnectCheck";
                        }
                        else if (type == TransferType.NativeToPackages)
                        {
                            setting = "FileDumpNoConnectCheck";
                        }
                        else
                        {
                            setting = "ExtPasswordNoConnectCheck";
                        }

                        int? dumpImplemantatorID = transferSetup.Source.DumpImplementator.GetImplementatorID();
                        if (dumpImplemantatorID != null)
                        {
                            setting += dumpImplemantatorID.ToString();
                        }
                    }
                    else
                    {
                        return false;
                    }
                }

                if (setting == null)
                {
                    setting = "NoConnectCheck";
                }
                string noConnectCheckStr = side.Model.GetString(setting);

                if (String.IsNullOrEmpty(noConnectCheckStr))
                {
                    return false;
                }
                

                return noConnectCheckStr == "1";
            }
            catch
            {
                // We're not interested in parsing exceptions here
                return false;
            }

        }

        private string GetBuiltinSerialPortName()
        {
            try
            {
                string configEntry = Context.Settings.GetBuiltinSerialPortName(_currentDevice.side);

                if (configEntry.ToUpper().IndexOf("COM") == 0)
                {
                    return configEntry;
                }

                string[] parts = configEntry.Split(':');
                switch (parts.Length)
                {
                    case 1:
                        // I/O address
                        return PnpUtilities.GetSerialPortPathByIoAddress(Convert.ToUInt32(parts[0], 16));

                    case 2:
                        // Companion device
                        return PnpUtilities.GetSerialPortPathByCompanionDevice(parts[0], parts[1]);

                    default:
                        throw new FormatException("invalid serial port identifier");
                }
            }
            catch (Exception ex)
            {
                mLog.Error("Builtin serial port is misconfigured, " + ex.ToString());
                throw new Exception("Builtin serial port is misconfigured.", ex);
            }
        }

        private void StartWaiting(bool resume)
        {
            switch (_currentDevice.deviceType)
            {
                case DeviceType.UsbFlashDrive:
                case DeviceType.UsbZalvetorDevice:
                case DeviceType.UsbSerialPort:
                case DeviceType.UsbActiveSync:
                case DeviceType.UsbSmartCardReader:
                case DeviceType.BuiltinSerialPort:
                    if (!resume)
                    {
                        _lookForUSBToken = false;
                        if (DeviceType.UsbSmartCardReader == _currentDevice.deviceType)  //19320
                        {
                            _lookForUSBToken = true;
                        }
                    }
                    break;

                case DeviceType.BuiltinSmartCardReader:
                    break;

                default:
                    throw new NotImplementedException(
                        String.Format("Waiting for {0} is not implemented.", _currentDevice.deviceType));
            }
        }

        private DeviceConnectResult ScanConnectedDevices()
        {
            try
            {
                var devices = new List<ConnectedDeviceData>();
                foreach (var pnpGuidPair in _currentDevice.DeviceClasses)
                {
                    devices.AddRange(
                        PnpManager.Instance.ScanConnectedUsbDevices
                            (_currentDevice.side, pnpGuidPair.deviceClass, pnpGuidPair.deviceInterfaceClass));
                }

                if (_currentDevice.deviceType == DeviceType.UsbFlashDrive && Context.Settings.UseSdCard)
                {
                    // Scan for SD cards, only relevant for 3G hardware
                    devices.AddRange(PnpManager.Instance.ScanConnectedSdVolumes());
                }

                var deviceConnectResult = (
                    from connectedDeviceData in devices
                    select new {connectedDeviceData, deviceConnectResult = SetupConnectedDevice(connectedDeviceData)}
                    into a where (a.deviceConnectResult != DeviceConnectResult.NotConnected)
                    select a.deviceConnectResult).DefaultIfEmpty(DeviceConnectResult.NotConnected).First();

                return deviceConnectResult;
            }
            catch (Exception ex)
            {
                if (null != OnShowErrorMessageBox)
                {
                    OnShowErrorMessageBox(new ConnectException(ConnectError.ScanForConnectedDevices, ex));
                }

                GoToPreviousState();
                return DeviceConnectResult.NotConnected;
            }
        }

        private DeviceConnectResult SetupConnectedDevice(ConnectedDeviceData connectedDeviceData)
        {
            DeviceConnectResult deviceConnectResult = SetupConnectedDeviceInternal(connectedDeviceData);
            _currentDevice.pnp = connectedDeviceData;
            return deviceConnectResult;
        }

        private DeviceConnectResult SetupConnectedDeviceInternal(ConnectedDeviceData connectedDeviceData)
        {
            try
            {
            TransferSetup mTransferSetup = Context.TransferSetup;
            TransferSideSetup mTransferSide = mTransferSetup.GetSide(_currentDevice.side);

            // Link to pnp device data
            mTransferSide.PnpDeviceId = connectedDeviceData.logicalDevInfo.DeviceInstanceId;
            mTransferSide.DeviceInterfacePath = connectedDeviceData.deviceInterfacePath;

                switch (_currentDevice.deviceType)
                {
                    case DeviceType.UsbFlashDrive:
                        {
                            bool isReadOnly = false;

                            ConfigurationManager.CmDevice cmDevice = connectedDeviceData.logicalDevInfo.CmDevice;
                            foreach (string iface in cmDevice.GetDeviceInterfaces(KnownDeviceInterfaces.Volume))
                            {
                                foreach (string volumePathName in VolumeHelper.GetVolumePathNames(iface))
                                {
                                    System.IO.DriveInfo drive = new System.IO.DriveInfo(volumePathName);
                                    if (drive.IsReady)
                                    {
                                        switch (_currentDevice.side)
                                        {
                                            case Side.Source:
                                                if (this.OnHideWarningPanel != null)
                                                {
                                                    this.OnHideWarningPanel();
                                                }

                                                if (Context.Settings.SingleBackupLocation)
                                                {
                                                    PhoneDataLocation phoneDataLocation = new RemovablePhoneDataLocation(mTransferSetup.PhoneDataLocation.InstanceNaming.Value, volumePathName);
                                                    if (ValidateRestoreFolder(phoneDataLocation.Path))
                                                    {
                                                        ((RemovablePhoneDataLocation)mTransferSetup.PhoneDataLocation).RemovableDriveRootPath = volumePathName;

                                                        return DeviceConnectResult.Connected;
                                                    }
                                                    return DeviceConnectResult.Pending;
                                                }

                                                ((RemovablePhoneDataLocation)mTransferSetup.PhoneDataLocation).RemovableDriveRootPath = volumePathName;

                                                if (PseudoModalShowFoldersList())
                                                {
                                                    return DeviceConnectResult.Pending;
                                                }
                                                return DeviceConnectResult.NotConnected;

                                            case Side.Target:
                                                isReadOnly = NativeHelpers.IsVolumeReadOnly(volumePathName);
                                                if (!isReadOnly)
                                                {
                                                    if (this.OnHideWarningPanel != null)
                                                    {
                                                        this.OnHideWarningPanel();
                                                    }

                                                    if (mTransferSetup.TransferType == TransferType.UsbToUsbFormatConverter || mTransferSetup.TransferType == TransferType.ExodusPackFormatConverter)
                                                    {
                                                        mTransferSetup.DiskToUsbRestoreLocation = new RemovablePhoneDataLocation(mTransferSetup.PhoneDataLocation.InstanceNaming.Value, volumePathName);
                                                    }
                                                    else
                                                    {
                                                        ((RemovablePhoneDataLocation)mTransferSetup.PhoneDataLocation).RemovableDriveRootPath = volumePathName;
                                                    }
                                                    return DeviceConnectResult.Connected;
                                                }
                                                break;
                                        }
                                    }
                                }
                            }

                            if (isReadOnly)
                            {
                                if (null != OnShowWarningPanel)
                                {
                                    OnShowWarningPanel(new PhoneDataDirectoryException(PhoneDataDirectoryError.RemovableDrive_ReadOnly));
                                }
                            }
                            else
                            {
                                if (null != OnShowWarningPanel)
                                {
                                    OnShowWarningPanel(new PhoneDataDirectoryException(PhoneDataDirectoryError.RemovableDrive_CannotBeUsed));
                                }
                            }
                            return DeviceConnectResult.NotConnected;
                        }

                    case DeviceType.UsbActiveSync:
                        // ActiveSync emulation uses RAPI, it will send a notification
                        // when synchronization completes. Until then wait for more USB devices.
                        try
                        {
                            bool activeSyncStarted = false;
                            for (int i = 3; i > 0; i--)
                            {
                                try
                                {
                                    _rapiWatcher.Start(mTransferSetup.TransferInitTime.ToString());
                                    activeSyncStarted = true;
                                    break;
                                }
                                catch (COMException ex)
                                {
                                    if ((uint) ex.ErrorCode == 0x80080005)
                                    {
                                        // Server execution failed - try later
                                        continue;
                                    }
                                    throw;
                                }
                            }

                            if (!activeSyncStarted)
                            {
                                throw new InvalidOperationException("Unable to access the ActiveSync service.");
                            }

                            if (OnShowProgressDialog != null)
                            {
                                OnShowProgressDialog(ProgressDialogReason.WaitingForActiveSync, true);
                            }
                            return DeviceConnectResult.Pending;
                        }
                        catch (Exception ex)
                        {
                            if (OnShowErrorMessageBox != null)
                            {
                                OnShowErrorMessageBox(new ConnectException(ConnectError.ActiveSync, ex));
                            }

                            GoToPreviousState();
                            return DeviceConnectResult.NotConnected;
                        }

                    case DeviceType.UsbSerialPort:
                        {
                            string portPath;
                            try
                            {
                                portPath =
                                    connectedDeviceData.logicalDevInfo.GetRegistryKey(SetupDeviceRegistryKeyType.Device)
                                        .GetValue("PortName") as string;
                            }
                            catch (SetupApiException)
                            {
                                // No connection is available.
                                return DeviceConnectResult.NotConnected;
                            }

                            if (portPath != null)
                            {
                                PnpManager.Instance.SetSerialPortName(_currentDevice.side, portPath);
                                return DeviceConnectResult.Connected;
                            }
                            return DeviceConnectResult.NotConnected;
                        }

                    default:
                        return DeviceConnectResult.Connected;
                }
            }
            catch (Exception ex)
            {
                _log.Error("StateConnect.SetupConnectedDeviceInternal", ex);
                if (null != OnShowErrorMessageBox)
                {
                    OnShowErrorMessageBox(new ConnectException(ConnectError.SetupDevice, ex));
                }

                GoToPreviousState();
                return DeviceConnectResult.NotConnected;
            }
        }

        #region Folder selection

        private bool PseudoModalShowFoldersList()
        {
            if (_currentDevice != null)
            {
                ShowPortIndication(
                    PortIndicationStatus.WaitForConnection,
                    _currentDevice.GetPortsToIndicate(Context.Settings, Context.TransferSetup.RestoreStageType));
            }

            string[] directories;
            if (!TryGetRestoreDirectories(Context.TransferSetup.PhoneDataLocation, out directories))
            {
                return false;
            }

            if (OnShowFolderListDialog != null)
            {
                OnShowFolderListDialog(directories);
            }

            return true;
        }

        /// <summary>
        ///     Try getting the collection of restore directories and issue the appropriate error if anything goes
        ///     wrong.
        ///     If there was an error the error handling method will be invoked
        /// </summary>
        /// <returns>True if the folders successfully retrieved otherwise false</returns>
        private bool TryGetRestoreDirectories(PhoneDataLocation phoneDataLocation, out string[] directories)
        {
            bool isRemovableMedia = phoneDataLocation is RemovablePhoneDataLocation;

            bool rootDirExistsCheck = false;
            var rootDirHasDirectoriesCheck = false;

            string rootPath = string.Empty;
            directories = null;

            try
            {
                rootPath = phoneDataLocation.RootPath;

                rootDirExistsCheck = Directory.Exists(rootPath);
                directories = Directory.GetDirectories(rootPath);
                rootDirHasDirectoriesCheck = directories.Length > 0;
            }
            catch (Exception ex)
            {
                if (OnShowErrorMessageBox != null)
                {
                    OnShowErrorMessageBox(new PhoneDataDirectoryException(PhoneDataDirectoryError.General, ex));
                }
                return false;
            }

            if (!rootDirExistsCheck)
            {
                ShowConnectionError(new PhoneDataDirectoryException(isRemovableMedia
                    ? PhoneDataDirectoryError.DirDoesntExist_RemovableMedia
                    : PhoneDataDirectoryError.DirDoesntExist_LocalDrive));
                return false;
            }

            if (!rootDirHasDirectoriesCheck)
            {
                ShowConnectionError(new PhoneDataDirectoryException(isRemovableMedia
                    ? PhoneDataDirectoryError.DirIsEmpty_RemovableMedia
                    : PhoneDataDirectoryError.DirIsEmpty_LocalMedia));
                return false;
            }

            return true;
        }

        private void ShowConnectionError(ConnectException ex)
        {
            if (null != OnShowErrorMessageBox)
            {
                OnShowErrorMessageBox(ex);
            }
        }

        private bool ValidateRestoreFolder(string path)
        {
            bool isRemovableMedia = this.Context.TransferSetup.PhoneDataLocation is RemovablePhoneDataLocation;

            if (!Directory.Exists(path))
            {
                if (null != OnShowWarningPanel)
                {
                    OnShowWarningPanel(new PhoneDataDirectoryException(isRemovableMedia
                        ? PhoneDataDirectoryError.DirDoesntExist_RemovableMedia
                        : PhoneDataDirectoryError.DirDoesntExist_LocalDrive));
                }

                return false;
            }

            try
            {
                string[] files = Directory.GetFileSystemEntries(path);
                if (files.Length == 0)
                {
                    if (null != OnShowWarningPanel)
                    {
                        OnShowWarningPanel(new PhoneDataDirectoryException(isRemovableMedia
                            ? PhoneDataDirectoryError.DirIsEmpty_RemovableMedia
                            : PhoneDataDirectoryError.DirIsEmpty_LocalMedia));
                    }

                    return false;
                }

                return true;
            }
            catch (IOException ex)
            {
                if (null != OnShowWarningPanel)
                {
                    OnShowWarningPanel(new PhoneDataDirectoryException(
                        PhoneDataDirectoryError.General, ex));
                }

                return false;
            }
            catch (UnauthorizedAccessException ex)
            {
                if (null != OnShowWarningPanel)
                {
                    OnShowWarningPanel(new PhoneDataDirectoryException(
                        PhoneDataDirectoryError.General, ex));
                }

                return false;
            }
        }

        #endregion

        #endregion

        #region Faking

        private void SetupFaking()
        {
            switch (_currentDevice.deviceType)
            {
                case DeviceType.UsbZalvetorDevice:
                    PnpManager.Instance.SetupFaking(_currentDevice.side, FakeMode.UsbZalvetorDevice);
                    break;

                case DeviceType.UsbFlashDrive:
                    PnpManager.Instance.SetupFaking(_currentDevice.side, FakeMode.UsbFlashDrive);
                    break;

                case DeviceType.UsbSerialPort:
                    PnpManager.Instance.SetupFaking(_currentDevice.side, FakeMode.UsbSerialPort);
                    break;

                case DeviceType.UsbActiveSync:
                    PnpManager.Instance.SetupFaking(_currentDevice.side, FakeMode.UsbActiveSync);
                    break;

                case DeviceType.UsbSmartCardReader:
                    if (BothSidesUseSmartCardReader)
                    {
                        PnpManager.Instance.SetupFaking(Side.Source, FakeMode.UsbSerialPort);
                        PnpManager.Instance.SetupFaking(Side.Target, FakeMode.UsbSerialPort);
                    }
                    else
                    {
                        PnpManager.Instance.SetupFaking(_currentDevice.side, FakeMode.UsbSerialPort);
                    }
                    break;
            }
        }

        private bool BothSidesUseSmartCardReader
        {
            get
            {
                return
                    GetDeviceTypeForSide(Side.Source) == DeviceType.UsbSmartCardReader &&
                    GetDeviceTypeForSide(Side.Target) == DeviceType.UsbSmartCardReader;
            }
        }

        private DeviceType GetDeviceTypeForSide(Side side)
        {
            TransferSideSetup transferSide = this.Context.TransferSetup.GetSide(side);
            Settings settings = this.Context.Settings;

            switch (transferSide.Link.LinkType)
            {
                case LinkType.SeriaLink:
                    return (settings.BuiltinSerialPort) ? DeviceType.BuiltinSerialPort : DeviceType.UsbSerialPort;

                case LinkType.NetLink:
                    return (transferSide.UsesMsActiveSync) ? DeviceType.UsbActiveSync : DeviceType.UsbZalvetorDevice;

                case LinkType.Bluetooth:
                    return DeviceType.Bluetooth;

                case LinkType.SmartCardLink:
                    return
                        (settings.SimReaderType == SimReaderType.Builtin)
                            ? DeviceType.BuiltinSmartCardReader
                            : DeviceType.UsbSmartCardReader;

                default:
                    return DeviceType.None;
            }
        }
        #endregion

        #region Events

        private void OnDeviceInterfaceArrival(UsbDeviceArgs args)
        {
            Guid deviceInterfaceClassGuid = args.InterfaceClass;
            var deviceInterfacePath = args.DevicePath;
            
            Trace.Assert(true, "StateConnect.OnDeviceInterfaceArrival deviceInterfaceClassGuid is null");
            Trace.Assert(!string.IsNullOrEmpty(deviceInterfacePath), "StateConnect.OnDeviceInterfaceArrival deviceInterfacePath is null");

            _log.DebugFormat("StateConnect.OnDeviceInterfaceArrival guid:{0}, path:{1} ", deviceInterfaceClassGuid, deviceInterfacePath);

            if (_handlingDeviceArrival)
            {
                _logTempLogging.Debug("_handlingDeviceArrival is true. exiting to avoid concurrent invocation");
                return;
            }
            _handlingDeviceArrival = true;
            _logTempLogging.Debug("setting _handlingDeviceArrival to true. to avoid future concurrent invocations");
            try
            {
                if (_waitingForRemoveDevIface != null)
                {
                    _logTempLogging.DebugFormat("return because we're waiting for old device removal before we do anything else. \r\n_waitingForRemoveDevIface is '{0}'", _waitingForRemoveDevIface);
                    return;
                }

                // Look for _currentDevice first, because if that is null, we don't care about new devices and
                // the class GUIDs may be unknown (e.g. HID class)

                if (_currentDevice == null)
                {
                    _logTempLogging.DebugFormat("_currentDevice == null return because it's a some leftover notification; we're not waiting");
                    return;
                }

                _logTempLogging.DebugFormat("Trying to find a class with deviceInterfaceClass equal to {0}", deviceInterfaceClassGuid);
                var isClassAppropriate = _currentDevice.DeviceClasses.Any(
                    pnpGuidPair => pnpGuidPair.deviceInterfaceClass == deviceInterfaceClassGuid);
                _logTempLogging.DebugFormat("class {0}", isClassAppropriate ? "found" : "not found");
                _logTempLogging.DebugFormat("_lookForUSBToken is {0}", _lookForUSBToken);
                if (!isClassAppropriate && !_lookForUSBToken)
                {
                    return;
                }

                if (_currentDevice.pnp != null)
                {
                    // Device connection is already in progress.
                    _logTempLogging.Debug("_currentDevice.pnp != null - > return since setup in progress");
                    return;
                }

                _logTempLogging.DebugFormat("trying to OpenConnectedDevice with guid: {0}, path: {1}", deviceInterfaceClassGuid, deviceInterfacePath);
                DeviceConnectResult deviceConnectResult = OpenConnectedDevice(deviceInterfaceClassGuid, deviceInterfacePath);
                _logTempLogging.DebugFormat("DeviceConnection result is {0}", deviceConnectResult);
                switch (deviceConnectResult)
                {
                    case DeviceConnectResult.Connected:
                        if (this._devicesHelper.IsDevicePathFaked(deviceInterfacePath))
                        {
                            //[NIRC-353]after we computer is connected via padworks/Arlsoft we rearm oneshot, otherwise on target disconnect rearm noted done...
                            if (HardwareDescriptor.IsOneshot)
                            {
                                PnpManager.Instance.SetupFaking(Side.Source, FakeMode.UsbZalvetorDevice);
                            }

                            this.DeviceConnected(false);
                        }
                        else if (Exodus.Core.Properties.Settings.Default.ApplicationType == Exodus.Types.ApplicationType.Express)
                        {
                            this.DeviceConnected(false);
                        }   
                        break;

                    case DeviceConnectResult.NotConnected:
                        break;

                    case DeviceConnectResult.Pending:
                        break;
                }
            }
            finally
            {
                _handlingDeviceArrival = false;
                _logTempLogging.Debug("OnDeviceInterfaceArrival finally section");
            }
        }

        private DeviceConnectResult OpenConnectedDevice(Guid deviceInterfaceClass, string deviceInterfacePath)
        {
            try
            {
                var isOneshot = HardwareDescriptor.IsOneshot;
                Trace.Assert(_currentDevice != null, "StateConnect.OpenConnectedDevice _currentDevice is null");
                _logTempLogging.DebugFormat("calling PnpManager.Instance.OpenConnectedUsbDevice");
                Trace.Assert(true, "deviceInterfaceClass is null");
                Trace.Assert(!string.IsNullOrEmpty(deviceInterfacePath), "deviceInterfacePath is null");
                var connectedDeviceData = PnpManager.Instance.OpenConnectedUsbDevice(
                    _currentDevice.side, deviceInterfaceClass, deviceInterfacePath, isOneshot);
                if (connectedDeviceData == null)
                {
                    _logTempLogging.Debug("connectedDeviceData is null");
                    if (_currentDevice.deviceType == DeviceType.UsbFlashDrive && Context.Settings.UseSdCard)
                    {
                        _logTempLogging.Debug("trying to PnpManager.Instance.OpenConnectedSdVolume");
                        connectedDeviceData =
                            PnpManager.Instance.OpenConnectedSdVolume(deviceInterfaceClass, deviceInterfacePath);

                        if (connectedDeviceData == null)
                        {
                            return DeviceConnectResult.NotConnected;
                        }
                    }
                    else
                    {
                        return DeviceConnectResult.NotConnected;
                    }
                }
                _logTempLogging.Debug("calling SetupConnectedDevice");
                return SetupConnectedDevice(connectedDeviceData);
            }
            catch (Exception ex)
            {
                _log.Error("StateConnect.OpenConnectedDevice exception", ex);

                // Display an error and return to main screen
                if (OnShowErrorMessageBox != null)
                {
                    OnShowErrorMessageBox(new ConnectException(ConnectError.DeviceOpenConnected, ex));
                }
                _log.Debug("Try to go to prev state");
                GoToPreviousState();
                return DeviceConnectResult.NotConnected;
            }
        }

        private void OnDeviceInterfaceRemoval(UsbDeviceArgs args)
        {
            Guid usbInterfaceClass = args.InterfaceClass;
            var deviceInterfacePath = args.DevicePath;

            if (_waitingForRemoveDevIface != null)
            {
                if (String.Equals(deviceInterfacePath, _waitingForRemoveDevIface, StringComparison.OrdinalIgnoreCase))
                {
                    _waitingForRemoveDevIface = null;
                    if (OnHideProgressDialog != null)
                    {
                        OnHideProgressDialog();
                    }
                    ConnectCurrentDevice();
                }
                return;
            }

            if (_currentDevice != null &&
                _currentDevice.pnp != null &&
                    String.Equals(
                        _currentDevice.pnp.deviceInterfacePath, deviceInterfacePath,
                        StringComparison.OrdinalIgnoreCase))
            {
                if (IsNoWaitConnectionPhone())
                {
                    return;
                }
                DeviceDisconnected();

                if (Exodus.Core.Properties.Settings.Default.ApplicationType == Exodus.Types.ApplicationType.UFED && HardwareDescriptor.IsOneshot)
                {
                    //DisArm/ReArmOneShot on pnp remove
                    PnpManager.Instance.DisarmOneshot();
                    PnpManager.Instance.ClearOneshotPortFake();
                    PnpManager.Instance.ArmOneshot(FakeMode.UsbZalvetorDevice);
                }
            }
        }

        private void DeviceConnected(bool forceShow)
        {
            TransferSetup t = Context.TransferSetup;

            if (_currentDevice.deviceType == DeviceType.UsbFlashDrive)
            {
                if (_currentDevice.side == Side.Target)
                {
                    var volume = new DriveInfo(t.PhoneDataLocation.RootPath);
                    double f = volume.AvailableFreeSpace;
                    if (f > DRIVE_ALMOST_FULL)
                    {
                        if (this.HandleTargetFlashDrive())
                        {
                            return;
                        }
                    }
                    else if (f <= DRIVE_ALMOST_FULL && f > DRIVE_FULL)
                    {
                        BackupDriveFull(this, new BackupDriveFullArgs(BackupDriveFreeSpaceEnum.AlmostFull));
                    }
                    else if (f <= DRIVE_FULL)
                    {
                        BackupDriveFull(this, new BackupDriveFullArgs(BackupDriveFreeSpaceEnum.Full));
                        return;
                    }
                }
                else
                {
                    // UsbFlashDrive can be connected as a source only if the restore folder is selected manually.
                    ConnectNextDevice();
                    return;
                }
            }

            if (Context.Settings.UsbSwitchComPort > 0)
            {
                try
                {
                    UsbSwitchController.IndicateDeviceConnected(_currentDevice.side);
                }
                catch (UsbSwitchController.UsbSwitchControllerException)
                {
                    // Ignore errors (that may happen when LEDs are not installed).
                }
            }

            var indicatedPorts = _currentDevice.GetPortsToIndicate(Context.Settings, t.RestoreStageType);
            //[NIRC-1601] Since we don't know(?) if it's serial or usb arrival, we are checking both (:-
            var isIndicatedPortSerial = indicatedPorts.Contains(Exodus.Core.PortIndication.IndicatedPort.SerialSource) ||
                                        indicatedPorts.Contains(Exodus.Core.PortIndication.IndicatedPort.SerialTarget);
            if (isIndicatedPortSerial)
            {
                ShowPortIndication(PortIndicationStatus.WaitForConnection, indicatedPorts);
            }
            else
            {
                ShowPortIndication(forceShow ? PortIndicationStatus.WaitForConnection : PortIndicationStatus.Connected, indicatedPorts);
            }

            if (this.OnDeviceConnected != null)
            {
                OnDeviceConnected();
            }
        }

        protected virtual bool HandleTargetFlashDrive()
        {
            this.ConnectNextDevice();
            return true;
        }

        private void DeviceDisconnected()
        {
            StopRapiWatcher();

            if (OnHideProgressDialog != null)
            {
                OnHideProgressDialog();
            }

            if (OnHideWarningPanel != null)
            {
                OnHideWarningPanel();
            }

            if (OnWaitingForDevice != null)
            {
                OnWaitingForDevice(null);
            }

            IndicatedPort[] indicatedPorts = _currentDevice.GetPortsToIndicate(
                Context.Settings, Context.TransferSetup.RestoreStageType);

            if (_currentDevice.deviceType != DeviceType.BuiltinSmartCardReader
                && _currentDevice.deviceType != DeviceType.BuiltinSerialPort)
            {
                ShowPortIndication(PortIndicationStatus.WaitForConnection, indicatedPorts);
            }
            else
            {
                ShowPortIndication(PortIndicationStatus.Connected, indicatedPorts);
            }

            _currentDevice.pnp = null;

            if (OnHideFolderListDialog != null)
            {
                OnHideFolderListDialog();
            }

            if (Context.Settings.UsbSwitchComPort <= 0)
            {
                return;
            }

            try
            {
                UsbSwitchController.IndicateDeviceDisconnected(_currentDevice.side);
            }
            catch (UsbSwitchController.UsbSwitchControllerException)
            {
                // Ignore errors (that may happen when LEDs are not installed).
            }
        }

        private void ShowPortIndication(PortIndicationStatus status, IndicatedPort[] indicatedPorts)
        {
            if (OnShowPortIndication != null)
            {
                OnShowPortIndication(status, PnpManager.Instance.IsPortsAreSwapped, indicatedPorts);
            }
        }

        #endregion

        #region User actions

        public void ConnectLater()
        {
            TransferSetup t = Context.TransferSetup;

            t.TransferStage = TransferStage.Transfer;
            ShowPortIndication(
                PortIndicationStatus.Off,
                _currentDevice.GetPortsToIndicate(Context.Settings, t.RestoreStageType));

            _currentDevice = null;
            ConnectNextDevice();
        }

        public void CancelWaitingForWmDevices()
        {
            ClearInstanceFolderName();
            GoToPreviousState();
        }

        public void DontSelectFolder()
        {
            ClearInstanceFolderName();
            GoToPreviousState();
        }

        public bool ShowCancelButton
        {
            get { return CanLeave; }
        }

        public void CancelConnectingDevices()
        {
            if (CanLeave == false)
            {
                throw new Exception("Cancel is not allowed.");
            }

            TransferSetup t = Context.TransferSetup;

            if (t.TransferStage == TransferStage.Restore) //Restore stage - remove ufex form network 
            {
                mLog.Info("StateConnect.CancelConnectingDevices Trying to delete last backup data...");
                t.PhoneDataLocation.ClearDataLocation();
            }

            if ((t.TransferType == TransferType.DeviceToDevice) && (t.TransferStage == TransferStage.Restore))
            {
                // Dev to dev restore was canceled manually, clear the backup data and go straight to initialize screen
                GoHome();
            }
            else if ((t.TransferType == TransferType.UsbToUsbFormatConverter) || (t.TransferType == TransferType.NativeToExodusPack)
                    || ((t.TransferType == TransferType.ExodusPackFormatConverter) && (t.TransferStage == TransferStage.Restore)))
            {
                this.Fire(DeviceConnectionCanceled);
            }
            else
            {
                this.FireTriggerForCancel();
            }
        }

        protected virtual void FireTriggerForCancel()
        {
            GoToPreviousState();
        }

        /// <summary>
        /// sets the selected folder on the location object
        /// </summary>
        /// <param name="path">the user's folder. Can be an absolute or a relative one.</param>
        public void SelectFolder(string path)
        {
            var phoneDataLocation = Context.TransferSetup.PhoneDataLocation;

            if (path.StartsWith(phoneDataLocation.RootPath))
            {
                path = path.Substring(phoneDataLocation.RootPath.Length).TrimStart(Path.DirectorySeparatorChar);
            }

            phoneDataLocation.InstanceFolderName = path;

            FinalizeFolderSelection();
        }

        private void FinalizeFolderSelection()
        {
            if (_currentDevice != null)
            {
                OnDeviceConnected();
            }

            ConnectNextDevice();
        }

        public virtual void ContinueToNextDevice()
        {
            ConnectNextDevice();
        }

        public SimReaderType SimReaderType
        {
            get { return Context.Settings.SimReaderType; }
        }

        #endregion

        #region UI delegates

        public delegate void ShowMessageDelegate(ConnectException connectExcetion);

        public event ShowMessageDelegate OnShowWarningPanel;

        /// <summary>
        /// The Method that will hide the warning panel there's no need for it's own args
        /// </summary>
        public event MethodInvoker OnHideWarningPanel;

        public event ShowMessageDelegate OnShowErrorMessageBox;

        public delegate void ShowEmptyFolderMessageBoxDelegate(ConnectException connectExcetion);

        public event ShowEmptyFolderMessageBoxDelegate OnShowEmptyFolderMessageBox;

        public event ShowMessageDelegate OnShowEmphasizedErrorMessageBox;

        public enum ProgressDialogReason
        {
            DisconnectWindowsMobileDevice,
            WaitingForActiveSync
        };

        public delegate void ShowProgressDialogDelegate(ProgressDialogReason reason, bool showDelayed);

        public event ShowProgressDialogDelegate OnShowProgressDialog;

        public event MethodInvoker OnHideProgressDialog;
        public delegate void ShowNormalDeviceInfoDelegate(Side side, bool portsSwapped, DeviceType deviceType, string modelName, LinkInfo linkInfo);

        public event ShowNormalDeviceInfoDelegate OnShowNormalDeviceInfo;

        public delegate void ShowUsbFlashDriveInfoDelegate(Side side, bool sdCardAvailable);

        public event ShowUsbFlashDriveInfoDelegate OnShowUsbFlashDriveInfo;

        public delegate void UpdatePhoneHelpDelegate(Side side, DeviceType deviceType);

        public event UpdatePhoneHelpDelegate OnUpdatePhoneHelp;

        public delegate void CleanUpHTMLHelp();

        public event CleanUpHTMLHelp OnCleanUpHTMLHelp;

        public delegate void ShowPortIndicationDelegate(PortIndicationStatus status, bool portsSwapped, IndicatedPort[] ports);

        public event ShowPortIndicationDelegate OnShowPortIndication;

        public delegate void WaitingForDeviceDelegate(bool? allowConnectLaterSkipping);

        public event WaitingForDeviceDelegate OnWaitingForDevice;
        /// <summary>
        /// Current device connected.
        /// can be invoked more than once
        /// </summary>
        public event MethodInvoker OnDeviceConnected;

        public event EventHandler<BackupDriveFullArgs> BackupDriveFull;

        public delegate void ShowFolderListDialogDelegate(string[] directories);

        public event ShowFolderListDialogDelegate OnShowFolderListDialog;
        public event MethodInvoker OnHideFolderListDialog;
        #endregion

        #region Helper Classes

        protected class Device
        {
            public Side side;
            public DeviceType deviceType;
            public ConnectedDeviceData pnp;

            public struct PnpGuidPair
            {
                public Guid deviceClass;
                public Guid deviceInterfaceClass;
            }

            public IEnumerable<PnpGuidPair> DeviceClasses
            {
                get
                {
                    switch (deviceType)
                    {
                        case DeviceType.UsbZalvetorDevice:
                            return new[]
                                {
                                    new PnpGuidPair 
                                    { 
                                        deviceClass = KnownDeviceClasses.ZalvetorDevices, 
                                        deviceInterfaceClass = KnownDeviceInterfaces.UsbDevice 
                                    },
                                    new PnpGuidPair 
                                    { 
                                        deviceClass = KnownDeviceClasses.Volume, 
                                        deviceInterfaceClass = KnownDeviceInterfaces.Volume 
                                    },
                                    new PnpGuidPair 
                                    { 
                                        deviceClass = KnownDeviceClasses.CDROM, 
                                        deviceInterfaceClass = KnownDeviceInterfaces.Volume 
                                    },
                                    new PnpGuidPair 
                                    { 
                                        deviceClass = KnownDeviceClasses.USB, 
                                        deviceInterfaceClass = KnownDeviceInterfaces.UsbHub 
                                    }
                                };

                        case DeviceType.UsbFlashDrive:
                            return new[]
                                {
                                    new PnpGuidPair 
                                    { 
                                        deviceClass = KnownDeviceClasses.Volume, 
                                        deviceInterfaceClass = KnownDeviceInterfaces.Volume 
                                    }
                                };

                        case DeviceType.UsbSerialPort:
                        case DeviceType.BuiltinSerialPort:
                            return new[]
                                {
                                    new PnpGuidPair
                                    {
                                        deviceClass = KnownDeviceClasses.Ports,
                                        deviceInterfaceClass = KnownDeviceInterfaces.ComPort
                                    }
                                };

                        case DeviceType.UsbSmartCardReader:
                        case DeviceType.BuiltinSmartCardReader:
                            return new[]
                                {
                                    new PnpGuidPair
                                    {
                                        deviceClass = KnownDeviceClasses.SmartCardReader,
                                        deviceInterfaceClass = KnownDeviceInterfaces.SmartCardReader
                                    }
                                };

                        case DeviceType.UsbActiveSync:
                            return new[]
                                {
                                    new PnpGuidPair
                                    {
                                        deviceClass = KnownDeviceClasses.Net,
                                        deviceInterfaceClass = KnownDeviceInterfaces.NdisLan
                                    }
                                };

                        default:
                            throw new InvalidOperationException(
                                String.Format("No known device classes for device type {0}.", deviceType));
                    }
                }
            }

            public IndicatedPort[] GetPortsToIndicate(Settings settings, RestoreStageType restoreStageType)
            {
                switch (side)
                {
                    case Side.Source:
                        if (deviceType == DeviceType.UsbFlashDrive && settings.UseSdCard)
                        {
                            return new[] { IndicatedPort.UsbSource, IndicatedPort.SdCard };
                        }
                        if (deviceType == DeviceType.BuiltinSmartCardReader)
                        {
                            return new[] { IndicatedPort.Sim };
                        }
                        if (deviceType == DeviceType.BuiltinSerialPort)
                        {
                            return new[] { IndicatedPort.SerialSource };
                        }
                        if (deviceType == DeviceType.Bluetooth)
                        {
                            return new[] { IndicatedPort.BlueTooth };
                        }
                        return new IndicatedPort[1] {IndicatedPort.UsbSource};

                    case Side.Target:
					    if (deviceType == DeviceType.UsbFlashDrive && settings.UseSdCard && restoreStageType != RestoreStageType.UsbFlashItUp)
					    {
                            return new[] { IndicatedPort.UsbTarget, IndicatedPort.SdCard };
					    }
                        if (deviceType == DeviceType.BuiltinSmartCardReader)
                        {
                            return new[] { IndicatedPort.Sim };
                        }
                        if (deviceType == DeviceType.BuiltinSerialPort)
                        {
                            return new[] { IndicatedPort.SerialTarget };
                        }
                        if (deviceType == DeviceType.Bluetooth)
                        {
                            return new[] { IndicatedPort.BlueTooth };
                        }
                        return new[] { IndicatedPort.UsbTarget };
                }

                throw new InvalidOperationException();
            }
        }

        public class ConnectException : Exception
        {
            public ConnectException(ConnectError connectError)
            {
                ConnectError = connectError;
            }

            public ConnectException(ConnectError connectError, Exception innerException)
                : base(null, innerException)
            {
                ConnectError = connectError;
            }

            public ConnectException(Exception innerException)
                : base(null, innerException)
            {
            }

            public ConnectException()
            {
            }

            public ConnectError? ConnectError { get; private set; }
        }

        public class PhoneDataDirectoryException : ConnectException
        {
            public PhoneDataDirectoryError PhoneDataDirectoryError { get; private set; }

            public PhoneDataDirectoryException(PhoneDataDirectoryError phoneDataDirectoryError, Exception innerException)
                : base(innerException)
            {
                PhoneDataDirectoryError = phoneDataDirectoryError;
            }

            public PhoneDataDirectoryException(PhoneDataDirectoryError phoneDataDirectoryError)
            {
                PhoneDataDirectoryError = phoneDataDirectoryError;
            }
        }
        #endregion

        #region Enums
        public enum ConnectError
        {
            DeviceOpenConnected,
            DeviceConnect,
            ScanForConnectedDevices,
            OtherUserRunningActiveSync,
            ActiveSync,
            SetupDevice,
            General
        }

        public enum DeviceType
        {
            None,
            UsbFlashDrive,
            UsbZalvetorDevice,
            UsbSerialPort,
            UsbActiveSync,
            UsbSmartCardReader,
            BuiltinSmartCardReader,
            BuiltinSerialPort,
            Bluetooth
        }

        public enum PhoneDataDirectoryError
        {
            DirDoesntExist_RemovableMedia,
            DirDoesntExist_LocalDrive,
            DirIsEmpty_RemovableMedia,
            DirIsEmpty_LocalMedia,
            RemovableDrive_ReadOnly,
            RemovableDrive_CannotBeUsed,
            General
        }

        private enum DeviceConnectResult
        {
            NotConnected,
            Connected,
            Pending,
            Skip,
        }

        private enum WaitForActiveSyncRemoveResult
        {
            NotRequired,
            Waiting
        }

        #endregion
    }
}
