/*
 * Picks which device auto-detection screen to create from the application type and the hardware.
 * For the UFED4PC application type, on a PC, auto-detection appears only when
 * activateUfedPcAutodetect is true; otherwise DisabledlAutoDetectGuiProvider is returned. On
 * non-PC hardware it uses the touch provider. Other application types get the PC provider on PC
 * hardware and the touch provider elsewhere, and the flag is ignored.
 */
namespace Exodus.UMETouch.Helpers.AutoDetectGuiProvider
{
    #region Namespaces

    using System.Windows.Forms;
    using Exodus.Core;
    using Exodus.Core.Properties;
    using Exodus.Core.States;
    using Exodus.Types;

    #endregion

    public class AutoDetectGuiProviderFactory
    {
        #region Public Methods

        public static IAutoDetectGuiProvider CreateAutoDetectGuiProvider(Control owner, SelectDeviceSubstateBase state, bool activateUfedPcAutodetect = false)
        {
            if (Settings.Default.ApplicationType == ApplicationType.UFED4PC)
            {
                return CreateUfedAutoDetectGuiProvider(owner, state, activateUfedPcAutodetect);
            }

            return HardwareDescriptor.IsPc ? new PcAutoDetectGuiProvider(owner, state) as IAutoDetectGuiProvider : new TouchAutoDetectGuiProvider(owner, state);
        }
        public static IAutoDetectGuiProvider CreateUfedAutoDetectGuiProvider(Control owner,
            SelectDeviceSubstateBase state, bool activateUfedPcAutodetect)
        {
            if (HardwareDescriptor.IsPc)
            {
                if (activateUfedPcAutodetect)
                {
                    // Unlike the general path, this passes false as a third constructor argument.
                    return new PcAutoDetectGuiProvider(owner, state, false);
                }
            }
            else if (!HardwareDescriptor.IsPc)
            {
                return new TouchAutoDetectGuiProvider(owner, state);
            }

            return new DisabledlAutoDetectGuiProvider();
        }

        #endregion
    }
}
