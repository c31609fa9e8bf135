using System.ComponentModel;
using System.Diagnostics;
using System.Windows;

namespace Exodus.Controls.Utils
{
    public static class DesignModeUtil
    {
        /// <summary>
        /// True inside a designer: the WPF designer flag, or a Visual Studio host process.
        /// </summary>
        public static bool IsDesignMode()
        {
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                return true;
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                return true;
            string process = Process.GetCurrentProcess().ProcessName;
            return process == "devenv" || process == "XDesProc";
        }
    }
}
