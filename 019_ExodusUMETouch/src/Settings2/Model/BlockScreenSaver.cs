/*
 * Holds whether the screen saver is blocked, read from and saved through ScreenSaverSuppressor;
 * the option is hidden when UfedWithHub is true.
 */
using Exodus.Core.Helpers;
using ExodusSettings2 = Exodus.UMETouch.Settings2.Model;

namespace Exodus.UMETouch.Settings2.Model
{
    public class BlockScreenSaver : ExodusSettings2.SettingsValue<bool>
    {
        public override void Initialize()
        {
            this.Value = ScreenSaverSuppressor.LoadSettings();
        }

        public override bool Visible
        {
            get { return !UfedWithHub; }
        }

        protected override void Store()
        {
            ScreenSaverSuppressor.SaveSettings(Value);
        }
    }
}
