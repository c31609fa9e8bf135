/*
 * Reads the status of one memory card slot over a CHI connections session and maps it to a
 * boolean. The slot number defaults to 1. The session is released in finally on every path,
 * including when an error is thrown.
 */
namespace Nokia.Antares.Wp8.MemoryCard
{
    using Nokia.CareSuite.ProductAdaptation;
    using Nokia.Antares.Wp8.Exception;
    using Nokia.Chi.Product.Connections;

    [Wp8Contract]
    public sealed class ReadIsMemoryCardInsertedQuery : Query.Query<bool>
    {
        [Dependency]
        internal IChiTest ChiTest;

        private readonly int cardNumber;

        public ReadIsMemoryCardInsertedQuery(int cardNumber = 1)
        {
            this.cardNumber = cardNumber;
        }

        protected override bool ExecuteCore()
        {
            IChiConnections connection = null;

            try
            {
                connection = ChiConnections.CreateInstance(ChiTest.GetConnection());
                connection.Initialize();

                var status = connection.MemoryCardStatus(cardNumber);

                if (status == 0)
                {
                    return true;
                }

                if (status == 255)
                {
                    return false;
                }

                // Any other status is treated as a device error code, so status 3 becomes
                // (DeviceTestErrorReason)3 in the thrown exception.
                throw new DeviceTestResponseException((DeviceTestErrorReason)status);
            }
            finally
            {
                if (connection != null)
                {
                    ((ChiConnections)connection).Release();
                }
            }
        }
    }
}
