using System;
using System.Runtime.InteropServices;
using log4net;
using Microsoft.Win32;

namespace Exodus.Core.Helpers
{
    /// <summary>
    /// Keeps the display on (no screen saver) and the computer awake while the user's setting or a
    /// running operation (transfer, diagnostics, MCD sync, forced update) asks for it, through the
    /// Windows thread execution state.
    /// </summary>
    public static class ScreenSaverSuppressor
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(ScreenSaverSuppressor));

        private const string BlockScreenSaverValueName = "BlockScreenSaver";

        private const uint ES_SYSTEM_REQUIRED = 0x00000001;
        private const uint ES_DISPLAY_REQUIRED = 0x00000002;
        private const uint ES_CONTINUOUS = 0x80000000;

        private static readonly object _lock = new object();
        private static bool _blockScreenSaver;
        private static bool _forceScreenSaverSuppression;
        private static bool _forceSleepSuppression;
        private static bool _diagnosticsRequiresSupression;
        private static bool _mcdRequiresSupression;

        [DllImport("kernel32.dll")]
        private static extern uint SetThreadExecutionState(uint esFlags);

        /// <summary>
        /// Applies the user's saved setting.
        /// </summary>
        public static void Init()
        {
            lock (_lock)
            {
                _blockScreenSaver = LoadSettings();
                Apply();
            }
        }

        public static bool LoadSettings()
        {
            object value;
            return RegistryHelper.TryGetRegValue(Registry.CurrentUser, RegistryHelper.ExodusRegistryKeyName, BlockScreenSaverValueName, out value)
                   && Convert.ToInt32(value) != 0;
        }

        public static void SaveSettings(bool blockScreenSaver)
        {
            RegistryHelper.SetRegistryValue(Registry.CurrentUser, RegistryHelper.ExodusRegistryKeyName, BlockScreenSaverValueName, blockScreenSaver ? 1 : 0);
            lock (_lock)
            {
                _blockScreenSaver = blockScreenSaver;
                Apply();
            }
        }

        public static bool ForceScreenSaverSuppression
        {
            get { return _forceScreenSaverSuppression; }
            set { Set(ref _forceScreenSaverSuppression, value); }
        }

        public static bool ForceSleepSuppression
        {
            get { return _forceSleepSuppression; }
            set { Set(ref _forceSleepSuppression, value); }
        }

        public static bool DiagnosticsRequiresSupression
        {
            get { return _diagnosticsRequiresSupression; }
            set { Set(ref _diagnosticsRequiresSupression, value); }
        }

        public static bool MCDRequiresSupression
        {
            get { return _mcdRequiresSupression; }
            set { Set(ref _mcdRequiresSupression, value); }
        }

        private static void Set(ref bool field, bool value)
        {
            lock (_lock)
            {
                field = value;
                Apply();
            }
        }

        private static void Apply()
        {
            bool display = _blockScreenSaver || _forceScreenSaverSuppression || _diagnosticsRequiresSupression || _mcdRequiresSupression;
            bool system = display || _forceSleepSuppression;
            uint flags = ES_CONTINUOUS | (display ? ES_DISPLAY_REQUIRED : 0) | (system ? ES_SYSTEM_REQUIRED : 0);
            try
            {
                SetThreadExecutionState(flags);
            }
            catch (Exception ex)
            {
                // No Windows execution state here (another platform): nothing to suppress.
                _log.DebugFormat("SetThreadExecutionState unavailable: {0}", ex.Message);
            }
        }
    }
}
