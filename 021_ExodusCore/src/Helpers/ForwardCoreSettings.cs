/*
 * Exposes USB port configuration through one static class. The raw source and target port strings
 * come from application settings, while the parsed port ID collections, including additional
 * ports, come from UsbPortsConfiguration. Each property reads through on every access and holds no
 * state of its own.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using Zalvetor.Exodus.Devices;
using Zalvetor.Exodus.Utilities;
using Exodus.Core.Configuration.Ports;
using Exodus.Core.Properties;
using Exodus.Types;

namespace Exodus.Core.Helpers
{
    public static class ForwardCoreSettings
    {
        public static StringCollection UsbSourcePorts
        {
            get{ return Settings.Default.UsbSourcePorts; }
        }

        public static StringCollection UsbTargetPorts
        {
            get{ return Settings.Default.UsbTargetPorts; }
        }

        public static ICollection<UsbPortId> UsbSourcePortIds
        {
            get
            {
                return UsbPortsConfiguration.UsbSourcePortIds;
            }
        }

        public static ICollection<UsbPortId> UsbTargetPortIds
        {
            get
            {
                return UsbPortsConfiguration.UsbTargetPortIds;
            }
        }

        public static ICollection<UsbPortId> UsbAdditionalPortIds
        {
            get
            {
                return UsbPortsConfiguration.UsbAdditionalPortIds;
            }
        }
    }
}
