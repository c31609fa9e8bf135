/*
 * Turns USB arrival and removal notifications and auto-detection progress from the event
 * aggregator into per-side (source and target) state and internal events. The static constructor
 * resolves its services from the Unity container and subscribes the handlers. An arrival records
 * the device and raises a connected event when the device is on an enabled side. A removal finds
 * which side holds the device and clears that side, unless the current state is an operation.
 * Detection results are stored per side under one lock and filtered later by GetResults; on
 * oneshot or escape hardware only the source side is enabled or queried.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Zalvetor.Exodus.Devices;
using Zalvetor.Exodus.Devices.AutoDetect;
using Zalvetor.Exodus.Devices.AutoDetect.Events;
using Zalvetor.Exodus.Devices.Common.Helpers;
using Zalvetor.Exodus.Devices.Connectivity.Events;
using Zalvetor.Exodus.Devices.Common.Models;
using Zalvetor.Exodus.Devices.Common.Services;
using Zalvetor.Exodus.Infrastructure.Events;
using Exodus.Core.Helpers;
using Exodus.Core.States.Operations;
using Exodus.Types;
using log4net;
using Microsoft.Practices.Unity;
using Zalvetor.Exodus.Utilities;

namespace Exodus.Core.States
{
    public static class AutoDetect
    {
        #region Events

        /// <summary>
        /// Each event starts with an empty delegate, so it can be raised without a null check even
        /// when nobody has subscribed.
        /// </summary>
        internal static event Action SourceConnected = delegate { };

        internal static event Action TargetConnected = delegate { };

        internal static event Action SourceDisconnected = delegate { };

        internal static event Action TargetDisconnected = delegate { };

        internal static event Action SourceDetectionStarted = delegate { };

        internal static event Action TargetDetectionStarted = delegate { };

        /// <summary>
        /// Subscribers get the raw detection list from AutoDetectionCompleted, not the list that
        /// GetResults filters.
        /// </summary>
        internal static event Action<IList<IPhoneModelsContainer>> SourceDetected = delegate { };

        internal static event Action<IList<IPhoneModelsContainer>> TargetDetected = delegate { };

        #endregion

        #region members

        private static readonly ILog _log;
        private static readonly IEventAggregator _eventAggregator;
        private static readonly IAutoDetectManager _autoDetectManager;
        private static readonly IDevicesHelper _devicesHelper;
        private static readonly IUsbService _usbService;
        /// <summary>
        /// Last detection list for each side: written when detection completes, read by GetResults,
        /// and reset to null when that side is cleared.
        /// </summary>
        private static IList<IPhoneModelsContainer> _sourceResult;
        private static IList<IPhoneModelsContainer> _targetResult;
        /// <summary>
        /// Stored as long so Interlocked.Read and Interlocked.Exchange can be used; 1 means
        /// connected and 0 means not.
        /// </summary>
        private static long _isSourceDeviceConnected;
        private static long _isTargetDeviceConnected;
        /// <summary>
        /// Device last recorded on each side; GetSide compares a removed device against these to
        /// decide which side to clear.
        /// </summary>
        private static UsbDevice _sourceUsbDevice;
        private static UsbDevice _targetUsbDevice;
        /// <summary>
        /// Serializes the arrival, removal and detection handlers with the result reads in
        /// GetResults.
        /// </summary>
        private static readonly object _sync;
        /// <summary>
        /// Invoked by CurrentStateIsOperation; it is null until SetCurrentStateGetter has been
        /// called.
        /// </summary>
        private static Func<IState> _getCurrentState;

        #endregion

        #region CTOR

        /// <summary>
        /// Runs once, on first access to the class, so handlers only start receiving events after
        /// something touches AutoDetect.
        /// </summary>
        static AutoDetect()
        {
            // The lock is created before the subscriptions below, because the handlers take it as
            // soon as events can arrive.
            _sync = new object();

            _log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

            _log.Debug("AutoDetect c'tor");

            _eventAggregator = Unity.Instance.Resolve<IEventAggregator>();
            _autoDetectManager = Unity.Instance.Resolve<IAutoDetectManager>();
            _devicesHelper = Unity.Instance.Resolve<IDevicesHelper>();
            _usbService = Unity.Instance.Resolve<IUsbService>();

            // Arrival and removal subscriptions also pass IsDevicePathFaked, which tests the
            // event's device path.
            _eventAggregator.GetEvent<UsbDeviceArrival>().Subscribe(OnDeviceArrival, IsDevicePathFaked);
            _eventAggregator.GetEvent<UsbDeviceRemoval>().Subscribe(OnDeviceRemoval, IsDevicePathFaked);
            _eventAggregator.GetEvent<AutoDetectionStarted>().Subscribe(OnAutoDetectionStarted);
            _eventAggregator.GetEvent<AutoDetectionCompleted>().Subscribe(OnAutoDetectionCompleted);
        }

        #endregion

        #region public static methods

        /// <summary>
        /// Must be set before a removal of a tracked device is handled, because that path calls the
        /// getter.
        /// </summary>
        public static void SetCurrentStateGetter(Func<IState> currentStateGetter)
        {
            _getCurrentState = currentStateGetter;
        }

        private static bool IsDevicePathFaked(UsbDeviceArgs args)
        {
            return _devicesHelper.IsDevicePathFaked(args.DevicePath);
        }

        /// <summary>
        /// Returns true only if PnpManager places the driver key on that side and auto-detection is
        /// enabled for that side. For example, a device on the source side returns false while
        /// source detection is disabled.
        /// </summary>
        private static bool ShouldRaiseDeviceConnectivityEvent(Side side, string driverKey)
        {
            var deviceOnSide = PnpManager.Instance.IsDeviceOnSide(side, driverKey);
            if (deviceOnSide)
            {
                var isEnabled = _autoDetectManager.IsEnabled(side);
                if (isEnabled)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Unknown paths are ignored. Each side is checked on its own, so a device that PnpManager
        /// reports on both sides is recorded on both.
        /// </summary>
        private static void OnDeviceArrival(UsbDeviceArgs args)
        {
            lock (_sync)
            {
                var usbDevice = _usbService.GetDeviceByPath(args.DevicePath, false);
                if (usbDevice == null)
                    return;

                // This outer enabled check skips the PnpManager lookup for a disabled side;
                // ShouldRaiseDeviceConnectivityEvent repeats it.
                if (_autoDetectManager.IsEnabled(Side.Source))
                {
                    var source = ShouldRaiseDeviceConnectivityEvent(Side.Source, usbDevice.DriverKey);
                    if (source)
                        OnSourceDeviceArrival(usbDevice);
                }

                if (_autoDetectManager.IsEnabled(Side.Target))
                {
                    var target = ShouldRaiseDeviceConnectivityEvent(Side.Target, usbDevice.DriverKey);
                    if (target)
                        OnTargetDeviceArrival(usbDevice);
                }
            }
        }

        /// <summary>
        /// The device and the flag are set before SourceConnected is raised, so subscribers see the
        /// updated state. Subscribers run while _sync is held.
        /// </summary>
        private static void OnSourceDeviceArrival(UsbDevice device)
        {
            _sourceUsbDevice = device;
            IsSourceDeviceConnected = true;
            SourceConnected();
        }

        private static void OnTargetDeviceArrival(UsbDevice device)
        {
            _targetUsbDevice = device;
            IsTargetDeviceConnected = true;
            TargetConnected();
        }

        /// <summary>
        /// Devices that match neither stored side are ignored. GetSide tests source first, so a
        /// device stored on both sides clears only the source.
        /// </summary>
        private static void OnDeviceRemoval(UsbDeviceArgs args)
        {
            lock (_sync)
            {
                _log.Debug("OnDeviceRemoval()");
                var usbDevice = _usbService.GetDeviceByPath(args.DevicePath, true);
                // GetSide(null) can match a side that has no stored device, because
                // object.Equals(null, null) is true; the null check below keeps that from clearing
                // anything.
                var side = GetSide(usbDevice);
                if (usbDevice != null && side.HasValue)
                {
                    switch (side.Value)
                    {
                        case Side.Source:

                            OnSourceDeviceRemoval();
                            break;

                        case Side.Target:

                            OnTargetDeviceRemoval();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// While an operation state is current, the source stays recorded, with its flag and
        /// results, even though the device is gone.
        /// </summary>
        private static void OnSourceDeviceRemoval()
        {
            if (!CurrentStateIsOperation) // Clear only if transfer w'ont take place
                ClearSource();
        }

        private static void OnTargetDeviceRemoval()
        {
            if (!CurrentStateIsOperation) // Clear only if transfer w'ont take place
                ClearTarget();
        }

        /// <summary>
        /// Clears both sides without checking the state or taking _sync, raising SourceDisconnected
        /// and then TargetDisconnected.
        /// </summary>
        internal static void Clear()
        {
            ClearSource();
            ClearTarget();
        }

        /// <summary>
        /// Resets the flag, the device and the stored results before raising SourceDisconnected, so
        /// subscribers see an empty side.
        /// </summary>
        private static void ClearSource()
        {
            _log.Debug("ClearSource()");
            IsSourceDeviceConnected = false;
            _sourceUsbDevice = null;
            _sourceResult = null;
            SourceDisconnected();
        }

        private static void ClearTarget()
        {
            _log.Debug("ClearTarget()");
            IsTargetDeviceConnected = false;
            _targetUsbDevice = null;
            _targetResult = null;
            TargetDisconnected();
        }

        /// <summary>
        /// True when the current state derives from StateOperationBase; it calls the getter, so the
        /// getter must already be set.
        /// </summary>
        private static bool CurrentStateIsOperation
        {
            get { return _getCurrentState() is StateOperationBase; }
        }

        /// <summary>
        /// Uses static object.Equals, so the stored devices decide the match; source is tested
        /// before target.
        /// </summary>
        private static Side? GetSide(UsbDevice usbDevice)
        {
            if (Equals(_sourceUsbDevice, usbDevice))
                return Side.Source;

            if (Equals(_targetUsbDevice, usbDevice))
                return Side.Target;

            return null;
        }

        /// <summary>
        /// Raises the internal start event for the matching side while holding the lock; any other
        /// side value throws.
        /// </summary>
        private static void OnAutoDetectionStarted(AutoDetectionArgs args)
        {
            lock (_sync)
            {
                switch (args.Side)
                {
                    case Side.Source:
                        SourceDetectionStarted();
                        break;
                    case Side.Target:
                        TargetDetectionStarted();
                        break;
                    default:
                        throw new NotSupportedException(string.Format("Side {0} is not supported", args.Side));
                }
            }
        }

        /// <summary>
        /// This method is being called whenever Auto detection completed.
        /// </summary>
        /// <param name="args"></param>
        private static void OnAutoDetectionCompleted(AutoDetectionCompletedArgs args)
        {
            // The handler is chosen under the lock but invoked after the lock is released, so
            // detection subscribers run outside _sync.
            Action<IList<IPhoneModelsContainer>> handler;

            lock (_sync)
            {
                switch (args.Side)
                {
                    case Side.Source:
                        _sourceResult = args.Detections;
                        handler = SourceDetected;
                        break;
                    case Side.Target:
                        _targetResult = args.Detections;
                        handler = TargetDetected;
                        break;
                    default:
                        throw new NotSupportedException(string.Format("Side {0} is not supported", args.Side));

                }
            }

            handler(args.Detections);
        }

        /// <summary>
        /// Oneshot or escape hardware uses only the source side; Start, Stop, GetResults and
        /// IsAutoDetectInProgress skip the target on it.
        /// </summary>
        private static bool IsSourceOnly()
        {
            return HardwareDescriptor.IsOneshot || HardwareDescriptor.HardwareType == HardwareType.Escape;
        }

        /// <summary>
        /// Any nonzero value counts as connected; Interlocked.Read gives an atomic 64-bit read even
        /// in a 32-bit process.
        /// </summary>
        private static bool IsSourceDeviceConnected
        {
            get { return Interlocked.Read(ref _isSourceDeviceConnected) > 0; }
            set { Interlocked.Exchange(ref _isSourceDeviceConnected, value ? 1 : 0); }
        }

        private static bool IsTargetDeviceConnected
        {
            get { return Interlocked.Read(ref _isTargetDeviceConnected) > 0; }
            set { Interlocked.Exchange(ref _isTargetDeviceConnected, value ? 1 : 0); }
        }

        /// <summary>
        /// On source-only hardware the target side reports not busy without asking the manager.
        /// Unknown sides return false instead of throwing.
        /// </summary>
        internal static bool IsAutoDetectInProgress(Side side)
        {
            switch (side)
            {
                case Side.Source:
                    return _autoDetectManager.IsBusy(side);
                case Side.Target:
                    // Oneshot & escape support source only
                    return !IsSourceOnly() && _autoDetectManager.IsBusy(side);
                default:
                    return false;
            }
        }

        /// <summary>
        /// On source-only hardware a target request returns null at once. Otherwise the stored list
        /// is read under the lock and filtered outside it, using the side's PhoneFeatures. The
        /// stored list is null if no detection has completed or the side was cleared.
        /// </summary>
        internal static IList<IPhoneModelsContainer> GetResults(TransferSetup transferSetup, Side side)
        {
            if (IsSourceOnly() && side == Side.Target)
                return null;

            IList<IPhoneModelsContainer> results;

            lock (_sync)
            {
                switch (side)
                {
                    case Side.Source:
                        results = _sourceResult;
                        break;

                    case Side.Target:
                        results = _targetResult;
                        break;

                    default:
                        throw new NotSupportedException(string.Format("Side {0} is not supported", side));
                }
            }

            var fitleredContainers = PhoneModelHelper.GetFilteredModelsContainers(results, side, transferSetup.GetSide(side).PhoneFeatures);

            // Logs a count of 0 when the filter returns null.
            _log.DebugFormat("GetResults() - fitleredContainers.Count: {0}", fitleredContainers == null ? 0 : fitleredContainers.Count);

            return fitleredContainers;
        }

        /// <summary>
        /// Stop followed by Start re-enables detection; the target is skipped on source-only
        /// hardware.
        /// </summary>
        public static void Restart()
        {
            Stop();
            Start();
        }

        public static void Start()
        {
            _autoDetectManager.Enable(Side.Source);
            if (IsSourceOnly())
                return;

            _autoDetectManager.Enable(Side.Target);
        }

        public static void Stop()
        {
            _autoDetectManager.Disable(Side.Source);
            if (IsSourceOnly())
                return;
            _autoDetectManager.Disable(Side.Target);
        }

        internal static bool IsEnabled(Side side)
        {
            return _autoDetectManager.IsEnabled(side);
        }

        /// <summary>
        /// Reads the interlocked flags; unlike IsAutoDetectInProgress, an unknown side throws.
        /// </summary>
        internal static bool IsDeviceConnected(Side side)
        {
            switch (side)
            {
                case Side.Source:
                    return IsSourceDeviceConnected;
                case Side.Target:
                    return IsTargetDeviceConnected;
                default:
                    throw new NotSupportedException(string.Format("Side {0} is not supported", side));
            }
        }

        #endregion

        /// <summary>
        /// Unlike IsAutoDetectInProgress, asks the manager for any side, including the target on
        /// source-only hardware.
        /// </summary>
        internal  static bool IsBusy(Side side)
        {
            return _autoDetectManager.IsBusy(side);
        }
    }
}
