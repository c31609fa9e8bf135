/*
 * Holds the process-wide USB port configuration. The static constructor reads the hardware
 * revision once and picks a repository: user-defined ports from ports.config when changes are
 * allowed and that file exists, otherwise the predefined lists for the revision. Port strings are
 * parsed into UsbPortId lists on each access, and unparseable entries are dropped. Set rewrites
 * the source and target lists while all ports are blacklisted, saves them, and then restores
 * faking and reinitializes the PnP port info with the new lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using Zalvetor.Exodus.Devices;
using Exodus.Core.Properties;
using Exodus.Types;
using GenesisAlteraLib;
using log4net;

namespace Exodus.Core.Configuration.Ports
{
    public static class UsbPortsConfiguration
    {
        private static readonly int HwVersion;
        private static readonly IPortsConfigurationRepository PortsConfiguration;
        private static readonly ILog mLog;

        static UsbPortsConfiguration()
        {
            mLog = LogManager.GetLogger(typeof(UsbPortsConfiguration));

            // The revision is read once at type initialization and stays fixed for the process.
            HwVersion = GenesisAltera.GetRevision();
            var ctorLog = LogManager.GetLogger("UsbPortsConfiguration.UsbPortsConfiguration");
            ctorLog.InfoFormat("HwVersion: {0}", HwVersion);

            var predefinedPorts = new PredefinedPorts(HwVersion);
            var portConfigFilePath = Path.Combine(SharedAppData.ProgramPaths.CommonExodusAppDataPath, "ports.config");

            // The choice is made once, so creating the file or changing the setting later affects
            // only a new process.
            if (ChangesAllowed && File.Exists(portConfigFilePath))
            {
                PortsConfiguration = new UserDefinedPorts(predefinedPorts, portConfigFilePath);
            }
            else
            {
                PortsConfiguration = predefinedPorts;
            }
        }

        private static Settings Settings
        {
            get { return Settings.Default; }
        }

        public static bool ChangesAllowed
        {
            get { return Settings.AllowUserSetting_UsbPorts; }
        }

        /// <summary>
        /// Throws ApplicationException unless changes are allowed. When both ports of a pair are
        /// equal, that port is stored only once.
        /// </summary>
        public static void Set(string sourceUsb1, string sourceUsb2, string targetUsb1, string targetUsb2)
        {
            if (!ChangesAllowed)
            {
                throw new ApplicationException("Changes are not allowed with current configuration.");
            }

            try
            {
                // A failure to switch the faking mode is only logged, and the port update still
                // proceeds.
                PnpManager.Instance.SetPersistentFakingOnAllPorts(FakeMode.BlackListForAll);
            }
            catch (Exception e)
            {
                mLog.Error(e);
            }

            try
            {
                // The collections returned by the repository are edited in place, and Save then
                // persists them.
                SourcePorts.Clear();
                SourcePorts.Add(sourceUsb1);
                if (sourceUsb1 != sourceUsb2)
                {
                    SourcePorts.Add(sourceUsb2);
                }

                TargetPorts.Clear();
                TargetPorts.Add(targetUsb1);
                if (targetUsb1 != targetUsb2)
                {
                    TargetPorts.Add(targetUsb2);
                }

                PortsConfiguration.Save();
            }
            finally
            {
                // This runs even if saving throws, so faking is restored and the PnP manager is
                // re-initialized with whatever the lists now hold.
                try
                {
                    PnpManager.Instance.SetPersistentFakingOnAllPorts(FakeMode.BlackListAndFakeOnlyErrorCodes);
                    PnpManager.Instance.InitializeUsbPortInfo(UsbSourcePortIds, UsbTargetPortIds, UsbAdditionalPortIds);
                }
                catch (Exception e)
                {
                    mLog.Error(e);
                }
            }
        }

        public static string SourceUsb1
        {
            get { return Extract(SourcePorts, 0); }
        }

        public static string SourceUsb2
        {
            get { return Extract(SourcePorts, 1); }
        }

        public static string TargetUsb1
        {
            get { return Extract(TargetPorts, 0); }
        }

        public static string TargetUsb2
        {
            get { return Extract(TargetPorts, 1); }
        }

        /// <summary>
        /// A missing index falls back to the one below it. For example, with one stored port,
        /// SourceUsb2 returns index 0, the same as SourceUsb1. An empty collection recurses to
        /// index -1 and gives an empty string.
        /// </summary>
        private static string Extract(StringCollection collection, int index)
        {
            if (collection == null || index < 0)
            {
                return string.Empty;
            }

            if (collection.Count <= index)
            {
                return Extract(collection, index - 1);
            }

            return collection[index];
        }


        private static StringCollection SourcePorts
        {
            get { return PortsConfiguration.SourcePorts; }
        }

        private static StringCollection TargetPorts
        {
            get { return PortsConfiguration.TargetPorts; }
        }

        public static ICollection<UsbPortId> UsbSourcePortIds
        {
            get { return CreateUsbPortsList(SourcePorts); }
        }

        public static ICollection<UsbPortId> UsbTargetPortIds
        {
            get { return CreateUsbPortsList(TargetPorts); }
        }

        public static ICollection<UsbPortId> UsbAdditionalPortIds
        {
            // Additional ports always come from the core settings, never from the user-defined
            // file.
            get { return CreateUsbPortsList(Settings.UsbAdditionalPorts); }
        }

        /// <summary>
        /// A null collection gives an empty list, and strings that UsbPortId.Parse rejects with
        /// FormatException are skipped silently.
        /// </summary>
        private static ICollection<UsbPortId> CreateUsbPortsList(StringCollection portStrings)
        {
            var usbPortIds = new List<UsbPortId>();
            if (portStrings != null)
            {
                foreach (string sourcePortString in portStrings)
                {
                    try
                    {
                        var usbPortId = UsbPortId.Parse(sourcePortString);
                        usbPortIds.Add(usbPortId);
                    }
                    catch (FormatException)
                    {
                        // ignore invalid ports
                    }
                }
            }

            return usbPortIds;
        }
    }
}
