/*
 * Reports whether a headset plug is inserted in the phone's AV connector, using a connections
 * session opened from the injected ChiTest and released in the finally block.
 */
using System.Diagnostics.CodeAnalysis;

using Nokia.Antares.Command;
using Nokia.Antares.Query;
using Nokia.Antares.Wp8;
using Nokia.Antares.Wp8.Exception;
using Nokia.CareSuite.ProductAdaptation;
using Nokia.Chi.Connectivity;
using Nokia.Chi.Product.Connections;

namespace Nokia.Antares.Wp8.AudioTest
{
    [Wp8Contract]
    [SuppressMessage(
        "Microsoft.Maintainability",
        "CA1506:AvoidExcessiveClassCoupling",
        Justification = "Needed for sending commands to the phone.")]
    public sealed class ReadHeadsetStatusQuery : Query<bool>
    {
        #region Dependencies

        /// <summary>
        /// Gets the capability contract object providing the connection to the phone.
        /// </summary>
        [Dependency]
        internal IChiTest ChiTest;

        #endregion

        protected override bool ExecuteCore()
        {
            IChiConnections connection = null;
            try
            {
                connection = ChiConnections.CreateInstance(ChiTest.GetConnection());
                connection.Initialize();

                var avPlugStatus = connection.AvPlugStatus();
                // Only the inserted and removed states are valid answers; any other value is
                // treated as an error code and thrown as its DeviceTestErrorReason.
                if ((avPlugStatus != (int)PlugStatus.InsertedByUserOrTestingSw) &&
                    (avPlugStatus != (int)PlugStatus.Removed))
                {
                    throw new DeviceTestResponseException((DeviceTestErrorReason)avPlugStatus);
                }

                // True for inserted, false for removed; no other value reaches this line.
                return avPlugStatus == (int)PlugStatus.InsertedByUserOrTestingSw;
            }
            finally
            {
                if (connection != null)
                {
                    // Runs whether the status was read, was rejected, or the session failed to
                    // initialize.
                    connection.Release();
                }
            }
        }
    }
}
