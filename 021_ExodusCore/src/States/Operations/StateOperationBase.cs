/*
 * Common base for states that run a phone data transfer on a background task once the UI is
 * connected. Entry stops autodetect, logs the transfer setup, optionally records state results,
 * and forces screen saver and sleep suppression. AfterUIConnected then calls PrepareTransfer and
 * starts TransferThreadProc. That procedure calls DoTransfer, adds the elapsed session time,
 * passes the outcome to FinalizeTransferStage and opens CanLeave, after which OnFinish fires
 * whatever GetExitTrigger returns. Exit releases the suppression, resets channel tracing, and
 * restarts or clears autodetect.
 */
using System;
using System.Threading;
using Exodus.Connector;
using Exodus.Core.Configuration;
using Exodus.Core.Helpers;
using Exodus.Core.PortIndication;
using Exodus.Core.TaskUtils;
using Exodus.Types;
using ConfigurationEnums = Exodus.Types.ConfigurationEnums;

namespace Exodus.Core.States.Operations
{
    public abstract class StateOperationBase : StateWithUi, IStateOperationBase
    {
        /// <summary>
        /// When this is false, OnStateExit does not restart autodetect; autodetect is cleared in
        /// either case.
        /// </summary>
        private bool _restartAutodetect = true;

        private bool _setTransferSetupOnEntry = true;

        protected StateOperationBase(StateConstructionData stateConstructionData, bool showSource, bool showTarget, bool setTransferSetup)
            : base(stateConstructionData)
        {
            ShowSource = showSource;
            ShowTarget = showTarget;
            _setTransferSetupOnEntry = setTransferSetup;
            // Stays false until the transfer task has finalized, so the state cannot be left in
            // the middle of a transfer.
            CanLeave = false;
        }

        protected StateOperationBase(StateConstructionData stateConstructionData, bool showSource, bool showTarget)
            : this(stateConstructionData, showSource, showTarget, true)
        {
        }

        protected bool SetTransferSetupOnEntry
        {
            get { return _setTransferSetupOnEntry; }
            set { _setTransferSetupOnEntry = value; }
        }

        public bool RestartAutodetect
        {
            get { return _restartAutodetect; }
            set { _restartAutodetect = value; }
        }

        /// <summary>
        /// Must be set before the UI connects; AfterUIConnected throws otherwise.
        /// </summary>
        public IUICallback Ui { protected get; set; }
        public string TransferSummaryMessage { get; set; }
        public bool ShowSource { get; private set; }
        public bool ShowTarget { get; private set; }

        protected abstract void PrepareTransfer();

        public override void OnStateEntry()
        {
            base.OnStateEntry();
            CanLeave = false;
            AutoDetect.Stop();
            TransferSetup transferSetup = Context.TransferSetup;
            DumpTransferSetup(transferSetup);

            // Derived states can turn this off through the constructor or through
            // SetTransferSetupOnEntry.
            if (SetTransferSetupOnEntry)
                TransferManager.SetStateResults(transferSetup);

            SaveSelectedPhoneInRecentlyUsedList();

            ScreenSaverSuppressor.ForceScreenSaverSuppression = true;
            ScreenSaverSuppressor.ForceSleepSuppression = true;
        }

        private void DumpTransferSetup(TransferSetup transferSetup)
        {
            try
            {
                // Serialization is skipped unless debug logging is on, and a serialization error
                // is only logged.
                if (mLog.IsDebugEnabled)
                {
                    String json_transferSetup = transferSetup.ToJSON();
                    mLog.Debug("\"TransferSetup\":" + json_transferSetup);
                }
            }
            catch (Exception ex)
            {
                mLog.Error("TransferSetup failed to Jason", ex);  
            } 
        }
        
        
        public override void AfterUIConnected()
        {
            base.AfterUIConnected();
            if (Ui == null)
                throw new ApplicationException("User interaction object not set");
            StartTransfer();
        }

        public override void OnStateExit()
        {
            // disable disk waking suppression.
            if (Context.TransferSetup.TransferType != TransferType.Diagnostics)
                ScreenSaverSuppressor.ForceScreenSaverSuppression = false;
        
            // reset channel trace settings so next time wont be on by mistake...
            Exodus.Core.Configuration.ChannelTraceSettings.Reset();

            if (_restartAutodetect)
                AutoDetect.Restart();

            AutoDetect.Clear();
            // Turns the Bluetooth port indicator off, passing along whether the ports are swapped.
            PortIndicatorFactory.GetDefaultPortIndicator().SetPortIndicationStatus(PortIndicationStatus.Off, Zalvetor.Exodus.Devices.PnpManager.Instance.IsPortsAreSwapped, IndicatedPort.BlueTooth);
            base.OnStateExit();
        }

        protected void StartTransfer()
        {
            // An exception from PrepareTransfer or from starting the task is only logged; no task
            // runs, so no exit trigger fires and CanLeave stays false.
            try
            {
                PrepareTransfer();
                Task t = new Task(TransferThreadProc, OnFinish, OnError);
                Start(t);
            }
            catch (Exception ex)
            {
                mLog.Error(ex);
            }
        }

        public bool Success { get; set; }
        public Exception Exception { get; set; }

        private void TransferThreadProc(Action<Action> syncedPublisher)
        {
            // The worker thread takes the configured interface language, so localized text
            // produced during the transfer matches the UI.
            Thread.CurrentThread.CurrentUICulture = LocalizationHelpers.ToCultureInfo(GenesisIni.UserInterface.LanguageId);
            Success = false;
            TransferSummaryMessage = "";

            try
            {
                // A DoTransfer exception is kept in Exception and leaves Success false, so
                // FinalizeTransferStage still runs, with a failed outcome.
                Exception = null;
                try
                {
                    if (Exodus.Core.Properties.Settings.Default.ApplicationType == ApplicationType.ZalvetorPressure)
                    {
                        TransactionsCounter.IncreaseCounter(Context.TransferSetup.TransferType);
                    }

                    SetChannelTraceFilePath(Exodus.Core.Configuration.ChannelTraceSettings.Level);
                    Success = DoTransfer();
                }
                catch (Exception ex)
                {
                    Exception = ex;
                }
            }
            finally
            {
                // Content is marked as attempted even when the transfer throws.
                this.Context.TransferSetup.SetContentToTransferAsAttempted();
            }

            DateTime? sessionStartTime = Helpers.StatisticsCaching.Stats.GetDateTime(StatIndex.Operation, StatIndex.Operation_TargetPhone,
                                                                        StatIndex.Operation_TargetPhone_Session_StartTime);
            // With no recorded session start nothing is added; a start 90 seconds ago adds 1:30 to
            // TransferDuration.
            TimeSpan deltaTimeSinceSessionStart = sessionStartTime.HasValue ? DateTime.Now - sessionStartTime.Value : TimeSpan.Zero;
            this.Context.TransferSetup.TransferDuration += deltaTimeSinceSessionStart;
            FinalizeTransferStage(Success);
            // Opened only after finalizing, just before OnFinish fires the exit trigger.
            CanLeave = true;

            RestoreFakingConfiguration();
        }

        protected void ClearPhoneDataLocation()
        {
            TransferSetup transferSetup = Context.TransferSetup;
            // Nothing is cleared when the instance folder name is null or empty.
            if (!String.IsNullOrEmpty(transferSetup.PhoneDataLocation.InstanceFolderName))
                transferSetup.PhoneDataLocation.ClearDataLocation();
        }

        protected virtual void RestoreFakingConfiguration()
        {
            try
            {
                // disable persistent faking when returning to wizard.
                Zalvetor.Exodus.Devices.PnpManager.Instance.SetPersistentFakingOnAllPorts(Zalvetor.Exodus.Devices.FakeMode.Restore_to_Original);
            }
            catch (Exception ex)
            {
                mLog.Error(ex);
            }
        }

        private void OnFinish()
        {
            // When a derived state returns null, no trigger fires and the state stays where it is.
            Trigger exitTrigger = GetExitTrigger();
            if (exitTrigger != null)
                Fire(exitTrigger);
        }

        private void OnError(Exception ex)
        {
            // Task errors are stored and logged but fire no trigger.
            Exception = ex;
            mLog.Error(ex);
        }

        protected abstract bool DoTransfer();
        protected abstract void FinalizeTransferStage(bool transactionStatus);
        protected abstract Trigger GetExitTrigger();

        //This function is here, since some states that extend this don't need to set any of the trace file paths in a true or false state either way.
        public static void SetChannelTraceFilePath(ConfigurationEnums.TraceState traceState)
        {
            // With tracing off, the settings are left as they are.
            if (traceState == ConfigurationEnums.TraceState.Off)
                return;

            TimeSpan span = DateTime.Now - Exodus.Core.Configuration.ChannelTraceSettings.LastModified;
            // Settings last changed more than 24 hours ago are reset, so a change 25 hours ago
            // resets while one 23 hours ago re-applies the path: on a PC the current direct path
            // is set again, otherwise the path points at the first DOK connected to the rear port.
            if (span > TimeSpan.FromHours(24))
                Exodus.Core.Configuration.ChannelTraceSettings.Reset();
            else if (HardwareDescriptor.IsPc)
                Exodus.Core.Configuration.ChannelTraceSettings.SetTargetDirectPath(
                    Exodus.Core.Configuration.ChannelTraceSettings.TargetDirectPath);
            else
                Exodus.Core.Configuration.ChannelTraceSettings.SetTargetDevicePath(Zalvetor.Exodus.Devices.PnpManager.Instance.FindFirstDOKConnectedToRearPort());
        }

        public virtual void UpdateContentCounters(EMemoryContentMask eContentMask, Int64 count, Int64 totalSize)
        {
            // By default this only logs the counters.
            mLog.DebugFormat("eContentMask: {0}, count: {1}, totalSize: {2}", eContentMask, count, totalSize);
        }

        public virtual void SetTargetFreeSpace(UInt64 freeSpace)
        {
            mLog.DebugFormat("Target free space: {0}", freeSpace);
        }

        public virtual bool GetContentTypeSelection(ContentTypeInfo[] records)
        {
            // Accepts the content selection without inspecting the records.
            return true;
        }
        
        /// <summary>
        /// Saves the currently selected phone of the given side in the recently used list.
        /// </summary>
        /// <param name="side">the side whose selected phone is saved</param>
        protected void SaveSideSelectedPhoneInRecentlyUsedList(Side side)
        {
            var transferSetup = this.Context.TransferSetup;
            RecentlyUsed.SaveSelectedPhone(side, transferSetup);
        }
        
        /// <summary>
        /// Each derived state chooses which side's phone gets recorded.
        /// </summary>
        protected abstract void SaveSelectedPhoneInRecentlyUsedList();

        public virtual void UpdateContentSelection(EMemoryContentMask contentType, bool isSelected)
        {
            mLog.DebugFormat("UpdateContentSelection->contentType: {0}, isSelected: {1}", contentType, isSelected);
        }
    }
}
