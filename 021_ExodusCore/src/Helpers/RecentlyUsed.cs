/*
 * Records the phone chosen on one side of a transfer in the recently-used store for that transfer
 * type. The source or target setup is picked by side. A setup without a model is only traced, and
 * the store is saved only when AddRecentlyUsed reports a change.
 */
using System.Diagnostics;
using Exodus.Types;
using log4net;


namespace Exodus.Core.Helpers
{
    class RecentlyUsed
    {
        /// <summary>
        /// Save the selected phone from search panel in Recently Used phones
        /// </summary>
        public static void SaveSelectedPhone(Side side, TransferSetup transferSetup)
        {
            TransferSideSetup setup = (side == Side.Source) ? transferSetup.Source : transferSetup.Target;
            var recentlyUsed = Configuration.RecentlyUsedStore.GetStore(transferSetup.TransferType);
            if (setup.Model != null)
            {
                if (recentlyUsed.AddRecentlyUsed(setup))
                    recentlyUsed.Save();
            }
            else
            {
                Trace.WriteLine("SaveSideSelectedPhoneInRecentlyUsedList: model is null "+ transferSetup.TransferType);
            }
        }
    }
}
