/*
 * Manages the USB channel trace configuration. The trace level lives in the core settings and is
 * mirrored into the Genesis INI settings, while the device and direct target paths live in
 * GenesisSettings. Setters only assign values. ApplySettings stamps the modification time and
 * saves both the INI file and the core settings, so it has to follow any change that should
 * persist.
 */
using System;
using System.Diagnostics;
using Exodus.Configuration;
using Exodus.Connector;
using Exodus.Core.Properties;
using Exodus.Types.ConfigurationEnums;
using log4net;

namespace Exodus.Core.Configuration
{
    public class ChannelTraceSettings
    {
        public static readonly ILog _log = LogManager.GetLogger("ChannelTraceSettings");

        private static Settings Settings
        {
            get { return Settings.Default; }
        }

        public static TraceState Level
        {
            get => Settings.ChannelTraceState;

            // The INI value is updated first and the core setting second; TraceState values other
            // than Disabled and Blocking change only the core setting.
            set
            {
                UpdateLevelInGenesisIni(value);
                Settings.ChannelTraceState = value;
            }
        }

        public static string TargetDevicePath => GenesisSettings.ChannelTraceDevicePath;

        public static string TargetDirectPath => GenesisSettings.ChannelTraceDirectPath;

        public static void SetTargetDevicePath(string devicePath)
        {
            GenesisSettings.ChannelTraceDevicePath = devicePath;
            _log.Debug("ChanelTrace. Target device path set to " + GenesisSettings.ChannelTraceDevicePath);
        }

        public static void SetTargetDirectPath(string directPath)
        {
            GenesisSettings.ChannelTraceDirectPath = directPath;
            _log.Debug("ChanelTrace. Target direct path set to " + GenesisSettings.ChannelTraceDirectPath);
        }

        public static DateTime LastModified => Settings.ChannelTraceState_LastModified;

        /// <summary>
        /// Writes only the values that differ: it disables tracing and clears the device path. The
        /// direct path is left as it is, and nothing is persisted until ApplySettings runs.
        /// </summary>
        public static void Reset()
        {
            if (Level != TraceState.Disabled)
            {
                Level = TraceState.Disabled;
            }

            if (!string.IsNullOrEmpty(TargetDevicePath))
            {
                SetTargetDevicePath(string.Empty);
            }
        }

        private static void UpdateLevelInGenesisIni(TraceState newLevel)
        {
            switch (newLevel)
            {
                case TraceState.Disabled:
                    GenesisSettings.USBChannelTrace = GenesisSettings.USBChannelTraceState.Disabled;
                    break;
                case TraceState.Blocking:
                    GenesisSettings.USBChannelTrace = GenesisSettings.USBChannelTraceState.Blocking;
                    break;
                default:
                    // Do nothing.
                    break;
            }
        }

        public static void ApplySettings()
        {
            // The INI data source must already be loaded, because Save is called on it below; the
            // assertion reports when it is not.
            Trace.Assert(DataSource.IniFile != null, "DataSource.IniFile not initialized yet");

            // The timestamp is set before either save, so it is persisted together with the level.
            Settings.ChannelTraceState_LastModified = DateTime.Now;

            DataSource.IniFile.Save();
            Settings.Save();
        }
    }
}
