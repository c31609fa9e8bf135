using System;
using System.Reflection;
using Zalvetor.Exodus.Devices.Hub.Events;
using Zalvetor.Exodus.Infrastructure.Events;
using Zalvetor.Exodus.Utilities;
using Exodus.Core.Properties;
using Exodus.Types;
using GenesisAlteraLib;
using log4net;
using Microsoft.Practices.Unity;

using LogManager = log4net.LogManager;

namespace Exodus.Core
{
    /// <summary>
    /// Exodus hardware descriptor.
    /// Provide information about connected hardware
    /// </summary>
    public static class HardwareDescriptor
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static HardwareType? _previousHardwareType = null;

        /// <summary>
        /// On hardware type change event.
        /// </summary>
        public static event Action HardwareTypeChangedEvent;

        static HardwareDescriptor()
        {
            var unityContainer = Unity.Instance;
            var eventAggregator = unityContainer.Resolve<IEventAggregator>();
            eventAggregator.GetEvent<ZalvetorHubConnected>().Subscribe(CheckAndNotifyHardwareTypeChanged);
            eventAggregator.GetEvent<ZalvetorHubDisconnected>().Subscribe(CheckAndNotifyHardwareTypeChanged);
        }

        /// <summary>
        /// Gets the type of the hardware.
        /// </summary>
        /// <value>
        /// The type of the hardware.
        /// </value>
        public static HardwareType HardwareType
        {
            get
            {
                if (IsDesignMode())
                {
                    //Design time
                    return HardwareType.Simulator;
                }
                else
                {
                    var hardwareType = GetHardwareType();
                    if (!_previousHardwareType.HasValue)
                    {
                        _previousHardwareType = hardwareType;
                    }

                    return hardwareType;
                }
            }
        }

        private static bool IsDesignMode()
        {
            return false;
        }

        private static HardwareType GetHardwareType()
        {
            if (IsDesignMode())
            {
                // In design time always simulator
                return HardwareType.Simulator;
            }

            // Automatic logic - According to settings
            var hardwareType = Settings.Default.HardwareType;
            if (IsPcConfiguration(hardwareType))
            {
                if (Settings.Default.ApplicationType == ApplicationType.Simulator)
                {
                    return HardwareType.PcBox;
                }

                // Check if auto detection is more suited since hardware type is fake
                if (GenesisAltera.IsFake())
                {
                    return HardwareType.Simulator;
                }

                if (GenesisAltera.IsUfed() && GenesisAltera.IsPcBox())
                {
                    return HardwareType.UFEDandPcBox;
                }

                if (GenesisAltera.IsPcBox())
                {
                    return HardwareType.PcBox;
                }
            }

            return Settings.Default.HardwareType;
        }

        /// <summary>
        /// Determines whether this instance IsPc or not.
        /// </summary>
        /// <returns>
        /// true if IsPc; otherwise, false.
        /// </returns>
        public static bool IsPc
        {
            get
            {
                if (IsDesignMode())
                {
                    //Design time
                    return true;
                }

                var hardwareType = HardwareType;
                return IsPcConfiguration(hardwareType);
            }
        }

        public static bool IsZalvetorHardwareConnected
        {
            get
            {
                var hardwareType = HardwareType;
                return hardwareType == HardwareType.Oneshot ||
                    HardwareType == HardwareType.UFED ||
                    HardwareType == HardwareType.PcBox ||
                    HardwareType == HardwareType.UFEDandPcBox;
            }
        }

        /// <summary>
        /// Determines whether this instance is oneshot.
        /// </summary>
        /// <returns>
        /// true if is oneshot; otherwise, false.
        /// </returns>
        public static bool IsOneshot
        {
            get
            {
                return GenesisAltera.IsFake() && Settings.Default.ApplicationType == ApplicationType.OneShot;
            }
        }

        private static bool IsPcConfiguration(HardwareType configuration)
        {
            return configuration == HardwareType.Simulator ||
                configuration == HardwareType.PcBox ||
                configuration == HardwareType.UFEDandPcBox;
        }

        private static void CheckAndNotifyHardwareTypeChanged(ZalvetorHubArgs args)
        {
            if (!_previousHardwareType.HasValue)
            {
                //It means we never called GetHardwareType in the past, why do we have to notify?
                return;
            }

            var newHardwareType = HardwareType;
            if (_previousHardwareType.Value != newHardwareType)
            {
                _log.DebugFormat("Hardware type changed, it was {0} and now it's {1}", _previousHardwareType, newHardwareType);
                _previousHardwareType = newHardwareType;
                if (HardwareTypeChangedEvent != null)
                {
                    HardwareTypeChangedEvent();
                }
            }
        }
    }
}
