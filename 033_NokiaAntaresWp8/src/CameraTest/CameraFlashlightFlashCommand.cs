/*
 * Fires the camera flashlight once on the phone through a camera session opened from the injected
 * ChiTest. Any non-zero return from FlashlightFlash is treated as a device error, and the session
 * is released in the finally block.
 */
using System.Diagnostics.CodeAnalysis;

using Nokia.Antares.Command;
using Nokia.Antares.Wp8.Exception;
using Nokia.CareSuite.ProductAdaptation;

using Nokia.Chi.Connectivity;
using Nokia.Chi.Product.Camera;

namespace Nokia.Antares.Wp8.CameraTest
{
    [Wp8Contract]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public sealed class CameraFlashlightFlashCommand : Command.Command
    {
        #region Dependencies

        /// <summary>
        /// Gets the capability contract object providing the connection to the phone.
        /// </summary>
        [Dependency]
        internal IChiTest ChiTest;

        #endregion

        protected override void ExecuteCore()
        {
            // Left null if CreateInstance throws, so the finally block skips Release.
            IChiCamera chiCamera = null;
            try
            {
                chiCamera = ChiCamera.CreateInstance(ChiTest.GetConnection());

                chiCamera.Initialize();

                var errorCode = chiCamera.FlashlightFlash();
                // Zero means success; any other code is cast straight to DeviceTestErrorReason for
                // the exception.
                if (errorCode != 0)
                {
                    throw new DeviceTestResponseException(
                        (DeviceTestErrorReason)errorCode,
                        "Failed to flash the camera.");
                }
            }
            finally
            {
                if (chiCamera != null)
                {
                    chiCamera.Release();
                }
            }
        }
    }
}
