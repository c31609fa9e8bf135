/*
 * Chooses WPF's render mode for the whole process before any window exists. Hardware rendering
 * leaves artifacts on some units (an Intel NUC among them), so the process renders in software.
 */
using System.Windows.Interop;
using System.Windows.Media;

namespace Exodus.Core.Helpers
{
    public static class RenderModeAdapter
    {
        public static void AdjustProcessRenderMode()
        {
            RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
        }
    }
}
