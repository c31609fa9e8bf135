/*
 * Relays device autodetection notifications for one side, source or target, to this object's own
 * events. Subscribe attaches handlers to that side's AutoDetect events and Unsubscribe detaches
 * them, so the two calls should be paired. Connect and disconnect notices first update the USB
 * switch when it is enabled, then raise plain notifications. Detection results are filtered
 * against the side's current phone features. They are then sorted by model counts into single or
 * multiple fit or unfit events, with an unfit reason chosen from the current transfer type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvetor.Exodus.Devices;
using Zalvetor.Exodus.Utilities;
using Exodus.Core.Helpers;
using Exodus.Types;

namespace Exodus.Core.States
{
    public class AutodetectProcessSubscriber : IAutodetectProcessSubscriber
    {
        public event SingleFitDelegate SingleAutodetectFit;

        public event MultipleFitDelegate MultipleAutodetectFit;

        public event SingleUnfitDelegate SingleAutodetectUnfit;

        public event MultipleUnfitDelegate MultipleAutodetectUnfit;

        public event MethodInvoker DetectingConnectedDevice;

        public event MethodInvoker AutodetectDeviceDisconnected;

        public event MethodInvoker BeforeAutodetectStarted;

        /// <summary>
        /// Picks which AutoDetect events are hooked and is passed to every AutoDetect and
        /// UsbSwitchController call.
        /// </summary>
        private readonly Side _side;
        /// <summary>
        /// When false, the connect and disconnect handlers skip the USB switch entirely and only
        /// raise their events.
        /// </summary>
        private readonly bool _positiveUsbSwitchComPort;
        /// <summary>
        /// Both delegates are called on each detection, not at construction, so they see the
        /// transfer type and features current when the result arrives.
        /// </summary>
        private readonly Func<TransferType> _getCurrentTransferType;
        private readonly Func<PhoneFeatures> _getFeaturesForSide;

        public AutodetectProcessSubscriber(Side side, bool positiveUsbSwitchComPort, Func<TransferType> getCurrentTransferType, Func<PhoneFeatures> getFeaturesForSide)
        {
            _side = side;
            _positiveUsbSwitchComPort = positiveUsbSwitchComPort;
            _getCurrentTransferType = getCurrentTransferType;
            _getFeaturesForSide = getFeaturesForSide;
        }

        /// <summary>
        /// Asks AutoDetect for this side's live state each time; nothing is cached here.
        /// </summary>
        public bool IsDeviceConnected
        {
            get { return AutoDetect.IsDeviceConnected(_side); }
        }

        public bool IsAutoDetectInProgress
        {
            get { return AutoDetect.IsAutoDetectInProgress(_side); }
        }

        /// <summary>
        /// Each call adds the four handlers again, so calling it twice without Unsubscribe delivers
        /// every notification twice. A side other than Source or Target throws
        /// NotSupportedException before anything is attached.
        /// </summary>
        public void Subscribe()
        {
            switch (_side)
            {
                case Side.Source:
                    AutoDetect.SourceDetected += DeviceAutodetected;
                    AutoDetect.SourceConnected += DeviceConnected;
                    AutoDetect.SourceDisconnected += DeviceDisconnected;
                    AutoDetect.SourceDetectionStarted += BeforeAutodetectStart;
                    break;
                case Side.Target:
                    AutoDetect.TargetDetected += DeviceAutodetected;
                    AutoDetect.TargetConnected += DeviceConnected;
                    AutoDetect.TargetDisconnected += DeviceDisconnected;
                    AutoDetect.TargetDetectionStarted += BeforeAutodetectStart;
                    break;
                default:
                    throw new NotSupportedException(
                        String.Format("Side {0} is not supported", _side));
            }
        }

        /// <summary>
        /// Removes one registration of each handler, mirroring Subscribe case for case and throwing
        /// for the same unsupported sides.
        /// </summary>
        public void Unsubscribe()
        {
            switch (_side)
            {
                case Side.Source:
                    AutoDetect.SourceDetected -= DeviceAutodetected;
                    AutoDetect.SourceConnected -= DeviceConnected;
                    AutoDetect.SourceDisconnected -= DeviceDisconnected;
                    AutoDetect.SourceDetectionStarted -= BeforeAutodetectStart;
                    break;
                case Side.Target:
                    AutoDetect.TargetDetected -= DeviceAutodetected;
                    AutoDetect.TargetConnected -= DeviceConnected;
                    AutoDetect.TargetDisconnected -= DeviceDisconnected;
                    AutoDetect.TargetDetectionStarted -= BeforeAutodetectStart;
                    break;
                default:
                    throw new NotSupportedException(
                        String.Format("Side {0} is not supported", _side));
            }
        }

        #region On Event Methods
        /// <summary>
        /// The raisers use a null-conditional invoke, so an event with no listeners is skipped.
        /// </summary>
        private void OnSingleAutodetectFit(IPhoneModelsContainer container)
        {
            SingleAutodetectFit?.Invoke(container);
        }

        private void OnMultipleAutodetectFit(IList<IPhoneModelsContainer> containers)
        {
            MultipleAutodetectFit?.Invoke(containers);
        }

        private void OnSingleAutodetectUnfit(UnfitReason reason, IPhoneModelsContainer container)
        {
            SingleAutodetectUnfit?.Invoke(reason, container);
        }

        private void OnMultipleAutodetectUnfit(UnfitReason reason, IList<IPhoneModelsContainer> containers)
        {
            MultipleAutodetectUnfit?.Invoke(reason, containers);
        }

        private void OnDetectingConnectedDevice()
        {
            DetectingConnectedDevice?.Invoke();
        }

        private void OnAutodetectDeviceDisconnected()
        {
            AutodetectDeviceDisconnected?.Invoke();
        }

        /// <summary>
        /// This raiser is itself the handler attached to the DetectionStarted events, forwarding
        /// them as BeforeAutodetectStarted.
        /// </summary>
        private void BeforeAutodetectStart()
        {
            BeforeAutodetectStarted?.Invoke();
        }
        #endregion

        /// <summary>
        /// Controller exceptions are swallowed, so DetectingConnectedDevice is raised whether or
        /// not the switch accepted the notice.
        /// </summary>
        private void DeviceConnected()
        {
            if (_positiveUsbSwitchComPort)
            {
                try
                {
                    UsbSwitchController.IndicateDeviceConnected(_side);
                }
                catch (UsbSwitchController.UsbSwitchControllerException)
                {
                    // don't really care
                }
            }

            OnDetectingConnectedDevice();
        }

        public void DeviceDisconnected()
        {
            // notify the USB switch control about device disconnect event (if applicable)
            if (_positiveUsbSwitchComPort)
            {
                try
                {
                    // Both calls share one try block: if closing the connection throws, the
                    // disconnect indication is skipped, but the event below is still raised.
                    UsbSwitchController.CloseConnection(_side);
                    UsbSwitchController.IndicateDeviceDisconnected(_side);
                }
                catch (UsbSwitchController.UsbSwitchControllerException) { }
            }

            OnAutodetectDeviceDisconnected();
        }

        /// <summary>
        /// Handler for the Detected events, and also public. It counts models before and after
        /// feature filtering and raises exactly one event for the count combinations handled below.
        /// </summary>
        public void DeviceAutodetected(IList<IPhoneModelsContainer> modelsContainers)
        {
            // Null input and null filter output both become empty lists, so the counting and
            // indexing below never see null.
            modelsContainers = IfNullReturnEmptyList(modelsContainers);
            var fitModelsContainers = PhoneModelHelper.GetFilteredModelsContainers(modelsContainers, _side, _getFeaturesForSide());

            fitModelsContainers = IfNullReturnEmptyList(fitModelsContainers);

            // Counts are of phone models, not containers. Containers holding 2 and 1 models give a
            // total of 3, which takes the multiple branch.
            var totalPhoneModelCount = GetTotalPhoneModelCount(modelsContainers);
            var totalFitPhoneModelCount = GetTotalPhoneModelCount(fitModelsContainers);
            var unfitReason = GetReason(_getCurrentTransferType());

            // With no models at all, the reason is Unknown and no container is passed, whatever
            // the transfer type.
            if (totalPhoneModelCount == 0)
            {
                OnSingleAutodetectUnfit(UnfitReason.Unknown, null);
            }
            else if (totalPhoneModelCount == 1)
            {
                // If filtering keeps the single model, the first filtered container is reported.
                // If filtering drops it, the unfit event gets the original container instead.
                if (totalFitPhoneModelCount == 1)
                {
                    OnSingleAutodetectFit(fitModelsContainers[0]);
                }
                else if (totalFitPhoneModelCount == 0)
                {
                    // First with a predicate skips empty containers and picks the one holding the
                    // model. A fit count other than 0 or 1 raises nothing here.
                    OnSingleAutodetectUnfit(unfitReason, modelsContainers.First(container => container.PhoneModels.Any()));
                }
            }
            else if (totalPhoneModelCount > 1)
            {
                // With several models, none fitting sends the full unfiltered list with the
                // reason. One or more fitting sends only the filtered list.
                if (totalFitPhoneModelCount == 0)
                {
                    OnMultipleAutodetectUnfit(unfitReason, modelsContainers);
                }
                else if (totalFitPhoneModelCount > 0)
                {
                    OnMultipleAutodetectFit(fitModelsContainers);
                }
            }
        }

        /// <summary>
        /// Sums PhoneModels.Count() across the containers; an empty list gives 0.
        /// </summary>
        private int GetTotalPhoneModelCount(IEnumerable<IPhoneModelsContainer> containerList)
        {
            return containerList
                .Sum(phoneModelsContainer => phoneModelsContainer.PhoneModels.Count());
        }

        private static IList<IPhoneModelsContainer> IfNullReturnEmptyList(IList<IPhoneModelsContainer> modelsContainers)
        {
            return modelsContainers ?? new List<IPhoneModelsContainer>(0);
        }

        /// <summary>
        /// Works in three steps. Types listed in the switch return a fixed reason. Zero or
        /// undefined values return Unknown. Any other defined type falls back to a side-specific
        /// reason, so an unlisted defined type on the target side gives UnfitForTarget.
        /// </summary>
        private UnfitReason GetReason(TransferType transferType)
        {
            switch (transferType)
            {
                case TransferType.ExtractData:
                case TransferType.CloneData:
                case TransferType.RestoreData:
                case TransferType.DeviceData:
                case TransferType.A5ForensicImage:
                case TransferType.DLoader:
                case TransferType.JTAG:
                case TransferType.ConnectAnyway:
                case TransferType.StateImageExtraction:
                    return UnfitReason.Unknown;
                case TransferType.Active:
                    return UnfitReason.UnfitForUploadApps;
                case TransferType.Flash:
                    return UnfitReason.UnfitForInstallContent;
                case TransferType.Activate:
                    return UnfitReason.UnfitForFlash;
                case TransferType.Wipe:
                    return UnfitReason.Wipe;
            }

            // 0 is the default value when the phoneTransferSetup is null
            if (transferType == 0 || !Enum.IsDefined(typeof(TransferType), transferType))
            {
                return UnfitReason.Unknown;
            }

            // Reached only for a defined, nonzero transfer type absent from the switch above.
            switch (_side) 
            { 
                case Side.Source:
                    return UnfitReason.UnfitForSource;
                case Side.Target:
                    return UnfitReason.UnfitForTarget;
                default:
                    return UnfitReason.Unknown;
            }
        }
    }
}
