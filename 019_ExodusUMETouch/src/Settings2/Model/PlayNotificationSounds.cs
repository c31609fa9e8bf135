/*
 * Holds the sound on/off choice: it starts from the saved EnableSounds flag, and storing sends it
 * to DataSource before writing it back to that flag.
 */
using Exodus.Connector;
using Exodus.Core.Helpers;
using Exodus.UMETouch.Properties;

using ExodusSettings2 = Exodus.UMETouch.Settings2.Model;

namespace Exodus.UMETouch.Settings2.Model
{
    public class PlayNotificationSounds : ExodusSettings2.SettingsValue<bool>
    {
        public override void Initialize()
        {
            Value = Properties.Settings.Default.EnableSounds;
        }

        protected override void Store()
        {
            DataSource.EnableSounds(Value);
            Properties.Settings.Default.EnableSounds = Value;
        }
    }
}
