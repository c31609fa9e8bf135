/*
 * Programs the device through the UEFI flash app using the first of the given image paths. The
 * flash app's progress percentages are forwarded as FlashDeviceProgressEvent messages on the
 * injected event pipe. The handler is attached only around the Program call and detached in an
 * inner finally, and the flash app is released in an outer finally.
 */
using Nokia.Antares.Command;
using Nokia.CareSuite.ProductAdaptation;
using Nokia.Murzim.Uefi.FlashApp;
using System.Collections.Generic;
using System.Linq;

namespace Nokia.Antares.Wp8.SwUpdate
{
    [Wp8Contract]
    public sealed class FlashDeviceCommand : Command.Command
    {
		[Dependency]
        internal IMurzimUefi Uefi;

		[Dependency]
        internal EventPipe Events;

        private readonly IEnumerable<string> imageFilePaths;

        public FlashDeviceCommand( IEnumerable<string> imageFilePaths)
        {
            this.imageFilePaths = imageFilePaths;
        }

        protected override void ExecuteCore()
        {
            Murzim.Uefi.FlashApp.IMurzimFlashApp uefiFlash = null;
            try
            {
                uefiFlash = Murzim.Uefi.FlashApp.MurzimFlashApp.CreateInstance(Uefi.GetConnection());
                uefiFlash.Initialize();
                try
                {
                    uefiFlash.ProgressChanged += FlashAppOnProgressChanged;
                    // Only the first path is used. An empty sequence makes First throw
                    // InvalidOperationException before programming starts, and the inner finally
                    // still detaches the handler.
                    uefiFlash.Program(imageFilePaths.First(), false, false, false, false, false, true);
                }
                finally
                {
                    uefiFlash.ProgressChanged -= FlashAppOnProgressChanged;
                }
            }
            finally
            {
                if (uefiFlash != null)
                {
                    uefiFlash.Release();
                }
            }
        }

        private void FlashAppOnProgressChanged(object sender, ProgressionEventArgs progressionEventArgs)
        {
            // Each published event carries the reported percentage together with this command's
            // cancellation token.
            Events.Publish(new FlashDeviceProgressEvent(progressionEventArgs.Percentage, CancellationToken));
        }
    }
}
