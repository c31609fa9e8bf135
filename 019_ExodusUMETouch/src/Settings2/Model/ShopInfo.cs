/*
 * Shop information button, visible and therefore enabled for every application type except UFED.
 */
using Exodus.Types;

namespace Exodus.UMETouch.Settings2.Model
{
    public class ShopInfo : SettingsAction
    {
        public override bool Visible
        {
            get
            {
                return (Properties.Settings.Default.ApplicationType != ApplicationType.UFED);
            }
        }
    }
}
