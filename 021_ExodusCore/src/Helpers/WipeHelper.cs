/*
 * The user's choice to offer a buyback after a phone-to-phone transfer. The state machine reads
 * it as AllowFeature_BuybackAfterTransfer when the transfer ends.
 */
using Exodus.Core.Properties;

namespace Exodus.Core.Helpers
{
    public static class WipeHelper
    {
        public static bool EnableBuybackAfterTransfer
        {
            get { return Settings.Default.AllowFeature_BuybackAfterTransfer; }
            set
            {
                Settings.Default.AllowFeature_BuybackAfterTransfer = value;
                Settings.Default.Save();
            }
        }
    }
}
