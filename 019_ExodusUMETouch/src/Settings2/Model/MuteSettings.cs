/*
 * Holds the mute choice, loaded from MixerHelper's saved mute flag; storing saves the flag and
 * then applies the mute to the mixer. Hidden when UfedWithHub is true.
 */
using Exodus.Core;
using Exodus.Core.Helpers;
using Exodus.UMETouch.Properties;

using ExodusSettings2 = Exodus.UMETouch.Settings2.Model;

namespace Exodus.UMETouch.Settings2.Model
{
    public class MuteSettings : ExodusSettings2.SettingsValue<bool>
    {
        public override void Initialize()
        {
            this.Value = MixerHelper.IsMuteSetting;
        }

        public override bool Visible
        {
            get { return !UfedWithHub; }
        }
        protected override void Store()
        {
            MixerHelper.IsMuteSetting = this.Value;
            MixerHelper.Instance.SetMute(this.Value);
        }
    }
}
