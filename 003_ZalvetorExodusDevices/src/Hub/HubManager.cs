/*
 * Keeps one reference to the detected hub as shared state, guarded by a reader/writer lock, and
 * derives a status value from it. Initialize subscribes to USB arrival and hub removal
 * notifications and checks for a hub that is already attached. Until Initialize runs, nothing is
 * handled and Status stays NotInitialized. The arrival and removal handlers test the reference
 * under a read lock, then recheck and change it under the write lock. Connector callbacks set the
 * final status only if the reference still fits their phase, and every change is published on a
 * background task.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zalvetor.Exodus.Devices.Common.Helpers;
using Zalvetor.Exodus.Devices.Common.Models;
using Zalvetor.Exodus.Devices.Common.Services;
using Zalvetor.Exodus.Devices.Connectivity.Events;
using Zalvetor.Exodus.Devices.Hub.Events;
using Zalvetor.UsbHubFilter;
using Zalvetor.Exodus.Infrastructure.Events;
using Zalvetor.Exodus.Infrastructure.Log;

namespace Zalvetor.Exodus.Devices.Hub
{
    /// <summary>
    /// The hub manager object is responsible to manage the hub of zalvetor.
    /// It is responsible to handle all the hub states: connected, disconnected, error.
    /// </summary>
    internal class HubManager : IHubManager, IDisposable
    {
		#region Consts
        
        /// <summary>
        /// Stripped from the parent hub's path before the filter controller looks that hub up by
        /// name.
        /// </summary>
        private const string USB_PREFIX = @"\\?\";

        #endregion

        #region Members

        private readonly IEventAggregator _eventAggregator;
        private readonly IHubDetector _hubDetector;
        private readonly IUsbService _usbService;
        private readonly IHubConnector _hubConnector;
        private readonly IDevicesHelper _devicesHelper;
        private readonly log4net.ILog _log;
        private readonly ReaderWriterLockSlim _locker;
        /// <summary>
        /// Holds a HubStatus cast to long, so the Status property can read and write it atomically
        /// with Interlocked.
        /// </summary>
        private long _status;
        /// <summary>
        /// Set only inside the write lock in Initialize; once it is true, later calls do nothing.
        /// </summary>
        private bool _isInitialized;
        /// <summary>
        /// Stays 0 until the first Dispose call swaps it to 1, so unsubscribing happens at most
        /// once.
        /// </summary>
        private int _isDisposed;
        /// <summary>
        /// The hub currently tracked, or null for none. An arrival sets it and a matching removal
        /// clears it, and the connection callbacks use it to decide whether their result still
        /// applies.
        /// </summary>
        private UsbHub _zalvetorHub;

        #endregion

        #region Constructors

        /// <summary>
        /// Rejects any null dependency with an ArgumentNullException naming the parameter, creates
        /// the lock and starts in NotInitialized. It subscribes to nothing; that waits for
        /// Initialize.
        /// </summary>
        public HubManager(IEventAggregator eventAggregator, IHubDetector hubDetector, IUsbService usbService, 
            IHubConnector hubConnector, IDevicesHelper devicesHelper, ILogsManager logsManager)
        {
            if (eventAggregator == null)
            {
                throw new ArgumentNullException("eventAggregator");
            }

            if (hubDetector == null)
            {
                throw new ArgumentNullException("hubDetector");
            }

            if (usbService == null)
            {
                throw new ArgumentNullException("usbService");
            }

            if (hubConnector == null)
            {
                throw new ArgumentNullException("hubConnector");
            }

            if (devicesHelper == null)
            {
                throw new ArgumentNullException("devicesHelper");
            }

            if (logsManager == null)
            {
                throw new ArgumentNullException("logsManager");
            }

            this._eventAggregator = eventAggregator;
            this._hubDetector = hubDetector;
            this._usbService = usbService;
            this._hubConnector = hubConnector;
            this._devicesHelper = devicesHelper;
            // The logger is named after the runtime type, so a subclass logs under its own name.
            this._log = logsManager.GetLogger(this.GetType().Name);
            this._locker = new ReaderWriterLockSlim();
            this.Status = HubStatus.NotInitialized;
        }
        
        #endregion

        #region Private Methods

        /// <summary>
        /// Handlers run on background threads, so they may overlap each other and Initialize; the
        /// locking inside each handler covers that.
        /// </summary>
        private void RegisterEvents()
        {
            this._eventAggregator.GetEvent<UsbDeviceArrival>().Subscribe(this.OnUsbDeviceArrival, ThreadOption.BackgroundThread);
            this._eventAggregator.GetEvent<UsbHubRemoval>().Subscribe(this.OnUsbHubRemoval, ThreadOption.BackgroundThread);
        }

        private void UnregisterEvents()
        {
            this._eventAggregator.GetEvent<UsbDeviceArrival>().Unsubscribe(this.OnUsbDeviceArrival);
            this._eventAggregator.GetEvent<UsbHubRemoval>().Unsubscribe(this.OnUsbHubRemoval);
        }

        /// <summary>
        /// Publish an event of hub event via aggregator in an asynch manner
        /// </summary>
        private void PublishHubEventAsync<TEvent, TPayload>(TPayload payload) where TEvent : CompositeEvent<TPayload>, new()
            where TPayload : ZalvetorHubArgs
        {
            // Subscribers run on a task rather than on the caller's thread, so the caller returns
            // without waiting, even while it holds the lock. The debug line below is written once
            // the task is queued, not once delivery ends.
            Task.Factory.StartNew(() => {
                var hubEvent = this._eventAggregator.GetEvent<TEvent>();
                hubEvent.Publish(payload);
            }, TaskCreationOptions.PreferFairness);

            this._log.Debug(() => string.Format("Published {0} event via event aggregator", typeof(TEvent).Name));
        }

        /// <summary>
        /// Overload for events whose payload carries no hub data.
        /// </summary>
        private void PublishHubEventAsync<TEvent>() where TEvent : CompositeEvent<ZalvetorHubArgs>, new()
        {
            this.PublishHubEventAsync<TEvent, ZalvetorHubArgs>(new ZalvetorHubArgs());
        }

        /// <summary>
        /// Re-program the child port of the hub;
        /// This handles the fake mode logic.
        /// </summary>
        private void OnZalvetorHubDetected()
        {
            // Both callers hold the write lock, because this method reads the tracked hub and may
            // start a connection; any other call throws.
            if (!this._locker.IsWriteLockHeld)
            {
                throw new InvalidOperationException("Method must be executed under a write lock in order to preserve thread safety.");
            }

            // A faked hub is not connected. Instead, the port it sits on in its parent hub has its
            // fake cleared and is power-cycled. This path leaves Status unchanged and keeps the
            // hub tracked.
            if (this._devicesHelper.IsDeviceFaked(this._zalvetorHub))
            {
                this._log.Info("Hub port is faked.");
                UsbHub hub = this._usbService.GetParentHub(this._zalvetorHub);
                // Without a parent hub, or without a port showing the hub attached, nothing is
                // done; SingleOrDefault throws if more than one port matches.
                if (hub != null)
                {
                    // Find the port connected to the hub
                    UsbPort port = hub.Ports.SingleOrDefault(p => p.ConnectedDevice != null 
                        && p.ConnectedDevice.Equals(this._zalvetorHub));

                    if (port != null)
                    {
                        // The controller is disposed on leaving the block, also when clearing or
                        // cycling throws. Such exceptions reach the caller, whose finally releases
                        // the write lock.
                        using (UsbHubFilterController controller = new UsbHubFilterController())
                        {
                            // For example, a parent path of \\?\X is looked up as X. A hubId of 0
                            // or less counts as not found, and the port is left alone.
                            UsbHubFilterHubData hubData = controller.GetHubDataByName(hub.Path.Replace(USB_PREFIX, string.Empty));
                            if (hubData.hubId > 0)
                            {
                                this._log.Info(() => string.Format("Preparing to clear fake port and cycle (HubID:{0}, PortIndex:{1}).", hubData.hubId, port.Number));
                                // The fake is cleared first, so the port is already unfaked when
                                // it is cycled.
                                controller.ClearPortFake(hubData.hubId, port.Number);
                                controller.Cycle(hubData.hubId, port.Number);
                                this._log.Info(() => string.Format("Finished clearing fake port and cycling (HubID:{0}, PortIndex:{1}).", hubData.hubId, port.Number));
                            }
                        }
                    }
                }
            }
            else
            {
                // Each callback takes the read lock, so a result coming from another thread waits
                // until the caller's write lock is released, after Connecting has been stored.
                this._hubConnector.ConnectAsync(this.OnHubConnectionSuccess, this.OnHubConnectionError);
                this.Status = HubStatus.Connecting;
                this._log.Debug("Hub connection started.");
                this.PublishHubEventAsync<ZalvetorHubConnectionStarted>();
            }
        }

        private void OnUsbDeviceArrival(UsbDeviceArgs args)
        {
            bool deviceAlreadyExist = false;
            this._locker.EnterReadLock();
            try
            {
                // This cheap check skips every arrival while a hub is tracked, so unrelated
                // devices cost only a read lock.
                deviceAlreadyExist = this._zalvetorHub != null;
            }
            finally
            {
                this._locker.ExitReadLock();
            }

            if (!deviceAlreadyExist)
            {
                this._locker.EnterWriteLock();
                try
                {
                    // Check again after the lock has exited in case another thread added the device
                    if (this._zalvetorHub == null) 
                    {
                        // The detector judges from the device path whether this arrival is the
                        // hub; a null result leaves the manager unchanged.
                        this._zalvetorHub = this._hubDetector.DetectConnectingZalvetorHubByDevicePath(args.DevicePath);
                        if (this._zalvetorHub != null)
                        {
                            this.OnZalvetorHubDetected();
                        }
                    }
                }
                finally
                {
                    this._locker.ExitWriteLock();
                }
            }
        }

        /// <summary>
        /// If a removal cleared the tracked hub while connecting, this success is dropped and the
        /// status set by the removal path stands.
        /// </summary>
        private void OnHubConnectionSuccess(object state)
        {
            this._locker.EnterReadLock();
            try
            {
                if (this._zalvetorHub != null)
                {
                    this.Status = HubStatus.Connected;
                    this._log.Info("Hub connection completed successfully.");
                    // The payload carries the tracked hub object itself.
                    this.PublishHubEventAsync<ZalvetorHubConnected, ZalvetorHubConnectedArgs>(new ZalvetorHubConnectedArgs(this._zalvetorHub));
                }
            }
            finally
            {
                this._locker.ExitReadLock();
            }
        }

        /// <summary>
        /// Follows the same rule as the success callback. The exception is only logged and never
        /// rethrown.
        /// </summary>
        private void OnHubConnectionError(Exception exception)
        {
            this._locker.EnterReadLock();
            try
            {
                if (this._zalvetorHub != null)
                {
                    this.Status = HubStatus.ConnectionError;
                    this._log.Error("Hub connection failed.", exception);
                    this.PublishHubEventAsync<ZalvetorHubConnectionError>();
                }
            }
            finally
            {
                this._locker.ExitReadLock();
            }
        }

        /// <summary>
        /// Mirrors the arrival handler: a read-locked check first, then a recheck under the write
        /// lock.
        /// </summary>
        private void OnUsbHubRemoval(UsbHubArgs args)
        {
            bool hubExists = false;
            this._locker.EnterReadLock();
            try
            {
                hubExists = this._zalvetorHub != null;
            }
            finally
            {
                this._locker.ExitReadLock();
            }

            if (hubExists)
            {
                this._locker.EnterWriteLock();
                try
                {
                    if (this._zalvetorHub != null)
                    {
                        // Only if the hub at the removed path equals the tracked hub does anything
                        // happen, so the removal of any other hub is ignored.
                        UsbHub hub = this._usbService.GetHubByPath(args.DevicePath, true);
                        if (this._zalvetorHub.Equals(hub))
                        {
                            // Cleared before the disconnect starts, so the disconnection
                            // callbacks, which require null, accept their result, and a later
                            // arrival can be detected again.
                            this._zalvetorHub = null;
                            this._hubConnector.DisconnectAsync(this.OnHubDisconnectionSuccess, this.OnHubDisconnectionError);
                            this.Status = HubStatus.Disconnecting;
                            this._log.Debug("Hub disconnection started.");
                            this.PublishHubEventAsync<ZalvetorHubDisconnectionStarted>();   
                        }
                    }
                }
                finally
                {
                    this._locker.ExitWriteLock();
                }
            }
        }

        /// <summary>
        /// Applies only while no hub is tracked. If a new hub was detected before the disconnect
        /// finished, this result is ignored.
        /// </summary>
        private void OnHubDisconnectionSuccess(object state)
        {
            this._locker.EnterReadLock();
            try
            {
                if (this._zalvetorHub == null)
                {
                    this.Status = HubStatus.Disconnected;
                    this._log.Info("Hub disconnection completed successfully.");
                    this.PublishHubEventAsync<ZalvetorHubDisconnected>();
                }
            }
            finally
            {
                this._locker.ExitReadLock();
            }
        }

        /// <summary>
        /// Follows the same rule as the disconnection success callback; the exception is logged,
        /// not rethrown.
        /// </summary>
        private void OnHubDisconnectionError(Exception exception)
        {
            this._locker.EnterReadLock();
            try
            {
                if (this._zalvetorHub == null)
                {
                    this.Status = HubStatus.DisconnectionError;
                    this._log.Error("Hub disconnection failed.", exception);
                    this.PublishHubEventAsync<ZalvetorHubDisconnectionError>();
                }
            }
            finally
            {
                this._locker.ExitReadLock();
            }
        }

        #endregion

        #region IHubManager Interface

        /// <summary>
        /// <see cref="IHubManager"/>
        /// </summary>
        public void Initialize()
        {
            // The unlocked check lets repeat calls skip the lock, and the recheck under the write
            // lock makes sure only one caller does the work.
            if (!this._isInitialized)
            {
                this._locker.EnterWriteLock();
                try
                {
                    if (!this._isInitialized)
                    {
                        // Subscribing comes before the first detection, inside the write lock. An
                        // arrival raised meanwhile waits for the lock, then finds the hub already
                        // tracked.
                        this.RegisterEvents();
                        this._zalvetorHub = this._hubDetector.DetectConnectedZalvetorHub();
                        if (this._zalvetorHub != null)
                        {
                            this.OnZalvetorHubDetected();
                        }
                        else
                        {
                            // With no hub present the status goes straight to Disconnected. With
                            // one present it becomes Connecting, or stays NotInitialized on the
                            // faked-port path.
                            this.Status = HubStatus.Disconnected;
                        }

                        this._log.Debug("Initialized successfully.");
                        this._isInitialized = true;
                    }
                }
                finally
                {
                    this._locker.ExitWriteLock();   
                }
            }
        }

        /// <summary>
        /// <see cref="IHubManager"/>
        /// </summary>
        public HubStatus Status 
        { 
            get
            {
                // Interlocked on a long keeps each read and write atomic, also in a 32-bit
                // process, where a plain 64-bit access may not be.
                return (HubStatus)Interlocked.Read(ref this._status); 
            }

            set
            {
                Interlocked.Exchange(ref this._status, (long)value); 
            }
        }

        /// <summary>
        ///<see cref="IHubManager"/>
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Only the first call, from any thread, gets past this check; unsubscribing runs only
            // when disposing is true.
            if (Interlocked.CompareExchange(ref this._isDisposed, 1, 0) == 0)
            {
                if (disposing)
                {
                    this.UnregisterEvents();
                    this._locker.Dispose();
                }
            }
        }

        /// <summary>
        /// <see cref="IHubManager"/>
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Tells the garbage collector to skip finalizing this object, as in the usual dispose
            // pattern.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
