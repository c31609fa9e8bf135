/*
 * Administrative tasks that the program runs from its command line instead of its pages.
 */
using Exodus.Core.Properties;
using log4net;

namespace Exodus.Core.Helpers
{
    public static class AdminTasks
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(AdminTasks));

        /// <summary>
        /// Puts the core settings of this user back to their defaults: /restoreSettings, and a
        /// post-install whose installation was discarded, leave no half-upgraded settings behind.
        /// </summary>
        public static void RestoreApplicationSettings()
        {
            _log.Info("Restoring the application settings to their defaults");
            Settings.Default.Reset();
            Settings.Default.Save();
        }
    }
}
