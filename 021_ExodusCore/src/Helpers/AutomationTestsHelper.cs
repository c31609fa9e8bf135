using System;
using System.Linq;

namespace Exodus.Core.Helpers
{
    /// <summary>
    /// Whether the application runs under the QA automation: started with the /automation switch.
    /// Only then do the QA_Skip* settings skip diagnostics actions.
    /// </summary>
    public static class AutomationTestsHelper
    {
        private const string AutomationSwitch = "/automation";

        public static bool IsAutomationRunning()
        {
            return Environment.GetCommandLineArgs().Any(arg => string.Equals(arg, AutomationSwitch, StringComparison.OrdinalIgnoreCase));
        }
    }
}
